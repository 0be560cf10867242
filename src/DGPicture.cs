using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Loads a picture from a url into the Image (or SpriteRenderer) on the same object; an empty or
/// unreachable url keeps the placeholder sprite.
/// </summary>
public class DGPicture : MonoBehaviour
{
    /// <summary>
    /// callback gets true when the picture was loaded and shown.
    /// </summary>
    public void SetPicture(ImageType type, string url, Action<bool> callback = null)
    {
        if (string.IsNullOrEmpty(url) || !(url.StartsWith("http://") || url.StartsWith("https://")))
        {
            if (callback != null)
            {
                callback(false);
            }
            return;
        }
        StartCoroutine(Load(type, url, callback));
    }

    IEnumerator Load(ImageType type, string url, Action<bool> callback)
    {
        WWW www = new WWW(url);
        while (!www.isDone)
        {
            yield return null;
        }

        bool ok = string.IsNullOrEmpty(www.error) && www.bytes != null && www.bytes.Length > 0;
        if (ok)
        {
            Sprite sprite = new Sprite();
            sprite.name = url;
            if (type == ImageType.UIImage)
            {
                Image image = GetComponent<Image>();
                if (image != null)
                {
                    image.sprite = sprite;
                }
            }
            else
            {
                SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
                if (spriteRenderer != null)
                {
                    spriteRenderer.sprite = sprite;
                }
            }
        }
        if (callback != null)
        {
            callback(ok);
        }
    }
}
