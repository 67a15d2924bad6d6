/*
 * Stand-in for Unity's Input: the keys, axis, mouse and touches that the game's scripts read,
 * each set by the host (the example or a test) instead of a device.
 */
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { Space }

    public enum TouchPhase { Began, Moved, Stationary, Ended }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly List<Touch> touches = new List<Touch>();
        static readonly HashSet<int> buttonsHeld = new HashSet<int>(), buttonsDown = new HashSet<int>(), buttonsUp = new HashSet<int>();

        /// <summary>Host: the "Horizontal" axis, from -1 to 1.</summary>
        public static float horizontal;

        /// <summary>Set by the host, in screen pixels.</summary>
        public static Vector3 mousePosition { get; set; }

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        public static float GetAxis(string axisName) => axisName == "Horizontal" ? horizontal : 0;

        public static bool GetMouseButton(int button) => buttonsHeld.Contains(button);
        public static bool GetMouseButtonDown(int button) => buttonsDown.Contains(button);
        public static bool GetMouseButtonUp(int button) => buttonsUp.Contains(button);

        public static int touchCount => touches.Count;

        public static Touch GetTouch(int index) => touches[index];

        /// <summary>Host: the key reads as pressed during the next frame only.</summary>
        public static void PressKey(KeyCode key) => keysDown.Add(key);

        /// <summary>Host: presses or releases a mouse button; down and up read true for the next frame only.</summary>
        public static void SetMouseButton(int button, bool held)
        {
            if (held && buttonsHeld.Add(button))
                buttonsDown.Add(button);
            else if (!held && buttonsHeld.Remove(button))
                buttonsUp.Add(button);
        }

        /// <summary>Host: one finger on the screen in this phase and place, until changed or lifted.</summary>
        public static void SetTouch(TouchPhase phase, Vector2 position)
        {
            touches.Clear();
            touches.Add(new Touch { phase = phase, position = position });
        }

        /// <summary>Host: no finger on the screen.</summary>
        public static void ClearTouches() => touches.Clear();

        internal static void EndFrame()
        {
            keysDown.Clear();
            buttonsDown.Clear();
            buttonsUp.Clear();
        }

        internal static void Reset()
        {
            EndFrame();
            touches.Clear();
            buttonsHeld.Clear();
            horizontal = 0;
            mousePosition = Vector3.zero;
        }
    }
}
