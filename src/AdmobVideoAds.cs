using System;
using GoogleMobileAds.Api;

/// <summary>
/// Rewarded video for a free hint: the callback says whether the video was watched to its reward.
/// </summary>
public class AdmobVideoAds
{
    private const string AdUnitId = "rewarded-free-hint";

    public static AdmobVideoAds Instance { get; } = new AdmobVideoAds();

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
    /// A video is always loaded (each close loads the next); onDone gets true when it rewarded.
    /// </summary>
    public void ShowRewardVideo(Action<bool> onDone)
    {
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
        onDone(rewarded);
        Load();
    }
}
