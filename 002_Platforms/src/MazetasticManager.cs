/*
 * Runs one maze session. On Start it loads saved progress through playerDataMan, then either sets
 * up the fixed null maze or derives maze size, notebook count, wander points, Baldi timing and
 * zesty bars from mazesCompleted, and has mazeGen build the maze. Notebooks register themselves in
 * notebooks and notebookDistances and call CollectNotebook when touched. Reaching zero leads to
 * MazeComplete, which saves progress and then reloads this scene or returns to the hub. A catch
 * sets player.gameOver, and Update then runs the game-over camera countdown before reloading,
 * going to the main menu or quitting. Pause and game over freeze play through the global
 * Time.timeScale, which Start resets to 1 on every load.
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

public class MazetasticManager : MonoBehaviour
{
    /// <summary>
    /// Persisted total of finished mazes. In replay it holds selectedMazeSeed instead, so the
    /// difficulty table in GetCurrentMazeLevel reads the replay index.
    /// </summary>
    public int mazesCompleted;

    /// <summary>
    /// Counts down from mazeGen.totalNotebooks, which GetMazeStats copies in. Many checks treat a
    /// value above zero as the maze still being in play.
    /// </summary>
    public int notebooksLeft;
    public int livesLeft;


    public int currentMazeLevel;

    public int mazeSeed;

    bool baldiActive;

    public GameObject mobileHud;

    public List<MazetasticNotebook> notebooks;
    /// <summary>
    /// Filled and trimmed by MazetasticNotebook alongside notebooks; GetClosestNotebook overwrites
    /// its entries and sorts it in place.
    /// </summary>
    public List<int> notebookDistances;

    public Sprite[] notebookColors;
    public Image notebookGraphic;
    public TMP_Text notebookDistText;
    public TMP_Text notebooksLeftText;
    public TMP_Text livesLeftText;

    public Transform playerTransform;

    /// <summary>
    /// A distance in whole world units, not an index into notebooks.
    /// </summary>
    public int closestNotebook;

    public bool caughtByBaldi;

    public Player player;

    public AudioSource levelAudio;
    public AudioClip[] levelMusic;
    public AudioClip gameOverClip;
    public AudioClip mazeCompleteClip;
    public AudioClip zestyBarEatClip;
    bool gameOverSoundPlayed;
    /// <summary>
    /// Seconds left before the game-over transition. It counts down at half of unscaled time, so a
    /// value of 2 lasts 4 real seconds.
    /// </summary>
    public float gameOverDelay;

    public PlayerCamera playerCam;
    public Material daySkybox;
    public Material nightSkybox;
    public Material gameoverSkybox;

    public MazetasticBaldi mazeBaldi;

    public RalviNor.MazeGenerator mazeGen;

    public GameObject pauseScreen;
    public TMP_Text pauseInfoText;
    bool isPaused;

    public bool replayingMaze;
    /// <summary>
    /// Notebooks picked up during a replay, shown as a fraction of mazeGen.totalNotebooks rather
    /// than as a count left.
    /// </summary>
    int replayingNotebooks;
    /// <summary>
    /// An index into playedMazeSeeds, not a seed itself.
    /// </summary>
    int selectedMazeSeed;
    public List<int> playedMazeSeeds;

    int notebooksCollected;

    public bool nullMazeUnlocked;
    public bool nullMazeActive;

    public bool caughtByNull;
    public GameObject nullGameOverCam;

    public AudioClip nullDestroyClip;
    public AudioClip nullMazeMusic;
    public AudioClip nullGameOverClip;

    public MazetasticNull mazeNull;

    public PlayerDataManager playerDataMan;

    // Start is called before the first frame update
    public void Start()
    {
        // Time.timeScale is global and survives scene loads, so the 0 left by pausing or game over
        // would otherwise freeze the reloaded level.
        Time.timeScale = 1;
        playerDataMan.LoadPlayerData();
        // Must run before the null-maze check below, since it fills nullMazeUnlocked and
        // nullMazeActive from the save.
        GetPlayerData();

        if (Application.isMobilePlatform)
        {
            mobileHud.SetActive(true);
        }

        AudioListener.volume = playerDataMan.playerData.volumeLevel;
        notebookGraphic.sprite = notebookColors[Random.Range(0, notebookColors.Length)];

        caughtByBaldi = false;
        caughtByNull = false;

        // The null maze needs both flags. It skips GetCurrentMazeLevel, so no fog roll or
        // level-based tuning applies there.
        if (nullMazeUnlocked && nullMazeActive)
        {
            SetupNullMaze();
        }
        else
        {
            levelAudio.PlayOneShot(levelMusic[Random.Range(0, levelMusic.Length)]);
            GetCurrentMazeLevel();
        }

        // The 0.1 s delay is longer than the two 0.01 s delays notebooks wait before registering,
        // so the list is filled before the first poll.
        Invoke("GetClosestNotebook", 0.1f);
    }

    public void GetPlayerData()
    {
        replayingMaze = playerDataMan.playerData.replayingMaze;
        playedMazeSeeds = playerDataMan.playerData.playedMazeSeeds;

        if (!replayingMaze)
        {
            mazesCompleted = playerDataMan.playerData.totalMazesCompleted;
            notebooksCollected = playerDataMan.playerData.totalNotebooksCollected;
            livesLeft = playerDataMan.playerData.mazeLivesLeft;
        }
        else
        {
            // Replays reuse the stored index as the completed count. MazeComplete appends a seed
            // each time it adds one to totalMazesCompleted, and ResetProgress clears both. So
            // index i holds the seed of the maze played with i completions, and the same size and
            // counts come back.
            selectedMazeSeed = playerDataMan.playerData.selectedMazeSeed;
            mazesCompleted = selectedMazeSeed;
        }

        nullMazeUnlocked = playerDataMan.playerData.unlockedNullMaze;
        nullMazeActive = playerDataMan.playerData.playingNullMaze;

        // Null mode wins over replay: the replay flag is cleared here and in the save, so
        // replay-only branches never run in the null maze.
        if (nullMazeActive && replayingMaze)
        {
            replayingMaze = false;
            playerDataMan.playerData.replayingMaze = false;
            playerDataMan.SavePlayerData();
        }
    }

    // Update is called once per frame
    public void Update()
    {
        // Update keeps running while Time.timeScale is 0, which is how the pause keys and the
        // game-over countdown still work.
        if (!player.gameOver)
        {
            if (!replayingMaze && !nullMazeActive)
            {
                // A count of zero writes nothing, so the text CollectNotebook leaves after the
                // last pickup stays on screen.
                if (notebooksLeft > 1)
                {
                    notebooksLeftText.text = notebooksLeft.ToString() + " Notebooks Left";
                }
                else if (notebooksLeft == 1)
                {
                    notebooksLeftText.text = "1 Notebook Left";
                }

                if (livesLeft > 1)
                {
                    livesLeftText.text = livesLeft.ToString() + " Lives Left";
                }
                else if (livesLeft == 1)
                {
                    livesLeftText.text = "1 Life Left";
                }
            }
            else if (replayingMaze)
            {
                notebooksLeftText.text = replayingNotebooks.ToString() + "/" + mazeGen.totalNotebooks.ToString() + " Notebooks";
                livesLeftText.text = string.Empty;
            }
            else if (nullMazeActive)
            {
                if (notebooksLeft > 1)
                {
                    notebooksLeftText.text = notebooksLeft.ToString() + " Notebooks Left";
                }
                else if (notebooksLeft == 1)
                {
                    notebooksLeftText.text = "1 Notebook Left";
                }

                livesLeftText.text = string.Empty;
            }

            // Restarts a random track whenever the source goes quiet, but not after the last
            // notebook, so the maze-complete clip plays alone.
            if (!levelAudio.isPlaying && notebooksLeft > 0)
            {
                if (!nullMazeActive)
                {
                    levelAudio.PlayOneShot(levelMusic[Random.Range(0, levelMusic.Length)]);
                }
                else
                {
                    levelAudio.PlayOneShot(nullMazeMusic);
                }
            }

            // Pausing is refused once every notebook is collected, since a scene load is already
            // scheduled by then.
            if ((Input.GetButtonDown("Pause") && !isPaused) || ((player.cInput != null && player.cInput.gamePad.buttonNorth.wasPressedThisFrame) && !isPaused))
            {
                if (notebooksLeft > 0)
                {
                    PauseGame();
                }
            }

            // Y and N answer the pause screen. The return skips the rest of the frame after
            // leaving or resuming.
            if (Input.GetKeyDown(KeyCode.Y) && isPaused)
            {
                QuitLevel();
                return;
            }
            else if (Input.GetKeyDown(KeyCode.N) && isPaused)
            {
                UnpauseGame();
                return;
            }
        }
        else
        {
            player.playerHud.SetActive(false);
            mobileHud.SetActive(false);

            // Runs once per game over. Null catches get a fixed 2 s delay and their own clip.
            if (!gameOverSoundPlayed)
            {
                if (nullMazeActive)
                {
                    gameOverDelay = 2f;
                }

                gameOverSoundPlayed = true;

                levelAudio.Stop();

                if (!nullMazeActive)
                {
                    levelAudio.PlayOneShot(gameOverClip);
                }
                else
                {
                    levelAudio.PlayOneShot(nullGameOverClip);
                }
            }

            playerCam.playerCam.SetActive(false);

            if (!nullMazeActive)
            {
                playerCam.gameOverCam.SetActive(true);
            }
            else
            {
                nullGameOverCam.SetActive(true);
            }

            // Freezes gameplay, so the countdown below uses unscaled time.
            Time.timeScale = 0;
            gameOverDelay -= Time.unscaledDeltaTime * 0.5f;

            if (!nullMazeActive)
            {
                // The far clip plane shrinks with the countdown. For example, 2 s left gives 800
                // units and 0.5 s gives 200, closing the view in as the delay runs out.
                playerCam.gameOverCam.GetComponent<Camera>().farClipPlane = gameOverDelay * 400f;
            }
            else
            {
                nullGameOverCam.GetComponent<Camera>().farClipPlane = gameOverDelay * 400f;
            }

            if (!nullMazeActive)
            {
                // LoseALife has already saved the remaining lives or, at zero, wiped progress.
                // This branch only chooses between retrying the same scene and going to the main
                // menu.
                if (gameOverDelay <= 0f && livesLeft > 0)
                {
                    SceneManager.LoadScene(SceneManager.GetActiveScene().name);
                }
                else if (gameOverDelay <= 0f && livesLeft <= 0)
                {
                    SceneManager.LoadScene("Main Menu");
                }
            }
            else
            {
                if (gameOverDelay <= 0f)
                {
                    // A null catch ends the application instead of loading a scene.
                    Application.Quit();
                    Debug.Log("Null caught you and crashed the game!");
                }
            }
        }
    }

    /// <summary>
    /// Fixes every generator setting instead of deriving them from progress, so each null maze uses
    /// the same seed and counts. GetMazeStats then copies the notebook count and seed back.
    /// </summary>
    public void SetupNullMaze()
    {
        mazeGen.inNullMaze = true;
        mazeGen.currentMazeSize = 3;
        mazeGen.SetMazeType(RalviNor.MazeGenerator.MazeType.School);
        mazeGen.mazeSeed = 9999999;
        mazeGen.totalNotebooks = 9;
        mazeGen.totalWanderPoints = 9;
        mazeGen.createZestyBars = true;
        mazeGen.totalZestyBars = 9;

        levelAudio.PlayOneShot(nullDestroyClip);
        mazeGen.BuildMaze();

        GetMazeStats();

        RenderSettings.skybox = gameoverSkybox;
        // Both coroutines start a new copy of themselves at the end, so they keep going until the
        // scene unloads.
        StartCoroutine(FlickerLights());
        StartCoroutine(RedMistChance());
    }

    /// <summary>
    /// Holds a dim red ambient light for 0.25–30 s, then blacks out the light and the HUD for
    /// 0.25–2 s. Each cycle starts a fresh copy of itself.
    /// </summary>
    public IEnumerator FlickerLights()
    {
        RenderSettings.ambientLight = new Color(0.5f, 0f, 0f, 1f);
        yield return new WaitForSeconds(Random.Range(0.25f, 30f));

        player.playerHud.SetActive(false);
        RenderSettings.ambientLight = Color.black;
        yield return new WaitForSeconds(Random.Range(0.25f, 2f));

        player.playerHud.SetActive(true);
        StartCoroutine(FlickerLights());
    }

    public IEnumerator RedMistChance()
    {
        yield return new WaitForSeconds(30f);

        // Every 30 s there is a 1-in-2 chance of mist, since Random.Range(0, 2) returns 0 or 1.
        // The roll only counts when no fog is showing, so mists never overlap.
        if (Random.Range(0, 2) == 1 && RenderSettings.fogDensity <= 0f)
        {
            StartCoroutine(RedMist());
        }

        StartCoroutine(RedMistChance());
    }

    public IEnumerator RedMist()
    {
        RenderSettings.fogColor = Color.red;
        RenderSettings.fogDensity = 0f;
        // Fades in at 0.02 density per second up to a target of 0.02–0.2, holds for 15–45 s, then
        // fades out at the same rate. For example, a target of 0.1 takes about 5 s to reach.
        float density = Random.Range(0.02f, 0.2f);

        while (RenderSettings.fogDensity < density)
        {
            // Scaled by Time.deltaTime, so the fade halts while Time.timeScale is 0.
            RenderSettings.fogDensity += 0.02f * Time.deltaTime;
            yield return null;
        }

        yield return new WaitForSeconds(Random.Range(15f, 45f));

        while (RenderSettings.fogDensity > 0f)
        {
            RenderSettings.fogDensity -= 0.02f * Time.deltaTime;
            yield return null;
        }

        // Clamps the last fade step, which can go below zero.
        RenderSettings.fogDensity = 0f;
        RenderSettings.fogColor = Color.white;
        StopCoroutine(RedMist());
    }

    public void UnlockNullMaze()
    {
        playerDataMan.playerData.unlockedNullMaze = true;
        playerDataMan.playerData.playingNullMaze = true;
        playerDataMan.SavePlayerData();
        // Reloading makes Start see both flags and build the null maze.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void GetClosestNotebook()
    {
        if (notebooks.Count > 0)
        {
            // Copies each notebook's latest distance, then sorts so the smallest comes first. For
            // example, distances 40, 12 and 75 give 12.
            for (int i = 0; i < notebooks.Count; i += 1)
            {
                notebookDistances[i] = notebooks[i].playerDistance;
            }

            notebookDistances.Sort();
            closestNotebook = notebookDistances[0];
        }

        // Distances of 100 or more get text size 40 instead of 55.
        if (closestNotebook > 99)
        {
            notebookDistText.text = "<size=17><u>Closest Notebook</u></size>\n<size=40>" + closestNotebook.ToString() + "</size>";            
        }
        else
        {
            notebookDistText.text = "<size=17><u>Closest Notebook</u></size>\n<size=55>" + closestNotebook.ToString() + "</size>";
        }

        // Polls every 0.1 s while any notebook remains. Once the list is empty the loop stops and
        // the last value stays shown.
        if (notebooks.Count > 0)
        {
            Invoke("GetClosestNotebook", 0.1f);
        }
    }

    /// <summary>
    /// Buckets mazesCompleted into levels 0–7. For example, 12 completions gives level 2: 7
    /// notebooks, 10 wander points, Baldi times of 2.5, and Random.Range(2, 4) zesty bars, which is
    /// 2 or 3 because the integer overload excludes the maximum. Level 0 (up to 5 completions)
    /// leaves Baldi's timings untouched and sets no wander points, which keeps Baldi off in
    /// GenerateMaze.
    /// </summary>
    public void GetCurrentMazeLevel()
    {
        if (mazesCompleted <= 5)
        {
            currentMazeLevel = 0;
            mazeGen.totalNotebooks = 3;
            mazeGen.totalWanderPoints = 0;
        }
        else if (mazesCompleted > 5 && mazesCompleted < 10)
        {
            currentMazeLevel = 1;
            mazeGen.totalNotebooks = 5;
            mazeGen.totalWanderPoints = 7;
            mazeBaldi.baseTime = 3;
            mazeBaldi.baldiWait = 3;
        }
        else if (mazesCompleted > 9 && mazesCompleted < 15)
        {
            currentMazeLevel = 2;
            mazeGen.totalNotebooks = 7;
            mazeGen.totalWanderPoints = 10;
            mazeBaldi.baseTime = 2.5f;
            mazeBaldi.baldiWait = 2.5f;
            mazeGen.createZestyBars = true;
            mazeGen.totalZestyBars = Random.Range(2, 4);
        }
        else if (mazesCompleted > 14 && mazesCompleted < 20)
        {
            currentMazeLevel = 3;
            mazeGen.totalNotebooks = 10;
            mazeGen.totalWanderPoints = 12;
            mazeBaldi.baseTime = 2f;
            mazeBaldi.baldiWait = 2f;
            mazeGen.createZestyBars = true;
            mazeGen.totalZestyBars = Random.Range(4, 8);
        }
        else if (mazesCompleted > 19 && mazesCompleted < 25)
        {
            currentMazeLevel = 4;
            mazeGen.totalNotebooks = 12;
            mazeGen.totalWanderPoints = 15;
            mazeBaldi.baseTime = 1.75f;
            mazeBaldi.baldiWait = 1.75f;
            mazeGen.createZestyBars = true;
            mazeGen.totalZestyBars = Random.Range(8, 12);
        }
        else if (mazesCompleted > 24 && mazesCompleted < 30)
        {
            currentMazeLevel = 5;
            mazeGen.totalNotebooks = 15;
            mazeGen.totalWanderPoints = 18;
            mazeBaldi.baseTime = 1.5f;
            mazeBaldi.baldiWait = 1.5f;
            mazeGen.createZestyBars = true;
            mazeGen.totalZestyBars = Random.Range(12, 15);
        }
        else if (mazesCompleted > 29 && mazesCompleted < 35)
        {
            currentMazeLevel = 6;
            mazeGen.totalNotebooks = 18;
            mazeGen.totalWanderPoints = 20;
            mazeBaldi.baseTime = 1.25f;
            mazeBaldi.baldiWait = 1.25f;
            mazeGen.createZestyBars = true;
            mazeGen.totalZestyBars = Random.Range(15, 18);
        }
        else if (mazesCompleted >= 35)
        {
            currentMazeLevel = 7;
            mazeGen.totalNotebooks = 20;
            mazeGen.totalWanderPoints = 25;
            mazeBaldi.baseTime = 1f;
            mazeBaldi.baldiWait = 1f;
            mazeGen.createZestyBars = true;
            mazeGen.totalZestyBars = Random.Range(18, 20);
        }

        ChanceOfFog();
        // The level doubles as the maze size handed to mazeGen.
        GenerateMaze(currentMazeLevel);
    }

    public void ChanceOfFog()
    {
        // From 10 completions on, a 1-in-2 roll sets the fog density to 0.02–0.1; otherwise the
        // scene's current density stays.
        if (mazesCompleted > 9)
        {
            int fogChance = Random.Range(0, 2);
            float fogDensity = Random.Range(0.02f, 0.1f);
            if (fogChance >= 1)
            {
                RenderSettings.fogDensity = fogDensity;
            }
        }
    }

    public void GenerateMaze(int mazeSizeLevel)
    {
        RandomizeMazeType();
        RandomizeSkybox();
        mazeGen.currentMazeSize = mazeSizeLevel;

        // Normal play asks for a fresh random seed, which GetMazeStats reads back afterwards.
        // Replay feeds in the saved seed at the selected index.
        if (!replayingMaze)
        {
            mazeGen.randomMazeSeed = true;
        }
        else
        {
            mazeGen.mazeSeed = playedMazeSeeds[selectedMazeSeed];

            if (mazeGen.showDebugMessages)
            {
                Debug.Log("Replaying maze seed " + playedMazeSeeds[selectedMazeSeed].ToString() + "!");
            }
        }

        // Baldi is enabled only from level 1 and only with wander points. Otherwise his object is
        // deactivated before the build.
        if (currentMazeLevel >= 1 && mazeGen.totalWanderPoints > 0)
        {
            mazeGen.baldiIsActive = true;
            baldiActive = true;
        }

        if (!baldiActive)
        {
            mazeGen.baldi.gameObject.SetActive(false);
        }

        // BuildMaze must come before GetMazeStats so that the seed read back is the one actually
        // used.
        mazeGen.BuildMaze();
        GetMazeStats();
    }

    public void RandomizeMazeType()
    {
        // Random.Range(0, 2) yields 0 or 1, an even split between the two types. RandomizeSkybox
        // uses the same roll.
        int randomizer = Random.Range(0, 2);

        if (randomizer == 0)
        {
            mazeGen.SetMazeType(RalviNor.MazeGenerator.MazeType.School);
        }
        else if (randomizer >= 1)
        {
            mazeGen.SetMazeType(RalviNor.MazeGenerator.MazeType.Outside);
        }
    }

    public void RandomizeSkybox()
    {
        int randomizer = Random.Range(0, 2);
        
        if (randomizer == 0)
        {
            RenderSettings.skybox = daySkybox;
        }
        else if (randomizer >= 1)
        {
            RenderSettings.skybox = nightSkybox;
        }
    }

    public void GetMazeStats()
    {
        notebooksLeft = mazeGen.totalNotebooks;
        mazeSeed = mazeGen.mazeSeed;
    }

    /// <summary>
    /// Called by each notebook on pickup.
    /// </summary>
    public void CollectNotebook()
    {
        if (replayingMaze)
        {
            replayingNotebooks += 1;
        }

        notebooksLeft -= 1;
        // Finishing hides the distance display and parks both chasers with 99 s waits and stopped
        // agents, so nothing can catch the player during the completion delay. Each check needs
        // both the component and its agent enabled, since Null's agent is disabled outside the
        // null maze.
        if (notebooksLeft <= 0)
        {
            notebookGraphic.gameObject.SetActive(false);
            notebookDistText.gameObject.SetActive(false);

            if (!replayingMaze)
            {
                notebooksLeftText.text = "Got All " + mazeGen.totalNotebooks.ToString() + " Notebooks!";
            }            

            if (mazeBaldi.isActiveAndEnabled && mazeBaldi.agent.isActiveAndEnabled)
            {
                mazeBaldi.baseTime = 99f;
                mazeBaldi.baldiWait = 99f;
                mazeBaldi.agent.isStopped = true;
            }

            if (mazeNull.isActiveAndEnabled && mazeNull.agent.isActiveAndEnabled)
            {
                mazeNull.nullWait = 99f;
                mazeNull.agent.isStopped = true;
            }           

            MazeComplete();
        }
        // Rerolls the HUD notebook icon on every pickup.
        notebookGraphic.sprite = notebookColors[Random.Range(0, notebookColors.Length)];
    }

    public void MazeComplete()
    {
        levelAudio.Stop();
        levelAudio.PlayOneShot(mazeCompleteClip);

        // Only normal mazes count toward progress. mazesCompleted is refreshed before the trophy
        // check so the 5/10/15 tests see the new total.
        if (!replayingMaze && !nullMazeActive)
        {
            playerDataMan.playerData.totalMazesCompleted += 1;
            playerDataMan.playerData.totalNotebooksCollected += mazeGen.totalNotebooks;
            playerDataMan.playerData.playedMazeSeeds.Add(mazeSeed);
            playerDataMan.SavePlayerData();

            mazesCompleted = playerDataMan.playerData.totalMazesCompleted;
            CheckIfTrophiesUnlocked();
            // Waits for the clip plus 2 s before reloading. Invoke uses scaled time, which is 1 at
            // this point.
            Invoke("LoadNextMaze", mazeCompleteClip.length + 2f);
        }
        else
        {
            if (nullMazeActive)
            {
                // Clearing playingNullMaze sends the next load back to normal mazes. The in-memory
                // flags stay set, so the trophy check still sees the null maze.
                playerDataMan.playerData.playingNullMaze = false;
                playerDataMan.SavePlayerData();
                CheckIfTrophiesUnlocked();
            }

            Invoke("LoadHub", mazeCompleteClip.length + 2f);
        }
    }

    public void LoadHub()
    {
        SceneManager.LoadScene("MazetasticHub");
    }

    public void LoadNextMaze()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void LoseALife()
    {
        // Replays never cost lives.
        if (!replayingMaze)
        {
            livesLeft -= 1;
            if (livesLeft <= 0)
            {
                // Running out wipes the save. The local livesLeft stays at zero, so Update's
                // game-over branch sends the player to the main menu.
                ResetProgress();
            }
            else
            {
                playerDataMan.playerData.mazeLivesLeft = livesLeft;
                playerDataMan.SavePlayerData();
            }
        }

        // Setting gameOver hands control to the game-over branch of Update.
        player.gameOver = true;
        RenderSettings.skybox = gameoverSkybox;
    }

    public void ResetProgress()
    {
        // The score is submitted before the counters are zeroed.
        SaveScoreToGamejolt(mazesCompleted, "Mazes Completed", 788058, 788059);

        playerDataMan.playerData.totalMazesCompleted = 0;
        playerDataMan.playerData.totalNotebooksCollected = 0;
        playerDataMan.playerData.mazeLivesLeft = 3;
        playerDataMan.playerData.replayingMaze = false;
        playerDataMan.playerData.selectedMazeSeed = 0;
        playerDataMan.playerData.playedMazeSeeds.Clear();
        playerDataMan.playerData.unlockedNullMaze = false;
        playerDataMan.playerData.playingNullMaze = false;
        playerDataMan.SavePlayerData();
    }

    /// <summary>
    /// Does nothing when no GameJoltAPI instance exists. Signed-in users post to mazeTableId.
    /// Guests post to guestTableId under the name "Guest " plus a number from 1999–9998, since the
    /// integer Random.Range excludes its maximum.
    /// </summary>
    public void SaveScoreToGamejolt(int mazesCompleted, string mazeName, int mazeTableId, int guestTableId)
    {
        if (MonoSingleton<GameJoltAPI>.Instance != null)
        {
            if (MonoSingleton<GameJoltAPI>.Instance.HasSignedInUser)
            {
                Scores.Add(mazesCompleted, mazesCompleted.ToString() + " " + mazeName, mazeTableId);
                MonoSingleton<GameJoltUI>.Instance.QueueNotification("Your final score of <color=green>" + mazesCompleted.ToString() + " Mazes Completed</color> has been submitted to the player leaderboards!");
            }
            else
            {
                Scores.Add(mazesCompleted, mazesCompleted.ToString() + " " + mazeName, "Guest " + Mathf.RoundToInt(Random.Range(1999, 9999)).ToString(), guestTableId);

                // Guest notifications depend on the player's gjGuestNotifs setting.
                if (playerDataMan.playerData.gjGuestNotifs)
                {
                    MonoSingleton<GameJoltUI>.Instance.QueueNotification("Your final score of <color=green>" + mazesCompleted.ToString() + " Mazes Completed</color> has been submitted to the guest leaderboards!");
                }
            }
        }
    }

    /// <summary>
    /// Freezes time and all audio, and frees the cursor on desktop. CursorController decides
    /// between the system cursor and its own.
    /// </summary>
    public void PauseGame()
    {
        AudioListener.pause = true;

        if (Application.isMobilePlatform)
        {
            mobileHud.SetActive(false);
        }
        else
        {
            Cursor.lockState = CursorLockMode.None;
            if (GameObject.Find("Cursor Layer").GetComponent<CursorController>().showHardwareCursor)
            {
                Cursor.visible = true;
            }
            else
            {
                GameObject.Find("Cursor Layer").GetComponent<CursorController>().ShowCursor();
            }
        }

        Time.timeScale = 0;
        isPaused = true;
        pauseScreen.SetActive(true);

        // Replay shows the seed at the selected index; normal play shows the current seed and
        // completed count; the null maze shows its seed in red.
        if (replayingMaze)
        {
            pauseInfoText.text = "REPLAYING SEED <color=orange><size=50>" + playedMazeSeeds[selectedMazeSeed].ToString() + "</size></color>";
        }
        else if (!nullMazeActive)
        {
            pauseInfoText.text = "SEED: <color=orange><size=50>" + mazeSeed.ToString() + "</size></color> | MAZES COMPLETED: <color=yellow><size=50>" + mazesCompleted.ToString() + "</size></color>";
        }
        else
        {
            pauseInfoText.text = "<color=red>NULL <size=50>" + mazeSeed.ToString() + "</size> NULL</color>";
        }
    }

    /// <summary>
    /// Reverses PauseGame step by step, relocking the cursor on desktop.
    /// </summary>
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
            if (GameObject.Find("Cursor Layer").GetComponent<CursorController>().showHardwareCursor)
            {
                Cursor.visible = false;
            }
            else
            {
                GameObject.Find("Cursor Layer").GetComponent<CursorController>().HideCursor();
            }
        }

        Time.timeScale = 1;
        isPaused = false;
        pauseScreen.SetActive(false);
    }

    public void QuitLevel()
    {
        // Ignored after completion, when a scheduled load is already pending. Time scale and audio
        // pause are reset first because both are global and would carry into the hub.
        if (notebooksLeft > 0)
        {
            AudioListener.pause = false;
            Time.timeScale = 1;

            // Leaving the null maze early also drops the playingNullMaze flag.
            if (nullMazeActive)
            {
                playerDataMan.playerData.playingNullMaze = false;
                playerDataMan.SavePlayerData();
            }

            SceneManager.LoadScene("MazetasticHub");
        }
    }

    /// <summary>
    /// The tests use exact matches, so each count trophy is tried only on the completion that
    /// reaches that count. The last check passes only when a null maze has been finished.
    /// </summary>
    public void CheckIfTrophiesUnlocked()
    {
        if (mazesCompleted == 5)
        {
            UnlockGamejoltTrophy(183585);
        }

        if (mazesCompleted == 10)
        {
            UnlockGamejoltTrophy(183586);
        }

        if (mazesCompleted == 15)
        {
            UnlockGamejoltTrophy(183587);
        }

        if (nullMazeUnlocked && nullMazeActive && notebooksLeft <= 0)
        {
            UnlockGamejoltTrophy(183589);
        }
    }

    /// <summary>
    /// Guests are only prompted to sign in, and only if gjGuestNotifs is on.
    /// </summary>
    public void UnlockGamejoltTrophy(int trophyId)
    {
        if (MonoSingleton<GameJoltAPI>.Instance != null)
        {
            if (MonoSingleton<GameJoltAPI>.Instance.HasSignedInUser)
            {
                Trophies.TryUnlock(trophyId);
            }
            else
            {
                if (playerDataMan.playerData.gjGuestNotifs)
                {
                    MonoSingleton<GameJoltUI>.Instance.QueueNotification("Sign into a GameJolt account to unlock this trophy!");
                }
            }
        }
    }    
}
