/*
 * Follows the boss-fight player at a fixed offset taken at start, turning with the player's yaw
 * and optionally turning 180 degrees to look behind. Rotation stops following once the player is
 * defeated.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Platforms;

public class PlayerCameraBossfight : MonoBehaviour
{
    public GameObject playerObject;
    public PlayerBossfight playerBossfight;
    public GameObject gameOverCam;
    private int lookBehind;
    public bool lockMouse;

    public Vector3 playerCamOffset;

    // Start is called before the first frame update
    public void Start()
    {
        // The offset comes from where the camera and player are placed when the scene starts, so
        // moving either one in the scene changes the follow distance.
        playerCamOffset = transform.position - playerObject.transform.position;
        if (lockMouse && !Application.isMobilePlatform)
        {
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
        }
    }

    // Update is called once per frame
    public void Update()
    {
        if (Input.GetButton("Look Behind") || playerBossfight.mobileLook || playerBossfight.cInput != null && playerBossfight.cInput.gamePad.buttonSouth.isPressed)
        {
            lookBehind = 180;
        }else{
            lookBehind = 0;
        }

    }

    private void FixedUpdate()
    {
        transform.position = playerObject.transform.position + playerCamOffset;
        if (!playerBossfight.defeated)
        {
            transform.position = playerObject.transform.position + playerCamOffset;
            transform.rotation = playerObject.transform.rotation * Quaternion.Euler(0, lookBehind, 0);
        }
    }
}
