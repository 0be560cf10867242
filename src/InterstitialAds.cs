using UnityEngine;

/// <summary>
/// Interstitial shown between stages, kept within Config's limits: none in the first
/// ADS_LAUNCH_TIME_LIMIT seconds after Init, and ADS_TIME_LIMIT seconds between two.
/// </summary>
public class InterstitialAds : InterstitialAdsAlways
{
    private static InterstitialAds _instance;
    public static new InterstitialAds Instance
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

    protected override bool MayShow()
    {
        float now = Time.realtimeSinceStartup;
        return now - initTime >= Config.Instance.ADS_LAUNCH_TIME_LIMIT && now - lastShownTime >= Config.Instance.ADS_TIME_LIMIT;
    }

    protected override void Shown()
    {
        lastShownTime = Time.realtimeSinceStartup;
    }
}
