// Stand-in for Photon PUN's PhotonView, PunRPC, RpcTarget and MonoBehaviourPunCallbacks.
// A view made by PhotonNetwork.Instantiate belongs to the local player; a scene view belongs to
// the master client (the local player while in a room). An RPC calls the [PunRPC] methods of
// that name on the components of the view's object: at once for All/AllBuffered/MasterClient,
// on the next frame for the ...ViaServer targets, and for Others nobody (there is no other client).
using System;
using System.Reflection;
using System.Runtime.ExceptionServices;
using Photon.Realtime;
using UnityEngine;

namespace Photon.Pun
{
    [AttributeUsage(AttributeTargets.Method)]
    public class PunRPC : Attribute { }

    public enum RpcTarget { All, Others, MasterClient, AllBuffered, OthersBuffered, AllViaServer, AllBufferedViaServer }

    public class PhotonView : MonoBehaviour
    {
        internal Player owner;

        public Player Owner => owner ?? PhotonNetwork.MasterClient;
        public bool IsMine => Owner != null && Owner.IsLocal;

        public void RPC(string methodName, RpcTarget target, params object[] parameters)
        {
            if (!PhotonNetwork.InRoom)
            {
                Debug.LogWarning("RPC method '" + methodName + "' not sent: the client is not in a room.");
                return;
            }
            var args = parameters ?? new object[0];
            switch (target)
            {
                case RpcTarget.All: case RpcTarget.AllBuffered: case RpcTarget.MasterClient:
                    Execute(methodName, args); break;
                case RpcTarget.AllViaServer: case RpcTarget.AllBufferedViaServer:
                    PhotonNetwork.Later(() => { if (this != null) Execute(methodName, args); }); break;
            }
        }

        void Execute(string methodName, object[] args)
        {
            bool found = false;
            foreach (var c in GetComponents<MonoBehaviour>())
            {
                foreach (var m in c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (m.Name != methodName || !m.IsDefined(typeof(PunRPC), true) || !Fits(m.GetParameters(), args)) continue;
                    found = true;
                    try { m.Invoke(c, args); }
                    catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
                }
            }
            if (!found)
                Debug.LogError("PhotonView on '" + name + "' has no method \"" + methodName + "\" marked with the [PunRPC] attribute that takes " + args.Length + " argument(s).");
        }

        static bool Fits(ParameterInfo[] ps, object[] args)
        {
            if (ps.Length != args.Length) return false;
            for (int i = 0; i < ps.Length; i++)
                if (args[i] == null ? ps[i].ParameterType.IsValueType : !ps[i].ParameterType.IsInstanceOfType(args[i])) return false;
            return true;
        }
    }

    public class MonoBehaviourPunCallbacks : MonoBehaviour
    {
        public virtual void OnEnable() => PhotonNetwork.AddCallbackTarget(this);
        public virtual void OnDisable() => PhotonNetwork.RemoveCallbackTarget(this);

        public virtual void OnConnectedToMaster() { }
        public virtual void OnDisconnected(DisconnectCause cause) { }
        public virtual void OnCreatedRoom() { }
        public virtual void OnCreateRoomFailed(short returnCode, string message) { }
        public virtual void OnJoinedRoom() { }
        public virtual void OnJoinRandomFailed(short returnCode, string message) { }
        public virtual void OnPlayerEnteredRoom(Player newPlayer) { }
        public virtual void OnPlayerLeftRoom(Player otherPlayer) { }
        public virtual void OnMasterClientSwitched(Player newMasterClient) { }
    }
}
