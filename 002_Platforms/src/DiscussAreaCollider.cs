/*
 * A trigger that reacts only to the local player's own object. It either disconnects and loads
 * another scene behind a loading screen, or warps the player and, for maze goals, announces
 * progress to the room.
 */
using GameJolt.API;
using Photon.Pun;
using UnityEngine;
using UnityEngine.SceneManagement;

public class DiscussAreaCollider : MonoBehaviour
{
    public DiscussAreaChat discussAreaChat;
    public GameObject loadingScreen;
    public string sceneToLoad;
    public int mazeId;
    public bool warpInstead;
    public Vector3 warpLocation;

    public void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player" && other.GetComponent<PhotonView>().IsMine)
        {
            if (!warpInstead)
            {
                loadingScreen.SetActive(true);
                // Set before Disconnect so DiscussAreaChat.OnDisconnected skips loading the main
                // menu and the async load here takes effect.
                discussAreaChat.altDisconnect = true;
                PhotonNetwork.Disconnect();
                SceneManager.LoadSceneAsync(sceneToLoad);
            }

            else
            {
                other.transform.position = new Vector3(warpLocation.x, other.transform.position.y, warpLocation.z);

                // A negative mazeId means a plain warp with no message. 3 is treated as the last
                // maze: it announces full completion and unlocks a Game Jolt trophy. Other ids
                // announce that single maze.
                if (mazeId >= 0)
                {
                    if (mazeId != 3)
                    {
                        string tempStr = "\n(" + System.DateTime.Now.ToString() + ")\nPlayer <color=yellow>" + PhotonNetwork.NickName + "</color> has completed maze " + mazeId + " of 3 in the Multiplayer Maze!";

                        discussAreaChat.pView.RPC("ChatMessage", RpcTarget.All, tempStr);
                    }

                    else
                    {
                        string tempStr = "\n(" + System.DateTime.Now.ToString() + ")\nPlayer <color=yellow>" + PhotonNetwork.NickName + "</color> has completed all 3 mazes in the Multiplayer Maze! Good job!";

                        discussAreaChat.pView.RPC("ChatMessage", RpcTarget.All, tempStr);

                        Trophies.TryUnlock(162581);
                    }
                }
            }
        }
    }
}
