/*
 * Makes a student chase the player across the NavMesh at a random speed, and sets the player's
 * gameOver on contact while baldi is active.
 */
using UnityEngine;
using UnityEngine.AI;

public class EvilStudent : MonoBehaviour
{
    public float speed;

    public Transform playerTransform;

    public NavMeshAgent agent;

    public void Start()
    {
        // The float version of Random.Range includes both ends, so speed falls between 5 and 10.
        speed = Random.Range(5f, 10f);
        agent.speed = speed;
    }

    public void Update()
    {
        TargetPlayer();
    }

    public void TargetPlayer()
    {
        agent.SetDestination(playerTransform.position);
    }

    public void OnTriggerEnter(Collider other)
    {
        if(other.tag=="Player")
        {
            GameController gameC = GameObject.Find("GameController").GetComponent<GameController>();

            if(gameC.baldi.isActiveAndEnabled==true)
            {
                gameC.playerScript.gameOver = true;
            }
        }
    }
}
