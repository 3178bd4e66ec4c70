// The "Warning" scene: the first screen, with the start button and the controller setup.
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Builds the Warning scene by hand. The warning screen and the controller setup share one
        /// PlayerDataManager, and the cursor layer is built from that same data.
        /// </summary>
        private static void Warning()
        {
            GameJoltObjects();
            PlayerDataManager data = DataManager();
            CursorController cursor = CursorLayer(data);
            var music = Build.Comp<AudioSource>("WarningMusic");

            var warning = Build.Comp<Warning>("Warning");
            warning.playerDataMan = data;
            // The loading screen is given the cursor and the warning music, so it has to be built
            // after both of them.
            warning.loadingScreen = LoadingScreen(cursor, music);
            // This has to run before the next lines, because they read warningText,
            // setupControllerText, setupControllerButton and jackOLantern from the component.
            Build.Fill(warning);
            warning.warningText.text = "<color=red><size=65>WARNING!</size></color>\nThis game has chases, sudden sounds and flashing lights. When you're ready, <color=blue>click</color> the button below to start playing!";
            warning.setupControllerText.text = "Set Up A Controller";
            // GameObject.Find looks objects up by this name, so the host's touch, slide and drag
            // commands can reach the button as "SetupControllerButton".
            warning.setupControllerButton.gameObject.name = "SetupControllerButton";
            Label(warning.jackOLantern, "Jack-o'-lantern");

            var cInput = Build.Comp<ControllerInput>("ControllerInput");
            cInput.virtualMouse = Build.Obj("VirtualMouse", cInput.transform, false);

            var setup = Build.Comp<ControllerSetup>("ControllerSetup");
            setup.cInput = cInput;
            setup.playerDataMan = data;
            // There is one slot for each of the two sticks.
            setup.controllerStickVectors = new Vector2[2];
            setup.setupScreen = Build.Obj("SetupScreen", setup.transform, false);
            // The loop below goes over buttonObjects, so it relies on this call having filled that
            // array.
            Build.Fill(setup, 8);
            // The start screen of the setup shows its info, quit and start buttons (3, 4, 5).
            for (int i = 0; i < setup.buttonObjects.Length; i++)
            {
                setup.buttonObjects[i].AddComponent<Button>();
                // Every entry gets a Button, but only indices 3 to 5 start active; any other
                // index, such as 0 or 6, starts hidden.
                setup.buttonObjects[i].SetActive(i >= 3 && i <= 5);
            }
        }
    }
}
