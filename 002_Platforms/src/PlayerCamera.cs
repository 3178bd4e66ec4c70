/*
 * Follows the school player at a fixed offset taken at start, turning with the player's yaw and
 * turning 180 degrees to look behind. playerCam is the object of the first-person camera and
 * gameOverCam the one that the game controller switches to when the player is caught.
 */
using UnityEngine;

public class PlayerCamera : MonoBehaviour
{
    public GameObject playerObject;
    public Player playerScript;
    public GameObject playerCam;
    public GameObject gameOverCam;
    private int lookBehind;
    public bool lockMouse;

    public Vector3 playerCamOffset;

    public void Start()
    {
        playerCamOffset = transform.position - playerObject.transform.position;
        if (lockMouse && !Application.isMobilePlatform)
        {
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
        }
    }

    public void Update()
    {
        if (Input.GetButton("Look Behind") || playerScript.mobileLook || playerScript.cInput != null && playerScript.cInput.gamePad.buttonSouth.isPressed)
        {
            lookBehind = 180;
        }else{
            lookBehind = 0;
        }
    }

    public void LateUpdate()
    {
        transform.position = playerObject.transform.position + playerCamOffset;
        if (!playerScript.gameOver)
        {
            transform.rotation = playerObject.transform.rotation * Quaternion.Euler(0, lookBehind, 0);
        }
    }
}
