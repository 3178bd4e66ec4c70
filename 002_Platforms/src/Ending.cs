/*
 * Runs the ending scene chosen from saved player data. Playing as the hacker runs BadEnding, and
 * Free Run without forceTrueEnding runs NormalEnding; everything else starts the true-ending
 * chain. That chain plays a clip and teleports baldi, then waits for the player to come within 15
 * units. It then swaps in shadowBaldi, removes the brick wall and shows an elevator-distance
 * slider until the player enters this object's trigger. The trigger freezes time and starts a 15 s
 * unscaled countdown back to the main menu. The normal and bad endings return to the menu after 10
 * and 12 real seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using GameJolt;
using GameJolt.API;

public class Ending : MonoBehaviour
{
    public bool normalEnding;

    public string gamemode;

    public AudioSource endingAudio;
    public GameObject[] normalEndingObjects;
    public Achievement achievementManager;
    public AudioClip[] endingAudioClips;
    public GameObject trueEndingScreen;
    public bool forceTrueEnding;
    public Player player;
    public Transform baldiTransform;

    public bool trueEnding;
    public float trueEndingDelay;

    public GameObject shadowBaldi;

    public bool warpPlayer;
    public bool warpedToOffice;

    public GameObject brickWall;
    public MeshRenderer elevatorRender;
    public Material brokenElevator;

    public GameObject mobileHud;

    public Slider elevatorDistSlider;
    public Transform elevatorTransform;

    public GameObject badEndingScreen;

    public AudioClip baldiOhhhh;

    public GameObject[] elevatorDistObjects;

    public bool ending2dMode;

    public PlayerDataManager playerDataMan;

    public void Start()
    {
        // Player data must be loaded before the volume, the gamemode or any achievement flag below
        // is read.
        playerDataMan.LoadPlayerData();

        AudioListener.volume = playerDataMan.playerData.volumeLevel;
        gamemode = playerDataMan.playerData.gamemode;

        // Left true for the normal and bad endings; only TrueEndingPart1 and TrueEndingPart2 clear
        // it.
        player.teleporting = true;

        if (playerDataMan.playerData.playingAsHacker == false)
        {
            if (gamemode == "Free Run" && forceTrueEnding==false)
            {
                // Each achievement flag is set and saved before EarnAchievement, so it is granted
                // once per save file.
                if (playerDataMan.playerData.achStartingOut == false)
                {
                    playerDataMan.playerData.achStartingOut = true;
                    playerDataMan.SavePlayerData();

                    achievementManager.EarnAchievement(0);
                    endingAudio.PlayOneShot(endingAudioClips[4]);
                }

                Time.timeScale = 1f;
                StartCoroutine(NormalEnding());
            }
            else
            {
                if(Application.isMobilePlatform)
                {
                    mobileHud.SetActive(true);
                }
                // Set here, but counted down in Update only after OnTriggerEnter sets trueEnding.
                trueEndingDelay = 15f;

                Time.timeScale = 1f;
                normalEnding = false;
                StartCoroutine(TrueEndingPart1());
            }

            // A Limited Time run takes the true-ending branch above and can also earn this
            // achievement in the same Start.
            if (gamemode == "Limited Time" && playerDataMan.playerData.achFasterThanTime==false)
            {
                playerDataMan.playerData.achFasterThanTime = true;
                playerDataMan.SavePlayerData();

                achievementManager.EarnAchievement(5);
                endingAudio.PlayOneShot(endingAudioClips[4]);
            }
        }
        else
        {
            Time.timeScale = 1f;
            StartCoroutine(BadEnding());
        }

        if (playerDataMan.playerData.baldiIn2d == true)
        {
            ending2dMode = true;
        }
        else
        {
            ending2dMode = false;
        }
    }

    public void Update()
    {
        if (trueEnding==true && trueEndingDelay > 0f)
        {
            // Uses unscaled time because OnTriggerEnter sets timeScale to 0; with scaled time the
            // 15 s would never run out.
            trueEndingDelay -= 1f * Time.unscaledDeltaTime;
        }
        else if(trueEnding==true && trueEndingDelay <= 0f)
        {
            SceneManager.LoadScene("Main Menu");
        }

        if (warpedToOffice == true)
        {
            Vector3 baldiPlayerDist = baldiTransform.position - player.transform.position;

            // TrueEndingPart2 sets warpPlayer at once, so the warp starts only once, even though
            // this check runs every frame while warpedToOffice is still true.
            if (baldiPlayerDist.magnitude <= 15f && warpPlayer == false)
            {
                StartCoroutine(TrueEndingPart2());
            }
        }

        if(shadowBaldi.activeSelf==true)
        {
            Vector3 eleDist = player.transform.position - elevatorTransform.position;

            // The slider gets the negative distance, so it climbs toward 0 as the player nears the
            // elevator; 40 units away it reads -40.
            elevatorDistSlider.value = -eleDist.magnitude;
        }
    }

    public IEnumerator NormalEnding()
    {
        GameJolt.API.Trophies.TryUnlock(162570);

        Camera.main.farClipPlane = 5f;

        normalEnding = true;
        for(int i = 0; i < normalEndingObjects.Length; i++)
        {
            normalEndingObjects[i].SetActive(true);
        }
        endingAudio.PlayOneShot(endingAudioClips[0]);

        yield return new WaitForSecondsRealtime(10f);

        SceneManager.LoadScene("Main Menu");
    }

    public IEnumerator BadEnding()
    {
        GameJolt.API.Trophies.TryUnlock(162571);
        Camera.main.farClipPlane = 5f;

        badEndingScreen.SetActive(true);
        endingAudio.PlayOneShot(baldiOhhhh);

        yield return new WaitForSecondsRealtime(12f);

        SceneManager.LoadScene("Main Menu");
    }

    public IEnumerator TrueEndingPart1()
    {
        endingAudio.PlayOneShot(endingAudioClips[1]);
        // Waits for the clip's full length in scaled time, which Start has set to 1.
        yield return new WaitForSeconds(endingAudioClips[1].length);

        endingAudio.PlayOneShot(endingAudioClips[6]);
        baldiTransform.position = new Vector3(-5f, 6.52f, 215f);
        yield return new WaitForSeconds(0.2f);

        warpedToOffice = true;
        player.teleporting = false;
        StopCoroutine(TrueEndingPart1());
    }

    public IEnumerator TrueEndingPart2()
    {
        warpPlayer = true;

        player.teleporting = true;
        player.transform.position = new Vector3(-5f, 4f, 205f);
        endingAudio.PlayOneShot(endingAudioClips[2]);
        // The extra second after the clip keeps the player held in place before control returns.
        yield return new WaitForSeconds(endingAudioClips[2].length + 1f);

        player.teleporting = false;
        warpedToOffice = false;

        baldiTransform.gameObject.SetActive(false);
        shadowBaldi.SetActive(true);

        endingAudio.loop = true;
        endingAudio.clip = endingAudioClips[3];
        endingAudio.Play();

        brickWall.SetActive(false);
        elevatorRender.material = brokenElevator;

        elevatorDistObjects[0].SetActive(true);
        elevatorDistObjects[1].SetActive(true);

        StopCoroutine(TrueEndingPart2());
    }

    public void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Player")
        {
            GameJolt.API.Trophies.TryUnlock(162572);
            Camera.main.farClipPlane = 5f;

            if (Application.isMobilePlatform)
            {
                mobileHud.SetActive(false);
            }

            // Freezing time halts scaled waits and movement, while the countdown in Update keeps
            // running on unscaled time.
            Time.timeScale = 0f;
            trueEndingScreen.SetActive(true);

            trueEnding = true;

            endingAudio.loop = false;
            endingAudio.Stop();
            endingAudio.PlayOneShot(endingAudioClips[5]);
        }
    }
}
