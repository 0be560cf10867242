using System;
using GoogleMobileAds.Api;

/// <summary>
/// Interstitial shown whenever the game asks for one (the callers skip it once ads are off).
/// </summary>
public class InterstitialAdsAlways
{
    public static InterstitialAdsAlways Instance { get; } = new InterstitialAdsAlways("interstitial-on-demand");

    private readonly string adUnitId;
    private InterstitialAd interstitial;

    protected InterstitialAdsAlways(string adUnitId)
    {
        this.adUnitId = adUnitId;
    }

    /// <summary>
    /// Loads the first interstitial; each one closed loads the next, so one is always ready.
    /// </summary>
    public virtual void Init()
    {
        interstitial = new InterstitialAd(adUnitId);
        interstitial.OnAdClosed += OnAdClosed;
        Load();
    }

    public virtual void Show()
    {
        interstitial.Show();
    }

    void Load()
    {
        interstitial.LoadAd(new AdRequest.Builder().Build());
    }

    void OnAdClosed(object sender, EventArgs args)
    {
        Load();
    }
}
