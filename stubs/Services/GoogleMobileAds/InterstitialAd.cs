// Stand-in for the mobile ads interstitial (GoogleMobileAds.Api.InterstitialAd): loads at once;
// Show shows it once and raises OnAdClosed. Plain: draws nothing.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class InterstitialAd
    {
        private readonly string adUnitId;

        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            Debug.Log("Ads: interstitial " + adUnitId + " loaded");
        }

        public void Show()
        {
            Debug.Log("Ads: interstitial " + adUnitId + " shown and closed");
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
