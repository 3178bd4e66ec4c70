/*
 * Checks the input layer in the "Input Test" scene on Linux, Windows and Android players.
 * `AtInputTest` goes from the Warning scene through the Main Menu into that scene, and `Shown`
 * pulls one object's line out of the `look` output. Tests feed keys, mouse, wheel, a virtual pad
 * and touch controls through `Play`. They compare the axis text (value, raw value, down/held/up
 * flags and a "(rebound)" marker), the logged vibration and cursor lines, and what `PlatPlayer`
 * reports about bindings.
 */
using System.Linq;
using Platforms;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class InputLibraryTests
    {
        /// <summary>From the start through the menu into the "Input Test" scene (again on the same data after a restart).</summary>
        private static Play AtInputTest(string platform = null, Play play = null)
        {
            // With no `play` passed, a fresh one is made for `platform`; when an existing one is
            // passed after `Restart`, it keeps its saved data and `platform` is not used.
            play ??= new Play(platform);
            play.Run("call Warning.StartPlaying");
            play.WaitForScene("Main Menu");
            play.Run("call MainMenu.LoadLevel \"Input Test\"");
            play.WaitForScene("Input Test");
            // One short wait lets the scene run a frame before anything is read from it.
            play.Run("wait 0.1");
            return play;
        }

        /// <summary>The text that look shows for the object of that name.</summary>
        private static string Shown(Play play, string name) =>
            play.Run("look").Split('\n').First(l => l.StartsWith("  " + name + ": ")).Substring(name.Length + 4);

        [Fact]
        public void KeysMouseAndWheelFeedTheAxes()
        {
            using var play = AtInputTest();
            play.Run("hold D 0.5");
            Assert.Equal("1 raw 1 held", Shown(play, "Horizontal"));
            play.Run("turn 3");
            Assert.Equal("3 raw 3 down held", Shown(play, "Look X"));
            play.Run("scroll -0.5");
            Assert.Equal("-0.5 raw -0.5 down held", Shown(play, "Zoom"));
            play.Run("holdclick 0 0.2");
            // The button's value and raw value stay 0, but it is reported as held.
            Assert.Equal("0 raw 0 held", Shown(play, "Fire"));
            Assert.EndsWith("any button True | Fire1 True", Shown(play, "Device"));
        }

        [Fact]
        public void OnWindowsThePadFeedsTheAxesAndShowsItsState()
        {
            using var play = AtInputTest("WindowsPlayer");
            play.Run("pad connect");
            Assert.EndsWith("triggers 0 0 | dpad | right trigger", Shown(play, "Pad")); // a trigger never pressed is not released
            // The stick at (0.6, 0.8) drives Horizontal to 0.6, and the south button drives Jump
            // and shows as button A.
            play.Run("wait 0.3", "pad stick left 0.6 0.8", "pad buttonSouth");
            Assert.Equal("0.6 raw 0.6 held", Shown(play, "Horizontal"));
            Assert.Equal("1 raw 1 down held", Shown(play, "Jump"));
            Assert.Equal("Virtual Gamepad | buttons A | sticks (0.6, 0.8) (0, 0) | triggers 0 0 | dpad | right trigger", Shown(play, "Pad"));
            play.Run("pad stick left 0 0", "pad rightTrigger");
            // On Windows the right trigger drives Fire.
            Assert.Equal("1 raw 1 down held", Shown(play, "Fire"));
            Assert.EndsWith("triggers 0 1 | dpad | right trigger held", Shown(play, "Pad"));
            play.Run("wait 0.01");
            Assert.EndsWith("triggers 0 0 | dpad | right trigger up", Shown(play, "Pad")); // the frame of the release only
            play.Run("wait 0.01");
            Assert.EndsWith("triggers 0 0 | dpad | right trigger", Shown(play, "Pad"));
            play.Run("pad dpad/left");
            // Left on the d-pad gives Horizontal -1, and the right shoulder drives Zoom.
            Assert.Equal("-1 raw -1 down held", Shown(play, "Horizontal"));
            play.Run("pad rightShoulder");
            Assert.Equal("1 raw 1 down held", Shown(play, "Zoom"));
        }

        [Fact]
        public void OnMobileTheJoystickAndOnScreenButtonsFeedTheAxes()
        {
            using var play = AtInputTest("Android");
            Assert.StartsWith("Android | touch True", Shown(play, "Device"));
            play.Run("drag Joystick 0.6 0.8", "touch JumpButton down");
            // A joystick drag shows a value with no held flag.
            Assert.Equal("0.8 raw 0.8", Shown(play, "Vertical"));
            // The on-screen Jump button keeps a value of 0 but reports down and held, then up on
            // release.
            Assert.Equal("0 raw 0 down held", Shown(play, "Jump"));
            play.Run("touch JumpButton up");
            Assert.Equal("0 raw 0 up", Shown(play, "Jump"));
            play.Run("touch CrouchButton", "call Platforms.MobileInputController.SetPositiveAxis \"Look X\"");
            // A Crouch touch toggles: the first leaves it held, the second clears it.
            Assert.Equal("0 raw 0 held", Shown(play, "Crouch"));
            Assert.Equal("1 raw 1", Shown(play, "Look X"));
            play.Run("touch CrouchButton");
            Assert.Equal("0 raw 0", Shown(play, "Crouch"));
        }

        [Fact]
        public void ARebindingIsKeptAfterARestartUntilReset()
        {
            using var play = AtInputTest();
            // Touching the key field waits for a key, shown as "> Space <", and the next key
            // pressed becomes the binding.
            play.Run("touch Jump/Key");
            Assert.Contains("KeyText: > Space <", play.Run("look"));
            Assert.Contains("KeyText: J\n", play.Run("press J", "look"));
            // The alternate Fire binding takes the right mouse button from the click.
            play.Run("touch Fire/Alt/AltKey", "click 1");
            play.Restart();
            AtInputTest(null, play);
            string screen = play.Run("look");
            // The rebinding survives the restart, and the rebound axes carry the "(rebound)"
            // marker.
            Assert.Contains("KeyText: J\n  AltLabel: or\n  AltKeyText: None\n  Label: Jump", screen);
            Assert.Contains("AltKeyText: Right Mouse Button\n  Label: Fire", screen);
            play.Run("hold J 0.2");
            Assert.Equal("1 raw 1 held (rebound)", Shown(play, "Jump"));
            play.Run("holdclick 1 0.2");
            Assert.Equal("0 raw 0 held (rebound)", Shown(play, "Fire"));
            // Resetting the bindings brings back Space and drops the marker.
            play.Run("call Platforms.KeyBindsConfigurtion.ResetKeyBinds", "hold Space 0.2");
            Assert.Equal("1 raw 1 held", Shown(play, "Jump"));
            Assert.Contains("KeyText: Space\n  AltLabel: or\n  AltKeyText: None\n  Label: Jump", play.Run("look"));
        }

        [Theory]
        [InlineData("WindowsPlayer", "[xinput] vibration player One: left 1, right 0.5")]
        [InlineData("Android", "[android] com.unity3d.player.UnityPlayer.currentActivity.getSystemService(\"vibrator\").vibrate(500)")]
        public void VibrationReachesThePadsOrTheDeviceAndATimedOneStops(string platform, string started)
        {
            using var play = AtInputTest(platform);
            // A half-second vibration prints its start line for the platform's pad or device.
            Assert.Contains(started, play.Run("call InputTest.Vibrate 0.5"));
            Assert.DoesNotContain("left 0, right 0", play.Run("wait 0.4"));
            string stopped = play.Run("wait 0.2");
            // Between 0.4 and 0.6 seconds the Windows run must print a zeroed vibration for pad
            // Four; the Android run must not print that line.
            Assert.Equal(platform == "WindowsPlayer", stopped.Contains("[xinput] vibration player Four: left 0, right 0"));
        }

        [Fact]
        public void TheStartUpLogsTheAxesAndDeviceAndTheCursorCallsNeedWindows()
        {
            using var play = new Play();
            // `Output` holds everything printed since the start, so it includes the start-up log
            // lines.
            string printed = string.Join("\n", AtInputTest(null, play).Output);
            Assert.Contains("[log] [Unity Input Platforms] Loaded axis: Crouch", printed);
            Assert.Contains("[log] [Unity Input Platforms] Current Platform: Linux", printed);
            Assert.DoesNotContain("authorized", printed);
            play.Run("press Space");
            Assert.Equal("Linux | touch False | gamepad False | any button False | Fire1 False", Shown(play, "Device"));
            Assert.Null(GameObject.Find("MobileControls"));
            // On Linux the cursor call reports an error instead of moving anything.
            Assert.Contains("[error] This function is only supported on windows.", play.Run("call InputTest.MoveCursor 10 10"));
            play.Run("pad connect");
            Assert.StartsWith("Linux | touch False | gamepad True", Shown(play, "Device"));
            play.Run("pad buttonSouth");
            Assert.Equal("Virtual Gamepad | buttons | sticks (0, 0) (0, 0) | triggers 0 0 | dpad | right trigger", Shown(play, "Pad")); // its state is read on Windows only
            // A connected virtual pad still leaves `GamePads[1]` unconnected.
            Assert.False(Controller.GamePads[1].isConnected);
        }

        [Fact]
        public void OnWindowsTheCursorCallsMoveAndClickTheDesktopCursor()
        {
            using var play = AtInputTest("WindowsPlayer");
            // The click reports the position where the cursor already is, and moving again to the
            // same point prints the same position.
            string printed = play.Run("call InputTest.MoveCursor 100 100", "call InputTest.ClickCursor", "call InputTest.MoveCursor 100 100");
            // the game's window lies at (320, 60) on the desktop; the game's y counts from the bottom, the desktop's from the top
            Assert.Equal(new[] { "[cursor] at (420, 1040)", "[cursor] left click at (420, 1040)", "[cursor] at (420, 1040)" },
                printed.Split('\n').Where(l => l.StartsWith("[cursor]")));
        }

        [Fact]
        public void TheAxisAddsTheMobileValueToTheKeysAndOnlyGetAxisFollowsTheTimeScale()
        {
            using var play = AtInputTest("Android");
            play.Run("hold D+A 0.2");
            // D and A held together show 1.
            Assert.Equal("1 raw 1 held", Shown(play, "Horizontal"));
            play.Run("drag Joystick -0.25 0", "hold A 0.2");
            // A joystick at -0.25 is added to A's -1, giving -1.25.
            Assert.Equal("-1.25 raw -1.25 held", Shown(play, "Horizontal"));
            Time.timeScale = 0.5f;
            play.Run("hold D 0.2");
            // Worked value: D's 1 plus the joystick's -0.25 gives a raw 0.75; at a time scale of
            // 0.5 the value is 0.375, shown as 0.38. `Time.timeScale` stays 0.5 once this test
            // ends.
            Assert.Equal("0.38 raw 0.75 held", Shown(play, "Horizontal"));
        }

        [Fact]
        public void EachKindOfBindingReplacesTheOtherAndResetRestoresThem()
        {
            using var play = AtInputTest("WindowsPlayer");
            PlatPlayer player = PlatTools.GetPlatformPlayer();
            player.SetMouseBind("Jump", false, MouseButton.Middle);
            player.SetKeyBind("Fire", false, KeyCode.Alpha1);
            player.SetKeyBind("Fire", true, KeyCode.Return);
            player.SetTriggerBind("Zoom", ControllerTriggers.Left);
            // Each set call replaces that axis's binding; the trigger binding on Zoom shows as
            // "None" while no pad is connected.
            Assert.Equal(new[] { "Middle Mouse Button", "1", "Enter", "None" },
                new[] { player.GetKeyName("Jump"), player.GetKeyName("Fire"), player.GetKeyName("Fire", true), player.GetKeyName("Zoom") });
            play.Run("holdclick 2 0.2");
            // Middle-clicking now drives Jump and marks it as rebound.
            Assert.Equal("0 raw 0 held (rebound)", Shown(play, "Jump"));
            play.Run("pad connect");
            Assert.Equal("Joystick Left Trigger", player.GetKeyName("Zoom"));
            // Binding a trigger to an axis that does not exist reports an error.
            Assert.Contains("[error] The axis Shoot could not be found.", play.Run("call InputTest.BindTrigger Shoot Left"));
            foreach (string axis in new[] { "Jump", "Fire", "Zoom" }) player.ResetKeyBind(axis);
            // After each `ResetKeyBind`, no custom axis remains for Fire, Fire's alternate or
            // Zoom, and the names fall back to the defaults.
            Assert.False(player.CustomAxisExists("Fire") || player.CustomAxisExists("Fire", true) || player.CustomAxisExists("Zoom"));
            play.Run("pad disconnect");
            Assert.Equal(new[] { "Space", "Left Mouse Button", "None" }, new[] { player.GetKeyName("Jump"), player.GetKeyName("Fire"), player.GetKeyName("Zoom") });
            play.Run("pad connect", "pad leftTrigger");
            // The left trigger no longer drives Zoom once the binding is reset.
            Assert.Equal("0 raw 0", Shown(play, "Zoom"));
        }
    }
}
