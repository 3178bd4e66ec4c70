/*
 * Drives the multiplayer discussion lobby and area through Play scripts of typed, pressed and
 * called commands. The tests check the text each "look" prints, the player's position and Photon's
 * nickname. AtLobby is the entry point for every scene test, and InArea builds on it by adding the
 * username and join steps. Each Play is disposed by its using declaration. The word filter test
 * needs no scene: it runs TWordFilter directly on the wordsStars resource.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class DiscussAreaTests
    {
        /// <summary>Warning, the main menu (where <paramref name="atMenu"/> runs), then the menu's discussion area button.</summary>
        private static Play AtLobby(params string[] atMenu) => Play.FromMenu("Discussion Area Lobby", null, null, atMenu);

        /// <summary>
        /// The username is wrapped in quotes so that names with spaces, such as "Dumb Dan" or a
        /// blank "   ", reach the field whole. SetUsername runs before JoinDiscussionArea, in the
        /// same order the lobby test uses.
        /// </summary>
        private static Play InArea(string username, params string[] atMenu)
        {
            var play = AtLobby(atMenu);
            play.Run("type \"" + username + "\"", "call DiscussAreaLobby.SetUsername", "call DiscussAreaLobby.JoinDiscussionArea");
            play.WaitForScene("Discussion Area");
            return play;
        }

        /// <summary>
        /// The Player-tagged object is looked up on each read, so the position comes from whatever
        /// scene is current.
        /// </summary>
        private static Vector3 PlayerAt => GameObject.FindWithTag("Player").transform.position;

        [Fact]
        public void LobbyConnectsReconnectsAfterADropLeavesAndJoinsARoom()
        {
            using var play = AtLobby();
            string lobby = play.Run("look");
            Assert.Contains("ConnectionText: <color=white>Connection Successfully Made To local Server</color>", lobby);
            Assert.Contains("Players In Lobby: 1\\nPlayers In Active Servers: 0\\nTotal Players Online: 1", lobby);

            // The drop is checked in two stages. Right after it, the status turns red and the
            // stats request fails with ClientTimeout; 0.1 s later the success text is back.
            string dropped = play.Run("server drop", "look");
            Assert.Contains("ConnectionText: <color=red>Disconnected From Photon. Attempting To Reconnect...", dropped);
            Assert.Contains("Getting Lobby Stats Failed. Reason: ClientTimeout.", dropped);
            Assert.Contains("Connection Successfully Made To local Server", play.Run("wait 0.1", "look"));

            // Leaving the lobby returns to the Main Menu, and LoadLevel brings the same lobby back
            // so that naming and joining are checked on a second visit.
            Assert.Contains("[scene] Main Menu", play.Run("call DiscussAreaLobby.LeaveLobby"));
            play.Run("call MainMenu.LoadLevel \"Discussion Area Lobby\"");
            play.WaitForScene("Discussion Area Lobby");
            Assert.Contains("UsernameText: Username: Bob", play.Run("type Bob", "call DiscussAreaLobby.SetUsername", "look"));
            Assert.Contains("[scene] Discussion Area", play.Run("call DiscussAreaLobby.JoinDiscussionArea", "wait 1"));
            Assert.Equal("Bob", Photon.Pun.PhotonNetwork.NickName);
        }

        [Fact]
        public void AreaSpawnsMovesChatsShowsNewsAndQuits()
        {
            using var play = InArea("Bob", "call MainMenu.SetScreenId 4", "wait 4", "call MainMenuSettings.ToggleDayNightMode", "call MainMenuSettings.ToggleDayNightMode");
            string area = play.Run("look");
            Assert.Contains("UsernameText: Your Username Is: Bob", area);
            Assert.Contains("ChatFeedText: Type <i>/commandlist</i> for a list of commands.", area);
            Assert.Contains("TestHead: Test Head", area);
            Assert.Equal(0f, PlayerAt.z);

            // The asserted ranges imply about 10 units per second walking and about 16 with
            // LeftShift held: half a second of sprint moves the player from about 10 to about 18.
            play.Run("hold W 1");
            Assert.InRange(PlayerAt.z, 9.5f, 10.5f);
            play.Run("hold W+LeftShift 0.5");
            Assert.InRange(PlayerAt.z, 17.5f, 18.5f);
            Assert.Contains("heading 90", play.Run("turn 45", "look"));
            play.Run("hold Space 0.1");
            Assert.Equal(270f, Camera.main.transform.eulerAngles.y, 1);

            // Ann joins and then leaves, giving a green notice and a red one. Zed never joined, so
            // leaving him must print nothing with his name. The last typed line checks that chat
            // masks the listed word "darn".
            play.Run("press Tab", "type /commandlist", "server join Ann", "server leave Ann", "server leave Zed", "type \"/c ServerPlayerCount\"", "type \"hello darn world\"");
            string chat = play.Run("look");
            Assert.Contains("Command List:\\n<i>/c AppVer</i>", chat);
            Assert.Contains("Amount Of Players In Current Server: 1", chat);
            Assert.Contains("<color=#FFA000>Bob says:</color> hello **** world", chat);
            Assert.Contains("Player <color=green>Ann</color> has joined the server!", chat);
            Assert.Contains("Player <color=red>Ann</color> has left the server!", chat);
            Assert.DoesNotContain("Zed", chat);

            // The news board error only has to show once the 61-second wait has passed.
            Assert.Contains("NewsBoard: <color=red><size=6.5>An error occurred while trying to get the latest news.", play.Run("wait 61", "look"));
            Assert.Contains("[scene] Main Menu", play.Run("press Tab", "press Q", "wait 0.1"));
        }

        [Fact]
        public void SeatHoldsThePlayerUntilLOrTheButton()
        {
            using var play = InArea("Bob");
            // At the walking speed seen in the area test, three seconds would reach about z = 30,
            // but the seat stops the player at exactly 20. L then puts the player at 14.
            play.Run("hold W 3");
            Assert.Equal(20f, PlayerAt.z);
            play.Run("press L");
            Assert.Equal(14f, PlayerAt.z);
            // Once the player has left the seat with L, neither walking nor the LeaveSeat call
            // moves the player off z = 14.
            play.Run("hold W 1", "call DiscussAreaSeat.LeaveSeat");
            Assert.Equal(14f, PlayerAt.z);
        }

        [Fact]
        public void PortalsRewardTheMazesWarpAndLeaveForTheSchool()
        {
            using var play = InArea("Bob");
            // One diagonal walk through the portals completes all three mazes in turn. It prints a
            // trophy line that reports "not unlocked" and ends at z = -10.
            string mazes = play.Run("turn -45", "hold W 6.5", "look");
            Assert.Contains("Player <color=yellow>Bob</color> has completed maze 1 of 3 in the Multiplayer Maze!", mazes);
            Assert.Contains("has completed maze 2 of 3", mazes);
            Assert.Contains("Player <color=yellow>Bob</color> has completed all 3 mazes in the Multiplayer Maze! Good job!", mazes);
            Assert.Contains("[gamejolt] trophy 162581 not unlocked", mazes);
            Assert.Equal(-10f, PlayerAt.z);

            // Turning to the other diagonal reaches a warp that leaves the player at z = 40, and a
            // last diagonal walk loads School Remastered.
            play.Run("turn 90", "hold W 4.5");
            Assert.Equal(40f, PlayerAt.z);
            Assert.Contains("[scene] School Remastered", play.Run("turn -45", "hold W 2.5"));
        }

        [Fact]
        public void FilterMasksListedWordsInAnyCaseAndKeepsCommandsAndOtherWords()
        {
            var filter = new TWordFilter();
            // parseString is given the resource's text first, so the word list is filled before
            // any cleaning.
            filter.parseString(((TextAsset)Resources.Load("wordsStars")).text);
            Assert.Equal("/c AppVer", filter.cleanString("/c AppVer"));
            Assert.Equal("/commandlist", filter.cleanString("/commandlist"));
            // Only whole listed words are masked, in any case: "Darn" and "HECK" become four
            // stars. "darned" and "heckler" only begin with a listed word, so they stay.
            Assert.Equal("**** it, ****! darned heckler", filter.cleanString("Darn it, HECK! darned heckler"));
        }

        [Theory]
        [InlineData("", "Player #")]
        [InlineData("Dumb Dan", "**** Dan")]
        public void UsernameIsFilteredAndAnEmptyFieldGetsAPlayerNumber(string typed, string shown)
        {
            using var play = AtLobby();
            Assert.Contains("UsernameText: Username: " + shown, play.Run("type \"" + typed + "\"", "call DiscussAreaLobby.SetUsername", "look"));
            // Only the start is compared because an empty field gets "Player #" with a number
            // after it; a listed word in a name is masked just as in chat.
            Assert.StartsWith(shown, Photon.Pun.PhotonNetwork.NickName);
        }

        [Fact]
        public void BlankUsernameGetsAPlayerNumberOnJoining()
        {
            using var play = InArea("   ");
            // A name of three spaces counts as blank, so after joining the area shows "Player #"
            // followed by digits.
            Assert.Matches(@"UsernameText: Your Username Is: Player #\d+", play.Run("look"));
        }
    }
}
