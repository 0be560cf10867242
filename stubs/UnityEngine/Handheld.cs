// Stand-in for Unity's engine (UnityEngine): Handheld's activity indicator. Shows nothing; logs what is asked.
namespace UnityEngine
{
    public enum AndroidActivityIndicatorStyle
    {
        DontShow = -1,
        Large = 0,
        InversedLarge = 1,
        Small = 2,
        InversedSmall = 3
    }

    public static class Handheld
    {
        public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style)
        {
            Debug.Log("Handheld: indicator style " + style);
        }

        public static void StartActivityIndicator()
        {
            Debug.Log("Handheld: indicator on");
        }

        public static void StopActivityIndicator()
        {
            Debug.Log("Handheld: indicator off");
        }
    }
}
