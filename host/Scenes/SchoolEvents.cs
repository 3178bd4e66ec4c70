// The school's events and extras, started by the game controller: the random events (fog, the
// lockdown test, the party in the principal's office, the mystery room), the portals of Portal
// Chaos, the party balloons and the special balloon, the evil student trio, the student race's
// rival and track, the faculty room, the party hats and the odd pumpkin. They stand off the
// hall's aim lines: at x = ±20 or farther, in the office behind the office door (x = 8 to 28,
// z = 122 to 136), or west of (-85, 5), where the code puts a player the mystery room shuts
// out. The tutor gets a trigger that the rival and the player reach.
using System.Linq;
using UnityEngine;
using UnityEngine.AI;

namespace Host
{
    public static partial class Scenes
    {
        static partial void EventParts(GameController gc, Player player)
        {
            // The rival finds the tutor by this name.
            gc.baldiTutor.name = "Tutor Baldi";
            Trigger(gc.baldiTutor.transform, gc.baldiTutor.transform.position, new Vector3(3, 6, 3));
            RandomEvents(gc, player);
            Vector3[] portalSpots = { new Vector3(20, 4, 25), new Vector3(-20, 4, 75), new Vector3(20, 4, 175), new Vector3(-20, 4, 225) };
            gc.portalController.AddComponent<PortalController>().portals = portalSpots.Select((p, i) => PortalAt(gc.portalController.transform, i, p)).ToArray();
            for (int i = 0; i < gc.evilStudents.Length; i++)
            {
                var student = gc.evilStudents[i].AddComponent<EvilStudent>();
                student.transform.position = new Vector3(i * 20 - 20, 4, -25);
                student.agent = Walker(student.gameObject);
                student.playerTransform = player.transform;
                Label(student.gameObject, "Evil student");
            }
            var special = gc.specialBalloon.AddComponent<BalloonSpecial>();
            special.transform.position = new Vector3(-20, 6, 60);
            special.agent = special.gameObject.AddComponent<NavMeshAgent>();
            special.agent.acceleration = 1000;
            special.playerTransform = player.transform;
            Label(special.gameObject, "Special balloon");
            Race(gc);
            var faculty = Trigger(Build.Comp<FacultyTrigger>("FacultyRoom"), new Vector3(20, 4, 65), new Vector3(10, 8, 6));
            faculty.player = player;
            PartyHatsAndPumpkin(gc, player);
        }

        /// <summary>
        /// The 20 party hats east of the rooms, z = 10 to 200 in id order, one every 10, even ids at
        /// x = 36 and odd ids at x = 50, each clicked from x = 43: no two stand within 16 of each other,
        /// so no spot reaches two. The odd pumpkin stands north of them (x = 39, z = 215).
        /// </summary>
        private static void PartyHatsAndPumpkin(GameController gc, Player player)
        {
            for (int id = 0; id < 20; id++)
            {
                var hat = Solid(Build.Comp<PartyHat>("PartyHat" + id), new Vector3(id % 2 == 0 ? 36 : 50, 5, id * 10 + 10), new Vector3(1, 1, 1));
                hat.tag = "PartyHat";
                hat.partyHatId = id;
                hat.partyHatObject = hat.gameObject;
                hat.gameController = gc;
                hat.player = player.transform;
                hat.gamemodeApperance = "";
                hat.updatePlayerPref = true;
            }
            var pumpkin = Build.Fill(Trigger(Build.Comp<JSPumpkin>("OddPumpkin"), new Vector3(39, 4, 215), new Vector3(4, 8, 4)));
            pumpkin.gc = gc;
        }

        /// <summary>
        /// The event manager on the random-events object, its HUD box, the event machine's screen (x = -20,
        /// z = 5), two lockdown doors beside the hall, the party in the office east of the office door and
        /// the mystery room.
        /// </summary>
        private static void RandomEvents(GameController gc, Player player)
        {
            var events = gc.randomEventsObj.GetComponent<RandomEventManager>() ?? gc.randomEventsObj.AddComponent<RandomEventManager>();
            events.gameController = gc;
            events.player = player;
            events.eventBox = Build.Obj("EventBox", player.playerHud.transform, false);
            events.eventText = Build.Text("EventText", events.eventBox.transform, "");
            events.eventMachineText = Build.Text("EventMachineText", Build.Obj("EventMachine").transform, "");
            events.eventMachineText.transform.parent.position = new Vector3(-20, 5, 5);
            events.eventAudio = new[] { Source("EventAudio", false), Source("PartyMusic", true) };
            events.eventAudio[1].clip = Clip("partyMusic", 30);
            events.eventAudioClips = new[] { Clip("bellRing", 3), Clip("fogMusic", 20), Clip("lockdownAnnouncement", 4), Clip("lockdownDoorMoving", 1), Clip("lockdownDoorShut", 1) };
            events.lockdownDoors = new[] { new Vector3(20, 10, 45), new Vector3(-20, 10, 95) }
                .Select((p, i) => Solid(Build.Obj("LockdownDoor" + i), p, new Vector3(1, 8, 8))).ToArray();

            events.partyBalloons = Build.Obj("PartyBalloons", null, false);
            for (int i = 0; i < 4; i++)
            {
                var balloon = Build.Comp<Balloon>(i == 0 ? "RedBalloon" : "PartyBalloon" + i, events.partyBalloons.transform);
                balloon.transform.position = new Vector3(14 + i * 4, 5, 130);
                balloon.balloonRb = balloon.gameObject.AddComponent<Rigidbody>();
                var body = balloon.gameObject.AddComponent<SphereCollider>();
                body.isTrigger = true;
                body.radius = 1;
                balloon.radius = 1;
                (balloon.minX, balloon.maxX, balloon.minZ, balloon.maxZ) = (10, 26, 124, 134);
                (balloon.minDirectionTime, balloon.maxDirectionTime) = (2, 5);
                balloon.randomizeSpeed = true;
                balloon.isRedBalloon = i == 0;
            }
            events.partyItem = Pickup(gc, player, 11, new Vector3(20, 5, 130)).gameObject;
            events.partyItem.name = "PartyGift";
            events.partyItem.SetActive(false);

            events.mysteryDoor = Build.Obj("MysteryRoomDoor", null, false);
            events.mysteryDoor.transform.position = new Vector3(-90, 5, 5);
            Label(events.mysteryDoor, "Mystery room door");
            events.mysteryWall = Solid(Build.Obj("MysteryRoomWall"), new Vector3(-90, 5, 5), new Vector3(1, 8, 10));
            Trigger(Build.Obj("MysteryRoom").transform, new Vector3(-100, 4, 5), new Vector3(18, 8, 18));
        }

        /// <summary>A portal beside the hall; each warps to nine points along the hall.</summary>
        private static Portal PortalAt(Transform controller, int i, Vector3 position)
        {
            var portal = Trigger(Build.Comp<Portal>("Portal" + i, controller), position, new Vector3(4, 8, 4));
            portal.portalAudio = Source("PortalAudio" + i, false);
            portal.portalAudio.transform.SetParent(portal.transform, false);
            portal.portalClips = new[] { Clip("portalAppear", 1), Clip("portalWarp", 1) };
            portal.portalObj = Build.Obj("PortalModel" + i, portal.transform, false);
            Label(portal.portalObj, "Portal");
            portal.warpLocs = Enumerable.Range(0, 9).Select(w => { Transform t = Build.Obj("PortalWarp" + i + "_" + w, portal.transform).transform; t.position = new Vector3(0, 0, w * 25 + 5); return t; }).ToArray();
            return portal;
        }

        /// <summary>
        /// The rival (race object 0) runs from beside the tutor to its own seven notebooks along x = -20,
        /// level with the player's, then back to the tutor; the HUD (1) counts its notebooks; the track (4)
        /// holds the notebooks.
        /// </summary>
        private static void Race(GameController gc)
        {
            GameObject[] race = gc.studentRaceObjects;
            var rival = race[0].AddComponent<StudentAIControlled>();
            rival.transform.position = new Vector3(-4, 4, -10);
            rival.studentAi = Walker(rival.gameObject);
            rival.gameController = gc;
            Label(rival.gameObject, "Rival student");
            rival.notebookTransforms = Enumerable.Range(1, 7).Select(i =>
            {
                GameObject notebook = Build.Obj("RaceNotebook" + i, race[4].transform);
                notebook.transform.position = new Vector3(-20, 4, EastSide.First(e => e.name == "Notebook" + i).z);
                Label(notebook, "Rival's notebook");
                return notebook.transform;
            }).Append(gc.baldiTutor.transform).ToArray();
            race[1].AddComponent<TMPro.TextMeshProUGUI>().text = "0/7";
        }
    }
}
