/*
 * Drives the null chaser on a NavMesh in short bursts. Every nullWait seconds, Move grants ten
 * fixed-update frames of movement at speed; otherwise speed is zero. A raycast toward the player
 * on each physics step builds up timeSeenPlayer and retargets the player; otherwise the chaser
 * wanders between points named WanderPoint under Environment. Outside the null maze the agent is
 * disabled, and first contact there unlocks the null maze; inside it, a touch ends the game while
 * notebooks remain.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class MazetasticNull : MonoBehaviour
{
    public NavMeshAgent agent;

    private Vector3 previous;
    public float nullWait;
    public float speed;
    public float moveTime;
    float moveFrames;

    public float cooldown;
    public float timeSeenPlayer;
    public List<Transform> wanderPoints;

    public MazetasticManager mazeMan;

    public AudioSource nullAudio;
    public AudioClip[] nullGlitches;

    // Start is called before the first frame update
    public void Start()
    {
        timeSeenPlayer = 0f;
        moveTime = nullWait;
        Invoke("CheckIfInNullMaze", 0.01f);
    }

    /// <summary>
    /// Wander is scheduled just after GetWanderPoints so the list is filled before a point is
    /// picked.
    /// </summary>
    public void CheckIfInNullMaze()
    {
        if (mazeMan.mazeGen.inNullMaze)
        {
            Invoke("GetWanderPoints", 0.01f);
            Invoke("Wander", 0.025f);
        }
        else
        {
            agent.enabled = false;
        }
    }

    public void GetWanderPoints()
    {
        Transform[] transArray = GameObject.Find("Environment").GetComponentsInChildren<Transform>();
        foreach (Transform trans in transArray)
        {
            if (trans.name.StartsWith("WanderPoint"))
            {
                wanderPoints.Add(trans);
            }
        }
    }

    // Update is called once per frame
    public void Update()
    {
        if (moveTime > 0)
        {
            moveTime -= 1 * Time.deltaTime;
        }
        else
        {
            Move();
        }

        if (cooldown > 0)
        {
            cooldown -= 1 * Time.deltaTime;
        }
    }

    public void FixedUpdate()
    {
        if (moveFrames > 0)
        {
            moveFrames -= 1;
            if (agent.isActiveAndEnabled && mazeMan.levelAudio.clip != mazeMan.nullDestroyClip)
            {
                agent.speed = speed;
            }
        }
        else
        {
            //Remove forces
            if (agent.isActiveAndEnabled)
            {
                agent.speed = 0f;
            }
        }

        Vector3 raycastDir = mazeMan.playerTransform.position - transform.position;

        // A sighting only counts from 5 units away or more. The ray starts 3 units above the
        // chaser.
        if (Physics.Raycast(transform.position + new Vector3(0f, 3f, 0f), raycastDir, out RaycastHit hit, Mathf.Infinity, 3, QueryTriggerInteraction.Ignore) && hit.transform.tag == "Player" && Vector3.Distance(transform.position, mazeMan.playerTransform.position) >= 5f && agent.isActiveAndEnabled)
        {
            timeSeenPlayer += 1 * Time.deltaTime;
            TargetPlayer();
        }
        else if (timeSeenPlayer > 0 && agent.isActiveAndEnabled)
        {
            timeSeenPlayer -= 1 * Time.deltaTime;
        }
    }

    private void Wander()
    {
        nullWait = 3f;
        int randomwander = Random.Range(0, wanderPoints.Count);
        agent.SetDestination(wanderPoints[randomwander].position);
        cooldown = 1f;
    }

    public void TargetPlayer()
    {
        nullWait = 1.5f;
        agent.SetDestination(mazeMan.playerTransform.position);
        cooldown = 1f;
    }

    private void Move()
    {
        // A new destination is chosen only when the chaser hasn't moved since the last Move and
        // the 1 s cooldown set by each new destination has passed.
        if (transform.position == previous && cooldown < 0f)
        {
            // Recent sightings make it chase the player; once timeSeenPlayer drains to zero, it
            // wanders.
            if (timeSeenPlayer > 0 && agent.isActiveAndEnabled)
            {
                TargetPlayer();
            }
            else if (timeSeenPlayer <= 0 && agent.isActiveAndEnabled)
            {
                Wander();
            }
        }

        moveFrames = 10;

        moveTime = nullWait;

        previous = transform.position;

        // Each Move has a 1-in-2 chance of a glitch sound when none is already playing.
        if (Random.Range(0, 2) == 1 && !nullAudio.isPlaying && mazeMan.levelAudio.clip != mazeMan.nullDestroyClip)
        {
            nullAudio.PlayOneShot(nullGlitches[Random.Range(0, nullGlitches.Length)]);
        }
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player" && !mazeMan.caughtByNull)
        {
            // In a normal maze, first contact awards the trophy and reloads into the null maze. In
            // the null maze, a catch only counts while notebooks remain.
            if (!mazeMan.nullMazeActive)
            {
                if (!mazeMan.nullMazeUnlocked)
                {
                    mazeMan.UnlockGamejoltTrophy(183588);
                    mazeMan.UnlockNullMaze();
                }
            }
            else if (mazeMan.notebooksLeft > 0)
            {
                mazeMan.player.gameOver = true;
                mazeMan.caughtByNull = true;
            }
        }
    }
}
