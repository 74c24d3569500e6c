// Stand-in for Unity's Input and KeyCode; the host sets keys and the mouse.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only a few keys are defined here, though their numbers match Unity's KeyCode.
    /// </summary>
    public enum KeyCode
    {
        None = 0, Space = 32,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        LeftControl = 306, Mouse0 = 323
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static float horizontal, vertical;
        public static Vector3 mousePosition { get; internal set; }

        internal static void Reset()
        {
            held.Clear(); down.Clear(); up.Clear();
            horizontal = vertical = 0;
            mousePosition = Vector3.zero;
        }

        internal static void Set(KeyCode key, bool pressed)
        {
            if (pressed && held.Add(key)) down.Add(key);
            if (!pressed && held.Remove(key)) up.Add(key);
        }

        /// <summary>Moves the smoothed axes toward the keys (sensitivity and gravity 3 per second, snapping on reversal).</summary>
        internal static void BeginFrame()
        {
            horizontal = Smooth(horizontal, GetAxisRaw("Horizontal"));
            vertical = Smooth(vertical, GetAxisRaw("Vertical"));
        }

        static float Smooth(float value, float target)
        {
            if (target != 0 && value != 0 && Mathf.Sign(target) != Mathf.Sign(value)) value = 0;
            return Mathf.MoveTowards(value, target, 3 * Time.unscaledDeltaTime);
        }

        internal static void EndFrame() { down.Clear(); up.Clear(); }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);

        /// <summary>
        /// Only Fire1 and Jump are known, and only from keys, while Unity's default input settings
        /// also define Fire2, Fire3 and Submit and add joystick buttons.
        /// </summary>
        static KeyCode[] Keys(string button)
        {
            switch (button)
            {
                case "Fire1": return new[] { KeyCode.Mouse0, KeyCode.LeftControl };
                case "Jump": return new[] { KeyCode.Space };
                default: throw new ArgumentException("Input Button " + button + " is not setup.");
            }
        }
        public static bool GetButton(string name) => Array.Exists(Keys(name), GetKey);
        public static bool GetButtonDown(string name) => Array.Exists(Keys(name), GetKeyDown);

        /// <summary>
        /// Only Horizontal and Vertical are known, and only from keys, while Unity's defaults also
        /// define axes such as Mouse X and read joysticks.
        /// </summary>
        public static float GetAxisRaw(string axis)
        {
            switch (axis)
            {
                case "Horizontal": return (GetKey(KeyCode.D) || GetKey(KeyCode.RightArrow) ? 1 : 0) - (GetKey(KeyCode.A) || GetKey(KeyCode.LeftArrow) ? 1 : 0);
                case "Vertical": return (GetKey(KeyCode.W) || GetKey(KeyCode.UpArrow) ? 1 : 0) - (GetKey(KeyCode.S) || GetKey(KeyCode.DownArrow) ? 1 : 0);
                default: throw new ArgumentException("Input Axis " + axis + " is not setup.");
            }
        }
        public static float GetAxis(string axis)
        {
            GetAxisRaw(axis);
            return axis == "Horizontal" ? horizontal : vertical;
        }
    }
}
