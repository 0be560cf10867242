using UnityEngine;

/// <summary>
/// Base of every popup: created from a prefab under a UI parent, closed by destroying its object.
/// </summary>
public class DGPopup : MonoBehaviour
{
    /// <summary>
    /// Instantiated as the parent's last child, so in front of its siblings. fullScreen true: the
    /// popup is stretched over its parent (a top-level popup). false: it keeps the prefab's own
    /// rect and place (a popup nested inside another one, which lays it out itself).
    /// </summary>
    public static T Create<T>(GameObject prefab, Transform parent, bool fullScreen = true) where T : DGPopup
    {
        GameObject go = Instantiate(prefab, parent);
        if (fullScreen)
        {
            RectTransform rt = go.GetComponent<RectTransform>();
            rt.anchorMin = Vector2.zero;
            rt.anchorMax = Vector2.one;
            rt.offsetMin = Vector2.zero;
            rt.offsetMax = Vector2.zero;
        }
        return go.GetComponent<T>();
    }

    /// <summary>
    /// Closes the popup when it is still there; a null or destroyed one is left alone.
    /// </summary>
    public static void ClosePopupSafety(DGPopup popup)
    {
        if (popup != null)
        {
            popup.Close();
        }
    }

    /// <summary>
    /// Hook for the popups; the base has nothing to prepare.
    /// </summary>
    public virtual void Start()
    {
    }

    public virtual void Close()
    {
        Destroy(gameObject);
    }

    public virtual void OnBackButtonPressed()
    {
        Close();
    }

    /// <summary>
    /// The event at the end of the "Popup Close" clip: the Animator popups close only through it.
    /// </summary>
    public void OnCloseAnimationEnd()
    {
        Close();
    }
}
