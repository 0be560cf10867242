// Stand-in for the mobile ads request (GoogleMobileAds.Api.AdRequest): built with a builder and
// handed to an ad's LoadAd. Plain: carries nothing.
namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }
}
