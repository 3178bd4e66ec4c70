/*
 * Runs Baldi, the teacher who chases the player once the school has turned hostile. He moves in
 * steps: whenever timeToMove runs out he slaps his ruler and the agent drives at full speed for ten
 * physics frames, then stands still until the next slap. Anger (never below 0.5) shortens the wait
 * between slaps, so an angrier Baldi is faster. He goes for the player while he can see them, else
 * for the loudest sound he has heard, else for a random hallway point. Sounds are ignored while
 * anti-hearing lasts, and an apple stops him for appleTime seconds. Touching the player sets
 * gameOver; GameController then runs the game-over camera, sound and scene change.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.AI;

public class Baldi : MonoBehaviour
{
    public float baseTime;
    public float minWait;
    public float speed;
    public float timeToMove;
    public float anger;
    public float baldiWait;
    float moveFrames;

    public bool endless;
    public bool errorOccurred;
    public bool playerHasApple;
    public bool eatingApple;
    public float appleTime = 20f;

    public float antiHearingTime;
    public float heardPriority;
    public bool seesPlayer;

    public Transform player;
    public Player playerScript;
    public GameController gameController;
    public NavMeshAgent agent;
    public AILocSelect wanderer;
    public Transform wanderTarget;

    public AudioSource baldiAudio;
    public AudioClip[] baldiAudioClips; //0 = Ruler slap / 1 = Eating the apple
    public GameObject baldiModel;
    public GameObject baldiSprite;
    public GameObject appleObject;
    public SpriteRenderer baldiRenderer;
    public Sprite[] baldiSprites;

    public void Start()
    {
        // The "Baldi In 2D?" setting shows the sprite instead of the model.
        if (gameController.in2dMode)
        {
            baldiModel.SetActive(false);
            baldiSprite.SetActive(true);
        }
        else
        {
            baldiSprite.SetActive(false);
            baldiModel.SetActive(true);
        }
        appleObject.SetActive(false);

        // GameController switches Baldi on and calls GetAngry before Start runs, so the anger he
        // already has is kept; this only applies the floor and sets the wait from it.
        GetAngry(0f);
        timeToMove = baldiWait;
        Wander();
    }

    public void Update()
    {
        if (antiHearingTime > 0f)
        {
            antiHearingTime -= Time.deltaTime;
        }

        // While he eats the apple he takes no steps.
        if (eatingApple)
        {
            return;
        }

        if (timeToMove > 0f)
        {
            timeToMove -= Time.deltaTime;
        }
        else
        {
            Move();
        }
    }

    public void FixedUpdate()
    {
        // The agent drives only during the frames of a step.
        if (moveFrames > 0f)
        {
            moveFrames -= 1;
            agent.speed = speed;
        }
        else
        {
            agent.speed = 0f;
        }

        if (!eatingApple)
        {
            LookForPlayer();
        }
    }

    /// <summary>
    /// A clear line to the player (trigger colliders ignored) makes the player his target. When
    /// the line is lost he keeps going to the last place he saw them.
    /// </summary>
    void LookForPlayer()
    {
        Vector3 sightTarget = player.position - transform.position;

        seesPlayer = Physics.Raycast(transform.position, sightTarget, out RaycastHit hit, float.PositiveInfinity, 3, QueryTriggerInteraction.Ignore) && hit.transform.tag == "Player";

        if (seesPlayer)
        {
            // The player counts for more than any sound, so a sound heard earlier is dropped.
            heardPriority = 0f;
            TargetPlayer();
        }
    }

    void Move()
    {
        // Once he has reached the place he was going to, a heard sound is used up and he picks a
        // new hallway point.
        if (!seesPlayer && agent.remainingDistance <= 1f)
        {
            heardPriority = 0f;
            Wander();
        }

        moveFrames = 10f;
        timeToMove = baldiWait;
        baldiAudio.PlayOneShot(baldiAudioClips[0]);
        StartCoroutine(RulerSlapAnimation());
    }

    void Wander()
    {
        wanderer.GetNewTargetHallway();
        agent.SetDestination(wanderTarget.position);
    }

    public void TargetPlayer()
    {
        agent.SetDestination(player.position);
    }

    /// <summary>
    /// Positive values raise anger and negative ones lower it, but never below 0.5. The wait
    /// between slaps is baseTime at anger 0.5 and shrinks in proportion as anger grows (half at
    /// anger 1, a quarter at anger 2), but never below minWait.
    /// </summary>
    public void GetAngry(float value)
    {
        anger += value;

        if (anger < 0.5f)
        {
            anger = 0.5f;
        }

        baldiWait = Mathf.Max(minWait, baseTime * 0.5f / anger);
    }

    /// <summary>
    /// A sound at soundPosition. It becomes his destination only when he can hear and it is
    /// louder than the sound he is already going to (a door is 1, the alarm clock 8).
    /// </summary>
    public void Hear(Vector3 soundPosition, float priority)
    {
        if (antiHearingTime > 0f || priority <= heardPriority)
        {
            return;
        }

        heardPriority = priority;
        agent.SetDestination(soundPosition);
    }

    /// <summary>
    /// Deaf for the given seconds. A shorter call does not cut a longer deafness short.
    /// </summary>
    public void ActivateAntiHearing(float seconds)
    {
        if (seconds > antiHearingTime)
        {
            antiHearingTime = seconds;
        }
    }

    /// <summary>
    /// Started by GameController on Baldi himself. He stands still holding the apple for appleTime
    /// seconds, then goes on from where he stopped. An apple given while he is still eating does
    /// nothing more.
    /// </summary>
    public IEnumerator EatApple()
    {
        if (eatingApple)
        {
            yield break;
        }

        eatingApple = true;
        playerHasApple = false;
        moveFrames = 0f;
        agent.isStopped = true;
        appleObject.SetActive(true);
        baldiAudio.PlayOneShot(baldiAudioClips[1]);

        yield return new WaitForSeconds(appleTime);

        appleObject.SetActive(false);
        agent.isStopped = false;
        timeToMove = baldiWait;
        eatingApple = false;
    }

    /// <summary>
    /// Steps the sprite through the slap frames and back within a quarter of a second.
    /// </summary>
    IEnumerator RulerSlapAnimation()
    {
        for (int i = 0; i < baldiSprites.Length - 1; i++)
        {
            baldiRenderer.sprite = baldiSprites[i];
            yield return new WaitForSeconds(0.25f / baldiSprites.Length);
        }

        for (int i = baldiSprites.Length - 1; i > 0; i--)
        {
            baldiRenderer.sprite = baldiSprites[i];
            yield return new WaitForSeconds(0.25f / baldiSprites.Length);
        }

        baldiRenderer.sprite = baldiSprites[0];
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            playerScript.gameOver = true;
        }
    }
}
