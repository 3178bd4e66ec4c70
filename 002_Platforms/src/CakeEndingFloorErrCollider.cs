/*
 * Ends the ending scene when the player reaches the floor trigger. It quiets the birthday audio,
 * sets the player's teleporting flag, and shows the teaser image. It then loads the main menu one
 * second before the teaser clip's length would elapse; for example, a 6-second clip gives a
 * 5-second wait.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CakeEndingFloorErrCollider : MonoBehaviour
{
    public Player playerScript;
    public AudioSource birthdayAudio;
    public AudioClip floorErrTeaser;
    public GameObject teaserImage;

    public void OnTriggerEnter(Collider other)
    {
        if (!(other.tag == "Player"))
            return;
        birthdayAudio.volume = 0.2f;
        playerScript.teleporting = true;
        teaserImage.SetActive(true);
        StartCoroutine(TeaserDelay(floorErrTeaser.length - 1f));
    }

    public IEnumerator TeaserDelay(float length)
    {
        yield return new WaitForSeconds(length);
        SceneManager.LoadScene("Main Menu");
    }
}
