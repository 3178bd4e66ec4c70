// The maze mode: "MazetasticHub" (progress, new, continue, reset, replay a played seed, the Null
// maze) and "Mazetastic" (one maze run). The maze's cells are 10 units apart from (0, 0, 0); the
// player starts in cell [0, 0] at (0, 4, 0) facing +z. The generator places the notebooks (at
// height 5), the zesty bars, Baldi and, one time in ten or in the Null maze, Null on random cells.
// The player's body reaches 3.5 above its centre, since Baldi and Null look for it along a line
// from 3 units above their own feet.
using System.Collections.Generic;
using System.Linq;
using RalviNor;
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Called once from RegisterAll. It maps each scene name to the method that builds that
        /// scene, so these names must match the names the game's code loads.
        /// </summary>
        private static void MazetasticScenes()
        {
            EngineLoop.RegisterScene("MazetasticHub", MazetasticHub);
            EngineLoop.RegisterScene("Mazetastic", Mazetastic);
        }

        private static void MazetasticHub()
        {
            GameJoltObjects();
            // The same PlayerDataManager is handed to the hub manager and to the cursor layer, so
            // both read one save file.
            PlayerDataManager data = DataManager();
            var camera = Build.Comp<Camera>("Main Camera");
            camera.tag = "MainCamera";

            var hub = Build.Comp<MazetasticHubManager>("MazetasticHubManager");
            hub.playerDataMan = data;
            // CursorLayer returns its CursorController, which the hub keeps as cursorCon; the
            // Mazetastic scene builds the layer the same way but drops the return value.
            hub.cursorCon = CursorLayer(data);
            hub.audioPlayer = Source("HubMusic", true);
            hub.musicClip = Clip("mazetasticHubMusic", 30);
            Transform ui = Build.Obj("HubUI").transform;
            Build.Text("Title", ui, "MAZETASTIC");
            hub.progressText = Build.Text("ProgressText", ui, "");
            hub.startNewButton = Build.Obj("StartNewButton", ui);
            Label(hub.startNewButton, "Start New");
            hub.continueButton = Build.Obj("ContinueButton", ui);
            Label(hub.continueButton, "Continue");
            hub.restartButton = Build.Obj("ResetButton", ui);
            Label(hub.restartButton, "Reset Progress");
            hub.nullMazeButton = Build.Obj("NullMazeButton", ui);
            Label(hub.nullMazeButton, "NULL");
            // The seed picker: previous, the seed, next, and the replay button.
            hub.seedSelectorObjects = new[] { Build.Obj("PreviousSeedButton", ui), Build.Obj("SelectedSeed", ui), Build.Obj("NextSeedButton", ui), Build.Obj("ReplayButton", ui) };
            Label(hub.seedSelectorObjects[0], "<");
            // The seed's text is a child of the SelectedSeed object, which is entry 1 of the
            // picker. The picker's order (0 previous, 1 seed, 2 next, 3 replay) is the order the
            // labels below rely on.
            hub.selectedSeedText = Build.Text("SelectedSeedText", hub.seedSelectorObjects[1].transform, "");
            Label(hub.seedSelectorObjects[2], ">");
            Label(hub.seedSelectorObjects[3], "Replay Seed");
            Label(Build.Obj("MainMenuButton", ui), "Main Menu");
        }

        /// <summary>
        /// The scene is built in this order: the player, then the manager, then the generator, then
        /// Baldi and Null. Each later object is handed references to the ones built before it, and
        /// the generator is given Baldi's and Null's transforms so it can place them.
        /// </summary>
        private static void Mazetastic()
        {
            GameJoltObjects();
            PlayerDataManager data = DataManager();
            CursorLayer(data);
            CornMazePrefabs();
            // Fog is switched on but with density 0, so nothing is fogged while the density stays
            // at that value.
            RenderSettings.fog = true;
            RenderSettings.fogDensity = 0f;
            RenderSettings.fogColor = Color.white;
            RenderSettings.ambientLight = Color.white;

            Player player = TripPlayer(data, new Vector3(0, 4, 0));
            // A height of 7 puts the capsule's top at 7 / 2 = 3.5 above its centre, the reach that
            // Baldi's and Null's sight line needs.
            player.GetComponent<CapsuleCollider>().height = 7;
            var camRig = GameObject.Find("PlayerCamera").GetComponent<PlayerCamera>();
            camRig.gameOverCam.AddComponent<Camera>();
            Transform hud = player.playerHud.transform;
            Transform environment = Build.Obj("Environment").transform;

            var manager = Build.Comp<MazetasticManager>("MazetasticManager");
            manager.tag = "GameController";
            manager.player = player;
            manager.playerTransform = player.transform;
            manager.playerCam = camRig;
            manager.playerDataMan = data;
            // The run starts with three lives.
            manager.livesLeft = 3;
            manager.gameOverDelay = 1;
            // Both lists start empty and belong to the manager.
            manager.notebooks = new List<MazetasticNotebook>();
            manager.notebookDistances = new List<int>();
            manager.notebookGraphic = Build.Comp<UnityEngine.UI.Image>("NotebookGraphic", hud);
            manager.notebookDistText = Build.Text("NotebookDistText", hud, "");
            manager.notebooksLeftText = Build.Text("NotebooksLeftText", hud, "");
            manager.livesLeftText = Build.Text("LivesLeftText", hud, "");
            // The pause screen must exist before MobileHud is called. Because a pause action is
            // passed, MobileHud puts the resume and quit buttons under pauseScreen.transform.
            manager.pauseScreen = Build.Obj("PauseScreen", hud, false);
            Label(manager.pauseScreen, "Paused: press Y to quit, N to resume");
            // The pause, resume and quit buttons call the manager's own PauseGame, UnpauseGame and
            // QuitLevel.
            manager.mobileHud = MobileHud(player, manager.PauseGame, manager.pauseScreen, manager.UnpauseGame, manager.QuitLevel);
            manager.pauseInfoText = Build.Text("PauseInfoText", manager.pauseScreen.transform, "");
            // This camera has no parent and starts inactive.
            manager.nullGameOverCam = Build.Obj("NullGameOverCamera", null, false);
            manager.nullGameOverCam.AddComponent<Camera>();
            manager.levelAudio = Source("LevelAudio", false);
            // The three level tracks are 60 seconds each.
            manager.levelMusic = new[] { Clip("mazeMusic0", 60), Clip("mazeMusic1", 60), Clip("mazeMusic2", 60) };
            manager.gameOverClip = Clip("mazeGameOver", 2);
            manager.mazeCompleteClip = Clip("mazeComplete", 3);
            manager.zestyBarEatClip = Clip("zestyBarEat", 1);
            manager.nullDestroyClip = Clip("nullDestroy", 5);
            manager.nullMazeMusic = Clip("nullMazeMusic", 60);
            manager.nullGameOverClip = Clip("nullGameOver", 2);
            Build.Fill(manager, 4);

            var maze = Build.Comp<MazeGenerator>("MazeGenerator");
            // With randomMazeSeed false, the maze is not given a random seed here.
            maze.randomMazeSeed = false;
            maze.mParent = environment;
            maze.playerTransform = player.transform;
            // The wander point is an empty object turned into a prefab.
            maze.wanderPoint = EngineLoop.MakePrefab(Build.Obj("WanderPoint")).transform;
            maze.notebookParent = Build.Obj("Notebooks").transform;
            maze.notebookPrefab = MazeNotebookPrefab();
            // The zesty bar is a 2×2×2 trigger at the origin. It is turned into a prefab and then
            // labelled.
            maze.zestyBarPrefab = EngineLoop.MakePrefab(Trigger(Build.Comp<MazetasticZesty>("ZestyBar"), Vector3.zero, new Vector3(2, 2, 2)).gameObject);
            Label(maze.zestyBarPrefab, "Zesty bar");
            manager.mazeGen = maze;

            var baldi = Build.Comp<MazetasticBaldi>("MazeBaldi");
            // Baldi starts 30 units behind the player on the z axis and Null starts 40 units
            // behind. These are their positions only until the generator moves them onto cells.
            baldi.transform.position = new Vector3(0, 4, -30);
            baldi.agent = Walker(baldi.gameObject);
            baldi.baseTime = 3;
            baldi.baldiWait = 3;
            baldi.speed = 50;
            // Baldi and Null each start with an empty wander-point list.
            baldi.wanderPoints = new List<Transform>();
            baldi.mazeMan = manager;
            baldi.rulerSlap = Clip("rulerSlap", 0.5f);
            Label(baldi.gameObject, "Baldi");
            Build.Fill(baldi, 4);
            manager.mazeBaldi = baldi;
            // The generator holds only Baldi's and Null's transforms, which is what it needs to
            // move them.
            maze.baldi = baldi.transform;

            var nul = Build.Comp<MazetasticNull>("Null");
            nul.transform.position = new Vector3(0, 4, -40);
            nul.agent = Walker(nul.gameObject);
            nul.nullWait = 3;
            nul.speed = 50;
            nul.wanderPoints = new List<Transform>();
            nul.mazeMan = manager;
            Label(nul.gameObject, "Null");
            Build.Fill(nul, 3);
            manager.mazeNull = nul;
            maze.nullNpc = nul.transform;
            Build.Fill(maze, 3, ("farmMats", 2), ("outsideMats", 2));
        }

        /// <summary>The maze's notebook: a trigger with its two sprites, both of one colour.</summary>
        private static GameObject MazeNotebookPrefab()
        {
            // The notebook is a 2×2×2 trigger, like the zesty bar.
            var notebook = Trigger(Build.Comp<MazetasticNotebook>("MazeNotebook"), Vector3.zero, new Vector3(2, 2, 2));
            // The two sprites are children of the notebook, stored in order as notebookRender[0]
            // and [1].
            notebook.notebookRender = Enumerable.Range(0, 2).Select(i => Build.Comp<SpriteRenderer>("NotebookSprite" + i, notebook.transform)).ToArray();
            Label(notebook.gameObject, "Notebook");
            Build.Fill(notebook, 4);
            // The finished notebook becomes a prefab, and the generator receives it as
            // notebookPrefab.
            return EngineLoop.MakePrefab(notebook.gameObject);
        }
    }
}
