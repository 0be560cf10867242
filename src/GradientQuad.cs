using UnityEngine;

/// <summary>
/// One band of the background gradient: keeps its top (stop 0) and bottom (stop 1) colours.
/// </summary>
public class GradientQuad : MonoBehaviour
{
    public Color topColor = Color.white;
    public Color bottomColor = Color.white;

    public void SetColor(Color top, Color bottom)
    {
        topColor = top;
        bottomColor = bottom;
    }

    /// <summary>
    /// Stop 0 is the top colour, any other stop the bottom one.
    /// </summary>
    public Color GetColor(int stop)
    {
        return stop == 0 ? topColor : bottomColor;
    }
}
