/*
 * Drives the Mazetastic hub and maze scenes through a Play session, checking what each step
 * prints, what lands in the save file and the state of live scene objects. Each test writes a save
 * string before the menu so it starts from a chosen progress. The Maze and Player lookups search
 * the running scene on every use, so after a load they reach the new scene's objects. Some steps
 * are walked for real with Mazes.WalkTo, which plans a path through the carved walls. Others are
 * forced by setting fields or calling manager methods directly, followed by waits long enough for
 * the resulting scene load to print.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameJolt.API;
using RalviNor;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The tests lean on Unity's shared scene and Random state, which is why Play's assembly
    /// attribute turns off parallel runs; each test disposes its Play so its temporary data folder
    /// is deleted.
    /// </summary>
    public class MazetasticTests
    {
        /// <summary>A played seed whose level-0 maze places Null (at (40, 4, 40)).</summary>
        private const int NullSeed = 29;

        /// <summary>From the start through the menu to the maze hub, with a save written first if given.</summary>
        private static Play AtHub(string save = null) => Play.FromMenu("MazetasticHub", save);

        /// <summary>A save with the given mazes completed, each with a played seed (1, 2, ...).</summary>
        private static string Progress(int mazes, int lives = 3, string more = "") =>
            "{\"totalMazesCompleted\":" + mazes + ",\"totalNotebooksCollected\":" + 3 * mazes + ",\"mazeLivesLeft\":" + lives +
            ",\"playedMazeSeeds\":[" + string.Join(",", Enumerable.Range(1, mazes)) + "]" + more + "}";

        /// <summary>
        /// This is looked up anew on each access, so it follows scene reloads; a local copy, as the
        /// level test takes, keeps pointing at the manager it was taken from.
        /// </summary>
        private static MazetasticManager Maze => Object.FindObjectOfType<MazetasticManager>();
        private static Player Player => Object.FindObjectOfType<Player>();
        /// <summary>
        /// GameObject.Find only returns active objects, so a disabled object counts as absent here.
        /// </summary>
        private static bool Active(string name) => GameObject.Find(name) != null;

        /// <summary>Sets Baldi one open cell away from the player's start cell, where he sees the player.</summary>
        private static void BaldiInSight()
        {
            // Side 0 of a cell's walls is +z and cells are 10 units apart, so an open +z wall
            // means cell (0, 1) at (0, 4, 10) is reachable.
            MazeCell start = Maze.mazeGen.GetMazeCellAt(0, 0);
            // When the +z wall stands, the code takes cell (1, 0) along +x as the open neighbour
            // instead.
            Maze.mazeBaldi.agent.Warp(start.walls[0] == null ? new Vector3(0, 4, 10) : new Vector3(10, 4, 0));
        }

        [Fact]
        public void TheHubShowsProgressThePickerResetsAndGoesBack()
        {
            // Progress(2, 1, ...) gives 2 mazes, 6 notebooks, 1 life and played seeds [1,2], plus
            // the Null maze unlocked.
            using var play = AtHub(Progress(2, 1, ",\"unlockedNullMaze\":true"));
            string screen = play.Run("look");
            // Line breaks in the text appear as a backslash and n in the look output, hence the
            // escaped "\\n" in the expected string.
            Assert.Contains("ProgressText: <color=green>2</color> Mazes Completed\\n<color=green>6</color> Notebooks Collected\\n<color=green>1</color> Life Left", screen);
            Assert.Contains("ContinueButton: Continue", screen);
            Assert.Contains("ResetButton: Reset Progress", screen);
            Assert.Contains("NullMazeButton: NULL", screen);
            Assert.Contains("SelectedSeedText: 1", screen);
            Assert.DoesNotContain("StartNewButton", screen);
            // The picker cycles over the played seeds [1,2]: 1 goes up to 2, 2 wraps up to 1, and
            // 1 wraps down to 2.
            play.Run("call MazetasticHubManager.IncreaseSelectedSeed");
            Assert.Contains("SelectedSeedText: 2", play.Run("look"));
            play.Run("call MazetasticHubManager.IncreaseSelectedSeed");
            Assert.Contains("SelectedSeedText: 1", play.Run("look"));
            play.Run("call MazetasticHubManager.DecreaseSelectedSeed");
            Assert.Contains("SelectedSeedText: 2", play.Run("look"));

            // Resetting reloads the hub, and the short wait lets the scene line print.
            Assert.Contains("[scene] MazetasticHub", play.Run("call MazetasticHubManager.ResetMazetasticProgress", "wait 0.1"));
            screen = play.Run("look");
            Assert.Contains("<color=green>0</color> Mazes Completed", screen);
            Assert.Contains("<color=green>3</color> Lives Left", screen);
            Assert.Contains("StartNewButton: Start New", screen);
            Assert.False(Active("ContinueButton") || Active("NullMazeButton") || Active("SelectedSeed"));
            Assert.Contains("\"playedMazeSeeds\":[]", play.SaveFile);
            Assert.Contains("\"unlockedNullMaze\":false", play.SaveFile);
            Assert.Contains("[scene] Main Menu", play.Run("call MazetasticHubManager.ReturnToMainMenu", "wait 0.1"));
        }

        [Fact]
        public void ANewMazeIsCollectedAndSavedAndTheNextFollows()
        {
            using var play = AtHub();
            // Seeding again after the menu makes the new maze and its seed come out the same on
            // every run.
            Random.InitState(2);
            Assert.Contains("[scene] Mazetastic", play.Run("call MazetasticHubManager.StartNewMazetasticProgress", "wait 1.5"));
            string screen = play.Run("look");
            Assert.Contains("NotebooksLeftText: 3 Notebooks Left", screen);
            Assert.Contains("LivesLeftText: 3 Lives Left", screen);
            // The closest-notebook readout must equal the smallest playerDistance among the maze's
            // notebooks.
            Assert.Contains("NotebookDistText: <size=17><u>Closest Notebook</u></size>\\n<size=55>" + Maze.notebooks.Min(n => n.playerDistance) + "</size>", screen);
            Assert.Null(Object.FindObjectOfType<MazetasticNull>());
            int seed = Maze.mazeSeed;

            string printed = "";
            // left is the count still to collect after this pass, e.g. 2 after the first notebook
            // and 0 after the last.
            for (int left = 2; left >= 0; left--)
            {
                // The nearest notebook is chosen afresh on each pass because the player has moved
                // and the list has shrunk.
                var nearest = Maze.notebooks.OrderBy(n => n.playerDistance).First();
                // WalkTo stops early once a scene line prints, so the last walk ends when the maze
                // completes.
                printed += Mazes.WalkTo(play, Maze.mazeGen, Player.transform, Mazes.Cell(nearest.transform.position));
                // Only counts above zero use this form, "2 Notebooks Left" then "1 Notebook Left";
                // at zero the text becomes the "Got All 3" message checked below.
                if (left > 0) Assert.Contains("NotebooksLeftText: " + left + " Notebook" + (left == 1 ? "" : "s") + " Left", play.Run("look"));
                // The distance list must shrink in step with the notebook list as each one is
                // collected.
                Assert.Equal(Maze.notebooks.Count, Maze.notebookDistances.Count);
            }
            Assert.Contains("[sound] mazeComplete", printed);
            Assert.Contains("NotebooksLeftText: Got All 3 Notebooks!", play.Run("look"));
            Assert.Contains("\"totalMazesCompleted\":1", play.SaveFile);
            Assert.Contains("\"totalNotebooksCollected\":3", play.SaveFile);
            Assert.Contains("\"playedMazeSeeds\":[" + seed + "]", play.SaveFile);
            // About five seconds after completion the next maze loads, and it must not reuse the
            // finished seed.
            Assert.Contains("[scene] Mazetastic", play.Run("wait 5"));
            Assert.NotEqual(seed, Maze.mazeSeed);
            Assert.Contains("NotebooksLeftText: 3 Notebooks Left", play.Run("wait 0.5", "look"));
        }

        [Fact]
        public void TouchingNullOpensItsMazeWhereBeingCaughtQuitsAndFinishingReturns()
        {
            // Progress(1, ...) writes "playedMazeSeeds":[1]; the Replace swaps in NullSeed so that
            // replaying the selected seed builds the maze that holds Null.
            using var play = AtHub(Progress(1, 3, ",\"gjGuestNotifs\":true").Replace("[1]", "[" + NullSeed + "]"));
            play.Run("call MazetasticHubManager.ReplayMaze", "wait 1");
            Assert.Contains("Null: Null", play.Run("look"));
            // Null stands at (40, 4, 40), and Mazes.Cell divides by 10 and rounds, giving cell (4,
            // 4); the extra wait lets the next scene load.
            string printed = Mazes.WalkTo(play, Maze.mazeGen, Player.transform, (4, 4)) + play.Run("wait 1");
            Assert.Contains("[notification] Sign into a GameJolt account to unlock this trophy!", printed);
            Assert.Contains("[scene] Mazetastic", printed);
            Assert.Contains("\"unlockedNullMaze\":true", play.SaveFile);
            Assert.Contains("\"playingNullMaze\":true", play.SaveFile);
            Assert.Contains("[sound] nullDestroy", printed);
            Assert.Equal(9999999, Maze.mazeSeed);
            // The Null maze is 20 cells a side: (19, 19) exists and (20, 0) is past the edge.
            Assert.NotNull(Maze.mazeGen.GetMazeCellAt(19, 19));
            Assert.Null(Maze.mazeGen.GetMazeCellAt(20, 0));
            string screen = play.Run("look");
            Assert.Contains("NotebooksLeftText: 9 Notebooks Left", screen);
            Assert.DoesNotContain("Lives Left", screen);
            Assert.DoesNotContain("Baldi", screen);
            Assert.Equal(new Color(0.5f, 0f, 0f, 1f), RenderSettings.ambientLight);
            Assert.Equal(Maze.gameoverSkybox, RenderSettings.skybox);
            Assert.Contains("\"replayingMaze\":false", play.SaveFile);

            // Warping Null onto the player forces a catch, which must quit the program.
            Maze.mazeNull.agent.Warp(Player.transform.position);
            printed = play.Run("wait 5");
            Assert.Contains("[sound] nullGameOver", printed);
            Assert.Contains("[quit]", printed);
            Assert.Contains("Null caught you and crashed the game!", printed);

            // Restart starts a new session on the same data folder and clears Output, so the saved
            // unlock carries over while the printed lines start fresh.
            play.Restart();
            play.Run("call Warning.StartPlaying");
            play.WaitForScene("Main Menu");
            play.Run("call MainMenu.LoadLevel MazetasticHub");
            play.WaitForScene("MazetasticHub");
            Assert.Contains("NullMazeButton: NULL", play.Run("look"));
            play.Run("call MazetasticHubManager.PlayNullMaze", "wait 1");
            Assert.Equal(9999999, Maze.mazeSeed);

            // With Null away, the lights and the HUD go out for a moment now and then; the red mist rises.
            Maze.mazeNull.gameObject.SetActive(false);
            // Waits up to 62 half seconds (31 s) for the HUD to vanish, then checks that the
            // lights went out with it.
            for (int i = 0; i < 62 && Active("PlayerHud"); i++) play.Run("wait 0.5");
            Assert.Equal(Color.black, RenderSettings.ambientLight);
            // The blackout must end within five more half seconds, restoring the HUD and the red
            // ambient light.
            for (int i = 0; i < 5 && !Active("PlayerHud"); i++) play.Run("wait 0.5");
            Assert.True(Active("PlayerHud"));
            Assert.Equal(new Color(0.5f, 0f, 0f, 1f), RenderSettings.ambientLight);
            // RedMist is started directly rather than waited for.
            Maze.StartCoroutine(Maze.RedMist());
            play.Run("wait 1");
            Assert.Equal(Color.red, RenderSettings.fogColor);
            Assert.True(RenderSettings.fogDensity > 0f);

            // Nine collections match the "9 Notebooks Left" shown for this maze, completing it and
            // returning to the hub.
            for (int i = 0; i < 9; i++) Maze.CollectNotebook();
            Assert.Contains("[scene] MazetasticHub", play.Run("wait 5.5"));
            // Output holds every line since the restart, so the trophy notice may come from any
            // point after it.
            Assert.Contains("[notification] Sign into a GameJolt account to unlock this trophy!", play.Output);
            Assert.Contains("\"playingNullMaze\":false", play.SaveFile);
        }

        [Fact]
        public void PauseShowsTheSeedStopsTimeResumesAndQuitsToTheHub()
        {
            using var play = AtHub(Progress(6));
            // Escape is pressed a second after the maze loads, so the pause screen opens over a
            // running maze.
            play.Run("call MazetasticHubManager.ContinueMazetasticProgress", "wait 1", "press Escape");
            string screen = play.Run("look");
            Assert.Contains("PauseScreen: Paused: press Y to quit, N to resume", screen);
            Assert.Contains("PauseInfoText: SEED: <color=orange><size=50>" + Maze.mazeSeed + "</size></color> | MAZES COMPLETED: <color=yellow><size=50>6</size></color>", screen);
            Vector3 baldi = Maze.mazeBaldi.transform.position;
            // With the time scale at 0, Baldi must not move during the five seconds.
            play.Run("wait 5");
            Assert.Equal(baldi, Maze.mazeBaldi.transform.position);
            Assert.Equal(0f, Time.timeScale);
            play.Run("press N");
            Assert.Equal(1f, Time.timeScale);
            Assert.False(Active("PauseScreen"));
            // Resuming has to lock the cursor again for mouse look.
            Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
            play.Run("press Escape");
            Assert.Contains("[scene] MazetasticHub", play.Run("press Y", "wait 0.1"));
            // Quitting from the pause screen must restore the time scale, or the hub would stay
            // frozen.
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void TheLevelFollowsTheMazesCompletedAndZestyBarsRefillStamina()
        {
            using var play = AtHub(Progress(5));
            // Six maze entries follow from Progress(5), so the scene starts at level 0, where
            // MazeBaldi is not active.
            play.Run("call MazetasticHubManager.ContinueMazetasticProgress", "wait 0.5");
            MazetasticManager maze = Maze;
            Assert.False(Active("MazeBaldi"));
            // mazes completed: level, side, notebooks, Baldi's wait, zesty bars from-to
            foreach (var (mazes, level, side, notebooks, wait, zMin, zMax) in new[]
                     { (5, 0, 5, 3, 3f, 0, 0), (6, 1, 10, 5, 3f, 0, 0), (9, 1, 10, 5, 3f, 0, 0), (10, 2, 15, 7, 2.5f, 2, 3), (15, 3, 20, 10, 2f, 4, 7) })
            {
                // Setting the count and calling GetCurrentMazeLevel rebuilds the maze in place,
                // without a scene load.
                maze.mazesCompleted = mazes;
                maze.GetCurrentMazeLevel();
                Assert.Equal(level, maze.currentMazeLevel);
                Assert.NotNull(maze.mazeGen.GetMazeCellAt(side - 1, side - 1));
                // Cell (side-1, side-1) exists and (side, 0) does not, which pins the grid side.
                Assert.Null(maze.mazeGen.GetMazeCellAt(side, 0));
                Assert.Equal(notebooks, maze.notebooksLeft);
                // The wait is only checked when Baldi is active, since level 0 has no Baldi.
                if (level > 0) Assert.Equal(wait, maze.mazeBaldi.baldiWait);
                Assert.Equal(level > 0, maze.mazeGen.baldiIsActive);
                // Bars count as 0 when createZestyBars is off, so low levels must show none.
                Assert.InRange(maze.mazeGen.createZestyBars ? maze.mazeGen.totalZestyBars : 0, zMin, zMax);
            }

            // Fog only from the tenth maze on, about one maze in two, from 0.02 to 0.1.
            var densities = new List<float>();
            // The first 40 draws use 9 completed mazes and the next 40 use 10.
            foreach (int mazes in new[] { 9, 10 })
            {
                maze.mazesCompleted = mazes;
                for (int i = 0; i < 40; i++)
                {
                    // Density is cleared before each draw so a value left from the previous one is
                    // not counted again.
                    RenderSettings.fogDensity = 0;
                    maze.ChanceOfFog();
                    densities.Add(RenderSettings.fogDensity);
                }
            }
            Assert.All(densities.Take(40), d => Assert.Equal(0f, d));
            // Between 10 and 30 fogged draws out of 40 allows for chance around one in two.
            Assert.InRange(densities.Skip(40).Count(d => d > 0), 10, 30);
            Assert.All(densities.Skip(40).Where(d => d > 0), d => Assert.InRange(d, 0.02f, 0.1f));

            // A zesty bar is left at full stamina and eaten, once, below it.
            play.Run("wait 0.5");
            // The last rebuild, at 15 mazes, requires 4 to 7 bars, so at least one exists for
            // First to find.
            MazetasticZesty zesty = Object.FindObjectsOfType<MazetasticZesty>().First();
            Collider body = Player.GetComponent<Collider>();
            // At full stamina the bar must stay uneaten.
            zesty.OnTriggerEnter(body);
            Assert.False(zesty.zestyBarEaten);
            Player.currentStamina = 20;
            // Below full it is eaten once: the sound plays, stamina refills to the maximum and the
            // bar is hidden.
            zesty.OnTriggerEnter(body);
            Assert.Equal("[sound] zestyBarEat on LevelAudio", play.Output.Last());
            Assert.Equal(Player.maxStamina, Player.currentStamina);
            Assert.False(zesty.gameObject.activeSelf);
            Player.currentStamina = 20;
            zesty.OnTriggerEnter(body);
            // A third touch must not refill; the 0.5 tolerance lets stamina vary slightly.
            Assert.Equal(20f, Player.currentStamina, 0.5f);
        }

        [Fact]
        public void BaldiHopsAfterThePlayerAndTheLastLifeSendsTheScoreAndGoesToTheMenu()
        {
            // Two lives mean the first catch leaves one and the second ends the run.
            using var play = AtHub(Progress(6, 2, ",\"gjGuestNotifs\":true"));
            play.Run("call MazetasticHubManager.ContinueMazetasticProgress", "wait 0.5");
            Assert.Contains("LivesLeftText: 2 Lives Left", play.Run("look"));
            Assert.NotEmpty(Maze.mazeBaldi.wanderPoints);
            // Four seconds are enough for Baldi, starting one cell away, to reach the player and
            // slap.
            BaldiInSight();
            string printed = play.Run("wait 4");
            Assert.Contains("[sound] rulerSlap", printed);
            Assert.Contains("[sound] mazeGameOver", printed);
            Assert.True(Maze.caughtByBaldi);
            Assert.DoesNotContain("LivesLeftText", play.Run("look"));
            // The lost life is saved right away, while the game-over screen is still up.
            Assert.Contains("\"mazeLivesLeft\":1", play.SaveFile);

            Assert.Contains("[scene] Mazetastic", play.WaitForScene("Mazetastic"));
            play.Run("wait 0.5");
            Assert.Contains("LivesLeftText: 1 Life Left", play.Run("look"));
            BaldiInSight();
            // On the last life, the mazes completed are submitted as a guest score and progress
            // resets to 0 mazes, 3 lives and no seeds.
            printed = play.Run("wait 4");
            Assert.Contains("\"6 Mazes Completed\" by Guest", printed);
            // The newest guest score on that table must be the 6 completed mazes.
            Assert.Equal(6, Scores.GuestScores(788059).Last().Value);
            Assert.Contains("submitted to the guest leaderboards", printed);
            Assert.Contains("\"totalMazesCompleted\":0", play.SaveFile);
            Assert.Contains("\"mazeLivesLeft\":3", play.SaveFile);
            Assert.Contains("\"playedMazeSeeds\":[]", play.SaveFile);
            Assert.Contains("[scene] Main Menu", play.WaitForScene("Main Menu"));
        }

        [Fact]
        public void AReplayRebuildsThePlayedSeedAtItsLevelAndLeavesProgressAlone()
        {
            // Progress(8, 1) lists played seeds 1 to 8, with one life.
            using var play = AtHub(Progress(8, 1));
            string Replay()
            {
                // Starting from seed 1, two steps up select seed 3, as the check after the first
                // call confirms.
                play.Run("call MazetasticHubManager.IncreaseSelectedSeed", "call MazetasticHubManager.IncreaseSelectedSeed", "call MazetasticHubManager.ReplayMaze", "wait 0.5");
                // The fingerprint is a 0 or 1 for each wall of the first 5×5 cells, then each
                // notebook's position in name order, so equal strings mean the same maze was
                // rebuilt.
                var walls = new System.Text.StringBuilder();
                for (int x = 0; x < 5; x++)
                    for (int z = 0; z < 5; z++)
                        foreach (GameObject wall in Maze.mazeGen.GetMazeCellAt(x, z).walls) walls.Append(wall == null ? '0' : '1');
                foreach (MazetasticNotebook n in Maze.notebooks.OrderBy(n => n.name)) walls.Append(n.transform.position);
                return walls.ToString();
            }
            string first = Replay();
            Assert.Equal(3, Maze.mazeSeed);
            // The maze is level 0 although 8 completed mazes would give level 1, as the table
            // above shows for 6 and 9.
            Assert.Equal(0, Maze.currentMazeLevel);
            string screen = play.Run("look");
            // A replay shows notebooks as collected out of total, with no lives.
            Assert.Contains("NotebooksLeftText: 0/3 Notebooks", screen);
            Assert.DoesNotContain("Lives Left", screen);
            Assert.Contains("PauseInfoText: REPLAYING SEED <color=orange><size=50>3</size></color>", play.Run("press Escape", "look"));
            play.Run("press Y", "wait 0.1");
            Assert.Equal(first, Replay());

            // Being caught costs no life and restarts the replay.
            Maze.LoseALife();
            Assert.Contains("[scene] Mazetastic", play.Run("wait 2.5"));
            play.Run("wait 0.5");
            Assert.Equal(3, Maze.mazeSeed);
            Assert.Contains("\"mazeLivesLeft\":1", play.SaveFile);
            Maze.CollectNotebook();
            Assert.Contains("NotebooksLeftText: 1/3 Notebooks", play.Run("wait 0.1", "look"));
            Maze.CollectNotebook();
            Maze.CollectNotebook();
            // Finishing a replay goes back to the hub, and the totals, lives and seed list must
            // stay as they were.
            Assert.Contains("[scene] MazetasticHub", play.Run("wait 5.5"));
            Assert.Contains("\"totalMazesCompleted\":8", play.SaveFile);
            Assert.Contains("\"mazeLivesLeft\":1", play.SaveFile);
            Assert.Contains("\"playedMazeSeeds\":[1,2,3,4,5,6,7,8]", play.SaveFile);
        }
    }
}
