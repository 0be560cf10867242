// Stand-in for the mobile ads event arguments (GoogleMobileAds.Api) of a failed load and of a
// rewarded video's reward. Plain: they carry nothing.
using System;

namespace GoogleMobileAds.Api
{
    public class AdFailedToLoadEventArgs : EventArgs
    {
    }

    public class Reward : EventArgs
    {
    }
}
