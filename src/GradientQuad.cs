using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One band of the background gradient: keeps its top (stop 0) and bottom (stop 1) colours and
/// tints the Image or SpriteRenderer on its object with their mean.
/// </summary>
public class GradientQuad : MonoBehaviour
{
    public Color topColor = Color.white;
    public Color bottomColor = Color.white;

    public void SetColor(Color top, Color bottom)
    {
        topColor = top;
        bottomColor = bottom;
        Color mean = Color.Lerp(top, bottom, 0.5f);
        Image image = GetComponent<Image>();
        if (image != null)
        {
            image.color = mean;
        }
        SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
        if (spriteRenderer != null)
        {
            spriteRenderer.color = mean;
        }
    }

    /// <summary>
    /// Stop 0 is the top colour, any other stop the bottom one.
    /// </summary>
    public Color GetColor(int stop)
    {
        return stop == 0 ? topColor : bottomColor;
    }
}
