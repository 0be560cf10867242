// Stand-in for Unity's engine (UnityEngine): Handheld's activity indicator. Shows nothing; logs what is asked.
namespace UnityEngine
{
    public enum AndroidActivityIndicatorStyle
    {
        Small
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
