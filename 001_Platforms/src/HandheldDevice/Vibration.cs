using UnityEngine;
using Platforms.HandheldDevice.Mobile;
using Platforms.HandheldDevice.Controller;
using Platforms.Console.Logger;
using Platforms.XInputDotNetPure;

namespace Platforms.HandheldDevice
{
    public class Vibration : MonoBehaviour
    {
        private void Awake()
        {
            ConsoleLogger.LogWarning("(Vibration Class) This class as an monobehaviour is deprecated since you no longer need it here. Please remove this class from the list. Thank you!");
        }

        #region Functions

        static bool isTimerRunning;

        /// <summary>
        /// Vibrates the device main motor with a default time on Android and iPhone. Also, if the game is running on Windows, it'll vibrate the main motor of XBox Controller.
        /// </summary>
        public static void VibrateDevice()
        {

            if (CurrentDevice.currentPlatform == PFPlatform.Android || CurrentDevice.currentPlatform == PFPlatform.iPhone)
            {
                MobileVibration.Vibrate();
            }
            else if (CurrentDevice.currentPlatform != PFPlatform.Windows)
            {
                ConsoleLogger.LogError("You cannot use this function when not on windows.");
            }
            else
            {
                ControllerVibration.Set(1, 1);
            }
        }

        /// <summary>
        /// Vibrates the device with the Unity handheld vibration. (Old Android function)
        /// </summary>
        public static void OldVibration()
        {
            Handheld.Vibrate();
        }

        /// <summary>
        /// Vibrates the device main motor on Android and iPhone with a user-assigned time.
        /// </summary>
        public static void VibrateDevice(long milliseconds)
        {

            if (CurrentDevice.currentPlatform == PFPlatform.Android || CurrentDevice.currentPlatform == PFPlatform.iPhone)
            {
                MobileVibration.Vibrate(milliseconds);
            }
        }

        /// <summary>
        /// Applies the controller motor condition. Note: This applies only to Windows devices, nothing will happen if you're not using Windows.
        /// </summary>
        /// <param name="leftMotor">The left motor from Xbox (0f-1f).</param>
        /// <param name="rightMotor">The right motor from Xbox (0f-1f).</param>
        public static void VibrateController(float leftMotor, float rightMotor)
        {
            if (CurrentDevice.currentPlatform != PFPlatform.Windows)
            {

            }
            else
            {
                ControllerVibration.Set(leftMotor, rightMotor);
            }
        }

        /// <summary>
        /// Applies the controller motor condition. Note: This applies only to Windows devices, nothing will happen if you're not using Windows.
        /// </summary>
        /// <param name="leftMotor">The left motor from Xbox controller (0f-1f).</param>
        /// <param name="rightMotor">The right motor from Xbox Controller (0f-1f).</param>
        public static void VibrateController(float leftMotor, float rightMotor, float duration)
        {

            if (CurrentDevice.currentPlatform != PFPlatform.Windows)
            {


            }
            else
            {
                ControllerVibration.Set(leftMotor, rightMotor);
                RunTimer(duration, ControllerVibration.Stop);
            }
        }

        /// <summary>
        /// Applies the controller motor condition. Note: This applies only to Windows devices, nothing will happen if you're not using Windows.
        /// </summary>
        /// <param name="leftMotor">The left motor from Xbox (0f-1f).</param>
        /// <param name="rightMotor">The right motor from Xbox Controller (0f-1f).</param>
        /// <param name="playerIndex">The set player where the controller motor will be added for.</param>
        public static void VibrateController(float leftMotor, float rightMotor, int playerIndex)
        {

            if (CurrentDevice.currentPlatform != PFPlatform.Windows)
            {

            }
            else
            {
                ControllerVibration.SetWithIndex(ConvertIntToPlayerIndex(playerIndex), leftMotor, rightMotor);
            }
        }

        /// <summary>
        /// Applies the controller motor condition. Note: This applies only to Windows devices, nothing will happen if you're not using Windows.
        /// </summary>
        /// <param name="leftMotor">The left motor from Xbox (0f-1f).</param>
        /// <param name="rightMotor">The right motor from Xbox Controller (0f-1f).</param>
        /// <param name="playerIndex">The set player where the controller motor will be added for.</param>
        /// <param name="duration">The duration that will need to be run.</param>
        public static void VibrateController(float leftMotor, float rightMotor, float duration, int playerIndex)
        {

            if (CurrentDevice.currentPlatform != PFPlatform.Windows)
            {

            }
            else
            {
                PlayerIndex index = ConvertIntToPlayerIndex(playerIndex);
                ControllerVibration.SetWithIndex(index, leftMotor, rightMotor);
                RunTimer(duration, () => {
                    ControllerVibration.SetWithIndex(index, 0f, 0f);
                });
            }
        }

        /// <summary>
        /// Counts the seconds down one frame at a time on a timer object kept across scenes, then runs the action.
        /// </summary>
        /// <param name="seconds"></param>
        private static void RunTimer(float seconds, System.Action afterAction)
        {
            if (!isTimerRunning)
            {
                isTimerRunning = true;
                GameObject timer = new GameObject("Vibration Timer");
                DontDestroyOnLoad(timer);
                timer.AddComponent<ControllerVibration>().StartCoroutine(CountDown(seconds, afterAction, timer));
            }
        }

        private static System.Collections.IEnumerator CountDown(float seconds, System.Action afterAction, GameObject timer)
        {
            while (seconds > 0f)
            {
                seconds -= Time.unscaledDeltaTime;
                yield return null;
            }

            afterAction();
            isTimerRunning = false;
            Destroy(timer);
        }

        private static PlayerIndex ConvertIntToPlayerIndex(int index)
        {
            if (index == 1)
            {
                return PlayerIndex.One;
            }
            else if (index == 2)
            {
                return PlayerIndex.Two;
            }
            else if (index == 3)
            {
                return PlayerIndex.Three;
            }
            else if (index == 4)
            {
                return PlayerIndex.Four;
            }
            else
            {
                ConsoleLogger.LogError("Index not found. Only from 1 to 4.");
                return PlayerIndex.One;
            }
        }

        #region Deprecated

        [System.Obsolete("This function was deprecated since a method was discovered. Use RunTimer instead.")]
        private System.Collections.IEnumerator vibrationDurationController(float duration)
        {
            while (duration > 0)
            {
                duration -= Time.unscaledDeltaTime;
                yield return null;
            }
            ControllerVibration.Stop();
        }

        [System.Obsolete("This function was deprecated since a method was discovered. Use RunTimer instead.")]
        private System.Collections.IEnumerator vibrationDurationController(float duration, PlayerIndex index)
        {
            while (duration > 0)
            {
                duration -= Time.unscaledDeltaTime;
                yield return null;
            }

            ControllerVibration.SetWithIndex(index, 0f, 0f);
        }
        #endregion
        /// <summary>
        /// Checks if the current device has an controller/vibrator.
        /// </summary>
        /// <returns></returns>
        public static bool HasVibrator()
        {

            return isAndroid();
        }
        private static bool isAndroid()
        {
#if UNITY_ANDROID
            return true;
#else
        return false;
        #endif
        }

        #region Stop Vibrations

        /// <summary>
        /// Stops any vibrations of any controller/gamepad.
        /// </summary>
        public static void StopControllerVibration()
        {
            ControllerVibration.Stop();
        }
        #endregion
    }
    #endregion
}
