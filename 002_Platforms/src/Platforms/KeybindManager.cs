/*
 * Builds the key binding menu and wires it to the axes of a PlatformAxisInput. GenerateUI
 * instantiates the "Keybind Prefab" resource under this object. It clones the first row of its
 * scroll view once per axis, filling in labels from the current keys or mouse buttons, then
 * destroys that template row. Update waits until the input manager reports isReady and then runs
 * one time. If the configuration has no binds yet, it matches each row to an axis by name and
 * registers a KeyBind whose buttons start main or alternative assignment. Rows are expected to
 * have name labels at children 0 and 3, the main button at child 1, and the alternative button at
 * child 2's child 1.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using Platforms.Console.Logger;
using System.Linq;

namespace Platforms
{
    public class KeybindManager : MonoBehaviour
    {

        public PlatformAxisInput PlatformsInputManager;
        public KeyBindsConfigurtion Configuration;

        PlatPlayer player;
        /// <summary>
        /// Set on the first ready frame so that the wiring in Update happens only once.
        /// </summary>
        bool ready = false;
        /// <summary>
        /// First row of the prefab's scroll content. It is used as the clone source and then
        /// destroyed.
        /// </summary>
        GameObject template;

        void Update()
        {
            if (ready == false && PlatformsInputManager != null && PlatformsInputManager.isReady)
            {
                ready = true;

                if (player == null)
                {
                    player = PlatTools.GetPlatformPlayer();
                }

                // Skips wiring when binds already exist, so listeners are not added twice.
                if (PlatformsInputManager != null && Configuration != null && Configuration.keyBinds.Count <= 0)
                {
                    // A Transform enumerates its direct children, so this snapshots every row in
                    // the scroll content.
                    var children = Configuration.transform.GetComponentInChildren<ScrollRect>().content.Cast<Transform>().ToArray();
                    for (int i = 0; i < children.Length; i++)
                    {
                        var child = children[i];
                        // Compares the row's child-0 label with each AxisName. Rows with no match
                        // are skipped, and with duplicate names the first axis wins.
                        PlatformAxises[] axis = System.Array.FindAll(PlatformsInputManager.axises, element => element.AxisName == child.GetChild(0).GetComponent<Text>().text);

                        if (axis.Length > 0)
                        {
                            PlatformAxises element = axis[0];
                            KeyBindsConfigurtion.KeyBind keyBind = new KeyBindsConfigurtion.KeyBind();
                            keyBind.MainButton = child.GetChild(1).GetComponent<Button>();
                            keyBind.AlternativeButton = child.GetChild(2).GetChild(1).GetComponent<Button>();
                            keyBind.KeyName = element.AxisName;

                            keyBind.MainButton.GetComponentInChildren<Text>().text = player.GetKeyName(element.AxisName);
                            keyBind.AlternativeButton.GetComponentInChildren<Text>().text = player.GetKeyName(element.AxisName, true);

                            // Each listener first points the configuration's textInput at its own
                            // button label, so AssignKey writes the result onto the button that
                            // was clicked.
                            keyBind.MainButton.onClick.AddListener(delegate
                            {
                                Configuration.textInput = keyBind.MainButton.GetComponentInChildren<Text>();
                                Configuration.StartAssignment(keyBind.KeyName);
                            });

                            keyBind.AlternativeButton.onClick.AddListener(delegate
                            {
                                Configuration.textInput = keyBind.AlternativeButton.GetComponentInChildren<Text>();
                                Configuration.StartAssignmentAlt(keyBind.KeyName);
                            });

                            Configuration.keyBinds.Add(keyBind);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Requires PlatformsInputManager to be set. With no prefab found, it logs the expected
        /// resource path and builds nothing.
        /// </summary>
        public void GenerateUI()
        {
            UnityEngine.Object config = Resources.Load("Keybind Prefab");
            if (config == null)
            {
                ConsoleLogger.LogError("The following file doesn't exist: " + Application.dataPath.Replace(Path.DirectorySeparatorChar, '/') + "/Platforms/Resources/Keybind Prefab.prefab");
                return;
            }

            GameObject Config = Resources.Load<GameObject>("Keybind Prefab");
            Config = Instantiate(Config);
            Config.name = "Platforms Configuration Manager";
            Config.transform.SetParent(transform);

            Configuration = Config.GetComponent<KeyBindsConfigurtion>();

            // The existing first row acts as the template. Clones are created before it is
            // destroyed at the end.
            template = Configuration.transform.GetComponentInChildren<ScrollRect>().content.GetChild(0).gameObject;

            for (int i = 0; i < PlatformsInputManager.axises.Length; i++)
            {
                PlatformAxises axis = PlatformsInputManager.axises[i];

                Transform BindUI = Instantiate(template, template.transform.position, template.transform.rotation).transform;

                // SetParent keeps the world transform by default, which can leave the clone scaled
                // oddly, so the local scale is reset to 1 on the next line.
                BindUI.SetParent(Configuration.transform.GetChild(1).GetComponent<ScrollRect>().content.transform);
                BindUI.localScale = new Vector3(1, 1, 1);

                BindUI.GetChild(0).GetComponent<Text>().text = axis.AxisName;

                // Shows a mouse binding only when no positive key is set. For example,
                // positiveAxisKey None with mouseButton Left reads "Left Mouse Button".
                if (axis.positiveAxisKey == KeyCode.None && axis.mouseButton != MouseButton.None)
                {
                    BindUI.GetChild(1).GetComponentInChildren<Text>().text = axis.mouseButton.ToString() + " Mouse Button";
                }
                else
                {
                    BindUI.GetChild(1).GetComponentInChildren<Text>().text = axis.positiveAxisKey.ToString();
                }

                // The alternative label follows the same rule, using negativeAxisKey and
                // alternativeMouseButton.
                if (axis.negativeAxisKey == KeyCode.None && axis.alternativeMouseButton != MouseButton.None)
                {
                    BindUI.GetChild(2).GetChild(1).GetComponentInChildren<Text>().text = axis.alternativeMouseButton.ToString() + " Mouse Button";
                }
                else
                {
                    BindUI.GetChild(2).GetChild(1).GetComponentInChildren<Text>().text = axis.negativeAxisKey.ToString();
                }

                BindUI.GetChild(3).GetComponent<Text>().text = axis.AxisName;

                // Child 0 is hidden but keeps the axis name, and Update still reads it to match
                // rows to axes.
                BindUI.GetChild(0).gameObject.SetActive(false);
                BindUI.GetChild(3).gameObject.SetActive(true);
            }

            // Removes the template row at once so it is not left among the generated rows.
            DestroyImmediate(template);
        }
    }
}
