/*
 * Maps Unity's running platform to a PFPlatform value and passes vibration requests on to the
 * Vibration helper. CheckDevice is the only detection path. The currentPlatform property calls it
 * without logging, so the platform is recomputed silently on every read, while callers that want
 * console output call CheckDevice(true). The vibration methods keep no state; they convert units
 * or reorder arguments before forwarding.
 */
using UnityEngine;
using Platforms.XInputDotNetPure;
using Platforms.Console.Logger;
using Platforms.HandheldDevice;

namespace Platforms
{
	public class CurrentDevice : MonoBehaviour
	{
		/// <summary>
		/// The current platform.
		/// </summary>
		public static PFPlatform currentPlatform {
			get {
				return CheckDevice(false);
			}
		}

		/// <summary>
		/// Gets the device platform and the build.
		/// </summary>
		/// <returns>The device.</returns>
		/// <param name="log">Console log</param>
		public static PFPlatform CheckDevice(bool log) {
			// Branches are tested in order, and the editor and player of the same desktop OS map
			// to one value, so code behaves the same in the editor and in a build. A platform not
			// listed here falls through to Unknown.
			if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer) {
				if (log)
					ConsoleLogger.Log("Current Platform: Windows");
				return PFPlatform.Windows;
			} else if (Application.platform == RuntimePlatform.LinuxEditor || Application.platform == RuntimePlatform.LinuxPlayer) {
				if (log)
					ConsoleLogger.Log("Current Platform: Linux");
				return PFPlatform.Linux;
			} else if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXPlayer) {
				if (log)
					ConsoleLogger.Log("Current Platform: Mac OS X");
				return PFPlatform.MacOS;
			} else if (Application.platform == RuntimePlatform.XboxOne) {
				if (log)
					ConsoleLogger.Log("Current Platform: Xbox One");
				return PFPlatform.XboxOne;
			} else if (Application.platform == RuntimePlatform.Android) {
				if (log)
					ConsoleLogger.Log("Current Platform: Android");
				return PFPlatform.Android;
			} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
				if (log)
					ConsoleLogger.Log("Current Platform: iPhone");
				return PFPlatform.iPhone;
			} else if (Application.platform == RuntimePlatform.WebGLPlayer) {
				if (log)
					ConsoleLogger.Log("Current Platform: WebGL");
				return PFPlatform.WebGL;
			} else {
				// Only the unknown case reports through DetectDeviceFailed; with log false, an
				// unrecognised platform returns Unknown with no output.
				if (log)
					DetectDeviceFailed();
				return PFPlatform.Unknown;
			}
		}

		private static void DetectDeviceFailed() {
			Console.Logger.ConsoleLogger.RunException("Cannot detect platform or not yet supported.");
		}

		/// <summary>
		/// Vibration presets
		/// </summary>
		public static void Vibrate() {
			Vibration.VibrateDevice();
			Vibration.VibrateController(1f, 1f, 1f);
		}

		/// <summary>
		/// Controller & handheld device vibration through one function.
		/// </summary>
		/// <param name="duration">Duration in seconds</param>
		/// <param name="leftMotor">Left Motor - 0 or 1</param>
		/// <param name="rightMotor">Right Motor - 0 or 1</param>
		public static void VibrateDeviceAndController(float duration, float leftMotor, float rightMotor) {
			Vibration.VibrateController (leftMotor, rightMotor, duration);

			// The controller call takes seconds, but the device call takes whole milliseconds. For
			// example, 0.25 s becomes 250, and the cast drops fractions, so 0.0004 s becomes 0.
			duration = duration * 1000f;
			Vibration.VibrateDevice ((long)duration);
		}

		public static void VibrateDevice(float duration) {
			duration = duration * 1000f;
			Vibration.VibrateDevice ((long)duration);
		}
			
		public static void VibrateController(float leftMotor, float rightMotor) {
			Vibration.VibrateController(leftMotor, rightMotor);
		}

		public static void VibrateController(float leftMotor, float rightMotor, float duration) {
			Vibration.VibrateController(leftMotor, rightMotor, duration);
		}

		/// <summary>
		/// With an int first argument, C# picks this overload over the all-float one, so
		/// VibrateController(1, 0.5f, 0.5f) addresses player 1 rather than setting the left motor
		/// to 1.
		/// </summary>
		public static void VibrateController(int playerIndex, float leftMotor, float rightMotor) {
			// The player index moves from the first argument to the last when forwarded.
			Vibration.VibrateController(leftMotor, rightMotor, playerIndex);
		}

		public static void VibrateController(int playerIndex, float leftMotor, float rightMotor, float duration) {
			Vibration.VibrateController(leftMotor, rightMotor, duration, playerIndex);
		}

		public static void StopVibrateController() {
			Vibration.StopControllerVibration ();
		}
	}
}
