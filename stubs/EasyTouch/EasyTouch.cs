// Stand-in for the EasyTouch asset (HedgehogTeam.EasyTouch): static touch events raised from the
// engine's pointer by a hidden EasyTouch object, made when the first On_TouchStart handler is added
// (the scripts add it with the others). On_Drag/On_DragEnd exist but are never raised.
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class EasyTouch : MonoBehaviour
    {
        public delegate void GestureHandler(Gesture gesture);

        private static GestureHandler touchStart;
        private static EasyTouch runner;

        public static event GestureHandler On_TouchUp;
        public static event GestureHandler On_Drag;
        public static event GestureHandler On_Swipe;
        public static event GestureHandler On_DragEnd;
        public static event GestureHandler On_SwipeEnd;

        public static event GestureHandler On_TouchStart
        {
            add
            {
                if (runner == null)
                {
                    GameObject go = new GameObject("[EasyTouch]");
                    go.hideFlags = HideFlags.HideAndDontSave;
                    DontDestroyOnLoad(go);
                    runner = go.AddComponent<EasyTouch>();
                }
                touchStart += value;
            }
            remove { touchStart -= value; }
        }

        private bool down;
        private Vector2 last;

        private void Update()
        {
            Vector2 position = Input.mousePosition;
            Gesture gesture = new Gesture { position = position };
            if (Input.GetMouseButton(0))
            {
                if (!down)
                {
                    down = true;
                    last = position;
                    touchStart?.Invoke(gesture);
                }
                else if (position != last)
                {
                    last = position;
                    On_Swipe?.Invoke(gesture);
                }
            }
            else if (down)
            {
                down = false;
                On_SwipeEnd?.Invoke(gesture);
                On_TouchUp?.Invoke(gesture);
            }
        }
    }
}
