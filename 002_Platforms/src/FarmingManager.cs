/*
 * Runs the timed corn-maze field trip. Start builds a randomly seeded farm maze, loads saved data
 * and finds the goal flag after a short delay. Update advances the clock and handles pausing, and
 * LateUpdate ends the run once the player is within 5 units of the flag. Finishing submits the
 * rounded time to a GameJolt leaderboard, saves a better best time, requests the time trophies and
 * returns to FieldTrips after 5 s. Pausing sets timeScale to 0, which also stops the clock.
 */
using RalviNor;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using GameJolt;
using GameJolt.API;
using GameJolt.API.Core;
using GameJolt.UI;

public class FarmingManager : MonoBehaviour
{
    public Transform goalFlag;

    public GameObject mobileHud;

    public GameObject pauseScreen;
    public bool isPaused;

    public TMP_Text currentTimeText;
    public TMP_Text bestTimeText;
    public bool reachedGoal;
    public float currentTime;
    public int bestTime;

    public Transform playerTf;

    public AudioSource farmingAudio;
    public AudioClip farmingComplete;

    public Player player;

    public PlayerDataManager playerDataMan;
    public MazeGenerator mazeGen;

    public void Start()
    {
        Time.timeScale = 1f;

        GenerateCornMaze();

        playerDataMan.LoadPlayerData();

        if(Application.isMobilePlatform)
        {
            mobileHud.SetActive(true);
        }

        reachedGoal = false;
        AudioListener.volume = playerDataMan.playerData.volumeLevel;

        bestTime = playerDataMan.playerData.farmingBestTime;
        bestTimeText.text = "Best Time: " + bestTime.ToString();

        // The flag is looked up by tag 0.01 s later, after BuildMaze has run; LateUpdate skips the
        // goal check while goalFlag is still null.
        Invoke("GetGoalFlag", 0.01f);
    }

    public void GenerateCornMaze()
    {
        mazeGen.SetMazeType(MazeGenerator.MazeType.Farm);
        mazeGen.currentMazeSize = 2;
        mazeGen.randomMazeSeed = true;
        mazeGen.BuildMaze();
    }

    public void Update()
    {
        if(reachedGoal==false)
        {
            // Uses scaled time, so the clock stops while paused at timeScale 0 and after
            // reachedGoal is set.
            currentTime += 1f * Time.deltaTime;
            currentTimeText.text = "Time: " + Mathf.Round(currentTime).ToString();
        }

        // && binds tighter than ||, so this means keyboard Pause or the gamepad north button, each
        // only when the game is not already paused.
        if(Input.GetButtonDown("Pause") && isPaused==false || player.cInput != null && player.cInput.gamePad.buttonNorth.wasPressedThisFrame && isPaused==false)
        {
            if(reachedGoal == false)
            {
                PauseGame();
            }
        }

        // Y confirms quitting and N resumes; both keys are read only while the pause screen is up.
        if(Input.GetKeyDown(KeyCode.Y) && isPaused==true)
        {
            QuitLevel();
        }
        else if(Input.GetKeyDown(KeyCode.N) && isPaused == true)
        {
            UnpauseGame();
        }
    }

    public void PauseGame()
    {
        AudioListener.pause = true;

        // Mobile hides its HUD. Desktop unlocks the cursor and shows either the hardware cursor or
        // the CursorController cursor, depending on its showHardwareCursor setting.
        if (Application.isMobilePlatform)
        {
            mobileHud.SetActive(false);
        }
        else
        {
            Cursor.lockState = CursorLockMode.None;
            if (GameObject.Find("Cursor Layer").GetComponent<CursorController>().showHardwareCursor == true)
            {
                Cursor.visible = true;
            }
            else
            {
                GameObject.Find("Cursor Layer").GetComponent<CursorController>().ShowCursor();
            }
        }

        Time.timeScale = 0f;
        isPaused = true;
        pauseScreen.SetActive(true);
    }

    public void UnpauseGame()
    {
        AudioListener.pause = false;

        if (Application.isMobilePlatform)
        {
            mobileHud.SetActive(true);
        }
        else
        {
            Cursor.lockState = CursorLockMode.Locked;
            if (GameObject.Find("Cursor Layer").GetComponent<CursorController>().showHardwareCursor == true)
            {
                Cursor.visible = false;
            }
            else
            {
                GameObject.Find("Cursor Layer").GetComponent<CursorController>().HideCursor();
            }
        }

        Time.timeScale = 1f;
        isPaused = false;
        pauseScreen.SetActive(false);
    }

    public void QuitLevel()
    {
        // Once the goal is reached this does nothing, and the scheduled ReturnToFieldTrips leads
        // back instead.
        if (reachedGoal == false)
        {
            AudioListener.pause = false;
            // AudioListener.pause and Time.timeScale are global and outlast the scene load, so
            // they are restored from their paused state first.
            Time.timeScale = 1f;
            SceneManager.LoadScene("FieldTrips");
        }
    }

    public void LateUpdate()
    {
        if(goalFlag != null)
        {
            if (player != null)
            {
                if (Vector3.Distance(goalFlag.position, playerTf.position) <= 5f)
                {
                    if(goalFlag.tag == "MazeGoal")
                    {
                        // reachedGoal makes the finish run only once, even though the player stays
                        // in range on later frames.
                        if(reachedGoal==false)
                        {
                            reachedGoal = true;
                            farmingAudio.PlayOneShot(farmingComplete);
                            // The label carries the platform name; for example, 95 s on Windows
                            // gives "95 Seconds (WindowsPlayer)". The two ids are the signed-in
                            // and guest tables.
                            SubmitGamejoltFarmingTime(Mathf.RoundToInt(currentTime), "Seconds (" + Application.platform.ToString() + ")", 788052, 788053);

                            CheckForNewHighscore();
                            CheckIfTrophiesUnlocked();

                            Invoke("ReturnToFieldTrips", 5f);
                        }
                    }
                }
            }
        }
    }

    public void CheckForNewHighscore()
    {
        // Compares the rounded time, the same value that is shown and submitted; a tie keeps the
        // stored best, and the Best Time text is not refreshed here.
        if (Mathf.RoundToInt(currentTime) < bestTime)
        {
            playerDataMan.playerData.farmingBestTime = Mathf.RoundToInt(currentTime);
            playerDataMan.SavePlayerData();
        }
    }

    public void GetGoalFlag()
    {
        goalFlag = GameObject.FindWithTag("MazeGoal").GetComponent<Transform>();
    }

    public void ReturnToFieldTrips()
    {
        SceneManager.LoadScene("FieldTrips");
    }

    public void SubmitGamejoltFarmingTime(int time, string timeName, int timeTableId, int guestTableId)
    {
        if (MonoSingleton<GameJoltAPI>.Instance != null)
        {
            if (GameJoltAPI.Instance.HasSignedInUser == true)
            {
                // Signed-in users post to timeTableId under their account. Guests post to
                // guestTableId under "Guest" plus a random number from 1999 to 9998.
                Scores.Add(time, time.ToString() + " " + timeName, timeTableId, "", null);
                GameJoltUI.Instance.QueueNotification("Your final time of <color=green>" + time.ToString() + " Seconds</color> has been submitted to the player leaderboards!");
            }
            else
            {
                Scores.Add(time, time.ToString() + " " + timeName, "Guest " + Mathf.RoundToInt(UnityEngine.Random.Range(1999, 9999)).ToString(), guestTableId, "", null);

                if(playerDataMan.playerData.gjGuestNotifs == true)
                {
                    GameJoltUI.Instance.QueueNotification("Your final time of <color=green>" + time.ToString() + " Seconds</color> has been submitted to the guest leaderboards!");
                }
            }
        }
    }

    public void CheckIfTrophiesUnlocked()
    {
        // The thresholds are separate ifs, so a 70 s run requests all three trophies and a 150 s
        // run only the first.
        if(currentTime < 180f)
        {
            UnlockGamejoltTrophy(183591);
        }
        if (currentTime < 120f)
        {
            UnlockGamejoltTrophy(183592);
        }
        if (currentTime < 75f)
        {
            UnlockGamejoltTrophy(183593);
        }
    }

    public void UnlockGamejoltTrophy(int trophyId)
    {
        // Without a signed-in user, no trophy is recorded; guests get only a hint, and only if
        // gjGuestNotifs is on.
        if (MonoSingleton<GameJoltAPI>.Instance != null)
        {
            if (GameJoltAPI.Instance.HasSignedInUser == true)
            {
                Trophies.TryUnlock(trophyId);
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
}
