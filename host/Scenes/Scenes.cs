// The scenes the host can load, by the names the game's code loads them with.
using System.Linq;
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        public static void RegisterAll()
        {
            EngineLoop.RegisterScene("Warning", Warning);
            EngineLoop.RegisterScene("Main Menu", MainMenu);
            SchoolScenes();
            DiscussAreaScenes();
            FieldTripScenes();
            MazetasticScenes();
            EngineLoop.RegisterScene("Game Over", GameOver);
            EndingScenes();
            EngineLoop.RegisterScene("Spinner Boss", Bossfight);
            EngineLoop.RegisterScene("Input Test", InputTestScene);
        }

        /// <summary>The save file's manager, on the object named "PlayerDataManager" that CursorController looks for.</summary>
        private static PlayerDataManager DataManager() => Build.Comp<PlayerDataManager>("PlayerDataManager");

        /// <summary>
        /// The loading screen: a LoadingScreenManager whose prefab holds a wired LoadingTip, and the
        /// cursor it hides while loading.
        /// </summary>
        private static LoadingScreenManager LoadingScreen(CursorController cursor, params AudioSource[] stoppedWhileLoading)
        {
            var manager = Build.Comp<LoadingScreenManager>("LoadingScreenManager");
            manager.cursorCon = cursor;
            manager.audioSources = stoppedWhileLoading;
            GameObject prefab = EngineLoop.MakePrefab(Build.Obj("LoadingScreen"));
            var tip = Build.Comp<LoadingTip>("LoadingTip", prefab.transform);
            Build.Fill(tip, 12, ("nullBeeps", 3));
            tip.loadingAudio.clip = AudioClip.Create("loadingMusic", 15 * 44100, 1, 44100, false);
            tip.loadingTips = new[]
            {
                "Collect every notebook in the school to get out!",
                "Drinking from a water fountain gives you back your stamina.",
                "Baldi stops to eat an apple if you give him one.",
                "Running makes noise, and noise brings Baldi to you.",
                "Field trips are a good break from school... or are they?",
            };
            manager.loadingScreenPrefab = prefab;
            return manager;
        }

        /// <summary>The cursor layer: the drawn cursor that follows the mouse.</summary>
        private static CursorController CursorLayer(PlayerDataManager data)
        {
            var cursor = Build.Comp<CursorController>("Cursor Layer");
            cursor.playerDataMan = data;
            Build.Fill(cursor, 8);
            cursor.playerCursor.AddComponent<UnityEngine.UI.RawImage>();
            return cursor;
        }

        /// <summary>The input library's axes, by name, read through PlatTools.GetPlatformPlayer (the mobile controls feed them).</summary>
        private static void InputAxes(params string[] names)
        {
            var axes = Build.Comp<Platforms.PlatformAxisInput>("PlatformInput");
            axes.logLoadedAxises = false;
            axes.axises = names.Select(n => new Platforms.PlatformAxises { AxisName = n }).ToArray();
            axes.gameObject.AddComponent<Platforms.GetAxisScript>();
        }

        /// <summary>The pop-up that shows an earned achievement.</summary>
        private static Achievement AchievementPopup(PlayerDataManager data)
        {
            var achievement = Build.Comp<Achievement>("Achievement");
            achievement.playerDataMan = data;
            achievement.achievementPopup = Build.Obj("AchievementPopup", achievement.transform, false);
            achievement.achievementTitle = Build.Text("AchievementTitle", achievement.achievementPopup.transform, "");
            achievement.achievementDescription = Build.Text("AchievementDescription", achievement.achievementPopup.transform, "");
            return Build.Fill(achievement, 9);
        }

        /// <summary>The sign-in and trophy service's objects, which stay across scenes.</summary>
        private static void GameJoltObjects()
        {
            Build.Comp<GameJolt.API.GameJoltAPI>("GameJoltAPI");
            Build.Comp<GameJolt.UI.GameJoltUI>("GameJoltUI");
        }
    }
}
