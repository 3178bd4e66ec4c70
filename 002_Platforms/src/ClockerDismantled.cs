/*
 * When the player enters this trigger while gc is unset, a guest without a GameJolt sign-in gets a
 * trophy sign-in reminder, provided guest notifications are on.
 */
using UnityEngine;
using GameJolt.API;
using Core = GameJolt.API.Core;
public class ClockerDismantled : MonoBehaviour
{
    public GameController gc;

    public void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            if (gc == null && Core.MonoSingleton<GameJoltAPI>.Instance != null && !Core.MonoSingleton<GameJoltAPI>.Instance.HasSignedInUser && GameObject.Find("PlayerDataManager").GetComponent<PlayerDataManager>().playerData.gjGuestNotifs)
            {
                Core.MonoSingleton<GameJolt.UI.GameJoltUI>.Instance.QueueNotification("Sign into a GameJolt account to unlock this trophy!");
            }
        }
    }
}
