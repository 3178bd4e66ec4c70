// The school scenes: "School Remastered", "School Classic" and their party versions, from one
// builder. The player starts in a long hall at (0, 4, 0) facing +z (north); everything the player
// uses stands beside the hall at x = +8 (east, heading 90) or x = -8 (west, heading 270), one
// thing every 10 units of z, so walking north and turning to a side aims at it (see README).
// The characters wait south of the start, inactive until the hostile phase.
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>What stands east of the hall, by z.</summary>
        public static readonly (float z, string name)[] EastSide =
        {
            (0, "Notebook1"), (10, "VendingMachineBsoda"), (20, "VendingMachineZesty"), (30, "Notebook2"),
            (40, "VendingMachineRandom"), (50, "VendingMachineScissors"), (60, "Notebook3"), (70, "RareMachine"),
            (80, "Phone"), (90, "Notebook4"), (100, "TapePlayer"), (110, "WaterFountain"), (120, "Notebook5"),
            (130, "OfficeDoor"), (140, "ClassroomDoor"), (150, "SwingingDoor"), (160, "Notebook6"), (170, "Poster"),
            (200, "Notebook7"), (240, "Elevator0"),
        };

        /// <summary>
        /// Indexed by item id: id 0 is the empty slot and ids 1 to 15 are real items. Pickup uses
        /// an entry both for the object name, with spaces turned to underscores, and for its label.
        /// School places ids 1 to 15 west of the hall at z = (id - 1) * 10, so Bsoda (id 2) stands
        /// at z = 10 and Principal Banner (id 15) at z = 140.
        /// </summary>
        private static readonly string[] ItemNames =
        {
            "Nothing", "Alarm Clock", "Bsoda", "Handy Dollar", "Swinging Door Lock", "Principal's Key", "Quarter",
            "Safety Scissors", "Baldi's Least Favorite Tape", "Dangerous Teleporter", "WD-NoSquee (Door Type)",
            "Energy Flavored Zesty Bar", "Big Ol' Boots", "An Apple For Baldi", "Chewsi Speedy Bar", "Principal Banner",
        };

        /// <summary>
        /// Each scene is registered as a lambda, so School is not called here and builds a fresh
        /// level every time the delegate is invoked.
        /// </summary>
        private static void SchoolScenes()
        {
            EngineLoop.RegisterScene("School Remastered", () => School(false, 0));
            EngineLoop.RegisterScene("School Classic", () => School(true, 0));
            // The two party scenes pass different levels, 1 and 2. Both make the exit trigger's
            // inPartyMode true, because that flag is only partyLevel > 0.
            EngineLoop.RegisterScene("School Classic Party", () => School(true, 1));
            EngineLoop.RegisterScene("School Remastered Party", () => School(false, 2));
        }

        /// <summary>
        /// Looks the name up in EastSide and stands it at x = 8, y = 5. For example, East("Phone")
        /// gives (8, 5, 80). A name missing from the table makes First throw.
        /// </summary>
        private static Vector3 East(string name) => new Vector3(8, 5, EastSide.First(e => e.name == name).z);

        /// <summary>
        /// The order of steps carries dependencies. Places must run before the three characters
        /// read its wanderTarget. gc.baldi must exist before the phone, tape player, doors and
        /// swinging door copy it. The tutor must exist before the math machines and EventParts. The
        /// notebooks must exist before the math machines hide two of them. The inactive holder
        /// objects must be set before the partial methods fill them.
        /// </summary>
        private static void School(bool classicMap, int partyLevel)
        {
            GameJoltObjects();
            // The data manager is made first because the cursor layer, the player and the
            // achievement popup all take it.
            PlayerDataManager data = DataManager();
            CursorLayer(data);
            var gc = Build.Comp<GameController>("GameController");
            gc.playerDataMan = data;

            // The player, its camera rig and the HUD.
            Player player = PlayerObject(data, gc);
            // PlayerObject has already placed the player at (0, 4, 0). CameraRig reads that
            // position, so the rig starts at (0, 5, 0) and the game-over camera at (0, 5, -10).
            gc.playerScript = player;
            gc.playerTransform = player.transform;
            gc.playerCamScript = CameraRig(player);
            gc.mainCamera = gc.playerCamScript.playerCam.GetComponent<Camera>();
            gc.cameraTransform = gc.playerCamScript.transform;
            gc.gameOverCam = gc.playerCamScript.gameOverCam.GetComponent<Camera>();
            InputAxes("Turn X", "Forward", "Strafe");
            // Hud must run here, before the characters and events. Playtime puts its jump counter
            // under player.jumpropeScreen, and RandomEvents hangs its event box under
            // player.playerHud; both are created by Hud.
            Hud(gc, player);

            // Sounds: 0 effects, 1 school music, 2 maths music.
            gc.gameOverDelay = 2;
            gc.gcAudioSources = new[] { Source("GameAudio", false), Source("SchoolMusic", true), Source("MathMusic", true) };
            // Clip only sets a length. At 44,100 samples a second, 60 seconds gives 2,646,000
            // samples.
            gc.gcAudioSources[1].clip = Clip("schoolMusic", 60);
            gc.gcAudioSources[2].clip = Clip("mathMusic", 60);
            // Each name becomes a clip of the default 2 seconds, that is 88,200 mono samples. The
            // clips keep the order of this list, so an index into gcAudioClips follows the
            // position of its name here.
            gc.gcAudioClips = new[]
            {
                "bsodaSpray", "noSqueeSpray", "gameOverJingle", "spoopModeStart", "teleport", "elevatorAlarm", "achievementJingle",
                "prizeLineMobile", "itemFoundJingle", "raceIntro", "raceMusic", "raceAllNotebooks", "raceWon", "raceLost",
                "prizeLineController", "principalBanned", "principalBack", "partyHatFound", "halloweenMusic",
            }.Select(n => Clip(n)).ToArray();
            gc.baldiPrize = Clip("prizeLineKeyboard", 7);
            gc.baldiAllNotebooks = Clip("allNotebooksLine", 4);
            // Both arrays hold 12 entries left at the default Color, with every channel zero.
            gc.lightingColors = new Color[12];
            gc.halloweenLighting = new Color[12];
            // The game controller gets the same array instance as ItemNames, not a copy.
            gc.itemNames = ItemNames;
            // Five slots, matching the five itemSlot images that Hud builds and the five selector
            // offsets. The offsets run from -160 to 160 in steps of 80, so slot 2 is centred at 0.
            gc.item = new int[5];
            gc.itemSelectOffset = new[] { -160f, -80f, 0f, 80f, 160f };
            gc.halloweenDecor = Build.Obj("HalloweenDecor", null, false);
            Label(gc.halloweenDecor, "Halloween decorations");
            gc.achievementManager = AchievementPopup(data);
            // The selector must be built before the characters, because Baldi, Playtime and First
            // Prize all take its wanderer and wanderTarget.
            gc.aiLocSelector = Places();

            // The tutor at the start, with the quarter it gives after the first quiz.
            gc.baldiTutor = Tutor(new Vector3(0, 4, -12), gc, null);
            gc.tutorBaldi = gc.baldiTutor.gameObject;
            // Id 6 is the Quarter. It stands between the player's start and the tutor and stays
            // inactive until it is shown.
            ItemPickup quarter = Pickup(gc, player, 6, new Vector3(0, 5, -6));
            quarter.gameObject.SetActive(false);
            gc.baldiQuarter = quarter.gameObject;

            // Characters: 0 Baldi, 1 Playtime, 2 Gotta Sweep, 3 the principal, 4 1st Prize, 5 Crafters, 6 Clocker,
            // 7 Test Head (night), 8 Zeroth Prize, 9 Cloudy Copter (day), 10 DisGuiser. All wait, inactive, south of the start.
            string[] characterNames = { "Baldi", "Playtime", "Gotta Sweep", "Principal", "1st Prize", "Crafters", "Clockatok", "Test Head", "0th Prize", "Cloudy Copter", "DisGuiser" };
            // Character i waits at x = i * 10 - 50, z = -40. Baldi (0) stands at x = -50, First
            // Prize (4) at x = -10 and DisGuiser (10) at x = 50.
            gc.characters = new GameObject[characterNames.Length];
            for (int i = 0; i < characterNames.Length; i++)
            {
                gc.characters[i] = Build.Obj(characterNames[i], null, false);
                gc.characters[i].transform.position = new Vector3(i * 10 - 50, 4, -40);
            }
            // These three add their components to objects 0, 1 and 4 from the loop above, so they
            // must follow it.
            gc.baldi = BaldiCharacter(gc, player);
            gc.playtime = PlaytimeCharacter(gc, player);
            gc.firstPrize = FirstPrizeCharacter(gc, player);

            // Along the hall: notebooks and the maths quiz, machines, doors and the rest (east), items (west).
            GameObject quiz = MathQuizPrefab();
            // Index 0 holds Notebook1. So notebooks[5] and notebooks[6], used by the math
            // machines, are Notebook6 at z = 160 and Notebook7 at z = 200.
            Notebook[] notebooks = Enumerable.Range(1, 7).Select(i => NotebookAt(gc, player, quiz, "Notebook" + i, East("Notebook" + i))).ToArray();
            // Starts at id 1, so "Nothing" never gets a pickup.
            for (int id = 1; id < ItemNames.Length; id++) Pickup(gc, player, id, new Vector3(-8, 5, (id - 1) * 10));
            foreach (string machine in new[] { "VendingMachineBsoda", "VendingMachineZesty", "VendingMachineRandom", "VendingMachineScissors", "RareMachine" })
                Vending(machine, East(machine));
            foreach (string name in new[] { "Phone", "TapePlayer" })
            {
                // The phone and the tape player each get a 2-unit solid box and a 30-second clip,
                // and both take gc.baldi, which must already be set.
                AntiHearing anti = Build.Fill(Solid(Build.Comp<AntiHearing>(name), East(name), new Vector3(2, 2, 2)));
                anti.baldi = gc.baldi;
                anti.antiHearingClip = Clip(name == "Phone" ? "phoneCall" : "tapeSounds", 30);
            }
            var fountain = Solid(Build.Comp<WaterFountain>("WaterFountain"), East("WaterFountain"), new Vector3(2, 2, 2));
            fountain.tag = "Drinking Fountain";
            fountain.playerScript = player;
            fountain.player = player.transform;
            fountain.distance = 10;
            // The office door is stored both on the game controller and on the player.
            gc.officeDoor = DoorAt("OfficeDoor", East("OfficeDoor"), gc, player);
            player.officeDoor = gc.officeDoor;
            DoorAt("ClassroomDoor", East("ClassroomDoor"), gc, player);
            // Placed at x = 12 rather than through East. It fills the gap that Walls leaves in the
            // faculty room's west wall, between z = 63 and z = 67.
            DoorAt("FacultyRoomDoor", new Vector3(12, 5, 65), gc, player);
            Walls();
            var swing = Trigger(Build.Comp<SwingingDoor>("SwingingDoor"), East("SwingingDoor"), new Vector3(1, 6, 4));
            swing.doorAudioClips = new[] { Clip("doorSwing", 1), Clip("doorLocked", 1), Clip("doorUnlocked", 1) };
            // Build.Fill runs before lockBarrier is read two lines below. No line here sets
            // lockBarrier, so Fill has to set it first.
            Build.Fill(swing, 3, ("doorRenderers", 2));
            swing.tag = "SwingingDoor";
            swing.lockBarrier.enabled = false;
            swing.baldi = gc.baldi;
            // The script and the poster model are separate objects. The script's objectName is set
            // to "Poster", the name given to the model built on the next line.
            var poster = Build.Comp<ClickablePoster>("PosterScript");
            // The poster opens its page within 6 units, so it hangs nearer the hall.
            Solid(Build.Obj("Poster"), East("Poster") + new Vector3(-2.5f, 0, 0), new Vector3(0.2f, 3, 3));
            poster.objectName = "Poster";
            poster.urlToOpen = "https://gamejolt.com";
            poster.playerTransform = player.transform;
            poster.playerScript = player;
            // The clock hangs at y = 8 on the west side at z = 150, above the line of pickups,
            // which ends at z = 140.
            var clock = Build.Comp<SimpleClock>("Clock");
            clock.transform.position = new Vector3(-8, 8, 150);
            clock.clockTimeText = Build.Text("ClockTime", clock.transform, "");
            // The machines take Notebook6 and Notebook7, and MathMachineAt deactivates those two
            // notebooks.
            gc.mathMachines = new[] { MathMachineAt(gc, player, "MathMachineA", notebooks[5]), MathMachineAt(gc, player, "MathMachineB", notebooks[6]) };
            // Four lamps, 10 units up the hall's centre, at z = 0, 60, 120 and 180.
            gc.ceilingLamps = Enumerable.Range(0, 4).Select(i => Lamp(gc, new Vector3(0, 10, i * 60))).ToArray();
            // Both elevators stand at z = 240, one on each side of the hall. Elevator0 matches the
            // last entry of EastSide.
            gc.elevators = new[] { ElevatorAt(gc, "Elevator0", new Vector3(8, 4, 240)), ElevatorAt(gc, "Elevator1", new Vector3(-8, 4, 240)) };
            var exit = Build.Comp<ElevatorTrigger>("InElevatorTrigger (0)");
            // The exit trigger spans x from -10 to 10 and is 2 units deep at z = 250, just north
            // of the two elevators.
            Trigger(exit, new Vector3(0, 4, 250), new Vector3(20, 8, 2));
            exit.gameController = gc;
            exit.isClassicMap = classicMap;
            exit.inPartyMode = partyLevel > 0;
            exit.partyModeLvl = partyLevel;

            // The objects of the other parts of the level, started by the game controller.
            gc.itemPrefabs = new[] { AlarmClockPrefab(), BsodaPrefab() };
            // These holders are created empty and inactive. EventParts, and presumably
            // FinaleParts, later add the components to them, so they must be assigned before those
            // calls.
            gc.randomEventsObj = Build.Obj("RandomEvents", null, false);
            gc.portalController = Build.Obj("PortalController", null, false);
            gc.evilStudents = Enumerable.Range(0, 3).Select(i => Build.Obj("EvilStudent" + i, null, false)).ToArray();
            gc.studentRaceObjects = new[] { "RaceRival", "RaceHud", "RaceIntroScreen", "RaceStartGate", "RaceTrack" }.Select(n => Build.Obj(n, null, false)).ToArray();
            gc.specialBalloon = Build.Obj("SpecialBalloon", null, false);
            gc.cafeteriaCakes = Enumerable.Range(0, 4).Select(i => Build.Obj("MiniCake" + i, null, false)).ToArray();
            FinaleParts(gc, player);
            CharacterParts(gc, player);
            // EventParts reads gc.baldiTutor, randomEventsObj, portalController, evilStudents,
            // specialBalloon and studentRaceObjects, all of which are set above.
            EventParts(gc, player);
            // This call runs last, after every other field is assigned. The array sizes match
            // other parts: itemTextures holds 16, like ItemNames and the 16 item models, and
            // eventSystems holds 0.
            Build.Fill(gc, 0, ("skyboxMaterials", 6), ("playerSprites", 6), ("cursorTextures", 8), ("itemTextures", 16), ("eventSystems", 0));
        }

        /// <summary>Wires the hostile phase's characters 2, 3, 5-10 (SchoolCharacters.cs).</summary>
        static partial void CharacterParts(GameController gc, Player player);

        /// <summary>Wires the random events, portals, balloons, evil students, the race and the faculty room (SchoolEvents.cs).</summary>
        static partial void EventParts(GameController gc, Player player);

        /// <summary>
        /// When gc is null, no player model is made. School always passes its controller. Walking
        /// speed is 10, running speed 16, and stamina runs to 100 at a rate of 10.
        /// </summary>
        private static Player PlayerObject(PlayerDataManager data, GameController gc)
        {
            var player = Build.Comp<Player>("Player");
            player.tag = "Player";
            player.transform.position = new Vector3(0, 4, 0);
            player.playerRb = player.gameObject.AddComponent<Rigidbody>();
            // The capsule is 4 units high, with the player's centre at y = 4.
            player.gameObject.AddComponent<CapsuleCollider>().height = 4;
            player.playerDataMan = data;
            player.walkSpeed = 10;
            player.runSpeed = 16;
            player.maxStamina = 100;
            player.staminaRate = 10;
            if (gc != null) gc.playerModel = Build.Comp<SpriteRenderer>("PlayerModel", player.transform);
            return player;
        }

        /// <summary>
        /// The camera that follows the player (tagged MainCamera), the game-over camera (inactive) and
        /// the global KeybindManager that applies the saved keys to the player.
        /// </summary>
        private static PlayerCamera CameraRig(Player player)
        {
            // The rig starts 1 unit above the player. The game-over camera is a separate inactive
            // object 10 units south of the rig.
            var camRig = Build.Comp<PlayerCamera>("PlayerCamera");
            camRig.transform.position = player.transform.position + new Vector3(0, 1, 0);
            camRig.playerObject = player.gameObject;
            camRig.playerScript = player;
            camRig.lockMouse = true;
            camRig.playerCam = Build.Obj("Main Camera", camRig.transform);
            camRig.playerCam.AddComponent<Camera>().tag = "MainCamera";
            camRig.gameOverCam = Build.Obj("GameOverCamera", null, false);
            // Both cameras carry the MainCamera tag. Only the follow camera is active at first.
            camRig.gameOverCam.AddComponent<Camera>().tag = "MainCamera";
            camRig.gameOverCam.transform.position = player.transform.position + new Vector3(0, 1, -10);
            // Only one KeybindManager is created, and it is bound to this player.
            Build.Comp<KeybindManager>("KeybindManager").player = player;
            return camRig;
        }

        /// <summary>
        /// Every HUD element is a child of PlayerHud, and the player keeps that object as
        /// playerHud.
        /// </summary>
        private static void Hud(GameController gc, Player player)
        {
            Transform hud = Build.Obj("PlayerHud").transform;
            player.playerHud = hud.gameObject;
            gc.notebookText = Build.Text("NotebookText", hud, "");
            gc.itemText = Build.Text("ItemText", hud, "");
            gc.detentionText = Build.Text("DetentionText", hud, "");
            player.staminaBar = Slider("StaminaBar", hud, 0, 100);
            player.playerReticle = Build.Comp<RawImage>("Reticle", hud);
            player.jumpropeScreen = Build.Obj("JumpropeScreen", hud, false);
            gc.itemSlotObjs = new GameObject[5];
            gc.itemSlot = new RawImage[5];
            // Builds five slot images and keeps each image and its object in parallel arrays with
            // matching indices.
            for (int i = 0; i < 5; i++)
            {
                gc.itemSlot[i] = Build.Comp<RawImage>("ItemSlot" + i, hud);
                gc.itemSlotObjs[i] = gc.itemSlot[i].gameObject;
            }
            gc.itemSelect = Build.Obj("ItemSelect", hud).AddComponent<RectTransform>();
            // Sixteen hidden item models, one per entry of ItemNames.
            gc.itemModels = Enumerable.Range(0, 16).Select(i => Build.Obj("ItemModel" + i, hud, false)).ToArray();
            gc.genuineModeObjs = Enumerable.Range(0, 8).Select(i => Build.Obj("GenuineModeFrame" + i, hud, false)).ToArray();
            // Of the eight genuine-mode frames, only the last gets a RawImage.
            gc.genuineModeObjs[7].AddComponent<RawImage>();
            // The timer bar runs from 0 to 120 and starts full. The bar, its text and its icon are
            // then hidden together.
            gc.timerBar = Slider("TimerBar", hud, 0, 120);
            gc.timerBar.value = 120;
            gc.timerText = Build.Text("TimerText", hud, "");
            gc.timerObjects = new[] { gc.timerBar.gameObject, gc.timerText.gameObject, Build.Obj("TimerIcon", hud) };
            foreach (GameObject o in gc.timerObjects) o.SetActive(false);
            gc.pauseScreen = Build.Obj("PauseScreen", hud, false);
            Label(gc.pauseScreen, "Paused: press Y to quit, N to resume");
            gc.cursorHand = Build.Obj("CursorHand", hud, false);
            gc.cursorHand.AddComponent<RawImage>();
            Label(gc.cursorHand, "Hand cursor");
            gc.hackerText = Build.Obj("HackerText", hud, false);
            Label(gc.hackerText, "Playing as the hacker");
            gc.bannedPrincipalIcon = Build.Obj("BannedPrincipalIcon", hud, false);
            Label(gc.bannedPrincipalIcon, "Principal banned");
            gc.bootsTransform = Build.Obj("BootsOverlay", hud, false).AddComponent<RectTransform>();
            gc.mobileHud = MobileHud(gc, player);
            gc.minimapCam = Build.Obj("MinimapCamera", null, false);
            gc.minimapDisplays = new[] { Build.Obj("MinimapDisplay", hud, false), Build.Obj("MinimapFrame", hud, false) };
            Label(gc.minimapDisplays[0], "Minimap");
        }

        /// <summary>
        /// playOnAwake is false, so a source makes no sound until it is played from code. loop
        /// follows the flag, which School sets only for the music sources.
        /// </summary>
        private static AudioSource Source(string name, bool loop)
        {
            var source = Build.Comp<AudioSource>(name);
            source.playOnAwake = false;
            source.loop = loop;
            return source;
        }

        /// <summary>
        /// Builds a mono clip at 44,100 Hz whose sample count is (int)(seconds * 44100). For
        /// example, 0.5 seconds gives 22,050 samples and the default 2 seconds gives 88,200.
        /// </summary>
        private static AudioClip Clip(string name, float seconds = 2) => AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);

        /// <summary>A collider of the given size on the component's object, placed at the position.</summary>
        private static T Solid<T>(T component, Vector3 position, Vector3 size) where T : Component
        {
            component.transform.position = position;
            (component.GetComponent<BoxCollider>() ?? component.gameObject.AddComponent<BoxCollider>()).size = size;
            return component;
        }

        /// <summary>
        /// The GameObject overload goes through the object's transform, so it places and sizes the
        /// same BoxCollider as the generic form.
        /// </summary>
        private static GameObject Solid(GameObject go, Vector3 position, Vector3 size) => Solid(go.transform, position, size).gameObject;

        /// <summary>A trigger box of the given size on the component's object, placed at the position.</summary>
        private static T Trigger<T>(T component, Vector3 position, Vector3 size) where T : Component
        {
            // Solid has just sized the one BoxCollider on the object, so isTrigger applies to that
            // collider.
            Solid(component, position, size).GetComponent<BoxCollider>().isTrigger = true;
            return component;
        }

        /// <summary>
        /// Solid walls, 10 high: round the site (x -115 to 55, z -50 to 265); the office (x 8 to 28,
        /// z 122 to 136) and the classroom (z 136 to 148) east of the hall, each with its door in the
        /// west wall; the faculty room (x 12 to 28, z 60 to 70) with its door at z 65 in the west wall;
        /// the mystery room (x -110 to -90, z -5 to 15), whose east wall leaves the gap (z 0 to 10)
        /// that the mystery-room wall fills.
        /// </summary>
        private static void Walls()
        {
            // Each row is x1, z1, x2, z2. The office's west wall leaves a door gap from z = 128 to
            // 132 around the office door at 130, and another from 138 to 142 around the classroom
            // door at 140.
            float[][] walls =
            {
                new float[] { -115, -50, 55, -50 }, new float[] { -115, 265, 55, 265 }, new float[] { -115, -50, -115, 265 }, new float[] { 55, -50, 55, 265 },
                new float[] { 8, 122, 28, 122 }, new float[] { 8, 136, 28, 136 }, new float[] { 8, 148, 28, 148 }, new float[] { 28, 122, 28, 148 },
                new float[] { 8, 122, 8, 128 }, new float[] { 8, 132, 8, 138 }, new float[] { 8, 142, 8, 148 },
                new float[] { 12, 60, 28, 60 }, new float[] { 12, 70, 28, 70 }, new float[] { 28, 60, 28, 70 }, new float[] { 12, 60, 12, 63 }, new float[] { 12, 67, 12, 70 },
                new float[] { -110, -5, -90, -5 }, new float[] { -110, 15, -90, 15 }, new float[] { -110, -5, -110, 15 }, new float[] { -90, -5, -90, 0 }, new float[] { -90, 10, -90, 15 },
            };
            foreach (float[] w in walls)
                Solid(Build.Obj("Wall"), new Vector3((w[0] + w[2]) / 2, 5, (w[1] + w[3]) / 2), new Vector3(Mathf.Max(w[2] - w[0], 1), 10, Mathf.Max(w[3] - w[1], 1)));
        }

        /// <summary>Points the characters wander to, and the warp points of the teleporter and the clock.</summary>
        private static AILocSelect Places()
        {
            var places = Build.Comp<AILocSelect>("AILocSelector");
            places.wanderTarget = Build.Obj("WanderTarget").transform;
            // Makes count points named name0, name1 and so on as children of the selector, each
            // placed by the given function.
            Transform[] Points(string name, int count, Func<int, Vector3> at) =>
                Enumerable.Range(0, count).Select(i => { Transform t = Build.Obj(name + i, places.transform).transform; t.position = at(i); return t; }).ToArray();
            // Hallway points lie at z = 0 to 200, 40 apart. Room points alternate x = 20 and x =
            // -20 at z = 20, 70, 120 and 170. Teleporter warps lie at y = 0, z = 15 to 215.
            // Clocker warps lie at z = 30 to 210.
            places.hallwayPoints = Points("HallwayPoint", 6, i => new Vector3(0, 4, i * 40));
            places.roomPoints = Points("RoomPoint", 4, i => new Vector3(i % 2 == 0 ? 20 : -20, 4, i * 50 + 20));
            places.teleporterWarps = Points("TeleporterWarp", 5, i => new Vector3(0, 0, i * 50 + 15));
            places.clockerWarps = Points("ClockerWarp", 4, i => new Vector3(0, 4, i * 60 + 30));
            return places;
        }

        /// <summary>The tutor, for the school's game controller or for the ending.</summary>
        private static TutorBaldi Tutor(Vector3 position, GameController gc, Ending ending)
        {
            var tutor = Build.Comp<TutorBaldi>("TutorBaldi");
            tutor.transform.position = position;
            tutor.gameController = gc;
            tutor.ending = ending;
            tutor.tutorValues = new int[4];
            tutor.billboard = tutor.gameObject.AddComponent<Billboard>();
            // The foreach below relies on this Fill call having created the seven shirt decals.
            // All of them start hidden.
            Build.Fill(tutor, 2, ("tutorRenderers", 13), ("tutorColorMats", 10), ("tutorShirtDecals", 7));
            foreach (GameObject decal in tutor.tutorShirtDecals) decal.SetActive(false);
            return tutor;
        }

        private static ItemPickup Pickup(GameController gc, Player player, int id, Vector3 position)
        {
            // The object name comes from ItemNames with spaces replaced; id 6 gives
            // "Item_Quarter". The id must be within 0 to 15, or indexing throws.
            var pickup = Solid(Build.Comp<ItemPickup>("Item_" + ItemNames[id].Replace(' ', '_')), position, new Vector3(2, 2, 2));
            pickup.tag = "Item";
            pickup.gameController = gc;
            pickup.player = player.transform;
            pickup.distance = 10;
            pickup.itemId = id;
            Build.Fill(pickup);
            Label(pickup.gameObject, ItemNames[id]);
            return pickup;
        }

        private static Notebook NotebookAt(GameController gc, Player player, GameObject quiz, string name, Vector3 position)
        {
            var notebook = Solid(Build.Comp<Notebook>(name), position, new Vector3(1, 2, 2));
            notebook.tag = "Notebook";
            notebook.gameController = gc;
            // The notebook's notebook field points back to its own component.
            notebook.notebook = notebook;
            notebook.player = player.transform;
            notebook.mathGame = quiz;
            notebook.distance = 10;
            Build.Fill(notebook);
            return notebook;
        }

        /// <summary>The maths quiz that a notebook copies: MathGame with its NumberPad child wired to it.</summary>
        private static GameObject MathQuizPrefab()
        {
            // The quiz is built as a live object with all its children and fields in place, then
            // handed to MakePrefab as the final step.
            var quiz = Build.Comp<MathGame>("MathGame");
            quiz.problemReady = new bool[3];
            quiz.endDelay = 3;
            quiz.answerInput = Build.Comp<InputField>("AnswerInput", quiz.transform);
            quiz.currentProblemText = Build.Text("ProblemTitle", quiz.transform, "");
            quiz.problemTexts = new TMP_Text[] { Build.Text("Operand1", quiz.transform, ""), Build.Text("Sign", quiz.transform, ""), Build.Text("Operand2", quiz.transform, "") };
            quiz.secretMessageBox = Build.Obj("SecretMessageBox", quiz.transform, false);
            quiz.secretMessageText = Build.Text("SecretMessage", quiz.secretMessageBox.transform, "");
            quiz.baldiFeedObject = Build.Obj("BaldiFeed", quiz.transform);
            quiz.baldiFeed = quiz.baldiFeedObject.AddComponent<Animator>();
            quiz.mathGameRects = Enumerable.Range(0, 3).Select(i => Build.Obj("MathGameRect" + i, quiz.transform).AddComponent<RectTransform>()).ToArray();
            quiz.baldiMathNumbers = Enumerable.Range(0, 10).Select(i => Clip("number" + i, 1)).ToArray();
            quiz.baldiMathEnums = new[] { Clip("plus", 1), Clip("minus", 1), Clip("times", 1) };
            quiz.baldiMathIntros = new[] { Clip("quizIntroKeyboard", 3), Clip("quizIntroControllerTouch", 3) };
            // Problems 1 to 3 plus the impossible problem make four clips.
            quiz.baldiMathProblems = Enumerable.Range(1, 3).Select(i => Clip("problem" + i, 1)).Append(Clip("impossibleProblem", 1)).ToArray();
            quiz.baldiMathPraises = new[] { Clip("good", 1), Clip("great", 1), Clip("excellent", 1), Clip("niceJob", 1) };
            quiz.baldiMathEquals = Clip("equals", 1);
            quiz.baldiScreech = Clip("screech", 1);
            Build.Fill(quiz, 3, ("playerPortSprites", 6));
            // The NumberPad is a child of the quiz and points back to it. This link is set before
            // the quiz becomes a prefab.
            var pad = Build.Comp<NumberPad>("NumberPad", quiz.transform);
            pad.mathGame = quiz;
            Build.Fill(pad, 2);
            return EngineLoop.MakePrefab(quiz.gameObject);
        }

        private static void Vending(string name, Vector3 position)
        {
            var machine = Build.Fill(Solid(Build.Comp<VendingMachine>(name), position, new Vector3(2, 4, 3)), 3);
            // The out-of-order sign comes from Fill and is hidden and labelled afterwards, so a
            // new machine starts in working order.
            machine.outOfOrderObj.SetActive(false);
            Label(machine.outOfOrderObj, "Out of order");
        }

        private static Door DoorAt(string name, Vector3 position, GameController gc, Player player)
        {
            // The door has two colliders. Its own 1 × 6 × 4 box becomes the trigger. A thinner 0.5
            // × 6 × 4 solid box on a Barrier child at the same spot is the barrier.
            var door = Solid(Build.Comp<Door>(name), position, new Vector3(1, 6, 4));
            door.tag = "Door";
            door.doorTrigger = door.GetComponent<BoxCollider>();
            door.doorTrigger.isTrigger = true;
            door.doorBarrier = Solid(Build.Comp<BoxCollider>("Barrier", door.transform), position, new Vector3(0.5f, 6, 4));
            door.player = player.transform;
            door.openingDistance = 10;
            door.baldi = gc.baldi;
            door.doorAudioClips = new[] { Clip("doorOpen", 1), Clip("doorClose", 1) };
            Build.Fill(door, 2);
            return door;
        }

        private static MathMachine MathMachineAt(GameController gc, Player player, string name, Notebook notebook)
        {
            // The machine stands at x = -12, level with its notebook's z.
            float z = notebook.transform.position.z;
            var machine = Build.Comp<MathMachine>(name);
            machine.transform.position = new Vector3(-12, 4, z);
            machine.location = machine.transform.position;
            machine.numbers = new int[2];
            machine.tutorBaldi = gc.baldiTutor;
            machine.associatedNotebook = notebook.gameObject;
            // Hidden from the start, so the notebook starts (and checks the save) when the machine shows it.
            notebook.gameObject.SetActive(false);
            // One balloon for each answer 0-9, west of the hall 4 units apart, so each is reached alone.
            machine.mmBalloons = new MathMachineBalloon[10];
            for (int v = 0; v < 10; v++)
            {
                var balloon = Build.Comp<MathMachineBalloon>(name + "Balloon" + v);
                // The balloons run from z - 16 to z + 20 at x = -3. For Notebook6 at z = 160 that
                // is 144 to 180.
                balloon.transform.position = new Vector3(-3, 5, z - 16 + v * 4);
                balloon.tag = "MathBalloon";
                balloon.mmbCollider = balloon.gameObject.AddComponent<SphereCollider>();
                balloon.value = v;
                balloon.player = player.transform;
                balloon.distance = 5;
                balloon.gameController = gc;
                balloon.mathMachine = machine;
                Build.Fill(balloon);
                machine.mmBalloons[v] = balloon;
            }
            machine.problemTexts = Enumerable.Range(0, 4).Select(i => Build.Text(name + "Display" + i, machine.transform, "")).ToArray();
            // Three named clips followed by praise0 to praise6 make ten clips of 1 second each.
            machine.mmAudioClips = new[] { "correct", "incorrect", "tutorSad" }.Concat(Enumerable.Range(0, 7).Select(i => "praise" + i)).Select(n => Clip(n, 1)).ToArray();
            Build.Fill(machine, 2);
            return machine;
        }

        private static CeilingLamp Lamp(GameController gc, Vector3 position)
        {
            var lamp = Build.Comp<CeilingLamp>("CeilingLamp");
            lamp.transform.position = position;
            lamp.gameController = gc;
            return Build.Fill(lamp, 3);
        }

        private static Elevator ElevatorAt(GameController gc, string name, Vector3 position)
        {
            var elevator = Trigger(Build.Comp<Elevator>(name), position, new Vector3(4, 8, 4));
            elevator.gameController = gc;
            elevator.elevatorClips = new[] { Clip("elevatorOpen", 1), Clip("elevatorClose", 1), Clip("shutterLower", 1) };
            Build.Fill(elevator, 2, ("elevatorDoorMats", 5));
            // The shutter is moved to the ground (y = 0) under the elevator.
            elevator.elevatorShutter.transform.position = new Vector3(position.x, 0, position.z);
            // Every barrier is switched off, so both elevators start open.
            foreach (BoxCollider barrier in elevator.elevatorBarriers) barrier.enabled = false;
            return elevator;
        }

        private static GameObject AlarmClockPrefab()
        {
            var clock = Build.Fill(Build.Comp<AlarmClock>("AlarmClock"));
            return EngineLoop.MakePrefab(clock.gameObject);
        }

        private static GameObject BsodaPrefab()
        {
            var spray = Build.Comp<BsodaSpray>("BsodaSpray");
            // The spray moves at 20 and has a trigger box on a rigidbody, so it passes through
            // what it touches rather than bouncing.
            spray.moveSpeed = 20;
            spray.bsodaRb = spray.gameObject.AddComponent<Rigidbody>();
            spray.gameObject.AddComponent<BoxCollider>().isTrigger = true;
            return EngineLoop.MakePrefab(spray.gameObject);
        }

        /// <summary>
        /// A character's object: tagged NPC, a trigger capsule on a kinematic rigidbody (so that its
        /// trigger meets doors and portals) and a NavMesh agent.
        /// </summary>
        private static NavMeshAgent Walker(GameObject go)
        {
            go.tag = "NPC";
            go.AddComponent<Rigidbody>().isKinematic = true;
            var body = go.AddComponent<CapsuleCollider>();
            body.isTrigger = true;
            body.height = 4;
            var agent = go.AddComponent<NavMeshAgent>();
            // With an acceleration of 1000, agents reach their speed almost at once. The speed
            // stays at the agent's default unless the caller sets it, as Playtime (20) and First
            // Prize (25) do.
            agent.acceleration = 1000;
            return agent;
        }

        private static Baldi BaldiCharacter(GameController gc, Player player)
        {
            var baldi = gc.characters[0].AddComponent<Baldi>();
            baldi.agent = Walker(baldi.gameObject);
            // Baldi's speed of 50 is set on the component, not on the agent, unlike the other two
            // characters.
            baldi.baseTime = 3;
            baldi.minWait = 0.5f;
            baldi.speed = 50;
            baldi.player = player.transform;
            baldi.playerScript = player;
            baldi.gameController = gc;
            baldi.wanderer = gc.aiLocSelector;
            baldi.wanderTarget = gc.aiLocSelector.wanderTarget;
            baldi.baldiAudioClips = new[] { Clip("rulerSlap", 0.5f), Clip("eatingApple", 3) };
            return Build.Fill(baldi, 4);
        }

        private static Playtime PlaytimeCharacter(GameController gc, Player player)
        {
            var playtime = gc.characters[1].AddComponent<Playtime>();
            playtime.agent = Walker(playtime.gameObject);
            playtime.agent.speed = 20;
            playtime.player = player;
            playtime.wanderer = gc.aiLocSelector;
            playtime.wanderTarget = gc.aiLocSelector.wanderTarget;
            // The jump counter sits under the player's jump-rope screen, which only exists once
            // Hud has run.
            playtime.jumpText = Build.Text("JumpCount", player.jumpropeScreen.transform, "");
            playtime.playtimeAudioClips = new[] { Clip("letsPlay"), Clip("jumpCounted", 0.5f), Clip("playtimeDone"), Clip("playtimeSad") };
            return Build.Fill(playtime);
        }

        private static FirstPrize FirstPrizeCharacter(GameController gc, Player player)
        {
            var prize = gc.characters[4].AddComponent<FirstPrize>();
            prize.agent = Walker(prize.gameObject);
            prize.agent.speed = 25;
            prize.player = player.transform;
            prize.gameController = gc;
            prize.wanderer = gc.aiLocSelector;
            prize.wanderTarget = gc.aiLocSelector.wanderTarget;
            // First Prize gets a push speed of 20 and a spin speed of 180, separate from its agent
            // speed of 25.
            prize.pushSpeed = 20;
            prize.spinSpeed = 180;
            prize.fpAudioClips = new[] { Clip("iSeeYou"), Clip("wiresCut") };
            return Build.Fill(prize, 2);
        }
    }
}
