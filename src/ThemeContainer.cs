using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Backdrop of the scrolling theme strip: its Image takes the colour of theme index 0..19, running
/// from firstColor to lastColor.
/// </summary>
public class ThemeContainer : MonoBehaviour
{
    public Color firstColor = new Color(0.10f, 0.12f, 0.30f);
    public Color lastColor = new Color(0.00f, 0.40f, 0.55f);
    public int index;

    public void SetIndex(int index)
    {
        this.index = Mathf.Clamp(index, 0, 19);
        Image image = GetComponent<Image>();
        if (image != null)
        {
            image.color = Color.Lerp(firstColor, lastColor, this.index / 19f);
        }
    }
}
