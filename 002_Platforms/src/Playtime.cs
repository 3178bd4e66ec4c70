/*
 * Runs Playtime, who wanders the hallways and makes the player skip her jump rope. Meeting the
 * player while not on cooldown starts the game: the player is held still with the jump-rope screen
 * up and must jump jumpsNeeded times (Space, or the gamepad's west button), the count showing on
 * jumpText. Finishing lets the player go and gives a 15 second cooldown. Cutting the rope with the
 * scissors ends the game early instead; she gets sad, counts it in timesSad and waits 30 seconds.
 */
using UnityEngine;
using UnityEngine.AI;
using TMPro;

public class Playtime : MonoBehaviour
{
    public NavMeshAgent agent;
    public AILocSelect wanderer;
    public Transform wanderTarget;
    public Player player;

    public TMP_Text jumpText;
    public AudioSource playtimeAudio;
    public AudioClip[] playtimeAudioClips; //0 = Let's play / 1 = Jump counted / 2 = Game finished / 3 = Sad

    public int jumpsNeeded = 5;
    public int jumps;
    public bool playing;
    public int timesSad;

    public float coolDown;
    float wanderCoolDown;

    public void Start()
    {
        Wander();
    }

    public void Update()
    {
        if (coolDown > 0f)
        {
            coolDown -= Time.deltaTime;
        }
        if (wanderCoolDown > 0f)
        {
            wanderCoolDown -= Time.deltaTime;
        }

        // Jumps do not count while the game is paused or a quiz is open.
        if (playing && Time.timeScale != 0f && JumpPressed())
        {
            jumps++;
            jumpText.text = jumps + "/" + jumpsNeeded;
            playtimeAudio.PlayOneShot(playtimeAudioClips[1]);

            if (jumps >= jumpsNeeded)
            {
                EndJumprope();
            }
        }
    }

    public void FixedUpdate()
    {
        // A new hallway point once she has nearly stopped; the one-second cooldown covers the
        // moment right after SetDestination when the agent has not picked up speed yet.
        if (!playing && agent.velocity.magnitude <= 0.1f && wanderCoolDown <= 0f)
        {
            Wander();
        }
    }

    private bool JumpPressed()
    {
        return Input.GetKeyDown(KeyCode.Space) || player.cInput != null && player.cInput.gamePad.buttonWest.wasPressedThisFrame;
    }

    private void Wander()
    {
        wanderer.GetNewTargetHallway();
        agent.SetDestination(wanderTarget.position);
        wanderCoolDown = 1f;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player" && !playing && coolDown <= 0f && !player.jumpRope && !player.gameOver)
        {
            StartJumprope();
        }
    }

    private void StartJumprope()
    {
        playing = true;
        jumps = 0;
        agent.isStopped = true;
        player.jumpRope = true;
        player.jumpropeScreen.SetActive(true);
        jumpText.text = jumps + "/" + jumpsNeeded;
        playtimeAudio.PlayOneShot(playtimeAudioClips[0]);
    }

    private void EndJumprope()
    {
        player.DeactivateJumprope();
        playing = false;
        agent.isStopped = false;
        coolDown = 15f;
        playtimeAudio.PlayOneShot(playtimeAudioClips[2]);
    }

    /// <summary>
    /// The scissors cut the rope. GameController has already let the player go.
    /// </summary>
    public void MakePlaytimeSad()
    {
        playing = false;
        agent.isStopped = false;
        timesSad++;
        coolDown = 30f;
        playtimeAudio.PlayOneShot(playtimeAudioClips[3]);
    }
}
