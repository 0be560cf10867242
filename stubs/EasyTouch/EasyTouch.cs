// Stand-in for the EasyTouch asset (HedgehogTeam.EasyTouch): static touch events raised from the
// engine's pointer by a hidden runner object (On_Drag/On_DragEnd exist but are never raised).
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class EasyTouch
    {
        public delegate void TouchStartHandler(Gesture gesture);
        public delegate void TouchUpHandler(Gesture gesture);
        public delegate void DragHandler(Gesture gesture);
        public delegate void SwipeHandler(Gesture gesture);
        public delegate void DragEndHandler(Gesture gesture);
        public delegate void SwipeEndHandler(Gesture gesture);

        private static TouchStartHandler touchStart;
        private static TouchUpHandler touchUp;
        private static DragHandler drag;
        private static SwipeHandler swipe;
        private static DragEndHandler dragEnd;
        private static SwipeEndHandler swipeEnd;
        private static EasyTouchRunner runner;

        public static event TouchStartHandler On_TouchStart
        {
            add { EnsureRunner(); touchStart += value; }
            remove { touchStart -= value; }
        }

        public static event TouchUpHandler On_TouchUp
        {
            add { EnsureRunner(); touchUp += value; }
            remove { touchUp -= value; }
        }

        public static event DragHandler On_Drag
        {
            add { EnsureRunner(); drag += value; }
            remove { drag -= value; }
        }

        public static event SwipeHandler On_Swipe
        {
            add { EnsureRunner(); swipe += value; }
            remove { swipe -= value; }
        }

        public static event DragEndHandler On_DragEnd
        {
            add { EnsureRunner(); dragEnd += value; }
            remove { dragEnd -= value; }
        }

        public static event SwipeEndHandler On_SwipeEnd
        {
            add { EnsureRunner(); swipeEnd += value; }
            remove { swipeEnd -= value; }
        }

        private static void EnsureRunner()
        {
            if (runner == null)
            {
                GameObject go = new GameObject("[EasyTouch]");
                go.hideFlags = HideFlags.HideAndDontSave;
                Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<EasyTouchRunner>();
            }
        }

        internal static void RaiseTouchStart(Gesture gesture)
        {
            touchStart?.Invoke(gesture);
        }

        internal static void RaiseSwipe(Gesture gesture)
        {
            swipe?.Invoke(gesture);
        }

        internal static void RaiseRelease(Gesture gesture)
        {
            swipeEnd?.Invoke(gesture);
            touchUp?.Invoke(gesture);
        }
    }
}
