/*
 * Runs a chaser that advances on the player in bursts: Update counts down timeToMove, Move re-aims
 * the NavMeshAgent and opens a ten-step window in which FixedUpdate lets the agent move. Start
 * slows the player, shows the sprite or the model, and turns on the darkness objects. Touching the
 * player ends the game through the GameOver coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

public class DarkBaldi : MonoBehaviour
{
    public float baseTime;
    public float speed;
    public float timeToMove;
    public float dbAnger;
    float moveFrames;
    public float dbWait;
    public GameObject[] darkness;
    public Player playerScript;
    public AudioClip[] dbAudioClips;
    public Ending ending;
    public PlayerCamera playerCam;

    public Transform player;
    public AudioSource dbAudio;
    public NavMeshAgent agent;
    public GameObject dbModel;
    public GameObject dbSprite;

    public void Start()
    {
        if (ending.ending2dMode)
        {
            dbModel.SetActive(false);
            dbSprite.SetActive(true);
        }

        else
        {
            dbSprite.SetActive(false);
            dbModel.SetActive(true);
        }

        playerScript.walkSpeed = playerScript.walkSpeed / 2;
        playerScript.runSpeed = playerScript.runSpeed / 2;
        darkness[0].SetActive(true);
        darkness[1].SetActive(true);

        timeToMove = baseTime;
        TargetPlayer();
    }

    public void Update()
    {
        if (timeToMove > 0f)
        {
            // Counts down in scaled seconds, so it stalls while Time.timeScale is 0.
            timeToMove -= 1f * Time.deltaTime;
        }
        else
        {
            Move();
        }

        darkness[0].transform.position -= new Vector3(0f, 0f, 2.25f) * Time.deltaTime;
    }

    private void FixedUpdate()
    {
        // moveFrames counts physics steps, not seconds. Move sets it to 10, so at Unity's default
        // 0.02 s fixed step the agent moves for about 0.2 s, then is held at speed 0 until the
        // next Move.
        if (moveFrames > 0f)
        {
            moveFrames -= 1;
            agent.speed = speed;
        }
        else
        {
            agent.speed = 0f;
        }
    }

    public void TargetPlayer()
    {
        agent.SetDestination(player.position);
    }

    void Move()
    {
        TargetPlayer();
        moveFrames = 10;
        timeToMove = dbWait;
        dbAudio.pitch = 0.4f;
        dbAudio.PlayOneShot(dbAudioClips[0]);
    }

    public void GetAngry(float value)
    {
        dbAnger += value;

        if (dbAnger < 0.5f)
        {
            dbAnger = 0.5f;
        }

        // Anger never drops below 0.5. Any call, even with a negative value, sets the pause
        // between bursts to 2.75 s.
        dbWait = 2.75f;
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            playerCam.gameOverCam.SetActive(true);
            playerCam.playerCam.SetActive(false);
            playerScript.gameOver = true;
            StartCoroutine(GameOver());
        }
    }

    public IEnumerator GameOver()
    {
        ending.endingAudio.Stop();
        dbAudio.pitch = 0.8f;
        // Pausing scaled time stops Update's countdown, but the realtime wait below still elapses.
        // The scale is restored before loading so the next scene does not start frozen.
        Time.timeScale = 0f;
        dbAudio.PlayOneShot(dbAudioClips[1]);
        yield return new WaitForSecondsRealtime(2.5f);
        Time.timeScale = 1f;
        SceneManager.LoadScene("Game Over");
    }
}
