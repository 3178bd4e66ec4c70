/*
 * Tests the field trip menu and its two trips, Camping and Farming, by driving Play scripts and by
 * reading and setting the trips' managers directly. AtTrips starts at the trip menu, optionally
 * from a given save JSON, and Enter picks and starts a trip. The saved file is then checked for
 * best scores and achievements, and GameJolt guest scores are read through Scores.GuestScores.
 * Camping tests carry logs to the fire with FeedLog, while Farming tests walk the generated corn
 * maze with the Mazes helpers. Camping, Farming and Player find the live objects on each read.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameJolt.API;
using GameJolt.Demo.UI;
using RalviNor;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class FieldTripTests
    {
        /// <summary>From the start through the menu to the trip menu, with a save written first if given.</summary>
        private static Play AtTrips(string save = null) => Play.FromMenu("FieldTrips", save);

        /// <summary>From the trip menu into a trip; camping waits through Baldi's intro.</summary>
        private static void Enter(Play play, string trip)
        {
            // The menu opens on Camping, so Farming needs one NextFieldTrip and the 2.5 s camera
            // turn that the menu test checks.
            if (trip == "Farming") play.Run("call FieldTripSelector.NextFieldTrip", "wait 2.5");
            // The wait is formatted in invariant culture, giving "wait 8" or "wait 0.5".
            play.Run("call FieldTripSelector.PlayFieldTrip", "wait " + (trip == "Camping" ? 8 : 0.5f).ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        private static CampingManager Camping => Object.FindObjectOfType<CampingManager>();
        private static FarmingManager Farming => Object.FindObjectOfType<FarmingManager>();
        private static Player Player => Object.FindObjectOfType<Player>();
        /// <summary>
        /// GameObject.Find only returns active objects, so this is false both for a missing object
        /// and for a deactivated one, such as a lost life icon.
        /// </summary>
        private static bool Active(string name) => GameObject.Find(name) != null;

        /// <summary>From the camp's start, facing the first fire: picks up log v beside the path and feeds the fire.</summary>
        private static string FeedLog(Play play, int v)
        {
            // Each log index is half a unit further back: even ones are turned to with -45 and odd
            // ones with 45. Example: v = 3 walks back 1.5, turns 45, and after pickup walks
            // forward 2.5 to the fire. v = 0 skips the backward walk, turns -45 and walks forward
            // 1.
            float back = v * 0.5f;
            int side = v % 2 == 0 ? -1 : 1;
            if (back > 0) play.Run("hold S " + back.ToString(System.Globalization.CultureInfo.InvariantCulture));
            play.Run("turn " + 45 * side, "wait 0.1");
            string screen = play.Run("look");
            // The screen text is passed as the message, so a failed aim shows what was actually
            // aimed at.
            Assert.True(screen.Contains("aiming at Firewood0_" + v), screen);
            play.Run("click", "turn " + -45 * side, "hold W " + (back + 1).ToString(System.Globalization.CultureInfo.InvariantCulture), "wait 0.1");
            // FirewoodNumber confirms the log is carried before the final click feeds it. The
            // click's printed text is returned so callers can look for fireFed or fireOut.
            Assert.Contains("FirewoodNumber: " + v, play.Run("look"));
            return play.Run("click");
        }

        [Fact]
        public void TheTripMenuShowsEachTripsBestAndBoardAndPlaysIt()
        {
            using var play = AtTrips("{\"campingBestScore\":750,\"farmingBestTime\":84}");
            string screen = play.Run("look");
            Assert.Contains("Best Score: 750 Points", screen);
            Assert.Contains("CampingEnvironment: Campsite at night", screen);
            play.Run("call FieldTripSelector.NextFieldTrip");
            Assert.False(Active("FieldTripUI"));
            Assert.Equal("FieldTripCamRotateDown", GameObject.Find("Main Camera").GetComponent<Animator>().state);
            play.Run("wait 2.5");
            screen = play.Run("look");
            Assert.Contains("Best Time: 84 Seconds", screen);
            Assert.Contains("Navigate The Corn Maze", screen);
            Assert.DoesNotContain("CampingEnvironment", screen);
            Assert.Equal(UITest.LeaderboardToShow.Farming, Object.FindObjectOfType<UITest>().boardToShow);
            play.Run("call FieldTripSelector.NextFieldTrip", "wait 2.5");
            Assert.Contains("CAMPING", play.Run("look"));
            Assert.Equal(UITest.LeaderboardToShow.Camping, Object.FindObjectOfType<UITest>().boardToShow);
            play.Run("call FieldTripSelector.PreviousFieldTrip", "wait 2.5");
            Assert.Contains("[scene] Farming", play.Run("call FieldTripSelector.PlayFieldTrip"));
            play.Run("press Escape", "press Y", "wait 0.1");
            Assert.Contains("[scene] Main Menu", play.Run("call FieldTripSelector.ReturnToTitle"));
        }

        [Fact]
        public void CampingRightLogRaisesTheScoreAndAWrongOneCostsALife()
        {
            using var play = AtTrips();
            Enter(play, "Camping");
            CampingFire fire = Camping.campfires[0];
            Assert.Contains("Fire0Problem: " + fire.fireProblemText.text, play.Run("look"));
            // From the start log 0 is within reach and log 1 is not: aimed at log 1, a click picks up neither.
            Assert.Contains("aiming at Firewood0_1", play.Run("turn 67.5", "wait 0.1", "look"));
            play.Run("click", "turn -67.5", "wait 0.1");
            Assert.False(Camping.pickedUpFirewood);
            Assert.True(Active("Firewood0_1"));
            // fire.solution names the right log, so feeding it must raise the score. The points
            // are read back afterwards rather than predicted.
            Assert.Contains("[sound] fireFed", FeedLog(play, fire.solution));
            int score = Camping.currentScore;
            Assert.True(score > 0);
            Assert.Contains("ScoreText: Score: " + score, play.Run("look"));

            // After the round, four seconds and a step back start round 2 from the position
            // FeedLog starts from.
            play.Run("wait 4", "hold S 1");
            Assert.Equal(2, Camping.currentRound);
            // (solution + 1) % 10 picks a wrong log that still exists; for example, 9 gives 0. The
            // miss costs a life, hides Life2, takes 100 off without going below zero and puts the
            // player back at (0, 4, -12.5).
            Assert.Contains("[sound] fireOut", FeedLog(play, (fire.solution + 1) % 10));
            Assert.Equal(2, Camping.lives);
            Assert.False(Active("Life2"));
            Assert.Contains("ScoreText: Score: " + Mathf.Max(0, score - 100), play.Run("look"));
            Assert.Equal(new Vector3(0, 4, -12.5f), Player.transform.position);
            play.Run("wait 8");
            Assert.Equal(3, Camping.currentRound);
        }

        [Fact]
        public void WinningAfterTheLastRoundSavesTheBestTheAchievementAndAGuestScore()
        {
            using var play = AtTrips("{\"gjGuestNotifs\":true}");
            Enter(play, "Camping");
            // The round is set to 18 before a correct log is fed, so this feed ends the trip with
            // a win.
            Camping.currentRound = 18;
            FeedLog(play, Camping.campfires[0].solution);
            int score = Camping.currentScore;
            // With gjGuestNotifs set in the save, the guest submission prints its notice, and
            // exactly one guest score is stored under this table id, equal to the final score.
            string printed = play.Run("wait 3");
            Assert.Contains("[gamejolt] trophy 162580", printed);
            Assert.Contains("as a guest!", printed);
            Assert.Equal(score, Scores.GuestScores(724864).Single().Value);
            printed = play.Run("wait 8");
            Assert.Contains("ResultsText: Baldi thanks you for the help! Good job!\\nScore: " + score, play.Run("look"));
            Assert.Contains("AchievementTitle: Camping Is Fun", play.Run("look"));
            Assert.Contains("\"achCampingIsFun\":true", play.SaveFile);
            Assert.Contains("\"campingBestScore\":" + score, play.SaveFile);
            // WaitForScene's output and a look are joined, so the best score is found on the trip
            // menu once it has loaded.
            Assert.Contains("Best Score: " + score + " Points", play.WaitForScene("FieldTrips") + play.Run("look"));
        }

        [Fact]
        public void RunningOutOfTimeOnTheLastLifeLoses()
        {
            using var play = AtTrips();
            Enter(play, "Camping");
            FeedLog(play, Camping.campfires[0].solution);
            int score = Camping.currentScore;
            play.Run("wait 4");
            // Lives are cut to 1 during the next round. The 66 s wait then lets the round run out:
            // the fire goes out, a lost score is posted as a guest and the lost text shows.
            Camping.lives = 1;
            string printed = play.Run("wait 66");
            Assert.Contains("[sound] fireOut", printed);
            Assert.Contains("(Lost)\" by Guest", printed);
            Assert.Contains("ResultsText: Oh no, you lost!", play.Run("look"));
            // The score earned before losing is still saved as the best.
            Assert.Contains("\"campingBestScore\":" + score, play.SaveFile);
            Assert.Contains("[scene] FieldTrips", play.Run("wait 10"));
        }

        [Fact]
        public void FireProblemsMatchTheirTextAndGradingFollowsTimeAndRound()
        {
            using var play = AtTrips();
            Enter(play, "Camping");
            CampingFire fire = Camping.campfires[0];
            for (int i = 0; i < 300; i++)
            {
                // The problem's text is split on the sign that mathSign picks from "+-X"; for
                // example, "7-3" gives 7 and 3 and a solution of 4. Over 300 problems every
                // solution must match and lie in 0 to 9, the range of log numbers FeedLog uses.
                fire.GenerateProblem();
                string text = fire.fireProblemText.text;
                char sign = "+-X"[fire.mathSign];
                int[] n = text.Split(sign).Select(int.Parse).ToArray();
                Assert.Equal(sign == '+' ? n[0] + n[1] : sign == '-' ? n[0] - n[1] : n[0] * n[1], fire.solution);
                Assert.InRange(fire.solution, 0, 9);
            }

            Camping.currentRound = 3;
            Camping.roundTimeLeft = 40.4f;
            // At round 3 with 40.4 s left, a correct answer may only score 40, 80, 120 or 160, and
            // it turns the text green.
            fire.CheckAnswer(fire.solution);
            Assert.Contains(Camping.currentScore, new[] { 40, 80, 120, 160 });
            Assert.Equal(Color.green, fire.fireProblemText.color);
            play.Run("wait 4");
            int lives = Camping.lives, score = Camping.currentScore;
            // solution + 1 is always wrong, so it costs a life and 100 points floored at zero, and
            // it turns the text magenta.
            fire.CheckAnswer(fire.solution + 1);
            Assert.Equal(Mathf.Max(0, score - 100), Camping.currentScore);
            Assert.Equal(lives - 1, Camping.lives);
            Assert.Equal(Color.magenta, fire.fireProblemText.color);
        }

        [Fact]
        public void ScoreNeverDropsBelowZeroAndTrophiesAndBestFollowIt()
        {
            using var play = AtTrips("{\"campingBestScore\":500}");
            Enter(play, "Camping");
            play.Run("wait 1");
            // From 0, a change of -100 leaves 0. Adding 1000 then prints trophy 163158, and
            // CheckForNewHighscore saves 1000 over the saved 500.
            Camping.UpdateScore(-100);
            Assert.Equal(0, Camping.currentScore);
            Assert.Contains("[gamejolt] trophy 163158", play.Run("call CampingManager.UpdateScore 1000"));
            Camping.CheckForNewHighscore();
            Assert.Contains("\"campingBestScore\":1000", play.SaveFile);
            // bestScore is set by hand to 1000, so dropping by 600 must not overwrite the saved
            // best. The next two calls add 7100 and 7500, and each prints its own trophy.
            Camping.bestScore = 1000;
            Camping.UpdateScore(-600);
            Camping.CheckForNewHighscore();
            Assert.Contains("\"campingBestScore\":1000", play.SaveFile);
            Assert.Contains("[gamejolt] trophy 163160", play.Run("call CampingManager.UpdateScore 7100"));
            Assert.Contains("[gamejolt] trophy 163161", play.Run("call CampingManager.UpdateScore 7500"));
        }

        [Fact]
        public void ReachingTheFlagRecordsTheTimeAndSavesABetterBest()
        {
            using var play = AtTrips("{\"farmingBestTime\":500}");
            Enter(play, "Farming");
            string screen = play.Run("look");
            Assert.Contains("BestTimeText: Best Time: 500", screen);
            Assert.Contains("CornMazeFlag(Clone): Goal flag", screen);
            // The goal flag is at (140, 0, 140), and the walk below targets cell (14, 14), the far
            // corner of the 15 by 15 maze.
            Assert.Equal(new Vector3(140, 0, 140), GameObject.FindWithTag("MazeGoal").transform.position);
            Assert.Contains(Object.FindObjectsOfType<SpriteRenderer>(), s => s.name == "SignSprite");

            Mazes.WalkTo(play, Farming.mazeGen, Player.transform, (14, 14));
            Assert.True(Farming.reachedGoal);
            // The time shown, saved and posted is currentTime rounded to whole seconds, and it
            // beats the saved 500.
            int time = Mathf.RoundToInt(Farming.currentTime);
            Assert.Contains("CurrentTimeText: Time: " + time, play.Run("look"));
            Assert.Contains("\"farmingBestTime\":" + time, play.SaveFile);
            // The guest score text holds the rounded seconds and the platform name.
            Assert.Equal(time + " Seconds (LinuxPlayer)", Scores.GuestScores(788053).Single().Text);
            Assert.Contains("[scene] FieldTrips", play.Run("wait 5"));
        }

        [Fact]
        public void JoeTakesThirtySecondsOffOnceAndNeverBelowZero()
        {
            using var play = AtTrips();
            Enter(play, "Farming");
            play.Run("wait 1");
            var joe = Object.FindObjectOfType<FarmingJoe>();
            Assert.NotEmpty(joe.wanderPoints);
            Farming.currentTime = 40;
            // Warping Joe onto the player takes the penalty, so 40 drops to between 10 and 11.
            joe.agent.Warp(Player.transform.position);
            play.Run("wait 0.1");
            Assert.InRange(Farming.currentTime, 10f, 11f);
            // Moving Joe 100 units away and back must not take off another 30. Only after foundJoe
            // is cleared does a touch count again, and then 12 minus 30 is held at 0.
            joe.agent.Warp(Player.transform.position + new Vector3(0, 0, 100));
            play.Run("wait 0.1");
            joe.agent.Warp(Player.transform.position);
            play.Run("wait 0.1");
            Assert.InRange(Farming.currentTime, 10f, 11.5f);
            Farming.currentTime = 12;
            joe.foundJoe = false;
            // OnTriggerEnter is called directly with the player's collider, so no physics step is
            // needed.
            joe.OnTriggerEnter(Player.GetComponent<Collider>());
            Assert.Equal(0f, Farming.currentTime);
        }

        [Fact]
        public void TheSameSeedCarvesTheSameMazeAndEveryCellIsReached()
        {
            using var play = AtTrips();
            Enter(play, "Farming");
            MazeGenerator maze = Farming.mazeGen;
            // Layout sets a fixed seed and rebuilds the maze. It checks that all 225 cells are
            // reachable from (0, 0), then returns one character per wall slot: 1 for a wall and 0
            // for an opening, in x then z order.
            string Layout(int seed)
            {
                maze.randomMazeSeed = false;
                maze.mazeSeed = seed;
                maze.BuildMaze();
                Assert.Equal(15 * 15, Mazes.Reached(maze, (0, 0)).Count);
                int open = 0;
                var walls = new System.Text.StringBuilder();
                for (int x = 0; x < 15; x++)
                    for (int z = 0; z < 15; z++)
                        foreach (GameObject wall in maze.GetMazeCellAt(x, z).walls) { walls.Append(wall == null ? '0' : '1'); if (wall == null) open++; }
                // A maze without loops: each of the 224 passages opens two walls.
                Assert.Equal(2 * 224, open);
                return walls.ToString();
            }
            string first = Layout(12345);
            // The same seed must rebuild an identical layout, and a different seed a different
            // one.
            Assert.Equal(first, Layout(12345));
            Assert.NotEqual(first, Layout(777));
        }

        [Fact]
        public void ABetterBestTimeMeansALowerRoundedTime()
        {
            using var play = AtTrips("{\"farmingBestTime\":20}");
            Enter(play, "Farming");
            // Both 20.4 and 19.6 round to 20, equal to the saved best, so neither saves 19. 19.4
            // rounds to 19 and is saved as the new best.
            foreach (float t in new[] { 20.4f, 19.6f })
            {
                Farming.currentTime = t;
                Farming.CheckForNewHighscore();
                Assert.DoesNotContain("\"farmingBestTime\":19", play.SaveFile);
            }
            Farming.currentTime = 19.4f;
            Farming.CheckForNewHighscore();
            Assert.Contains("\"farmingBestTime\":19", play.SaveFile);
        }

        [Fact]
        public void PauseResumesAndQuitsInBothTrips()
        {
            // The Play is built without FromMenu so that a gamepad can be connected and the
            // controller setup finished before the warning screen. The pad's buttonNorth is then
            // checked as a pause button in both trips.
            using var play = new Play();
            play.Run("pad connect", "call ControllerSetup.UpdateText 1", "wait 11", "call ControllerSetup.UpdateText 2", "press Return", "call ControllerSetup.FinishSetup");
            play.Run("call Warning.StartPlaying");
            play.WaitForScene("Main Menu");
            play.Run("call MainMenu.LoadLevel FieldTrips");
            play.WaitForScene("FieldTrips");
            Enter(play, "Camping");
            play.Run("press Escape");
            Assert.Contains("PauseScreen: Paused", play.Run("look"));
            // While paused, roundTimeLeft must stay the same over two seconds, and N must resume
            // with timeScale back at 1.
            float left = Camping.roundTimeLeft;
            play.Run("wait 2");
            Assert.Equal(left, Camping.roundTimeLeft);
            play.Run("press N");
            Assert.Equal(1f, Time.timeScale);
            Assert.False(Active("PauseScreen"));
            play.Run("pad buttonNorth");
            Assert.True(Camping.gamePaused);
            // Y on the pause screen returns to the trip menu, from where Farming is entered next.
            Assert.Contains("[scene] FieldTrips", play.Run("press Y", "wait 0.1"));

            Enter(play, "Farming");
            play.Run("pad buttonNorth");
            // In Farming the pad button pauses as well. N resumes, Escape pauses again with
            // timeScale 0, and quitting with Y must restore timeScale to 1.
            Assert.True(Farming.isPaused);
            play.Run("press N", "press Escape");
            Assert.Contains("PauseScreen: Paused", play.Run("look"));
            Assert.Equal(0f, Time.timeScale);
            Assert.Contains("[scene] FieldTrips", play.Run("press Y", "wait 0.1"));
            Assert.Equal(1f, Time.timeScale);
        }
    }
}
