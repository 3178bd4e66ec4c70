/*
 * Plays the school as from the keyboard, mouse and pad, reaching it through School.Enter with
 * Johnny. Tests mix typed commands with direct GameController calls, which hand out items, move
 * characters or set timers. They then check the printed output, the look text, objects in the
 * scene and the save file. Distances follow from walking 10 units per second from z = 0, and the
 * turn command's 45 gives a heading of 90.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.School;

namespace Game.Tests
{
    public class SchoolTests
    {
        /// <summary>
        /// Halloween mode stays off by default, so notebooks open the quiz.
        /// </summary>
        private static Play AtSchool(string mode = "Story", bool halloween = false, params string[] menuCalls) => School.Enter(mode, halloween, "Johnny", menuCalls);
        private static Player Player => Object.FindObjectOfType<Player>();


        /// <summary>Walks north to z facing north, then turns to the east (1) or west (-1) side.</summary>
        private static void StandAt(Play play, float z, int side)
        {
            // Walking covers 10 units per second, so z = 130 takes 13 seconds of W. A turn of 45 ×
            // side faces 90 degrees east or west.
            play.Run("hold W " + (z / 10f).ToString(System.Globalization.CultureInfo.InvariantCulture), "wait 0.1", "turn " + 45 * side, "wait 0.1");
        }

        [Fact]
        public void WallsCloseTheSiteAndTheOfficeWhoseDoorIsTheWayIn()
        {
            using var play = AtSchool();
            // A turn of 90 is a half turn to the south. Six seconds would cover 60 units, but the
            // wall stops the player at z = -49. Heading back north for 17.4 seconds and then east,
            // the office wall holds x at 7. After stepping aside and clicking the door, one second
            // of W carries the player past x = 12.
            play.Run("turn 90", "hold W 6");
            Assert.Equal(-49f, Player.transform.position.z, 1);
            play.Run("turn 90", "hold W 17.4", "turn 45", "hold W 2");
            Assert.Equal(7f, Player.transform.position.x, 1);
            play.Run("hold A 0.5", "click", "hold W 1");
            Assert.True(Player.transform.position.x > 12);
        }

        [Fact]
        public void LookShowsTheSlidersAndTheCharactersInSight()
        {
            using var play = AtSchool();
            // Called directly so that Baldi is active for look to list him.
            Gc.ActivateSpoopMode();
            play.Run("wait 0.1");
            Gc.baldi.transform.position = Player.transform.position + new Vector3(0, 0, 20);
            string screen = play.Run("look");
            Assert.Contains("StaminaBar: slider at 100 of 100", screen);
            // look lists a character with its distance to one decimal place, here 20 units
            // straight ahead.
            Assert.Contains("Baldi: character, 20.0 away", screen);
            play.Run("turn 90", "wait 0.1");
            Gc.baldi.transform.position = Player.transform.position + new Vector3(0, 0, -60);
            Assert.DoesNotContain("Baldi: character", play.Run("look"));
        }

        [Fact]
        public void TheSessionIsSetUpFromTheSave()
        {
            // Halloween mode is kept on and the minimap toggled on. Day-night mode is toggled
            // twice, which leaves it as the save had it.
            using var play = AtSchool("Limited Time", true, "MainMenuSettings.ToggleMinimap", "MainMenuSettings.ToggleDayNightMode", "MainMenuSettings.ToggleDayNightMode");
            play.Run("wait 3");
            string screen = play.Run("look");
            Assert.InRange(Gc.timeLeft, 115f, 117f);
            // The timer text is timeLeft rounded, so 116.4 shows 116.
            Assert.Contains("TimerText: " + Mathf.RoundToInt(Gc.timeLeft), screen);
            Assert.Contains("MinimapDisplay: Minimap", screen);
            Assert.Contains("Jack-O-Lanterns", screen);
            Assert.Contains("HalloweenDecor", screen);
            Assert.Equal(Color.white, Player.playerReticle.color);
            Assert.Equal("Limited Time", Gc.mode);
        }

        [Theory]
        [InlineData("Endless", "NotebookText: 0 Notebooks")]
        [InlineData("Student Race", "RaceRival")]
        [InlineData("Story", "GenuineModeFrame0")]
        public void ModesAndOptionsChangeTheStart(string mode, string shown)
        {
            // Story also turns on genuine mode, and the other modes set a show delay of 0. Every
            // case turns on 2D Baldi. shown is either text in look or the name of an object that
            // must be active.
            using var play = AtSchool(mode, false, mode == "Story" ? "MainMenu.SetGenuineMode true" : "MainMenu.SetShowDelay 0", "MainMenuSettings.Toggle2DBaldi");
            string printed = play.Run("wait 3");
            Assert.True(play.Run("look").Contains(shown) || Active(shown));
            Assert.True(Gc.in2dMode);
            Assert.True(GameObject.Find("Notebook1/nb2dSprite") != null);
            if (mode == "Endless") Assert.True(Gc.baldi.endless);
            if (mode == "Student Race") Assert.Contains("[sound] raceMusic", printed);
            if (mode == "Story")
            {
                // With genuine mode the selection starts at slot 2 with slot 0 hidden, and Alpha1
                // does not move it.
                Assert.Equal(2, Gc.itemSelected);
                Assert.False(Active("ItemSlot0"));
                play.Run("press Alpha1");
                Assert.Equal(2, Gc.itemSelected);
            }
        }

        [Fact]
        public void WalkingRunningAndTurningFollowTheSavedKeysAndStamina()
        {
            // Forward is rebound to I, so holding W leaves z at 0.
            using var play = AtSchool("Story", false, "MainMenuKeybinds.SetForwardKey I");
            play.Run("hold W 1");
            Assert.Equal(0f, Player.transform.position.z, 1);
            play.Run("hold I 1");
            Assert.Equal(10f, Player.transform.position.z, 0);
            // Running covers 80 units in 5 seconds. The next 6 seconds add another 90 while
            // stamina drops below zero, and 3 seconds of rest bring it back above 20.
            play.Run("hold LeftShift+I 5");
            Assert.Equal(90f, Player.transform.position.z, 0);
            play.Run("hold LeftShift+I 6");
            Assert.True(Player.currentStamina < 0);
            Assert.Equal(180f, Player.transform.position.z, 0);
            play.Run("wait 3");
            Assert.True(Player.currentStamina > 20);
            play.Run("turn 45");
            Assert.Contains("heading 90", play.Run("look"));
        }

        /// <summary>Answers the quiz's current problem when it is ready: by typing, or on the number pad.</summary>
        private static void Answer(Play play, bool right, bool pad = false)
        {
            // The five-second wait lets the problem become ready. A wrong answer is the solution
            // plus one.
            play.Run("wait 5");
            var quiz = Object.FindObjectOfType<MathGame>();
            string answer = right ? quiz.solution.ToString() : (quiz.solution + 1).ToString();
            if (!pad) { play.Run("type " + answer); return; }
            // Each character is sent as its own pad key, with a minus sign as key 11. The answer
            // is graded only on SubmitAnswer.
            foreach (char digit in answer) play.Run(digit == '-' ? "call NumberPad.InsertNumber 11" : "call NumberPad.InsertNumber " + digit);
            play.Run("call NumberPad.SubmitAnswer");
        }

        [Fact]
        public void ANotebookOpensTheQuizWithTimeFrozenAndClosesAfterThreeAnswers()
        {
            using var play = AtSchool();
            // Aimed at notebook 2 from beside notebook 1, a click collects neither.
            Assert.Contains("aiming at Notebook2", play.Run("turn 7.5", "wait 0.1", "look"));
            play.Run("click", "wait 0.1");
            Assert.Contains("NotebookText: 0/7 Notebooks", play.Run("look"));
            Assert.Null(Object.FindObjectOfType<MathGame>());
            // Added to the 7.5 already turned this makes 45, a heading of 90 that aims at
            // Notebook1. The open quiz stops time.
            play.Run("turn 37.5", "click", "wait 0.1");
            Assert.Contains("NotebookText: 1/7 Notebooks", play.Run("look"));
            Assert.Equal(0f, Time.timeScale);
            Answer(play, true);
            Assert.Equal(Color.green, Object.FindObjectOfType<MathGame>().results[0].color);
            Answer(play, true, pad: true);
            Assert.Equal(Color.green, Object.FindObjectOfType<MathGame>().results[1].color);
            Assert.Contains("Math Problem #3", play.Run("wait 5", "look"));
            Answer(play, true);
            // The third answer leaves the quiz on screen. It closes only after the four-second
            // wait.
            Assert.Contains("ProblemTitle:", play.Run("look"));
            string printed = play.Run("wait 4");
            Assert.Null(Object.FindObjectOfType<MathGame>());
            Assert.Equal(1f, Time.timeScale);
            // All three answers were right, so spoop mode stays off; a wrong one turns it on.
            Assert.False(Gc.spoopMode);
            Assert.Contains("[sound] prizeLineKeyboard", printed);
            play.Run("wait 8");
            Assert.True(Active("Item_Quarter"));
        }

        [Fact]
        public void APadAnswerIsNotGradedAgainByReturn()
        {
            using var play = AtSchool();
            play.Run("turn 45", "click");
            // Return after a pad answer must not grade the second problem again. The wrong typed
            // answer is what turns its result red.
            Answer(play, true, pad: true);
            play.Run("press Return");
            var quiz = Object.FindObjectOfType<MathGame>();
            Assert.NotEqual(Color.red, quiz.results[1].color);
            Answer(play, false);
            Assert.Equal(Color.red, quiz.results[1].color);
            Assert.True(Gc.spoopMode);
            Answer(play, true, pad: true);
            Assert.Contains("ProblemTitle:", play.Run("press Return", "look"));
            play.Run("wait 4");
            Assert.Null(Object.FindObjectOfType<MathGame>());
        }

        [Fact]
        public void SecretCodesGiveTheirRewardsAndCountAsWrong()
        {
            using var play = AtSchool();
            // Each code is typed as a quiz answer. Its message shows, and the rewards appear in
            // the item slots and as the evil students.
            play.Run("turn 45", "click", "wait 5", "type 1320");
            Assert.Contains("SecretMessage: GET A FREE BSODA!", play.Run("look"));
            play.Run("wait 5", "type 11522", "wait 5", "type 72821");
            Assert.Equal(new[] { 2, 3, 0, 0, 0 }, Gc.item);
            Assert.True(Active("EvilStudent0") && Active("EvilStudent2"));
            Assert.Contains("SecretMessage: The Evil Student Trio Is Coming!", play.Run("look"));
            // The codes count as wrong answers, so spoop mode starts.
            Assert.True(Gc.spoopMode);
        }

        [Fact]
        public void InHalloweenModeANotebookSkipsTheQuiz()
        {
            using var play = AtSchool(halloween: true);
            play.Run("turn 45", "click", "wait 0.5");
            Assert.DoesNotContain("Math Problem", play.Run("look"));
            Assert.Null(Object.FindObjectOfType<MathGame>());
            Assert.Contains("1/7", play.Run("look"));
        }

        [Fact]
        public void ItemsArePickedUpIntoSlotsChosenAndUsed()
        {
            using var play = AtSchool();
            play.Run("turn -45", "click");
            Assert.Contains("ItemText: Alarm Clock", play.Run("look"));
            // The save records the pickup at once, with the second itemFound entry set to 1.
            Assert.Contains("\"itemFound\":[0,1,", play.SaveFile);
            play.Run("hold D 1", "click", "scroll -1");
            Assert.Contains("ItemText: Bsoda", play.Run("look"));
            // The right click uses the chosen slot. The Bsoda is sprayed first, then Alpha1 picks
            // the clock, and its ring is heard within 16 seconds. Both uses empty their slots.
            string printed = play.Run("click 1", "press Alpha1", "click 1", "wait 16");
            Assert.Contains("[sound] bsodaSpray", printed);
            Assert.Equal("Drink", Player.guiltType);
            Assert.Contains("[sound] ringClip", printed);
            Assert.Equal(new[] { 0, 0, 0, 0, 0 }, Gc.item);

            // Halfway between the dollar and the lock both are within reach: a click takes the one aimed at.
            Assert.Contains("aiming at Item_Swinging_Door_Lock", play.Run("hold D 1.5", "turn 16", "wait 0.1", "look"));
            // Takes the lock, item 4, and leaves the dollar in place.
            play.Run("click");
            Assert.Equal(new[] { 4, 0, 0, 0, 0 }, Gc.item);
            Assert.True(Active("Item_Handy_Dollar"));
        }

        [Fact]
        public void SlotsFillFromTheLeftThenReplaceTheChosenOneAndTheWheelWraps()
        {
            using var play = AtSchool();
            // Five items fill slots 0 to 4 from the left. The wheel wraps from slot 0 to 4 and
            // back.
            foreach (int id in new[] { 1, 2, 3, 4, 5 }) Gc.CollectItem(id);
            play.Run("scroll 1");
            Assert.Equal(4, Gc.itemSelected);
            play.Run("scroll -1");
            Assert.Equal(0, Gc.itemSelected);
            play.Run("press 3");
            Assert.Equal(2, Gc.itemSelected);
            // "3" names the key, but "Three" is no key name, so the host prints that it has none.
            Assert.Contains("[host] no key Three", play.Run("press Three"));
            // With every slot full, the new item replaces the chosen slot 2. Once slot 0 is
            // emptied, the next item goes there instead of the chosen slot.
            Gc.CollectItem(9);
            Assert.Equal(new[] { 1, 2, 9, 4, 5 }, Gc.item);
            Gc.LoseItem(0);
            Gc.CollectItem(7);
            Assert.Equal(new[] { 7, 2, 9, 4, 5 }, Gc.item);
        }

        [Fact]
        public void MoneyBuysFromTheMachines()
        {
            using var play = AtSchool();
            // Item 6 is money. At z = 10, facing east, using it buys item 2, and that machine then
            // shows Out of order.
            Gc.CollectItem(6);
            StandAt(play, 10, 1);
            play.Run("click 1");
            Assert.Equal(2, Gc.item[0]);
            Assert.Contains("Out of order", play.Run("look"));
            Gc.CollectItem(6);
            play.Run("press Alpha2", "click 1");
            // The out-of-order machine leaves the money in slot 1. One second west, 10 units, the
            // next machine turns it into item 11.
            Assert.Equal(6, Gc.item[1]);
            play.Run("hold A 1", "click 1");
            Assert.Equal(new[] { 2, 11, 0, 0, 0 }, Gc.item);
            Gc.CollectItem(3);
            // Five seconds further west, RareMachine takes item 3 and gives 9, and its timesUsed
            // is 1.
            play.Run("hold A 5", "press Alpha3", "click 1");
            Assert.Equal(new[] { 2, 11, 9, 0, 0 }, Gc.item);
            Assert.Equal(1, Object.FindObjectsOfType<VendingMachine>().First(m => m.name == "RareMachine").timesUsed);
        }

        [Fact]
        public void KeysLocksAndSprayWorkOnDoors()
        {
            using var play = AtSchool();
            StandAt(play, 130, 1);
            // Setting lockTime directly starts detention at the office door, shown as 20 seconds
            // in DetentionText.
            Gc.officeDoor.lockTime = 20;
            play.Run("wait 0.5");
            Assert.Contains("DetentionText: Detention For You! \\n20 Seconds Remain.", play.Run("look"));
            play.Run("click");
            Assert.True(Gc.officeDoor.doorBarrier.enabled);
            Gc.CollectItem(10);
            play.Run("click 1");
            Gc.CollectItem(5);
            // Using item 5 lifts the barrier and clears the lock time, with no doorOpen sound.
            Assert.DoesNotContain("doorOpen", play.Run("click 1"));
            Assert.False(Gc.officeDoor.doorBarrier.enabled);
            Assert.DoesNotContain("Detention For You", play.Run("look"));
            Assert.Equal(0f, Gc.officeDoor.lockTime);
            Gc.CollectItem(4);
            // Item 4 locks the swinging door ahead. Its barrier is gone again within 21 seconds.
            play.Run("turn -45", "hold W 2", "turn 45", "click 1");
            var swing = Object.FindObjectOfType<SwingingDoor>();
            Assert.True(swing.lockBarrier.enabled);
            play.Run("wait 21");
            Assert.False(swing.lockBarrier.enabled);
        }

        [Fact]
        public void ItemsActOnThePlayer()
        {
            using var play = AtSchool();
            Gc.CollectItem(11);
            play.Run("click 1");
            // Item 11 sets stamina to 200. Item 14 doubles walkSpeed to 20 for about 15 seconds.
            Assert.Equal(200f, Player.currentStamina);
            Gc.CollectItem(14);
            play.Run("click 1");
            Assert.Equal(20f, Player.walkSpeed);
            play.Run("wait 15.1");
            Assert.Equal(10f, Player.walkSpeed);
            Gc.CollectItem(12);
            play.Run("click 1");
            Assert.True(Gc.wearingBoots);
            Gc.CollectItem(9);
            play.Run("click 1", "wait 0.1");
            // Item 9 teleports for less than seven seconds and ends on one of the teleporter
            // warps.
            Assert.True(Player.teleporting);
            play.Run("wait 7");
            Assert.False(Player.teleporting);
            Assert.Contains(Gc.aiLocSelector.teleporterWarps, w => w.position.z == Player.transform.position.z);
        }

        [Fact]
        public void ItemsActOnTheCharacters()
        {
            using var play = AtSchool();
            Gc.ActivateSpoopMode();
            // Leaves active only the first character and the Principal.
            foreach (GameObject character in Gc.characters.Skip(1).Where(c => c.name != "Principal")) character.SetActive(false);
            Gc.CollectItem(15);
            play.Run("click 1");
            Assert.False(Gc.characters[3].activeSelf);
            Assert.Contains("BannedPrincipalIcon: Principal banned", play.Run("look"));
            Gc.CollectItem(8);
            // Used at z = 100 facing east, item 8 keeps Baldi from hearing for over 25 seconds.
            // Item 13 with Baldi 10 units behind sets eatingApple.
            StandAt(play, 100, 1);
            play.Run("click 1");
            Assert.True(Gc.baldi.antiHearingTime > 25);
            Gc.baldi.transform.position = Player.transform.position + new Vector3(0, 0, -10);
            Gc.CollectItem(13);
            play.Run("click 1");
            Assert.True(Gc.baldi.eatingApple);
        }

        [Fact]
        public void TheFountainMachinesPosterAndHandCursor()
        {
            using var play = AtSchool();
            StandAt(play, 110, 1);
            // At z = 110 facing east the hand cursor shows, and clicking there refills stamina
            // from 10 to 100.
            Assert.Contains("CursorHand: Hand cursor", play.Run("look"));
            Player.currentStamina = 10;
            play.Run("click");
            Assert.Equal(100f, Player.currentStamina);
            play.Run("hold A 6", "wait 0.1");
            // Sixty units further west, the click opens a web link.
            Assert.Contains("[url] https://gamejolt.com", play.Run("click"));
            MathMachine machine = Gc.mathMachines[0];
            Assert.False(machine.associatedNotebook.activeSelf);
            // A step nearer the balloons, the ones beside the aimed one are within reach too.
            play.Run("turn -90", "hold A 2.6", "hold D " + (0.4f * machine.solution).ToString(System.Globalization.CultureInfo.InvariantCulture), "hold W 0.1", "wait 0.1");
            Assert.Contains("aiming at MathMachineABalloon" + machine.solution, play.Run("look"));
            string printed = play.Run("click");
            Assert.Contains("[sound] correct on", printed);
            Assert.DoesNotContain("[sound] incorrect", printed);
            // The right balloon plays the correct sound and brings back the machine's notebook.
            Assert.True(machine.associatedNotebook.activeSelf);
            Assert.Contains("MathMachineADisplay3: " + machine.solution, play.Run("look"));
        }

        [Fact]
        public void PartyHatsAreFoundByClickingSavedCountedOnTheMenuAndStayFound()
        {
            using var play = AtSchool();
            // From x = 43 the hats stand 7 away, even ids west and odd ids east, so one click finds one hat.
            play.Run("hold W 0.5", "turn 45", "hold W 4.3", "hold A 0.5", "turn 90", "click");
            Assert.Contains("AchievementDescription: 1/20 Found", play.Run("look"));
            play.Run("turn 90", "hold A 1", "click");
            Assert.Contains("AchievementDescription: 2/20 Found", play.Run("look"));
            Assert.Contains("\"partyHatFound\":[1,1,0,", play.SaveFile);
            // Escape then Y quits to the menu, where page 2 shows the count from the save.
            play.Run("press Escape", "press Y");
            play.WaitForScene("Main Menu");
            Assert.Contains("(2/20 Found)", play.Run("call MainMenu.SetGamemodePage 2", "look"));
            play.Run("call MainMenu.LoadLevel \"School Remastered\"");
            play.WaitForScene("School Remastered");
            play.Run("wait 0.5");
            // After reloading, the saved hats stay hidden while the unfound ones show.
            Assert.False(Active("PartyHat1"));
            Assert.True(Active("PartyHat2"));
        }

        [Fact]
        public void TheHallClockShowsTheDateAndTimeInTheColourOfTheHour()
        {
            using var play = AtSchool();
            System.DateTime now = System.DateTime.Now;
            // The date is written month, day and year. The colour is red in hour 3 and green in
            // every other hour. The \n is a literal backslash-n in the text.
            Assert.Contains("ClockTime: <color=" + (now.Hour == 3 ? "red" : "green") + ">" + now.ToString("MM/dd/yy") + "\\n", play.Run("look"));
        }

        [Fact]
        public void TheOddPumpkinGivesItsAchievementOnceAndSavesIt()
        {
            using var play = AtSchool();
            play.Run("hold W 0.5", "turn 45", "hold W 3.9");
            // Walking toward the pumpkin and then 21 seconds west earns the achievement. Passing
            // again does not play the jingle a second time.
            Assert.Contains("[sound] achievementJingle", play.Run("hold A 21"));
            Assert.Contains("AchievementTitle: The Odd Pumpkin", play.Run("look"));
            Assert.Contains("\"achTheOddPumpkin\":true", play.SaveFile);
            Assert.DoesNotContain("achievementJingle", play.Run("hold D 2", "hold A 2"));
        }

        [Fact]
        public void PauseResumesAndQuitsToTheMenu()
        {
            using var play = AtSchool();
            // Escape pauses and N resumes. Escape then Y quits to the menu.
            play.Run("press Escape");
            Assert.Contains("PauseScreen: Paused", play.Run("look"));
            Assert.Equal(0f, Time.timeScale);
            play.Run("press N");
            Assert.Equal(1f, Time.timeScale);
            Assert.False(Active("PauseScreen"));
            Assert.Contains("[scene] Main Menu", play.Run("press Escape", "press Y", "wait 0.1"));
        }

        [Fact]
        public void ThePadTurnsInteractsAndPauses()
        {
            // Starts with a bare Play so the controller setup runs before the warning screen.
            // Halloween mode is left as a new save has it.
            using var play = new Play();
            play.Run("pad connect", "call ControllerSetup.UpdateText 1", "wait 11", "call ControllerSetup.UpdateText 2", "press Return", "call ControllerSetup.FinishSetup");
            play.Run("call Warning.StartPlaying");
            play.WaitForScene("Main Menu");
            play.Run("call MainMenu.SetGamemode Story", "call MainMenu.SetPlayer Johnny", "call MainMenu.LoadLevel \"School Remastered\"");
            play.WaitForScene("School Remastered");
            // One second of right stick at x = 1 aims at Notebook1, and buttonEast collects it.
            // After 0.1 seconds buttonNorth pauses the game.
            play.Run("wait 0.5", "pad stick right 1 0", "wait 0.75", "pad stick right 0 0");
            Assert.Contains("aiming at Notebook1", play.Run("look"));
            play.Run("pad buttonEast");
            Assert.Equal(1, Gc.currentNotebooks);
            play.Run("wait 0.1", "pad buttonNorth");
            Assert.True(Gc.gamePaused);
        }
    }
}
