// Stand-in for Unity's engine core (UnityEngine): Input with one pointer and released keys, fed by EngineHost.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Return = 13,
        Escape = 27,
        Space = 32,
        Mouse0 = 323
    }

    public static class Input
    {
        private static Vector2 pointer;
        private static bool pressed;
        private static bool wasPressed;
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
            wasPressed = pressed;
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

        public static int touchCount
        {
            get { return pressed ? 1 : 0; }
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && pressed;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && pressed && !wasPressed;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && !pressed && wasPressed;
        }

        public static bool GetKey(KeyCode key)
        {
            return key == KeyCode.Mouse0 && GetMouseButton(0);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return key == KeyCode.Mouse0 && GetMouseButtonDown(0);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return keysUp.Contains(key) || (key == KeyCode.Mouse0 && GetMouseButtonUp(0));
        }
    }
}
