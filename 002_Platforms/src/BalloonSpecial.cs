/*
 * Makes a NavMesh agent chase the player, re-targeting every frame. Its speed depends on distance:
 * it stops within 7 units, moves at 8 between 7 and 50 units, and moves at 40 from 50 units out,
 * so a far-off balloon catches up fast.
 */
using UnityEngine;
using UnityEngine.AI;

public class BalloonSpecial : MonoBehaviour
{
    public NavMeshAgent agent;
    public Transform playerTransform;

    public void Update()
    {
        TargetPlayer();
        if (Vector3.Distance(transform.position, playerTransform.position) <= 7f)
        {
            agent.speed = 0.0f;
        }
        else if (Vector3.Distance(transform.position, playerTransform.position) > 7f && Vector3.Distance(transform.position, playerTransform.position) < 50f)
        {
            agent.speed = 8f;
        }
        else
        {
            if (Vector3.Distance(transform.position, playerTransform.position) < 50f)
                return;
            agent.speed = 40f;
        }
    }

    public void TargetPlayer() => agent.SetDestination(playerTransform.position);
}
