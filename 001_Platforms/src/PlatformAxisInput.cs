/*
 * Holds the configured axis list as a Unity component and prepares each axis once at startup.
 * Start first copies every current binding into the axis's default fields. It then looks up
 * PlayerPrefs entries keyed by the axis name plus a suffix, and overrides the primary or
 * alternative binding with the parsed saved value. GetSavedKeyBind tells from a text prefix
 * whether the saved string names a mouse button, a controller trigger or a key, and
 * CustomAxisExists is checked first so only stored entries are read. isReady turns true after the
 * loop, and FindAxisName lets callers fetch an axis by name.
 */
using System;
using System.Text;
using UnityEngine;

namespace Platforms
{
    public class PlatformAxisInput : MonoBehaviour
    {
        // Custom axis' you create with the platform axis manager.
        public PlatformAxises[] axises;

        // Stores the default bindings of every axis and applies any saved key binds.
        private void Start()
        {
            bool wantsToLogAxis = logLoadedAxises;
            // Every axis gets its defaults recorded even when nothing is saved for it, so the
            // default fields hold the inspector values as they were before any saved bind was
            // applied.
            foreach (PlatformAxises platAxis in axises)
            {
                // Set default settings
                platAxis.defaultControllerDPad = platAxis.controllerDPad;
                platAxis.defaultControllerBumpers = platAxis.controllerBumpers;
                platAxis.defaultControllerButtons = platAxis.controllerButtons;
                platAxis.defaultControllerStick = platAxis.controllerStick;
                platAxis.defaultControllerTrigger = platAxis.controllerAxisTrigger;
                platAxis.defaultMouseButton = platAxis.mouseButton;
                platAxis.defaultAltMouseButton = platAxis.alternativeMouseButton;
                platAxis.defaultMouseScrollWheel = platAxis.mouseScrollWheel;
                platAxis.negativeDefaultKey = platAxis.negativeAxisKey;
                platAxis.positiveDefaultKey = platAxis.positiveAxisKey;

                // Check for updates to controls and update accordingly.
                if(CustomAxisExists(platAxis.AxisName))
                {
                    // The runtime type of the parsed primary entry picks the field it overwrites:
                    // a KeyCode replaces the positive key, a trigger replaces the controller
                    // trigger, and a mouse button replaces the primary mouse button.
                    object saveData = GetSavedKeyBind(platAxis.AxisName);

                    if (saveData.GetType() == typeof(KeyCode))
                        platAxis.positiveAxisKey = (KeyCode)saveData;
                    else if(saveData.GetType() == typeof(ControllerTriggers))
                        platAxis.controllerAxisTrigger = (ControllerTriggers)saveData;
                    else if (saveData.GetType() == typeof(MouseButton))
                        platAxis.mouseButton = (MouseButton)saveData;
                }

                if (CustomAxisExists(platAxis.AxisName, true))
                {
                    // The alternative entry maps a KeyCode to the negative key and a mouse button
                    // to the alternative mouse button. A trigger goes to the same controller
                    // trigger field as the primary entry, so when both entries hold triggers the
                    // alternative one, applied second, is what remains.
                    object saveData = GetSavedKeyBind(platAxis.AxisName, true);

                    if (saveData.GetType() == typeof(KeyCode))
                        platAxis.negativeAxisKey = (KeyCode)saveData;
                    else if (saveData.GetType() == typeof(ControllerTriggers))
                        platAxis.controllerAxisTrigger = (ControllerTriggers)saveData;
                    else if (saveData.GetType() == typeof(MouseButton))
                        platAxis.alternativeMouseButton = (MouseButton)saveData;
                }

                if(wantsToLogAxis)
                {
                    Platforms.Console.Logger.ConsoleLogger.Log("Loaded axis: " + platAxis.AxisName);
                }
            }

            // Set only after every axis has been processed, so code polling isReady sees the final
            // bindings.
            isReady = true;
        }

        private bool CustomAxisExists(string axisName, bool isAlt = false)
        {
            // The two suffixes keep the primary and alternative binds of one axis apart in
            // PlayerPrefs; an axis named "Jump" uses the keys "Jump_pASKey" and "Jump_pASAltKey".
            if (isAlt)
                return PlayerPrefs.HasKey(axisName + "_pASAltKey");
            else
                return PlayerPrefs.HasKey(axisName + "_pASKey");
        }

        private object GetSavedKeyBind(string axisName, bool isAlt = false)
        {
            if (!isAlt)
            {
                // Saved strings carry their kind as a prefix: "MouseButton_" or
                // "ControllerTrigger_" is stripped and the rest is parsed as a member name of that
                // enum, while any other text is parsed as a KeyCode name. Enum.Parse throws if the
                // text matches no member.
                if (PlayerPrefs.GetString(axisName + "_pASKey").StartsWith("MouseButton_"))
                    return (MouseButton)Enum.Parse(typeof(MouseButton), PlayerPrefs.GetString(axisName + "_pASKey", "None").Replace("MouseButton_", ""));
                else if (PlayerPrefs.GetString(axisName + "_pASKey").StartsWith("ControllerTrigger_"))
                    return (ControllerTriggers)Enum.Parse(typeof(ControllerTriggers), PlayerPrefs.GetString(axisName + "_pASKey", "None").Replace("ControllerTrigger_", ""));
                else
                    return (KeyCode)Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString(axisName + "_pASKey", "None"));
            }
            else
            {
                if (PlayerPrefs.GetString(axisName + "_pASAltKey").StartsWith("MouseButton_"))
                    return (MouseButton)Enum.Parse(typeof(MouseButton), PlayerPrefs.GetString(axisName + "_pASAltKey", "None").Replace("MouseButton_", ""));
                else if (PlayerPrefs.GetString(axisName + "_pASAltKey").StartsWith("ControllerTrigger_"))
                    return (ControllerTriggers)Enum.Parse(typeof(ControllerTriggers), PlayerPrefs.GetString(axisName + "_pASAltKey", "None").Replace("ControllerTrigger_", ""));
                else
                    return (KeyCode)Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString(axisName + "_pASAltKey", "None"));
            }
        }

        // Returns every axis with the given name; logs an input exception if there is more than one.
        public PlatformAxises[] FindAxisName(string name)
        {
            // Matches on exact, case-sensitive name equality and keeps array order; an unknown
            // name gives an empty array.
            PlatformAxises[] axis = Array.FindAll(axises, candidate => candidate.AxisName == name);

            if (axis == null)
            {
                return null;
            }

            // The matches are still returned after the exception is logged, so callers receive
            // every duplicate.
            if (axis.Length > 1)
            {
                Platforms.Console.Logger.ConsoleLogger.RunInputException("You are trying to use this axis that has more than one array. Unfortunately, platforms doesn't have the ability to do that. Please remove one array of the axis.");
            }

            return axis;
        }

        /// <summary>
        /// Stays false until Start finishes; before that the axes still hold only their inspector
        /// bindings.
        /// </summary>
        [HideInInspector]
        public bool     isReady             = false;
        /// <summary>
        /// When true, Start logs each axis name as it is loaded.
        /// </summary>
        public bool     logLoadedAxises     = true;
    }
}
