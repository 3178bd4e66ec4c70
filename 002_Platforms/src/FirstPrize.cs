/*
 * Runs 1st Prize, the robot that hugs the player. It wanders the hallways until it sees the player,
 * then turns toward them and drives at them. While it touches the player it shoves them along its
 * own forward direction at pushSpeed, unless the player wears the boots. Cut wires (GoCrazy) make
 * it stop and spin in place for 15 seconds, and it cannot push while it spins. The "Updated First
 * Prize?" setting picks which of its two sprites it shows.
 */
using UnityEngine;
using UnityEngine.AI;

public class FirstPrize : MonoBehaviour
{
    public NavMeshAgent agent;
    public AILocSelect wanderer;
    public Transform wanderTarget;
    public Transform player;
    public GameController gameController;

    public float pushSpeed;
    public float spinSpeed;
    public float crazyTime;
    public bool seesPlayer;
    float wanderCoolDown;

    public AudioSource fpAudio;
    public AudioClip[] fpAudioClips; //0 = Sees the player / 1 = Wires cut
    public SpriteRenderer fpRenderer;
    public Sprite[] fpSprites; //0 = Original / 1 = Updated

    public void Start()
    {
        if (gameController.playerDataMan.playerData.updatedFpSprites)
        {
            fpRenderer.sprite = fpSprites[1];
        }
        else
        {
            fpRenderer.sprite = fpSprites[0];
        }

        Wander();
    }

    public void Update()
    {
        if (wanderCoolDown > 0f)
        {
            wanderCoolDown -= Time.deltaTime;
        }

        if (crazyTime > 0f)
        {
            crazyTime -= Time.deltaTime;
            transform.Rotate(0f, spinSpeed * Time.deltaTime, 0f);

            // Calm again: it drives off to a new hallway point.
            if (crazyTime <= 0f)
            {
                agent.isStopped = false;
                Wander();
            }
        }
    }

    public void FixedUpdate()
    {
        if (crazyTime > 0f)
        {
            return;
        }

        // Looking from above its body, so a player it is touching is still seen.
        Vector3 eye = transform.position + new Vector3(0f, 3f, 0f);
        Vector3 sightTarget = player.position - eye;
        bool sawPlayer = seesPlayer;

        seesPlayer = Physics.Raycast(eye, sightTarget, out RaycastHit hit, float.PositiveInfinity, 3, QueryTriggerInteraction.Ignore) && hit.transform.tag == "Player";

        if (seesPlayer)
        {
            // The agent turns it toward the player as it drives.
            agent.SetDestination(player.position);
            if (!sawPlayer)
            {
                fpAudio.PlayOneShot(fpAudioClips[0]);
            }
        }
        else if (agent.velocity.magnitude <= 0.1f && wanderCoolDown <= 0f)
        {
            Wander();
        }
    }

    private void Wander()
    {
        wanderer.GetNewTargetHallway();
        agent.SetDestination(wanderTarget.position);
        wanderCoolDown = 1f;
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.tag == "Player")
        {
            // Flat push, so the player is never lifted or pressed into the floor. It is added to the
            // player's own movement, so walls stop it and a player who cannot move is not pushed.
            Vector3 push = transform.forward;
            push.y = 0f;
            other.GetComponent<Player>().pushVelocity = crazyTime <= 0f && !gameController.wearingBoots ? push.normalized * pushSpeed : Vector3.zero;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            other.GetComponent<Player>().pushVelocity = Vector3.zero;
        }
    }

    /// <summary>
    /// The scissors cut its wires: it stops, forgets the player and spins for 15 seconds.
    /// </summary>
    public void GoCrazy()
    {
        crazyTime = 15f;
        seesPlayer = false;
        agent.isStopped = true;
        fpAudio.PlayOneShot(fpAudioClips[1]);
    }
}
