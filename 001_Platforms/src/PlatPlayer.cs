using System;
using UnityEngine;
using Platforms.Windows;
using Platforms.Console.Logger;

namespace Platforms
{
    /// <summary>
    /// Provides a player unique to the platforms library. It can react to user inputs, such as Input.GetButton, but also can use user custom defined bindings.
    /// </summary>
    public class PlatPlayer
    {
        #region fields

        /// <summary>
        /// Local windows system reference so that reading cursor position can be made.
        /// NOTE: This variable is a non-static because Unity crashes randomly when not used on the main thread. 
        /// Normally, this variable should be a static variable.
        /// </summary>
        private WindowsSystem system;

        private static string token;
        private bool verified;

        /// <summary>
        /// This property contains the index of the current platform player.
        /// </summary>
        private uint currentType;

        private bool premiumMode;
        private bool canUseSet;

        #endregion

        #region constructors

        /// <summary>
        /// This constructor creates a new PlatformPlayer instance. It will be used for PlatTools to obtain this platform instance. 
        /// </summary>
        /// <param name="type"></param>
        public PlatPlayer(uint type)
        {
            premiumMode = PlatformPremium.usingPremium;    
            currentType = type;
        }
        #endregion

        #region Token encryption

        /// <summary>
        /// Starts to generate a new token by itself made of random alpha-numerical characters.
        /// </summary>
        /// <returns></returns>
        public static string GenerateToken()
        {
            if (!string.IsNullOrEmpty(token))
            {
                
                return "Token is already generated.";
            }

            int length = 20;
            string result = "";
            string[] letters = { "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N", "O", "P", "Q", "R", "S", "T", "U", "V", "W", "X", "Y", "Z" };

            for (int i = 0; i < length; i++)
            {
                int ran = Mathf.RoundToInt(UnityEngine.Random.Range(0f, 1f));
                if (ran == 0)
                {
                    result += (Mathf.RoundToInt(UnityEngine.Random.Range(0f, 1f)) == 0
                        ? letters[Mathf.RoundToInt(UnityEngine.Random.Range(0f, letters.Length - 1))].ToLower()
                        : letters[Mathf.RoundToInt(UnityEngine.Random.Range(0f, letters.Length - 1))].ToUpper());
                }
                else
                {
                    result += Mathf.RoundToInt(UnityEngine.Random.Range(0f, 9f));
                }
            }

            token = result;

            return result;
        }

        public void VerifyToken(string token)
        {
            if (token == PlatPlayer.token)
                verified = true;
        }
        #endregion

        /// <summary>
        /// Writes an error in the system tab and creates an exception for the developer.
        /// </summary>
        private void LogVerifyError()
        {
            Platforms.Console.Logger.ConsoleLogger.RunException("This platform player hasn't verified yet. Please verify it before using it.");
        }

        public Vector2 TrySetLocalPositionToScreenSize(Vector2 pos)
        {
            CheckVerified(1, "TrySetLocalPositionToScreenSize(Vector2 pos)");

            return LocalToGlobal(pos);
        }

        private void CheckVerified(int currentType, string function)
        {   
            if (!verified)
                LogVerifyError();

            if (!premiumMode)
                if (this.currentType != currentType)
                    WrongTypeIndex(function, currentType);
    }

        private Vector2 LocalToGlobal(Vector2 pos)
        {
            Vector2 localMousePos = Input.mousePosition;
            Vector2 globalMousePos = GetGlobalCursorPosition(true);

            int x = (int)globalMousePos.x - (int)localMousePos.x;

            localMousePos.y = Screen.height - localMousePos.y;
            int y = (int)globalMousePos.y - (int)localMousePos.y;

            return new Vector2(pos.x + x, (Screen.height - pos.y) + y);
        }

        /// <summary>
        /// Returns the cursor position if windows_view is false
        /// Note: The cursor position will be different in some cases, so use it when using moving the mouse with joystick and other devices (note: use SetGlobalCursorPosition and SetLocalCursorPosition)
        /// </summary>
        /// <param name="windows_view">The view in using.</param>
        /// <returns></returns>
        public Vector2 GetGlobalCursorPosition(bool windows_view = false)
        {
            CheckVerified(1, "GetGlobalCursorPosition()");

            if (windows_view && CurrentDevice.currentPlatform == PFPlatform.Windows)
            {
                if (system == null)
                    system = new WindowsSystem();

                return system.GetGlobalCursorPosition();
            }
            else
                return Input.mousePosition;
        }

        public void SetGlobalCursorPosition(Vector2 pos)
        {
            CheckVerified(1, "SetGlobalCursorPosition(Vector2 pos)");

            if (CurrentDevice.currentPlatform != PFPlatform.Windows)
            {
                Debug.LogError("This function is only supported on windows.");
            }
            else
            {
                if (system == null)
                    system = new WindowsSystem();

                system.SetGlobalCursorPosition(pos);
            }
        }

        /// <summary>
        /// Sets the cursor position regarding the Unity correctness of the local position.
        /// </summary>
        /// <param name="pos">The position in this game.</param>
        public void SetLocalCursorPosition(Vector2 pos)
        {
            CheckVerified(1, "SetLocalCursorPosition(Vector2 pos)");

            if (CurrentDevice.currentPlatform != PFPlatform.Windows)
                Debug.LogError("This function is only supported on windows.");
            else
            {
                pos = LocalToGlobal(pos);

                if (system == null)
                    system = new WindowsSystem();

                system.SetGlobalCursorPosition(pos);
            }
        }

        public void MouseLeftClick()
        {
            CheckVerified(1, "MouseLeftClick()");

            if (CurrentDevice.currentPlatform != PFPlatform.Windows)
            {
                Debug.LogError("This function is only supported on windows.");
            }
            else
            {
                if (system == null)
                    system = new WindowsSystem();

                system.MouseLeftClick();
            }
        }

        public void MouseMiddleClick()
        {
            CheckVerified(1, "MouseMiddleClick()");

            if (CurrentDevice.currentPlatform != PFPlatform.Windows)
            {
                Debug.LogError("This function is only supported on windows.");
            }
            else
            {
                if (system == null)
                    system = new WindowsSystem();

                system.MouseMiddleClick();
            }
        }

        public void MouseRightClick()
        {
            CheckVerified(1, "MouseRightClick()");

            if (CurrentDevice.currentPlatform != PFPlatform.Windows)
            {
                Debug.LogError("This function is only supported on windows.");
            }
            else
            {
                if (system == null)
                    system = new WindowsSystem();

                system.MouseRightClick();
            }
        }

        public bool GetAnyButtonDown
        {
            get
            {
                CheckVerified(0, "GetAnyButtonDown");
                return Input.anyKeyDown || PlatTools.GetTriggerDown(ControllerTriggers.Left) || PlatTools.GetTriggerDown(ControllerTriggers.Right);
            }
        }

        public bool GetAnyButton
        {
            get
            {
                CheckVerified(0, "GetAnyButton");
                return Input.anyKey || PlatTools.GetTrigger(ControllerTriggers.Left) || PlatTools.GetTrigger(ControllerTriggers.Right);
            }
        }

        /// <summary>
        /// Returns the index of the current platform player.
        /// </summary>
        /// <returns></returns>
        public uint GetIndex()
        {
            return currentType;
        }

        /// <summary>
        /// Throws a exception how one tries to use a function that's not using the right platform player type.
        /// </summary>
        /// <param name="function">The function currently in using.</param>
        /// <param name="rightIndex">The right index you must use.</param>
        private void WrongTypeIndex(string function, int rightIndex)
        {
            ConsoleLogger.RunException("You are trying to use " + function + " in the different index. The current type index is " + currentType + ". Please correct the index to " + rightIndex);
        }

        /// <summary>
        /// Returns the button name. Example: ESC is {0} and L/R Trigger Button in Joystick are {0} and {1}.
        /// </summary>
        /// <param name="axisName"></param>
        /// <returns></returns>
        public string GetKeyName(string axisName, bool isAlt = false)
        {
            if (!verified)
                LogVerifyError();

            string returnString;

            PlatformAxises axis = GetAxisScript.FindAxis(axisName);
            returnString = "Receive Failure";

            if (axis == null)
            {
                Debug.LogError("The axis " + axisName + " could not be found.");
                return string.Empty;
            }

            if (GamePadController.isAnyGamepadConnected && (axis.controllerAxisTrigger > 0 || axis.controllerDPad > 0 || axis.controllerStick > 0))
            {
                if (axis.controllerAxisTrigger > 0)
                {
                    var str = axis.controllerAxisTrigger.ToString();

                    if (str == "Left")
                    {
                        returnString = "Joystick Left Trigger";
                    }
                    else if (str == "Right")
                    {
                        returnString = "Joystick Right Trigger";
                    }
                    else
                    {
                        returnString = "Unknown Trigger";
                    }
                }
                else if (axis.controllerDPad > 0)
                {
                    var str = axis.controllerDPad.ToString();

                    if (str == "X")
                    {
                        returnString = "Joystick X DPad";
                    }
                    else if (str == "Y")
                    {
                        returnString = "Joystick Y DPad";
                    }
                    else
                    {
                        returnString = "Unknown DPad";
                    }
                }
                else if (axis.controllerStick > 0)
                {
                    var str = axis.controllerStick.ToString();

                    if (str == "X_Left")
                    {
                        returnString = "Joystick X Left Stick";
                    }
                    else if (str == "Y_Left")
                    {
                        returnString = "Joystick Y Left Stick";
                    }
                    else if (str == "X_Right")
                    {
                        returnString = "Joystick X Right Stick";
                    }
                    else if (str == "Y_Right")
                    {
                        returnString = "Joystick Y Right Stick";
                    }
                    else
                    {
                        returnString = "Unknown Stick";
                    }
                }
            }
            else
            {
                string str = axis.positiveAxisKey.ToString();
                int key = (int)axis.positiveAxisKey;

                if  (!isAlt && key == 0 && (int)axis.mouseButton != 0)
                {
                    if(axis.mouseButton == MouseButton.Left)
                    {
                        return "Left Mouse Button";
                    }
                    if (axis.mouseButton == MouseButton.Middle)
                    {
                        return "Middle Mouse Button";
                    }
                    if (axis.mouseButton == MouseButton.Right)
                    {
                        return "Right Mouse Button";
                    }
                    return "Mouse " + ((int)axis.mouseButton - 1);
                }
                else if (isAlt == true)
                {
                    str = axis.negativeAxisKey.ToString();
                    key = (int)axis.negativeAxisKey;

                    if(key == 0 && (int)axis.alternativeMouseButton != 0)
                    {
                        if (axis.alternativeMouseButton == MouseButton.Left)
                        {
                            return "Left Mouse Button";
                        }
                        if (axis.alternativeMouseButton == MouseButton.Middle)
                        {
                            return "Middle Mouse Button";
                        }
                        if (axis.alternativeMouseButton == MouseButton.Right)
                        {
                            return "Right Mouse Button";
                        }
                        return "Mouse " + ((int)axis.alternativeMouseButton - 1);
                    }

                }

                if (key == 13/*KeyCode.Return*/)
                {
                    returnString = "Enter";
                }
                else if (key == 48/*KeyCode.Alpha0*/)
                {
                    returnString = "0";
                }
                else if (key == 49/*KeyCode.Alpha1*/)
                {
                    returnString = "1";
                }
                else if (key == 50/*KeyCode.Alpha2*/)
                {
                    returnString = "2";
                }
                else if (key == 51/*KeyCode.Alpha3*/)
                {
                    returnString = "3";
                }
                else if (key == 52/*KeyCode.Alpha4*/)
                {
                    returnString = "4";
                }
                else if (key == 53/*KeyCode.Alpha5*/)
                {
                    returnString = "5";
                }
                else if (key == 54/*KeyCode.Alpha6*/)
                {
                    returnString = "6";
                }
                else if (key == 55/*KeyCode.Alpha7*/)
                {
                    returnString = "7";
                }
                else if (key == 56/*KeyCode.Alpha8*/)
                {
                    returnString = "8";
                }
                else if (key == 57/*KeyCode.Alpha9*/)
                {
                    returnString = "9";
                }
                else if (key == 310 && CurrentDevice.currentPlatform == PFPlatform.Windows)
                {
                    returnString = "Left Windows Key";
                }
                else if (key == 309 && CurrentDevice.currentPlatform == PFPlatform.Windows)
                {
                    returnString = "Right Windows Key";
                }
                else
                {
                    returnString = str;
                }
            }

            return returnString;
        }
        #region Request Change

        /// <summary>
        /// Sets the input of the axis back to the firstly being assigned key.
        /// </summary>
        /// <param name="axisName"></param>
        public void ResetKeyBind(string axisName)
        {
            if (!verified)
                LogVerifyError();

            PlatformAxises axis = GetAxisScript.FindAxis(axisName);

            if (axis == null)
                Debug.LogError("The axis " + axisName + " could not be found.");
            else
            {
                PlayerPrefs.DeleteKey(axisName + "_pASKey");
                PlayerPrefs.DeleteKey(axisName + "_pASAltKey");

                axis.positiveAxisKey = axis.positiveDefaultKey;
                axis.negativeAxisKey = axis.negativeDefaultKey;
                axis.mouseButton = axis.defaultMouseButton;
                axis.alternativeMouseButton = axis.defaultAltMouseButton;
                axis.controllerAxisTrigger = axis.defaultControllerTrigger;
                axis.controllerDPad = axis.defaultControllerDPad;
                axis.controllerStick = axis.defaultControllerStick;
            }
        }

        /// <summary>
        /// Sets the new Controller Button key binding for the custom axis. This will work without using the custom axis, but it's recommended to use if you want the key bindings.
        /// </summary>
        /// <param name="axisName">The name of the custom axis.</param>
        /// <param name="trigger">The controller trigger (left or right).</param>
        public void SetTriggerBind(string axisName, ControllerTriggers trigger)
        {
            if (!verified)
                LogVerifyError();

            PlatformAxises axis = GetAxisScript.FindAxis(axisName);

            if (axis == null)
                Debug.LogError("The axis " + axisName + " could not be found.");
            else
            {
                PlayerPrefs.SetString(axisName + "_pASKey", "ControllerTrigger_" + trigger.ToString());
                PlayerPrefs.DeleteKey(axisName + "_pASAltKey");

                axis.controllerAxisTrigger = trigger;
            }
        }

        /// <summary>
        /// Sets the new Mouse Button key binding for the custom axis. This will work without using the custom axis, but it's recommended to use if you want the key bindings.
        /// </summary>
        /// <param name="axisName">The name of the custom axis.</param>
        /// <param name="alt">If the key that'll be sent is going are a alternative key or a positive key.</param>
        /// <param name="mouseButton">The mouse button.</param>
        public void SetMouseBind(string axisName, bool alt, MouseButton mouseButton)
        {
            if (!verified)
                LogVerifyError();

            PlatformAxises axis = GetAxisScript.FindAxis(axisName);

            if (axis == null)
                Debug.LogError("The axis " + axisName + " could not be found.");
            else if (alt)
            {
                PlayerPrefs.SetString(axisName + "_pASAltKey", "MouseButton_" + mouseButton.ToString());
                axis.alternativeMouseButton = mouseButton;
                axis.negativeAxisKey = (KeyCode)0;
            }
            else
            {
                PlayerPrefs.SetString(axisName + "_pASKey", "MouseButton_" + mouseButton.ToString());
                axis.mouseButton = mouseButton;
                axis.positiveAxisKey = (KeyCode)0;
            }
        }

        /// <summary>
        /// Sets the new input key binding for the custom axis. This will work without using the custom axis, but it's recommended to use if you want the key bindings.
        /// </summary>
        /// <param name="axisName">The name of the custom axis.</param>
        /// <param name="alt">If the key that'll be sent is going are a alternative key or a positive key.</param>
        /// <param name="key">The key code.</param>
        public void SetKeyBind(string axisName, bool alt, KeyCode key)
        {
            if (!verified)
                LogVerifyError();

            PlatformAxises axis = GetAxisScript.FindAxis(axisName);

            if (axis == null)
                Debug.LogError("The axis " + axisName + " could not be found.");
            else if (alt)
            {
                PlayerPrefs.SetString(axisName + "_pASAltKey", key.ToString());
                axis.alternativeMouseButton = MouseButton.None;
                axis.negativeAxisKey = key;
            }
            else
            {
                PlayerPrefs.SetString(axisName + "_pASKey", key.ToString());
                axis.mouseButton = MouseButton.None;
                axis.positiveAxisKey = key;
            }
        }
    #endregion

        /// <summary>
        /// Returns if the custom axis exists.
        /// </summary>
        /// <param name="axisName">The name of the axis.</param>
        /// <param name="isAlt">If the key source in calculation are the alternative or the positive key source?</param>
        /// <returns></returns>
        public bool CustomAxisExists(string axisName, bool isAlt = false)
        {
            if (isAlt)
                return PlayerPrefs.HasKey(axisName + "_pASAltKey");
            else
                return PlayerPrefs.HasKey(axisName + "_pASKey");
        }

        /// <summary>
        /// Returns the saved KeyCode key bind mapped to the custom axis name.
        /// </summary>
        /// <param name="axisName"></param>
        /// <returns></returns>
        private object GetSavedKeyBind(string axisName, bool isAlt = false)
        {
            object code;

            if (!isAlt)
            {
                if (PlayerPrefs.GetString(axisName + "_pASKey").StartsWith("MouseButton_"))
                {

                    code = (MouseButton)Enum.Parse(typeof(MouseButton), PlayerPrefs.GetString(axisName + "_pASKey", KeyCode.None.ToString()).Replace("MouseButton_", ""));
                }
                else if (PlayerPrefs.GetString(axisName + "_pASKey").StartsWith("ControllerTrigger_"))
                {
                    code = (ControllerTriggers)Enum.Parse(typeof(ControllerTriggers), PlayerPrefs.GetString(axisName + "_pASKey", KeyCode.None.ToString()).Replace("ControllerTrigger_", ""));
                }
                else
                {
                    code = (KeyCode)Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString(axisName + "_pASKey", KeyCode.None.ToString()));
                }
            }
            else
            {
                if (PlayerPrefs.GetString(axisName + "_pASAltKey").StartsWith("MouseButton_"))
                {
                    code = (MouseButton)Enum.Parse(typeof(MouseButton), PlayerPrefs.GetString(axisName + "_pASAltKey", KeyCode.None.ToString()).Replace("MouseButton_", ""));
                }
                else if (PlayerPrefs.GetString(axisName + "_pASAltKey").StartsWith("ControllerTrigger_"))
                {
                    code = (ControllerTriggers)Enum.Parse(typeof(ControllerTriggers), PlayerPrefs.GetString(axisName + "_pASAltKey", KeyCode.None.ToString()).Replace("ControllerTrigger_", ""));
                }
                else
                {
                    code = (KeyCode)Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString(axisName + "_pASAltKey", KeyCode.None.ToString()));
                }
            }

            return code;
        }


        /// <summary>
        /// Returns one axis from platform player with custom key bindings assigned.
        /// </summary>
        /// <param name="axisName">The axis custom name (example: Horizontal).</param>
        /// <returns></returns>
        public float GetAxis(string axisName)
        {
            if (!verified)
                LogVerifyError();

            if (currentType == 0 || premiumMode == true)
            {
                PlatformAxises axis = GetAxisScript.FindAxis(axisName);

                if (axis == null)
                    Debug.LogError("The axis " + axisName + " could not be found.");

                return axis == null ? 0f : (axis.value + PlayerPrefs.GetFloat(axisName + "_pA")) * Time.timeScale;
            }
            else
            {
                WrongTypeIndex("GetAxis(string axisName)", 0);
                return 0f;
            }
        }

        /// <summary>
        /// Returns one axis from platform player with custom key bindings assigned raw.
        /// </summary>
        /// <param name="axisName">The axis custom name (example: Horizontal).</param>
        /// <returns></returns>
        public float GetAxisRaw(string axisName)
        {
            CheckVerified(0, "GetAxisRaw(string axisName)");
            PlatformAxises axis = GetAxisScript.FindAxis(axisName);

            if (axis == null)
                Debug.LogError("The axis " + axisName + " could not be found.");

            return axis == null ? 0f : (axis.value + PlayerPrefs.GetFloat(axisName + "_pA"));
        }

        /// <summary>
        /// Returns if the button that has been pressed down.
        /// </summary>
        /// <param name="button">The button name of the axis.</param>
        /// <returns></returns>
        public bool GetButtonDown(string button)
        {
            CheckVerified(0, "GetButtonDown(string button)");
            PlatformAxises axis = GetAxisScript.FindAxis(button);

            if (axis == null)
                Debug.LogError("The button " + button + " could not be found.");

            return axis != null && (axis.pressedDown || MobileInput.GetMobileButtonDown(button));
        }

        /// <summary>
        /// Returns if the button that has been pressed.
        /// </summary>
        /// <param name="button">The button name of the axis.</param>
        /// <returns></returns>
        public bool GetButton(string button)
        {
            CheckVerified(0, "GetButton(string button)");
            PlatformAxises axis = GetAxisScript.FindAxis(button);

            if (axis == null)
                Debug.LogError("The button " + button + " could not be found.");

            return axis != null && (axis.pressed || PlayerPrefs.GetInt(button + "_pAPressed") == 1);
        }

        /// <summary>
        /// Returns if the button that has been pressed up.
        /// </summary>
        /// <param name="button">The button name of the axis.</param>
        /// <returns></returns>
        public bool GetButtonUp(string button)
        {
            CheckVerified(0, "GetButtonUp(string button)");
            PlatformAxises axis = GetAxisScript.FindAxis(button);

            if (axis == null)
                Debug.LogError("The button " + button + " could not be found.");

            return axis != null && (axis.pressedUp || MobileInput.GetMobileButtonUp(button));
        }
    }
}
