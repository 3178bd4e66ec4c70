/*
 * Runs an enemy that poses as a plant at a random hiding spot and hunts the player with a
 * NavMeshAgent once a 10 to 20 second cooldown ends. Each physics step it either freezes because
 * the player can see it, building timeLookedAt, or chases. Update starts FoundByPlayer after 10
 * seconds of being watched. Touching the player starts GotYouPlayer or PlayerNoItems, depending on
 * the GameController's five item slots. Each coroutine ends by clearing the flags and calling
 * FindALocation, which starts the cycle again.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections;

public class DisGuiser : MonoBehaviour
{
    public AudioSource dgAudio;

    public GameObject dgPlant;
    public GameObject dgNormal;
    public GameObject dgFound;
    public SpriteRenderer dgFoundSprite;
    
    public Sprite[] dgDisappearSprites;

    public AudioClip dgTimeToHide;
    public AudioClip dgTakeItem;
    public AudioClip dgFoundMe;
    public AudioClip dgLaugh;
    public AudioClip dgNoItems;

    public Transform[] locsToHideAt;

    public GameController gc;

    public NavMeshAgent agent;
    /// <summary>
    /// Seconds the player has watched it from within 25 units; reaching 10 makes it found.
    /// </summary>
    public float timeLookedAt;
    public Transform playerTransform;
    public bool wasFound;
    public bool gotchaPlayer;
    public Collider dgCollider;
    /// <summary>
    /// While positive, the enemy neither chases nor grabs the player.
    /// </summary>
    public float dgCooldown;

    public bool hasLaughed;

    public float closeSpeed = 8f;
    public float farSpeed = 3f;

    public void Start()
    {
        hasLaughed = false;
        FindALocation();
    }

    public void FindALocation()
    {
        dgCooldown = Random.Range(10f, 20f);
        // The agent is off while the transform is moved directly; enabling it again at the end
        // places it at the new spot.
        agent.enabled = false;

        for (int i = 0; i < locsToHideAt.Length; i++)
        {
            // All spots are reactivated, then the chosen one is hidden, so only the occupied
            // spot's object is ever off.
            locsToHideAt[i].gameObject.SetActive(true);
        }

        dgAudio.PlayOneShot(dgTimeToHide);

        var spot = Random.Range(0, locsToHideAt.Length);
        // Only x and z come from the spot; the current height is kept.
        transform.position = new Vector3(locsToHideAt[spot].position.x, transform.position.y,
            locsToHideAt[spot].position.z);
        locsToHideAt[spot].gameObject.SetActive(false);

        dgPlant.SetActive(true);
        dgNormal.SetActive(false);
        dgFound.SetActive(false);
        agent.enabled = true;
    }

    public void Update()
    {
        if (timeLookedAt >= 10f && !wasFound && !gotchaPlayer)
        {
            // wasFound is set on the coroutine's first line, before it yields, so later frames do
            // not start it again.
            StartCoroutine(FoundByPlayer());
        }

        if (dgCooldown > 0f)
        {
            dgCooldown -= 1f * Time.deltaTime;
        }
    }

    public void FixedUpdate()
    {
        if (dgCooldown <= 0f)
        {
            var toPlayer = playerTransform.position - transform.position;

            RaycastHit hit;

            // Counts as seen only when a ray from two units above the enemy, ignoring triggers,
            // first hits a Player-tagged object and the plant sprite is being rendered by some
            // camera.
            if (Physics.Raycast(transform.position + Vector3.up * 2f, toPlayer, out hit, Mathf.Infinity, 3, QueryTriggerInteraction.Ignore) && hit.transform.tag == "Player"
                && dgPlant.GetComponent<SpriteRenderer>().isVisible)
            {
                if (agent.enabled)
                {
                    agent.speed = 0;
                    agent.isStopped = true;
                }

                if (Vector3.Distance(playerTransform.position, transform.position) <= 25f && dgPlant.GetComponent<SpriteRenderer>().isVisible)
                {
                    // This runs in FixedUpdate, so Time.deltaTime is the fixed step and the sum is
                    // in seconds: 10 seconds of watching within 25 units triggers discovery.
                    timeLookedAt += 1f * Time.deltaTime;
                }
                else
                {
                    // Seen from farther than 25 units, the count drains back toward zero instead.
                    if (timeLookedAt > 0f)
                    {
                        timeLookedAt -= 1f * Time.deltaTime;
                    }
                }
            }

            else if (agent.enabled)
            {
                if (Vector3.Distance(playerTransform.position, transform.position) > 40f)
                {
                    agent.speed = farSpeed;
                }

                else if (Vector3.Distance(playerTransform.position, transform.position) <= 40f)
                {
                    // The first step within 40 units only plays the laugh and leaves the speed as
                    // it was; later steps use closeSpeed.
                    if (!hasLaughed)
                    {
                        dgAudio.PlayOneShot(dgLaugh);
                        hasLaughed = true;
                    }

                    else
                    {
                        agent.speed = closeSpeed;
                    }
                }

                agent.isStopped = false;
                agent.SetDestination(playerTransform.position);
            }
        }
    }

    public void OnTriggerEnter(Collider other)
    {
        if (dgCooldown <= 0f)
        {
            if (other.tag == "Player")
            {
                if (!gotchaPlayer)
                {
                    // Any non-zero slot means something can be taken; the else branch is the case
                    // where all five are empty.
                    if (gc.item[0] > 0 | gc.item[1] > 0 | gc.item[2] > 0 | gc.item[3] > 0 | gc.item[4] > 0)
                    {
                        StartCoroutine(GotYouPlayer());
                    }

                    else if (gc.item[0] == 0 && gc.item[1] == 0 && gc.item[2] == 0 && gc.item[3] == 0 && gc.item[4] == 0)
                    {
                        StartCoroutine(PlayerNoItems());
                    }
                }
            }
        }
    }

    /// <summary>
    /// Unlocks a Game Jolt trophy and plays the found clip, waiting for its length plus one second.
    /// It then steps through dgDisappearSprites 1 to 6 at 0.16 seconds each, about another second,
    /// so the array needs at least seven sprites.
    /// </summary>
    public IEnumerator FoundByPlayer()
    {
        wasFound = true;
        gc.UnlockGamejoltTrophy(167085, true, false);
        agent.enabled = false;
        dgCollider.enabled = false;
        dgAudio.PlayOneShot(dgFoundMe);
        dgPlant.SetActive(false);
        dgNormal.SetActive(false);
        dgFound.SetActive(true);
        dgFoundSprite.sprite = dgDisappearSprites[0];

        yield return new WaitForSeconds(dgFoundMe.length + 1f);
        dgFoundSprite.sprite = dgDisappearSprites[1];
        yield return new WaitForSeconds(0.16f);
        dgFoundSprite.sprite = dgDisappearSprites[2];
        yield return new WaitForSeconds(0.16f);
        dgFoundSprite.sprite = dgDisappearSprites[3];
        yield return new WaitForSeconds(0.16f);
        dgFoundSprite.sprite = dgDisappearSprites[4];
        yield return new WaitForSeconds(0.16f);
        dgFoundSprite.sprite = dgDisappearSprites[5];
        yield return new WaitForSeconds(0.16f);
        dgFoundSprite.sprite = dgDisappearSprites[6];
        yield return new WaitForSeconds(0.16f);

        wasFound = false;
        gotchaPlayer = false;
        hasLaughed = false;
        dgCollider.enabled = true;
        timeLookedAt = 0f;
        FindALocation();
        StopCoroutine(FoundByPlayer());
    }

    public IEnumerator GotYouPlayer()
    {
        gotchaPlayer = true;
        agent.enabled = false;
        TakeAnItem();
        dgCollider.enabled = false;
        dgPlant.SetActive(false);
        dgNormal.SetActive(true);
        dgFound.SetActive(false);

        // The wait uses the take-item clip's length even when TakeAnItem took nothing.
        yield return new WaitForSeconds(dgTakeItem.length + 1f);

        wasFound = false;
        gotchaPlayer = false;
        hasLaughed = false;
        dgCollider.enabled = true;
        timeLookedAt = 0f;
        FindALocation();
        StopCoroutine(GotYouPlayer());
    }

    /// <summary>
    /// Same sequence as FoundByPlayer, but with the no-items clip and no trophy.
    /// </summary>
    public IEnumerator PlayerNoItems()
    {
        wasFound = true;
        agent.enabled = false;
        dgCollider.enabled = false;
        dgAudio.PlayOneShot(dgNoItems);
        dgPlant.SetActive(false);
        dgNormal.SetActive(false);
        dgFound.SetActive(true);
        dgFoundSprite.sprite = dgDisappearSprites[0];

        yield return new WaitForSeconds(dgNoItems.length + 1f);
        dgFoundSprite.sprite = dgDisappearSprites[1];
        yield return new WaitForSeconds(0.16f);
        dgFoundSprite.sprite = dgDisappearSprites[2];
        yield return new WaitForSeconds(0.16f);
        dgFoundSprite.sprite = dgDisappearSprites[3];
        yield return new WaitForSeconds(0.16f);
        dgFoundSprite.sprite = dgDisappearSprites[4];
        yield return new WaitForSeconds(0.16f);
        dgFoundSprite.sprite = dgDisappearSprites[5];
        yield return new WaitForSeconds(0.16f);
        dgFoundSprite.sprite = dgDisappearSprites[6];
        yield return new WaitForSeconds(0.16f);

        wasFound = false;
        gotchaPlayer = false;
        hasLaughed = false;
        dgCollider.enabled = true;
        timeLookedAt = 0f;
        FindALocation();
        StopCoroutine(FoundByPlayer());
    }

    public void TakeAnItem()
    {
        // Rounding a float from 0 to 4 gives a slot index from 0 to 4.
        var slot = Mathf.RoundToInt(Random.Range(0f, 4f));

        // Keeps rolling until it lands on a filled slot. It ends because OnTriggerEnter calls this
        // only after finding at least one non-zero slot.
        while (gc.item[slot] == 0)
        {
            slot = Mathf.RoundToInt(Random.Range(0f, 4f));
        }

        // When playingAsHacker is set, nothing is taken, played or unlocked, though GotYouPlayer
        // still runs its full reset.
        if (!gc.playerDataMan.playerData.playingAsHacker)
        {
            if (gc.item[slot] == 13) // Apple
            {
                // Taking item 13 also clears playerHasApple on gc.baldi.
                gc.baldi.playerHasApple = false;
            }
            gc.LoseItem(slot);
            dgAudio.PlayOneShot(dgTakeItem);
            gc.UnlockGamejoltTrophy(167086, true, false);
        }
    }
}
