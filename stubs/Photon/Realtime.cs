// Stand-in for Photon Realtime (Photon PUN's client types): the player, the room, room options and
// disconnect causes, as the discussion area uses them. Everything lives on the in-process server
// of PhotonNetwork.cs, where the local player is the only client (others only join and leave rooms).
namespace Photon.Realtime
{
    public enum DisconnectCause { None, DisconnectByClientLogic, ClientTimeout }

    public class Player
    {
        public string NickName = "";
        public int ActorNumber { get; internal set; } = -1;
        public bool IsLocal { get; }

        internal Player(bool isLocal) { IsLocal = isLocal; }

        public override string ToString() => NickName;
    }

    public class RoomOptions
    {
        public bool IsVisible = true;
        public bool IsOpen = true;
        public int MaxPlayers;
        public int PlayerTtl;
        public int EmptyRoomTtl;
    }

    public class Room
    {
        public string Name { get; }
        public int MaxPlayers { get; }
        public int PlayerTtl { get; }
        public int EmptyRoomTtl { get; }
        public bool IsVisible { get; }
        public bool IsOpen { get; }
        public int PlayerCount => 1 + others.Count;
        internal readonly System.Collections.Generic.List<string> others = new System.Collections.Generic.List<string>();

        internal Room(string name, RoomOptions o)
        {
            Name = name; MaxPlayers = o.MaxPlayers; PlayerTtl = o.PlayerTtl; EmptyRoomTtl = o.EmptyRoomTtl;
            IsVisible = o.IsVisible; IsOpen = o.IsOpen;
        }
    }
}
