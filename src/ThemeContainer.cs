using UnityEngine;

/// <summary>
/// Backdrop of the scrolling theme strip: keeps the theme index (0..19) the scene gives it.
/// </summary>
public class ThemeContainer : MonoBehaviour
{
    public int index;

    public void SetIndex(int index)
    {
        this.index = index;
    }
}
