// Stand-in for the mobile ads interstitial (GoogleMobileAds.Api.InterstitialAd): loads at once;
// Show shows it once and raises OnAdClosed. Plain: draws nothing.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class InterstitialAd
    {
        private readonly string adUnitId;
        private bool loaded;

        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            loaded = true;
            Debug.Log("Ads: interstitial " + adUnitId + " loaded");
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            loaded = false;
            Debug.Log("Ads: interstitial " + adUnitId + " shown and closed");
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        public void Destroy()
        {
            Debug.Log("Ads: interstitial " + adUnitId + " destroyed");
        }
    }
}
