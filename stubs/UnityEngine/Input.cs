// Stand-in for Unity's Input, written for this project: keys, mouse buttons (as KeyCode.Mouse0..2),
// the mouse position, the axes "Horizontal"/"Vertical" (A/D, W/S and the arrows) and the button
// "Jump" (Space). The host and tests feed it through StandIn.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
        private static readonly List<(KeyCode key, bool press)> pending = new List<(KeyCode, bool)>();
        private static readonly List<KeyCode> releaseNextFrame = new List<KeyCode>();

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }

        public static float GetAxisRaw(string axisName)
        {
            switch (axisName)
            {
                case "Horizontal":
                    return Axis(KeyCode.D, KeyCode.RightArrow) - Axis(KeyCode.A, KeyCode.LeftArrow);
                case "Vertical":
                    return Axis(KeyCode.W, KeyCode.UpArrow) - Axis(KeyCode.S, KeyCode.DownArrow);
                default:
                    return 0;
            }
        }

        private static float Axis(KeyCode a, KeyCode b) { return held.Contains(a) || held.Contains(b) ? 1 : 0; }

        public static bool GetButtonDown(string buttonName) { return buttonName == "Jump" && GetKeyDown(KeyCode.Space); }

        internal static void Press(KeyCode key) { pending.Add((key, true)); }
        internal static void Release(KeyCode key) { pending.Add((key, false)); }

        /// <summary>
        /// Pressed for one frame: down on the next frame, up on the one after.
        /// </summary>
        internal static void Tap(KeyCode key)
        {
            pending.Add((key, true));
            releaseNextFrame.Add(key);
        }

        internal static void BeginFrame()
        {
            down.Clear();
            up.Clear();
            foreach (var (key, press) in pending)
            {
                if (press && held.Add(key)) down.Add(key);
                if (!press && held.Remove(key)) up.Add(key);
            }
            pending.Clear();
            foreach (var key in releaseNextFrame) pending.Add((key, false));
            releaseNextFrame.Clear();
        }

        internal static void Reset()
        {
            held.Clear();
            down.Clear();
            up.Clear();
            pending.Clear();
            releaseNextFrame.Clear();
        }
    }
}
