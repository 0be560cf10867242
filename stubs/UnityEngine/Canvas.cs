// Stand-in for Unity's engine (UnityEngine): Canvas and CanvasGroup. They lay out and draw
// nothing; they keep the values the scripts set.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }

        /// <summary>Layout is never deferred here, so there is nothing to bring up to date.</summary>
        public static void ForceUpdateCanvases()
        {
        }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }
}
