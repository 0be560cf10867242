using System;
using GoogleMobileAds.Api;

/// <summary>
/// Rewarded video for a free hint: the callback says whether the video was watched to its reward.
/// </summary>
public class AdmobVideoAds
{
    private const string AdUnitId = "rewarded-free-hint";

    private static AdmobVideoAds _instance;
    public static AdmobVideoAds Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new AdmobVideoAds();
            }
            return _instance;
        }
    }

    private Action<bool> onDone;
    private bool rewarded;

    AdmobVideoAds()
    {
        RewardBasedVideoAd video = RewardBasedVideoAd.Instance;
        video.OnAdRewarded += OnAdRewarded;
        video.OnAdClosed += OnAdClosed;
        Load();
    }

    /// <summary>
    /// onDone runs once: true when rewarded, false when no video was ready or it was closed early.
    /// </summary>
    public void ShowRewardVideo(Action<bool> onDone)
    {
        if (!RewardBasedVideoAd.Instance.IsLoaded())
        {
            Load();
            if (onDone != null)
            {
                onDone(false);
            }
            return;
        }
        Finish();
        this.onDone = onDone;
        rewarded = false;
        RewardBasedVideoAd.Instance.Show();
    }

    void Load()
    {
        RewardBasedVideoAd.Instance.LoadAd(new AdRequest.Builder().Build(), AdUnitId);
    }

    void OnAdRewarded(object sender, Reward reward)
    {
        rewarded = true;
    }

    void OnAdClosed(object sender, EventArgs args)
    {
        Finish();
        Load();
    }

    /// <summary>
    /// Answers the waiting caller, if any, exactly once.
    /// </summary>
    void Finish()
    {
        Action<bool> done = onDone;
        onDone = null;
        if (done != null)
        {
            done(rewarded);
        }
    }
}
