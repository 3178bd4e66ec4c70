/*
 * Covers the hostile phase's random events, Portal Chaos, quiz-code secrets, the Student Race and
 * the faculty room. Each test starts from a school entered with School.Enter in a chosen mode. Gc
 * and Active come from School through the static import, and Events reads the RandomEventManager
 * on Gc.randomEventsObj. Hostile starts the hostile phase and switches off every character, so a
 * test can wait out long timers. Tests that need a character switch it back on themselves.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.School;

namespace Game.Tests
{
    public class EventTests
    {
        private static Play AtSchool(string mode = "Story") => School.Enter(mode);
        private static Player Player => Object.FindObjectOfType<Player>();

        /// <summary>
        /// GetComponent also finds components on an inactive object, so this can be read before the
        /// events object is switched on.
        /// </summary>
        private static RandomEventManager Events => Gc.randomEventsObj.GetComponent<RandomEventManager>();

        /// <summary>The hostile phase, with the characters sent away so that nobody ends the game.</summary>
        private static void Hostile()
        {
            Gc.ActivateSpoopMode();
            foreach (GameObject c in Gc.characters) c.SetActive(false);
        }

        /// <summary>Walks north to z facing north, then turns to the east (1) or west (-1) side.</summary>
        private static void StandAt(Play play, float z, int side)
        {
            // Example: z = 65 and side 1 give "hold W 6.5" and then "turn 45".
            play.Run("hold W " + (z / 10f).ToString(System.Globalization.CultureInfo.InvariantCulture), "wait 0.1", "turn " + 45 * side, "wait 0.1");
        }

        /// <summary>At notebook 1, answers the quiz with the code and then two wrong answers, and waits for it to close.</summary>
        private static void QuizCode(Play play, string code)
        {
            // The code is typed as the first answer, and two wrong answers of 99999 follow, with
            // five-second waits between them. The last four-second wait lets the quiz close before
            // the test goes on.
            play.Run("turn 45", "click", "wait 5", "type " + code, "wait 5", "type 99999", "wait 5", "type 99999", "wait 4");
        }

        [Fact]
        public void TheHostilePhaseStartsTheRandomEvents()
        {
            using var play = AtSchool();
            Assert.False(Gc.randomEventsObj.activeSelf);
            Hostile();
            play.Run("wait 1");
            // One second into the hostile phase the cooldown only has to lie between 78 and 120.
            // The 125-second wait is longer than the upper bound, and the bell is heard as an
            // event starts.
            Assert.InRange(Events.eventCooldown, 78f, 120f);
            Assert.Contains("EventMachineText: A Random Event Is Starting In", play.Run("look"));
            string printed = play.Run("wait 125");
            Assert.Contains("[sound] bellRing", printed);
            Assert.True(Events.eventActive);
            Assert.Contains("Random Event Is Currently Active!", play.Run("look"));
            // While an event runs, the portal controller is off.
            Assert.False(Gc.portalController.activeSelf);
        }

        [Fact]
        public void InMadnessEachEventShowsAndEndsAndThePartyAndMysteryRoomComeOnce()
        {
            using var play = AtSchool("Random Event Madness");
            Hostile();
            // The player is put at (-100, 4, 5) before any event, and the end of the test checks
            // where the player ends up.
            Player.transform.position = new Vector3(-100, 4, 5);
            var picks = new List<int>();
            // The loop steps one second at a time for at most 900 s. It stops early once it has
            // seen a pick of 3 or above, a pick of 0 and at least six picks.
            for (int s = 0; s < 900 && !(picks.Any(p => p >= 3) && picks.Contains(0) && picks.Count >= 6); s++)
            {
                bool was = Events.eventActive;
                play.Run("wait 1");
                // A pick is recorded only on the step where eventActive turns from false to true,
                // so each event is counted once however long it lasts.
                if (was || !Events.eventActive) continue;
                picks.Add(Events.eventNumber);
                Assert.True(Active("EventBox"));
                // Twelve seconds in, each event's own marks are checked. Event 0 sets fog density
                // 0.03, and event 1 sinks every lockdown door to y 0 or below. Only event 2 shows
                // both the balloons and the gift, and only 3 or above opens the mystery room door
                // in place of its wall.
                play.Run("wait 12");
                if (Events.eventNumber == 0) Assert.Equal(0.03f, RenderSettings.fogDensity, 3);
                if (Events.eventNumber == 1) Assert.All(Events.lockdownDoors, d => Assert.True(d.transform.position.y <= 0));
                Assert.Equal(Events.eventNumber == 2, Active("PartyBalloons") && Active("PartyGift"));
                Assert.Equal(Events.eventNumber >= 3, Active("MysteryRoomDoor") && !Active("MysteryRoomWall"));
            }
            // Across all picks, the mystery room must come exactly once and the party at most
            // once, while 0 and 1 must each come up.
            Assert.Equal(1, picks.Count(p => p >= 3));
            Assert.True(picks.Count(p => p == 2) <= 1);
            Assert.Contains(0, picks);
            Assert.Contains(1, picks);
            play.Run("wait 30"); // the last event ends, should it be the mystery room
            Assert.Equal(new Vector3(-85, 4, 5), Player.transform.position);
            Assert.False(Player.inMysteryRoom);
        }

        [Fact]
        public void InPortalChaosPortalsAppearAndWarpThePlayer()
        {
            using var play = AtSchool("Portal Chaos");
            Hostile();
            Assert.False(Gc.randomEventsObj.activeSelf);
            Portal[] portals = Gc.portalController.GetComponent<PortalController>().portals;
            string printed = "";
            // The loop runs up to five waits of 66 s and stops once any portal is active. Every
            // wait's printed text is kept, so the portalAppear sound is found whichever wait it
            // came in.
            for (int i = 0; i < 5 && !portals.Any(p => p.portalActive); i++) printed += play.Run("wait 66");
            Assert.Contains("[sound] portalAppear", printed);
            Portal portal = portals.First(p => p.portalActive);
            Assert.Contains("PortalModel", play.Run("look"));
            // From five units south of the portal, half a second of walking north enters it.
            Player.transform.position = portal.transform.position + new Vector3(0, 0, -5);
            Assert.Contains("[sound] portalWarp", play.Run("hold W 0.5"));
            Assert.Equal(0f, Player.transform.position.x, 1);
            // After the warp the player must be near x = 0 and within 5 units in z of one of the
            // portal's warp locations.
            Assert.Contains(portal.warpLocs, w => Mathf.Abs(w.position.z - Player.transform.position.z) < 5);
        }

        [Fact]
        public void PortalsWarpOtherCharactersButNotCloudyCopterOrGottaSweep()
        {
            using var play = AtSchool("Portal Chaos");
            Hostile();
            Portal portal = Gc.portalController.GetComponent<PortalController>().portals[0];
            // Appear is called directly instead of waiting for the Portal Chaos timer.
            portal.Appear();
            // Cloudy Copter (9), Gotta Sweep (2) and Playtime (1) step into the portal.
            GameObject[] inPortal = new[] { 9, 2, 1 }.Select(i => Gc.characters[i]).ToArray();
            foreach (GameObject npc in inPortal)
            {
                npc.SetActive(true);
                npc.transform.position = portal.transform.position;
            }
            Assert.Contains("[sound] portalWarp", play.Run("wait 0.1"));
            // The first two must stay near the portal's x, between 18 and 22. Index 2 must land at
            // x = 0 and then move between 0.1 and 10.5 units within half a second.
            Assert.InRange(inPortal[0].transform.position.x, 18f, 22f);
            Assert.InRange(inPortal[1].transform.position.x, 18f, 22f);
            Vector3 put = inPortal[2].transform.position;
            Assert.Equal(0f, put.x, 1);
            play.Run("wait 0.5");
            Assert.InRange(Vector3.Distance(put, inPortal[2].transform.position), 0.1f, 10.5f);
        }

        [Fact]
        public void TheSpecialBalloonFollowsAndThePartyBalloonsDriftInTheOffice()
        {
            using var play = AtSchool();
            // With this code as the answer the special balloon appears. Once the characters are
            // off and 12 s have passed, it must be 6 to 7.5 units from the player.
            QuizCode(play, "852021");
            Assert.True(Gc.specialBalloon.activeSelf);
            foreach (GameObject c in Gc.characters) c.SetActive(false);
            play.Run("wait 12");
            float away = Vector3.Distance(Gc.specialBalloon.transform.position, Player.transform.position);
            Assert.InRange(away, 6f, 7.5f);
            // PartyEventStart is called directly. After 20 s every party balloon must lie within x
            // 9 to 27 and z 123 to 135, and putting the player one unit below the red one prints a
            // trophy line.
            Events.PartyEventStart();
            play.Run("wait 20");
            Balloon[] balloons = Events.partyBalloons.GetComponentsInChildren<Balloon>();
            Assert.All(balloons, b => Assert.InRange(b.transform.position.x, 9f, 27f));
            Assert.All(balloons, b => Assert.InRange(b.transform.position.z, 123f, 135f));
            Player.transform.position = balloons.First(b => b.isRedBalloon).transform.position + new Vector3(0, -1, 0);
            Assert.Contains("[gamejolt] trophy 162587", play.Run("wait 0.1"));
        }

        [Fact]
        public void TheEvilStudentsCatchThePlayerWhileBaldiIsAbout()
        {
            using var play = AtSchool();
            QuizCode(play, "72821");
            // Baldi's agent is warped 2000 units along z, and every character but the first is
            // switched off. The final check then requires an evil student within three units when
            // the game ends.
            Gc.baldi.agent.Warp(new Vector3(0, 4, 2000));
            foreach (GameObject c in Gc.characters.Skip(1)) c.SetActive(false);
            // Polls every half second for at most 40 tries, 20 s in all, stopping at the first
            // game over.
            for (int i = 0; i < 40 && !Player.gameOver; i++) play.Run("wait 0.5");
            Assert.True(Player.gameOver);
            Assert.Contains(Gc.evilStudents, s => Vector3.Distance(s.transform.position, Player.transform.position) < 3);
        }

        [Fact]
        public void TheRivalCollectsItsNotebooksAndWinsTheRaceBackToTheMenu()
        {
            using var play = AtSchool("Student Race");
            // After 18 s the rival has one notebook. The loop then waits in 5 s steps, up to 150
            // s, until raceLost is printed.
            string printed = play.Run("wait 18");
            Assert.Contains("RaceHud: 1/7", play.Run("look"));
            for (int i = 0; i < 30 && !printed.Contains("raceLost"); i++) printed += play.Run("wait 5");
            Assert.Contains("RaceHud: 7/7", play.Run("look"));
            Assert.True(Gc.studentRaceObjects[0].GetComponent<StudentAIControlled>().aiStudentWon);
            // The loop's text and the final 8 s wait are joined, so the menu load is found in
            // either.
            Assert.Contains("[scene] Main Menu", printed + play.Run("wait 8"));
        }

        [Fact]
        public void ThePlayerWinsTheRaceByReachingTheTutorFirstWithEveryNotebook()
        {
            using var play = AtSchool("Student Race");
            Gc.currentNotebooks = 6;
            // With six notebooks, walking to the tutor and back leaves playerReachedBaldi false.
            // Once the count is seven, the next walk sets it, so reaching the tutor counts only
            // with every notebook.
            play.Run("turn 90", "hold W 1.1", "hold S 1.1");
            Assert.False(Gc.baldiTutor.playerReachedBaldi);
            Gc.currentNotebooks = 7;
            string printed = play.Run("hold W 1.1");
            Assert.True(Gc.baldiTutor.playerReachedBaldi);
            printed += play.Run("wait 8");
            Assert.Contains("[sound] raceWon", printed);
            Assert.DoesNotContain("raceLost", printed);
            Assert.Contains("[scene] Main Menu", printed);
        }

        [Fact]
        public void TheFacultyRoomMakesThePlayerGuilty()
        {
            using var play = AtSchool();
            StandAt(play, 65, 1);
            // From the east side at z = 65, a click between two short walks takes the player
            // inside, and guilt becomes Faculty at 1.
            play.Run("hold W 0.3", "click", "hold W 1.7");
            Assert.Equal("Faculty", Player.guiltType);
            Assert.Equal(1f, Player.guilt, 1);
            // Three seconds later, turning around, clicking and walking out leaves guilt at 0.
            play.Run("wait 3", "turn 90", "click", "hold W 1", "wait 1");
            Assert.Equal(0f, Player.guilt, 1);
        }
    }
}
