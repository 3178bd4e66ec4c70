/*
 * Static wrappers over GamePad.SetVibration that drive the motors of player slots One through
 * Four, either all at once or for one chosen slot.
 */
using UnityEngine;
using Platforms.XInputDotNetPure;

namespace Platforms.HandheldDevice.Controller
{
    //Makes the controller vibrate
    public class ControllerVibration : MonoBehaviour
    {
        //Sets the vibration to all controllers
        public static void Set(float leftMotor, float rightMotor)
        {
            // The same unchanged motor pair is sent to each of the four slots in turn.
            GamePad.SetVibration(PlayerIndex.One, leftMotor, rightMotor);
            GamePad.SetVibration(PlayerIndex.Two, leftMotor, rightMotor);
            GamePad.SetVibration(PlayerIndex.Three, leftMotor, rightMotor);
            GamePad.SetVibration(PlayerIndex.Four, leftMotor, rightMotor);
        }

        //Stops vibration
        public static void Stop()
        {
            // Zero for both motors turns vibration off, so this does the same as Set(0, 0).
            GamePad.SetVibration(PlayerIndex.One, 0, 0);
            GamePad.SetVibration(PlayerIndex.Two, 0, 0);
            GamePad.SetVibration(PlayerIndex.Three, 0, 0);
            GamePad.SetVibration(PlayerIndex.Four, 0, 0);
        }

        //Sets vibration with a certain controller index
        public static void SetWithIndex(PlayerIndex index, float leftMotor, float rightMotor)
        {
            // Only this slot changes, and the other slots keep whatever vibration they had.
            GamePad.SetVibration(index, leftMotor, rightMotor);
        }
    }
}
