// The scenes after the school: "Ending" (bad, normal and true endings), "Win" (the classic map),
// "CakeEnding" (after the party schools) and "EasterEggEnd"; and the school's finale parts: the
// cafeteria cakes and the easter-egg hunt.
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        private static void EndingScenes()
        {
            EngineLoop.RegisterScene("Ending", Ending);
            EngineLoop.RegisterScene("Win", Win);
            EngineLoop.RegisterScene("CakeEnding", CakeEnding);
            EngineLoop.RegisterScene("EasterEggEnd", EasterEggEnd);
        }

        /// <summary>The player and its camera rig at a start point, facing north.</summary>
        private static Player EndingPlayer(PlayerDataManager data, Vector3 start)
        {
            Player player = PlayerObject(data, null);
            player.transform.position = start;
            player.staminaBar = Slider("StaminaBar", null, 0, 100);
            CameraRig(player);
            InputAxes("Turn X", "Forward", "Strafe");
            return player;
        }

        /// <summary>
        /// The last hall: the player starts at z = 150; the tutor waits at z = 170 and warps to its
        /// office by z = 215; a brick wall at z = 225 and the ending door at z = 235 stand before
        /// the exit elevator at z = 250, with the darkness coming south from z = 320.
        /// </summary>
        private static void Ending()
        {
            GameJoltObjects();
            PlayerDataManager data = DataManager();
            CursorLayer(data);
            Player player = EndingPlayer(data, new Vector3(0, 4, 150));

            var ending = Trigger(Build.Comp<Ending>("ExitElevator"), new Vector3(0, 4, 250), new Vector3(20, 8, 2));
            ending.playerDataMan = data;
            ending.player = player;
            ending.elevatorTransform = ending.transform;
            ending.achievementManager = AchievementPopup(data);
            ending.endingAudioClips = new[] { "normalEnding", "trueEndingIntro", "tutorWarp", "darknessMusic", "achievementJingle", "trueEndingOutro", "tutorTeleport" }.Select(n => Clip(n, 3)).ToArray();
            ending.baldiOhhhh = Clip("baldiOhhhh", 3);
            ending.normalEndingObjects = new[] { Build.Obj("NormalEndingScreen", null, false) };
            Label(ending.normalEndingObjects[0], "You escaped the school!");
            ending.trueEndingScreen = Build.Obj("TrueEndingScreen", null, false);
            Label(ending.trueEndingScreen, "You escaped the darkness!");
            ending.badEndingScreen = Build.Obj("BadEndingScreen", null, false);
            Label(ending.badEndingScreen, "The hacker got out... and Baldi knows it.");
            ending.brickWall = Solid(Build.Obj("BrickWall"), new Vector3(0, 4, 225), new Vector3(40, 10, 1));
            ending.elevatorDistSlider = Slider("ElevatorDistance", null, -200, 0);
            ending.elevatorDistObjects = new[] { ending.elevatorDistSlider.gameObject, Build.Obj("ElevatorDistanceLabel") };
            Label(ending.elevatorDistObjects[1], "Distance to the elevator");
            foreach (GameObject o in ending.elevatorDistObjects) o.SetActive(false);
            ending.mobileHud = MobileHud(player);

            ending.baldiTransform = Tutor(new Vector3(0, 4, 170), null, ending).transform;

            // The shadow chaser, inactive until the tutor's warp, and the darkness it brings.
            var dark = Build.Comp<DarkBaldi>("ShadowBaldi", null, false);
            dark.transform.position = new Vector3(0, 4, 150);
            dark.agent = Walker(dark.gameObject);
            dark.baseTime = 2;
            dark.dbWait = 2;
            dark.speed = 40;
            dark.ending = ending;
            dark.playerScript = player;
            dark.player = player.transform;
            dark.playerCam = Object.FindObjectOfType<PlayerCamera>();
            dark.dbAudioClips = new[] { Clip("shadowStep", 0.5f), Clip("shadowCatch", 2) };
            dark.darkness = new[] { Darkness(dark, player, "Darkness", new Vector3(0, 4, 320), new Vector3(60, 10, 2), true), Darkness(dark, player, "SweepingDarkness", new Vector3(0, 4, 180), new Vector3(4, 10, 2), false) };
            foreach (GameObject o in dark.darkness) o.SetActive(false);
            Build.Fill(dark);
            ending.shadowBaldi = dark.gameObject;

            var door = Build.Comp<DoorEnding>("EndingDoor");
            door.transform.position = new Vector3(0, 4, 235);
            door.player = player.transform;
            door.openingDistance = 10;
            door.doorBarrier = DoorPart("DoorBarrier", door.transform, new Vector3(20, 8, 1), false);
            door.doorTrigger = DoorPart("DoorTrigger", door.transform, new Vector3(20, 8, 3), true);
            door.invisibleBarrier = DoorPart("InvisibleBarrier", door.transform, new Vector3(20, 8, 0.5f), false);
            // A kinematic body makes the door's parts one collider, so its trigger's messages reach DoorEnding.
            door.gameObject.AddComponent<Rigidbody>().isKinematic = true;
            door.doorAudioClips = new[] { Clip("doorOpen", 1), Clip("doorClose", 1) };
            Build.Fill(door, 2);
            Build.Fill(ending);
        }

        private static MeshCollider DoorPart(string name, Transform door, Vector3 scale, bool trigger)
        {
            var part = Build.Comp<MeshCollider>(name, door);
            part.transform.localScale = scale;
            part.isTrigger = trigger;
            return part;
        }

        /// <summary>The main darkness moves south with the shadow chaser; the other sweeps across the hall.</summary>
        private static GameObject Darkness(DarkBaldi dark, Player player, string name, Vector3 at, Vector3 size, bool main)
        {
            var darkness = Trigger(Build.Comp<DarkBaldiObject>(name), at, size);
            darkness.mainDarkness = main;
            darkness.darkBaldi = dark;
            darkness.playerTransform = player.transform;
            darkness.movePos = new[] { new Vector3(-15, 4, at.z), new Vector3(15, 4, at.z) };
            darkness.moveSpeed = 10;
            return darkness.gameObject;
        }

        private static void Win()
        {
            GameJoltObjects();
            var win = Build.Comp<ClassicModeWin>("ClassicModeWin");
            win.playerDataMan = DataManager();
            win.winClip = Clip("winJingle", 6);
            Build.Fill(win);
            Label(Build.Obj("WinScreen"), "You win! You escaped the classic school!");
        }

        /// <summary>
        /// The party room: the player starts at the door (z = 0); the cake stands at z = 20 and
        /// the boss camera's trigger at z = 10, off to the east (x = 10); the floor door opens at z = 30.
        /// </summary>
        private static void CakeEnding()
        {
            GameJoltObjects();
            PlayerDataManager data = DataManager();
            CursorLayer(data);
            Player player = EndingPlayer(data, new Vector3(0, 4, 0));

            var manager = Build.Comp<CakeEndingManager>("CakeEndingManager");
            manager.playerScript = player;
            manager.endingAudio = Source("BirthdayMusic", true);
            manager.baldiAudio = Source("BaldiVoice", false);
            manager.baldiAudio.clip = Clip("baldiHappyBirthday", 4);
            manager.baldiAudio.playOnAwake = true;
            manager.birthdayMusic = Clip("birthdayMusic", 60);
            manager.playerBlow = Clip("playerBlow", 1);
            manager.baldiThatWasnt = Clip("baldiThatWasnt", 3);
            manager.newLightingColor = new Color(0.2f, 0, 0, 1);
            manager.mobileHud = MobileHud(player);

            var cake = Trigger(Build.Comp<CakeEndingCakeCollider>("BirthdayCake"), new Vector3(0, 4, 20), new Vector3(4, 8, 4));
            cake.cakeEm = manager;
            cake.candleObject = Enumerable.Range(0, 3).Select(i => Build.Obj("Candle" + i, cake.transform)).ToArray();
            Label(cake.candleObject[0], "Candles lit");
            manager.cakeEcc = cake;

            var bossZone = Trigger(Build.Comp<CakeEndingBossfightCollider>("BossCameraZone"), new Vector3(10, 4, 10), new Vector3(4, 8, 4));
            bossZone.cakeEm = manager;
            bossZone.playerScript = player;
            bossZone.spinnerBossCam = Build.Obj("SpinnerBossCamera", null, false);
            Label(bossZone.spinnerBossCam, "The spinning boss is watching you");
            cake.cakeEbc = bossZone;

            var floorDoor = Trigger(Build.Comp<CakeEndingFloorErrCollider>("FloorErrDoor", null, false), new Vector3(0, 4, 30), new Vector3(6, 8, 2));
            floorDoor.playerScript = player;
            floorDoor.birthdayAudio = manager.endingAudio;
            floorDoor.floorErrTeaser = Clip("floorErrTeaser", 6);
            floorDoor.teaserImage = Build.Obj("TeaserImage", null, false);
            Label(floorDoor.teaserImage, "To be continued...");
            manager.floorErrDoor = floorDoor.gameObject;
            Build.Fill(manager);
        }

        /// <summary>The hidden room: the dancer stands ahead of the player, who starts at the origin facing north.</summary>
        private static void EasterEggEnd()
        {
            GameJoltObjects();
            PlayerDataManager data = DataManager();
            CursorLayer(data);
            Player player = EndingPlayer(data, new Vector3(0, 4, 0));
            var ending = Build.Comp<EasterEggEnding>("EasterEggEnding");
            ending.player = player;
            ending.mobileHud = MobileHud(player);
            ending.characters = new[] { "Dancers", "Watcher", "Crowd" }.Select(n => Build.Obj(n)).ToArray();
            ending.characters[0].SetActive(false);
            ending.characters[2].SetActive(false);
            ending.dancingBaldi = Build.Comp<SpriteRenderer>("DancingBaldi");
            ending.dancingBaldi.transform.position = new Vector3(0, 3.78f, 10);
            // The last is the song the dance and the glitch after it play to.
            ending.danceBaldiClips = Enumerable.Range(0, 5).Select(i => Clip("dance" + i, i == 4 ? 45 : 3)).ToArray();
            Build.Fill(ending, 3, ("danceBaldiSprites", 5));
        }

        /// <summary>The cafeteria cakes (quiz code 70483) and the easter-egg hunt, west of the hall at x = -30.</summary>
        private static void FinaleParts(GameController gc, Player player)
        {
            for (int i = 0; i < gc.cafeteriaCakes.Length; i++)
            {
                GameObject go = gc.cafeteriaCakes[i];
                go.name = "MiniCake";
                Solid(go, new Vector3(-30, 5, 25 + i * 10), new Vector3(2, 2, 2));
                var cake = go.AddComponent<CakeScript>();
                cake.ps = player;
                cake.gc = gc;
                cake.playerTransform = player.transform;
                cake.cakeObject = go;
                cake.cakeLayers = Enumerable.Range(0, 3).Select(l => Build.Obj("CakeLayer" + l, go.transform)).ToArray();
            }

            var hunt = Trigger(Build.Comp<EasterEggManager>("EasterEggElevator"), new Vector3(-30, 4, 255), new Vector3(4, 8, 4));
            hunt.gameController = gc;
            hunt.easterEggsLeft = 3;
            Build.Fill(hunt);
            for (int i = 0; i < hunt.easterEggsLeft; i++)
            {
                var egg = Trigger(Build.Comp<EasterEggTrigger>("EasterEgg" + i), new Vector3(-30, 4, 105 + i * 50), new Vector3(2, 8, 2));
                egg.easterEggMan = hunt;
                egg.eeTrigClips = new[] { Clip("eggFound", 1), Clip("allEggsFound", 2) };
                Build.Fill(egg);
            }
        }
    }
}
