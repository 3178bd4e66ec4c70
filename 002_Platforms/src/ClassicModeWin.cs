/*
 * Plays the classic-mode win clip and tries to unlock its GameJolt trophy for signed-in players
 * whose data does not mark playingAsHacker. It loads the Main Menu as soon as the clip is no
 * longer playing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using GameJolt.API;
using Core = GameJolt.API.Core;

public class ClassicModeWin : MonoBehaviour
{
    public AudioSource audioSource;

    public AudioClip winClip;

    public PlayerDataManager playerDataMan;

    public void Start()
    {
        playerDataMan.LoadPlayerData();
        audioSource.PlayOneShot(winClip);
        if (!playerDataMan.playerData.playingAsHacker)
            if (Core.MonoSingleton<GameJoltAPI>.Instance != null)
            {
                if (Core.MonoSingleton<GameJoltAPI>.Instance.HasSignedInUser)
                {
                    Trophies.TryUnlock(162749, null);
                }
                else if (playerDataMan.playerData.gjGuestNotifs)
                {
                    Core.MonoSingleton<GameJolt.UI.GameJoltUI>.Instance.QueueNotification("Sign into a GameJolt account to unlock this trophy!");
                }
            }
    }
    public void Update()
    {
        if (!audioSource.isPlaying)
        {
            SceneManager.LoadScene("Main Menu");
        }
    }
}
