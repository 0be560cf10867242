// Stand-in for the EasyTouch asset (HedgehogTeam.EasyTouch): the gesture data handed to handlers.
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class Gesture
    {
        /// <summary>Pointer position in screen pixels (origin bottom-left).</summary>
        public Vector2 position;
    }
}
