/*
 * Seats a player who walks into this trigger: it snaps them to the seat, turns off their capsule
 * collider and sets sitting, which DiscussAreaPlayer uses to zero their velocity. Pressing L, or
 * calling LeaveSeat from the mobile button, reverses this and drops them at tpLocation.
 */
using UnityEngine;

public class DiscussAreaSeat : MonoBehaviour
{
    public GameObject leaveSeatButton;

    DiscussAreaPlayer daPlayer;
    CapsuleCollider playerCollider;
    public Transform tpLocation;

    public Vector3 nonSittingLoc;

    public void Update()
    {
        if(daPlayer != null && daPlayer.sitting)
        {
            if (Input.GetKeyDown(KeyCode.L))
            {
                playerCollider.enabled = true;
                daPlayer.sitting = false;
                daPlayer.transform.position = tpLocation.position;
            }
        }
    }

    public void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Player" && other.GetComponent<DiscussAreaPlayer>().playerView.IsMine)
        {
            // tpLocation is reset to the fixed nonSittingLoc on every sit, so the exit point stays
            // the same even if something moved it.
            tpLocation.position = new Vector3(nonSittingLoc.x, nonSittingLoc.y, nonSittingLoc.z);
            daPlayer = other.GetComponent<DiscussAreaPlayer>();
            playerCollider = daPlayer.GetComponent<CapsuleCollider>();

            playerCollider.enabled = false;
            daPlayer.sitting = true;

            other.transform.position = transform.position;

            if (Application.isMobilePlatform)
            {
                leaveSeatButton.SetActive(true);
            }
        }
    }

    public void LeaveSeat()
    {
        if(daPlayer != null && daPlayer.sitting)
        {
            playerCollider.enabled = true;
            daPlayer.sitting = false;
            daPlayer.transform.position = tpLocation.position;

            if (Application.isMobilePlatform)
            {
                leaveSeatButton.SetActive(false);
            }
        }
    }
}
