/*
 * Runs the round-based camping mini-game. An intro coroutine starts round 1, and IncreaseRound
 * sets how many fires are live, the round time and the visible firewood before generating each
 * fire's problem. Campfires report answers into CorrectAnswer or FailedProblem, and both lead back
 * into IncreaseRound until round 19 triggers CampingComplete or the lives run out. The flags
 * started, completed, failedProblem and lost together gate the timer, the pause menu and the fire
 * lights. Scores go to GameJolt and the best score to the saved player data.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using GameJolt.API;
using Core = GameJolt.API.Core;
public class CampingManager : MonoBehaviour
{
    public Transform playerTransform;

    public AudioSource baldiAudio;

    public AudioClip[] campingAudioClips;

    public int currentRound;

    public GameObject[] campfireObjects;

    public Animator campBaldiAnimator;

    public Player player;

    public TMP_Text firewoodNumberText;

    public GameObject firewoodImage;

    public float roundTimeLeft;

    public bool started;

    public TMP_Text scoreText;
    public int currentScore;

    public int bestScore;

    /// <summary>
    /// Problems go to the first firesLeft entries, so fires come into play in index order.
    /// </summary>
    public CampingFire[] campfires;

    /// <summary>
    /// Counts the fires still unanswered this round. CorrectAnswer decrements it and advances the
    /// round when it reaches zero.
    /// </summary>
    public int firesLeft;

    public bool failedProblem;

    /// <summary>
    /// Also serves as the index of the next life icon to hide, because FailedProblem decrements it
    /// before hiding livesObject[lives].
    /// </summary>
    public int lives;

    public GameObject[] livesObject;

    public int firewoodValue;

    public bool pickedUpFirewood;

    public bool completed;

    /// <summary>
    /// Firewood sets 1, 2 and 3 in ToggleFirewoods map to fireWoodObjects0, 1 and 2.
    /// </summary>
    public GameObject[] fireWoodObjects0;

    public GameObject[] fireWoodObjects1;

    public GameObject[] fireWoodObjects2;

    public bool lost;

    public GameObject mobileHud;

    public GameObject resultsScreen;

    public Achievement achievementManager;

    public TMP_Text resultsText;

    public GameObject pauseScreen;

    public bool gamePaused;

    public SpriteRenderer joeRenderer;
    public Sprite[] joeSprites;

    public void Start()
    {
        // Player data is loaded first because the volume and the stored best score are read from
        // it below.
        achievementManager.playerDataMan.LoadPlayerData();
        AudioListener.volume = achievementManager.playerDataMan.playerData.volumeLevel;
        joeRenderer.sprite = joeSprites[0];
        if (Application.isMobilePlatform)
            mobileHud.SetActive(true);
        bestScore = achievementManager.playerDataMan.playerData.campingBestScore;
        StartCoroutine(CampingIntro());
    }
    public void Update()
    {
        //Controls the Timer
        if (roundTimeLeft > 0 & started & !completed & !failedProblem & !lost)
        {
            roundTimeLeft -= Time.deltaTime;
        }
        else if (roundTimeLeft <= 0 & started & !completed & !failedProblem & !lost)
        {
            // FailedProblem sets failedProblem before its first yield, so this branch starts it
            // only once when the timer runs out.
            StartCoroutine(FailedProblem());
        }
        //Controls the Pause-Menu
        if ((Input.GetButtonDown("Pause") & !gamePaused) || player.cInput != null && (player.cInput.gamePad.buttonNorth.wasPressedThisFrame && !gamePaused))
        {
            // Pausing is refused once the game is completed or lost, so the results screen cannot
            // be paused.
            if (!completed & !lost)
            {
                PauseGame();
            }
        }
        // While paused, Y quits and N resumes. The return skips the N check in the same frame.
        if (Input.GetKeyDown(KeyCode.Y) & gamePaused)
        {
            QuitLevel();
            return;
        }
        if (Input.GetKeyDown(KeyCode.N) & gamePaused)
        {
            UnpauseGame();
        }
    }
    public void PauseGame()
    {
        AudioListener.pause = true;
        if (Application.isMobilePlatform)
        {
            mobileHud.SetActive(false);
        }
        else
        {
            // On desktop the cursor is unlocked and shown, either as the hardware cursor or
            // through CursorController, depending on its showHardwareCursor setting.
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
        // A time scale of 0 also freezes the deltaTime-driven round timer and disables every click
        // handler that checks Time.timeScale != 0.
        Time.timeScale = 0f;
        gamePaused = true;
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
            if (GameObject.Find("Cursor Layer").GetComponent<CursorController>().showHardwareCursor)
            {
                Cursor.visible = false;
            }
            else
            {
                GameObject.Find("Cursor Layer").GetComponent<CursorController>().HideCursor();
            }
        }
        Time.timeScale = 1f;
        gamePaused = false;
        pauseScreen.SetActive(false);
    }
    /// <summary>
    /// Keeps the timer stopped and the player held (teleporting) while the intro clip plays. About
    /// every 1.5 s it switches to idle and then a random talk animation 0 to 2, and once the clip
    /// ends it starts round 1 through IncreaseRound.
    /// </summary>
    public IEnumerator CampingIntro()
    {
        started = false;
        player.teleporting = true;
        baldiAudio.PlayOneShot(campingAudioClips[0]);
        while (baldiAudio.isPlaying)
        {
            int animNum = UnityEngine.Random.Range(0, 3);
            campBaldiAnimator.Play("CampingBaldiIdle");
            yield return new WaitForSeconds(0.01f);
            campBaldiAnimator.Play("CampingBaldiTalk" + animNum.ToString());
            yield return new WaitForSeconds(1.5f);
        }
        yield return null;
        started = true;
        player.teleporting = false;
        IncreaseRound();
        StopCoroutine(CampingIntro());
        yield break;
    }
    /// <summary>
    /// Rounds 1 to 6 have one fire and 60 s. Round 7 adds a second fire through AddFire with 75 s,
    /// and rounds 8 to 13 keep two fires. Round 14 adds a third fire with 90 s, rounds 15 to 18
    /// keep three, and round 19 ends the game through CampingComplete.
    /// </summary>
    public void IncreaseRound()
    {
        currentRound++;
        if (currentRound < 7)
        {
            firesLeft = 1;
            ToggleFirewoods(1, true);
            roundTimeLeft = 60;
        }
        else if (currentRound == 7)
        {
            firesLeft = 2;
            // AddFire runs up to its first wait right here. Both the loop below and AddFire, after
            // its announcement, call GenerateProblem, so the problems shown once the announcement
            // ends come from AddFire.
            StartCoroutine(AddFire(1));
            roundTimeLeft = 75;
        }
        else if (currentRound > 7 & currentRound < 14)
        {
            firesLeft = 2;
            ToggleFirewoods(1, true);
            ToggleFirewoods(2, true);
            roundTimeLeft = 75;
        }
        else if (currentRound == 14)
        {
            firesLeft = 3;
            StartCoroutine(AddFire(2));
            roundTimeLeft = 90;
        }
        else if (currentRound > 14 & currentRound < 19)
        {
            firesLeft = 3;
            ToggleFirewoods(1, true);
            ToggleFirewoods(2, true);
            ToggleFirewoods(3, true);
            roundTimeLeft = 90;
        }
        else if (currentRound >= 19 & !completed)
        {
            // CampingComplete sets completed before its first yield, so the check below skips
            // problem generation for the final round.
            StartCoroutine(CampingComplete());
        }
        if (!completed)
        {
            for (int i = 0; i < firesLeft; i++)
            {
                campfires[i].GenerateProblem();
            }
        }
    }
    /// <summary>
    /// Set numbers outside 1 to 3 do nothing.
    /// </summary>
    public void ToggleFirewoods(int firewoodSet, bool active)
    {
        if(firewoodSet == 1)
        {
            for (int i = 0; i < fireWoodObjects0.Length; i++)
            {
                fireWoodObjects0[i].SetActive(active);
            }
        }
        else if (firewoodSet == 2)
        {
            for (int i = 0; i < fireWoodObjects1.Length; i++)
            {
                fireWoodObjects1[i].SetActive(active);
            }
        }
        else if (firewoodSet == 3)
        {
            for (int i = 0; i < fireWoodObjects2.Length; i++)
            {
                fireWoodObjects2[i].SetActive(active);
            }
        }
    }
    /// <summary>
    /// Stores the carried value for CampingFire.CheckAnswer and shows it on the HUD.
    /// </summary>
    public void PickupFirewood(int firewoodVal)
    {
        firewoodValue = firewoodVal;
        pickedUpFirewood = true;
        firewoodImage.SetActive(true);
        firewoodNumberText.text = firewoodValue.ToString();
    }
    /// <summary>
    /// Handles a wrong answer or an expired timer. It takes a life, clears all firewood and moves
    /// the player back to (0, 4, -12.5). With lives left it goes on to the next round, so a failed
    /// round is not replayed; with none left it ends the game.
    /// </summary>
    public IEnumerator FailedProblem()
    {
        // The guard keeps lives from going negative and livesObject from being indexed at -1. For
        // example, lives 3 becomes 2 and hides livesObject[2].
        if (lives > 0)
        {
            lives--;
            livesObject[lives].SetActive(false);
        }
        // Zeroing firesLeft and setting failedProblem stops the timer and darkens the fire lights
        // at once, before any wait.
        firesLeft = 0;
        failedProblem = true;
        player.transform.position = new Vector3(0, 4, -12.5f);
        player.teleporting = true;
        ToggleFirewoods(1, false);
        ToggleFirewoods(2, false);
        ToggleFirewoods(3, false);
        pickedUpFirewood = false;
        firewoodImage.SetActive(false);
        baldiAudio.PlayOneShot(campingAudioClips[4]);
        campBaldiAnimator.Play("CampingBaldiIdle");
        yield return new WaitForSeconds(0.01f);
        campBaldiAnimator.Play("CampingBaldiSad");
        joeRenderer.sprite = joeSprites[1];
        yield return new WaitForSeconds(campingAudioClips[4].length + 2);
        if (lives > 0)
        {
            baldiAudio.PlayOneShot(campingAudioClips[5]);
            campBaldiAnimator.Play("CampingBaldiIdle");
            joeRenderer.sprite = joeSprites[0];
            yield return new WaitForSeconds(campingAudioClips[5].length);
        }
        else if (lives <= 0)
        {
            // A score of 0 is never submitted, and a score of 1 uses the singular label.
            if (currentScore == 1)
            {
                SubmitGamejoltCampingScore(currentScore, "Point (" + Application.platform.ToString() + ") (Lost)", 724862, 724864);
            }
            else if (currentScore >= 2)
            {
                SubmitGamejoltCampingScore(currentScore, "Points (" + Application.platform.ToString() + ") (Lost)", 724862, 724864);
            }
            for (int i = 0; i < campfires.Length; i++)
            {
                campfires[i].fireProblemText.color = Color.magenta;
            }
            lost = true;
            if (Application.isMobilePlatform)
            {
                mobileHud.SetActive(false);
            }
            CheckForNewHighscore();
            player.mouseSensitivity = 0;
            resultsScreen.SetActive(true);
            resultsText.text = "Oh no, you lost! Better luck next time!\nScore: " + currentScore.ToString();
            resultsText.color = Color.red;
            // The results stay up for 10 seconds before the FieldTrips scene loads. The yield
            // break keeps the round-advance code below from running.
            yield return new WaitForSeconds(10);
            SceneManager.LoadScene("FieldTrips");
            yield break;
        }
        failedProblem = false;
        player.teleporting = false;
        IncreaseRound();
        StopCoroutine(FailedProblem());
        yield break;
    }
    /// <summary>
    /// Stops the timer during the praise and plays clip 3 plus a random praise clip 6 to 8. It
    /// waits for the praise plus one second before resuming, and starts the next round only when
    /// every fire of this round has been answered.
    /// </summary>
    public IEnumerator CorrectAnswer()
    {
        started = false;
        firesLeft--;
        int praisenum = UnityEngine.Random.Range(6, 9);
        baldiAudio.PlayOneShot(campingAudioClips[3]);
        baldiAudio.PlayOneShot(campingAudioClips[praisenum]);
        int animnum = UnityEngine.Random.Range(0, 3);
        campBaldiAnimator.Play("CampingBaldiIdle");
        yield return new WaitForSeconds(0.01f);
        campBaldiAnimator.Play("CampingBaldiTalk" + animnum.ToString());
        pickedUpFirewood = false;
        firewoodImage.SetActive(false);
        yield return new WaitForSeconds(campingAudioClips[praisenum].length + 1f);
        started = true;
        if(firesLeft <= 0)
        {
            IncreaseRound();
        }
        StopCoroutine(CorrectAnswer());
        yield break;
    }
    /// <summary>
    /// Announces a new fire by moving and holding the player, hiding all firewood and enabling the
    /// fire object at index fire. After the clip plus 2 s, the firewood sets for the current round
    /// return and each active fire gets a fresh problem.
    /// </summary>
    public IEnumerator AddFire(int fire)
    {
        started = false;
        player.transform.position = new Vector3(0, 4, -12.5f);
        player.teleporting = true;
        ToggleFirewoods(1, false);
        ToggleFirewoods(2, false);
        ToggleFirewoods(3, false);
        campfireObjects[fire].SetActive(true);
        pickedUpFirewood = false;
        firewoodImage.SetActive(false);
        baldiAudio.PlayOneShot(campingAudioClips[1]);
        yield return new WaitForSeconds(campingAudioClips[1].length + 2f);
        // Round 7 brings back sets 1 and 2, and round 14 brings back sets 1 to 3, matching the
        // number of fires in play.
        if (currentRound < 7)
        {
            ToggleFirewoods(1, true);
        }
        else if (currentRound == 7)
        {
            ToggleFirewoods(1, true);
            ToggleFirewoods(2, true);
        }
        else if(currentRound == 14)
        {
            ToggleFirewoods(1, true);
            ToggleFirewoods(2, true);
            ToggleFirewoods(3, true);
        }
        for (int i = 0; i < firesLeft; i++)
        {
            campfires[i].GenerateProblem();
        }
        player.teleporting = false;
        started = true;
        yield break;
    }
    /// <summary>
    /// Submits the score and the best score straight away. After the clip plus 3 s it shows the
    /// results for 10 s, then loads FieldTrips.
    /// </summary>
    public IEnumerator CampingComplete()
    {
        // The trophy is unlocked only while lives is still 3 or more.
        if(lives >= 3)
        {
            Trophies.TryUnlock(162580, null);
        }
        if (currentScore == 1)
        {
            SubmitGamejoltCampingScore(currentScore, "Point (" + Application.platform.ToString() + ") (Won)", 724862, 724864);
        }
        else if (currentScore >= 2)
        {
            SubmitGamejoltCampingScore(currentScore, "Points (" + Application.platform.ToString() + ") (Won)", 724862, 724864);
        }
        CheckForNewHighscore();
        completed = true;
        player.transform.position = new Vector3(0, 4, -12.5f);
        player.teleporting = true;
        ToggleFirewoods(1, false);
        ToggleFirewoods(2, false);
        ToggleFirewoods(3, false);
        baldiAudio.PlayOneShot(campingAudioClips[2]);
        yield return new WaitForSeconds(campingAudioClips[2].length + 3f);
        if (Application.isMobilePlatform)
        {
            mobileHud.SetActive(false);
        }
        player.mouseSensitivity = 0;
        resultsScreen.SetActive(true);
        if (!lost)
        {
            // The achievement flag is saved, so the achievement sound and EarnAchievement(4)
            // happen only on the first win.
            if (!achievementManager.playerDataMan.playerData.achCampingIsFun)
            {
                achievementManager.playerDataMan.playerData.achCampingIsFun = true;
                achievementManager.playerDataMan.SavePlayerData();
                achievementManager.EarnAchievement(4);
                baldiAudio.PlayOneShot(campingAudioClips[10]);
            }
            resultsText.text = "Baldi thanks you for the help! Good job!\nScore: " + currentScore.ToString();
            resultsText.color = Color.green;
        }
        else
        {
            resultsText.text = "Oh no, you lost! Better luck next time!\nScore: " + currentScore.ToString();
            resultsText.color = Color.red;
        }
        yield return new WaitForSeconds(10f);
        SceneManager.LoadScene("FieldTrips");
        StopCoroutine(CampingComplete());
        yield break;
    }
    /// <summary>
    /// bestScore is read once in Start, so a record is judged against the score stored when the
    /// scene loaded.
    /// </summary>
    public void CheckForNewHighscore()
    {
        if (currentScore > bestScore)
        {
            achievementManager.playerDataMan.playerData.campingBestScore = currentScore;
            achievementManager.playerDataMan.SavePlayerData();
        }
    }
    /// <summary>
    /// Clamps the score at 0, then tries the trophy for the band the new total lands in. For
    /// example, going from 900 to 7600 in one call tries only the 7500 to 15000 trophy, not the
    /// 1000 one.
    /// </summary>
    public void UpdateScore(int amount)
    {
        currentScore += amount;
        if (currentScore < 0)
        {
            currentScore = 0;
        }
        if (currentScore >= 1000 && currentScore < 7500)
        {
            Trophies.TryUnlock(163158, null);
        }
        if (currentScore >= 7500 && currentScore < 15000)
        {
            Trophies.TryUnlock(163160, null);
        }
        if (currentScore >= 15000)
        {
            Trophies.TryUnlock(163161, null);
        }
        scoreText.text = "Score: " + currentScore.ToString();
    }
    /// <summary>
    /// This only works mid-game. Time.timeScale is global, so it is reset to 1 before loading;
    /// otherwise it would stay 0 in the next scene.
    /// </summary>
    public void QuitLevel()
    {
        if (!completed & !lost)
        {
            AudioListener.pause = false;
            Time.timeScale = 1f;
            SceneManager.LoadScene("FieldTrips");
        }
    }
    /// <summary>
    /// Nothing is sent without a GameJoltAPI instance. A signed-in user's score goes to
    /// scoreTableId. Otherwise the score goes to guestTableId under a name like "Guest 4821", with
    /// the number drawn from 1999 to 9998, and the guest notice appears only if gjGuestNotifs is
    /// set.
    /// </summary>
    public void SubmitGamejoltCampingScore(int scoreAmount, string scoreName, int scoreTableId, int guestTableId)
    {
        if (Core.MonoSingleton<GameJoltAPI>.Instance != null)
        {
            if (Core.MonoSingleton<GameJoltAPI>.Instance.HasSignedInUser)
            {
                Scores.Add(scoreAmount, scoreAmount.ToString() + " " + scoreName, scoreTableId);
                Core.MonoSingleton<GameJolt.UI.GameJoltUI>.Instance.QueueNotification("Your final score of <color=green>" + scoreAmount.ToString() + " Points</color> has been submitted to the leaderboards!");
            }
            else
            {
                Scores.Add(scoreAmount, scoreAmount.ToString() + " " + scoreName, "Guest " + Mathf.RoundToInt(UnityEngine.Random.Range(1999, 9999)).ToString(), guestTableId);
                if (achievementManager.playerDataMan.playerData.gjGuestNotifs)
                {
                    Core.MonoSingleton<GameJolt.UI.GameJoltUI>.Instance.QueueNotification("Your final score of <color=green>" + scoreAmount.ToString() + " Points</color> has been submitted to the leaderboards as a guest!");
                }
            }
        }
    }
}
