/*
 * Connects to Photon on Start. While the lobby reports a connection, it refreshes the server and
 * player counts every frame. On any disconnect it disables the lobby inputs, shows the cause and
 * reconnects at once.
 */
using Photon.Pun;
using Photon.Realtime;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DiscussAreaNetwork : MonoBehaviourPunCallbacks
{
    public TMP_Text lobbyStatsText;
    public TMP_Text connectionText;
    public DiscussAreaLobby lobbyController;

    public void Start()
    {
        PhotonNetwork.ConnectUsingSettings();
    }

    public void Update()
    {
        if (lobbyController.isConnected == true)
        {
            lobbyStatsText.text = "<color=green>Active Servers: " + PhotonNetwork.CountOfRooms + "\nPlayers In Lobby: " + PhotonNetwork.CountOfPlayersOnMaster + "\nPlayers In Active Servers: " + PhotonNetwork.CountOfPlayersInRooms + "\nTotal Players Online: " + PhotonNetwork.CountOfPlayers + "</color>";
        }
    }

    public override void OnConnectedToMaster()
    {
        connectionText.text = "<color=white>Connection Successfully Made To " + PhotonNetwork.CloudRegion + " Server</color>";
    }

    public override void OnDisconnected(DisconnectCause cause)
    {
        // After the reconnect below reaches the master server, the lobby's OnConnectedToMaster
        // re-enables these inputs and sets isConnected again.
        lobbyController.isConnected = false;
        lobbyController.joinButton.interactable = false;
        lobbyController.usernameInput.interactable = false;
        lobbyStatsText.text = "<color=red>Getting Lobby Stats Failed. Reason: " + cause + ". Please Check Your Internet Connection.</color>";
        connectionText.text = "<color=red>Disconnected From Photon. Attempting To Reconnect...</color>";
        PhotonNetwork.ConnectUsingSettings();
    }
}
