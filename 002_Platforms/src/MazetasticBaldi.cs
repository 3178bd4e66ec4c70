    /*
     * Drives the maze chaser. It moves in bursts: each time a countdown expires it plays a ruler
     * slap, lets its NavMeshAgent walk for ten physics steps, then stands still until the next
     * slap. Every physics step it casts a ray toward the player, and while the player is in view
     * it steers at them. Otherwise it heads for random wander points gathered from the scene.
     * Touching the player costs a life through the shared MazetasticManager.
     */
    using System.Collections.Generic;
    using System.Collections;
    using UnityEngine;
    using UnityEngine.AI;

    public class MazetasticBaldi : MonoBehaviour
    {
        /// <summary>
        /// Seconds before the first slap-and-move step; later steps wait baldiWait instead.
        /// </summary>
        public float baseTime;
        public float speed;
        public float timeToMove;
        /// <summary>
        /// Physics steps left in the current burst; the agent has speed only while this is
        /// positive.
        /// </summary>
        float moveFrames;
        public float baldiWait;

        public AudioSource baldiAudio;
        public AudioClip rulerSlap;

        /// <summary>
        /// Seconds until Move may pick a new destination; Wander and TargetPlayer set it to 1, and
        /// Update runs it down to just below zero.
        /// </summary>
        public float cooldown;

        /// <summary>
        /// Position recorded at the previous Move, used to tell whether the agent stood still
        /// between steps.
        /// </summary>
        Vector3 previous;

        public SpriteRenderer baldiRenderer;
        public Sprite[] baldiSprites;

        public NavMeshAgent agent;

        /// <summary>
        /// Grows while the player is visible and decays otherwise; a positive value makes Move
        /// chase instead of wander.
        /// </summary>
        public float timeSeenPlayer;
        public List<Transform> wanderPoints;
        
        public MazetasticManager mazeMan;

        public void Start()
        {
            timeSeenPlayer = 0f;
            timeToMove = baseTime;
            // The delays chain so points are gathered at about 0.02s, before Wander indexes the
            // list at about 0.035s.
            Invoke("CheckIfBaldiActive", 0.01f);
        }

        public void CheckIfBaldiActive()
        {
            if (mazeMan.mazeGen.baldiIsActive)
            {
                Invoke("GetWanderPoints", 0.01f);
                Invoke("Wander", 0.025f);
            }
        }

        public void GetWanderPoints()
        {
            // GetComponentsInChildren also returns the Environment root, and each call appends to
            // the list without clearing it.
            Transform[] children = GameObject.Find("Environment").GetComponentsInChildren<Transform>();
            
            foreach (Transform child in children)
            {
                if (child.name.StartsWith("WanderPoint"))
                {
                    wanderPoints.Add(child);
                }
            }
        }

        public void Update()
        {
            // Baldi Movement
            if (timeToMove > 0)
            {
                timeToMove -= 1f * Time.deltaTime;
            }
            else
            {
                Move();
            }

            if (cooldown > 0f)
            {
                cooldown -= 1f * Time.deltaTime;
            }
        }

        public void FixedUpdate()
        {
            if (moveFrames > 0f)
            {
                // Counts physics steps, not seconds, so a burst lasts ten fixed updates.
                moveFrames -= 1;
                agent.speed = speed;
            }
            else if (moveFrames <= 0f)
            {
                agent.speed = 0f;
            }

            // Look for player
            Vector3 sightTarget = mazeMan.playerTransform.position - gameObject.transform.position;

            // The ray starts 3 units above the agent and must hit the Player-tagged object first;
            // within 5 units the player is treated as not seen.
            if (Physics.Raycast(gameObject.transform.position + new Vector3(0f, 3f, 0f), sightTarget, out RaycastHit hit, float.PositiveInfinity, 3, QueryTriggerInteraction.Ignore) && hit.transform.tag == "Player" && Vector3.Distance(gameObject.transform.position, mazeMan.playerTransform.position) >= 5f)
            {
                // Inside FixedUpdate, Time.deltaTime returns the fixed step, so this accumulates
                // seconds of sight.
                timeSeenPlayer += 1 * Time.deltaTime;
                TargetPlayer();
            }
            else if (timeSeenPlayer > 0f)
            {
                timeSeenPlayer -= 1f * Time.deltaTime;
            }
        }

        void Wander()
        {
            // The upper bound is exclusive, so any valid index can come back; the list needs at
            // least one point.
            int randP = Random.Range(0, wanderPoints.Count);

            agent.SetDestination(wanderPoints[randP].position);

            cooldown = 1f;
        }

        public void TargetPlayer()
        {
            agent.SetDestination(mazeMan.playerTransform.position);

            cooldown = 1f;
        }

        void Move()
        {
            // A new destination is chosen only if the agent did not move since the last step and
            // the cooldown has passed; otherwise the current path is kept.
            if (gameObject.transform.position == previous && cooldown < 0f)
            {
                if (timeSeenPlayer > 0)
                {
                    TargetPlayer();
                }
                else if (timeSeenPlayer <= 0)
                {
                    Wander();
                }
            }

            // With baldiWait 2, each step walks for ten physics steps, then idles for 2 seconds.
            moveFrames = 10f;
            timeToMove = baldiWait;
            previous = gameObject.transform.position;

            baldiAudio.PlayOneShot(rulerSlap);
            StartCoroutine(RulerSlapAnimation());
        }

        IEnumerator RulerSlapAnimation()
        {
            baldiRenderer.sprite = baldiSprites[0];

            // With 4 sprites, frames show as 0,1,2,3,2,1 then 0, each for 0.0625s, about 0.375s in
            // all.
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
            StopCoroutine(RulerSlapAnimation());
        }
        
        public void OnTriggerEnter(Collider other)
        {
            // The caught flag stops one touch from costing several lives, and no life is lost once
            // every notebook is collected.
            if (other.tag == "Player" && mazeMan.caughtByBaldi == false && mazeMan.notebooksLeft > 0)
            {
                mazeMan.caughtByBaldi = true;
                mazeMan.LoseALife();
            }
        }
    }
