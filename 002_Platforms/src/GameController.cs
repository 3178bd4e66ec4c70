/*
 * Runs one play session. Start loads the saved player settings and uses them to set up the mode,
 * lighting, camera, HUD and inventory. Update then polls input every frame for pausing, item use
 * and slot choice, holds time at zero during math, and drives the timed game-over sequence. Other
 * scripts call in when a notebook is collected, a math game ends or an elevator is reached, and
 * each of these can raise the threat level. Spoop mode switches on the hostile characters, and
 * seven notebooks outside Endless sets finaleMode. The item array holds one item id per slot, with
 * 0 meaning empty, and itemSelected indexes both item and itemSlot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;

using GameJolt.API;
using GameJolt.API.Core;
using GameJolt.UI;

public class GameController : MonoBehaviour{

	public Player playerScript;

	public Transform playerTransform;

	public Transform cameraTransform;

	public GameObject tutorBaldi;

	public GameObject[] characters;

	public Baldi baldi;

	public AudioClip baldiPrize;

	public AudioClip baldiAllNotebooks;

	public GameObject baldiQuarter;

	public TutorBaldi baldiTutor;

	/// <summary>
	/// Compared against "Endless", "Limited Time", "Student Race", "Free Run", "Portal Chaos" and
	/// "Upside Down"; any other value gets none of the mode-specific branches.
	/// </summary>
	public string mode;

	public int currentNotebooks;

	/// <summary>
	/// Seconds remaining, counted down only in Limited Time. Start sets it to 120, each finished
	/// math game adds 20 and the second elevator adds 40.
	/// </summary>
	public float timeLeft;

	/// <summary>
	/// Once true, GetAngry and CollectNotebook no longer call ActivateSpoopMode, so characters,
	/// music and elevator closing happen only once.
	/// </summary>
	public bool spoopMode;

	public bool finaleMode;

	/// <summary>
	/// Exactly 1 selects the alternate skybox and colour sets in CheckTheTime. Above 1, Update
	/// raises anger every frame while the enemy is active.
	/// </summary>
	public int elevatorsReached;

	public Playtime playtime;

	public FirstPrize firstPrize;

	public GameObject pauseScreen;

	public bool gamePaused;

	public bool doingMath;

	public TMP_Text notebookText;

	public AudioSource[] gcAudioSources;

	public AudioClip[] gcAudioClips;

	public Camera gameOverCam;

	public Camera mainCamera;

	public GameObject mobileHud;

	public PlayerCamera playerCamScript;

	public Material[] skyboxMaterials;

	/// <summary>
	/// Holds the far clip chosen in Start, so UnpauseGame and DeactivateMathGame can restore it
	/// after PauseGame and ActivateMathGame shrink it to 5.
	/// </summary>
	float camFarClipPlane;

	/// <summary>
	/// Read in groups of three (sky, equator, ground): 0–2 day, 3–5 night, 6–8 day and 9–11 night
	/// while elevatorsReached is 1. halloweenLighting uses the same layout.
	/// </summary>
	public Color[] lightingColors;

	public CeilingLamp[] ceilingLamps;

	/// <summary>
	/// Slot index 0–4. In genuine mode it stays within 2–4, because slots 0 and 1 are hidden.
	/// </summary>
	public int itemSelected;
	/// <summary>
	/// Item id per slot, 0 meaning empty. The id indexes itemNames, itemTextures and itemModels, so
	/// those arrays must cover every id that UseItem and CollectItem handle.
	/// </summary>
	public int[] item;
	public RawImage[] itemSlot;
	public string[] itemNames;
	public TMP_Text itemText;
	public Texture[] itemTextures;
	public GameObject[] itemModels;
	public RectTransform itemSelect;

	/// <summary>
	/// Horizontal anchored position of the selection frame for each slot index.
	/// </summary>
	public float[] itemSelectOffset;

	public Elevator[] elevators;

	public GameObject[] timerObjects;
	public Slider timerBar;
	public TMP_Text timerText;

	public GameObject[] itemPrefabs;

	public GameObject randomEventsObj;

	public Achievement achievementManager;

	public GameObject hackerText;

	public GameObject[] evilStudents;

	public bool wearingBoots;

	public RectTransform bootsTransform;

	public GameObject minimapCam;

	public GameObject[] minimapDisplays;

	public SpriteRenderer playerModel;

	public Sprite[] playerSprites;

	public string dayNightMode;

	public GameObject portalController;

	public AILocSelect aiLocSelector;

	/// <summary>
	/// Counted down at half speed in unscaled time once the game is over, and also sets the
	/// game-over camera's far clip (delay × 400). The scene changes when it reaches 0.
	/// </summary>
	public float gameOverDelay;

	/// <summary>
	/// Guards the game-over sound and trophy so they fire on the first game-over frame only, even
	/// though that branch runs every frame.
	/// </summary>
	public bool playGameOverSound;

	public bool in2dMode;

	public GameObject[] studentRaceObjects;

	public MathMachine[] mathMachines;

	public bool studentRaceFinished;

	/// <summary>
	/// Stays null unless controller input is enabled in the saved data. Every gamepad check in
	/// Update tests for null first.
	/// </summary>
	public ControllerInput cInput;

	public GameObject[] eventSystems;

	public GameObject cursorHand;

	public Texture2D[] cursorTextures;

	public GameObject bannedPrincipalIcon;

	/// <summary>
	/// When true, the viewport is shrunk, slots 0 and 1 are unused, and the held item is shown on
	/// genuineModeObjs[7] instead of a 3D model.
	/// </summary>
	public bool inGenuineMode;

	public GameObject[] genuineModeObjs;

	public GameObject[] itemSlotObjs;

	public Door officeDoor;

	public TMP_Text detentionText;

	/// <summary>
	/// These flags stop a second use of the same item from stacking its coroutine while the first
	/// one is still running.
	/// </summary>
	bool chewsiBarActive;

	bool teleporterActive;

	bool principalBanned;

	public GameObject specialBalloon;

	public GameObject[] cafeteriaCakes;

	bool cakesActivated;

	int miniCakesEaten;

	public bool halloweenMode;

	public Color[] halloweenLighting;

	public GameObject halloweenDecor;

	public PlayerDataManager playerDataMan;
	
	
	public void Start(){
        // Must run first, because every branch below reads playerDataMan.playerData.
        playerDataMan.LoadPlayerData();

        if (playerDataMan.playerData.spookyMode == true)
        {
			halloweenMode = true;
			// The Halloween music swap on source 1 happens only when the decor object exists, so
			// scenes without decor keep their default clip even in spooky mode.
			if(halloweenDecor != null)
            {
				halloweenDecor.SetActive(true);
				gcAudioSources[1].clip = gcAudioClips[18];
            }
        }
        else
        {
			halloweenMode = false;
			if (halloweenDecor != null)
			{
				halloweenDecor.SetActive(false);
			}
		}

		if (playerDataMan.playerData.playingGenuineMode == true)
        {
			inGenuineMode = true;
			// Normalized viewport rect: the camera draws into a window about 75% wide and 65% tall
			// instead of the full screen.
			mainCamera.rect = new Rect(0.14f, 0.175f, 0.75f, 0.65f);
        }
        else
        {
			inGenuineMode = false;
			mainCamera.rect = new Rect(0, 0, 1, 1);
		}

		if(playerDataMan.playerData.controllerInput == true)
        {
			// Looked up by object name, so a scene without an object called "ControllerInput" will
			// throw here when controller input is on.
			cInput = GameObject.Find("ControllerInput").GetComponent<ControllerInput>();
        }
		
		mode = playerDataMan.playerData.gamemode;
		dayNightMode = playerDataMan.playerData.dayNightMode;

		AudioListener.volume = playerDataMan.playerData.volumeLevel;

		if(mode == "Endless"){

			baldi.endless = true;

		}

		if(mode == "Limited Time"){

			timerObjects[0].SetActive(true);
			timerObjects[1].SetActive(true);
			timerObjects[2].SetActive(true);
			// Gives 120 seconds to start. Update counts this down and ends the game at zero.
			timeLeft = 120;
		}

		if(mode == "Student Race"){

			studentRaceObjects[0].SetActive(true);
			studentRaceObjects[1].SetActive(true);

			// Runs the spoken intro and then switches on the race objects; see StudentRaceIntro.
			StartCoroutine(StudentRaceIntro());
		}


		gcAudioSources[1].Play();

		itemSelected = 0;

		playGameOverSound = false;

		UpdateNotebookCount();

		if (inGenuineMode == true)
        {
			// Slot 2 is the first visible slot in genuine mode; starting at 0 would point the
			// selection at a hidden slot.
			itemSelected = 2;
			UpdateItemSelection();
		}
		UpdateItemNameAndModel();
		CheckTheTime();


		if (Application.isMobilePlatform == true)
        {
			mobileHud.SetActive(true);
        }

		if (playerDataMan.playerData.minimapEnabled == true && inGenuineMode == false)
        {
			minimapCam.SetActive(true);
			minimapDisplays[0].SetActive(true);
			minimapDisplays[1].SetActive(true);
		}
		

		if (playerDataMan.playerData.renderDistanceClose == true)
        {
			mainCamera.farClipPlane = 120;
        }
        else
        {
			mainCamera.farClipPlane = 360;
		}

		if(playerDataMan.playerData.baldiIn2d == true)
        {
			in2dMode = true;
        }
        else
        {
			in2dMode = false;
        }

		// Captured after the render-distance choice above, so pause and math screens restore the
		// player's setting (120 or 360), not the scene default.
		camFarClipPlane = mainCamera.farClipPlane;

		SetCursorApperance();

		CheckIfGenuineMode();

		// Runs last because it can clear halloweenMode for party scenes and then refreshes the
		// notebook text, item text and lighting that were drawn above with the saved value.
		CheckIfHalloweenMode();

		// The player's own Start reads the chosen character, so the check waits for it.
		Invoke("CheckIfHacker", 0.01f);

	}

	/// <summary>
	/// Party and multiplayer scenes always use the normal theme whatever the saved spooky setting.
	/// The refresh calls redraw everything that reads halloweenMode.
	/// </summary>
	public void CheckIfHalloweenMode()
    {

		if(SceneManager.GetActiveScene().name == "School Remastered Party")
        {
			halloweenMode = false;
        }
		if (SceneManager.GetActiveScene().name == "School Classic Party")
		{
			halloweenMode = false;
		}
		if (SceneManager.GetActiveScene().name == "Multiplayer School Rem")
		{
			halloweenMode = false;
		}

		UpdateNotebookCount();
		UpdateItemNameAndModel();
		CheckTheTime();
	}

	/// <summary>
	/// Chooses the player sprite and height scale from playerScript.currentPlayer and saves
	/// playingAsHacker. That flag later keeps used items in the inventory and blocks some
	/// achievements.
	/// </summary>
	public void CheckIfHacker()
    {
		// The name checked first sets and saves the hacker flag, shows hackerText and unlocks a
		// trophy; every other listed name clears and saves the flag. Names not listed change
		// nothing here.
		if(playerScript.currentPlayer == "Talviria")
        {
			hackerText.SetActive(true);
			playerDataMan.playerData.playingAsHacker = true;
			playerDataMan.SavePlayerData();
			playerModel.sprite = playerSprites[3];
			UnlockGamejoltTrophy(162568, true, false);
		}
		else
        {
			if (playerScript.currentPlayer == "Johnny")
            {
				playerDataMan.playerData.playingAsHacker = false;
				playerDataMan.SavePlayerData();
				playerModel.sprite = playerSprites[0];
			}
			else if (playerScript.currentPlayer == "Jake")
            {
				playerDataMan.playerData.playingAsHacker = false;
				playerDataMan.SavePlayerData();
				playerModel.sprite = playerSprites[1];
				// Only the Y scale changes, to match each character's height; X and Z keep their
				// current values.
				playerModel.transform.localScale = new Vector3(playerModel.transform.localScale.x, 1.17f, playerModel.transform.localScale.z);
            }
			else if (playerScript.currentPlayer == "Joseph")
			{
				playerDataMan.playerData.playingAsHacker = false;
				playerDataMan.SavePlayerData();
				playerModel.sprite = playerSprites[2];
				playerModel.transform.localScale = new Vector3(playerModel.transform.localScale.x, 0.83f, playerModel.transform.localScale.z);
			}
			else if (playerScript.currentPlayer == "Kyle")
            {
				playerDataMan.playerData.playingAsHacker = false;
				playerDataMan.SavePlayerData();
				playerModel.sprite = playerSprites[4];
				playerModel.transform.localScale = new Vector3(playerModel.transform.localScale.x, 1.03f, playerModel.transform.localScale.z);
			}
			else if (playerScript.currentPlayer == "Tellevo Lol")
			{
				playerDataMan.playerData.playingAsHacker = false;
				playerDataMan.SavePlayerData();
				playerModel.sprite = playerSprites[5];
				playerModel.transform.localScale = new Vector3(playerModel.transform.localScale.x, 1.06f, playerModel.transform.localScale.z);
			}
		}
        
    }

	/// <summary>
	/// Chooses the skybox, the three ambient colours and the reticle colour. The choice depends on
	/// dayNightMode ("Auto" reads the local clock), elevatorsReached and halloweenMode. Any other
	/// dayNightMode value leaves lighting unchanged.
	/// </summary>
	public void CheckTheTime()
    {
        // 12am = 0, 12 pm = 12
        // if its 7 am, it is "DateTime.Now.Hour = 7"
        // if its 8pm, it is "DateTime.Now.Hour = 20"
        if (dayNightMode == "Auto")
        {
			if (System.DateTime.Now.Hour >= 7 || System.DateTime.Now.Hour <= 19)
            {
				// in day lighting
				if(elevatorsReached == 1)
                {
					if (halloweenMode == false)
                    {
                        RenderSettings.skybox = skyboxMaterials[3];
                        UpdateLighting(lightingColors[6], lightingColors[7], lightingColors[8]);
                    }
					else
                    {
						RenderSettings.skybox = skyboxMaterials[3];
						UpdateLighting(halloweenLighting[6], halloweenLighting[7], halloweenLighting[8]);
					}
				}
				else
                {
					if (halloweenMode == false)
					{
						RenderSettings.skybox = skyboxMaterials[0];
						UpdateLighting(lightingColors[0], lightingColors[1], lightingColors[2]);
					}
					else
                    {
						RenderSettings.skybox = skyboxMaterials[0];
						UpdateLighting(halloweenLighting[0], halloweenLighting[1], halloweenLighting[2]);
					}
					
				}
				// A black reticle is used with day lighting and a white one with night lighting,
				// so it stays visible against the background.
				if (playerScript.playerReticle.color != Color.black)
				{
					playerScript.playerReticle.color = Color.black;
				}
			}
			// This check runs after the day block. Whenever it matches, the night skybox, colours
			// and white reticle are what remain in place.
			if (System.DateTime.Now.Hour >= 20 || System.DateTime.Now.Hour <= 6)
			{
				// in night lighting
				if (elevatorsReached == 1)
				{
					if (halloweenMode == false)
					{
						RenderSettings.skybox = skyboxMaterials[4];
						UpdateLighting(lightingColors[9], lightingColors[10], lightingColors[11]);
					}
					else
                    {
						RenderSettings.skybox = skyboxMaterials[4];
						UpdateLighting(halloweenLighting[9], halloweenLighting[10], halloweenLighting[11]);
					}
					
				}
				else
				{
					if (halloweenMode == false)
					{
						RenderSettings.skybox = skyboxMaterials[1];
						UpdateLighting(lightingColors[3], lightingColors[4], lightingColors[5]);
					}
					else
                    {
						RenderSettings.skybox = skyboxMaterials[1];
						UpdateLighting(halloweenLighting[3], halloweenLighting[4], halloweenLighting[5]);
					}
				}
				if (playerScript.playerReticle.color != Color.white)
				{
					playerScript.playerReticle.color = Color.white;
				}
			}
		}
		else if(dayNightMode == "Day")
        {
            // Forced day: the same pick as the Auto day branch, without reading the clock.
            if (elevatorsReached == 1)
            {
				if (halloweenMode == false)
				{
					RenderSettings.skybox = skyboxMaterials[3];
					UpdateLighting(lightingColors[6], lightingColors[7], lightingColors[8]);
				}
				else
				{
					RenderSettings.skybox = skyboxMaterials[3];
					UpdateLighting(halloweenLighting[6], halloweenLighting[7], halloweenLighting[8]);
				}
			}
            else
            {
				if (halloweenMode == false)
				{
					RenderSettings.skybox = skyboxMaterials[0];
					UpdateLighting(lightingColors[0], lightingColors[1], lightingColors[2]);
				}
				else
				{
					RenderSettings.skybox = skyboxMaterials[0];
					UpdateLighting(halloweenLighting[0], halloweenLighting[1], halloweenLighting[2]);
				}
			}
			if (playerScript.playerReticle.color != Color.black)
			{
				playerScript.playerReticle.color = Color.black;
			}
		}
		else if(dayNightMode == "Night")
        {
			// Forced night: the same pick as the Auto night branch.
			if (elevatorsReached == 1)
			{
				if (halloweenMode == false)
				{
					RenderSettings.skybox = skyboxMaterials[4];
					UpdateLighting(lightingColors[9], lightingColors[10], lightingColors[11]);
				}
				else
				{
					RenderSettings.skybox = skyboxMaterials[4];
					UpdateLighting(halloweenLighting[9], halloweenLighting[10], halloweenLighting[11]);
				}
			}
			else
			{
				if (halloweenMode == false)
				{
					RenderSettings.skybox = skyboxMaterials[1];
					UpdateLighting(lightingColors[3], lightingColors[4], lightingColors[5]);
				}
				else
				{
					RenderSettings.skybox = skyboxMaterials[1];
					UpdateLighting(halloweenLighting[3], halloweenLighting[4], halloweenLighting[5]);
				}
			}
			if (playerScript.playerReticle.color != Color.white)
			{
				playerScript.playerReticle.color = Color.white;
			}
		}

    }

	/// <summary>
	/// Sets Unity's trilight ambient colours, which are used when the scene's ambient mode is
	/// gradient.
	/// </summary>
	public void UpdateLighting(Color skyColor, Color equatorColor, Color groundColor)
    {
		RenderSettings.ambientSkyColor = skyColor;
		RenderSettings.ambientEquatorColor = equatorColor;
		RenderSettings.ambientGroundColor = groundColor;
    }
	

	public void Update(){
		// Everything up to the else handles live play; the else block runs every frame after
		// playerScript.gameOver becomes true.
		if(playerScript.gameOver == false){
			
			if(doingMath == false){
				// The pause button only opens the pause screen; closing it is done with N or
				// UnpauseGame from the UI.
				if((Input.GetButtonDown("Pause") == true) || (cInput != null && cInput.gamePad.buttonNorth.wasPressedThisFrame == true)) 
				{
					if(gamePaused == false){
						
						PauseGame();
						
						
					}
					
				}

				// Y quits and N resumes, but only while paused.
				if(Input.GetKeyDown(KeyCode.Y) && gamePaused == true){

					QuitGame();

				}
				else if(Input.GetKeyDown(KeyCode.N) && gamePaused == true){

					UnpauseGame();

				}

				// Sets timeScale back to 1 whenever play is unpaused. This also ends the freeze
				// applied during math once doingMath turns false.
				if((gamePaused == false) && Time.timeScale != 1)
                {
					Time.timeScale = 1;

				}

				// The mouse path is ignored while time is frozen. The gamepad trigger path has no
				// timeScale check, and mobile never uses items from here.
				if ((Input.GetMouseButtonDown (1) && Time.timeScale != 0) || (cInput != null && cInput.gamePad.leftTrigger.wasPressedThisFrame == true))
				{
					if(Application.isMobilePlatform == false)
                    {
						UseItem();
					}
					
				}
				if(gamePaused == false){

				
					// Scrolling up moves the selection left (lower index) and scrolling down moves
					// it right; both wrap around.
					if(Input.GetAxis("Mouse ScrollWheel") > 0f || (cInput != null && cInput.gamePad.leftShoulder.wasPressedThisFrame == true))
                    {
						DecreaseItemSelection();
                    }
					
					else if(Input.GetAxis("Mouse ScrollWheel") < 0f || (cInput != null && cInput.gamePad.rightShoulder.wasPressedThisFrame == true))
                    {
						IncreaseItemSelection();
                    }

					// In genuine mode keys 1–3 map to slots 2–4, and keys 4 and 5 do nothing.
					if(Input.GetKeyDown (KeyCode.Alpha1)){
						if(inGenuineMode == false)
                        {
							itemSelected = 0;
							UpdateItemSelection();
						}
                        else
                        {
							itemSelected = 2;
							UpdateItemSelection();
                        }

					}
					else if(Input.GetKeyDown (KeyCode.Alpha2)){
						if(inGenuineMode == false)
                        {
							itemSelected = 1;
							UpdateItemSelection();
						}
						else
                        {
							itemSelected = 3;
							UpdateItemSelection();
						}

					}
					else if(Input.GetKeyDown (KeyCode.Alpha3)){
						if(inGenuineMode == false)
                        {
							itemSelected = 2;
							UpdateItemSelection();
						}
                        else
                        {
							itemSelected = 4;
							UpdateItemSelection();
                        }

					}
					else if (Input.GetKeyDown(KeyCode.Alpha4) && inGenuineMode == false)
					{
						itemSelected = 3;
						UpdateItemSelection();
					}
					else if (Input.GetKeyDown(KeyCode.Alpha5) && inGenuineMode == false)
					{
						itemSelected = 4;
						UpdateItemSelection();
					}


					
				}

				


			}

			else{
				
				// While a math game is open, time is held at zero every frame. It comes back
				// through the timeScale reset above once DeactivateMathGame clears doingMath.
				if(Time.timeScale != 0){

					Time.timeScale = 0;
					
				}
				

			}
		
		}
		else{//game over 
			
			if(mode == "Limited Time")
            {
				// In Limited Time the game can end by the timer while the enemy is still inactive,
				// so the HUD and jump-rope screen are hidden and characters[0] is switched on for
				// the game-over view.
				if (baldi.isActiveAndEnabled == false)
				{
				playerScript.playerHud.SetActive(false);
				playerScript.jumpropeScreen.SetActive(false);
				characters[0].SetActive(true);
				}
			}
			if(mode == "Upside Down")
            {
				// Upside Down rolls the game-over camera 180° around its forward axis.
				playerCamScript.gameOverCam.transform.rotation = Quaternion.Euler(0,0,+180);
			}

			if(playGameOverSound == false){
				playGameOverSound = true;
				gcAudioSources[0].PlayOneShot (gcAudioClips[2]);
				UnlockGamejoltTrophy(162574, true, false);
			}


			playerCamScript.playerCam.SetActive(false);
			playerCamScript.gameOverCam.SetActive(true);

			// timeScale is 0 from here on, so the countdown below must use unscaled time.
			Time.timeScale = 0f;
			// At half rate the countdown lasts twice its value in real seconds; for example, a
			// delay of 2 runs for 4 s while the far clip shrinks from 800 to 0.
			gameOverDelay -= Time.unscaledDeltaTime * 0.5f;

			if(baldi.errorOccurred == false)
			{
                RenderSettings.skybox = skyboxMaterials[2];
            }

			gameOverCam.farClipPlane = gameOverDelay * 400;
			if(gameOverDelay <= 0){

				if(mode == "Endless")
                {
					// The Endless best is saved only when this run beats it, but the score is
					// submitted to the leaderboard either way.
					int savedBest = playerDataMan.playerData.endlessNotebooks;
					if(currentNotebooks > savedBest)
                    {
						playerDataMan.playerData.endlessNotebooks = currentNotebooks;
						playerDataMan.SavePlayerData();
                    }
					// The name passed looks like "Notebooks (player) (platform)", and
					// SubmitGamejoltScore then puts the count in front of it.
					SubmitGamejoltScore(currentNotebooks, ("Notebooks (" + playerScript.currentPlayer + ") (" + Application.platform.ToString() + ")"), 643594, 724828);
				}

				// timeScale is restored before loading because it is global and would otherwise
				// carry a freeze into the next scene.
				Time.timeScale = 1;
				if(baldi.errorOccurred == false)
				{
					SceneManager.LoadScene("Game Over");
				}
				else
                {
					SceneManager.LoadScene("Warning");
                }

			}
			
			

		}
        // This sits outside the game-over check. After the second elevator, anger rises by 0.05
        // per scaled second while the enemy is active.
        if (elevatorsReached > 1 && baldi.isActiveAndEnabled == true)
        {
			GetAngry(0.05f * Time.deltaTime);
		}

		if(mode == "Limited Time"){

			if(timeLeft > 0)
            {
				// Scaled time, so the timer stops while paused or doing math. The label rounds to
				// the nearest second.
				timeLeft -= Time.deltaTime;
				timerBar.value = timeLeft;
				timerText.text = Mathf.RoundToInt(timeLeft).ToString();
			}
			else if(timeLeft <= 0)
            {
				timerBar.value = 0;
				timerText.text = "0";
				// Setting gameOver sends the next frame into the game-over branch above.
				playerScript.gameOver = true;
            }

		}

        if (officeDoor.lockTime > 0)
        {
			// Rounded up, so 0.3 s remaining still shows 1 second; the text clears once lockTime
			// reaches 0.
			detentionText.text = "Detention For You! \n" + Mathf.CeilToInt(officeDoor.lockTime).ToString() + " Seconds Remain.";
		}
		else
        {
			detentionText.text = string.Empty;
		}

		HoverOver();
		

	}

	/// <summary>
	/// Increments the count and refreshes the HUD; UpdateNotebookCount is what triggers finale mode
	/// at 7.
	/// </summary>
	public void CollectNotebook(){

		currentNotebooks += 1;
		UpdateNotebookCount();
		if (mode == "Endless" && currentNotebooks == 12)
        {
			UnlockGamejoltTrophy(162592, true, false);
		}
		// When the math minigame is disabled, the prize at notebook 1 and spoop mode at notebook 2
		// start here; otherwise DeactivateMathGame handles the prize and later events.
		if(playerDataMan.playerData.yctpDisabled)
        {
			if(currentNotebooks == 1){
				StartCoroutine(BaldiGivePrize());

			}
			if(currentNotebooks == 2 && spoopMode == false){

				ActivateSpoopMode();

			}
		}
		
	}

	/// <summary>
	/// Non-Endless modes show progress out of 7. Endless shows a bare count, singular only for
	/// exactly 1. Halloween wraps the text in TextMeshPro colour and size tags.
	/// </summary>
	public void UpdateNotebookCount(){
		if(mode != "Endless")
        {
			if (halloweenMode == false)
            {
				notebookText.text = currentNotebooks.ToString() + "/7 Notebooks";
			}
			else
            {
				notebookText.text = "<color=#FFA400>" + currentNotebooks.ToString() + "/7" + " <size=38>Jack-O-Lanterns" + "</size>" + "</color>";
			}
		}
		else
        {
			if(currentNotebooks == 1)
            {
				if(halloweenMode == false)
                {
					notebookText.text = currentNotebooks.ToString() + " Notebook";
				}
                else
                {
					notebookText.text = "<color=#FFA400>" + currentNotebooks.ToString() + " <size=38>Jack-O-Lantern" + "</size>" + "</color>";
				}
			}
            else
            {
				if(halloweenMode == false)
                {
					notebookText.text = currentNotebooks.ToString() + " Notebooks";
				}
                else
                {
					notebookText.text = "<color=#FFA400>" + currentNotebooks.ToString() + " <size=38>Jack-O-Lanterns" + "</size>" + "</color>";
				}
				
			}
        }
		
		// Runs on every refresh while the count is 7, including the one from CheckIfHalloweenMode.
		// ActivateFinaleMode only sets a flag, so repeating it changes nothing.
		if(currentNotebooks == 7 && mode != "Endless"){
			ActivateFinaleMode();
		}

	}

	/// <summary>
	/// Pauses all audio through the global AudioListener and freezes time. It also shrinks the far
	/// clip to 5 units so little of the scene renders behind the pause screen, and frees the cursor
	/// on desktop.
	/// </summary>
	public void PauseGame(){

		AudioListener.pause = true;

		if(Application.isMobilePlatform == true){
			mobileHud.SetActive(false);
		}

		mainCamera.farClipPlane = 5f;

		Time.timeScale = 0f;

		gamePaused = true;

		pauseScreen.SetActive(true);

		if(Application.isMobilePlatform == false){
			Cursor.lockState = CursorLockMode.None;
			// The cursor shows either as the system cursor or as a drawn one, depending on the
			// CursorController found by object name.
			if(GameObject.Find("Cursor Layer").GetComponent<CursorController>().showHardwareCursor == true){
				Cursor.visible = true;
			}
			else{
				GameObject.Find("Cursor Layer").GetComponent<CursorController>().ShowCursor();
			}
		}


	}

	/// <summary>
	/// Exact reverse of PauseGame, with the far clip restored from camFarClipPlane.
	/// </summary>
	public void UnpauseGame(){

		AudioListener.pause = false;

		if(Application.isMobilePlatform == true){
			mobileHud.SetActive(true);
		}

		mainCamera.farClipPlane = camFarClipPlane;

		Time.timeScale = 1f;

		gamePaused = false;

		pauseScreen.SetActive(false);

		if(Application.isMobilePlatform == false){

			Cursor.lockState = CursorLockMode.Locked;
			if(GameObject.Find("Cursor Layer").GetComponent<CursorController>().showHardwareCursor == true){
				Cursor.visible = false;
			}
			else{
				GameObject.Find("Cursor Layer").GetComponent<CursorController>().HideCursor();
			}

		}


	}

	public void QuitGame(){

		// AudioListener.pause and Time.timeScale are global, so both are reset before loading the
		// menu.
		AudioListener.pause = false;
		Time.timeScale = 1f;
		SceneManager.LoadScene("Main Menu");

	}

	/// <summary>
	/// Switches the level into its hostile phase. It calls the enemy, enables characters 1–6, 8 and
	/// 10 plus one of 7 or 9 by time of day, starts random events or portals by mode, changes the
	/// music and closes the elevators.
	/// </summary>
	public void ActivateSpoopMode(){
		spoopMode = true;
		

		ActivateAngryBaldi();

		characters[1].SetActive(true);
		characters[2].SetActive(true);
		characters[3].SetActive(true);
		characters[4].SetActive(true);
		characters[5].SetActive(true);
		characters[6].SetActive(true);

		if(dayNightMode == "Auto")
        {

			// In Auto, characters[9] is the day choice and is swapped for characters[7] during
			// hours 20–6.
			characters[9].SetActive(true);
			
            if (System.DateTime.Now.Hour >= 20 || System.DateTime.Now.Hour <= 6)
            {
				characters[7].SetActive(true);
				characters[9].SetActive(false);
			}

		}
		else if(dayNightMode == "Day")
        {

			characters[9].SetActive(true);
			
		}
		else if(dayNightMode == "Night")
        {

			characters[7].SetActive(true);
		}
		

		characters[8].SetActive(true);
		characters[10].SetActive(true);

		ToggleRandomEvents();

		TogglePortalController();

		gcAudioSources[0].PlayOneShot (gcAudioClips[3]);
		// The school music stops in every mode except Student Race, where it is restarted. Source
		// 2, used for the math music, is always stopped.
		if(mode != "Student Race")
		{
			gcAudioSources[1].Stop ();
		}
        else
        {
			gcAudioSources[1].Play();
		}

		gcAudioSources[2].Stop ();

		CloseElevatorDoors();

	}

	public void ActivateAngryBaldi(){
		// Free Run and Student Race never send in the enemy; the tutor version stays.
		if(mode != "Free Run" && mode != "Student Race"){

			tutorBaldi.SetActive(false);

			characters[0].SetActive(true);
		}
		

	}

	public void ToggleRandomEvents()
    {
		
		bool active = false;

		// Random events run in every mode except Portal Chaos and Student Race.
		if(mode != "Portal Chaos" && mode != "Student Race")
        {
			active = true;
        }

		randomEventsObj.SetActive(active);


    }

	public void TogglePortalController()
    {
		bool active = false;

		// The portal controller runs only in Portal Chaos, the mode that has no random events.
		if (mode == "Portal Chaos")
		{
			active = true;
		}

		portalController.SetActive(active);
	}

	public void ActivateFinaleMode(){
		if(mode != "Student Race")
		{
			finaleMode = true;
		}
		

	}

	/// <summary>
	/// A positive value raises anger and a negative one lowers it. Spoop mode is switched on first,
	/// so any call also makes the level hostile.
	/// </summary>
	public void GetAngry(float val){

		if(spoopMode == false){
			ActivateSpoopMode();
		}

		baldi.GetAngry(val);

	}

	/// <summary>
	/// Shows the cursor and shrinks the far clip, but does not touch timeScale; Update sets it to 0
	/// on the next frame because doingMath is now true.
	/// </summary>
	public void ActivateMathGame(){

		if(Application.isMobilePlatform == true){
			mobileHud.SetActive(false);
		}

		mainCamera.farClipPlane = 5f;

		doingMath = true;

		if(Application.isMobilePlatform == false){

			Cursor.lockState = CursorLockMode.None;
			if(GameObject.Find("Cursor Layer").GetComponent<CursorController>().showHardwareCursor == true){
				Cursor.visible = true;
			}
			else{
				GameObject.Find("Cursor Layer").GetComponent<CursorController>().ShowCursor();
			}

		}
		baldiTutor.tutorAudio.Stop();

		// Before spoop mode, the school music on source 1 gives way to the math music on source 2.
		if(spoopMode == false){
			gcAudioSources[1].Stop ();
			gcAudioSources[2].Play ();
			
		}

	}

	public void DeactivateMathGame(){

		if(Application.isMobilePlatform == true){
			mobileHud.SetActive(true);
		}

		mainCamera.farClipPlane = camFarClipPlane;

		doingMath = false;
		
		if(Application.isMobilePlatform == false){

			Cursor.lockState = CursorLockMode.Locked;
			if(GameObject.Find("Cursor Layer").GetComponent<CursorController>().showHardwareCursor == true){
				Cursor.visible = false;
			}
			else{
				GameObject.Find("Cursor Layer").GetComponent<CursorController>().HideCursor();
			}

		}

		// Finishing a math game refills stamina to its maximum.
		if(playerScript.currentStamina < playerScript.maxStamina){
			playerScript.currentStamina = playerScript.maxStamina;
		}
		
		if(spoopMode == false){
			gcAudioSources[1].Play ();
			gcAudioSources[2].Stop ();
		}
		


		// The first notebook's prize plays only before the level has turned hostile.
		if(currentNotebooks == 1 && spoopMode == false){

			StartCoroutine(BaldiGivePrize());

		}

		else if(currentNotebooks == 7 && mode != "Endless"){
			// At 7 notebooks the tutor's voice line plays except in Free Run and Student Race.
			// Student Race gets its own clip, and the elevators open in every mode but Student
			// Race.
			if(mode != "Free Run" && mode != "Student Race")
            {
				gcAudioSources[0].PlayOneShot(baldiAllNotebooks, 0.6f);
			}
			if(mode == "Student Race")
            {
				gcAudioSources[0].PlayOneShot(gcAudioClips[11], 1f);
			}
			
			if (mode != "Student Race")
            {
				OpenElevatorDoors();
			}
			
		}

		// In Endless a finished math game lowers anger by 0.45; elsewhere it raises anger by 0.55.
		// Free Run and Student Race are left unchanged.
		if(spoopMode == true && baldi.isActiveAndEnabled == true){
			if(mode == "Endless")
            {
				GetAngry (-0.45f);
			}
			else if(mode != "Free Run" && mode != "Student Race")
            {
				GetAngry (0.55f);
			}

			
		
		}

		if(mode == "Limited Time"){
			// Each finished math game adds 20 s and resizes the bar. For example, 35.4 s left
			// becomes 55.4 s with a bar maximum of 55.
			timeLeft += 20;
			timerBar.maxValue = Mathf.RoundToInt(timeLeft);
		}

		// Each achievement is guarded by a saved flag so it is earned and announced only once
		// across sessions.
		if(baldi.errorOccurred == true && playerDataMan.playerData.achBaldiIsBroken == false)
        {
			playerDataMan.playerData.achBaldiIsBroken = true;
			playerDataMan.SavePlayerData();
			achievementManager.EarnAchievement(2);
			gcAudioSources[0].PlayOneShot(gcAudioClips[6]);
		}
		// The notebook achievement needs exactly 15 Endless notebooks and is blocked while playing
		// as the hacker.
		if (currentNotebooks == 15 && mode == "Endless" && playerDataMan.playerData.playingAsHacker == false && playerDataMan.playerData.achNotebookCollectingMachine == false)
		{
			playerDataMan.playerData.achNotebookCollectingMachine = true;
			playerDataMan.SavePlayerData();
			achievementManager.EarnAchievement(1);
			gcAudioSources[0].PlayOneShot(gcAudioClips[6]);
		}

	}

	/// <summary>
	/// Starts both door and shutter coroutines on each elevator's own MonoBehaviour, so they run
	/// whether or not this object stays active.
	/// </summary>
	public void CloseElevatorDoors(){

		for(int i = 0; i < elevators.Length; i++){

			elevators[i].StartCoroutine(elevators[i].ElvDoorClose());
			elevators[i].StartCoroutine(elevators[i].ElvShutterLower());

		}

	}

	public void OpenElevatorDoors(){

		for(int i = 0; i < elevators.Length; i++){

			elevators[i].StartCoroutine(elevators[i].ElvDoorOpen());
			elevators[i].StartCoroutine(elevators[i].ElvShutterRaise());

		}

	}

	/// <summary>
	/// Triggers the tutor's prize animation and plays the voice line for the platform (mobile,
	/// keyboard or controller). The quarter appears 7.5 s of scaled time later, so pausing delays
	/// it.
	/// </summary>
	public IEnumerator BaldiGivePrize(){
				baldiTutor.StartCoroutine(baldiTutor.TriggerAnimation("BaldiGivePrize"));
				//check mobile, controller
				if(Application.isMobilePlatform == true){
					baldiTutor.PlayAudio(gcAudioClips[7]);
				}
				else if(playerDataMan.playerData.controllerInput == false){
					baldiTutor.PlayAudio(baldiPrize);
				}
				else{
					baldiTutor.PlayAudio(gcAudioClips[14]);
				}


				yield return new WaitForSeconds(7.5f);

				baldiQuarter.SetActive(true);
		
				StopCoroutine(BaldiGivePrize());

		}

	/// <summary>
	/// Moves one slot right with wrap-around: 4 goes to 0, or to 2 in genuine mode.
	/// </summary>
	public void IncreaseItemSelection(){

		itemSelected += 1;
		if(inGenuineMode == false)
        {
			if (itemSelected > 4)
			{
				itemSelected = 0;
			}
		}
        else
        {
			if(itemSelected > 4)
            {
				itemSelected = 2;
            }
        }
        itemSelect.anchoredPosition = new Vector3(itemSelectOffset[itemSelected], -12.5f, 0);
		

		UpdateItemNameAndModel();

	}

	/// <summary>
	/// Moves one slot left with wrap-around: 0 goes to 4, and in genuine mode anything below 2 goes
	/// to 4.
	/// </summary>
	public void DecreaseItemSelection(){

		itemSelected -= 1;
		if(inGenuineMode == false)
        {
			if (itemSelected < 0)
			{
				itemSelected = 4;
			}
		}
		else
        {
			if (itemSelected < 2)
			{
				itemSelected = 4;
			}
		}
		itemSelect.anchoredPosition = new Vector3(itemSelectOffset[itemSelected], -12.5f, 0);

		UpdateItemNameAndModel();

	}

	/// <summary>
	/// Used after itemSelected has been set directly; it only moves the frame and refreshes the
	/// name and model.
	/// </summary>
	public void UpdateItemSelection(){

		itemSelect.anchoredPosition = new Vector3(itemSelectOffset[itemSelected], -12.5f, 0);

		UpdateItemNameAndModel();

	}

	/// <summary>
	/// Sets the slot from a UI button index. In genuine mode indices 0 and 1 become 2 and 3; other
	/// values are used as given.
	/// </summary>
	public void SelectSlot(int slot){
		if(inGenuineMode == false)
        {
			itemSelected = slot;
			itemSelect.anchoredPosition = new Vector3(itemSelectOffset[itemSelected], -12.5f, 0);

			UpdateItemNameAndModel();
		}
        else
        {
            if(slot == 0)
            {
				slot = 2;
            }
			else if(slot == 1)
            {
				slot = 3;
            }
			itemSelected = slot;
			itemSelect.anchoredPosition = new Vector3(itemSelectOffset[itemSelected], -12.5f, 0);

			UpdateItemNameAndModel();
		}

	}

	/// <summary>
	/// Puts the item in the first empty slot from left to right. When every slot is full, it
	/// replaces the item in the selected slot. For example, with item = {4,0,7,0,0} a new id goes
	/// to slot 1.
	/// </summary>
	public void CollectItem(int itemId){
		if (inGenuineMode == false)
		{
			if (item[0] == 0)
			{

				item[0] = itemId;
				itemSlot[0].texture = itemTextures[itemId];

			}
			else if (item[1] == 0)
			{

				item[1] = itemId;
				itemSlot[1].texture = itemTextures[itemId];

			}
			else if (item[2] == 0)
			{

				item[2] = itemId;
				itemSlot[2].texture = itemTextures[itemId];

			}
			else if (item[3] == 0)
			{
				item[3] = itemId;
				itemSlot[3].texture = itemTextures[itemId];
			}
			else if (item[4] == 0)
			{
				item[4] = itemId;
				itemSlot[4].texture = itemTextures[itemId];
			}
			else
			{
				// When a hacker's apple (id 13) is overwritten, baldi.playerHasApple is cleared.
				if(playerDataMan.playerData.playingAsHacker == true && item[itemSelected] == 13)
                {
					baldi.playerHasApple = false;
                }
				item[itemSelected] = itemId;
				itemSlot[itemSelected].texture = itemTextures[itemId];
			}
			UpdateItemNameAndModel();
		}
		else
        {
			// Genuine mode fills only slots 2–4, in the same order.
			if (item[2] == 0)
			{

				item[2] = itemId;
				itemSlot[2].texture = itemTextures[itemId];

			}
			else if (item[3] == 0)
			{

				item[3] = itemId;
				itemSlot[3].texture = itemTextures[itemId];

			}
			else if (item[4] == 0)
			{

				item[4] = itemId;
				itemSlot[4].texture = itemTextures[itemId];

			}
			else
			{
				if (playerDataMan.playerData.playingAsHacker == true && item[itemSelected] == 13)
				{
					baldi.playerHasApple = false;
				}
				item[itemSelected] = itemId;
				itemSlot[itemSelected].texture = itemTextures[itemId];
			}
			UpdateItemNameAndModel();
		}
		

	}

	/// <summary>
	/// Shows the name of the held item and, in 3D non-genuine play, switches on only the model for
	/// that id. Id 0 also shows itemModels[0] as the empty hand.
	/// </summary>
	public void UpdateItemNameAndModel(){
		if(halloweenMode == false)
        {
			itemText.text = itemNames[item[itemSelected]];
		}
        else
        {
			itemText.text = "<color=#FFA400>" + itemNames[item[itemSelected]] + "</color>";
		}
		if(in2dMode == false)
        {
			if(inGenuineMode == false)
			{
				for (int i = 0; i < itemModels.Length; i++)
				{

					itemModels[i].SetActive(false);

				}

				itemModels[item[itemSelected]].SetActive(true);
			}
		}
        if(inGenuineMode == true)
        {
			// In genuine mode the held item is shown as a texture on genuineModeObjs[7] instead of
			// a 3D model.
			genuineModeObjs[7].GetComponent<RawImage>().texture = itemTextures[item[itemSelected]];
		}

		

	}

	/// <summary>
	/// Empties a slot by index, unlike ResetItem, which always empties the selected slot.
	/// </summary>
	public void LoseItem(int slot){

		item[slot] = 0;
		itemSlot[slot].texture = itemTextures[0];
		UpdateItemNameAndModel();
	}

	public void ResetItem(){

		item[itemSelected] = 0;
		itemSlot[itemSelected].texture = itemTextures[0];
		UpdateItemNameAndModel();

	}

	/// <summary>
	/// Acts on the id in the selected slot. Most items raycast from the screen centre and need the
	/// hit within 10 units (the phone allows 15). The item is consumed only on success and never
	/// when playing as the hacker.
	/// </summary>
	public void UseItem(){
		if (item[itemSelected] != 0)
		{
			if (item[itemSelected] == 1)
			{

				// The spawned clock gets a reference to the enemy so it can draw it.
				Instantiate(itemPrefabs[0], playerTransform.position, cameraTransform.rotation).GetComponent<AlarmClock>().baldi = baldi;
				if (playerDataMan.playerData.playingAsHacker == false)
				{
					ResetItem();
				}
				

			}
			else if (item[itemSelected] == 2)
			{

				Instantiate(itemPrefabs[1], playerTransform.position, cameraTransform.rotation);
				gcAudioSources[0].PlayOneShot(gcAudioClips[0]);
				// The drink also resets the "Drink" guilt, with a value of 1.
				playerScript.ResetGuilt("Drink", 1f);
				if (playerDataMan.playerData.playingAsHacker == false)
				{
					ResetItem();
				}

			}
			else if (item[itemSelected] == 3)
			{

				Ray ray = Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0f));
				RaycastHit rayhit;

				if (Physics.Raycast(ray, out rayhit) == true && rayhit.collider.name == "RareMachine" && Vector3.Distance(playerTransform.position, rayhit.transform.position) <= 10f)
				{

					VendingMachine script = rayhit.collider.gameObject.GetComponent<VendingMachine>();
					if (script.outOfStock == false)
					{
						if (playerDataMan.playerData.playingAsHacker == false)
						{
							// The item is emptied before collecting the new one, so CollectItem
							// fills the first empty slot. That slot may be further left than the
							// selected one: with slot 0 empty and slot 3 used, the new item lands
							// in slot 0.
							ResetItem();
						}

						CollectItem(9);
						script.CheckRmUses();
						UnlockGamejoltTrophy(162573, true, false);
					}

				}

			}
			else if (item[itemSelected] == 4)
			{

				Ray ray = Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0f));
				RaycastHit rayhit;

				if (Physics.Raycast(ray, out rayhit) == true && rayhit.collider.tag == "SwingingDoor" && Vector3.Distance(playerTransform.position, rayhit.transform.position) <= 10f)
				{

					// Holds the swinging door shut for 20 seconds.
					rayhit.collider.gameObject.GetComponent<SwingingDoor>().LockSwingDoor(20f);
					if (playerDataMan.playerData.playingAsHacker == false)
					{
						ResetItem();
					}

				}

			}
			else if (item[itemSelected] == 5)
			{

				Ray ray = Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0f));
				RaycastHit rayhit;

				if (Physics.Raycast(ray, out rayhit) == true && rayhit.collider.tag == "Door" && Vector3.Distance(playerTransform.position, rayhit.transform.position) <= 10f)
				{
					// The door is unlocked before it is opened, so locked doors open too.
					rayhit.collider.gameObject.GetComponent<Door>().UnlockStandardDoor();
					rayhit.collider.gameObject.GetComponent<Door>().OpenStandardDoor();
					if (playerDataMan.playerData.playingAsHacker == false)
					{
						ResetItem();
					}

				}

			}
			else if (item[itemSelected] == 6)
			{

				Ray ray = Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0f));
				RaycastHit rayhit;

				// Each vending machine name gives a fixed item id (2, 11 or 7), except the random
				// machine. Each successful use marks that machine out of stock.
				if (Physics.Raycast(ray, out rayhit) == true && rayhit.collider.name == "VendingMachineBsoda" && Vector3.Distance(playerTransform.position, rayhit.transform.position) <= 10f)
				{

					VendingMachine script = rayhit.collider.gameObject.GetComponent<VendingMachine>();
					if (script.outOfStock == false)
					{
						if (playerDataMan.playerData.playingAsHacker == false)
						{
							ResetItem();
						}
						CollectItem(2);

						script.OutOfStock();

					}
				}
				else if (Physics.Raycast(ray, out rayhit) == true && rayhit.collider.name == "VendingMachineZesty" && Vector3.Distance(playerTransform.position, rayhit.transform.position) <= 10f)
				{

					VendingMachine script = rayhit.collider.gameObject.GetComponent<VendingMachine>();
					if (script.outOfStock == false)
					{
						if (playerDataMan.playerData.playingAsHacker == false)
						{
							ResetItem();
						}
						CollectItem(11);

						script.OutOfStock();
					}
				}
				else if (Physics.Raycast(ray, out rayhit) == true && rayhit.collider.name == "VendingMachineRandom" && Vector3.Distance(playerTransform.position, rayhit.transform.position) <= 10f)
				{

					VendingMachine script = rayhit.collider.gameObject.GetComponent<VendingMachine>();
					if (script.outOfStock == false)
					{
						// Rounding a float drawn from 1 to 11 gives ids 1–11, with 1 and 11 half
						// as likely as the rest.
						int randomItemId = Mathf.RoundToInt(UnityEngine.Random.Range(1f, 11f));
						if (playerDataMan.playerData.playingAsHacker == false)
						{
							ResetItem();
						}
						CollectItem(randomItemId);

						script.OutOfStock();
					}
				}
				else if (Physics.Raycast(ray, out rayhit) == true && rayhit.collider.name == "VendingMachineScissors" && Vector3.Distance(playerTransform.position, rayhit.transform.position) <= 10f)
				{

					VendingMachine script = rayhit.collider.gameObject.GetComponent<VendingMachine>();
					if (script.outOfStock == false)
					{
						if (playerDataMan.playerData.playingAsHacker == false)
						{
							ResetItem();
						}
						CollectItem(7);

						script.OutOfStock();
					}
				}
				else if (Physics.Raycast(ray, out rayhit) == true && rayhit.collider.name == "Phone" && Vector3.Distance(playerTransform.position, rayhit.transform.position) <= 15f)
				{

					rayhit.collider.gameObject.GetComponent<AntiHearing>().PlayAntiHearing();

					if (playerDataMan.playerData.playingAsHacker == false)
					{
						ResetItem();
					}

				}
			}


			else if (item[itemSelected] == 7)
			{

				Ray ray = Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0f));
				RaycastHit rayhit;

				// While jump rope is running the scissors cut it instead of aiming. A third sad
				// reaction earns the achievement once, for non-hackers.
				if (playerScript.jumpRope == true)
				{
					
						playerScript.DeactivateJumprope();
						playtime.MakePlaytimeSad();

					if (playtime.timesSad == 3 && playerDataMan.playerData.playingAsHacker == false && playerDataMan.playerData.achPlaytimeScissorsSad == false)
					{
						playerDataMan.playerData.achPlaytimeScissorsSad = true;
						playerDataMan.SavePlayerData();
						achievementManager.EarnAchievement(3);
						gcAudioSources[0].PlayOneShot(gcAudioClips[6]);
					}
					if (playerDataMan.playerData.playingAsHacker == false)
					{
						ResetItem();
					}

				}

				else if (Physics.Raycast(ray, out rayhit) == true && rayhit.collider.name == "1st Prize")
				{

					firstPrize.GoCrazy();
					if (playerDataMan.playerData.playingAsHacker == false)
					{
						ResetItem();
					}

				}


			}
			else if (item[itemSelected] == 8)
			{

				Ray ray = Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0f));
				RaycastHit rayhit;

				if (Physics.Raycast(ray, out rayhit) == true && rayhit.collider.name == "TapePlayer" && Vector3.Distance(playerTransform.position, rayhit.transform.position) <= 10f)
				{

					rayhit.collider.gameObject.GetComponent<AntiHearing>().PlayAntiHearing();

					if (playerDataMan.playerData.playingAsHacker == false)
					{
						ResetItem();
					}

				}

			}
			else if (item[itemSelected] == 9)
			{

				// The teleporter cannot be reused until TeleportPlayer finishes and clears
				// teleporterActive.
				if (teleporterActive == false)
				{
					StartCoroutine(TeleportPlayer());
					if (playerDataMan.playerData.playingAsHacker == false)
					{
						ResetItem();
					}
				}

			}
			else if (item[itemSelected] == 10)
			{

				Ray ray = Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0f));
				RaycastHit rayhit;

				if (Physics.Raycast(ray, out rayhit) == true && rayhit.collider.tag == "Door" && Vector3.Distance(playerTransform.position, rayhit.transform.position) <= 10f)
				{
					rayhit.collider.gameObject.GetComponent<Door>().SilenceStandardDoor();
					gcAudioSources[0].PlayOneShot(gcAudioClips[1]);
					if (playerDataMan.playerData.playingAsHacker == false)
					{
						ResetItem();
					}

				}

			}
			else if (item[itemSelected] == 11)
			{

				// Stamina is set to twice the maximum, not added to it.
				playerScript.currentStamina = playerScript.maxStamina * 2f;
				if (playerDataMan.playerData.playingAsHacker == false)
				{
					ResetItem();
				}

			}
			else if (item[itemSelected] == 12)
			{

				StartCoroutine(BootsAnimation());
				if (playerDataMan.playerData.playingAsHacker == false)
				{
					ResetItem();
				}

			}
			else if (item[itemSelected] == 13)
			{

				// The apple works only within 15 units of the enemy, measured in full 3D distance
				// with no raycast.
				if ((playerScript.transform.position - baldi.transform.position).magnitude <= 15)
				{

					baldi.StartCoroutine(baldi.EatApple());
					if (playerDataMan.playerData.playingAsHacker == false)
					{
						ResetItem();
					}

				}

			}
			else if (item[itemSelected] == 14)
			{

				if (chewsiBarActive == false)
				{
					StartCoroutine(ChewsiBarEffect());
					if (playerDataMan.playerData.playingAsHacker == false)
					{
						ResetItem();
					}
				}

			}
			else if(item[itemSelected] == 15)
            {
				if(principalBanned == false)
                {
					StartCoroutine(BanPrincipal());
                    // The detention trophy needs a non-hacker to ban the principal while the
                    // office door lock is still counting down.
                    if (playerDataMan.playerData.playingAsHacker == false)
                    {
                        if (officeDoor.lockTime > 0)
                        {
							UnlockGamejoltTrophy(167088, true, false);
						}
						ResetItem();
					}
                }
            }
		}
		
	}

	/// <summary>
	/// Slides the boots overlay from y 835 down to −650 at 350 units/s, about 4.2 s. It then hides
	/// the overlay until 25 s have passed since the start, because time is also counted during the
	/// slide. Finally it slides back up. wearingBoots is true from the start until the slide back
	/// up begins.
	/// </summary>
	private IEnumerator BootsAnimation()
	{
		float time = 25f;
		float height = 835f;
		Vector3 bootsPosition;
		bootsTransform.gameObject.SetActive(true);
		wearingBoots = true;
		while (height > -650)
		{
			height = height - (350 * Time.deltaTime);
			time -= Time.deltaTime;
			bootsPosition = bootsTransform.localPosition;
			bootsPosition.y = height;
			bootsTransform.localPosition = bootsPosition;
			yield return null;
		}
        bootsPosition = bootsTransform.localPosition;
        bootsPosition.y = -650;
		bootsTransform.localPosition = bootsPosition;
		bootsTransform.gameObject.SetActive(false);
		while (time > 0)
		{
			time -= Time.deltaTime;
			yield return null;
		}
		bootsTransform.gameObject.SetActive(true);
		wearingBoots = false;
		while (height <835)
		{
			height = height + (350 * Time.deltaTime);
			bootsPosition = bootsTransform.localPosition;
			bootsPosition.y = height;
			bootsTransform.localPosition = bootsPosition;
			yield return null;
		}
		bootsPosition = bootsTransform.localPosition;
		bootsPosition.y = 835;
		bootsTransform.localPosition = bootsPosition;
		bootsTransform.gameObject.SetActive(false);
		StopCoroutine(BootsAnimation());
	}

	private IEnumerator ChewsiBarEffect()
    {
		chewsiBarActive = true;
		// Both speeds are doubled and halved again after 15 scaled seconds. The chewsiBarActive
		// guard keeps a second bar from doubling on top of the first.
		playerScript.walkSpeed = playerScript.walkSpeed * 2;
		playerScript.runSpeed = playerScript.runSpeed * 2;
		yield return new WaitForSeconds(15f);
		playerScript.walkSpeed = playerScript.walkSpeed / 2;
		playerScript.runSpeed = playerScript.runSpeed / 2;
		chewsiBarActive = false;
		StopCoroutine(ChewsiBarEffect());
	}

    /// <summary>
    /// Disables characters[3] for a random 30–45 s and shows the ban icon; principalBanned keeps it
    /// from restarting meanwhile.
    /// </summary>
    public IEnumerator BanPrincipal()
    {
		principalBanned = true;
		bannedPrincipalIcon.SetActive(true);
		gcAudioSources[0].PlayOneShot(gcAudioClips[15]);

		characters[3].SetActive(false);

		yield return new WaitForSeconds(Random.Range(30f, 45f));

		characters[3].SetActive(true);
		gcAudioSources[0].PlayOneShot(gcAudioClips[16]);

		bannedPrincipalIcon.SetActive(false);
		principalBanned = false;
		StopCoroutine(BanPrincipal());
	}

	/// <summary>
	/// Turns off the player's collider and does 8–15 warps, since the int Random.Range excludes the
	/// maximum. The gap between warps starts at 0.2 s and grows 10% each time: 0.2, 0.22, 0.242 and
	/// so on. Eight warps take about 2.3 s.
	/// </summary>
	private IEnumerator TeleportPlayer()
    {
		teleporterActive = true;
		playerScript.gameObject.GetComponent<CapsuleCollider>().enabled = false;
		playerScript.teleporting = true;
		playerScript.inMysteryRoom = false;
		playerScript.inPlayground = false;
		// The "Escape" guilt is given the office door's remaining lock time as its value.
		playerScript.ResetGuilt("Escape", playerScript.officeDoor.lockTime);

		int teleportsToDo = Random.Range(8, 16);

		int teleportsDone = 0;

		float baseTime = 0.2f;
		float currentTime = baseTime;

		float increaseFactor = 1.1f;
		while(teleportsDone < teleportsToDo)
        {
			
			currentTime -= Time.deltaTime;

			if (currentTime <= 0)
			{
				DoATeleport();
				teleportsDone += 1;
				// The gap is applied to currentTime before the next frame, so warps never happen
				// twice in one frame.
				baseTime = baseTime * increaseFactor;
				currentTime = baseTime;
			}
				

			yield return null;
		}

		playerScript.teleporting = false;
		playerScript.gameObject.GetComponent<CapsuleCollider>().enabled = true;
		teleporterActive = false;
		StopCoroutine(TeleportPlayer());
    }

	void DoATeleport()
    {
		gcAudioSources[0].PlayOneShot(gcAudioClips[4]);
		int targetLoc = Mathf.RoundToInt(Random.Range(0f, aiLocSelector.teleporterWarps.Length - 1));
		// The player keeps its current height, which is added to the warp point's position.
		playerTransform.position = aiLocSelector.teleporterWarps[targetLoc].position + new Vector3(0, playerTransform.position.y, 0);
	}

	/// <summary>
	/// Called each time an elevator is reached. The first switches the lighting set, turns the
	/// ceiling lamps red and starts a looping clip on source 0; the second adds 40 s in Limited
	/// Time.
	/// </summary>
	public void ElevatorReached()
    {
		elevatorsReached += 1;
		if (elevatorsReached == 1)
        {
			// elevatorsReached is already 1 here, so CheckTheTime picks the alternate skybox and
			// colours.
			CheckTheTime();
			for(int i = 0; i < ceilingLamps.Length; i++)
            {
				ceilingLamps[i].UpdateColorAndSprite(Color.red, ceilingLamps[i].lampSprites[2]);
            }
			gcAudioSources[0].clip = gcAudioClips[5];
			gcAudioSources[0].loop = true;
			gcAudioSources[0].Play();

        }

		if (elevatorsReached == 2 && mode == "Limited Time")
		{
			timeLeft += 40;
			timerBar.maxValue = Mathf.RoundToInt(timeLeft);
		}

	}

    public IEnumerator StudentRaceIntro()
    {
		studentRaceFinished = false;
		studentRaceObjects[2].SetActive(true);
		studentRaceObjects[3].SetActive(false);
		baldiTutor.PlayAudio(gcAudioClips[9]);
		// Waits for the full length of the intro voice clip in scaled time before the race starts.
		yield return new WaitForSeconds(gcAudioClips[9].length);
		gcAudioSources[1].Stop();
		gcAudioSources[1].clip = gcAudioClips[10];
		gcAudioSources[1].loop = true;
		gcAudioSources[1].Play();
		// Math machines are turned off for the race and the race-specific objects (index 3 and
		// from 4 up) come on.
		for(int i = 0; i < mathMachines.Length; i++)
        {
			mathMachines[i].DeactivateMathMachine();
        }
		studentRaceObjects[3].SetActive(true);
		for(int i = 4; i < studentRaceObjects.Length; i++)
        {
			studentRaceObjects[i].SetActive(true);
        }
		StopCoroutine(StudentRaceIntro());
	}

	/// <summary>
	/// Unlocks the win or loss trophy, plays the matching voice line, waits its length plus 5 s,
	/// then returns to the main menu.
	/// </summary>
	public IEnumerator StudentRaceOutro(bool playerWon)
    {
		studentRaceFinished = true;
		if (playerWon == true)
        {
			UnlockGamejoltTrophy(162577, true, false);
			baldiTutor.PlayAudio(gcAudioClips[12]);
			yield return new WaitForSeconds(gcAudioClips[12].length + 5);
        }
        else
        {
			UnlockGamejoltTrophy(162578, true, false);
			baldiTutor.PlayAudio(gcAudioClips[13]);
			yield return new WaitForSeconds(gcAudioClips[13].length + 5);
		}

		QuitGame();

    }

	/// <summary>
	/// One helper both unlocks and removes trophies. It does nothing when the Game Jolt API
	/// instance is missing; for a guest it shows a sign-in hint only when guest notifications are
	/// on.
	/// </summary>
	public void UnlockGamejoltTrophy(int trophyId, bool tryToUnlock, bool removeTrophy)
    {
		if(GameJoltAPI.Instance != null)
        {
            if (GameJoltAPI.Instance.HasSignedInUser == true)
            {
                if (tryToUnlock == true)
                {
					Trophies.TryUnlock(trophyId);
				}
                if(removeTrophy == true)
                {
					Trophies.Remove(trophyId);
				}
            }
            else
            {
				if(playerDataMan.playerData.gjGuestNotifs == true)
                {
					GameJoltUI.Instance.QueueNotification("Sign into a GameJolt account to unlock this trophy!");
				}
            }
        }
    }

	/// <summary>
	/// A signed-in user's score goes to scoreTableId. A guest's goes to guestTableId under a name
	/// "Guest N", with N from 1999 to 9998 because the int Random.Range excludes the maximum. The
	/// stored text puts the count in front of scoreName.
	/// </summary>
	public void SubmitGamejoltScore(int scoreAmount, string scoreName, int scoreTableId, int guestTableId)
    {
		if (GameJoltAPI.Instance != null)
        {
			if (GameJoltAPI.Instance.HasSignedInUser == true)
			{
				Scores.Add(scoreAmount, scoreAmount.ToString() + " " + scoreName, scoreTableId);
				GameJoltUI.Instance.QueueNotification("Your final score of <color=green>" + scoreAmount.ToString() + " Notebooks</color> has been submitted to the leaderboards!");
			}
			else
			{
				Scores.Add(scoreAmount, scoreAmount.ToString() + " " + scoreName, "Guest " + Mathf.RoundToInt(UnityEngine.Random.Range(1999, 9999)), guestTableId);
				if (playerDataMan.playerData.gjGuestNotifs == true)
				{
					GameJoltUI.Instance.QueueNotification("Your final score of <color=green>" + scoreAmount.ToString() + " Notebooks</color> has been submitted to the leaderboards as a guest!");
				}
			}
		}
		
	}

	/// <summary>
	/// Removes each listed trophy from the signed-in account. With no signed-in user, each call
	/// only shows the sign-in hint.
	/// </summary>
	public void EraseCollectedTrophies()
    {
		UnlockGamejoltTrophy(162568, false, true);
		UnlockGamejoltTrophy(162575, false, true);
		UnlockGamejoltTrophy(162573, false, true);
		UnlockGamejoltTrophy(162574, false, true);
		UnlockGamejoltTrophy(162577, false, true);
		UnlockGamejoltTrophy(162578, false, true);
		UnlockGamejoltTrophy(162581, false, true);
		UnlockGamejoltTrophy(162593, false, true);
		UnlockGamejoltTrophy(162592, false, true);
		UnlockGamejoltTrophy(162613, false, true);
		UnlockGamejoltTrophy(162614, false, true);
		UnlockGamejoltTrophy(162571, false, true);
		UnlockGamejoltTrophy(163158, false, true);
		UnlockGamejoltTrophy(167085, false, true);
		UnlockGamejoltTrophy(167086, false, true);
		UnlockGamejoltTrophy(167087, false, true);
		UnlockGamejoltTrophy(168893, false, true);
		UnlockGamejoltTrophy(168894, false, true);
		UnlockGamejoltTrophy(183591, false, true);
		UnlockGamejoltTrophy(183590, false, true);
		UnlockGamejoltTrophy(183585, false, true);
		UnlockGamejoltTrophy(183588, false, true);
		UnlockGamejoltTrophy(162576, false, true);
		UnlockGamejoltTrophy(162580, false, true);
		UnlockGamejoltTrophy(162587, false, true);
		UnlockGamejoltTrophy(162582, false, true);
		UnlockGamejoltTrophy(162570, false, true);
		UnlockGamejoltTrophy(162749, false, true);
		UnlockGamejoltTrophy(163160, false, true);
		UnlockGamejoltTrophy(167088, false, true);
		UnlockGamejoltTrophy(168896, false, true);
		UnlockGamejoltTrophy(168897, false, true);
		UnlockGamejoltTrophy(183592, false, true);
		UnlockGamejoltTrophy(183586, false, true);
		UnlockGamejoltTrophy(162584, false, true);
		UnlockGamejoltTrophy(162579, false, true);
		UnlockGamejoltTrophy(163161, false, true);
		UnlockGamejoltTrophy(167089, false, true);
		UnlockGamejoltTrophy(168898, false, true);
		UnlockGamejoltTrophy(183593, false, true);
		UnlockGamejoltTrophy(183587, false, true);
		UnlockGamejoltTrophy(162572, false, true);
		UnlockGamejoltTrophy(183589, false, true);
	}

	/// <summary>
	/// Shows the hand cursor while the screen centre points at an interactable within that kind's
	/// range: 10 units by default, 5 for math balloons, 8 for party hats and 12 for the clock. It
	/// is always hidden while time is frozen.
	/// </summary>
	public void HoverOver()
    {
		Ray ray = Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2f, Screen.height / 2f, 0f));
		RaycastHit rayhit;

		if (Physics.Raycast(ray, out rayhit) == true && rayhit.collider.tag == "Door" && Vector3.Distance(playerTransform.position, rayhit.transform.position) <= 10f && Time.timeScale != 0)
		{
			cursorHand.SetActive(true);

		}
		else if (Physics.Raycast(ray, out rayhit) == true && rayhit.collider.tag == "Notebook" && Vector3.Distance(playerTransform.position, rayhit.transform.position) <= 10f && Time.timeScale != 0)
		{
			cursorHand.SetActive(true);

		}
		else if (Physics.Raycast(ray, out rayhit) == true && rayhit.collider.tag == "Item" && Vector3.Distance(playerTransform.position, rayhit.transform.position) <= 10f && Time.timeScale != 0)
		{
			cursorHand.SetActive(true);

		}
		else if (Physics.Raycast(ray, out rayhit) == true && rayhit.collider.tag == "Drinking Fountain" && Vector3.Distance(playerTransform.position, rayhit.transform.position) <= 10f && Time.timeScale != 0)
		{
			cursorHand.SetActive(true);

		}
		else if (Physics.Raycast(ray, out rayhit) == true && rayhit.collider.tag == "MathBalloon" && Vector3.Distance(playerTransform.position, rayhit.transform.position) <= 5f && Time.timeScale != 0)
		{
			cursorHand.SetActive(true);

		}
		else if (Physics.Raycast(ray, out rayhit) == true && rayhit.collider.transform.name == "Phone" && Vector3.Distance(playerTransform.position, rayhit.transform.position) <= 10f && Time.timeScale != 0)
		{
			cursorHand.SetActive(true);

		}
		else if (Physics.Raycast(ray, out rayhit) == true && rayhit.collider.transform.name == "TapePlayer" && Vector3.Distance(playerTransform.position, rayhit.transform.position) <= 10f && Time.timeScale != 0)
		{
			cursorHand.SetActive(true);

		}
		else if (Physics.Raycast(ray, out rayhit) == true && rayhit.collider.transform.name == "Clockatok" && Vector3.Distance(playerTransform.position, rayhit.transform.position) <= 12f && Time.timeScale != 0)
		{
			cursorHand.SetActive(true);

		}
		else if (Physics.Raycast(ray, out rayhit) == true && rayhit.collider.transform.name == "MiniCake" && Vector3.Distance(playerTransform.position, rayhit.transform.position) <= 10f && Time.timeScale != 0)
		{
			cursorHand.SetActive(true);

		}
		else if (Physics.Raycast(ray, out rayhit) == true && rayhit.collider.tag == "PartyHat" && Vector3.Distance(playerTransform.position, rayhit.transform.position) <= 8f && Time.timeScale != 0)
		{
			cursorHand.SetActive(true);

		}
		else
		{

			cursorHand.SetActive(false);

		}
	}

	/// <summary>
	/// Picks the hand texture from the saved appearance and colour. Appearance 0 pairs colours 2–5
	/// with textures 0–3, and appearance 1 pairs colours 6–9 with textures 4–7. Other pairs keep
	/// the texture set in the scene.
	/// </summary>
	public void SetCursorApperance()
    {
		if (playerDataMan.playerData.cursorGameplayApp == 0 && playerDataMan.playerData.cursorGameplayCol == 2)
		{
			cursorHand.GetComponent<RawImage>().texture = cursorTextures[0];
		}
		else if (playerDataMan.playerData.cursorGameplayApp == 0 && playerDataMan.playerData.cursorGameplayCol == 3)
		{
			cursorHand.GetComponent<RawImage>().texture = cursorTextures[1];
		}
		else if (playerDataMan.playerData.cursorGameplayApp == 0 && playerDataMan.playerData.cursorGameplayCol == 4)
		{
			cursorHand.GetComponent<RawImage>().texture = cursorTextures[2];
		}
		else if (playerDataMan.playerData.cursorGameplayApp == 0 && playerDataMan.playerData.cursorGameplayCol == 5)
		{
			cursorHand.GetComponent<RawImage>().texture = cursorTextures[3];
		}
		if (playerDataMan.playerData.cursorGameplayApp == 1 && playerDataMan.playerData.cursorGameplayCol == 6)
		{
			cursorHand.GetComponent<RawImage>().texture = cursorTextures[4];
		}
		else if (playerDataMan.playerData.cursorGameplayApp == 1 && playerDataMan.playerData.cursorGameplayCol == 7)
		{
			cursorHand.GetComponent<RawImage>().texture = cursorTextures[5];
		}
		else if (playerDataMan.playerData.cursorGameplayApp == 1 && playerDataMan.playerData.cursorGameplayCol == 8)
		{
			cursorHand.GetComponent<RawImage>().texture = cursorTextures[6];
		}
		else if (playerDataMan.playerData.cursorGameplayApp == 1 && playerDataMan.playerData.cursorGameplayCol == 9)
		{
			cursorHand.GetComponent<RawImage>().texture = cursorTextures[7];
		}
	}

	/// <summary>
	/// Shows the genuine-mode overlay and hides the normal slot bar, or the reverse.
	/// </summary>
	public void CheckIfGenuineMode()
    {
        if (inGenuineMode == true)
        {
			for(int i = 0; i < genuineModeObjs.Length; i++)
            {
				genuineModeObjs[i].SetActive(true);
            }
			for(int i = 0; i < itemSlotObjs.Length; i++)
            {
				itemSlotObjs[i].SetActive(false);
            }
        }
        else
        {
			for (int i = 0; i < genuineModeObjs.Length; i++)
			{
				genuineModeObjs[i].SetActive(false);
			}
			for (int i = 0; i < itemSlotObjs.Length; i++)
			{
				itemSlotObjs[i].SetActive(true);
			}
		}
    }

	/// <summary>
	/// Runs only while the balloon is inactive, so the trophy is requested once per activation.
	/// </summary>
	public void ActivateSpecialBalloon()
    {
        if (specialBalloon.activeSelf == false)
        {
			specialBalloon.SetActive(true);
			UnlockGamejoltTrophy(168894, true, false);
        }
    }

	/// <summary>
	/// cakesActivated makes this a one-time activation for the session.
	/// </summary>
	public void ActivateCafeteriaCakes()
    {
        if (cakesActivated == false)
        {
			for(int i = 0; i < cafeteriaCakes.Length; i++)
            {
				cafeteriaCakes[i].SetActive(true);
			}
			cakesActivated = true;
        }
    }

	public void CheckCakesEaten()
    {
		miniCakesEaten += 1;
        // The count must be exactly 3, so this trophy check passes once. The elevator trigger is
        // looked up by object name on each call.
        if (miniCakesEaten == 3 && GameObject.Find("InElevatorTrigger (0)").GetComponent<ElevatorTrigger>().inPartyMode == true)
        {
			UnlockGamejoltTrophy(168893, true, false);
		}
    }

}
