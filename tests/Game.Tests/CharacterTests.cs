/*
 * Checks how the school's characters behave in play. Each test enters the school in a mode through
 * School.Enter as "Johnny" and starts the chase with Gc.ActivateSpoopMode. Most then send every
 * other character away with Only, move characters or the player by hand, run waits, and assert on
 * printed sound lines and on fields of the characters and the player. Characters are reached by
 * their index in Gc.characters. Day toggles the day/night setting in the menu: one toggle is
 * expected to leave character 7 inactive, and two toggles leave character 9 inactive.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.School;

namespace Game.Tests
{
    public class CharacterTests
    {
        private static Play AtSchool(string mode, params string[] menuCalls) => School.Enter(mode, false, "Johnny", menuCalls);
        private static Player Player => Object.FindObjectOfType<Player>();

        private const string Day = "MainMenuSettings.ToggleDayNightMode";

        private static T Character<T>(int i) where T : Component => Gc.characters[i].GetComponent<T>();

        /// <summary>Sends away every character but the given ones, so that none of the others grabs or pushes the player.</summary>
        private static void Only(params int[] kept)
        {
            // Indices are matched with Contains, so a kept index outside the array simply has no
            // effect.
            for (int i = 0; i < Gc.characters.Length; i++) if (!kept.Contains(i)) Gc.characters[i].SetActive(false);
        }

        [Fact]
        public void GottaSweepSetsOutOnItsSweepAndBumpsThePlayerAndCharacters()
        {
            using var play = AtSchool("Free Run");
            Gc.ActivateSpoopMode();
            var sweep = Character<GottaSweep>(2);
            string printed = play.Run("wait 79");
            Assert.DoesNotContain("gottaSweep", printed);
            // No sweep sound is expected in the first 79 s; the loop then polls one second at a
            // time, up to 62 s more, for the moment it sets out.
            for (int s = 0; s < 62 && !printed.Contains("[sound] gottaSweep on gsAudio"); s++) printed = play.Run("wait 1");
            Assert.Contains("[sound] gottaSweep on gsAudio", printed);
            Vector3 home = new Vector3(-30, 4, -40);
            play.Run("wait 1");
            // One second after setting out it is more than 10 units from (-30, 4, -40).
            Assert.True((sweep.transform.position - home).magnitude > 10);
            sweep.transform.position = Player.transform.position;
            Assert.Contains("[sound] sweepBump on gsAudio", play.Run("wait 0.1"));
            // It also bumps other characters: placing it together with Gc.playtime 60 units away
            // from the player prints a second bump.
            sweep.transform.position = Gc.playtime.transform.position = Player.transform.position + new Vector3(-40, 0, 60);
            Assert.Contains("[sound] sweepBump on gsAudio", play.Run("wait 0.1"));
        }

        [Fact]
        public void CraftersSeenWithAllNotebooksChargesSpinsAndWarpsThePlayer()
        {
            using var play = AtSchool("Free Run");
            Gc.currentNotebooks = 7;
            Gc.ActivateSpoopMode();
            Only(0, 5);
            var crafters = Character<Crafters>(5);
            play.Run("turn 90");
            string printed = play.Run("wait 1.5");
            // Seven notebooks, and turning 90 degrees to see it, make it angry within 1.5 s and
            // switch it to its second sprite.
            Assert.Contains("[sound] craftersAngry on aacAudio", printed);
            Assert.Same(crafters.aacSprites[1], crafters.aacSpriteRender.sprite);
            play.Run("wait 4");
            Assert.True(crafters.attacking);
            play.Run("wait 21");
            // Unity's == null is true for a destroyed object, so this shows it has been destroyed
            // within 21 s, with the player left at x −95, z 65.
            Assert.True(crafters == null);
            Assert.Equal(new Vector2(-95, 65), new Vector2(Player.transform.position.x, Player.transform.position.z));
        }

        [Fact]
        public void ClockatokClickedWhenReadyRingsDeafensBaldiAndRunsOff()
        {
            using var play = AtSchool("Story");
            Gc.ActivateSpoopMode();
            Only(0, 6);
            var clock = Character<Clocker>(6);
            play.Run("wait 0.1");
            clock.wanderTime = 0; // its 45-60 s of wandering over
            play.Run("wait 0.1");
            clock.transform.position = Player.transform.position + new Vector3(0, 0, 6);
            // Placed 6 units in front of the player, it is expected to show the hand cursor, so a
            // click reaches it.
            Assert.Contains("CursorHand: Hand cursor", play.Run("wait 0.1", "look"));
            Assert.Contains("[sound] clockatokRing on clockerAudio", play.Run("click"));
            // After the ring, Gc.baldi cannot hear for about 5 s (4.5 to 5 once the click's frame
            // has passed).
            Assert.InRange(Gc.baldi.antiHearingTime, 4.5f, 5f);
            play.Run("wait 5.1");
            Assert.Equal(35f, clock.agent.speed);
            // Once deafening ends it runs off at speed 35 toward one of the clockerWarps points.
            Assert.Contains(Gc.aiLocSelector.clockerWarps, w => (w.position - clock.agent.destination).magnitude < 0.01f);
        }

        [Fact]
        public void AGlitchingClockatokHalvesThePlayersSpeedForTenSeconds()
        {
            using var play = AtSchool("Story");
            Gc.ActivateSpoopMode();
            var clock = Character<Clocker>(6);
            clock.forceGlitch = true;
            clock.transform.position = Player.transform.position + new Vector3(0, 0, 6);
            Assert.Contains("[sound] clockatokGlitch on clockerAudio", play.Run("click"));
            // The glitch halves the default speeds of 10 walking and 16 running to 5 and 8 for ten
            // seconds.
            Assert.Equal((5f, 8f), (Player.walkSpeed, Player.runSpeed));
            play.Run("wait 10.1");
            Assert.Equal((10f, 16f), (Player.walkSpeed, Player.runSpeed));
        }

        [Fact]
        public void TestHeadBlindsThePlayerWithBlackFogThenLetsGo()
        {
            using var play = AtSchool("Free Run", Day, Day);
            Gc.ActivateSpoopMode();
            Assert.False(Gc.characters[9].activeSelf);
            Only(7);
            var head = Character<TestHead>(7);
            // Within 12 s it blinds the player: black fog of density 0.05, its sprite hidden and
            // events paused.
            string printed = play.Run("wait 12");
            Assert.Contains("[sound] testHeadBlind on testHeadAudio", printed);
            Assert.Equal(Color.black, RenderSettings.fogColor);
            Assert.Equal(0.05f, RenderSettings.fogDensity);
            Assert.False(head.testHeadSprite.activeSelf);
            Assert.True(head.eventManager.pauseEvents);
            play.Run("hold S 2");
            // InvariantCulture keeps a decimal point in the wait command, whatever the machine's
            // culture; the 2 s margin after blindedCooldown lets the fog clear.
            play.Run("wait " + (head.blindedCooldown + 2).ToString(System.Globalization.CultureInfo.InvariantCulture));
            Assert.Equal(0f, RenderSettings.fogDensity);
            Assert.True(head.testHeadSprite.activeSelf);
            Assert.False(head.eventManager.pauseEvents);
        }

        [Fact]
        public void TestHeadStandsStillWhileWatchedAndRushesOnceLookedAway()
        {
            using var play = AtSchool("Free Run", Day, Day);
            Gc.ActivateSpoopMode();
            Only(7);
            var head = Character<TestHead>(7);
            play.Run("turn 90");
            Assert.Contains("[sound] testHeadSpotted on testHeadAudio", play.Run("wait 1"));
            Vector3 at = head.transform.position;
            play.Run("wait 5");
            // While it is watched it stays put for 5 s, even though its speed is 60.
            Assert.Equal(at, head.transform.position);
            Assert.Equal(60f, head.speed);
            // Turning another 90 degrees looks away, and it reaches the player and blinds within
            // 1.5 s.
            Assert.Contains("[sound] testHeadBlind", play.Run("turn 90", "wait 1.5"));
        }

        [Fact]
        public void ZerothPrizeSlowsThePlayerForFiveSeconds()
        {
            using var play = AtSchool("Free Run");
            Gc.ActivateSpoopMode();
            Character<ZerothPrize>(8).transform.position = Player.transform.position;
            Assert.Contains("[sound] zerothPrizeStun on zpAudio", play.Run("wait 0.1"));
            // The stun quarters the speeds, from 10 and 16 to 2.5 and 4, for five seconds.
            Assert.Equal((2.5f, 4f), (Player.walkSpeed, Player.runSpeed));
            play.Run("wait 5");
            Assert.Equal((10f, 16f), (Player.walkSpeed, Player.runSpeed));
        }

        [Fact]
        public void CloudyCopterStopsAtABlowPointAndBlowsWind()
        {
            using var play = AtSchool("Free Run", Day);
            Gc.ActivateSpoopMode();
            var copter = Character<CloudyCopter>(9);
            Assert.False(Gc.characters[7].activeSelf);
            Assert.Contains("[sound] hereComesTheWind (loop) on cloudyAudio", play.Run("wait 41"));
            Vector3 point = copter.blowPoints[copter.blowPointId].position;
            // Within 41 s it stops at its blow point (z to one decimal place) and turns on only
            // that point's wind object.
            Assert.Equal(point.z, copter.transform.position.z, 1);
            Assert.True(copter.windObjects[copter.blowPointId].activeSelf);
            Assert.Equal(1, copter.windObjects.Count(w => w.activeSelf));
        }

        [Fact]
        public void TheWindPushesThePlayerTowardItsEndUntilThePlayerLeavesIt()
        {
            using var play = AtSchool("Free Run", Day);
            Gc.ActivateSpoopMode();
            Only(9);
            var copter = Character<CloudyCopter>(9);
            play.Run("wait 0.1");
            // Zeroing the cooldown lets the 9 s wait bring it to a blow point.
            copter.cooldown = 0;
            play.Run("wait 9");
            CloudyCopterWind wind = copter.cloudyWinds[copter.blowPointId];
            float z = copter.blowPoints[copter.blowPointId].position.z;
            Player.transform.position = new Vector3(0, 4, z - 5);
            play.Run("wait 1");
            Assert.True(Player.inWind);
            // One second in the wind pushes the player 8 back, from z − 5 to z − 13.
            Assert.Equal(z - 5 - 8 * 1, Player.transform.position.z, 0);
            play.Run("hold W 1");
            // Walking at 10 against the wind's 8 nets +2 in the second of holding W, to z − 11.
            Assert.Equal(z - 13 + 2, Player.transform.position.z, 0);
            play.Run("wait 3");
            // Three more seconds at 8 would reach z − 35, but the player stops between z − 32 and
            // z − 30 where the wind ends, and leaves it.
            Assert.InRange(Player.transform.position.z, z - 32, z - 30);
            Assert.False(Player.inWind);
            Assert.Equal(0, wind.charsInWind);
        }

        [Fact]
        public void DisGuiserHidesThenStealsAnItem()
        {
            using var play = AtSchool("Free Run");
            Gc.CollectItem(2);
            Gc.CollectItem(11);
            Gc.ActivateSpoopMode();
            Only(10);
            var dg = Character<DisGuiser>(10);
            play.Run("wait 0.1");
            // Right after spoop mode starts it hides, which shows as exactly one of its hiding
            // spots made inactive.
            Assert.Equal(1, dg.locsToHideAt.Count(l => !l.gameObject.activeSelf));
            play.Run("wait 20.1");
            dg.transform.position = Player.transform.position;
            string printed = play.Run("wait 0.1");
            Assert.Contains("[sound] dgTakeItem on dgAudio", printed);
            // Of the two collected items, one is taken, leaving a single filled slot.
            Assert.Equal(1, Gc.item.Count(i => i != 0));
            Assert.Contains("[sound] dgTimeToHide", play.Run("wait 3"));
        }

        [Fact]
        public void DisGuiserTakesOnlyFromFilledSlotsAndTheAppleWithIt()
        {
            using var play = AtSchool("Free Run");
            Gc.ActivateSpoopMode();
            Only(10);
            var dg = Character<DisGuiser>(10);
            play.Run("wait 20.1");
            dg.transform.position = Player.transform.position;
            // With every slot empty it plays dgNoItems instead of taking anything, then goes back
            // to hiding.
            Assert.Contains("[sound] dgNoItems on dgAudio", play.Run("wait 0.1"));
            Assert.Contains("[sound] dgTimeToHide", play.Run("wait 4"));
            Gc.item[2] = 13;
            Gc.baldi.playerHasApple = true;
            play.Run("wait 20.1");
            dg.transform.position = Player.transform.position;
            Assert.Contains("[sound] dgTakeItem", play.Run("wait 0.1"));
            // The item put in slot 2 is taken, leaving all five slots 0, and playerHasApple is
            // cleared along with it.
            Assert.Equal(new int[5], Gc.item);
            Assert.False(Gc.baldi.playerHasApple);
        }

        [Fact]
        public void DisGuiserHidesAtEverySpotIncludingTheLast()
        {
            using var play = AtSchool("Free Run");
            Gc.ActivateSpoopMode();
            Only(10);
            var dg = Character<DisGuiser>(10);
            var used = new System.Collections.Generic.HashSet<int>();
            for (int n = 0; n < 40; n++)
            {
                dg.FindALocation();
                int spot = System.Array.FindIndex(dg.locsToHideAt, l => !l.gameObject.activeSelf);
                Assert.Equal(1, dg.locsToHideAt.Count(l => !l.gameObject.activeSelf));
                Vector3 at = dg.locsToHideAt[spot].position;
                // Each call leaves exactly one spot inactive and puts the character on that spot
                // at height 4.
                Assert.Equal(new Vector3(at.x, 4, at.z), dg.transform.position);
                used.Add(spot);
            }
            // If the spot were drawn uniformly, 40 draws would miss a given one of the four spots
            // with chance (3/4)^40, about 1 in 100,000; the last index, 3, has to appear too.
            Assert.Equal(new[] { 0, 1, 2, 3 }, used.OrderBy(i => i));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void TheDismantledClockatokHintsToSignInWhenGuestNotificationsAreOn(bool notifications)
        {
            // A single ToggleGuestNotifications call turns the notifications on, so the default is
            // off.
            using var play = AtSchool("Story", notifications ? new[] { "MainMenuSettings.ToggleGuestNotifications" } : new string[0]);
            string printed = play.Run("turn 90", "hold W 2", "turn 45", "hold W 2");
            Assert.Equal(notifications, printed.Contains("[notification] Sign into a GameJolt account to unlock this trophy!"));
        }
    }
}
