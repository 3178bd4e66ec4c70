// The school's hostile characters (2 Gotta Sweep, 5 Crafters, 6 Clockatok, 7 Test Head, 8 0th Prize,
// 9 Cloudy Copter, 10 DisGuiser) on the inactive objects in gc.characters, with what each one uses:
// Cloudy Copter's blow points in the hall and the wind each one blows south, DisGuiser's hiding
// spots (plants west and east of the hall) and the dismantled Clockatok behind the start.
using System.Linq;
using UnityEngine;
using UnityEngine.AI;

namespace Host
{
    public static partial class Scenes
    {
        static partial void CharacterParts(GameController gc, Player player)
        {
            GottaSweepCharacter(gc);
            CraftersCharacter(gc, player);
            ClockerCharacter(gc, player);
            TestHeadCharacter(gc, player);
            ZerothPrizeCharacter(gc, player);
            CloudyCopterCharacter(gc, player);
            DisGuiserCharacter(gc, player);
        }

        private static GottaSweep GottaSweepCharacter(GameController gc)
        {
            var sweep = gc.characters[2].AddComponent<GottaSweep>();
            sweep.agent = Walker(sweep.gameObject);
            sweep.agent.speed = 20;
            sweep.wanderer = gc.aiLocSelector;
            sweep.wanderTarget = gc.aiLocSelector.wanderTarget;
            sweep.gsAudioClips = new[] { Clip("gottaSweep", 2), Clip("sweepBump", 1) };
            return Build.Fill(sweep);
        }

        private static Crafters CraftersCharacter(GameController gc, Player player)
        {
            var crafters = gc.characters[5].AddComponent<Crafters>();
            crafters.agent = Walker(crafters.gameObject);
            crafters.agent.speed = 20;
            crafters.playerTransform = player.transform;
            crafters.baldiTransform = gc.baldi.transform;
            crafters.baldiNma = gc.baldi.agent;
            crafters.gameController = gc;
            crafters.wanderer = gc.aiLocSelector;
            crafters.wanderTarget = gc.aiLocSelector.wanderTarget;
            crafters.isClassicMap = Object.FindObjectOfType<ElevatorTrigger>().isClassicMap; // as the exit was built
            // Sprites: 0 calm, 1 angry, 2 seen up close.
            crafters.aacSpriteRender = Build.Comp<SpriteRenderer>("CraftersSprite", crafters.transform);
            crafters.aacAudioClips = new[] { Clip("craftersAngry", 2), Clip("craftersSpin", 1) };
            return Build.Fill(crafters, 3);
        }

        private static Clocker ClockerCharacter(GameController gc, Player player)
        {
            var clocker = gc.characters[6].AddComponent<Clocker>();
            clocker.agent = Walker(clocker.gameObject);
            clocker.player = player;
            clocker.baldi = gc.baldi;
            clocker.wanderer = gc.aiLocSelector;
            clocker.wanderTarget = gc.aiLocSelector.wanderTarget;
            clocker.clockerAudioClips = new[] { Clip("clockatokRing", 5), Clip("clockatokGlitch", 3) };
            Build.Fill(clocker);
            // A dismantled Clockatok lies south-west of the start. Its gc stays unset: the code shows
            // its sign-in hint only where no game controller is given.
            var dismantled = Build.Comp<ClockerDismantled>("ClockerDismantled");
            Trigger(dismantled, new Vector3(-20, 4, -20), new Vector3(3, 4, 3));
            return clocker;
        }

        private static TestHead TestHeadCharacter(GameController gc, Player player)
        {
            var head = gc.characters[7].AddComponent<TestHead>();
            head.agent = Walker(head.gameObject);
            head.speed = 5;
            head.agent.speed = head.speed;
            head.testHeadCollider = head.GetComponent<CapsuleCollider>();
            head.playerTransform = player.transform;
            head.testHeadRenderer = Build.Comp<SpriteRenderer>("TestHeadSprite", head.transform);
            head.testHeadSprite = head.testHeadRenderer.gameObject;
            // The random events' manager, whose fog event it leaves alone; the events' builder wires the rest.
            head.eventManager = gc.randomEventsObj.GetComponent<RandomEventManager>() ?? gc.randomEventsObj.AddComponent<RandomEventManager>();
            // Clips: 0 spotted, 1 watched, 2 blinding, 3 while the player is blind.
            head.testHeadClips = new[] { Clip("testHeadSpotted", 2), Clip("testHeadWatched", 2), Clip("testHeadBlind", 2), Clip("testHeadDark", 4) };
            return Build.Fill(head);
        }

        private static ZerothPrize ZerothPrizeCharacter(GameController gc, Player player)
        {
            var prize = gc.characters[8].AddComponent<ZerothPrize>();
            prize.agent = Walker(prize.gameObject);
            prize.agent.speed = 12.5f;
            prize.player = player;
            prize.wanderer = gc.aiLocSelector;
            prize.wanderTarget = gc.aiLocSelector.wanderTarget;
            prize.zpAudioClip = Clip("zerothPrizeStun", 2);
            return Build.Fill(prize);
        }

        /// <summary>
        /// Cloudy Copter and its three blow points in the hall (z = 60, 120, 200). The wind of each one
        /// fills the 30 units of hall south of it and pushes the player toward its far end.
        /// </summary>
        private static CloudyCopter CloudyCopterCharacter(GameController gc, Player player)
        {
            var copter = gc.characters[9].AddComponent<CloudyCopter>();
            copter.agent = Walker(copter.gameObject);
            float[] zs = { 60, 120, 200 };
            copter.blowPoints = zs.Select((z, i) => { Transform t = Build.Obj("BlowPoint" + i).transform; t.position = new Vector3(0, 4, z); return t; }).ToArray();
            copter.cloudyWinds = zs.Select((z, i) =>
            {
                var wind = Build.Comp<CloudyCopterWind>("CloudyWind" + i, null, false);
                Trigger(wind, new Vector3(0, 5, z - 15), new Vector3(10, 8, 30));
                wind.gameObject.layer = 2; // Ignore Raycast: clicks pass through the air
                wind.player = player;
                wind.speedMultiplier = 8;
                wind.windTransform = Build.Obj("CloudyWindEnd" + i, wind.transform).transform;
                wind.windTransform.position = new Vector3(0, 4, z - 40);
                wind.windMatSpeed = new[] { new Vector2(0, 0.5f), new Vector2(0, -0.25f) };
                return Build.Fill(wind, 2);
            }).ToArray();
            copter.windObjects = copter.cloudyWinds.Select(w => w.gameObject).ToArray();
            Build.Fill(copter);
            copter.cloudyAudio.clip = Clip("hereComesTheWind", 4);
            copter.cloudyAudio.loop = true;
            return copter;
        }

        /// <summary>DisGuiser and the four plants it takes the place of, 20 units off the hall.</summary>
        private static DisGuiser DisGuiserCharacter(GameController gc, Player player)
        {
            var dg = gc.characters[10].AddComponent<DisGuiser>();
            dg.agent = Walker(dg.gameObject);
            dg.dgCollider = dg.GetComponent<CapsuleCollider>();
            dg.gc = gc;
            dg.playerTransform = player.transform;
            dg.dgPlant = Build.Comp<SpriteRenderer>("DisGuiserPlant", dg.transform).gameObject;
            dg.dgNormal = Build.Comp<SpriteRenderer>("DisGuiserNormal", dg.transform).gameObject;
            dg.dgFoundSprite = Build.Comp<SpriteRenderer>("DisGuiserFound", dg.transform);
            dg.dgFound = dg.dgFoundSprite.gameObject;
            dg.locsToHideAt = Enumerable.Range(0, 4).Select(i =>
            {
                Transform plant = Build.Obj("Plant" + i).transform;
                plant.position = new Vector3(i % 2 == 0 ? -20 : 20, 4, 30 + i * 60);
                return plant;
            }).ToArray();
            dg.dgTimeToHide = Clip("dgTimeToHide", 2);
            dg.dgTakeItem = Clip("dgTakeItem", 2);
            dg.dgFoundMe = Clip("dgFoundMe", 2);
            dg.dgLaugh = Clip("dgLaugh", 2);
            dg.dgNoItems = Clip("dgNoItems", 2);
            return Build.Fill(dg, 0, ("dgDisappearSprites", 7));
        }
    }
}
