/*
 * Runs a multiplayer hub scene's chat and environment on Photon. Start loads saved settings,
 * spawns the networked player, loads the word filter and applies the day or night look.
 * SendAChatMessage filters the input, answers slash-commands by appending text only to this
 * client's log, and otherwise broadcasts a formatted line through the ChatMessage RPC. Room
 * callbacks append join, leave and owner-change notices locally. A disconnect returns to the main
 * menu unless altDisconnect says another scene load is already under way.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Photon.Pun;
using Photon.Realtime;
using TMPro;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DiscussAreaChat : MonoBehaviourPunCallbacks
{
    public GameObject[] chatFeedObjects;
    public bool chatModeEnabled;
    public Transform[] playerSpawns;
    public DiscussAreaPlayer discussAreaPlayer;
    /// <summary>
    /// Stays empty until FinishedLoadingWords parses the word list. SendAChatMessage refuses to run
    /// before then.
    /// </summary>
    TWordFilter wordfilter = new TWordFilter();
    public TMP_Text usernameText;
    public PhotonView pView;
    /// <summary>
    /// The whole chat log for this client. ChatMessage only appends, so it grows until /c ClearChat
    /// resets it.
    /// </summary>
    public string chatroomText;
    public InputField chatFeedInput;
    public bool mobileLook;
    public bool mobileRun;
    public TMP_Text chatFeedText;
    string cleanChat = "";
    public Image[] mobileButtonImgs;
    public GameObject toggleChatButton;
    public TextMeshPro latestNewsText;
    public GameObject playerHud;
    public GameObject mobileHud;
    public GameObject testHead;
    public Color[] lightingColors;
    public Material[] skyboxMaterials;
    public string dayNightMode;
    public RawImage playerReticle;
    public bool altDisconnect;
    /// <summary>
    /// Captured at Start so OnMasterClientSwitched can report who the previous owner was.
    /// </summary>
    string serverOwnerName;
    bool hasLoadedWords = false;
    public PlayerDataManager playerDataMan;

    public void Start()
    {
        playerDataMan.LoadPlayerData();
        AudioListener.volume = playerDataMan.playerData.volumeLevel;
        SpawnPlayer();

        usernameText.text = "Your Username Is: " + PhotonNetwork.LocalPlayer.NickName;
        playerHud.SetActive(true);
        if (Application.isMobilePlatform)
        {
            toggleChatButton.SetActive(true);
            mobileHud.SetActive(true);
        }
        GetResourceFile(false);

        ChatMessage("Type <i>/commandlist</i> for a list of commands.");

        chatModeEnabled = false;
        altDisconnect = false;
        StartCoroutine(GetLatestNews());

        dayNightMode = playerDataMan.playerData.dayNightMode;
        // Must follow the dayNightMode assignment. Any value other than Auto, Day or Night leaves
        // the scene's existing lighting untouched.
        CheckTheTime();
        serverOwnerName = PhotonNetwork.MasterClient.NickName;
    }

    public void CheckTheTime()
    {
        // Auto picks by the local clock hour. The two tests are separate, and whenever both match,
        // the night settings applied second are what remain.
        if (dayNightMode == "Auto")
        {
            if (DateTime.Now.Hour >= 7 || DateTime.Now.Hour <= 19)
            {
                RenderSettings.skybox = skyboxMaterials[0];
                // Day uses colors 0-2 and skybox 0; night uses colors 3-5 and skybox 1. The arrays
                // therefore need at least six and two entries.
                UpdateLighting(lightingColors[0], lightingColors[1], lightingColors[2]);
                playerReticle.color = Color.black;
                testHead.SetActive(false);
            }

            if (DateTime.Now.Hour >= 20 || DateTime.Now.Hour <= 6)
            {
                RenderSettings.skybox = skyboxMaterials[1];
                UpdateLighting(lightingColors[3], lightingColors[4], lightingColors[5]);
                playerReticle.color = Color.white;
                testHead.SetActive(true);
            }
        }
        else if (dayNightMode == "Day")
        {
            RenderSettings.skybox = skyboxMaterials[0];
            UpdateLighting(lightingColors[0], lightingColors[1], lightingColors[2]);
            playerReticle.color = Color.black;
            testHead.SetActive(false);
        }

        else if (dayNightMode == "Night")
        {
            RenderSettings.skybox = skyboxMaterials[1];
            UpdateLighting(lightingColors[3], lightingColors[4], lightingColors[5]);
            playerReticle.color = Color.white;
            testHead.SetActive(true);
        }
    }

    public void UpdateLighting(Color skyColor, Color equatorColor, Color groundColor)
    {
        RenderSettings.ambientSkyColor = skyColor;
        RenderSettings.ambientEquatorColor = equatorColor;
        RenderSettings.ambientGroundColor = groundColor;
    }

    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.Tab))
        {
            ToggleChat();
        }
    }

    public void ToggleChat()
    {
        // Opening chat unlocks and shows the cursor and hides the mobile HUD. Closing re-locks the
        // cursor on desktop, or restores the mobile HUD on mobile.
        chatModeEnabled = !chatModeEnabled;

        if (chatModeEnabled == true)
        {
            for (int i = 0; i < chatFeedObjects.Length; i++)
            {
                chatFeedObjects[i].SetActive(true);
            }

            Cursor.lockState = CursorLockMode.None;
            // The CursorController on the object named Cursor Layer decides between the system
            // cursor and its own drawn cursor. The lookup runs on every toggle and requires that
            // object in the scene.
            if (GameObject.Find("Cursor Layer").GetComponent<CursorController>().showHardwareCursor == true)
            {
                Cursor.visible = true;
            }
            else
            {
                GameObject.Find("Cursor Layer").GetComponent<CursorController>().ShowCursor();
            }

            if (Application.isMobilePlatform)
            {
                mobileHud.SetActive(false);
            }
        }
        else
        {
            for (int i = 0; i < chatFeedObjects.Length; i++)
            {
                chatFeedObjects[i].SetActive(false);
            }

            if (!Application.isMobilePlatform)
            {
                Cursor.lockState = CursorLockMode.Locked;
                if (GameObject.Find("Cursor Layer").GetComponent<CursorController>().showHardwareCursor == true)
                {
                    Cursor.visible = false;
                }
                else
                {
                    GameObject.Find("Cursor Layer").GetComponent<CursorController>().HideCursor();
                }
            }
            else
            {
                mobileHud.SetActive(true);
            }
        }
    }

    [PunRPC]
    public void ChatMessage(string newMessage)
    {
        chatroomText += newMessage;

        chatFeedText.text = chatroomText;
    }

    public void SendAChatMessage()
    {
        // Empty input or an unloaded filter makes the whole call do nothing, leaving the input box
        // as it is.
        if (chatFeedInput.text != "" && hasLoadedWords == true)
        {
            // Commands are matched exactly against the filtered text, so case, spacing and
            // anything the filter alters all affect matching.
            cleanChat = wordfilter.cleanString(chatFeedInput.text);

            if (cleanChat == "/c AppVer")
            {
                string tempStr = "\nApplication Version: V" + PhotonNetwork.AppVersion;
                ChatMessage(tempStr);
            }
            else if (cleanChat == "/c ServerOwner")
            {
                string tempStr = "\nThe Current Server Owner Is: " + PhotonNetwork.MasterClient;
                ChatMessage(tempStr);
            }
            else if (cleanChat == "/c ServerPlayerCount")
            {
                string tempStr = "\nAmount Of Players In Current Server: " + PhotonNetwork.CurrentRoom.PlayerCount;
                ChatMessage(tempStr);
            }
            else if (cleanChat == "/c MaxPlayersPerServer")
            {
                string tempStr = "\nMaximum Amount Of Players That Can Join A Server: " + PhotonNetwork.CurrentRoom.MaxPlayers;
                ChatMessage(tempStr);
            }
            else if (cleanChat == "/c ServerName")
            {
                string tempStr = "\nName Of The Current Server: " + PhotonNetwork.CurrentRoom.Name;
                ChatMessage(tempStr);
            }
            else if (cleanChat == "/c PlayerTtl")
            {
                // Integer division truncates: a PlayerTtl of 1500 ms shows as 1 second (or 1500
                // milliseconds).
                string tempStr = "\nPlayer Time To Live: " + (PhotonNetwork.CurrentRoom.PlayerTtl / 1000) + " seconds (or " + PhotonNetwork.CurrentRoom.PlayerTtl + " milliseconds)";
                ChatMessage(tempStr);
            }
            else if (cleanChat == "/c EmptyServerTtl")
            {
                string tempStr = "\nEmpty Server Time To Live: " + (PhotonNetwork.CurrentRoom.EmptyRoomTtl / 1000) + " seconds (or " + PhotonNetwork.CurrentRoom.EmptyRoomTtl + " milliseconds)";
                ChatMessage(tempStr);
            }
            else if (cleanChat == "/c ClearChat")
            {
                // The log is cleared before the notice is appended, so the notice starts the new
                // log. Other clients keep their logs.
                chatroomText = "";

                ChatMessage("<i>The chat has been cleared. This only applies to you.</i>");
            }
            else if (cleanChat == "/commandlist")
            {
                string tempStr = "\nCommand List:\n<i>/c AppVer</i>\n<i>/c ServerOwner</i>\n<i>/c ServerPlayerCount</i>\n<i>/c MaxPlayersPerServer</i>\n<i>/c ServerName</i>\n<i>/c PlayerTtl</i>\n<i>/c EmptyServerTtl</i>\n<i>/c ClearChat</i>";
                ChatMessage(tempStr);
            }

            else if (pView.IsMine)
            {
                string tempStr = "\n(" + DateTime.Now.ToString() + ")\n<color=#FFA000>" + pView.Owner.NickName + " says:</color> " + cleanChat;

                // Whitespace-only input passes the empty check above but is dropped here. The box
                // is still cleared below.
                if (!string.IsNullOrWhiteSpace(chatFeedInput.text))
                {
                    pView.RPC("ChatMessage", RpcTarget.All, tempStr);
                }
            }

            else
            {
                string tempStr = "\n(" + DateTime.Now.ToString() + ")\n<color=#0080FF>" + PhotonNetwork.NickName + " says:</color> " + cleanChat;

                if (!string.IsNullOrWhiteSpace(chatFeedInput.text))
                {
                    pView.RPC("ChatMessage", RpcTarget.All, tempStr);
                }
            }

            chatFeedInput.text = "";
        }
    }

    /// <summary>
    /// Join, leave and owner notices are appended only on this client; each client's own callback
    /// produces its copy.
    /// </summary>
    public override void OnPlayerEnteredRoom(Photon.Realtime.Player newPlayer)
    {
        string tempStr = "\n(" + DateTime.Now.ToString() + ")\nPlayer <color=green>" + newPlayer.NickName + "</color> has joined the server!";

        ChatMessage(tempStr);
    }

    public override void OnPlayerLeftRoom(Photon.Realtime.Player otherPlayer)
    {
        string tempStr = "\n(" + DateTime.Now.ToString() + ")\nPlayer <color=red>" + otherPlayer.NickName + "</color> has left the server!";

        ChatMessage(tempStr);
    }

    public override void OnMasterClientSwitched(Photon.Realtime.Player newMasterClient)
    {
        // Built before serverOwnerName is updated, so the message names the departing owner.
        string tempStr = "\n(" + DateTime.Now.ToString() + ")\nPlayer <color=#FFA000>" + serverOwnerName + "</color> left the server, so <color=yellow>" + newMasterClient.NickName + "</color> has become the new server owner!";
        serverOwnerName = newMasterClient.NickName;

        ChatMessage(tempStr);
    }

    public void SpawnPlayer()
    {
        // Random.Range with floats can return 6, and rounding maps 5.6 to 6 and 0.3 to 0. So spawn
        // runs from 0 to 6, playerSpawns needs seven entries, and the two end indices are half as
        // likely as the middle ones.
        int spawn = Mathf.RoundToInt(UnityEngine.Random.Range(0f, 6f));
        // PhotonNetwork.Instantiate loads the prefab from Resources at PhotonPrefabs/Player and
        // creates it on all clients.
        PhotonNetwork.Instantiate(Path.Combine("PhotonPrefabs", "Player"), playerSpawns[spawn].position, Quaternion.identity);
    }

    public void QuitLevel()
    {
        // Does nothing while chat is open. When connected, loading the menu is left to
        // OnDisconnected once Disconnect completes.
        if (!chatModeEnabled)
        {
            Time.timeScale = 1f;

            if (PhotonNetwork.IsConnected)
            {
                PhotonNetwork.Disconnect();
            }

            else
            {
                if (!altDisconnect)
                {
                    SceneManager.LoadScene("Main Menu");
                }
            }
        }
    }

    /// <summary>
    /// Called from buttons: 0 turns look mode on and highlights the first button, and 1 turns it
    /// off. Other values are ignored.
    /// </summary>
    public void ToggleMobileLook(int num)
    {
        if (num == 0)
        {
            mobileLook = true;
            mobileButtonImgs[0].color = Color.yellow;
        }

        else if (num == 1)
        {
            mobileLook = false;
            mobileButtonImgs[0].color = Color.white;
        }
    }

    public void ToggleMobileRun()
    {
        mobileRun = !mobileRun;

        if (mobileRun)
        {
            mobileButtonImgs[1].color = Color.red;
        }

        else
        {
            mobileButtonImgs[1].color = Color.white;
        }
    }

    public override void OnDisconnected(DisconnectCause cause)
    {
        // Restores the normal time scale, then returns to the menu unless altDisconnect marks a
        // scene change already started elsewhere.
        Time.timeScale = 1f;
        if (!altDisconnect)
        {
            SceneManager.LoadScene("Main Menu");
        }
    }

    void GetResourceFile(bool withReplacements)
    {
        // With false, the name gets the Stars suffix. A missing asset leaves hasLoadedWords false,
        // so sending chat stays disabled.
        TextAsset mytxtData = Resources.Load("words" + (withReplacements ? "" : "Stars")) as TextAsset;

        if (mytxtData != null)
        {
            FinishedLoadingWords(mytxtData.text);
        }
    }

    void FinishedLoadingWords(string wordfileText)
    {
        hasLoadedWords = true;
        wordfilter.parseString(wordfileText);
    }

    public IEnumerator GetLatestNews()
    {
        // Desktop builds only: waits 60 s, fetches the news text, shows it or an error, then
        // starts a new coroutine to repeat. Fetches therefore recur about every 60 s plus the
        // request time.
        if (Application.isMobilePlatform == false && Application.platform != RuntimePlatform.WebGLPlayer)
        {
            yield return new WaitForSeconds(60f);

            UnityWebRequest latestNewsUwr = UnityWebRequest.Get("https://news.example/webfiles/LatestNews.txt");
            yield return latestNewsUwr.SendWebRequest();

            if (latestNewsUwr.result == UnityWebRequest.Result.Success)
            {
                latestNewsText.text = latestNewsUwr.downloadHandler.text;
            }

            else
            {
                latestNewsText.text = "<color=red><size=6.5>An error occurred while trying to get the latest news. Check your internet connection. Automatically retries every 60 seconds.</size></color>";
            }

            // Frees the request's native resources before the next cycle creates a new one.
            latestNewsUwr.Dispose();
            StartCoroutine(GetLatestNews());
        }

        else
        {
            latestNewsText.text = "<color=red><size=8.5>To view the latest news, you MUST be on the PC version and NOT while playing from within a web browser!</size></color>";
            StopCoroutine(GetLatestNews());
        }
    }
}
