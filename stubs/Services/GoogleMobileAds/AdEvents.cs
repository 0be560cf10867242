// Stand-in for the mobile ads event arguments (GoogleMobileAds.Api): a failed load's message and a
// rewarded video's reward.
using System;

namespace GoogleMobileAds.Api
{
    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }
}
