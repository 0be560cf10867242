// Stand-in for the mobile ads banner size and position (GoogleMobileAds.Api): the sizes and
// places the game asks for. Plain: a size carries nothing.
namespace GoogleMobileAds.Api
{
    public class AdSize
    {
        public static readonly AdSize MediumRectangle = new AdSize();
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public enum AdPosition
    {
        Top,
        Bottom,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
        Center
    }
}
