/*
 * Plays the Spinner Boss level end to end through a Play session. Each test enters through the
 * menu with AtFight, runs scripted input commands, and checks both the scene's objects and the
 * text that Run returns, such as "[sound]" and "[scene]" lines. The helpers look objects up again
 * by type or name on every call, so they see whatever the scene holds at that moment. Several
 * tests set fields on the player or the boss directly to skip ahead, then let the game react
 * during waits.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class BossfightTests
    {
        /// <summary>From the start through the menu into the fight; menu calls run on the settings screen first. With intro, waits it out.</summary>
        private static Play AtFight(string platform = null, bool intro = true, params string[] menuCalls)
        {
            // The menu script always runs "call MainMenu.SetScreenId 4" and "wait 4" before the
            // given calls, and each given call gets "call " in front of it. For example,
            // "MainMenuKeybinds.SetForwardKey I" becomes "call MainMenuKeybinds.SetForwardKey I".
            var play = Play.FromMenu("Spinner Boss", null, platform, new[] { "call MainMenu.SetScreenId 4", "wait 4" }.Concat(menuCalls.Select(call => "call " + call)).ToArray());
            // 16 s is enough to get past the intro: the first test sees the intro's music start
            // within its 2.5 + 5 + 8 s of waits.
            if (intro) play.Run("wait 16");
            return play;
        }

        private static PlayerBossfight Player => Object.FindObjectOfType<PlayerBossfight>();
        private static SpinnerBoss Boss => Object.FindObjectOfType<SpinnerBoss>();
        private static bool Active(string name) => GameObject.Find(name) != null;
        private static Joystick Stick(string name) => Object.FindObjectsOfType<Joystick>().First(j => j.name == name);
        /// <summary>
        /// Counts printed lines that contain the text, so two matches on one line count once; the
        /// tests use it to count shots by their sound lines.
        /// </summary>
        private static int Count(string printed, string what) => printed.Split('\n').Count(l => l.Contains(what));

        [Fact]
        public void TheIntroTalksWithTimeFrozenThenTheMusicStarts()
        {
            // Without AtFight's wait the test starts at the beginning of the intro, where
            // timeScale is 0, yet the waits still move the dialogue on.
            using var play = AtFight(intro: false);
            Assert.Equal(0f, Time.timeScale);
            Assert.Contains("So, You've Decided To Return", play.Run("wait 2.5", "look"));
            Assert.Contains("New Tricks Up My Imaginary Sleeve", play.Run("wait 5", "look"));
            string printed = play.Run("wait 8");
            Assert.Equal(1f, Time.timeScale);
            Assert.False(Active("DialogueBox"));
            Assert.Contains("[sound] bossMusic", printed);
            Assert.False(Boss.doingIntro);
        }

        [Fact]
        public void ThePlayerWalksWithTheSavedKeysRunsTurnsLooksBackShootsAndQuits()
        {
            using var play = AtFight(null, true, "MainMenuKeybinds.SetForwardKey I");
            play.Run("hold W 1", "hold I 1");
            Assert.Equal(10f, Player.transform.position.z, 0);
            play.Run("hold LeftShift+I 1");
            Assert.Equal(26f, Player.transform.position.z, 0);
            Assert.Equal(90f, Player.currentStamina, 0);
            // The body is expected to face 90 degrees and the camera 270, half a turn from the
            // body; the mobile test checks the same look-back as body + 180.
            play.Run("turn 45", "hold Space 0.1");
            Assert.Equal(90f, Player.transform.eulerAngles.y, 0);
            Assert.Equal(270f, Player.cameraTransform.eulerAngles.y, 0);
            Assert.Contains("[sound] bsodaShot", play.Run("holdclick 1 0.1"));
            // A short wait follows the Q press before the "[scene] Main Menu" line is expected.
            Assert.Contains("[scene] Main Menu", play.Run("press Q", "wait 0.1"));
        }

        [Fact]
        public void TheBossPatrolsShootsLosesHealthToShotsChangesPhaseAndFalls()
        {
            using var play = AtFight();
            float z = Boss.transform.position.z;
            string printed = play.Run("holdclick 1 7", "wait 1.5");
            Assert.NotEqual(z, Boss.transform.position.z);
            Assert.Matches("(small|medium|big)Spinner", printed);
            // 7 s of holding fire plus a 1.5 s wait is expected to cost the boss 8 to 12 health.
            // The HUD text and the health bar's value both have to match that number exactly.
            Assert.InRange(Boss.health, 88, 92);
            Assert.Contains("BossHealthText: " + Boss.health, play.Run("look"));
            Assert.Equal(Boss.health, Boss.sbHealthBar.value);

            play.Run("holdclick 1 12");
            // Health stops at exactly 80 with phase 2 begun and the player sent to x −200. The
            // theory below shows that shooting is off while the player is in a phase's arena,
            // which is why health holds.
            Assert.Equal(80f, Boss.health);
            Assert.Equal(2, Boss.currentPhase);
            Assert.True(Active("OutsideArena2"));
            Assert.Equal(-200f, Player.transform.position.x);
            // The 11 s wait outlasts the arena stint; the theory needs 10.5 s before shooting is
            // back and the player returns to x and z 0.
            play.Run("wait 11");
            Assert.Equal(Vector3.zero, new Vector3(Player.transform.position.x, 0, Player.transform.position.z));

            Boss.health = 2;
            // One shot costs one health (the mobile test sees 99 after one), so health 2 falls
            // within the 3 s of firing. The defeat sound must print exactly once, and time stops
            // on the win screen.
            printed = play.Run("holdclick 1 3", "wait 6");
            Assert.Contains("[gamejolt] trophy 162582", printed);
            Assert.Equal(1, Count(printed, "[sound] bossDefeated"));
            Assert.Contains("WinScreen: You beat the Spinner Boss!", play.Run("look"));
            Assert.Equal(0f, Time.timeScale);
        }

        [Fact]
        public void LosingShowsTheGameOverCameraThenGameOver()
        {
            using var play = AtFight();
            play.Run("hold W 6");
            Player.health = 1;
            // Polls in 0.1 s steps, up to 10 s, until the player is defeated. The test then
            // expects time stopped, the game-over camera shown instead of the player's camera and
            // HUD, and the Game Over scene 2.5 s later.
            for (int i = 0; i < 100 && !Player.defeated; i++) play.Run("wait 0.1");
            Assert.Equal(0f, Time.timeScale);
            Assert.True(Active("GameOverCamera"));
            Assert.False(Active("PlayerCamera") || Active("PlayerHud"));
            Assert.Contains("[scene] Game Over", play.Run("wait 2.5"));
        }

        [Fact]
        public void OnMobileTheHudsButtonsAndJoysticksFight()
        {
            // The "Android" platform brings up the mobile HUD, and one mobile shot lowers the boss
            // from 100 to 99 within 2 s.
            using var play = AtFight("Android");
            Assert.True(Active("MobileHud"));
            Assert.Contains("[sound] bsodaShot", play.Run("call PlayerBossfight.ShootBsodaMobile"));
            Assert.Contains("BossHealthText: 99", play.Run("wait 2", "look"));
            Stick("TurnJoystick").Drag(new Vector2(0.75f, 0));
            play.Run("wait 1");
            Stick("TurnJoystick").Drag(Vector2.zero);
            // Holding the turn stick at 0.75 to the right for one second is expected to turn the
            // body by about 90 degrees (85 to 95).
            Assert.InRange(Player.transform.eulerAngles.y, 85f, 95f);
            Stick("MoveJoystick").Drag(new Vector2(0, 1));
            play.Run("call PlayerBossfight.ToggleMobileRun", "wait 1");
            // With the move stick full forward and running toggled on, one second moves the player
            // 16, the keyboard running speed. The movement is along x because the body now faces
            // 90 degrees.
            Assert.Equal(16f, Player.transform.position.x, 0);
            play.Run("call PlayerBossfight.ToggleMobileLook 0", "wait 0.1");
            Assert.Equal((Player.transform.eulerAngles.y + 180f) % 360f, Player.cameraTransform.eulerAngles.y, 0);
            // Toggling the look button turns the camera half round from the body and turns the
            // first mobile button image green.
            Assert.Equal(Color.green, Player.mobileButtonImgs[0].color);
            Assert.Contains("[scene] Main Menu", play.Run("call PlayerBossfight.QuitLevel"));
        }

        [Fact]
        public void OnMobileTheWinScreensButtonLeadsToTheMenu()
        {
            using var play = AtFight("Android");
            // With health 1, the single mobile shot ends the fight; 8 s later the mobile HUD is
            // gone and the win screen's button is touched.
            Boss.health = 1;
            play.Run("call PlayerBossfight.ShootBsodaMobile", "wait 8");
            Assert.False(Active("MobileHud"));
            Assert.Contains("[scene] Main Menu", play.Run("touch WinMenuButton", "wait 0.1"));
        }

        [Theory]
        [InlineData(81, 2, -200f, 0f)]
        [InlineData(56, 3, 0f, 200f)]
        [InlineData(31, 4, 200f, 0f)]
        public void EachPhaseSendsThePlayerToItsArenaUntilTheMinionsAreDone(float health, int phase, float x, float z)
        {
            using var play = AtFight();
            // Each health is one above a threshold, so one TakeDamage crosses it: 81 to 80 gives
            // phase 2, 56 to 55 gives phase 3, and 31 to 30 gives phase 4. PhaseFive's 16 to 15
            // gives phase 5.
            Boss.health = health;
            Player.health = 40;
            Boss.TakeDamage();
            Assert.Equal(phase, Boss.currentPhase);
            Assert.Equal(Boss.phaseLighting[phase], RenderSettings.ambientLight);
            // The music pitch rises by 0.25 each phase: 1.25, 1.5 and 1.75 here, and 2 in phase
            // five.
            Assert.Equal(1f + 0.25f * (phase - 1), Boss.spinnerBossAudio[0].pitch);
            Assert.True(Active("OutsideArena" + phase));
            Assert.Equal(new Vector2(x, z), new Vector2(Player.transform.position.x, Player.transform.position.z));
            Assert.False(Player.canShoot);
            // Phase 4 leaves the player at 75 instead of the 40 set above, and it moves the boss
            // to (200, 12, 25).
            Assert.Equal(phase == 4 ? 75f : 40f, Player.health);
            if (phase == 4) Assert.Equal(new Vector3(200, 12, 25), Boss.transform.position);
            // After 10.5 s the minion stint is over: shooting is back and the player stands at x
            // and z 0.
            play.Run("wait 10.5");
            Assert.True(Player.canShoot);
            Assert.Equal(Vector2.zero, new Vector2(Player.transform.position.x, Player.transform.position.z));
        }

        [Fact]
        public void PhaseFiveSpeedsUpWithoutAnArena()
        {
            using var play = AtFight();
            Boss.health = 16;
            Boss.TakeDamage();
            Assert.Equal(5, Boss.currentPhase);
            Assert.Equal(2f, Boss.spinnerBossAudio[0].pitch);
            // Phase five brings no arena, so shooting stays on.
            Assert.True(Player.canShoot);
        }

        [Fact]
        public void SpinnersComeInThreeSizesThatHitForOneTwoAndFour()
        {
            using var play = AtFight();
            Player.health = 1000;
            // Forty shots are expected to include each of the three sizes. The (damage, scale)
            // pairs are 1 with scale 3, 2 with 2.5, and 4 with 1.25, so the smallest spinner hits
            // hardest.
            for (int i = 0; i < 40; i++) Boss.ShootASpinner();
            play.Run("wait 0.1");
            BossfightProjectile[] spinners = Object.FindObjectsOfType<BossfightProjectile>().Where(p => p.isSbProjectile).ToArray();
            var sizes = spinners.Select(p => (p.damageDealed, p.projectileTf.localScale.x)).Distinct().OrderBy(h => h.damageDealed).ToArray();
            Assert.Equal(new[] { (1f, 3f), (2f, 2.5f), (4f, 1.25f) }, sizes);
            float damage = spinners.Sum(p => p.damageDealed);
            play.Run("wait 4");
            // With 1000 health no hit ends the fight, and after 4 s every spinner is expected to
            // have hit, since the loss equals the sum of all their damage.
            Assert.Equal(1000f - damage, Player.health);
            Assert.Contains("PlayerHealthText: " + (1000 - damage), play.Run("look"));
        }

        [Fact]
        public void TouchingTheBossCostsTwoHealthASecond()
        {
            using var play = AtFight();
            Boss.shootCooldown = 100;
            // A 100 s shoot cooldown and a stopped agent keep spinners and boss movement out of
            // the test.
            Boss.sbAgent.isStopped = true;
            Player.transform.position = new Vector3(0, 4, Boss.transform.position.z);
            play.Run("wait 5");
            // Five seconds in contact at the boss's z cost 10 health, which is 2 a second, leaving
            // 90.
            Assert.Equal(90f, Player.health, 0);
        }

        [Fact]
        public void ShotsWaitOutTheCooldownAndNoneFireWhileShootingIsOff()
        {
            using var play = AtFight();
            // Holding fire for 1.6 s yields three shots: one at once, then one each time the
            // cooldown runs out.
            Assert.Equal(3, Count(play.Run("holdclick 1 1.6"), "[sound] bsodaShot"));
            play.Run("wait 1");
            // Two mobile shots back to back fire only once, because the second falls inside the
            // first one's cooldown.
            Assert.Equal(1, Count(play.Run("call PlayerBossfight.ShootBsodaMobile", "call PlayerBossfight.ShootBsodaMobile"), "[sound] bsodaShot"));
            play.Run("wait 1");
            Player.canShoot = false;
            Assert.Equal(0, Count(play.Run("holdclick 1 0.5"), "[sound] bsodaShot"));
            // With canShoot off, no shot fires, and the cooldown is still expected to be spent
            // rather than left pending.
            Assert.True(Player.shootCooldown <= 0f);
        }
    }
}
