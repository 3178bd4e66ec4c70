/*
 * Stores touch-control axis and button values in PlayerPrefs so they can be read back like regular
 * input, and derives per-frame down and up events from changes in pressed state. SetTriggerButton
 * writes the state and records edges; the Get methods only read. Down and up events live in two
 * shared lists that hold only for the frame in which they were recorded.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Platforms
{
	public class MobileInput {

		static List<string> ButtonsDown = new List<string> ();
		static List<string> ButtonsUp = new List<string> ();

		static int lastFrameUpdated = 0;

		public static void SetAxis(string name, float axis) {
			PlayerPrefs.SetFloat (name + "_pA", axis);
		}

		public static void SetTriggerButton(string name, bool isPressed) {
			// A key never written reads as 0, so the first press of a button counts as a down
			// edge; repeated calls with the same state record nothing.
			int isPressedInt = PlayerPrefs.GetInt (name + "_pAPressed");

			if (isPressedInt == 0 && isPressed)
				PressButtonDownMobile (name);

			if (isPressedInt == 1 && !isPressed)
				PressButtonUpMobile (name);

			PlayerPrefs.SetInt (name + "_pAPressed", isPressed ? 1 : 0);
		}

		public static float GetMobileInputAxis(string name) {
			return PlayerPrefs.GetFloat(name + "_pA");
		}

		public static bool GetMobileInputButton(string name) {
			int value = PlayerPrefs.GetInt(name + "_pAPressed");
			return value == 1 ? true : false;
		}

		public static bool GetMobileInputButtonDown(string name) {
			return GetMobileButtonDown(name);
		}

		public static bool GetMobileInputButtonUp(string name) {
			return GetMobileButtonUp(name);
		}

		static void PressButtonDownMobile(string buttonName) {
			// The first edge in a new frame discards the previous frame's events, so buttons
			// pressed in the same frame are kept together.
			if (Time.frameCount != lastFrameUpdated) {
				ButtonsDown.Clear ();
				ButtonsUp.Clear ();
			}

			lastFrameUpdated = Time.frameCount;
			ButtonsDown.Add (buttonName);
		}

		static void PressButtonUpMobile(string buttonName) {
			if (Time.frameCount != lastFrameUpdated) {
				ButtonsDown.Clear ();
				ButtonsUp.Clear ();
			}

			lastFrameUpdated = Time.frameCount;
			ButtonsUp.Add (buttonName);
		}

		public static bool GetMobileButtonDown(string name) {
			if (ButtonsDown.Contains (name)) {
				// For example, a press recorded in frame 10 returns true for any query during
				// frame 10, while a query in frame 11 clears both lists and returns false.
				if (Time.frameCount == lastFrameUpdated)
					return true;
				else {
					ButtonsDown.Clear ();
					ButtonsUp.Clear ();
				}
			}

			return false;
		}

		public static bool GetMobileButtonUp(string name) {
			if (ButtonsUp.Contains (name)) {
				if (Time.frameCount == lastFrameUpdated)
					return true;
				else {
					ButtonsDown.Clear ();
					ButtonsUp.Clear ();
				}
			}

			return false;
		}
	}
}
