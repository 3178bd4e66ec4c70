// Stands in for Unity's Input System gamepad (UnityEngine.InputSystem.Gamepad and its controls).
// There is no pad until the host plugs in a virtual one; the host then presses its buttons and holds its sticks.
// Input the host sends between frames takes effect at the start of the next frame.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.InputSystem.Controls;

namespace UnityEngine.InputSystem
{
    public class Gamepad : InputDevice
    {
        public static Gamepad current { get; private set; }

        public ButtonControl buttonSouth { get; } = new ButtonControl("buttonSouth");
        public ButtonControl buttonNorth { get; } = new ButtonControl("buttonNorth");
        public ButtonControl buttonEast { get; } = new ButtonControl("buttonEast");
        public ButtonControl buttonWest { get; } = new ButtonControl("buttonWest");
        public ButtonControl startButton { get; } = new ButtonControl("start");
        public ButtonControl selectButton { get; } = new ButtonControl("select");
        public ButtonControl leftShoulder { get; } = new ButtonControl("leftShoulder");
        public ButtonControl rightShoulder { get; } = new ButtonControl("rightShoulder");
        public ButtonControl leftTrigger { get; } = new ButtonControl("leftTrigger");
        public ButtonControl rightTrigger { get; } = new ButtonControl("rightTrigger");
        public ButtonControl leftStickButton { get; } = new ButtonControl("leftStickPress");
        public ButtonControl rightStickButton { get; } = new ButtonControl("rightStickPress");
        public StickControl leftStick { get; } = new StickControl("leftStick");
        public StickControl rightStick { get; } = new StickControl("rightStick");
        public DpadControl dpad { get; } = new DpadControl("dpad");

        // Counts frames (one per EngineLoop.FrameStarted, which comes before Time.frameCount moves on); controls stamp their changes with it.
        internal static int frame;
        readonly Dictionary<string, ButtonControl> byName = new Dictionary<string, ButtonControl>(StringComparer.OrdinalIgnoreCase);
        readonly List<Action> pending = new List<Action>();
        readonly List<ButtonControl> pressedForOneFrame = new List<ButtonControl>();

        Gamepad()
        {
            name = "VirtualGamepad";
            displayName = "Virtual Gamepad";
            description = new InputDeviceDescription { manufacturer = "Host", product = "Virtual Gamepad" };
            foreach (var b in new[] { buttonSouth, buttonEast, buttonWest, buttonNorth, startButton, selectButton, leftShoulder,
                                      rightShoulder, leftTrigger, rightTrigger, leftStickButton, rightStickButton })
                byName[b.name] = b;
            foreach (var d in new[] { dpad.up, dpad.down, dpad.left, dpad.right }) byName["dpad/" + d.name] = d;
        }

        // Plugs in the virtual pad (it becomes Gamepad.current) and reports it as Added.
        public static Gamepad ConnectVirtual()
        {
            Ticking();
            if (current != null) return current;
            current = new Gamepad();
            InputSystem.RaiseDeviceChange(current, InputDeviceChange.Added);
            return current;
        }

        // Unplugs the virtual pad and reports it as Removed and Disconnected.
        public static void DisconnectVirtual()
        {
            var pad = current;
            if (pad == null) return;
            current = null;
            InputSystem.RaiseDeviceChange(pad, InputDeviceChange.Removed);
            InputSystem.RaiseDeviceChange(pad, InputDeviceChange.Disconnected);
        }

        // For EngineLoop.Reset: no pad, nothing listening, without reporting anything.
        internal static void Reset()
        {
            current = null;
            frame = 0;
            InputSystem.Reset();
        }

        static void Ticking()
        {
            EngineLoop.FrameStarted -= NextFrame;
            EngineLoop.FrameStarted += NextFrame;
        }

        // What the legacy Input.GetJoystickNames() lists: the plugged-in pad's name, or nothing.
        public static string[] ConnectedNames()
        {
            return current == null ? new string[0] : new[] { current.displayName };
        }

        // A button down during the next frame and up again the frame after. Names: the control names
        // (buttonSouth, start, leftTrigger, dpad/up, ...).
        public void Press(string button)
        {
            var control = Find(button);
            Ticking();
            pending.Add(() => { control.Set(1f); pressedForOneFrame.Add(control); });
        }

        // A stick held at this value (kept within the unit circle) from the next frame until changed.
        public void SetStick(bool left, Vector2 value)
        {
            var stick = left ? leftStick : rightStick;
            Ticking();
            pending.Add(() => stick.Set(value));
        }

        ButtonControl Find(string button)
        {
            ButtonControl control;
            if (button != null && byName.TryGetValue(button, out control)) return control;
            throw new ArgumentException("no gamepad button '" + button + "'; known: " + string.Join(", ", byName.Keys.OrderBy(k => k)));
        }

        static void NextFrame()
        {
            frame++;
            var pad = current;
            if (pad == null) return;
            foreach (var c in pad.pressedForOneFrame) c.Set(0f);
            pad.pressedForOneFrame.Clear();
            var actions = pad.pending.ToArray();
            pad.pending.Clear();
            foreach (var a in actions) a();
        }
    }
}

namespace UnityEngine.InputSystem.Controls
{
    public class InputControl
    {
        public string name { get; }
        internal InputControl(string name) { this.name = name; }
    }

    public class ButtonControl : InputControl
    {
        internal float value;
        int downFrame = -1, upFrame = -1;
        internal ButtonControl(string name) : base(name) { }

        public bool isPressed { get { return value >= 0.5f; } }
        public bool wasPressedThisFrame { get { return downFrame == Gamepad.frame; } }

        internal void Set(float v)
        {
            bool was = isPressed;
            value = v;
            if (!was && isPressed) downFrame = Gamepad.frame;
            if (was && !isPressed) upFrame = Gamepad.frame;
        }
    }

    public class Vector2Control : InputControl
    {
        public ButtonControl up { get; } = new ButtonControl("up");
        public ButtonControl down { get; } = new ButtonControl("down");
        public ButtonControl left { get; } = new ButtonControl("left");
        public ButtonControl right { get; } = new ButtonControl("right");
        internal Vector2Control(string name) : base(name) { }

        public Vector2 ReadValue()
        {
            return new Vector2(right.value - left.value, up.value - down.value);
        }

        internal void Set(Vector2 v)
        {
            if (v.magnitude > 1f) v = v.normalized;
            right.Set(Math.Max(0f, v.x)); left.Set(Math.Max(0f, -v.x));
            up.Set(Math.Max(0f, v.y)); down.Set(Math.Max(0f, -v.y));
        }
    }

    public class StickControl : Vector2Control { internal StickControl(string name) : base(name) { } }

    public class DpadControl : Vector2Control { internal DpadControl(string name) : base(name) { } }
}
