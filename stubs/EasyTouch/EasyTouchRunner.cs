// Stand-in for the EasyTouch asset (HedgehogTeam.EasyTouch): the hidden behaviour that reads the
// engine's pointer each frame and raises EasyTouch's events.
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    internal class EasyTouchRunner : MonoBehaviour
    {
        private bool down;
        private Vector2 start;
        private Vector2 last;

        private void Update()
        {
            bool pressed = Input.GetMouseButton(0);
            Vector3 mouse = Input.mousePosition;
            Vector2 position = new Vector2(mouse.x, mouse.y);
            if (pressed && !down)
            {
                down = true;
                start = position;
                last = position;
                EasyTouch.RaiseTouchStart(Make(position, Vector2.zero));
            }
            else if (pressed)
            {
                if (position != last)
                {
                    Vector2 delta = position - last;
                    last = position;
                    EasyTouch.RaiseSwipe(Make(position, delta));
                }
            }
            else if (down)
            {
                down = false;
                EasyTouch.RaiseRelease(Make(position, position - last));
            }
        }

        private Gesture Make(Vector2 position, Vector2 delta)
        {
            Gesture gesture = new Gesture();
            gesture.position = position;
            gesture.startPosition = start;
            gesture.deltaPosition = delta;
            return gesture;
        }
    }
}
