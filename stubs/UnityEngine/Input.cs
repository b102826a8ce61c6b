// Stand-in for the Unity engine's Input: key, mouse, touch and acceleration state that the host feeds
// (EngineHost.PressKey/ReleaseKey/SetTouches/...); "down" and "up" last one frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public enum DeviceOrientation
    {
        Unknown = 0,
        Portrait = 1,
        PortraitUpsideDown = 2,
        LandscapeLeft = 3,
        LandscapeRight = 4,
        FaceUp = 5,
        FaceDown = 6
    }

    public enum IMECompositionMode
    {
        Auto = 0,
        On = 1,
        Off = 2
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 rawPosition { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public struct AccelerationEvent
    {
        public Vector3 acceleration { get; set; }
        public float deltaTime { get; set; }
    }

    public sealed class Gyroscope
    {
        public bool enabled { get; set; }
        /// <summary>
        /// Unlike Unity's gyroscope, which reports the device's sensors, these readings never
        /// change: no rotation rate or user acceleration, gravity straight down along -y and an
        /// identity attitude, whatever enabled is set to.
        /// </summary>
        public Vector3 rotationRate { get { return Vector3.zero; } }
        public Vector3 gravity { get { return new Vector3(0f, -1f, 0f); } }
        public Vector3 userAcceleration { get { return Vector3.zero; } }
        public Quaternion attitude { get { return Quaternion.identity; } }
        public float updateInterval { get; set; }
    }

    public sealed class Input
    {
        static HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        static HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        static HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
        static Dictionary<string, float> s_Axes = new Dictionary<string, float>();
        static HashSet<string> s_ButtonsHeld = new HashSet<string>();
        static HashSet<string> s_ButtonsDown = new HashSet<string>();
        static HashSet<string> s_ButtonsUp = new HashSet<string>();
        static List<Touch> s_Touches = new List<Touch>();
        internal static Vector3 s_MousePosition;
        internal static Vector3 s_Acceleration = new Vector3(0f, 0f, -1f);
        internal static string s_InputString = "";
        static Gyroscope s_Gyro = new Gyroscope();

        internal static void Reset()
        {
            s_Held.Clear();
            s_Down.Clear();
            s_Up.Clear();
            s_Axes.Clear();
            s_ButtonsHeld.Clear();
            s_ButtonsDown.Clear();
            s_ButtonsUp.Clear();
            s_Touches.Clear();
            s_MousePosition = Vector3.zero;
            s_Acceleration = new Vector3(0f, 0f, -1f);
            s_InputString = "";
        }

        internal static void EndFrame()
        {
            s_Down.Clear();
            s_Up.Clear();
            s_ButtonsDown.Clear();
            s_ButtonsUp.Clear();
            s_InputString = "";
            for (int i = s_Touches.Count - 1; i >= 0; i--)
            {
                Touch t = s_Touches[i];
                if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
                {
                    s_Touches.RemoveAt(i);
                }
                else if (t.phase == TouchPhase.Began || t.phase == TouchPhase.Moved)
                {
                    t.phase = TouchPhase.Stationary;
                    t.deltaPosition = Vector2.zero;
                    s_Touches[i] = t;
                }
            }
        }

        internal static void SetKey(KeyCode key, bool held)
        {
            if (held && s_Held.Add(key))
            {
                s_Down.Add(key);
            }
            else if (!held && s_Held.Remove(key))
            {
                s_Up.Add(key);
            }
        }

        internal static void SetButton(string name, bool held)
        {
            if (held && s_ButtonsHeld.Add(name))
            {
                s_ButtonsDown.Add(name);
            }
            else if (!held && s_ButtonsHeld.Remove(name))
            {
                s_ButtonsUp.Add(name);
            }
        }

        internal static void SetAxis(string name, float value)
        {
            s_Axes[name] = value;
        }

        internal static void SetTouches(IEnumerable<Touch> touches)
        {
            s_Touches.Clear();
            s_Touches.AddRange(touches);
        }

        internal static void AddInputString(string text)
        {
            s_InputString += text;
        }

        public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }
        public static bool GetKey(string name) { return GetKey(KeyFromName(name)); }
        public static bool GetKeyDown(string name) { return GetKeyDown(KeyFromName(name)); }
        public static bool GetKeyUp(string name) { return GetKeyUp(KeyFromName(name)); }

        /// <summary>
        /// Names outside this table that also fail to parse as a KeyCode give KeyCode.None here, so
        /// the string overloads return false, where Unity throws an ArgumentException for an
        /// unknown key name.
        /// </summary>
        static KeyCode KeyFromName(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return KeyCode.None;
            }
            switch (name)
            {
                case "space": return KeyCode.Space;
                case "escape": return KeyCode.Escape;
                case "return": return KeyCode.Return;
                case "enter": return KeyCode.KeypadEnter;
                case "tab": return KeyCode.Tab;
                case "backspace": return KeyCode.Backspace;
                case "up": return KeyCode.UpArrow;
                case "down": return KeyCode.DownArrow;
                case "left": return KeyCode.LeftArrow;
                case "right": return KeyCode.RightArrow;
                case "left shift": return KeyCode.LeftShift;
                case "right shift": return KeyCode.RightShift;
                case "left ctrl": return KeyCode.LeftControl;
                case "right ctrl": return KeyCode.RightControl;
            }
            if (name.Length == 1 && char.IsDigit(name[0]))
            {
                return KeyCode.Alpha0 + (name[0] - '0');
            }
            KeyCode key;
            return Enum.TryParse(name, true, out key) ? key : KeyCode.None;
        }

        /// <summary>
        /// An axis that was never set gives 0 here, where Unity throws an ArgumentException for an
        /// axis that is not set up. A set value comes back exactly as fed, without the sensitivity
        /// and gravity smoothing Unity applies.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            float v;
            return s_Axes.TryGetValue(axisName, out v) ? v : 0f;
        }

        /// <summary>
        /// Reduces the stored value to its sign, so 0.4 gives 1 and -0.2 gives -1, while Unity's
        /// raw value for an analog axis such as a joystick keeps its size.
        /// </summary>
        public static float GetAxisRaw(string axisName)
        {
            float v = GetAxis(axisName);
            return v > 0f ? 1f : v < 0f ? -1f : 0f;
        }

        /// <summary>
        /// An unknown button name gives false here, while Unity throws an ArgumentException for a
        /// button that is not set up.
        /// </summary>
        public static bool GetButton(string buttonName) { return s_ButtonsHeld.Contains(buttonName); }
        public static bool GetButtonDown(string buttonName) { return s_ButtonsDown.Contains(buttonName); }
        public static bool GetButtonUp(string buttonName) { return s_ButtonsUp.Contains(buttonName); }

        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

        public static Vector3 mousePosition { get { return s_MousePosition; } }
        /// <summary>
        /// The scroll delta is always zero and a mouse is always present, where Unity reports the
        /// wheel's movement this frame and whether a mouse is attached.
        /// </summary>
        public static Vector2 mouseScrollDelta { get { return Vector2.zero; } }
        public static bool mousePresent { get { return true; } }

        public static bool anyKey { get { return s_Held.Count > 0 || s_ButtonsHeld.Count > 0; } }
        public static bool anyKeyDown { get { return s_Down.Count > 0 || s_ButtonsDown.Count > 0; } }
        public static string inputString { get { return s_InputString; } }

        public static int touchCount { get { return s_Touches.Count; } }
        public static Touch[] touches { get { return s_Touches.ToArray(); } }

        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= s_Touches.Count)
            {
                throw new ArgumentException("Index out of bounds.");
            }
            return s_Touches[index];
        }

        public static bool multiTouchEnabled { get; set; } = true;
        public static bool simulateMouseWithTouches { get; set; } = true;
        /// <summary>
        /// These are fixed answers, whatever the host feeds: touchSupported is false even when
        /// touches are set, and there is never an IME or composition text. Unity reads all of these
        /// from the device.
        /// </summary>
        public static bool touchSupported { get { return false; } }
        public static bool imeIsSelected { get { return false; } }
        public static string compositionString { get { return ""; } }
        public static IMECompositionMode imeCompositionMode { get; set; }
        public static Vector2 compositionCursorPos { get; set; }

        public static Vector3 acceleration { get { return s_Acceleration; } }
        /// <summary>
        /// There is always exactly one event, built from the current acceleration and frame time,
        /// where Unity counts the readings actually taken since the last frame.
        /// </summary>
        public static int accelerationEventCount { get { return 1; } }

        public static AccelerationEvent GetAccelerationEvent(int index)
        {
            AccelerationEvent e = new AccelerationEvent();
            e.acceleration = s_Acceleration;
            e.deltaTime = Time.deltaTime;
            return e;
        }

        public static AccelerationEvent[] accelerationEvents
        {
            get { return new AccelerationEvent[] { GetAccelerationEvent(0) }; }
        }

        /// <summary>
        /// Orientation is fixed at LandscapeLeft and no gyroscope is reported, where Unity gives
        /// the device's real orientation and sensor availability.
        /// </summary>
        public static DeviceOrientation deviceOrientation { get { return DeviceOrientation.LandscapeLeft; } }
        public static Gyroscope gyro { get { return s_Gyro; } }
        public static bool isGyroAvailable { get { return false; } }
        public static bool compensateSensors { get; set; }

        public static void ResetInputAxes()
        {
            s_Axes.Clear();
            s_Held.Clear();
            s_ButtonsHeld.Clear();
        }
    }
}
