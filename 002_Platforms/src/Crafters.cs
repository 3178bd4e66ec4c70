using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class Crafters : MonoBehaviour
{
    public bool angry; // When angry, Crafters will hinder your progress if there are 7 notebooks in the level
    public bool attacking; // When angry and touches player, wave stick around, and destroy?
    public bool fleePlayer; // Can flee player
    public float anger; // When looking, anger increases
    public Transform playerTransform; // Get player transform
    public Transform baldiTransform;
    public NavMeshAgent baldiNma;
    public SpriteRenderer aacSpriteRender; // Get ACC's render
    public Sprite[] aacSprites; // Frames for Arts And Crafters Classroom
    public AudioSource aacAudio; // Get audio source
    public AudioClip[] aacAudioClips; // Sounds for Arts And Crafters Classroom
    public GameController gameController; // Get game Controller
    public Transform wanderTarget;
    public AILocSelect wanderer; // Get wandering component
    public NavMeshAgent agent; // Get nma

    public bool isClassicMap; // Used by the bsoda bossfight

    ///////////////////
    /// Core coding ///
    ///////////////////

    // Start is called before the first frame update //////////
    public void Start()
    {
        // Let's not scare baby! He might be tryna relax
        aacSpriteRender.sprite = aacSprites[2];

    }

    // Update is called once per frame //////////
    public void Update()
    {
        // Only do regular behaviors if not attacking yet!
        if (!attacking)
		{
            // Anger reached 1, let's get mad
            if (anger >= 1 && !angry)
			{
                angry = true;
                aacAudio.PlayOneShot(aacAudioClips[0]);
                aacSpriteRender.sprite = aacSprites[1];
            }

            // Don't get angry yet
            if (!angry)
			{
                // Player went away, let's stop seeing them
                if ((transform.position - playerTransform.position).magnitude >= 20f)
				{
                    fleePlayer = false;
                    aacSpriteRender.sprite = aacSprites[0];
				}

                // Player is near, let's see them
                else
				{
                    aacSpriteRender.sprite = aacSprites[2];

                    if (!fleePlayer)
					{
                        fleePlayer = true;
                        FleePlayer();
                    }
                }
            }

            // Get angry, let's target player
            else
			{
                // CHARGE!
                agent.speed += 30f * Time.deltaTime;

                // Target the player!
                TargetPlayer();

                // Play angry sound otherwise
                if (!aacAudio.isPlaying)
				{
                    aacAudio.PlayOneShot(aacAudioClips[1]);
                }
            }
        }
        // Attacking, start wavin'
        else
		{
            if (!aacAudio.isPlaying)
			{
                aacAudio.PlayOneShot(aacAudioClips[1]);
            }
            
        }
    }
    
    // FixedUpdate is called once per physics update ////////////
    private void FixedUpdate()
    {
        // Start raycasting ONLY if there are 7 notebooks in level
        if(gameController.currentNotebooks >= 7)
		{
            // Raycast stuff
            Vector3 dir = playerTransform.position - transform.position;

            // Start raycasting to player
            if (Physics.Raycast(transform.position + Vector3.up * 2f, dir, out RaycastHit hit, Mathf.Infinity, 3, QueryTriggerInteraction.Ignore) && hit.transform.tag == "Player" && aacSpriteRender.isVisible && aacSpriteRender.sprite != aacSprites[2] && !attacking)
            {
                // Increase anger over time
                anger += Time.deltaTime;
            }

            // Player looked away, gradually de-increase anger
            else if (anger > 0)
            {
                anger -= Time.deltaTime;
            }

        }
        
    }
    
    ///////////////////////
    /// Additional code ///
    ///////////////////////

    // Flee player function (Flee's player until angry) //////
    public void FleePlayer()
    {
        // Don't flee player when angry!
        if (!angry)
        {
            // Target new classroom wander target
            wanderer.GetNewTargetHallway();

            // Set NMA destination to arts and crafts wander target
            agent.SetDestination(wanderTarget.position);
        }
    }

    // Target player function (Target's player when angry) //////
    public void TargetPlayer()
    {
        // Set NMA destination to player
        agent.SetDestination(playerTransform.position);
    }
    
    // Hit player with stick function (Attacks player when they get near while angry) //////
    private void OnTriggerEnter(Collider other)
    {
        // Attack player only when angry
        if (other.tag == "Player" && angry)
		{
            // We are attacking, stop fleeing player
            attacking = true;

            // Start attacking routine
            StartCoroutine(Attack());
        }
    }

    // Attack Coroutine //////////////////
    public IEnumerator Attack()
	{
        // Disable collider while attacking
        GetComponent<CapsuleCollider>().enabled = false;

        // Get sprite transform
        Transform spriteTransform = aacSpriteRender.gameObject.GetComponent<Transform>();

        // Stop ACC NMA
        agent.speed = 0f;

        // Spin immensly fast
        float speed = 10f;

        // Get spinning
        float acceleration = 100f;

        // Set up the angles
        float spinDistance = 10f;
        Vector3 currentAngle = playerTransform.forward;

        // Initialize timer
        float time = 0;

        // Move in front of the player
        transform.position = new Vector3(playerTransform.position.x, transform.position.y, playerTransform.position.z) + playerTransform.forward * 8f;
		
		while (time < 20f)
		{
            // Spin
            currentAngle = Quaternion.AngleAxis(speed * Time.deltaTime, Vector3.up) * currentAngle;

            // Spin model
            transform.position = new Vector3(playerTransform.position.x, transform.position.y, playerTransform.position.z) + currentAngle * spinDistance;

            // Make spin faster before disappearing
            speed += acceleration * Time.deltaTime;

            // Keep timing up!
            time += Time.deltaTime;

            // Stretch sprite while spinning
            spriteTransform.localScale = new Vector3(spriteTransform.localScale.x + 0.03f * Time.deltaTime, spriteTransform.localScale.y, spriteTransform.localScale.z);

            yield return null;
		}

        // Warp player and Baldi away
        WarpPlayerAndBaldi();

        // Kill ACC
        Destroy(gameObject);
	}

    // Warp
    public void WarpPlayerAndBaldi()
	{
        // Custom Map
        if (!isClassicMap)
        {
            // Get player's coordinates, but warp to random place
            playerTransform.position = new Vector3(-95f, playerTransform.position.y, 65f);

            // Only shall you warp if he is here!
            if(baldiNma.isActiveAndEnabled)
			{
                baldiNma.Warp(new Vector3(-95f, baldiTransform.position.y, 85f));
            }
        }
        else
        {
            // Get player's coordinates, but warp to random place
            playerTransform.position = new Vector3(-5f, playerTransform.position.y, 25f);

            // Only shall you warp if he is here!
            if (baldiNma.isActiveAndEnabled)
            {
                baldiNma.Warp(new Vector3(-5f, baldiTransform.position.y, 55f));
            }
        }
    }

}
