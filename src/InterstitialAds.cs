using UnityEngine;

/// <summary>
/// Interstitial shown between stages, kept within Config's limits: none in the first
/// ADS_LAUNCH_TIME_LIMIT seconds after Init, and ADS_TIME_LIMIT seconds between two.
/// </summary>
public class InterstitialAds : InterstitialAdsAlways
{
    public static new InterstitialAds Instance { get; } = new InterstitialAds();

    private float initTime;
    private float lastShownTime = float.NegativeInfinity;

    private InterstitialAds() : base("interstitial-between-stages")
    {
    }

    public override void Init()
    {
        initTime = Time.realtimeSinceStartup;
        Config.Instance.Initialize(null);
        base.Init();
    }

    public override void Show()
    {
        float now = Time.realtimeSinceStartup;
        if (now - initTime >= Config.Instance.ADS_LAUNCH_TIME_LIMIT && now - lastShownTime >= Config.Instance.ADS_TIME_LIMIT)
        {
            lastShownTime = now;
            base.Show();
        }
    }
}
