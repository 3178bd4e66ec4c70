/*
 * Drives one avatar in the networked lobby. At start it picks a sprite from the local clock and
 * links itself to the scene's DiscussAreaChat, from which it reads the turn sensitivity. It also
 * gives itself random tints. Only the instance whose PhotonView is owned locally reads input. Each
 * frame, unless chat mode is on, it turns the stored yaw and then sets the Rigidbody velocity;
 * DiscussAreaSeat flips sitting to hold it still, and DiscussAreaPlayerCam follows it.
 */
using UnityEngine;
using TMPro;
using Platforms;
using Photon.Pun;

public class DiscussAreaPlayer : MonoBehaviour
{
    public Rigidbody playerRb;
    public float mouseSensitivity;
    public float currentStamina;
    public float maxStamina;
    
    public TextMeshPro usernameText;
    public bool sitting = false;

    public DiscussAreaChat discussAreaChat;

    public SpriteRenderer playerSprite;
    public Sprite playerDefault;
    public Sprite playerParty;

    public PhotonView playerView;
    public PlatPlayer mobileInput;

    /// <summary>
    /// Yaw built up by MouseMove and copied onto the transform in PlayerMove, so turning and moving
    /// take effect together and both stop in chat mode.
    /// </summary>
    Quaternion playerRotation;
    float currentSpeed;
    public float walkSpeed;
    public float runSpeed;

    public void Start()
    {
        CheckTheDate();
        // Must run before the sensitivity read below, which goes through discussAreaChat.
        GetDiscussAreaChat();

        mobileInput = PlatTools.GetPlatformPlayer(0);

        mouseSensitivity = discussAreaChat.playerDataMan.playerData.turnSensitivity;

        currentStamina = maxStamina;

        playerRotation = transform.rotation;

        //Make sure the camera follows the local player only
        var playerCam = gameObject.GetComponent<DiscussAreaPlayerCam>();

        if(playerCam != null && playerView.IsMine)
        {
            playerCam.FollowLocalPlayer();
        }

        RandomizePlayerColor();

        usernameText.text = playerView.Owner.NickName;
    }

    /// <summary>
    /// Shows the party sprite when the local month and day match any of the listed days, otherwise
    /// the default; the check runs once, from Start.
    /// </summary>
    public void CheckTheDate()
    {
        if(System.DateTime.Now.Month == 8 && System.DateTime.Now.Day == 5)
        {
            playerSprite.sprite = playerParty;
        } else if(System.DateTime.Now.Month == 8 && System.DateTime.Now.Day == 6)
        {
            playerSprite.sprite = playerParty;
        } else if (System.DateTime.Now.Month == 8 && System.DateTime.Now.Day == 7)
        {
            playerSprite.sprite = playerParty;
        } else if (System.DateTime.Now.Month == 8 && System.DateTime.Now.Day == 8)
        {
            playerSprite.sprite = playerParty;
        } else if (System.DateTime.Now.Month == 8 && System.DateTime.Now.Day == 9)
        {
            playerSprite.sprite = playerParty;
        } else if (System.DateTime.Now.Month == 8 && System.DateTime.Now.Day == 10)
        {
            playerSprite.sprite = playerParty;
        } else if (System.DateTime.Now.Month == 8 && System.DateTime.Now.Day == 11)
        {
            playerSprite.sprite = playerParty;
        } else if (System.DateTime.Now.Month == 8 && System.DateTime.Now.Day == 12)
        {
            playerSprite.sprite = playerParty;
        } else
        {
            playerSprite.sprite = playerDefault;
        }
    }

    public void GetDiscussAreaChat()
    {
        // Every instance, local or remote, writes itself here, so the field ends up holding
        // whichever player started last.
        discussAreaChat = GameObject.Find("Environment").GetComponent<DiscussAreaChat>();
        discussAreaChat.discussAreaPlayer = this;
    }

    /// <summary>
    /// Tints are rolled on each client and not sent over the network in this code, so clients may
    /// see different colors; sprite channels start at 0.25 so the body is never near black, while
    /// the name text may take any color.
    /// </summary>
    public void RandomizePlayerColor()
    {
        float r = Random.Range(0.25f, 1f);
        float g = Random.Range(0.25f, 1f);
        float b = Random.Range(0.25f, 1f);
        playerSprite.color = new Color(r, g, b);

        float r2 = Random.Range(0f, 1f);
        float g2 = Random.Range(0f, 1f);
        float b2 = Random.Range(0f, 1f);
        usernameText.color = new Color(r2, g2, b2);
    }

    public void Update()
    {
        if (playerView.IsMine)
        {
            if (!discussAreaChat.chatModeEnabled)
            {
                MouseMove();
                PlayerMove();
            }

            if (Input.GetKeyDown(KeyCode.Q))
            {
                discussAreaChat.QuitLevel();
            }
        }
    }

    public void MouseMove()
    {
        if (!Application.isMobilePlatform)
        {
            playerRotation.eulerAngles += new Vector3(0f, Input.GetAxis("Mouse X") * mouseSensitivity, 0f);
        }

        else
        {
            playerRotation.eulerAngles += new Vector3(0f, mobileInput.GetAxis("Turn X") * mouseSensitivity, 0f);
        }
    }

    void PlayerMove()
    {
        transform.rotation = playerRotation;

        var forwardMove = new Vector3(0f, 0f, 0f);
        var strafeMove = new Vector3(0f, 0f, 0f);

        // Running needs positive stamina; at zero or below the walk speed is used even with the
        // run input held.
        if (currentStamina > 0f)
        {
            if(Input.GetAxisRaw("Run") > 0f || discussAreaChat.mobileRun)
            {
                currentSpeed = runSpeed;
            }

            else
            {
                currentSpeed = walkSpeed;
            }
        } else
        {
            currentSpeed = walkSpeed;
        }

        if (!Application.isMobilePlatform)
        {
            // W wins over S and D over A when both are held, so each part is always a whole
            // direction or zero.
            if (Input.GetKey(KeyCode.W))
            {
                forwardMove = transform.forward;
            }

            else if (Input.GetKey(KeyCode.S))
            {
                forwardMove = transform.forward * -1f;
            }

            if (Input.GetKey(KeyCode.D))
            {
                strafeMove = transform.right;
            }

            else if (Input.GetKey(KeyCode.A))
            {
                strafeMove = transform.right * -1f;
            }
        }

        else
        {
            forwardMove = transform.forward * mobileInput.GetAxis("Forward");
            strafeMove = transform.right * mobileInput.GetAxis("Strafe");
        }

        if (!sitting)
        {
            if (!Application.isMobilePlatform)
            {
                // Normalizing keeps diagonals at one speed: W plus D gives a vector of length
                // about 1.41, scaled back to 1 before multiplying by currentSpeed.
                playerRb.velocity = (forwardMove + strafeMove).normalized * currentSpeed;
            } else
            {
                // Stick values are not normalized, so a half-pushed stick gives half speed.
                playerRb.velocity = (forwardMove + strafeMove) * currentSpeed;
            }
        } else
        {
            // A seated player is held still, though the rotation above still applies.
            playerRb.velocity = new Vector3(0, 0, 0);
        }
    }
}
