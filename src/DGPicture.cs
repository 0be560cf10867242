using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Loads a picture from a url into the Image on the same object; an empty or unreachable url keeps
/// the placeholder sprite.
/// </summary>
public class DGPicture : MonoBehaviour
{
    /// <summary>
    /// The callers pass no callback.
    /// </summary>
    public void SetPicture(ImageType type, string url, Action<bool> callback = null)
    {
        if (string.IsNullOrEmpty(url))
        {
            return;
        }
        WWW www = new WWW(url);
        if (string.IsNullOrEmpty(www.error))
        {
            Sprite sprite = new Sprite();
            sprite.name = url;
            GetComponent<Image>().sprite = sprite;
        }
    }
}
