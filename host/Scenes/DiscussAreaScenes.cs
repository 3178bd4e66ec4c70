// The discussion area's scenes: the lobby ("Discussion Area Lobby", which the menu's discussion
// area button loads), where the player connects, sets a username and joins a room, and the area
// ("Discussion Area", DiscussAreaRoom.sceneName) with the chat, the news board, a seat and the
// portals, plus the networked player prefab "PhotonPrefabs/Player". The seven spawn points stand
// at z = 0, x = -3..3, facing +z (north): the seat is north at z = 20; a warp east at x = 20 leads
// past it to (0, 40), north of which, at z = 60, stands the portal to the school; the three maze
// ends stand west (x = -20, -70, -120, each warping to the next maze's start, the last back to
// z = -10).
using System.Linq;
using Photon.Pun;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        private const string PlayerPrefabPath = "PhotonPrefabs/Player";

        private static void DiscussAreaScenes()
        {
            EngineLoop.RegisterScene("Discussion Area Lobby", DiscussionAreaLobby);
            EngineLoop.RegisterScene("Discussion Area", DiscussionArea);
        }

        private static void DiscussionAreaLobby()
        {
            GameJoltObjects();
            PlayerDataManager data = DataManager();
            CursorLayer(data);
            Build.Comp<Camera>("LobbyCamera").tag = "MainCamera";
            GameObject loadScreen = Build.Obj("LoadingScreen", null, false);
            Label(loadScreen, "Loading...");

            var lobby = Build.Comp<DiscussAreaLobby>("LobbyController");
            lobby.playerDataMan = data;
            lobby.roomSize = 10;
            lobby.loadScreen = loadScreen;
            lobby.joinButton = Build.Comp<Button>("JoinButton");
            lobby.joinButtonText = Build.Text("JoinButtonText", lobby.joinButton.transform, "Connecting...");
            lobby.usernameInput = Build.Comp<InputField>("UsernameInput");
            lobby.usernameText = Build.Text("UsernameText", null, "Username: (not set)");

            var network = Build.Comp<DiscussAreaNetwork>("NetworkController");
            network.lobbyController = lobby;
            network.connectionText = Build.Text("ConnectionText", null, "Connecting To Photon...");
            network.lobbyStatsText = Build.Text("LobbyStatsText", null, "Getting Lobby Stats...");

            var room = Build.Comp<DiscussAreaRoom>("RoomController");
            room.loadingScreen = loadScreen;
            room.sceneName = "Discussion Area";
        }

        private static void DiscussionArea()
        {
            GameJoltObjects();
            PlayerDataManager data = DataManager();
            CursorLayer(data);
            Build.Comp<Camera>("Main Camera").tag = "MainCamera";
            InputAxes("Turn X", "Forward", "Strafe");
            if (Resources.Load<GameObject>(PlayerPrefabPath) == null) Resources.Register(PlayerPrefabPath, DiscussAreaPlayerPrefab());

            var chat = Build.Comp<DiscussAreaChat>("Environment");
            chat.pView = chat.gameObject.AddComponent<PhotonView>();
            chat.playerDataMan = data;
            chat.playerSpawns = Enumerable.Range(0, 7).Select(i => Build.Obj("PlayerSpawn" + i, chat.transform).transform).ToArray();
            for (int i = 0; i < 7; i++) chat.playerSpawns[i].position = new Vector3(i - 3, 1, 0);

            // The HUD, shown at start: the username, the chat feed and the reticle; the chat's input and
            // send button show only in chat mode; the mobile controls only on a mobile platform.
            chat.playerHud = Build.Obj("PlayerHud", null, false);
            Transform hud = chat.playerHud.transform;
            chat.usernameText = Build.Text("UsernameText", hud, "");
            chat.chatFeedText = Build.Text("ChatFeedText", hud, "");
            chat.playerReticle = Build.Comp<RawImage>("Reticle", hud);
            chat.chatFeedInput = Build.Comp<InputField>("ChatInput", hud, false);
            chat.chatFeedInput.onSubmit.AddListener(s => chat.SendAChatMessage());
            chat.chatFeedObjects = new[] { chat.chatFeedInput.gameObject, Build.Comp<Button>("SendButton", hud, false).gameObject };
            chat.toggleChatButton = Build.Comp<Button>("ToggleChatButton", hud, false).gameObject;
            MobileHud(chat);

            chat.latestNewsText = Build.Comp<TextMeshPro>("NewsBoard");
            chat.latestNewsText.text = "Latest News: loading...";
            chat.latestNewsText.transform.position = new Vector3(0, 3, -10);
            chat.testHead = Build.Obj("TestHead", null, false);
            Label(chat.testHead, "Test Head");
            chat.lightingColors = new Color[6];
            Build.Fill(chat, 0, ("skyboxMaterials", 2));

            // A seat north of the spawns; leaving it puts the player back south of it.
            var seat = Build.Comp<DiscussAreaSeat>("Seat");
            Trigger(seat, new Vector3(0, 1, 20), new Vector3(10, 4, 2));
            seat.nonSittingLoc = new Vector3(0, 1, 14);
            seat.tpLocation = Build.Obj("SeatExit").transform;
            seat.leaveSeatButton = HudButton("LeaveSeatButton", hud, seat.LeaveSeat, false).gameObject;

            // The portals: to the school (north, behind the seat), a plain warp (east), and the ends of the three mazes (west).
            GameObject portalLoading = Build.Obj("PortalLoadingScreen", null, false);
            Label(portalLoading, "Loading...");
            Portal(chat, portalLoading, "SchoolPortal", new Vector3(0, 1, 60), new Vector3(60, 4, 2), false, -1, Vector3.zero).sceneToLoad = "School Remastered";
            Portal(chat, portalLoading, "WarpPortal", new Vector3(20, 1, 0), new Vector3(2, 4, 30), true, -1, new Vector3(0, 0, 40));
            for (int maze = 1; maze <= 3; maze++)
                Portal(chat, portalLoading, "MazeEnd" + maze, new Vector3(30 - 50 * maze, 1, 0), new Vector3(2, 4, 30), true, maze,
                    maze < 3 ? new Vector3(-50 * maze, 0, 0) : new Vector3(0, 0, -10));
        }

        private static DiscussAreaCollider Portal(DiscussAreaChat chat, GameObject loading, string name, Vector3 position, Vector3 size, bool warp, int mazeId, Vector3 warpTo)
        {
            var portal = Build.Comp<DiscussAreaCollider>(name);
            Trigger(portal, position, size);
            portal.discussAreaChat = chat;
            portal.loadingScreen = loading;
            portal.warpInstead = warp;
            portal.mazeId = mazeId;
            portal.warpLocation = warpTo;
            return portal;
        }

        /// <summary>The avatar that PhotonNetwork.Instantiate copies: body, name tag, view and camera follower.</summary>
        private static GameObject DiscussAreaPlayerPrefab()
        {
            var player = Build.Comp<DiscussAreaPlayer>("Player");
            player.tag = "Player";
            player.playerRb = player.gameObject.AddComponent<Rigidbody>();
            player.gameObject.AddComponent<CapsuleCollider>().height = 2;
            player.playerView = player.gameObject.AddComponent<PhotonView>();
            player.walkSpeed = 10;
            player.runSpeed = 16;
            player.maxStamina = 100;
            player.usernameText = Build.Comp<TextMeshPro>("UsernameTag", player.transform);
            player.playerSprite = Build.Comp<SpriteRenderer>("PlayerSprite", player.transform);
            Build.Fill(player);
            var cam = player.gameObject.AddComponent<DiscussAreaPlayerCam>();
            cam.discussAreaPlayer = player;
            cam.lockMouse = true;
            return EngineLoop.MakePrefab(player.gameObject);
        }
    }
}
