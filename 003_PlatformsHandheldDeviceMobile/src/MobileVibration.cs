/*
 * Wraps Android's vibrator system service for Unity code. Each Vibrate overload runs
 * SetupVibration on first use, which checks the platform and, on Android only, stores the Unity
 * player's current activity and its vibrator service in the static fields. Later calls go straight
 * to that Java object, and on other platforms nothing vibrates.
 */
using Platforms.Console.Logger;
using UnityEngine;

namespace Platforms.HandheldDevice.Mobile
{
    public static class MobileVibration
    {
        //This class only works on mobile devices with android

        private static bool started = false;

        public static AndroidJavaClass unityPlayer;
        public static AndroidJavaObject currentActivity;
        public static AndroidJavaObject vibrator;

        /// <summary>
        /// Only works on android devices.
        /// </summary>
        public static void Vibrate()
        {
            if(!started)
                SetupVibration();

            if (CurrentDevice.currentPlatform == PFPlatform.Android)
                vibrator.Call("vibrate");
        }

        /// <summary>
        /// Only works on android devices.
        /// </summary>
        /// <param name="milliseconds">The amount of milliseconds to vibrate for.</param>
        public static void Vibrate(long milliseconds)
        {
            if (!started)
                SetupVibration();

            if (CurrentDevice.currentPlatform == PFPlatform.Android)
                vibrator.Call("vibrate",milliseconds);
        }

        /// <summary>
        /// Pattern and repeat go unchanged to the Java vibrate overload that takes an array and an
        /// int.
        /// </summary>
        public static void Vibrate(long[] pattern, int repeat)
        {
            if (!started)
                SetupVibration();

            if (CurrentDevice.currentPlatform == PFPlatform.Android)
                vibrator.Call("vibrate",pattern,repeat);
        }

        public static void SetupVibration()
        {
            // The platform check runs first so that currentPlatform is set before it is read.
            CurrentDevice.CheckDevice(log: false);
            if (CurrentDevice.currentPlatform == PFPlatform.Android)
            {

                unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                // The vibrator object depends on the activity fetched just before it, so the order
                // of these steps matters.
                vibrator = currentActivity.Call<AndroidJavaObject>("getSystemService", "vibrator");

                ConsoleLogger.Log("Android Vibrator Class started.");

                started = true;
                return;
            }

            // On non-Android platforms started stays false, so every later Vibrate call reruns
            // setup and logs this error again.
            started = false;
            ConsoleLogger.LogError("This setup is only for android");
        }
    }
}
