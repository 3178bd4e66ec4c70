// The field trips: "FieldTrips" (the trip menu), "Camping" and "Farming".
// Camping: the player starts at (0, 4, -12.5) facing north (+z); fire k stands at (FireX[k], 4, 0)
// and its logs south of it, log v at x = FireX[k] - 5 (v even) or + 5 (v odd), z = -12.5 - 5 * v,
// so standing at x = FireX[k] level with a log and turning west or east aims at it (and no other
// log is within the 6 units of a pick-up), and walking north to z = -2.5 aims at the fire.
// Farming: the corn maze's cells are 10 units apart from (0, 0, 0) to (140, 0, 140); the player
// starts in cell [0, 0] facing +z and the goal flag stands in the far corner.
using System.Linq;
using GameJolt.Demo.UI;
using RalviNor;
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The x of the three camp fires.</summary>
        public static readonly float[] FireX = { 0, -30, 30 };

        private static void FieldTripScenes()
        {
            EngineLoop.RegisterScene("FieldTrips", FieldTrips);
            EngineLoop.RegisterScene("Camping", Camping);
            EngineLoop.RegisterScene("Farming", Farming);
        }

        private static void FieldTrips()
        {
            GameJoltObjects();
            PlayerDataManager data = DataManager();
            CursorController cursor = CursorLayer(data);
            var camera = Build.Comp<Camera>("Main Camera");
            camera.tag = "MainCamera";

            var selector = Build.Comp<FieldTripSelector>("FieldTripSelector");
            selector.playerDataMan = data;
            selector.cursorCon = cursor;
            selector.mainCamAnim = camera.gameObject.AddComponent<Animator>();
            selector.campingEnvironment = Build.Obj("CampingEnvironment");
            Label(selector.campingEnvironment, "Campsite at night");
            selector.farmingEnvironment = Build.Obj("FarmingEnvironment", null, false);
            Label(selector.farmingEnvironment, "Farm and corn field by day");
            selector.gamejoltUi = Build.Comp<UITest>("LeaderboardUI");
            selector.fieldTripUi = Build.Obj("FieldTripUI");
            selector.fieldTripName = Build.Text("FieldTripName", selector.fieldTripUi.transform, "");
            selector.fieldTripDesc = Build.Text("FieldTripDesc", selector.fieldTripUi.transform, "");
            Build.Fill(selector);
        }

        /// <summary>A field trip's player with its camera rig, looking north from the position.</summary>
        private static Player TripPlayer(PlayerDataManager data, Vector3 position)
        {
            Player player = PlayerObject(data, null);
            player.transform.position = position;
            Transform hud = Build.Obj("PlayerHud").transform;
            player.playerHud = hud.gameObject;
            player.staminaBar = Slider("StaminaBar", hud, 0, 100);
            player.playerReticle = Build.Comp<UnityEngine.UI.RawImage>("Reticle", hud);
            CameraRig(player);
            InputAxes("Turn X", "Forward", "Strafe");
            return player;
        }

        private static void Camping()
        {
            GameJoltObjects();
            PlayerDataManager data = DataManager();
            CursorLayer(data);
            Player player = TripPlayer(data, new Vector3(0, 4, -12.5f));
            Transform hud = player.playerHud.transform;

            var camping = Build.Comp<CampingManager>("CampingManager");
            camping.player = player;
            camping.playerTransform = player.transform;
            camping.achievementManager = AchievementPopup(data);
            camping.baldiAudio = Source("BaldiAudio", false);
            // 0 intro, 1 a new fire, 2 all rounds done, 3 a fire fed, 4 a fire out, 5 next round, 6-8 praise, 10 the achievement.
            camping.campingAudioClips = new[]
            {
                Clip("campingIntro", 6), Clip("newFire", 3), Clip("campingComplete", 4), Clip("fireFed", 1), Clip("fireOut", 3),
                Clip("nextRound", 2), Clip("praise0", 1), Clip("praise1", 1), Clip("praise2", 1), Clip("unusedClip", 1), Clip("achievementJingle", 2),
            };
            var baldi = Build.Obj("CampBaldi");
            baldi.transform.position = new Vector3(10, 4, 6);
            Label(baldi, "Baldi");
            camping.campBaldiAnimator = baldi.AddComponent<Animator>();
            camping.joeRenderer = Build.Comp<SpriteRenderer>("Joe");
            camping.joeRenderer.transform.position = new Vector3(-10, 4, 6);

            camping.lives = 3;
            camping.livesObject = Enumerable.Range(0, 3).Select(i => Build.Obj("Life" + i, hud)).ToArray();
            foreach (GameObject life in camping.livesObject) Label(life, "Life");
            camping.scoreText = Build.Text("ScoreText", hud, "Score: 0");
            camping.firewoodImage = Build.Obj("FirewoodImage", hud, false);
            camping.firewoodNumberText = Build.Text("FirewoodNumber", camping.firewoodImage.transform, "");
            camping.resultsScreen = Build.Obj("ResultsScreen", null, false);
            camping.resultsText = Build.Text("ResultsText", camping.resultsScreen.transform, "");
            camping.pauseScreen = Build.Obj("PauseScreen", hud, false);
            Label(camping.pauseScreen, "Paused: press Y to quit, N to resume");
            camping.mobileHud = MobileHud(player, camping.PauseGame, camping.pauseScreen, camping.UnpauseGame, camping.QuitLevel);

            // The fires, each with its logs 0-9; the second and third wait unlit.
            camping.campfireObjects = new GameObject[3];
            camping.campfires = new CampingFire[3];
            var logs = new GameObject[3][];
            for (int k = 0; k < 3; k++)
            {
                var fire = Solid(Build.Comp<CampingFire>("Campfire" + k), new Vector3(FireX[k], 4, 0), new Vector3(3, 3, 3));
                fire.tag = "Campfire";
                fire.campingMan = camping;
                fire.numbers = new int[2];
                fire.fireProblemText = Build.Comp<TMPro.TextMeshPro>("Fire" + k + "Problem", fire.transform);
                fire.fireLight = fire.gameObject.AddComponent<Light>();
                fire.gameObject.SetActive(k == 0);
                camping.campfireObjects[k] = fire.gameObject;
                camping.campfires[k] = fire;
                logs[k] = new GameObject[10];
                for (int v = 0; v < 10; v++)
                {
                    var log = Solid(Build.Comp<CampingFirewood>("Firewood" + k + "_" + v), new Vector3(FireX[k] + (v % 2 == 0 ? -5 : 5), 5, -12.5f - 5 * v), new Vector3(2, 2, 2));
                    log.campingMan = camping;
                    log.firewoodValue = v;
                    log.firewoodNumText = Build.Comp<TMPro.TextMeshPro>("Firewood" + k + "_" + v + "Number", log.transform);
                    log.gameObject.SetActive(false);
                    logs[k][v] = log.gameObject;
                }
            }
            camping.fireWoodObjects0 = logs[0];
            camping.fireWoodObjects1 = logs[1];
            camping.fireWoodObjects2 = logs[2];
            Build.Fill(camping, 0, ("joeSprites", 2));
        }

        private static void Farming()
        {
            GameJoltObjects();
            PlayerDataManager data = DataManager();
            CursorLayer(data);
            Player player = TripPlayer(data, new Vector3(0, 4, 0));
            Transform hud = player.playerHud.transform;
            Transform environment = Build.Obj("Environment").transform;

            var farming = Build.Comp<FarmingManager>("FarmingManager");
            farming.player = player;
            farming.playerTf = player.transform;
            farming.playerDataMan = data;
            farming.currentTimeText = Build.Text("CurrentTimeText", hud, "");
            farming.bestTimeText = Build.Text("BestTimeText", hud, "");
            farming.pauseScreen = Build.Obj("PauseScreen", hud, false);
            Label(farming.pauseScreen, "Paused: press Y to quit, N to resume");
            farming.mobileHud = MobileHud(player, farming.PauseGame, farming.pauseScreen, farming.UnpauseGame, farming.QuitLevel);
            farming.farmingAudio = Source("FarmingAudio", false);
            farming.farmingComplete = Clip("farmingComplete", 3);

            CornMazePrefabs();

            var maze = Build.Comp<MazeGenerator>("MazeGenerator");
            maze.mParent = environment;
            maze.playerTransform = player.transform;
            maze.wanderPoint = EngineLoop.MakePrefab(Build.Obj("WanderPoint")).transform;
            maze.totalWanderPoints = 10;

            var joe = Build.Comp<FarmingJoe>("FarmingJoe");
            joe.transform.position = new Vector3(0, 4, -30);
            joe.agent = Walker(joe.gameObject);
            joe.tag = "Joe";
            joe.wanderPoints = new System.Collections.Generic.List<Transform>();
            joe.farmingMan = farming;
            Label(joe.gameObject, "Joe");
            maze.farmingJoe = joe.transform;
            Build.Fill(maze, 0, ("farmMats", 2));
            farming.mazeGen = maze;

        }

        /// <summary>
        /// The corn maze's flag and signs, handed out from Resources to every maze generator (the
        /// generator draws a random number per cell for the signs whenever the sign is there).
        /// </summary>
        private static void CornMazePrefabs()
        {
            if (Resources.Load<GameObject>("CornMazeFlag") == null)
            {
                GameObject flag = Build.Obj("CornMazeFlag");
                flag.tag = "MazeGoal";
                flag.AddComponent<BoxCollider>().isTrigger = true;
                Build.Comp<SpriteRenderer>("FlagSprite", flag.transform);
                Label(flag, "Goal flag");
                Resources.Register("CornMazeFlag", EngineLoop.MakePrefab(flag));
                GameObject sign = Build.Obj("CornMazeSign");
                sign.AddComponent<BoxCollider>().isTrigger = true;
                Build.Comp<SpriteRenderer>("SignSprite", sign.transform);
                Resources.Register("CornMazeSign", EngineLoop.MakePrefab(sign));
            }
        }
    }
}
