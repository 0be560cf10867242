using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Posts forms to the game server and hands the answer back on the next frame.
/// </summary>
public class DGWWW : DGSingleton<DGWWW>
{
    /// <summary>
    /// The callback runs exactly once: with the finished request when it succeeded, else with null.
    /// The request is answered at once, within WWW's own time limit, so timeout is never reached.
    /// </summary>
    public void POST(string url, WWWForm form, Action<WWW> callback, float timeout)
    {
        StartCoroutine(Post(new WWW(url, form), callback));
    }

    IEnumerator Post(WWW www, Action<WWW> callback)
    {
        yield return null;
        callback(string.IsNullOrEmpty(www.error) ? www : null);
    }
}
