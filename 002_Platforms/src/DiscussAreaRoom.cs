/*
 * Shows the loading screen once Photon reports the room joined, and only the master client loads
 * the scene named in sceneName; other clients just show the loading screen here.
 */
using UnityEngine;
using Photon.Pun;

public class DiscussAreaRoom : MonoBehaviourPunCallbacks
{
    public GameObject loadingScreen;
    public string sceneName;

    public override void OnEnable()
    {
        PhotonNetwork.AddCallbackTarget(this);
    }

    public override void OnDisable()
    {
        PhotonNetwork.RemoveCallbackTarget(this);
    }

    public override void OnJoinedRoom()
    {
        loadingScreen.SetActive(true);
        LoadDiscussionArea();
    }

    void LoadDiscussionArea()
    {
        if (PhotonNetwork.IsMasterClient)
        {
            PhotonNetwork.LoadLevel(sceneName);
        }
    }


}
