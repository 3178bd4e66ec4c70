/*
 * Controls the pre-game lobby UI on Photon. Inputs stay disabled until OnConnectedToMaster, and
 * the player must set a filtered username before joining. Joining tries a random room and falls
 * back to creating one. Usernames are filtered with the same Resources word list that the chat
 * uses, and LeaveLobby disconnects and returns to the main menu.
 */
using Photon.Pun;
using Photon.Realtime;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class DiscussAreaLobby : MonoBehaviourPunCallbacks
{
    public TMP_Text joinButtonText;

    public int roomSize;

    public bool isConnected;

    public InputField usernameInput;

    public Button joinButton;
    public TMP_Text usernameText;
    
    TWordFilter usernameFilter = new TWordFilter();
    private string cleanUsername = "";
    public bool hasSetUsername;
    bool hasLoadedWords = false;
    public GameObject loadScreen;
    public PlayerDataManager playerDataMan;

    public void Start()
    {
        playerDataMan.LoadPlayerData();
        AudioListener.volume = playerDataMan.playerData.volumeLevel;        
        isConnected = false;
        hasSetUsername = false;
        joinButton.interactable = false;
        usernameInput.interactable = false;
        GetResourceFile(false);
    }

    public override void OnConnectedToMaster()
    {
        // Lets the master client's scene loads carry the other room members along.
        PhotonNetwork.AutomaticallySyncScene = true;
        isConnected = true; 
        joinButton.interactable = true;
        usernameInput.interactable = true;
        joinButtonText.text = "Join A Discussion\nArea";
    }
    public void JoinDiscussionArea()
    {
        if (isConnected == true)
        {
            // Without a set username the click does nothing, and no message is shown.
            if (hasSetUsername == true)
            {
                joinButton.interactable = false;
                joinButtonText.text = "Attempting To Join\nA Discussion Area...";

                // Covers a filtered name that is empty or whitespace. The fallback is "Player #"
                // plus a number from 0 to 99998, and it skips the filter.
                if (string.IsNullOrWhiteSpace(cleanUsername))
                {
                    cleanUsername = "Player #" + Random.Range(0, 99999);
                    PhotonNetwork.LocalPlayer.NickName = cleanUsername;
                }

                PhotonNetwork.JoinRandomRoom();
            }
        }
        else
        {
            joinButtonText.text = "Not Connected To\nThe Server!";
        }
    }

    public override void OnJoinRandomFailed(short returnCode, string message)
    {
        // Any random-join failure, such as no open room, leads to creating one.
        CreateRoom();
    }
   
    public void CreateRoom()
    {
        // Names run from Server #0 to Server #9999. A name clash fails creation, and
        // OnCreateRoomFailed retries with a fresh number, with no limit.
        int randomRoomNum = Random.Range(0, 10000);

        // Empty rooms linger for 30000 ms (30 s). roomSize must fit a byte, from 0 to 255.
        var roomOps = new RoomOptions() { IsVisible = true, IsOpen = true, MaxPlayers = (byte)roomSize, EmptyRoomTtl = 30000 };
        PhotonNetwork.CreateRoom("Server #" + randomRoomNum, roomOps);
    }

    public override void OnCreateRoomFailed(short returnCode, string message)
    {
        CreateRoom();
    }

    public void SetUsername()
    {
        // Ignored until connected and the word list has loaded. An empty box gets a random "Player
        // #" name, which also goes through the filter and is written back into the box.
        if (isConnected == true && hasLoadedWords == true)
        {
            if (usernameInput.text != string.Empty)
            {
                cleanUsername = usernameFilter.cleanString(usernameInput.text);
                PhotonNetwork.LocalPlayer.NickName = cleanUsername;
                hasSetUsername = true;
                usernameText.text = "Username: " + cleanUsername;
            }

            else
            {
                usernameInput.text = "Player #" + Random.Range(0, 99999);
                cleanUsername = usernameFilter.cleanString(usernameInput.text);
                PhotonNetwork.LocalPlayer.NickName = cleanUsername;
                hasSetUsername = true;
                usernameText.text = "Username: " + cleanUsername;
            }
        }
    }

    void GetResourceFile(bool withReplacements)
    {
        TextAsset mytxtData = Resources.Load("words" + (withReplacements ? "" : "Stars")) as TextAsset;

        if (mytxtData != null)
        {
            FinishedLoadingWords(mytxtData.text);
        }
    }

    void FinishedLoadingWords(string wordfileText)
    {
        hasLoadedWords = true;
        usernameFilter.parseString(wordfileText);
    }

    public void LeaveLobby()
    {
        loadScreen.SetActive(true);

        if (isConnected)
        {
            PhotonNetwork.Disconnect();
        }

        // Loads the menu right away, without waiting for the disconnect to finish.
        SceneManager.LoadScene("Main Menu");
    }
}
