using UnityEngine;

/// <summary>
/// Base of every popup: created from a prefab under a UI parent, closed by destroying its object.
/// </summary>
public class DGPopup : MonoBehaviour
{
    public static T Create<T>(GameObject prefab, Transform parent) where T : DGPopup
    {
        return Create<T>(prefab, parent, true);
    }

    /// <summary>
    /// fullScreen true: the popup is stretched over its parent and put in front of its siblings (a
    /// top-level popup). false: it keeps the prefab's own rect and place (a popup nested inside
    /// another one, which lays it out itself).
    /// </summary>
    public static T Create<T>(GameObject prefab, Transform parent, bool fullScreen) where T : DGPopup
    {
        GameObject go = Instantiate(prefab, parent);
        if (fullScreen)
        {
            RectTransform rt = go.GetComponent<RectTransform>();
            rt.anchorMin = Vector2.zero;
            rt.anchorMax = Vector2.one;
            rt.offsetMin = Vector2.zero;
            rt.offsetMax = Vector2.zero;
            rt.SetAsLastSibling();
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
    /// Target of the event at the end of the "Popup Close" animation clip.
    /// </summary>
    public void OnCloseAnimationEnd()
    {
        Close();
    }
}
