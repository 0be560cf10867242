using System;
using GoogleMobileAds.Api;
using UnityEngine;

/// <summary>
/// Interstitial shown between stages, kept within Config's limits: none in the first
/// ADS_LAUNCH_TIME_LIMIT seconds after Init, and ADS_TIME_LIMIT seconds between two.
/// </summary>
public class InterstitialAds
{
    private const string AdUnitId = "interstitial-between-stages";

    private static InterstitialAds _instance;
    public static InterstitialAds Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new InterstitialAds();
            }
            return _instance;
        }
    }

    private InterstitialAd interstitial;
    private float initTime;
    private float lastShownTime = float.NegativeInfinity;

    public void Init()
    {
        initTime = Time.realtimeSinceStartup;
        Config.Instance.Initialize(null);
        Load();
    }

    public void Show()
    {
        if (Static.Instance.isNoAds || interstitial == null)
        {
            return;
        }
        float now = Time.realtimeSinceStartup;
        if (now - initTime < Config.Instance.ADS_LAUNCH_TIME_LIMIT || now - lastShownTime < Config.Instance.ADS_TIME_LIMIT)
        {
            return;
        }
        if (interstitial.IsLoaded())
        {
            lastShownTime = now;
            interstitial.Show();
        }
        else
        {
            Load();
        }
    }

    /// <summary>
    /// An interstitial shows once, so a fresh one is loaded in place of the old.
    /// </summary>
    void Load()
    {
        if (interstitial != null)
        {
            interstitial.OnAdClosed -= OnAdClosed;
            interstitial.Destroy();
        }
        interstitial = new InterstitialAd(AdUnitId);
        interstitial.OnAdClosed += OnAdClosed;
        interstitial.LoadAd(new AdRequest.Builder().Build());
    }

    void OnAdClosed(object sender, EventArgs args)
    {
        Load();
    }
}
