/*
 * Drives the player in a boss fight: each frame Update turns the stored yaw from mouse, gamepad or
 * mobile input, sets the rigidbody's velocity from movement input at walk or run speed, and drains
 * or refills stamina. Health falls through contact with a SpinnerBoss-tagged collider or through
 * TakeDamage. Once the defeated flag is set, Update hides the HUDs, swaps to the game-over camera,
 * freezes time and loads the game-over scene after a real-time delay. Shooting spawns a projectile
 * wired back to this player and the boss, and is gated by a cooldown.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;


using Platforms;


public class PlayerBossfight : MonoBehaviour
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

    public Slider healthBar;
    public TMP_Text healthText;
    public bool defeated;

    public bool mobileLook;
    public bool mobileRun;

    public GameObject playerProj;
    public float defeatedDelay;
    public Transform cameraTransform;

    public float shootCooldown;
    public bool canShoot;
    public PlayerCameraBossfight playerCamBossfight;
    public float health;

    public PlatPlayer mobileInput;
    public Image[] mobileButtonImgs;
    public GameObject mobileHud;
    public GameObject playerHud;
    public SpinnerBoss spinnerBoss;


    public KeyCode forwardKey;
    public KeyCode backwardKey;
    public KeyCode leftKey;
    public KeyCode rightKey;
    public KeyCode runKey;
    public ControllerInput cInput;
    public PlayerDataManager playerDataMan;

    // Start is called before the first frame update
    public void Start()
    {
        // Settings must be loaded before anything reads playerData. The gamepad is looked up only
        // when controller input is enabled, so cInput stays null otherwise, and every gamepad
        // check tests it first. The lookup needs an object named ControllerInput in the scene.
        playerDataMan.LoadPlayerData();
        if (playerDataMan.playerData.controllerInput)
        {
            cInput = GameObject.Find("ControllerInput").GetComponent<ControllerInput>();
        }
        
        mobileInput = PlatTools.GetPlatformPlayer(0);
        mouseSensitivity = playerDataMan.playerData.turnSensitivity;
        currentStamina = maxStamina;
        playerRotation = transform.rotation;
        defeated = false;
    }

    // Update is called once per frame
    public void Update()
    {
        MouseMove();
        PlayerMove();
        StaminaCheck();

        if (defeated)
        {
            canShoot = false;
            playerHud.SetActive(false);
            if (Application.isMobilePlatform)
            {
                mobileHud.SetActive(false);
            }
            playerCamBossfight.gameOverCam.SetActive(true);
            playerCamBossfight.gameObject.SetActive(false);
            spinnerBoss.spinnerBossAudio[0].loop = false;
            spinnerBoss.spinnerBossAudio[0].Stop();

            Time.timeScale = 0f;
            // Time.timeScale is 0 here, so the delay counts down in unscaled time; with
            // defeatedDelay 2, the scene loads about two real seconds after defeat. This whole
            // block repeats every frame until then.
            defeatedDelay -= Time.unscaledDeltaTime;
            if (defeatedDelay <= 0)
            {
                Time.timeScale = 1f;
                SceneManager.LoadScene("Game Over");
            }
        }

        // QuitLevel itself refuses to act while defeated or during the boss intro.
        if (Input.GetKeyDown(KeyCode.Q) || cInput != null && cInput.gamePad.buttonNorth.wasPressedThisFrame)
        {
            QuitLevel();
        }

        // The cooldown ticks in scaled time, so it stops while the game is frozen. Mobile firing
        // goes through ShootBsodaMobile instead, which is why this path skips mobile.
        if (shootCooldown > 0f)
        {
            shootCooldown -= Time.deltaTime;
        }
        else
        {
            if (shootCooldown <= 0f && Input.GetMouseButton(1) || shootCooldown <= 0f && cInput != null && cInput.gamePad.rightTrigger.isPressed)
            {
                if (!Application.isMobilePlatform)
                {
                    ShootBsoda(0.75f);
                }
            }
        }
    }

    /// <summary>
    /// Only adds to the yaw held in playerRotation; PlayerMove, called next in the same Update,
    /// applies it to the transform. Pitch is never changed here.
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
    }

    private void PlayerMove()
    {
        transform.rotation = playerRotation;

        Vector3 fw = new Vector3(0, 0, 0);
        Vector3 sd = new Vector3(0, 0, 0);

        // Running needs stamina strictly above zero; at zero or below, the player walks even with
        // the run input held.
        if (currentStamina > 0f)
        {
            if (Input.GetKey(runKey) || mobileRun || cInput != null && cInput.gamePad.leftTrigger.isPressed)
            {
                currentSpeed = runSpeed;
            }else{
                currentSpeed = walkSpeed;
            }
        }else{
            currentSpeed = walkSpeed;
        }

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
        }else{
            fw = transform.forward * mobileInput.GetAxis("Forward");
            sd = transform.right * mobileInput.GetAxis("Strafe");
        }
        
        // Desktop input gives unit directions, so normalizing keeps diagonal movement at
        // currentSpeed instead of about 1.41 times it. Mobile axes are left unnormalized, so a
        // partly pushed stick gives a slower speed.
        if (!Application.isMobilePlatform)
        {
            playerRb.velocity = (fw + sd).normalized * currentSpeed;
        }else{
            playerRb.velocity = (fw + sd) * currentSpeed;
        }
    }

    /// <summary>
    /// Stamina drains only while moving faster than 0.1 with run held, and refills only while
    /// nearly still, both at staminaRate per second.
    /// </summary>
    private void StaminaCheck()
    {
        if (playerRb.velocity.magnitude > 0.1f)
        {
            if (((Input.GetKey(runKey) || mobileRun || cInput != null && cInput.gamePad.leftTrigger.isPressed) && (currentStamina > 0)))
            {
                currentStamina -= staminaRate * Time.deltaTime;
            }

            // Dropping below zero snaps stamina to -5, so the player must stand still to recover 5
            // units before running again; with staminaRate 10, that is half a second of extra
            // rest. Values already at -5 or below are left alone.
            if (currentStamina < 0f && currentStamina > -5f)
            {
                currentStamina = -5f;
            }
        }else{
            if (currentStamina < maxStamina)
            {
                currentStamina += staminaRate * Time.deltaTime;
            }
        }
        // The bar shows a percentage: 30 of 60 stamina gives 50.
        staminaBar.value = (currentStamina / maxStamina * 100);
    }

    void OnTriggerStay(Collider other)
    {
        if (other.tag == "SpinnerBoss")
        {
            // Contact costs 2 health per second, so 100 health lasts 50 seconds of touching. The
            // defeated check keeps the defeat from being set twice.
            health -= 2f * Time.deltaTime;
            healthBar.value = health;
            healthText.text = Mathf.RoundToInt(health).ToString();
            if (health <= 0 && !defeated)
            {
                defeated = true;
                healthBar.value = 0f;
                healthText.text = "0";
            }
        }
    }

    /// <summary>
    /// 0 turns look-behind on and 1 turns it off; other values do nothing. Button image 0 is the
    /// look button and image 1 the run button.
    /// </summary>
    public void ToggleMobileLook(int num)
    {
        if (num == 0)
        {
            mobileLook = true;
            mobileButtonImgs[0].color = Color.green;
        }else if (num == 1)
        {
            mobileLook = false;
            mobileButtonImgs[0].color = Color.white;
        }
    }

    public void ToggleMobileRun()
    {
        if (!mobileRun)
        {
            mobileRun = true;
            mobileButtonImgs[1].color = Color.red;
        }else{
            mobileRun = false;
            mobileButtonImgs[1].color = Color.white;
        }
        
    }

    /// <summary>
    /// Unlike contact damage, a defeat through this path also plays boss clip 6.
    /// </summary>
    public void TakeDamage(float amount)
    {
        health -= amount;
        healthBar.value = health;
        healthText.text = Mathf.RoundToInt(health).ToString();

        if (health <= 0 && !defeated)
        {
            spinnerBoss.spinnerBossAudio[1].PlayOneShot(spinnerBoss.spinnerBossClips[6]);
            defeated = true;
            healthBar.value = 0f;
            healthText.text = "0";
        }
    }

    public void QuitLevel()
    {
        if(!defeated && !spinnerBoss.doingIntro)
        {
            Time.timeScale = 1f;
            SceneManager.LoadScene("Main Menu"); 
        }
    }

    /// <summary>
    /// Spawns the projectile at the player's position, aimed with the camera's rotation, and hands
    /// it this player and the boss; isSbProjectile false marks it as the player's shot. The
    /// cooldown is set only when a shot actually fires, so with canShoot false the next call tries
    /// again.
    /// </summary>
    public void ShootBsoda(float coolDown)
    {
        if (canShoot)
        {
            GameObject projectile = Instantiate(playerProj, transform.position, cameraTransform.rotation);
            projectile.GetComponent<BossfightProjectile>().playerBossfight = this;
            projectile.GetComponent<BossfightProjectile>().spinnerBoss = this.spinnerBoss;
            projectile.GetComponent<BossfightProjectile>().isSbProjectile = false;
            shootCooldown = coolDown;
        }
    }

    /// <summary>
    /// Entry point for the mobile fire button; it applies the same 0.75-second cooldown as desktop
    /// fire.
    /// </summary>
    public void ShootBsodaMobile()
    {
        if (shootCooldown <= 0f)
        {
            ShootBsoda(0.75f);
        }
    }
}
