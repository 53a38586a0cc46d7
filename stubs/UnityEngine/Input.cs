// Stand-in for UnityEngine.Input: mouse and keys as the host feeds them (no device; the host taps with the mouse, so no touch is down).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        static readonly List<KeyCode> s_Down = new List<KeyCode>();
        static readonly List<KeyCode> s_Up = new List<KeyCode>();

        public static Vector3 mousePosition { get; set; }

        public static int touchCount { get { return 0; } }

        /// <summary>No touch is ever down (touchCount is 0), so no index is valid.</summary>
        public static Touch GetTouch(int index) { throw new System.ArgumentOutOfRangeException(nameof(index)); }

        public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }

        // ---- host side ----

        /// <summary>Presses (true) or releases (false) a key; GetKeyDown/Up report it until the end of the next frame.</summary>
        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed)
            {
                if (s_Held.Add(key)) s_Down.Add(key);
            }
            else if (s_Held.Remove(key)) s_Up.Add(key);
        }
        public static void SetMouseButton(int button, bool pressed) { SetKey(KeyCode.Mouse0 + button, pressed); }

        internal static List<KeyCode> FrameKeysDown() { return new List<KeyCode>(s_Down); }
        internal static List<KeyCode> FrameKeysUp() { return new List<KeyCode>(s_Up); }

        internal static void EndFrame()
        {
            s_Down.Clear();
            s_Up.Clear();
        }

        internal static void ResetState()
        {
            s_Held.Clear();
            s_Down.Clear();
            s_Up.Clear();
            mousePosition = Vector3.zero;
        }
    }

    public enum TouchPhase { Began }

    public struct Touch
    {
        public TouchPhase phase { get; set; }
    }
}
