/*
 * Wraps joystick detection and per-player XInput gamepad access behind static helpers. Controller
 * holds the global enable flag that isAnyGamepadConnected and usingJoystick check, and it lazily
 * builds one GamePadController per player slot. Each GamePadController reads its slot's state
 * fresh on every property access, getting an empty state off Windows. It matches its slot index
 * against Unity's joystick name list to answer connection and name queries.
 */
using UnityEngine;
using Platforms.XInputDotNetPure;
using Platforms.HandheldDevice.Controller;

namespace Platforms
{
	public class Controller {

		public static void DisablePad() {
			// Disabling also clears the flags that usingJoystick sets, so after re-enabling, a
			// joystick must be seen again before usingJoystick returns true.
			useController = false;
			usedController = false;
			started = false;
		}

		public static void EnablePad() {
			useController = true;
		}

		public static bool isEnabled {
			get { return useController; }
		}

		[System.Obsolete("Use GamepadController.isAnyGamepadConnected. A new gamepad system.")]
		public static bool usingJoystick() {
			if (!useController)
				return false;

			if (Input.GetJoystickNames().Length != 0)
				started = true;

			if (!started)
				return false;
			
			// Only the first reported name is checked; an empty name there counts as no joystick,
			// even if later slots are filled.
			if (Input.GetJoystickNames().Length != 0 && Input.GetJoystickNames()[0].Length > 0) {
				usedController = true;
				return true;
			} else {
				return false;
			}
		}

		private static bool useController = true;
		public static bool usedController = false;
		public static bool started = false;
		private static GamePadController[] gamePadControllers;

		public static GamePadController[] GamePads {
			get {
				// The array is built once with players One to Four and cached; it is rebuilt only
				// if it is null or empty.
				if (gamePadControllers == null || gamePadControllers.Length == 0) {
					gamePadControllers = new GamePadController [] {
						new GamePadController(PlayerIndex.One),
						new GamePadController(PlayerIndex.Two),
						new GamePadController(PlayerIndex.Three),
						new GamePadController(PlayerIndex.Four)
					};
				}

				return gamePadControllers;
			}
		}
	}

	public class GamePadController {

		private int playerIndex = 0;

		public GamePadController(PlayerIndex playerIndex) {
			this.playerIndex = (int)playerIndex;
		}

		public GamePadButtons buttons {
			get { return GetGamepadState(playerIndex).Buttons; }
		}

		public GamePadTriggers triggers {
			get { return GetGamepadState(playerIndex).Triggers; }
		}

		public GamePadThumbSticks sticks {
			get { return GetGamepadState(playerIndex).ThumbSticks; }
		}

		public GamePadDPad DPad {
			get { return GetGamepadState(playerIndex).DPad; }
		}

		public bool isConnected {
			get {
				string[] joystickNames = Input.GetJoystickNames();

				// Slot indexes are zero-based. With two names listed, player index 2 needs a
				// length of 3, so it reports false. Unlike isAnyGamepadConnected, this ignores
				// Controller.isEnabled.
				if (joystickNames.Length < (playerIndex + 1))
					return false;

				var joystickName = joystickNames [playerIndex];

				return joystickName.Length > 0 ? true : false;
			}
		}

		public static bool isAnyGamepadConnected {
			get {
				if (!Controller.isEnabled)
					return false;

				string[] joystickNames = Input.GetJoystickNames ();
				return joystickNames.Length != 0 && joystickNames [0].Length > 0 ? true : false;
			}
		}

		public string name {
			get {
				string[] joystickNames = Input.GetJoystickNames();

				if (joystickNames.Length < (playerIndex + 1))
					return string.Empty;
				
				return joystickNames [playerIndex];
			}
		}

		public void Vibrate(float leftMotor, float rightMotor) {
			ControllerVibration.SetWithIndex ((PlayerIndex)playerIndex, leftMotor, rightMotor);
		}

		public void StopVibrate() {
			ControllerVibration.SetWithIndex ((PlayerIndex)playerIndex, 0, 0);
		}

		GamePadState GetGamepadState(int index) {
			// Off Windows a default state is returned, so buttons, triggers, sticks and DPad all
			// read as that struct's defaults.
			if (CurrentDevice.currentPlatform != PFPlatform.Windows)
				return new GamePadState();

			return GamePad.GetState ((PlayerIndex)index);
		}
	}
}
