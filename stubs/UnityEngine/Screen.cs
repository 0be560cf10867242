// Stand-in for Unity's engine core (UnityEngine): Screen and ScreenOrientation. Default portrait 720x1280, dpi 320.
namespace UnityEngine
{
    public enum ScreenOrientation
    {
        Unknown,
        Portrait,
        LandscapeLeft,
        LandscapeRight,
        AutoRotation
    }

    public static class Screen
    {
        private static ScreenOrientation current = ScreenOrientation.Portrait;

        public static int width { get; private set; } = 720;

        public static int height { get; private set; } = 1280;

        public static float dpi
        {
            get { return 320f; }
        }

        // Reads the device's orientation; setting a fixed one turns the screen, AutoRotation leaves it as it is.
        public static ScreenOrientation orientation
        {
            get { return current; }
            set
            {
                if (value != ScreenOrientation.AutoRotation && value != ScreenOrientation.Unknown)
                {
                    Turn(value);
                }
            }
        }

        internal static void Turn(ScreenOrientation value)
        {
            current = value;
            bool landscape = value == ScreenOrientation.LandscapeLeft || value == ScreenOrientation.LandscapeRight;
            width = landscape ? 1280 : 720;
            height = landscape ? 720 : 1280;
        }
    }
}
