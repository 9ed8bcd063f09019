// Stand-in for the Unity engine's input and frame state (Input, KeyCode, Time, Cursor, Debug). The
// keys held and the mouse movement come from the host each frame, through the player loop.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// The engine's key codes, with Unity's values.
    /// </summary>
    public enum KeyCode
    {
        None = 0,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        A = 97,
        D = 100,
        E = 101,
        S = 115,
        W = 119,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        LeftShift = 304,
        LeftControl = 306,
        LeftAlt = 308,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse6 = 329,
    }

    /// <summary>
    /// A desktop has no gyroscope: this only stands for the one Input.gyro gives.
    /// </summary>
    public class Gyroscope
    {
    }

    public static class Input
    {
        private static HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static HashSet<KeyCode> heldBefore = new HashSet<KeyCode>();
        private static Vector2 mouseMovement;

        /// <summary>
        /// Takes this frame's keys held and mouse movement; Down and Up are the edges against the
        /// frame before.
        /// </summary>
        internal static void NextFrame(IEnumerable<KeyCode> keysHeld, Vector2 mouseDelta)
        {
            heldBefore = held;
            held = new HashSet<KeyCode>(keysHeld);
            mouseMovement = mouseDelta;
            mousePosition = mousePosition + new Vector3(mouseDelta.x, mouseDelta.y, 0f);
        }

        public static Vector2 compositionCursorPos { get; set; }

        /// <summary>
        /// No input method composes text here, so nothing is ever being composed.
        /// </summary>
        public static string compositionString
        {
            get { return string.Empty; }
        }

        public static Vector3 mousePosition { get; private set; }

        public static Gyroscope gyro { get; } = new Gyroscope();

        public static bool mousePresent
        {
            get { return true; }
        }

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return held.Contains(key) && !heldBefore.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return !held.Contains(key) && heldBefore.Contains(key);
        }

        public static bool GetMouseButton(int button)
        {
            return GetKey(KeyCode.Mouse0 + button);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return GetKeyDown(KeyCode.Mouse0 + button);
        }

        public static bool GetMouseButtonUp(int button)
        {
            return GetKeyUp(KeyCode.Mouse0 + button);
        }

        /// <summary>
        /// The axes of Unity's default input setup, unsmoothed.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            switch (axisName)
            {
                case "Horizontal":
                    return KeyAxis(KeyCode.A, KeyCode.LeftArrow, KeyCode.D, KeyCode.RightArrow);
                case "Vertical":
                    return KeyAxis(KeyCode.S, KeyCode.DownArrow, KeyCode.W, KeyCode.UpArrow);
                case "Mouse X":
                    return mouseMovement.x;
                case "Mouse Y":
                    return mouseMovement.y;
            }
            throw new ArgumentException("Input Axis " + axisName + " is not setup.");
        }

        private static float KeyAxis(KeyCode negative, KeyCode negativeAlt, KeyCode positive, KeyCode positiveAlt)
        {
            float value = GetKey(positive) || GetKey(positiveAlt) ? 1f : 0f;
            return value - (GetKey(negative) || GetKey(negativeAlt) ? 1f : 0f);
        }
    }

    public static class Time
    {
        public static float unscaledDeltaTime { get; internal set; }
    }

    public enum CursorLockMode
    {
        None = 0,
        Locked = 1,
        Confined = 2,
    }

    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; } = CursorLockMode.None;

        public static bool visible { get; set; } = true;
    }

    public static class Debug
    {
        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
        }

        public static void LogWarning(object message)
        {
            Console.Error.WriteLine("Warning: " + message);
        }

        /// <summary>
        /// No renderer is here to draw the ray.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }
    }
}
