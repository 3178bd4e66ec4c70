// The mobile HUDs, played as on a phone: joysticks dragged and buttons touched, no calls in the scene.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using RalviNor;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Each test loads its scene with the "Android" platform and then drives the game only through
    /// the HUD. Joysticks are moved with drag commands and buttons with touch commands; the scene's
    /// objects are read only to check results or to look up an answer.
    /// </summary>
    public class MobileHudTests
    {
        /// <summary>
        /// Searched for again on every read, so it always finds the Player of the scene that is
        /// loaded now.
        /// </summary>
        private static Player Player => Object.FindObjectOfType<Player>();

        /// <summary>Holds the joystick at (x, y) for the seconds, then lets go; returns what was printed.</summary>
        private static string Drag(Play play, string stick, float x, float y, float seconds) =>
            play.Run(string.Format(CultureInfo.InvariantCulture, "drag {0} {1} {2}", stick, x, y), "wait " + seconds.ToString(CultureInfo.InvariantCulture), "drag " + stick + " 0 0");

        /// <summary>Turns by the degrees on the turn joystick: held for a second, it turns 2 × 61 frames × its x at the default sensitivity.</summary>
        private static void Turn(Play play, float degrees)
        {
            // Holds the stick one second for each 90 degrees, rounded up. For example, 90 degrees
            // gives 1 second and 180 gives 2 seconds, which keeps the stick's x below 1.
            int seconds = Mathf.CeilToInt(Mathf.Abs(degrees) / 90);
            // Over s seconds the turn is 2 × (60s + 1) frames × x degrees, so x is the degrees
            // divided by that. For 180 degrees, x = 180 / (2 × 121) ≈ 0.744. A negative number of
            // degrees gives a negative x and turns the other way.
            Drag(play, "TurnJoystick", degrees / (2 * (60 * seconds + 1)), 0, seconds);
        }

        [Fact]
        public void InTheSchoolTheHudCollectsANotebookPicksUpAndUsesAnItemPausesAndQuits()
        {
            // Repeats the menu steps of School.Enter, including switching Halloween mode off so
            // that a notebook opens the quiz. The steps are written out here because School.Enter
            // always passes a null platform.
            using var play = Play.FromMenu("School Remastered", null, "Android", "call MainMenu.SetScreenId 4", "wait 4", "call MainMenuSettings.ToggleHalloweenMode",
                "call MainMenu.SetGamemode Story", "call MainMenu.SetPlayer Johnny");
            // The same half second of settling that School.Enter waits before play starts.
            play.Run("wait 0.5");
            Turn(play, 90);
            Assert.Contains("aiming at Notebook1", play.Run("look"));
            play.Run("touch InteractButton", "wait 0.1");
            Assert.Contains("NotebookText: 1/7 Notebooks", play.Run("look"));
            // The quiz needs about five seconds before each problem takes an answer. The solution
            // is read from the live MathGame each time because every problem has its own.
            for (int i = 0; i < 3; i++)
            {
                play.Run("wait 5");
                play.Run("type " + Object.FindObjectOfType<MathGame>().solution);
            }
            // The quiz stays open for a while after the third answer; it has closed after four
            // seconds.
            play.Run("wait 4");
            Assert.Null(Object.FindObjectOfType<MathGame>());

            Turn(play, 180);
            // After the half turn, 0.4 seconds at half stick leaves x between -2.5 and -1.5, where
            // the Alarm Clock is within reach.
            Drag(play, "MoveJoystick", 0, 0.5f, 0.4f);
            Assert.InRange(Player.transform.position.x, -2.5f, -1.5f);
            // The item goes into slot 0. Choosing the empty slot 1 shows Nothing, choosing slot 0
            // brings the clock back, and using it empties the slot.
            Assert.Contains("ItemText: Alarm Clock", play.Run("touch InteractButton", "look"));
            Assert.Contains("ItemText: Nothing", play.Run("touch SlotButton1", "look"));
            Assert.Contains("ItemText: Alarm Clock", play.Run("touch SlotButton0", "look"));
            Assert.Contains("ItemText: Nothing", play.Run("touch UseItemButton", "look"));

            play.Run("touch PauseButton");
            Assert.Equal(0f, Time.timeScale);
            play.Run("touch ResumeButton");
            Assert.Equal(1f, Time.timeScale);
            // The 0.1-second wait lets the menu's scene load be printed before the output is
            // checked.
            Assert.Contains("[scene] Main Menu", play.Run("touch PauseButton", "touch QuitButton", "wait 0.1"));
        }

        [Fact]
        public void InCampingTheHudCarriesALogToItsFire()
        {
            using var play = Play.FromMenu("FieldTrips", null, "Android");
            play.Run("call FieldTripSelector.PlayFieldTrip", "wait 8");
            // v is the first campfire's solution, and the fire's FirewoodNumber must read v at the
            // end. The player walks back half a second per unit of v and turns +90 degrees when v
            // is odd or -90 when it is even. After touching Interact the player turns back and
            // walks forward one second more than before. With v = 0 the walk back is skipped.
            int v = Object.FindObjectOfType<CampingManager>().campfires[0].solution;
            int side = v % 2 == 0 ? -1 : 1;
            if (v > 0) Drag(play, "MoveJoystick", 0, -1, v * 0.5f);
            Turn(play, 90 * side);
            play.Run("touch InteractButton");
            Turn(play, -90 * side);
            Drag(play, "MoveJoystick", 0, 1, v * 0.5f + 1);
            Assert.Contains("FirewoodNumber: " + v, play.Run("look"));
            Assert.Contains("[sound] fireFed", play.Run("touch InteractButton"));
        }

        [Fact]
        public void InAMazeTheJoysticksWalkToANotebook()
        {
            using var play = Play.FromMenu("MazetasticHub", null, "Android");
            // Reseeds just before the maze progress starts, so whatever that call draws from
            // Random repeats on every run, whatever the menu drew before.
            Random.InitState(1);
            play.Run("call MazetasticHubManager.StartNewMazetasticProgress", "wait 1.5");
            var maze = Object.FindObjectOfType<MazetasticManager>();
            Vector3 notebook = maze.notebooks.OrderBy(n => n.playerDistance).First().transform.position;

            // The carved path from the start cell, then a quarter turn and a cell's walk at a time.
            (int x, int z) Cell(Vector3 p) => (Mathf.RoundToInt(p.x / 10), Mathf.RoundToInt(p.z / 10));
            (int x, int z)[] steps = { (0, 1), (1, 0), (0, -1), (-1, 0) };
            // Breadth-first search over the maze cells, which are 10 units apart (Cell rounds
            // position / 10). from maps each reached cell to the cell it was reached from, and the
            // start cell maps to itself so it counts as visited. steps lists +z, +x, -z, -x in the
            // same order as a cell's walls, so side × 90 is the heading for that move.
            var from = new Dictionary<(int x, int z), (int x, int z)> { [(0, 0)] = (0, 0) };
            var queue = new Queue<(int x, int z)>(new[] { (0, 0) });
            while (queue.Count > 0)
            {
                var c = queue.Dequeue();
                for (int side = 0; side < 4; side++)
                {
                    var n = (c.x + steps[side].x, c.z + steps[side].z);
                    // A missing wall on that side is an opening. A cell already in from is
                    // skipped, so each cell is enqueued only once.
                    if (maze.mazeGen.GetMazeCellAt(c.x, c.z).walls[side] == null && !from.ContainsKey(n)) { from[n] = c; queue.Enqueue(n); }
                }
            }
            var path = new List<int>();
            // Follows from back from the notebook's cell to the start, inserting at the front so
            // the path runs start to notebook. Each entry is the side of the step into that cell.
            // An unreached cell throws on the lookup in from.
            for (var c = Cell(notebook); c != (0, 0); c = from[c]) path.Insert(0, System.Array.IndexOf(steps, (c.x - from[c].x, c.z - from[c].z)));
            foreach (int side in path)
            {
                // Brings the needed turn into the range -180 to 180. Facing 0 with side 3 (heading
                // 270): (270 - 0 + 540) % 360 - 180 = -90, a quarter turn left. The +540 keeps the
                // left side of % positive for any yaw from 0 to 360.
                float turn = (side * 90 - Player.transform.eulerAngles.y + 540) % 360 - 180;
                if (Mathf.Abs(turn) > 1) Turn(play, turn);
                // One second at full stick covers one 10-unit cell, the same 10 units per second
                // that walking covers in the school tests.
                Drag(play, "MoveJoystick", 0, 1, 1);
            }
            Assert.Contains("NotebooksLeftText: 2 Notebooks Left", play.Run("wait 0.1", "look"));
        }

        [Fact]
        public void InTheDiscussionAreaTheHudWalksChatsLeavesTheSeatAndQuits()
        {
            using var play = Play.FromMenu("Discussion Area Lobby", null, "Android");
            // The typed text is what SetUsername takes, so it comes back in the chat as "Bob
            // says".
            play.Run("type Bob", "call DiscussAreaLobby.SetUsername", "call DiscussAreaLobby.JoinDiscussionArea");
            play.WaitForScene("Discussion Area");
            Transform player = GameObject.FindWithTag("Player").transform;
            Drag(play, "MoveJoystick", 0, 1, 3);
            // Three seconds of forward walking stop at z = 20. Touching LeaveSeatButton there
            // moves the player to z = 14.
            Assert.Equal(20f, player.position.z);
            play.Run("touch LeaveSeatButton");
            Assert.Equal(14f, player.position.z);

            play.Run("touch ToggleChatButton", "type hello");
            Assert.Contains("Bob says:</color> hello", play.Run("look"));
            play.Run("touch ToggleChatButton");
            Assert.Contains("[scene] Main Menu", play.Run("touch QuitButton", "wait 0.1"));
        }

        [Fact]
        public void InTheBossFightTheShootButtonFires()
        {
            using var play = Play.FromMenu("Spinner Boss", null, "Android");
            // Sixteen seconds pass before the shoot button's soda shot is heard.
            play.Run("wait 16");
            Assert.Contains("[sound] bsodaShot", play.Run("touch ShootButton", "wait 0.1"));
        }
    }
}
