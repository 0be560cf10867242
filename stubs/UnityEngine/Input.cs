// Stand-in for Unity's engine core (UnityEngine): Input with one pointer and released keys, fed by EngineHost.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Escape
    }

    public static class Input
    {
        private static Vector2 pointer;
        private static bool pressed;
        private static Vector2 nextPointer;
        private static bool nextPressed;
        private static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> nextKeysUp = new HashSet<KeyCode>();

        internal static void SetPointer(Vector2 position, bool down)
        {
            nextPointer = position;
            nextPressed = down;
        }

        internal static void ReleaseKey(KeyCode key)
        {
            nextKeysUp.Add(key);
        }

        // Called at the start of a frame: what the host set becomes this frame's state.
        internal static void NextFrame()
        {
            pressed = nextPressed;
            pointer = nextPointer;
            keysUp.Clear();
            keysUp.UnionWith(nextKeysUp);
            nextKeysUp.Clear();
        }

        public static Vector3 mousePosition
        {
            get { return new Vector3(pointer.x, pointer.y, 0f); }
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && pressed;
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return keysUp.Contains(key);
        }
    }
}
