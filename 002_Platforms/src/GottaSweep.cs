/*
 * Moves an agent through a cycle: it waits 80 to 140 seconds at its starting point, then visits 4
 * to 7 hallway targets in a row and walks back home. Update counts down the timers and starts each
 * sweep, and FixedUpdate sends the next target whenever the agent has nearly stopped. The active
 * flag and the wanders count tie the two together.
 */
using UnityEngine;
using UnityEngine.AI;

public class GottaSweep : MonoBehaviour
{
    public Transform wanderTarget;
    public AILocSelect wanderer;

    public float coolDown;

    public float waitTime;

    public int wanders;
    public int wanderAmount;

    public bool active;


    private Vector3 origin;
    public AudioClip[] gsAudioClips;
    public AudioSource gsAudio;

    public NavMeshAgent agent;
    // Start is called before the first frame update
    void Start()
    {
        // Store origin
        origin = transform.position;

        // Set wait time to a random number
        waitTime = Random.Range(80f, 140f);

        // The integer Random.Range excludes its upper bound, so this gives 4 to 7; Update replaces
        // the value whenever a new sweep begins.
        wanderAmount = Random.Range(4, 8);
    }

    // Update is called once per frame
    void Update()
    {
        // countdown till next wander
        if (coolDown > 0)
        {
            coolDown -= 1f * Time.deltaTime;
        }

        // Wander wait time
        if (waitTime > 0)
        {
            waitTime -= Time.deltaTime;
        }
        else
        {
            // Not active means not sweeping hallways
            if (!active)
            {
                // Start wandering
                active = true;

                // Generate new wander amount
                wanderAmount = Random.Range(4, 8);

                // Reset wandering amount
                wanders = 0;

                // Wander
                Wander();

                gsAudio.PlayOneShot(gsAudioClips[0]);
            }
        }


    }

    /// <summary>
    /// Example: with wanderAmount 5, Update makes the first Wander call (wanders 1), and this
    /// method adds four more as the agent stops at each target. At 5, once the agent stops at that
    /// last target, it calls GoHome, which resets wanders to 0, so GoHome runs once per sweep.
    /// </summary>
    private void FixedUpdate()
    {
        // If properties meet, start wandering
        if (agent.velocity.magnitude <= 0.1 && coolDown <= 0 && wanders < wanderAmount && active == true)
        {
            Wander();
        }
        else
        {
            // Go home when wanders is equal to or higher than wanderAmount
            if (wanders >= wanderAmount && agent.velocity.magnitude <= 0.1 && coolDown <= 0)
            {
                GoHome();
            }
        }

    }

    /// <summary>
    /// The agent heads for wanderTarget's position as it stands after wanderer.GetNewTargetHallway
    /// runs. The one-second cooldown keeps FixedUpdate from sending another target while the agent
    /// still shows near-zero speed just after SetDestination.
    /// </summary>
    private void Wander()
    {
        // Select new locations
        wanderer.GetNewTargetHallway();

        // Set destination
        agent.SetDestination(wanderTarget.position);

        // Set cool down
        coolDown = 1;

        // Add wanders
        wanders++;
    }

    private void GoHome()
    {
        // Set destination
        agent.SetDestination(origin);

        // Set wait time
        waitTime = Random.Range(80f, 140f);

        // Reset wandering amount
        wanders = 0;

        // Not active means not sweeping hallways
        active = false;
    }

    private void OnTriggerEnter(Collider other)
    {
    
            if (other.tag == "NPC" || other.tag == "Player")
            {
                gsAudio.PlayOneShot(gsAudioClips[1]);
            }
        
    }
}
