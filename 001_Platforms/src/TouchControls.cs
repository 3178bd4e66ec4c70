/*
 * Tracks whether touch is the active input method in a static flag that Detected reads and updates
 * on each access. On mobile the flag follows gamepad presence; elsewhere it turns on when a touch
 * arrives with no gamepad and off when a key is pressed with no touches.
 */
using UnityEngine;
using Platforms.Console.Logger;

namespace Platforms
{
    /// <summary>
    /// This component is no longer necessary; use TouchControls.Detected instead.
    /// </summary>
    [ExecuteInEditMode]
    public class TouchControls : MonoBehaviour
    {
        /// <summary>
        /// Kept between reads, so non-mobile platforms stay in the last chosen mode until a
        /// switching event.
        /// </summary>
        private static bool Using;

        void Start()
        {
            ConsoleLogger.LogWarning("TouchControls component is no longer necessary. Please remove the TouchControls component.");
        }

        [System.Obsolete("CheckTouch() is no longer being used. You can use TouchControls.Detected instead.", true)]
        public static void CheckTouch()
        {
        }

        /// <summary>
        /// Checks for any inputs.
        /// </summary>
        public static bool Detected
        {
            get
            {
                // On mobile, a paired gamepad gives false on every read, and no gamepad gives
                // true.
                if (Application.isMobilePlatform)
                {
                    if (GamePadController.isAnyGamepadConnected)
                    {
                        Using = false;
                        return Using;
                    }
                    Using = true;
                }
                else if (Input.touchCount > 0 &
                    Input.touchSupported &
                    !GamePadController.isAnyGamepadConnected &
                    !Using)
                {
                    Using = true;
                }
                else if (Input.anyKeyDown &
                    Input.touchCount <= 0 &&
                    Using)
                {
                    // A read with neither a new touch nor a key press leaves the flag unchanged.
                    Using = false;
                }
                return Using;
            }
        }
    }
}
