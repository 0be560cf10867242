using System;
using GoogleMobileAds.Api;

/// <summary>
/// Interstitial shown whenever the game asks for one, unless ads are off.
/// </summary>
public class InterstitialAdsAlways
{
    private const string AdUnitId = "interstitial-on-demand";

    private static InterstitialAdsAlways _instance;
    public static InterstitialAdsAlways Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new InterstitialAdsAlways();
            }
            return _instance;
        }
    }

    private InterstitialAd interstitial;

    public void Init()
    {
        Load();
    }

    public void Show()
    {
        if (Static.Instance.isNoAds || interstitial == null)
        {
            return;
        }
        if (interstitial.IsLoaded())
        {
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
