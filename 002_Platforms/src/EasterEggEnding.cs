/*
 * Plays the hidden ending. A dancing character waits until its sprite is rendered; then a timed
 * sequence swaps sprites and clips, shows characters, repaints the room and starts a looping
 * dance. Thirty seconds after the dance starts, glitchOut begins: the dancer jumps to a random
 * point every frame, and the application quits once the audio source falls silent.
 * player.teleporting is held true from Start until the repaint is done.
 */
using UnityEngine;
using System.Collections;

public class EasterEggEnding : MonoBehaviour
{
    public Player player;
    public GameObject mobileHud;

    public GameObject[] characters;
    public SpriteRenderer dancingBaldi;
    public Sprite[] danceBaldiSprites;

    public MeshRenderer[] roomRenderers;
    public Material[] roomMaterials;

    public AudioSource danceBaldiAud;
    public AudioClip[] danceBaldiClips;

    public bool startSurprise;
    public bool glitchOut;
    Vector3 dbPos;

    public void Start()
    {
        // Restores normal time scale so the WaitForSeconds steps and deltaTime-driven code below
        // actually advance.
        Time.timeScale = 1f;
        player.teleporting = true;
        if (Application.isMobilePlatform)
        {
            mobileHud.SetActive(true);
        }
        GameJolt.API.Trophies.TryUnlock(162614); // Easter Egg
    }

    public void Update()
    {
        if(dancingBaldi.isVisible && !startSurprise)
        {
            // startSurprise is set before the coroutine's first yield, so the sequence starts only
            // once.
            StartCoroutine(BaldiSurprise());
        }
        if (glitchOut)
        {
            dbPos = dancingBaldi.gameObject.transform.position;
            // Random x in -25 to 15 and z in -15 to 25 at a fixed height, rolled again every
            // frame.
            dbPos.x = Random.Range(-25f, 15f);
            dbPos.y = 3.78f;
            dbPos.z = Random.Range(-15f, 25f);
            dancingBaldi.gameObject.transform.position = dbPos;
        }

        if (glitchOut && !(danceBaldiAud.isPlaying))
        {
            Application.Quit();
        }
    }

    public IEnumerator BaldiSurprise()
    {
        startSurprise = true;
        yield return new WaitForSeconds(0.25f);
        characters[1].SetActive(false);
        dancingBaldi.sprite = danceBaldiSprites[1];
        danceBaldiAud.PlayOneShot(danceBaldiClips[0]);
        yield return new WaitForSeconds(danceBaldiClips[0].length);
        dancingBaldi.sprite = danceBaldiSprites[0];
        yield return new WaitForSeconds(1f);
        dancingBaldi.sprite = danceBaldiSprites[1];
        danceBaldiAud.PlayOneShot(danceBaldiClips[1]);
        yield return new WaitForSeconds(danceBaldiClips[1].length);
        dancingBaldi.sprite = danceBaldiSprites[0];
        yield return new WaitForSeconds(1f);
        dancingBaldi.sprite = danceBaldiSprites[1];
        danceBaldiAud.PlayOneShot(danceBaldiClips[2]);
        yield return new WaitForSeconds(danceBaldiClips[2].length);
        dancingBaldi.sprite = danceBaldiSprites[0];
        yield return new WaitForSeconds(2f);
        dancingBaldi.sprite = danceBaldiSprites[2];
        danceBaldiAud.PlayOneShot(danceBaldiClips[3]);
        characters[0].SetActive(true);
        roomRenderers[0].material = roomMaterials[0];
        roomRenderers[1].material = roomMaterials[1];
        // Renderers from index 2 onward all get roomMaterials[2]; the first two get their own
        // materials.
        for (int i = 2; i < roomRenderers.Length; i++)
        {
            roomRenderers[i].material = roomMaterials[2];
        }
        yield return new WaitForSeconds(3f);
        player.teleporting = false;
        StartCoroutine(BaldiDance()); 
        danceBaldiAud.PlayOneShot(danceBaldiClips[4]);
        yield return new WaitForSeconds(30f);
        // Lower pitch makes the clip play longer, which delays the quit in Update.
        danceBaldiAud.pitch = 0.75f;
        glitchOut = true;
        RenderSettings.ambientLight = Color.red;
        characters[1].SetActive(true);
        characters[2].SetActive(true);
        StopCoroutine(BaldiSurprise());
    }

    public IEnumerator BaldiDance()
    {
        dancingBaldi.sprite = danceBaldiSprites[3];
        yield return new WaitForSeconds(Random.Range(0.5f, 1f));
        dancingBaldi.sprite = danceBaldiSprites[4];
        yield return new WaitForSeconds(Random.Range(0.5f, 1f));
        // Each pass starts a fresh copy of itself, so the two-pose dance keeps looping at 1 to 2
        // seconds per cycle.
        StartCoroutine(BaldiDance());
    }
}
