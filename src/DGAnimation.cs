using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Small UI animations: a number counting up or down in a Text.
/// </summary>
public class DGAnimation : DGSingleton<DGAnimation>
{
    public float numberDuration = 0.5f;

    /// <summary>
    /// Counts the text from from to to over numberDuration seconds, ending exactly at to.
    /// </summary>
    public void AnimateNumberUGUI(Text text, int from, int to)
    {
        StartCoroutine(AnimateNumber(text, from, to));
    }

    IEnumerator AnimateNumber(Text text, int from, int to)
    {
        float elapsed = 0f;
        while (elapsed < numberDuration)
        {
            if (text == null)
            {
                yield break;
            }
            text.text = Mathf.RoundToInt(Mathf.Lerp(from, to, elapsed / numberDuration)).ToString();
            yield return null;
            elapsed += Time.deltaTime;
        }
        if (text != null)
        {
            text.text = to.ToString();
        }
    }
}
