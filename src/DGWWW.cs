using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Posts forms to the game server and hands the answer back on the main thread.
/// </summary>
public class DGWWW : DGSingleton<DGWWW>
{
    /// <summary>
    /// The callback runs exactly once: with the finished request when it succeeded, else with null
    /// (error or timeout after timeout seconds).
    /// </summary>
    public void POST(string url, WWWForm form, Action<WWW> callback, float timeout)
    {
        StartCoroutine(Post(url, form, callback, timeout));
    }

    IEnumerator Post(string url, WWWForm form, Action<WWW> callback, float timeout)
    {
        float start = Time.realtimeSinceStartup;
        WWW www = null;
        try
        {
            www = new WWW(url, form);
        }
        catch (Exception e)
        {
            Debug.Log("DGWWW: " + url + " " + e.Message);
        }

        // The answer is handed back on a later frame, never inside POST itself.
        do
        {
            yield return null;
        }
        while (www != null && !www.isDone && Time.realtimeSinceStartup - start < timeout);

        bool ok = www != null && www.isDone && string.IsNullOrEmpty(www.error);
        if (callback != null)
        {
            callback(ok ? www : null);
        }
    }
}
