// The "Input Test" scene: the input library's objects and nothing else. The "Platforms" object holds
// the start-up managers and the axes (keys, mouse button, movement and wheel, and on Windows the
// XInput pad); InputTest shows each axis, the pad and the device every frame; the mobile controls
// (a joystick and two on-screen buttons) feed the same axes while touch is detected; the key
// bindings list was made by Platforms.KeybindManager.GenerateUI from the "Keybind Prefab" resource,
// as its editor button does, and each row is named after its axis (e.g. "Jump/Key", "Jump/Alt/AltKey").
using System.Globalization;
using System.Linq;
using Platforms;
using Platforms.XInputDotNetPure;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        private static void InputTestScene()
        {
            var manager = Build.Comp<InputPlatformManager>("Platforms");
            manager.dontDestroyInputs = false;
            // As the manager's edit-mode start left them: the functional manager before the axes, so that
            // it copies the defaults before the saved bindings are applied.
            manager.gameObject.AddComponent<FunctionalInputPlatformManager>();
            var axes = manager.gameObject.AddComponent<PlatformAxisInput>();
            manager.gameObject.AddComponent<GetAxisScript>();
            axes.axises = new[]
            {
                new PlatformAxises { AxisName = "Horizontal", positiveAxisKey = KeyCode.D, negativeAxisKey = KeyCode.A, controllerStick = ControllerSticks.X_Left, controllerDPad = ControllerDPad.X },
                new PlatformAxises { AxisName = "Vertical", positiveAxisKey = KeyCode.W, negativeAxisKey = KeyCode.S, controllerStick = ControllerSticks.Y_Left, controllerDPad = ControllerDPad.Y },
                new PlatformAxises { AxisName = "Look X", mouseMovement = MouseMovement.X, controllerStick = ControllerSticks.X_Right },
                new PlatformAxises { AxisName = "Zoom", mouseScrollWheel = MouseScrollWheel.Active, controllerBumpers = ControllerBumpers.Right },
                new PlatformAxises { AxisName = "Fire", mouseButton = MouseButton.Left, controllerAxisTrigger = ControllerTriggers.Right },
                new PlatformAxises { AxisName = "Jump", positiveAxisKey = KeyCode.Space, controllerButtons = ControllerButtons.A },
                new PlatformAxises { AxisName = "Crouch", positiveAxisKey = KeyCode.C, controllerButtons = ControllerButtons.B },
            };

            var test = Build.Comp<InputTest>("InputTest");
            test.axisInput = axes;
            test.axisTexts = axes.axises.Select(a => Build.Text(a.AxisName, test.transform, "")).ToArray();
            test.padText = Build.Text("Pad", test.transform, "");
            test.deviceText = Build.Text("Device", test.transform, "");

            GameObject mobile = Build.Obj("MobileControls");
            mobile.AddComponent<MobileInputController>();
            var stick = Build.Comp<Joystick>("Joystick", mobile.transform);
            var setAxis = stick.gameObject.AddComponent<JoystickSetAxis>();
            setAxis.horizontalAxis = "Horizontal";
            setAxis.verticalAxis = "Vertical";
            Build.Comp<VirtualButton>("JumpButton", mobile.transform).buttonName = "Jump";
            Build.Comp<VirtualToggleButton>("CrouchButton", mobile.transform).buttonName = "Crouch";

            if (Resources.Load<GameObject>("Keybind Prefab") == null) Resources.Register("Keybind Prefab", KeybindPrefab());
            var keybinds = Build.Comp<Platforms.KeybindManager>("KeybindManager");
            keybinds.PlatformsInputManager = axes;
            keybinds.GenerateUI();
            foreach (Transform row in keybinds.Configuration.GetComponentInChildren<ScrollRect>().content)
                row.name = row.GetChild(3).GetComponent<Text>().text;
        }

        /// <summary>The key bindings window: a title, then a scroll view whose content holds the row template (name, key button, alternative key button, label).</summary>
        private static GameObject KeybindPrefab()
        {
            var config = Build.Comp<KeyBindsConfigurtion>("Keybind Prefab");
            UIText("Title", config.transform, "Key bindings");
            var scroll = Build.Comp<ScrollRect>("Scroll View", config.transform);
            scroll.content = Build.Obj("Content", scroll.transform).AddComponent<RectTransform>();
            Transform row = Build.Obj("Row", scroll.content).transform;
            UIText("Name", row, "");
            UIText("KeyText", Build.Comp<Button>("Key", row).transform, "");
            Transform alt = Build.Obj("Alt", row).transform;
            UIText("AltLabel", alt, "or");
            UIText("AltKeyText", Build.Comp<Button>("AltKey", alt).transform, "");
            UIText("Label", row, "").gameObject.SetActive(false);
            return EngineLoop.MakePrefab(config.gameObject);
        }

        private static Text UIText(string name, Transform parent, string text)
        {
            var t = Build.Comp<Text>(name, parent);
            t.text = text;
            return t;
        }
    }

    /// <summary>
    /// The example's script: each frame it shows every axis through the platform player (value, raw
    /// value, down/held/up, whether rebound; the bindings list shows the keys), the XInput pad on Windows and the device;
    /// its public methods are what the example's buttons would call.
    /// </summary>
    public class InputTest : MonoBehaviour
    {
        public PlatformAxisInput axisInput;
        public TMP_Text[] axisTexts;
        public TMP_Text padText;
        public TMP_Text deviceText;

        private PlatPlayer player;
        private GameObject mobileControls;

        private void Start()
        {
            player = PlatTools.GetPlatformPlayer();
            CurrentDevice.CheckDevice(true);
            mobileControls = CrossPlatform.FindGameObject("MobileControls");
        }

        private void Update()
        {
            mobileControls.SetActive(TouchControls.Detected);
            for (int i = 0; i < axisTexts.Length; i++)
            {
                string axis = axisInput.axises[i].AxisName;
                string events = Flags(("down", player.GetButtonDown(axis)), ("held", player.GetButton(axis)), ("up", player.GetButtonUp(axis)));
                string rebound = player.CustomAxisExists(axis) || player.CustomAxisExists(axis, true) ? " (rebound)" : "";
                axisTexts[i].text = Num(player.GetAxis(axis)) + " raw " + Num(player.GetAxisRaw(axis)) + events + rebound;
            }

            GamePadController pad = Controller.GamePads[0];
            padText.text = pad == null || !pad.isConnected ? "none" : pad.name
                + " | buttons" + Flags(("A", pad.buttons.A), ("B", pad.buttons.B), ("X", pad.buttons.X), ("Y", pad.buttons.Y), ("LB", pad.buttons.LeftShoulder), ("RB", pad.buttons.RightShoulder),
                                       ("Start", pad.buttons.Start), ("Back", pad.buttons.Back), ("L3", pad.buttons.LeftStick), ("R3", pad.buttons.RightStick))
                + " | sticks (" + Num(pad.sticks.Left.X) + ", " + Num(pad.sticks.Left.Y) + ") (" + Num(pad.sticks.Right.X) + ", " + Num(pad.sticks.Right.Y) + ")"
                + " | triggers " + Num(pad.triggers.Left) + " " + Num(pad.triggers.Right)
                + " | dpad" + Flags(("up", pad.DPad.Up), ("down", pad.DPad.Down), ("left", pad.DPad.Left), ("right", pad.DPad.Right))
                + " | right trigger" + Flags(("held", PlatTools.GetTrigger(ControllerTriggers.Right, PlayerIndex.One)), ("up", PlatTools.GetTriggerUp(ControllerTriggers.Right, PlayerIndex.One)));

            deviceText.text = CurrentDevice.currentPlatform + " | touch " + TouchControls.Detected + " | gamepad " + GamePadController.isAnyGamepadConnected
                + " | any button " + player.GetAnyButton + " | Fire1 " + PlatPlayerController.GetButton("Fire1");
        }

        /// <summary>Vibrates the pads (Windows) and the handheld device (Android) for the given seconds.</summary>
        public void Vibrate(float seconds)
        {
            CurrentDevice.VibrateDeviceAndController(seconds, 1f, 0.5f);
        }

        public void BindTrigger(string axis, ControllerTriggers trigger)
        {
            player.SetTriggerBind(axis, trigger);
        }

        /// <summary>Moves the cursor to a point of the game's screen; only Windows has the call.</summary>
        public void MoveCursor(float x, float y)
        {
            PlatTools.GetPlatformPlayer(1).SetLocalCursorPosition(new Vector2(x, y));
        }

        /// <summary>A left click where the cursor is; only Windows has the call.</summary>
        public void ClickCursor() => PlatTools.GetPlatformPlayer(1).MouseLeftClick();

        private static string Num(float value) => value.ToString("0.##", CultureInfo.InvariantCulture);

        private static string Flags(params (string name, bool on)[] flags) => string.Concat(flags.Where(f => f.on).Select(f => " " + f.name));

        private static string Flags(params (string name, ButtonState state)[] flags) => Flags(flags.Select(f => (f.name, f.state == ButtonState.Pressed)).ToArray());
    }
}
