// Stand-in for Photon PUN's PhotonNetwork: one local server inside this process with a single
// client, the local player. Connecting, joining and leaving take effect on the next frame
// (EngineLoop.FrameStarted), where the registered MonoBehaviourPunCallbacks hear of them.
// There are never other rooms, so JoinRandomRoom always fails and the local player is the master
// client of the room it creates. Other people are only what the host says of them: someone joining
// or leaving that room, or the connection being lost (ServerEvent).
using System;
using System.Collections.Generic;
using Photon.Realtime;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Photon.Pun
{
    public static class PhotonNetwork
    {
        enum State { Disconnected, Connecting, OnMaster, Joining, InRoom, Disconnecting }

        static State state;
        static Room room;
        static int epoch;
        static List<(int epoch, Action act)> pending = new List<(int, Action)>();
        static readonly List<MonoBehaviourPunCallbacks> targets = new List<MonoBehaviourPunCallbacks>();

        public static Player LocalPlayer { get; } = new Player(true);
        public static string AppVersion { get; set; } = "1.0";
        public static bool AutomaticallySyncScene { get; set; }

        public static string NickName { get => LocalPlayer.NickName; set => LocalPlayer.NickName = value; }
        public static bool IsConnected => state != State.Disconnected;
        public static bool InRoom => state == State.InRoom || (state == State.Disconnecting && room != null);
        public static Room CurrentRoom => InRoom ? room : null;
        public static Player MasterClient => InRoom ? LocalPlayer : null;
        public static bool IsMasterClient => InRoom;
        public static string CloudRegion => state == State.Disconnected || state == State.Connecting ? null : "local";
        public static int CountOfRooms => room != null ? 1 : 0;
        public static int CountOfPlayersOnMaster => state == State.OnMaster || state == State.Joining ? 1 : 0;
        public static int CountOfPlayersInRooms => room != null ? 1 : 0;
        public static int CountOfPlayers => CountOfPlayersOnMaster + CountOfPlayersInRooms;

        // Not PUN: puts the server back as at program start (no connection, nothing pending, no
        // callback targets, no nickname), for a fresh run after EngineLoop.Reset.
        public static void ResetLocalServer()
        {
            state = State.Disconnected; room = null; epoch++; pending.Clear(); targets.Clear();
            LocalPlayer.NickName = ""; LocalPlayer.ActorNumber = -1; AutomaticallySyncScene = false;
        }

        // Not PUN: what happens outside this client, from the host's `server` command: another
        // player joins or leaves the current room (a leave of someone not in it changes nothing), or the
        // connection is lost.
        public static void ServerEvent(string what, string nickName = "")
        {
            if (what == "drop" && state != State.Disconnected)
            {
                epoch++;
                state = State.Disconnected; room = null; LocalPlayer.ActorNumber = -1;
                Later(() => Send(t => t.OnDisconnected(DisconnectCause.ClientTimeout)));
            }
            else if ((what == "join" || what == "leave") && InRoom)
            {
                if (what == "leave" && !room.others.Contains(nickName)) return;
                var other = new Player(false) { NickName = nickName, ActorNumber = room.PlayerCount + 1 };
                if (what == "join") room.others.Add(nickName); else room.others.Remove(nickName);
                Later(() => Send(t => { if (what == "join") t.OnPlayerEnteredRoom(other); else t.OnPlayerLeftRoom(other); }));
            }
        }

        public static void AddCallbackTarget(object target)
        {
            if (target is MonoBehaviourPunCallbacks t && !targets.Contains(t)) targets.Add(t);
        }

        public static void RemoveCallbackTarget(object target)
        {
            if (target is MonoBehaviourPunCallbacks t) targets.Remove(t);
        }

        public static bool ConnectUsingSettings()
        {
            // Being on the master server already (e.g. a reconnect made just before a scene
            // change) is reported again rather than refused, so a new lobby scene hears of it.
            if (state == State.OnMaster) { Later(() => Send(t => t.OnConnectedToMaster())); return true; }
            if (state == State.Connecting) return true;
            if (state != State.Disconnected)
            {
                Debug.LogError("ConnectUsingSettings: not disconnected (" + state + ")");
                return false;
            }
            state = State.Connecting;
            Later(() => { state = State.OnMaster; Send(t => t.OnConnectedToMaster()); });
            return true;
        }

        public static void Disconnect()
        {
            if (state == State.Disconnected || state == State.Disconnecting) return;
            epoch++;
            state = State.Disconnecting;
            Later(() =>
            {
                state = State.Disconnected; room = null; LocalPlayer.ActorNumber = -1;
                Send(t => t.OnDisconnected(DisconnectCause.DisconnectByClientLogic));
            });
        }

        public static bool JoinRandomRoom()
        {
            if (!OnMaster("JoinRandomRoom")) return false;
            Later(() => Send(t => t.OnJoinRandomFailed(0, "no other room")));
            return true;
        }

        public static bool CreateRoom(string roomName, RoomOptions roomOptions = null)
        {
            if (!OnMaster("CreateRoom")) return false;
            state = State.Joining;
            Later(() =>
            {
                room = new Room(roomName ?? "Room", roomOptions ?? new RoomOptions());
                state = State.InRoom; LocalPlayer.ActorNumber = 1;
                Send(t => t.OnCreatedRoom());
                Send(t => t.OnJoinedRoom());
            });
            return true;
        }

        public static void LoadLevel(string levelName) => SceneManager.LoadScene(levelName);

        public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation)
        {
            if (!InRoom)
            {
                Debug.LogError("Instantiate " + prefabName + ": not in a room (" + state + ")");
                return null;
            }
            var prefab = Resources.Load<GameObject>(prefabName);
            if (prefab == null)
            {
                Debug.LogError("Instantiate " + prefabName + ": no such prefab");
                return null;
            }
            var go = UnityEngine.Object.Instantiate(prefab, position, rotation) as GameObject;
            var view = go.GetComponent<PhotonView>();
            if (view != null) view.owner = LocalPlayer;
            return go;
        }

        internal static void Later(Action act)
        {
            pending.Add((epoch, act));
            EngineLoop.FrameStarted -= DeliverPending;
            EngineLoop.FrameStarted += DeliverPending;
        }

        static bool OnMaster(string op)
        {
            if (state == State.OnMaster) return true;
            Debug.LogError(op + ": not connected to the server (" + state + ")");
            return false;
        }

        static void Send(Action<MonoBehaviourPunCallbacks> callback)
        {
            foreach (var t in targets.ToArray())
                if (t != null && targets.Contains(t))
                {
                    try { callback(t); }
                    catch (Exception e) { Debug.LogException(e); }
                }
        }

        static void DeliverPending()
        {
            if (pending.Count == 0) return;
            var now = pending;
            pending = new List<(int, Action)>();
            foreach (var (e, act) in now)
                if (e == epoch)
                {
                    try { act(); }
                    catch (Exception ex) { Debug.LogException(ex); }
                }
        }
    }
}
