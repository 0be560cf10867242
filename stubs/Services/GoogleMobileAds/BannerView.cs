// Stand-in for the mobile ads banner (GoogleMobileAds.Api.BannerView): loads at once and raises
// OnAdLoaded; show, hide and destroy log. Plain: draws nothing.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// LoadAd raises OnAdLoaded at once within the call, unlike the real SDK's asynchronous load,
    /// and OnAdFailedToLoad is never raised.
    /// </summary>
    public class BannerView
    {
        private readonly string adUnitId;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
            Debug.Log("Ads: banner " + adUnitId + " created at " + position);
        }

        public void LoadAd(AdRequest request)
        {
            Debug.Log("Ads: banner " + adUnitId + " loaded");
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public void Show()
        {
            Debug.Log("Ads: banner " + adUnitId + " shown");
        }

        public void Hide()
        {
            Debug.Log("Ads: banner " + adUnitId + " hidden");
        }

        public void Destroy()
        {
            Debug.Log("Ads: banner " + adUnitId + " destroyed");
        }
    }
}
