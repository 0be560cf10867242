// Stand-in for the mobile ads rewarded video (GoogleMobileAds.Api.RewardBasedVideoAd): loads at
// once; Show counts as watched to the end: OnAdRewarded, then OnAdClosed.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class RewardBasedVideoAd
    {
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();

        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            Debug.Log("Ads: rewarded video " + adUnitId + " loaded");
        }

        public void Show()
        {
            Debug.Log("Ads: rewarded video watched to the end");
            OnAdRewarded?.Invoke(this, new Reward());
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
