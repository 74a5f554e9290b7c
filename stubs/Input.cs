// Stand-in for the engine's input, screen and cursor: the host sets the device state each frame
// (InputDevice); the game reads it through Input. Not the real engine.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { LeftShift, RightShift, LeftControl, RightControl, LeftAlt, RightAlt }
    public enum TouchPhase { Ended }
    public enum CursorLockMode { None, Locked }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    // What the host holds down this frame: key names ("return", "left ctrl", "l", "0"), button
    // names ("Fire1", "Menu Up"), axes, the mouse and touches.
    public static class InputDevice
    {
        public static readonly HashSet<string> keys = new HashSet<string>();
        public static readonly HashSet<string> buttons = new HashSet<string>();
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static readonly bool[] mouseButtons = new bool[3];
        public static Vector3 mousePosition;
        public static readonly List<Touch> touches = new List<Touch>();
        public static bool touchSupported;

        internal static readonly HashSet<string> previousKeys = new HashSet<string>();
        internal static readonly HashSet<string> previousButtons = new HashSet<string>();
        internal static readonly bool[] previousMouse = new bool[3];
        internal static Vector3 previousMousePosition;
        internal static int resetFrame = -1;

        internal static void EndFrame()
        {
            previousKeys.Clear(); previousKeys.UnionWith(keys);
            previousButtons.Clear(); previousButtons.UnionWith(buttons);
            mouseButtons.CopyTo(previousMouse, 0);
            previousMousePosition = mousePosition;
        }
        public static void Clear()
        {
            keys.Clear(); buttons.Clear(); axes.Clear(); touches.Clear();
            for (int i = 0; i < 3; i++) mouseButtons[i] = false;
            EndFrame();
        }
    }

    public static class Input
    {
        static bool Reset { get { return InputDevice.resetFrame == Time.frameCount; } }
        static string Name(KeyCode key)
        {
            switch (key)
            {
                case KeyCode.LeftShift: return "left shift";
                case KeyCode.RightShift: return "right shift";
                case KeyCode.LeftControl: return "left ctrl";
                case KeyCode.RightControl: return "right ctrl";
                case KeyCode.LeftAlt: return "left alt";
                default: return "right alt";
            }
        }

        public static bool GetKey(KeyCode key) { return !Reset && InputDevice.keys.Contains(Name(key)); }
        public static bool GetKeyUp(string name) { return !Reset && InputDevice.previousKeys.Contains(name) && !InputDevice.keys.Contains(name); }
        public static bool GetButton(string name) { return !Reset && InputDevice.buttons.Contains(name); }
        public static bool GetButtonDown(string name) { return !Reset && InputDevice.buttons.Contains(name) && !InputDevice.previousButtons.Contains(name); }
        public static bool GetButtonUp(string name) { return !Reset && InputDevice.previousButtons.Contains(name) && !InputDevice.buttons.Contains(name); }
        public static bool GetMouseButtonDown(int button) { return !Reset && InputDevice.mouseButtons[button] && !InputDevice.previousMouse[button]; }
        public static bool GetMouseButtonUp(int button) { return !Reset && !InputDevice.mouseButtons[button] && InputDevice.previousMouse[button]; }

        // "Mouse X" and "Mouse Y" are the mouse's movement since the last frame (0.1 a pixel)
        // unless the host sets them; other axes are what the host holds.
        public static float GetAxis(string name)
        {
            if (Reset) return 0;
            // Host values come back exactly as set; the engine smooths key-driven axes with the
            // Input Manager's gravity and sensitivity.
            if (InputDevice.axes.TryGetValue(name, out float v)) return v;
            if (name == "Mouse X") return (InputDevice.mousePosition.x - InputDevice.previousMousePosition.x) * 0.1f;
            if (name == "Mouse Y") return (InputDevice.mousePosition.y - InputDevice.previousMousePosition.y) * 0.1f;
            return 0;
        }
        public static void ResetInputAxes() { InputDevice.resetFrame = Time.frameCount; }

        public static Vector3 mousePosition { get { return InputDevice.mousePosition; } }
        /// <summary>
        /// Always true here; the engine reports whether a mouse is detected.
        /// </summary>
        public static bool mousePresent { get { return true; } }
        public static bool touchSupported { get { return InputDevice.touchSupported; } }
        public static int touchCount { get { return InputDevice.touches.Count; } }
        public static Touch GetTouch(int index) { return InputDevice.touches[index]; }
    }

    public struct Resolution
    {
        public int width, height;
    }

    public static class Screen
    {
        /// <summary>
        /// Plain settable fields with fixed defaults; the engine's width and height are read-only
        /// and follow the window.
        /// </summary>
        public static int width = 1280;
        public static int height = 720;
        public static float dpi = 96;
        /// <summary>
        /// Built from the window size here; in the engine this is the display's resolution, which
        /// differs in windowed mode.
        /// </summary>
        public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }
    }

    public static class Cursor
    {
        public static bool visible = true;
        public static CursorLockMode lockState;
    }
}
