/*
 * Walks the player through the schools' finales and the separate ending scenes. The tests check
 * which scene loads next, the screens' text, saved achievements and the timed return to the menu.
 * AtScene enters a scene through the menu with a chosen game mode and player, and Gc and Player
 * look up the live GameController and Player on each read. CollectAllNotebooks uses Strafe and
 * Seconds, which turn distances into hold times at a tenth of a second per unit. With them it
 * walks a route past the hall notebooks and every maths machine.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class EndingTests
    {
        /// <summary>Into a school through the menu; in a new save Halloween mode is on, so notebooks open no quiz.</summary>
        private static Play AtScene(string scene, string mode = "Story", string player = "Johnny", params string[] menuCalls) =>
            Play.FromMenu(scene, null, null, menuCalls.Select(call => "call " + call).Append("call MainMenu.SetGamemode \"" + mode + "\"").Append("call MainMenu.SetPlayer \"" + player + "\"").ToArray());

        private static GameController Gc => Object.FindObjectOfType<GameController>();
        private static Player Player => Object.FindObjectOfType<Player>();
        /// <summary>
        /// Units are divided by ten and formatted in invariant culture so the command always uses a
        /// dot: 30 gives "3" and 25 gives "2.5".
        /// </summary>
        private static string Seconds(float units) => (units / 10f).ToString(CultureInfo.InvariantCulture);

        /// <summary>Strafes from z to z: facing east A walks north, facing west D does.</summary>
        private static void Strafe(Play play, float from, float to, bool facingEast)
        {
            // Example: facing west from 120 to 150, north is true and facingEast is false, so D is
            // held for Seconds(30) = 3 seconds, followed by a 0.1 s wait.
            bool north = to > from;
            play.Run("hold " + (north == facingEast ? "A " : "D ") + Seconds(Mathf.Abs(to - from)), "wait 0.1");
        }

        /// <summary>
        /// The five notebooks in the hall, then each maths machine's right balloon (west) and the
        /// notebook it frees (east); ends facing north at z = 240.
        /// </summary>
        private static void CollectAllNotebooks(Play play)
        {
            // The first hall notebook is clicked from the start after turning east. The loop then
            // runs for z = 30, 60, 90 and 120, walking 30 units north with A each time, so five
            // notebooks are clicked in all.
            play.Run("turn 45", "wait 0.1", "click");
            for (int z = 30; z <= 120; z += 30) play.Run("hold A 3", "wait 0.1", "click");
            float at = 120;
            foreach (MathMachine machine in Gc.mathMachines)
            {
                // Positions are read from the machines themselves, with mmBalloons indexed by the
                // machine's solution, so the route follows wherever the right balloon and the
                // freed notebook are placed.
                float balloon = machine.mmBalloons[machine.solution].transform.position.z, notebook = machine.associatedNotebook.transform.position.z;
                play.Run("turn -90");
                Strafe(play, at, balloon, false);
                play.Run("click", "turn 90");
                Strafe(play, balloon, notebook, true);
                play.Run("click", "wait 0.5");
                // at tracks the current z, so each strafe starts where the last one ended.
                at = notebook;
            }
            // A covers what remains up to z = 240; for example, 40 units take 4 seconds. Turning
            // -45 then leaves the player facing north.
            play.Run("hold A " + Seconds(240 - at), "turn -45", "wait 0.1");
        }

        [Fact]
        public void SevenNotebooksOpenTheElevatorsAndTheExitLoadsTheNormalEndingInFreeRun()
        {
            using var play = AtScene("School Remastered", "Free Run");
            CollectAllNotebooks(play);
            Assert.Contains("NotebookText: <color=#FFA400>7/7", play.Run("look"));
            Assert.True(Gc.finaleMode);
            // A short walk reaches an elevator, which elevatorsReached counts once; stepping back
            // and walking on to the exit loads Ending.
            play.Run("turn 45", "hold W 0.6");
            Assert.Equal(1, Gc.elevatorsReached);
            string printed = play.Run("hold S 0.6", "turn -45", "hold W 1.5");
            Assert.Contains("[scene] Ending", printed);
            Assert.Contains("NormalEndingScreen: You escaped the school!", play.Run("wait 0.5", "look"));
            // The achievement is checked in the saved file, not on screen.
            Assert.Contains("\"achStartingOut\":true", play.SaveFile);
            Assert.Contains("[scene] Main Menu", play.Run("wait 11"));
        }

        [Fact]
        public void TheTrueEndingAwardsItsAchievementWarpsTheTutorThenTheShadowChasesToTheDoorAndExit()
        {
            using var play = AtScene("Ending", "Limited Time");
            // In Limited Time the achievement is already saved when the Ending scene loads, before
            // any movement.
            Assert.Contains("\"achFasterThanTime\":true", play.SaveFile);
            var ending = Object.FindObjectOfType<Ending>();
            play.Run("wait 4");
            // After four seconds the tutor is at this fixed spot. The following walk then leaves
            // the player at z = 205 with the shadow active, the brick wall gone and the slider at
            // -45.
            Assert.Equal(new Vector3(-5, 6.52f, 215), ending.baldiTransform.position);
            play.Run("hold W 5.5", "wait 4.5");
            Assert.Equal(205f, Player.transform.position.z, 0);
            Assert.True(ending.shadowBaldi.activeSelf);
            Assert.False(ending.brickWall.activeSelf);
            Assert.Equal(-45f, ending.elevatorDistSlider.value, 0);
            // Through the door, which shuts behind the player; the shadow opens it on reaching it.
            Assert.Contains("doorClose", play.Run("hold W 5", "click", "hold W 3.5"));
            // The shadow's arrival is awaited through its doorOpen sound, allowing up to 40,
            // rather than through a fixed wait.
            Assert.Contains("[sound] doorOpen", play.WaitFor("doorOpen", 40));
            play.Run("hold W 1.5");
            Assert.Contains("TrueEndingScreen: You escaped the darkness!", play.Run("look"));
            Assert.Contains("[scene] Main Menu", play.Run("wait 16"));
        }

        [Fact]
        public void ThePlayerAsTheHackerGetsTheBadEnding()
        {
            using var play = AtScene("School Remastered", "Story", "Talviria");
            // ActivateFinaleMode skips the notebook collection, and 26 seconds of walking north
            // reach the exit.
            play.Run("call GameController.ActivateFinaleMode", "hold W 26");
            Assert.Contains("BadEndingScreen: The hacker got out", play.Run("wait 0.5", "look"));
        }

        [Theory]
        [InlineData("School Classic", "Johnny", "Win")]
        [InlineData("School Classic", "Talviria", "Ending")]
        [InlineData("School Classic Party", "Johnny", "School Remastered Party")]
        [InlineData("School Remastered Party", "Johnny", "CakeEnding")]
        public void TheExitChoosesTheNextScene(string school, string player, string next)
        {
            // Each row pairs a school and a player with the scene the exit loads. In School
            // Classic, Talviria leads to Ending instead of Win, and each Party school leads on to
            // the next scene.
            using var play = AtScene(school, "Story", player);
            Assert.Contains("[scene] " + next, play.Run("call GameController.ActivateFinaleMode", "hold W 26"));
        }

        [Fact]
        public void TheClassicWinReturnsToTheMenuAfterItsJingle()
        {
            // Classic mode is toggled in the menu before the mode and player are set, following
            // AtScene's order.
            using var play = AtScene("School Classic", "Story", "Johnny", "MainMenu.ToggleClassicMode true");
            string printed = play.Run("call GameController.ActivateFinaleMode", "hold W 26", "wait 0.5");
            Assert.Contains("WinScreen: You win!", play.Run("look"));
            // The printed text of both runs is joined, so the menu load is found whether it comes
            // during the first half second or the following six.
            Assert.Contains("[scene] Main Menu", printed + play.Run("wait 6"));
        }

        [Fact]
        public void CafeteriaCakesGiveStaminaBiteByBite()
        {
            using var play = AtScene("School Remastered");
            // The cakes are activated by a direct call so they are present at once.
            Gc.ActivateCafeteriaCakes();
            play.Run("hold W 2.5", "turn -45", "hold W 2.1", "wait 0.1");
            Assert.Contains("aiming at MiniCake", play.Run("look"));
            // Four clicks on the aimed cake must bring stamina to 200 and leave three non-null
            // entries in cafeteriaCakes.
            foreach (int bite in Enumerable.Range(0, 4)) play.Run("click");
            Assert.Equal(200f, Player.currentStamina);
            Assert.Equal(3, Gc.cafeteriaCakes.Count(c => c != null));
        }

        [Fact]
        public void TheCakeEndingRunsFromTheCandlesToTheFloorDoorAndTheMenu()
        {
            using var play = AtScene("CakeEnding");
            // After five seconds, 1.8 s of walking reaches the candles and plays playerBlow; the
            // candles' text then no longer shows.
            Assert.Contains("[sound] playerBlow", play.Run("wait 5", "hold W 1.8"));
            Assert.DoesNotContain("Candles lit", play.Run("look"));
            // After 34 more seconds floorErrDoor is active, and walking into it shows the teaser
            // before the timed return to the menu.
            play.Run("wait 34");
            Assert.True(Object.FindObjectOfType<CakeEndingManager>().floorErrDoor.activeSelf);
            play.Run("hold W 1.2");
            Assert.Contains("TeaserImage: To be continued...", play.Run("look"));
            Assert.Contains("[scene] Main Menu", play.Run("wait 6"));
        }

        [Fact]
        public void AllEasterEggsOpenTheHiddenEndingWhichDancesGlitchesAndQuits()
        {
            using var play = AtScene("School Remastered");
            // The route is a fixed sequence of holds and turns, and only the final hold is checked
            // to load EasterEggEnd.
            play.Run("hold W 0.5", "turn -45", "hold W 3", "turn 45", "hold W 10", "hold W 5", "hold W 5");
            Assert.Contains("[scene] EasterEggEnd", play.Run("hold W 5"));
            play.Run("wait 0.5");
            Assert.True(Player.teleporting);
            // Up to 60 is allowed for the dance4 sound, and the 48 and 3 second waits below are
            // counted from that point.
            play.WaitFor("[sound] dance4", 60);
            // The 45 s song slows to 0.75 at the glitch (30 s in), so its last 15 s last 20.
            Assert.DoesNotContain("[quit]", play.Run("wait 48"));
            Assert.True(Object.FindObjectOfType<EasterEggEnding>().glitchOut);
            Assert.Contains("[quit]", play.Run("wait 3"));
        }
    }
}
