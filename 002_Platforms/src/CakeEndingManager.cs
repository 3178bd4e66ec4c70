/*
 * Runs the birthday ending. Start loops the music, and Update holds the player's teleporting flag
 * while Baldi's intro audio plays. SpoopySeriesOfEvents, started by the cake collider, then slows
 * the music, dims the ambient light in parallel, plays Baldi's line and finally reveals the floor
 * door.
 */
using System.Collections;
using UnityEngine;

public class CakeEndingManager : MonoBehaviour
{
    public AudioSource endingAudio;
    public AudioSource baldiAudio;
    public AudioClip birthdayMusic;
    public AudioClip playerBlow;
    public AudioClip baldiThatWasnt;
    public GameObject floorErrDoor;
    public GameObject mobileHud;
    public Player playerScript;
    public bool baldiIntroDone;
    public CakeEndingCakeCollider cakeEcc;
    public Color newLightingColor;
    public Light playerFlashlight;

    public void Start()
    {
        // Time scale is reset to 1 so that the Time.deltaTime ramps and WaitForSeconds below
        // advance.
        Time.timeScale = 1f;
        playerFlashlight.enabled = false;
        endingAudio.clip = birthdayMusic;
        endingAudio.loop = true;
        endingAudio.Play();
        if (!Application.isMobilePlatform)
            return;
        mobileHud.SetActive(true);
    }

    public void Update()
    {
        if (baldiAudio.isPlaying && !baldiIntroDone)
        {
            playerScript.teleporting = true;
        }
        else
        {
            // The flag is cleared only once, on the first frame the intro audio is silent. Later
            // one-shots on baldiAudio come after baldiIntroDone and no longer touch it.
            if (baldiAudio.isPlaying || baldiIntroDone)
                return;
            baldiIntroDone = true;
            playerScript.teleporting = false;
        }
    }

    public IEnumerator SpoopySeriesOfEvents()
    {
        cakeEcc.blewOutCandle = true;
        baldiAudio.PlayOneShot(playerBlow);
        StartCoroutine(ChangeLighting());
        // Pitch drops 0.04 per second, so going from 1 to 0.1 takes about 22.5 seconds. The music
        // is then clamped at exactly 0.1.
        while (endingAudio.pitch > 0.1f)
        {
            endingAudio.pitch -= 0.04f * Time.deltaTime;
            yield return null;
        }
        endingAudio.pitch = 0.1f;
        endingAudio.volume = 1f;
        yield return new WaitForSeconds(5f);
        playerFlashlight.enabled = true;
        baldiAudio.PlayOneShot(baldiThatWasnt);
        // An extra second is waited past the end of Baldi's line before the door appears.
        yield return new WaitForSeconds(baldiThatWasnt.length + 1f);
        floorErrDoor.SetActive(true);
        baldiAudio.transform.gameObject.SetActive(false);
        StopCoroutine(SpoopySeriesOfEvents());
    }

    /// <summary>
    /// Fades the ambient light from white toward the target colour at 0.06 of the way per second.
    /// Lerp clamps at the target after about 16.7 seconds, which ends the loop.
    /// </summary>
    public IEnumerator ChangeLighting()
    {
        float tick = 0.0f;
        while (RenderSettings.ambientLight != newLightingColor)
        {
            tick += 0.06f * Time.deltaTime;
            RenderSettings.ambientLight = Color.Lerp(Color.white, newLightingColor, tick);
            yield return null;
        }
        RenderSettings.ambientLight = newLightingColor;
        StopCoroutine(ChangeLighting());
    }
}
