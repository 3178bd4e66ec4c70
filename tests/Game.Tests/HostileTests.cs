/*
 * Runs the school scene through a scripted `Play` session to check how the hostile characters
 * behave and how each game-over path ends. Each test enters through `AtSchool` and mixes
 * `Play.Run` commands (turn, click, wait, type, hold, press) with direct writes to `Gc` and its
 * characters. It then asserts on the printed log lines, on object state and on `play.SaveFile`.
 * The `Play` is disposed by `using` when each test ends.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.School;

namespace Game.Tests
{
    public class HostileTests
    {
        /// <summary>
        /// The defaults give a Story-mode run; tests pass another mode or player name to reach
        /// behaviour that depends on them.
        /// </summary>
        private static Play AtSchool(string mode = "Story", string player = "Johnny") => School.Enter(mode, false, player);
        /// <summary>
        /// Looked up again on every access, so it finds the player object of whatever scene is
        /// loaded at that moment.
        /// </summary>
        private static Player Player => Object.FindObjectOfType<Player>();


        /// <summary>Leaves Baldi alone with the player: the other characters go.</summary>
        private static void OnlyBaldi()
        {
            // `Skip(1)` leaves `characters[0]` active, which the tests treat as Baldi;
            // deactivating the rest keeps other characters from moving the player or Baldi during
            // the test.
            foreach (GameObject character in Gc.characters.Skip(1)) character.SetActive(false);
        }

        /// <summary>Opens the first notebook's quiz and answers its first problem wrongly.</summary>
        private static void WrongAnswer(Play play) => play.Run("turn 45", "click", "wait 5", "type 1000", "wait 5", "type 1000", "wait 5", "type 1000", "wait 4");

        /// <summary>
        /// Walks a wrong quiz answer through to the menu: Baldi appears, catches the player, the
        /// Game Over scene plays its sounds and caption, and the Main Menu follows without further
        /// input.
        /// </summary>
        [Fact]
        public void AWrongAnswerSendsBaldiWhoCatchesThePlayerThenGameOverAndTheMenu()
        {
            using var play = AtSchool();
            WrongAnswer(play);
            // The wrong answer must have switched from the tutor object to the active
            // `characters[0]`.
            Assert.True(Gc.characters[0].activeSelf);
            Assert.False(Gc.tutorBaldi.activeSelf);
            OnlyBaldi();
            // Placing Baldi a short distance from the player lets the catch happen within
            // `WaitForScene`.
            Gc.baldi.transform.position = new Vector3(0, 4, -20);
            string printed = play.WaitForScene("Game Over");
            Assert.Contains("[scene] Game Over", printed);
            Assert.Contains("[sound] rulerSlap", printed);
            Assert.Contains("[sound] gameOverJingle", printed);
            // The caption on the Game Over screen carries a colour tag.
            Assert.Contains("Caption: <color=", play.Run("look"));
            Assert.Contains("[scene] Main Menu", play.WaitForScene("Main Menu"));
        }

        [Fact]
        public void ACharacterInADoorwayOpensTheDoor()
        {
            using var play = AtSchool();
            Gc.ActivateSpoopMode();
            OnlyBaldi();
            // One short wait lets the deactivations and spoop mode take effect before Baldi is
            // moved.
            play.Run("wait 0.1");
            // This spot is the classroom doorway, so the next frame should open that door and
            // disable its barrier.
            Gc.baldi.transform.position = new Vector3(8, 4, 140);
            Assert.Contains("[sound] doorOpen", play.Run("wait 0.1"));
            Assert.False(GameObject.Find("ClassroomDoor").GetComponent<Door>().doorBarrier.enabled);
        }

        [Fact]
        public void AngerShortensBaldisWaitDownToItsFloor()
        {
            using var play = AtSchool();
            Gc.ActivateSpoopMode();
            play.Run("wait 0.1");
            // Before any anger, Baldi's wait starts at 3.
            Assert.Equal(3f, Gc.baldi.baldiWait, 3);
            Gc.GetAngry(0.55f);
            // Worked value: 3 × 0.5 / 1.05 ≈ 1.429, checked to three decimals.
            Assert.Equal(3f * 0.5f / 1.05f, Gc.baldi.baldiWait, 3);
            Gc.GetAngry(-5f);
            // Starting from 0.55 and adding -5 leaves anger at 0.5, not below it.
            Assert.Equal(0.5f, Gc.baldi.anger);
            Gc.GetAngry(10f);
            // A large anger drives the wait down to its floor of 0.5.
            Assert.Equal(0.5f, Gc.baldi.baldiWait);
        }

        [Fact]
        public void BaldiGoesToWhatHeHearsUnlessTheTapeDeafensHim()
        {
            using var play = AtSchool();
            Gc.ActivateSpoopMode();
            OnlyBaldi();
            // These moves place the player and aim them so that the later click makes a sound
            // Baldi can hear.
            play.Run("wait 0.1", "hold W 14", "turn 45", "wait 0.1");
            Gc.baldi.transform.position = new Vector3(60, 4, 60);
            // A wall between them, so that Baldi cannot see the player and goes by what he hears.
            var wall = new GameObject("Wall").AddComponent<BoxCollider>();
            wall.transform.position = new Vector3(30, 4, 100);
            wall.size = new Vector3(2, 10, 200);
            // With sight blocked, Baldi's destination can only come from the click he heard.
            play.Run("click", "wait 0.1");
            Assert.Equal(new Vector3(8, 5, 140), Gc.baldi.agent.destination);
            Gc.CollectItem(1);
            // Using item 1 and waiting 16 seconds should leave the heard priority at 8.
            play.Run("click 1", "wait 16");
            Assert.Equal(8f, Gc.baldi.heardPriority);
            Gc.baldi.ActivateAntiHearing(30);
            // Clearing the priority means only the anti-hearing can stop Baldi from taking the
            // next sound.
            Gc.baldi.heardPriority = 0;
            play.Run("wait 4", "click", "wait 0.1");
            Assert.NotEqual(new Vector3(8, 5, 140), Gc.baldi.agent.destination);
        }

        [Fact]
        public void TheAppleStopsBaldiForTwentySeconds()
        {
            using var play = AtSchool();
            Gc.ActivateSpoopMode();
            play.Run("wait 0.1");
            Gc.baldi.transform.position = new Vector3(0, 4, -12);
            Gc.CollectItem(13);
            // The flag is set directly, so the item use below reaches Baldi's apple handling.
            Gc.baldi.playerHasApple = true;
            Assert.Contains("[sound] eatingApple", play.Run("click 1"));
            Vector3 at = Gc.baldi.transform.position;
            // Nineteen seconds in, Baldi must still be in place and the apple flag cleared; five
            // more seconds (24 in all) must see him moving again.
            play.Run("wait 19");
            Assert.Equal(at, Gc.baldi.transform.position);
            Assert.False(Gc.baldi.playerHasApple);
            play.Run("wait 5");
            Assert.NotEqual(at, Gc.baldi.transform.position);
        }

        [Fact]
        public void LimitedTimeEndsTheGameWhenTheTimerRunsOut()
        {
            using var play = AtSchool("Limited Time");
            // Two seconds left and a three-second wait make sure the timer runs out within the
            // run.
            Gc.timeLeft = 2;
            string printed = play.Run("wait 3");
            Assert.True(Player.gameOver);
            Assert.Equal(0f, Gc.timerBar.value);
            Assert.True(Gc.characters[0].activeSelf);
            // The scene change may already have printed during `wait 3`, so that output is
            // searched together with what `WaitForScene` prints.
            Assert.Contains("[scene] Game Over", printed + play.WaitForScene("Game Over"));
        }

        [Fact]
        public void EndlessNotebooksComeBackAndTheBestIsSavedAndShown()
        {
            using var play = AtSchool("Endless");
            play.Run("turn 45", "click", "wait 0.1");
            Notebook first = Object.FindObjectsOfType<Notebook>().First(n => n.name == "Notebook1");
            // A collected notebook is moved down to y = -15.
            Assert.Equal(-15f, first.transform.position.y);
            Object.Destroy(Object.FindObjectOfType<MathGame>().gameObject);
            // The quiz is removed without being answered, so the player can walk again.
            Gc.DeactivateMathGame();
            play.Run("turn -45", "hold W 6", "wait 91");
            // After the 91-second wait the notebook is back at y = 5 and can be collected again.
            Assert.Equal(5f, first.transform.position.y);
            Player.gameOver = true;
            string printed = play.WaitForScene("Game Over");
            // One notebook is the best score; it reaches the score line, the save file and the
            // best-score text on the next screen.
            Assert.Contains("guest score 1 \"1 Notebooks (Johnny) (LinuxPlayer)\"", printed);
            Assert.Contains("\"endlessNotebooks\":1", play.SaveFile);
            Assert.Contains("EndlessBest: Endless Mode Best: <color=green>1 Notebooks</color>", play.Run("wait 0.1", "look"));
        }

        [Fact]
        public void AfterBaldisErrorTheGameRestartsAtTheWarning()
        {
            using var play = AtSchool();
            // This answer sequence sets Baldi's error flag; after it, game over leads to the
            // Warning scene rather than the menu.
            play.Run("turn 45", "click", "wait 5", "type 1000", "wait 5", "type 99");
            Assert.True(Gc.baldi.errorOccurred);
            Player.gameOver = true;
            Assert.Contains("[scene] Warning", play.WaitForScene("Warning"));
        }

        [Fact]
        public void PlayingAsTheHackerIsSavedAndShown()
        {
            // This player name alone sets the on-screen text and the saved flag checked below.
            using var play = AtSchool("Story", "Talviria");
            Assert.Contains("HackerText: Playing as the hacker", play.Run("look"));
            Assert.Contains("\"playingAsHacker\":true", play.SaveFile);
        }

        [Fact]
        public void PlaytimesJumpRopeHoldsThePlayerAndScissorsMakeHerSad()
        {
            using var play = AtSchool();
            Gc.ActivateSpoopMode();
            play.Run("wait 0.1");
            // Moving Playtime onto the player starts the jump rope on the next frame.
            Gc.playtime.transform.position = Player.transform.position;
            play.Run("wait 0.1");
            Assert.Contains("JumpCount: 0/5", play.Run("look"));
            play.Run("hold W 1");
            // While the rope holds, one second of walking forward leaves z at 0 (to one decimal
            // place).
            Assert.Equal(0f, Player.transform.position.z, 1);
            // Five Space presses match the 0/5 count shown and end the rope.
            foreach (int i in Enumerable.Range(0, 5)) play.Run("press Space");
            Assert.False(Player.jumpRope);
            for (int sad = 1; sad <= 3; sad++)
            {
                // Clearing the cooldown and moving her away and back gives a fresh contact that
                // starts the rope again.
                Gc.playtime.coolDown = 0;
                Gc.playtime.transform.position = new Vector3(0, 4, -30);
                play.Run("wait 0.1");
                Gc.playtime.transform.position = Player.transform.position;
                play.Run("wait 0.1");
                Assert.True(Player.jumpRope);
                // Each round, using item 7 ends the rope early; after three rounds `timesSad` is 3
                // and the achievement is saved.
                Gc.CollectItem(7);
                play.Run("click 1");
                Assert.False(Player.jumpRope);
            }
            Assert.Equal(3, Gc.playtime.timesSad);
            Assert.Contains("\"achPlaytimeScissorsSad\":true", play.SaveFile);
        }

        [Fact]
        public void FirstPrizePushesThePlayerUnlessBootsAreWornAndGoesCrazyWhenCut()
        {
            using var play = AtSchool();
            Gc.ActivateSpoopMode();
            play.Run("wait 0.1");
            // One unit behind the player, facing +z with the identity rotation, so the push moves
            // the player forward past z = 2.
            Gc.firstPrize.transform.position = Player.transform.position + new Vector3(0, 0, -1);
            Gc.firstPrize.transform.rotation = Quaternion.identity;
            play.Run("wait 0.5");
            Assert.True(Player.transform.position.z > 2);
            Gc.CollectItem(12);
            // After item 12 is used, the same push must leave the player exactly where they stand.
            play.Run("click 1", "wait 0.1");
            Vector3 at = Player.transform.position;
            Gc.firstPrize.transform.position = at + new Vector3(0, 0, -1);
            play.Run("wait 0.5");
            Assert.Equal(at, Player.transform.position);
            Gc.firstPrize.transform.position = at + new Vector3(5, 0, 0);
            Gc.CollectItem(7);
            // After item 7 is used on First Prize, `item[0]` is back to 0 and he stays put for a
            // full second.
            play.Run("turn 45", "wait 0.1", "click 1");
            Assert.Equal(0, Gc.item[0]);
            Vector3 cut = Gc.firstPrize.transform.position;
            play.Run("wait 1");
            Assert.Equal(cut, Gc.firstPrize.transform.position);
        }

        [Fact]
        public void FirstPrizesPushSparesAPlayerWhoCannotMoveAndEndsAtAWall()
        {
            using var play = AtSchool();
            Gc.ActivateSpoopMode();
            play.Run("wait 0.1");
            // Only `characters[4]`, which this test pushes with, stays active.
            foreach (GameObject character in Gc.characters.Where(c => c != Gc.characters[4])) character.SetActive(false);
            Player.jumpRope = true;
            Gc.firstPrize.transform.position = Player.transform.position + new Vector3(0, 0, 1);
            // Turned 180° from one unit ahead, he faces the player and pushes toward -z.
            Gc.firstPrize.transform.rotation = Quaternion.Euler(0, 180, 0);
            play.Run("wait 1");
            // A player held by the rope is not moved at all.
            Assert.Equal(0f, Player.transform.position.z);
            Player.jumpRope = false;
            play.Run("wait 4");
            // Once released, the push ends at z = -49 (to one decimal place), where a wall stops
            // the player.
            Assert.Equal(-49f, Player.transform.position.z, 1);
        }

        [Fact]
        public void TheFirstElevatorTurnsEveryLitLampRed()
        {
            using var play = AtSchool();
            Gc.dayNightMode = "Night";
            // Each lamp is checked after night is set, so it takes its night state before the
            // elevator is reached.
            foreach (CeilingLamp lamp in Gc.ceilingLamps) lamp.CheckLamp();
            Gc.ElevatorReached();
            Assert.All(Gc.ceilingLamps, lamp => Assert.Equal(Color.red, lamp.lampLight.color));
        }
    }
}
