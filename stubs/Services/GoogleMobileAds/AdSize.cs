// Stand-in for the mobile ads banner size and position (GoogleMobileAds.Api): the sizes and
// places the game asks for.
namespace GoogleMobileAds.Api
{
    public class AdSize
    {
        public static readonly AdSize MediumRectangle = new AdSize(300, 250);
        /// <summary>Full screen width; the height follows the screen (0 here: unknown).</summary>
        public static readonly AdSize SmartBanner = new AdSize(-1, 0);

        public AdSize(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; }
        public int Height { get; }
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
