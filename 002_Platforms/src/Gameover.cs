/*
 * Shows a game-over screen when the scene starts: it loads saved player data, adds the
 * endless-mode best score if that mode was played, then runs a coroutine that picks one of six
 * endings at random, sets the caption and audio, and loads the Main Menu scene after a wait. Start
 * must load the data before anything else, since gamemode and the best score are read from it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.InputSystem;
using TMPro;
using GameJolt.API;



public class Gameover : MonoBehaviour
{
    public GameObject[] gameoverObject;

    public AudioSource gameoverAudio;
    public string gamemode;
    public AudioClip[] gameoverAudioClips;
    public TextMeshPro[] tmpMeshText;

    public PlayerDataManager playerDataMan;
    void Start()
    {
        // Load player data    
        playerDataMan.LoadPlayerData();
        // The comparison is exact, so only "Endless" with that case adds the best-score line; this
        // path needs at least seven gameoverObject entries and two tmpMeshText entries.
        gamemode = playerDataMan.playerData.gamemode;
        // Check if gamemode is endless
        if (gamemode == "Endless")
        {
            // Enable endless mode object
            gameoverObject[6].SetActive(true);
            // Set second meshpro to say: "Endless Mode Best: <playerDataMan.endlessNotebooks> Notebooks"
            tmpMeshText[1].text = "Endless Mode Best: <color=green>" + playerDataMan.playerData.endlessNotebooks + " Notebooks</color>";
        }

        StartCoroutine(GameOver());

    }


    /// <summary>
    /// The roll gives 0 to 5: 4 takes the else branch, 0 to 3 show the matching gameoverObject, and
    /// 5 shows gameoverObject[5]. In the normal ending the menu loads after both clip lengths plus
    /// 8 seconds; for example, clips of 2 s and 3 s give 13 seconds.
    /// </summary>
    public IEnumerator GameOver()
    {
        // A random integer from min(inclusive) - max(exclusive), so the random number will never be 6!
        int randomInt = Random.Range(0, 6);
        // Check if random integer is not 4 (BSODA)
        if (randomInt != 4) 
        {
            // Check if random integer is less than 5
            if (randomInt < 5)
            {
                // Enable game over object in array with random integer
                gameoverObject[randomInt].SetActive(true);
            }
            // If random integer is equal or more than 5, it will be baldi
            else if (randomInt >= 5)
            {
                // Enable BaldiGameOver
                gameoverObject[5].SetActive(true);
            }

            // TMP meshpro text
            tmpMeshText[0].text = "<color=orange>Oh no, you lost! Try and do better next time...</color>";

            // Audioclip
            gameoverAudio.PlayOneShot(gameoverAudioClips[0]);
            // Wait for clip 0 to finish
            yield return new WaitForSeconds(gameoverAudioClips[0].length);

            // Audioclip
            gameoverAudio.PlayOneShot(gameoverAudioClips[1]);
            // Wait for clip 1 to finish
            yield return new WaitForSeconds(gameoverAudioClips[1].length);

            // Wait for 8 seconds
            yield return new WaitForSeconds(8);

            // Load scene
            SceneManager.LoadScene("Main Menu");
        }
        else
        {
            // Asks Game Jolt to unlock a trophy by its id before the 1-in-6 ending is shown.
            Trophies.TryUnlock(162576);

            // Enable BSODA gameover
            gameoverObject[4].SetActive(true);
            // Pitch 0.2 plays both clips slower and lower, and the two start together and overlap,
            // so this branch waits a fixed 12 seconds instead of using clip lengths.
            gameoverAudio.pitch = 0.2f;

            // Audioclip
            gameoverAudio.PlayOneShot(gameoverAudioClips[0]);
            // Audioclip
            gameoverAudio.PlayOneShot(gameoverAudioClips[1]);
            // TMP meshpro text
            tmpMeshText[0].text = "<color=red>What are these things? And what is the meaning of them?</color>";

            // Wait 12 seconds
            yield return new WaitForSeconds(12);

            // Load scene
            SceneManager.LoadScene("Main Menu");
        }
    }
}
