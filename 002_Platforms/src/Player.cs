/*
 * Drives the player in the school and the modes built on it: each frame Update turns the stored
 * yaw from mouse, gamepad or mobile input, sets the rigidbody's velocity from the saved movement
 * keys at walk or run speed, adds the wind's and 1st Prize's pushes, and drains or refills stamina. While teleporting,
 * caught or skipping Playtime's rope the player has no control and stands still, so other scripts
 * can move the transform. The gamepad's interact button and the mobile interact button raise their
 * flags for one frame only. ResetGuilt records what the player was last caught doing and for how long it counts.
 */
using UnityEngine;
using UnityEngine.UI;

using Platforms;

public class Player : MonoBehaviour
{
    public Rigidbody playerRb;
    public float mouseSensitivity;
    private Quaternion playerRotation;
    private float currentSpeed;
    public float walkSpeed;
    public float runSpeed;

    public float currentStamina;
    public float maxStamina;
    public float staminaRate;
    public Slider staminaBar;

    public bool gameOver;
    public bool teleporting;

    public bool jumpRope;
    public GameObject jumpropeScreen;
    public GameObject playerHud;
    public RawImage playerReticle;

    public bool inWind;
    public Vector3 windVector;
    public float windSpeed;
    public Vector3 pushVelocity;

    public bool inMysteryRoom;
    public bool inPlayground;

    public string guiltType;
    public float guilt;

    public bool controllerInteract;
    public bool isInteracting;
    public bool mobileLook;
    public bool mobileRun;

    public string currentPlayer;
    public Door officeDoor;

    public PlatPlayer mobileInput;
    public KeyCode forwardKey = KeyCode.W;
    public KeyCode backwardKey = KeyCode.S;
    public KeyCode leftKey = KeyCode.A;
    public KeyCode rightKey = KeyCode.D;
    public KeyCode runKey = KeyCode.LeftShift;
    public ControllerInput cInput;
    public PlayerDataManager playerDataMan;

    public void Start()
    {
        // Settings must be loaded before anything reads playerData. The gamepad is looked up only
        // when controller input is enabled, so cInput stays null otherwise.
        playerDataMan.LoadPlayerData();
        if (playerDataMan.playerData.controllerInput)
        {
            cInput = GameObject.Find("ControllerInput").GetComponent<ControllerInput>();
        }
        if (Application.isMobilePlatform)
        {
            mobileInput = PlatTools.GetPlatformPlayer(0);
        }
        currentPlayer = playerDataMan.playerData.chosenPlayer;
        mouseSensitivity = playerDataMan.playerData.turnSensitivity;
        currentStamina = maxStamina;
        playerRotation = transform.rotation;
        gameOver = false;
    }

    public void Update()
    {
        controllerInteract = cInput != null && cInput.gamePad.buttonEast.wasPressedThisFrame;

        if (guilt > 0f)
        {
            guilt -= Time.deltaTime;
        }

        if (!teleporting && !gameOver && !jumpRope)
        {
            MouseMove();
            PlayerMove();
        }
        else
        {
            playerRb.velocity = Vector3.zero;
        }
        StaminaCheck();
    }

    public void LateUpdate()
    {
        // The mobile interact button counts for the frame it was pressed in.
        isInteracting = false;
    }

    /// <summary>
    /// Only the yaw turns; the camera copies it.
    /// </summary>
    public void MouseMove()
    {
        if (!Application.isMobilePlatform)
        {
            if (cInput == null)
            {
                playerRotation.eulerAngles += new Vector3(0, Input.GetAxis("Mouse X") * mouseSensitivity, 0);
            }else{
                playerRotation.eulerAngles += new Vector3(0, cInput.gamePad.rightStick.ReadValue().x * mouseSensitivity, 0);
            }
        }else{
            playerRotation.eulerAngles += new Vector3(0, mobileInput.GetAxis("Turn X") * mouseSensitivity, 0);
        }
        transform.rotation = playerRotation;
    }

    private bool RunHeld()
    {
        return Input.GetKey(runKey) || mobileRun || cInput != null && cInput.gamePad.rightTrigger.isPressed;
    }

    private void PlayerMove()
    {
        Vector3 fw = Vector3.zero;
        Vector3 sd = Vector3.zero;

        // Running needs stamina above zero.
        currentSpeed = currentStamina > 0f && RunHeld() ? runSpeed : walkSpeed;

        if (!Application.isMobilePlatform)
        {
            if (Input.GetKey(forwardKey) || cInput != null && cInput.gamePad.leftStick.up.isPressed)
            {
                fw = transform.forward;
            }else if (Input.GetKey(backwardKey) || cInput != null && cInput.gamePad.leftStick.down.isPressed)
            {
                fw = transform.forward * -1;
            }

            if (Input.GetKey(rightKey) || cInput != null && cInput.gamePad.leftStick.right.isPressed)
            {
                sd = transform.right;
            }else if (Input.GetKey(leftKey) || cInput != null && cInput.gamePad.leftStick.left.isPressed)
            {
                sd = transform.right * -1;
            }
            playerRb.velocity = (fw + sd).normalized * currentSpeed;
        }else{
            fw = transform.forward * mobileInput.GetAxis("Forward");
            sd = transform.right * mobileInput.GetAxis("Strafe");
            playerRb.velocity = (fw + sd) * currentSpeed;
        }

        // The wind pushes the player along the level toward the wind object.
        if (inWind)
        {
            Vector3 push = windVector - transform.position;
            push.y = 0f;
            playerRb.velocity += push.normalized * windSpeed;
        }

        // 1st Prize's shove while it touches the player.
        playerRb.velocity += pushVelocity;
    }

    /// <summary>
    /// Stamina drains while moving with run held and refills while standing still, both at
    /// staminaRate per second. Dropping below zero snaps it to -5, so the player must rest first.
    /// </summary>
    private void StaminaCheck()
    {
        if (playerRb.velocity.magnitude > 0.1f && !teleporting)
        {
            if (RunHeld() && currentStamina > 0)
            {
                currentStamina -= staminaRate * Time.deltaTime;
            }
            if (currentStamina < 0f && currentStamina > -5f)
            {
                currentStamina = -5f;
            }
        }else if (currentStamina < maxStamina)
        {
            currentStamina += staminaRate * Time.deltaTime;
        }
        staminaBar.value = currentStamina / maxStamina * 100;
    }

    /// <summary>
    /// Playtime's jump-rope game ends: the screen goes and the player may move again.
    /// </summary>
    public void DeactivateJumprope()
    {
        jumpRope = false;
        jumpropeScreen.SetActive(false);
    }

    /// <summary>
    /// Records a rule broken ("Faculty", "Drink", "Escape") and the seconds it keeps counting.
    /// </summary>
    public void ResetGuilt(string type, float amount)
    {
        if (amount >= guilt)
        {
            guiltType = type;
            guilt = amount;
        }
    }

    /// <summary>
    /// The mystery room's trigger marks the player inside it. Reaching the tutor with all seven
    /// notebooks before the student race has finished wins the race (the ending's tutor has no
    /// game controller).
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (other.name == "MysteryRoom")
        {
            inMysteryRoom = true;
        }
        TutorBaldi tutor = other.GetComponent<TutorBaldi>();
        if (tutor != null && tutor.gameController != null && tutor.gameController.mode == "Student Race" && tutor.gameController.currentNotebooks >= 7 && !tutor.gameController.studentRaceFinished)
        {
            tutor.playerReachedBaldi = true;
            tutor.gameController.StartCoroutine(tutor.gameController.StudentRaceOutro(true));
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.name == "MysteryRoom")
        {
            inMysteryRoom = false;
        }
    }

    public void ToggleMobileLook(int num)
    {
        mobileLook = num == 0;
    }

    public void ToggleMobileRun()
    {
        mobileRun = !mobileRun;
    }

    public void MobileInteract()
    {
        isInteracting = true;
    }
}
