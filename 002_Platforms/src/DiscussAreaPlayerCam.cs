/*
 * Puts the main camera one unit above the owning avatar in LateUpdate, after movement, and copies
 * the avatar's yaw. It turns the camera 180 degrees while the look-behind input is held outside
 * chat mode. Following starts when DiscussAreaPlayer calls FollowLocalPlayer for the local owner.
 */
using UnityEngine;

public class DiscussAreaPlayerCam : MonoBehaviour
{
    public DiscussAreaPlayer discussAreaPlayer;

    Transform cameraTransform;
    public bool lockMouse;
    public bool isFollowing;

    int lookBehind = 0;

    public void Start()
    {
        if (lockMouse && !Application.isMobilePlatform)
        {
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
        }
    }

    public void LateUpdate()
    {
        // Make sure the camera still follows the player
        if (cameraTransform == null && isFollowing)
        {
            // Reacquires Camera.main whenever the stored transform has been destroyed, so
            // following resumes on its own.
            FollowLocalPlayer();
        }
        // MANAGE CAMERA
        if (isFollowing)
        {
            LookAround();
        }
    }

    public void FollowLocalPlayer()
    {
        cameraTransform = Camera.main.transform;
        isFollowing = true;
        LookAround();
    }

    public void LookAround()
    {
        cameraTransform.position = new Vector3(
                transform.position.x,
                transform.position.y + 1f,
                transform.position.z);

        // lookBehind is applied before it is updated below, so a press shows one frame later.
        cameraTransform.rotation = transform.rotation * Quaternion.Euler(0, lookBehind, 0);

        if (Input.GetButton("Look Behind") || discussAreaPlayer.discussAreaChat.mobileLook)
        {
            if(discussAreaPlayer.discussAreaChat.chatModeEnabled == false)
            {
                lookBehind = 180;
            }
        } else
        {
            lookBehind = 0;
        }
    }
}
