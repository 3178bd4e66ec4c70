// Stand-in for UnityEngine's legacy Input: keys, mouse buttons and axes come from the state that the
// host sets between frames; "down" and "up" hold for the one frame in which the change happens.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    // One shared event, as the engine's: each frame's GUI pass fills it with the frame's key and ends
    // with the repaint (no key), so a reference kept from OnGUI sees no key after the pass.
    public class Event
    {
        public static Event current { get; internal set; } = new Event();
        public bool isKey { get; internal set; }
        public KeyCode keyCode { get; internal set; }
        internal void Set(KeyCode key) { isKey = key != KeyCode.None; keyCode = key; }
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> wanted = new HashSet<KeyCode>(), pulses = new HashSet<KeyCode>();
        private static Vector2 pendingMouse, mouseDelta;
        private static float pendingScroll, scrollDelta;
        private static Vector3? mouseAt;

        // ---- the host's side ----
        public static void Press(KeyCode key) => pulses.Add(key);
        public static void SetHeld(KeyCode key, bool isHeld) { if (isHeld) wanted.Add(key); else wanted.Remove(key); }
        public static void MoveMouse(float dx, float dy) => pendingMouse += new Vector2(dx, dy);
        public static void Scroll(float d) => pendingScroll += d;
        /// <summary>Where the cursor is moved to (by the desktop's cursor calls); until then it rests at the screen's centre.</summary>
        public static void SetMousePosition(Vector2 at) => mouseAt = at;

        internal static void BeginFrame()
        {
            var now = new HashSet<KeyCode>(wanted.Concat(pulses));
            pulses.Clear();
            down.Clear(); up.Clear();
            down.UnionWith(now.Except(held));
            up.UnionWith(held.Except(now));
            held.Clear(); held.UnionWith(now);
            mouseDelta = pendingMouse; scrollDelta = pendingScroll;
            pendingMouse = Vector2.zero; pendingScroll = 0;
        }
        /// <summary>The IMGUI event of this frame: the first key that went down, if any.</summary>
        internal static Event CurrentEvent()
        {
            KeyCode key = down.Where(k => k < KeyCode.Mouse0).DefaultIfEmpty(KeyCode.None).First();
            Event.current.Set(key);
            return Event.current;
        }
        internal static void Reset()
        {
            held.Clear(); down.Clear(); up.Clear(); wanted.Clear(); pulses.Clear();
            pendingMouse = mouseDelta = Vector2.zero; pendingScroll = scrollDelta = 0; mouseAt = null;
        }

        // ---- the game's side ----
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool GetKey(string name) => GetKey(KeyFromName(name));
        public static bool GetKeyDown(string name) => GetKeyDown(KeyFromName(name));
        public static bool GetKeyUp(string name) => GetKeyUp(KeyFromName(name));
        private static KeyCode KeyFromName(string name) => Enum.TryParse(name.Replace(" ", ""), true, out KeyCode k) ? k : throw new ArgumentException("Input Key named: " + name + " is unknown");
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
        public static bool anyKey => held.Count > 0;
        public static bool anyKeyDown => down.Count > 0;
        public static Vector3 mousePosition => mouseAt ?? new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
        public static int touchCount => 0;
        public static bool touchSupported => Application.isMobilePlatform;
        public static string[] GetJoystickNames() => UnityEngine.InputSystem.Gamepad.ConnectedNames();

        // The game's Input Manager axes and buttons.
        private static readonly Dictionary<string, KeyCode[]> buttons = new Dictionary<string, KeyCode[]>
        {
            ["Run"] = new[] { KeyCode.LeftShift }, ["Pause"] = new[] { KeyCode.Escape }, ["Look Behind"] = new[] { KeyCode.Space },
            ["Fire1"] = new[] { KeyCode.Mouse0 }, ["Submit"] = new[] { KeyCode.Return }, ["Cancel"] = new[] { KeyCode.Escape },
        };
        private static float Pair(KeyCode neg, KeyCode neg2, KeyCode pos, KeyCode pos2) =>
            (GetKey(pos) || GetKey(pos2) ? 1f : 0f) - (GetKey(neg) || GetKey(neg2) ? 1f : 0f);
        public static float GetAxisRaw(string axisName)
        {
            switch (axisName)
            {
                case "Mouse X": return mouseDelta.x;
                case "Mouse Y": return mouseDelta.y;
                case "Mouse ScrollWheel": return scrollDelta;
                case "Horizontal": return Pair(KeyCode.A, KeyCode.LeftArrow, KeyCode.D, KeyCode.RightArrow);
                case "Vertical": return Pair(KeyCode.S, KeyCode.DownArrow, KeyCode.W, KeyCode.UpArrow);
            }
            return GetButton(axisName) ? 1f : 0f;
        }
        public static float GetAxis(string axisName) => GetAxisRaw(axisName);
        private static KeyCode[] Button(string name) => buttons.TryGetValue(name, out KeyCode[] keys) ? keys : throw new ArgumentException("Input Button " + name + " is not setup.");
        public static bool GetButton(string buttonName) => Button(buttonName).Any(GetKey);
        public static bool GetButtonDown(string buttonName) => Button(buttonName).Any(GetKeyDown);
    }
}
