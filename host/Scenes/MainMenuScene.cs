// The "Main Menu" scene: the menu and its screens (play, customizer, achievements with the item
// almanac, settings with key binds and cursors), all sharing one PlayerDataManager.
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Builds the menu and its helpers, handing each the one PlayerDataManager from
        /// DataManager() and the cursor layer's controller where needed.
        /// </summary>
        private static void MainMenu()
        {
            GameJoltObjects();
            PlayerDataManager data = DataManager();
            CursorController cursor = CursorLayer(data);
            var camera = Build.Comp<Camera>("MenuCamera");
            camera.tag = "MainCamera";

            var menu = Build.Comp<MainMenu>("MainMenu");
            menu.playerDataMan = data;
            menu.showDelay = 1f;
            menu.menuCamAnim = camera.gameObject.AddComponent<Animator>();

            // Screens: 0 main, 1 play (a part of the main screen), 2 customizer, 3 achievements and item almanac, 4 settings, 5 loading.
            string[] screenNames = { "MainScreen", "PlayScreen", "CustomizerScreen", "AchievementsScreen", "SettingsScreen", "LoadingScreenPanel" };
            // Screen i is stored at index i, so the indices in the comment above are the array
            // indices every later line uses.
            menu.mainMenuScreens = new GameObject[screenNames.Length];
            for (int i = 0; i < screenNames.Length; i++)
                menu.mainMenuScreens[i] = Build.Obj(screenNames[i], i == 1 ? menu.mainMenuScreens[0].transform : null, i <= 1);
            Transform play = menu.mainMenuScreens[1].transform;
            menu.chooseText = Build.Text("ChooseText", play, "Select A Gamemode!");
            menu.modeButtons = Buttons("ModeButton", 18, play);
            // The labels run from "Gamemode 0" to "Gamemode 17", one per button.
            for (int i = 0; i < 18; i++) Label(menu.modeButtons[i], "Gamemode " + i);
            menu.playerButtons = Buttons("PlayerButton", 4, play);
            string[] players = { "Johnny", "Jake", "Joseph", "Kyle" };
            for (int i = 0; i < 4; i++) Label(menu.playerButtons[i], players[i]);
            // All four player buttons are labelled first and then switched off.
            foreach (GameObject b in menu.playerButtons) b.SetActive(false);
            menu.optionButtons = Buttons("OptionButton", 8, menu.mainMenuScreens[4].transform);
            // Of the eight option buttons on the settings screen, 1 to 6 are switched off, leaving
            // 0 and 7 active.
            for (int i = 1; i < 7; i++) menu.optionButtons[i].SetActive(false);
            menu.transitionScreen = Build.Obj("TransitionScreen", null, false);
            menu.transitionText = Build.Text("TransitionText", menu.transitionScreen.transform, "");
            menu.transitionImage = Build.Comp<RawImage>("TransitionImage", menu.transitionScreen.transform);
            menu.halloweenDecor = Build.Obj("HalloweenDecor");
            Label(menu.halloweenDecor, "Halloween decorations");
            // 120 * 44100 = 5,292,000 samples, mono at 44,100 Hz, gives a clip 120 seconds long;
            // no sample data is written into it here.
            menu.mainMenuMusic = AudioClip.Create("mainMenuMusic", 120 * 44100, 1, 44100, false);
            // The pairs give counts for the named array fields: eight logo sprites and five camera
            // transforms.
            Build.Fill(menu, 0, ("logoSprites", 8), ("cameraTransforms", 5));

            menu.achievementManager = AchievementPopup(data);

            var cursorMan = Build.Comp<CursorManager>("CursorManager");
            cursorMan.cursorCon = cursor;
            // Both colour screens and both app buttons are children of the settings screen, index
            // 4; the colour screens start with the flag false.
            cursorMan.cursorColScreens = new[] { Build.Obj("CursorColorScreen0", menu.mainMenuScreens[4].transform, false), Build.Obj("CursorColorScreen1", menu.mainMenuScreens[4].transform, false) };
            cursorMan.cursorAppButtons = new[] { Build.Comp<Button>("CursorAppButton0", menu.mainMenuScreens[4].transform), Build.Comp<Button>("CursorAppButton1", menu.mainMenuScreens[4].transform) };
            Build.Fill(cursorMan, 0, ("cursorScrAppTextures", 2), ("cursorScrColTextures", 10));
            menu.cursorMan = cursorMan;

            // This reads menu.mainMenuAudio, which this method never assigns itself, so the call
            // stays after the Build.Fill(menu ...) call above.
            menu.loadingScreenMan = LoadingScreen(cursor, menu.mainMenuAudio);

            var hats = Build.Comp<PartyHatManager>("PartyHatManager");
            hats.mainMenu = menu;
            // The party button and the box with its text live on the play screen, beside the mode
            // buttons.
            hats.partyModeButton = Build.Comp<Button>("CelebrationModeButton", play);
            hats.partyHatBox = Build.Obj("PartyHatBox", play);
            hats.partyHatText = Build.Text("PartyHatText", hats.partyHatBox.transform, "");

            var customizer = Build.Comp<MainMenuBaldiCustomizer>("BaldiCustomizer", menu.mainMenuScreens[2].transform);
            customizer.playerDataMan = data;
            customizer.bcValues = new[] { 0, 1, 2, -1 };
            Build.Fill(customizer, 0, ("bcRenderers", 13), ("bcColorMats", 10), ("bcShirtDecals", 7), ("bcDecalSprites", 8));
            // The seven shirt decals Build.Fill made are all switched off afterwards.
            foreach (GameObject decal in customizer.bcShirtDecals) decal.SetActive(false);

            var achievements = Build.Comp<MainMenuAchievements>("Achievements", menu.mainMenuScreens[3].transform);
            achievements.playerDataMan = data;
            achievements.unlockedAchievements = new bool[8];
            achievements.achInfoStringUnlocked = new[]
            {
                "Starting Out: You escaped the school for the first time!",
                "Notebook Collecting Machine: You collected every notebook in endless mode!",
                "Baldi Is Broken: You found out that Baldi is broken!",
                "Playtime Scissors Sad: You made Playtime sad three times!",
                "Camping Is Fun: You had fun on the camping field trip!",
                "Faster Than Time: You escaped the school faster than time!",
                "The Odd Pumpkin: You found the odd pumpkin!",
                "You Found Them All: You earned every other achievement!",
            };
            achievements.achInfoStringLocked = new string[8];
            for (int i = 0; i < 8; i++)
                achievements.achInfoStringLocked[i] = achievements.achInfoStringUnlocked[i].Substring(0, achievements.achInfoStringUnlocked[i].IndexOf(':')) + ": ???";
            // The count 8 matches the eight achievement strings and the bool array above.
            Build.Fill(achievements, 8);

            var almanac = Build.Comp<MainMenuItemAlmanac>("ItemAlmanac", menu.mainMenuScreens[3].transform);
            almanac.playerDataMan = data;
            Build.Fill(almanac, 16);

            Transform settingsScreen = menu.mainMenuScreens[4].transform;
            var settings = Build.Comp<MainMenuSettings>("Settings", settingsScreen);
            settings.playerDataMan = data;
            settings.halloweenDecor = menu.halloweenDecor;
            // Sensitivity ranges from 0.5 to 5 and volume from 0 to 1.
            settings.sensitivitySlider = Slider("SensitivitySlider", settingsScreen, 0.5f, 5f);
            settings.volumeSlider = Slider("VolumeSlider", settingsScreen, 0f, 1f);
            // The listeners drop the new value v and call the setters with no argument.
            settings.sensitivitySlider.onValueChanged.AddListener(v => settings.SetSensitivity());
            settings.volumeSlider.onValueChanged.AddListener(v => settings.SetVolume());
            Build.Fill(settings);

            var keybinds = Build.Comp<MainMenuKeybinds>("Keybinds", settingsScreen);
            keybinds.playerDataMan = data;
            Build.Fill(keybinds, 5);
        }

        /// <summary>
        /// Builds count buttons named name plus index under the parent and returns their
        /// GameObjects; a count of 0 gives an empty array.
        /// </summary>
        private static GameObject[] Buttons(string name, int count, Transform parent)
        {
            var buttons = new GameObject[count];
            for (int i = 0; i < count; i++) buttons[i] = Build.Comp<Button>(name + i, parent).gameObject;
            return buttons;
        }

        /// <summary>Stands in for what a button or model shows, so that look can see it.</summary>
        private static void Label(GameObject go, string text) => go.AddComponent<TMPro.TextMeshProUGUI>().text = text;

        /// <summary>
        /// Only the range is set; the slider's value is left as Build.Comp made it.
        /// </summary>
        private static Slider Slider(string name, Transform parent, float min, float max)
        {
            var slider = Build.Comp<Slider>(name, parent);
            slider.minValue = min;
            slider.maxValue = max;
            return slider;
        }
    }
}
