/*
 * Lets the player rebind a named input entry by clicking its button and then pressing a key or
 * mouse button. A click starts the AssignKey coroutine, which marks the button label and sets
 * waitingForKey. OnGUI inspects each GUI event and clears that flag once a mouse button, a Shift
 * key or a key event arrives, recording the choice in mouseButton or newKey. The coroutine then
 * resumes, passes the choice to the platform player and shows the new name. textInput must point
 * at a label before an assignment starts, and keyBinds is filled from outside.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Platforms
{
    public class KeyBindsConfigurtion : MonoBehaviour
    {
        /// <summary>
        /// Links one input name to the two buttons that show and change its main and alternative
        /// bindings.
        /// </summary>
        public class KeyBind
        {
            public string KeyName;
            public Button MainButton;
            public Button AlternativeButton;
        }



        /// <summary>
        /// Last keyboard key captured. It is left untouched when a mouse button is chosen.
        /// </summary>
        KeyCode newKey;
        [HideInInspector]
        public Text textInput;
        [HideInInspector]
        public List<KeyBind> keyBinds = new List<KeyBind>();

        /// <summary>
        /// The GUI event being handled by the current OnGUI call.
        /// </summary>
        Event keyCurrent;
        /// <summary>
        /// True while an AssignKey coroutine is waiting for input. StartAssignment refuses to begin
        /// another assignment while it is set.
        /// </summary>
        bool waitingForKey;

        /// <summary>
        /// Integer form of a MouseButton. AssignKey treats any value above (int)MouseButton.None as
        /// a mouse choice, and the keyboard branches reset it to None.
        /// </summary>
        int mouseButton;

        PlatPlayer platformPlayer;

        private void Start()
        {
            platformPlayer = PlatTools.GetPlatformPlayer();
        }

        void OnGUI()
        {
            // Unity may call OnGUI several times per frame, once per event, so this is refreshed
            // on every call.
            keyCurrent = Event.current;

            // Mouse buttons are checked first, so a mouse press wins over a key event seen in the
            // same call. The mouse and Shift branches clear the flag whether or not an assignment
            // is waiting.
            if (Input.GetMouseButtonDown(0))
            {
                mouseButton = (int)MouseButton.Left;
                waitingForKey = false;
            }
            else if (Input.GetMouseButtonDown(1))
            {
                mouseButton = (int)MouseButton.Right;
                waitingForKey = false;
            }
            else if (Input.GetMouseButtonDown(2))
            {
                mouseButton = (int)MouseButton.Middle;
                waitingForKey = false;
            }
            else if (Input.GetMouseButtonDown(3))
            {
                mouseButton = (int)MouseButton.Mouse4;
                waitingForKey = false;
            }
            else if (Input.GetMouseButtonDown(4))
            {
                mouseButton = (int)MouseButton.Mouse5;
                waitingForKey = false;
            }
            else if (Input.GetMouseButtonDown(5))
            {
                mouseButton = (int)MouseButton.Mouse6;
                waitingForKey = false;
            }
            else if (Input.GetKeyDown(KeyCode.LeftShift))
            {
                newKey = KeyCode.LeftShift;
                mouseButton = (int)MouseButton.None;
                waitingForKey = false;
            }
            else if (Input.GetKeyDown(KeyCode.RightShift))
            {
                newKey = KeyCode.RightShift;
                mouseButton = (int)MouseButton.None;
                waitingForKey = false;
            }
            else if (keyCurrent.isKey && waitingForKey == true)
            {
                newKey = keyCurrent.keyCode;
                mouseButton = (int)MouseButton.None;
                waitingForKey = false;
            }
        }

        /// <summary>
        /// Stops any pending assignment and clears the flag, then has the platform player restore
        /// each entry's default and rewrites both button labels from it.
        /// </summary>
        public void ResetKeyBinds()
        {
            StopAllCoroutines();
            waitingForKey = false;

            foreach (KeyBind key in keyBinds)
            {
                platformPlayer.ResetKeyBind(key.KeyName);

                key.MainButton.GetComponentInChildren<Text>().text = platformPlayer.GetKeyName(key.KeyName);
                key.AlternativeButton.GetComponentInChildren<Text>().text = platformPlayer.GetKeyName(key.KeyName, true);
            }
        }

        public void StartAssignment(string name)
        {
            StartAssignment(name, false);
        }

        public void StartAssignmentAlt(string name)
        {
            StartAssignment(name, true);
        }

        /// <summary>
        /// Does nothing while another assignment is waiting, so at most one AssignKey coroutine
        /// waits at a time.
        /// </summary>
        public void StartAssignment(string KeyName, bool alt)
        {
            if (waitingForKey == false)
            {
                StartCoroutine(AssignKey(KeyName, alt));
            }
        }

        /// <summary>
        /// Yields once per frame until OnGUI clears waitingForKey.
        /// </summary>
        IEnumerator WaitForKey()
        {
            while (waitingForKey)
            {
                yield return null;
            }
        }

        IEnumerator AssignKey(string keyName, bool alt)
        {
            // Wraps the current label in arrows to show that it is waiting for input.
            textInput.text = "> " + textInput.text + " <";
            // Clears any earlier mouse choice so that only input arriving after this point decides
            // the binding.
            mouseButton = (int)MouseButton.None;
            waitingForKey = true;

            yield return WaitForKey();

            // Finds the entry by name. When several entries share a name, the first one is used.
            KeyBind[] bind = System.Array.FindAll(keyBinds.ToArray(), element => element.KeyName == keyName);
            if (bind.Length <= 0)
            {
                textInput.text = "Error please contact game owner\nand check log.";
                Console.Logger.ConsoleLogger.RunException("Unable to locate axis " + keyName + ". This can happen if the text label has changed to a different unlocated axis name.");
            }

            KeyBind key = bind[0];

            // A mouse choice is bound and the coroutine ends here. Otherwise the key in newKey is
            // bound to the main or alternative slot.
            if (mouseButton > (int)MouseButton.None)
            {
                platformPlayer.SetMouseBind(key.KeyName, alt, (MouseButton)mouseButton);
                textInput.text = platformPlayer.GetKeyName(key.KeyName, alt);
                
                yield break;
            }

            platformPlayer.SetKeyBind(key.KeyName, alt, newKey);
            textInput.text = platformPlayer.GetKeyName(key.KeyName, alt);
        }

        /// <summary>
        /// Sets the label that the next assignment writes to.
        /// </summary>
        public void SendText(Text text)
        {
            textInput = text;
        }
    }
}
