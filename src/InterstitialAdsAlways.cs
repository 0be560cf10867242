using System;
using GoogleMobileAds.Api;

/// <summary>
/// Interstitial shown whenever the game asks for one, unless ads are off.
/// </summary>
public class InterstitialAdsAlways
{
    private static InterstitialAdsAlways _instance;
    public static InterstitialAdsAlways Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new InterstitialAdsAlways("interstitial-on-demand");
            }
            return _instance;
        }
    }

    private readonly string adUnitId;
    private InterstitialAd interstitial;

    protected InterstitialAdsAlways(string adUnitId)
    {
        this.adUnitId = adUnitId;
    }

    public virtual void Init()
    {
        Load();
    }

    public void Show()
    {
        if (Static.Instance.isNoAds || interstitial == null || !MayShow())
        {
            return;
        }
        if (interstitial.IsLoaded())
        {
            Shown();
            interstitial.Show();
        }
        else
        {
            Load();
        }
    }

    /// <summary>
    /// Whether an interstitial may show now: always, here.
    /// </summary>
    protected virtual bool MayShow()
    {
        return true;
    }

    protected virtual void Shown()
    {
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
        interstitial = new InterstitialAd(adUnitId);
        interstitial.OnAdClosed += OnAdClosed;
        interstitial.LoadAd(new AdRequest.Builder().Build());
    }

    void OnAdClosed(object sender, EventArgs args)
    {
        Load();
    }
}
