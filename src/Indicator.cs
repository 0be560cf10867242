/*
 * A singleton overlay that shows a busy indicator over a dimmed backdrop and fades between scenes.
 * The indicator starts hidden from Awake. FadeScene runs a coroutine that fades a black image in,
 * loads the scene, then fades the image out and deactivates it.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Indicator : DGSingleton<Indicator>
{
    public Canvas canvas;
    public GameObject indicator;
    public Image imgBlack;
    public Image imgFade;

    public override void Awake()
    {
        base.Awake();
        Hide();
    }

    void OnEnable()
    {
        if (canvas != null)
        {
            // Points the canvas at the current main camera each time the object is enabled.
            canvas.worldCamera = Camera.main;
        }
    }

    public void Show(bool black = true)
    {
        if (indicator != null)
        {
            indicator.SetActive(true);
            imgBlack.enabled = black;
            // An alpha of 50 out of 255 gives a light dim rather than a full black screen.
            imgBlack.color = new Color32(0, 0, 0, 50);
        }
    }

    public void Hide()
    {
        if (indicator != null)
        {
            indicator.SetActive(false);
        }
    }

    public void FadeScene(string sceneName)
    {
        StartCoroutine(_fadeScene(sceneName));
    }

    IEnumerator _fadeScene(string sceneName)
    {
        imgFade.gameObject.SetActive(true);
        imgFade.color = new Color32(0, 0, 0, 0);

        yield return imgFade.DOFade(1.0f, 0.5f).WaitForCompletion();

        // The load is requested only after the image is fully opaque; the fade-out starts right
        // after.
        SceneManager.LoadScene(sceneName);

        imgFade.DOFade(0, 0.5f).
                      OnComplete(() =>
                      {
                          imgFade.gameObject.SetActive(false);
                      });
    }

    public bool IsActive()
    {
        return indicator.activeSelf;
    }
}
