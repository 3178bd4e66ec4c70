/*
 * Moves a farm-maze character between randomly chosen WanderPoint transforms. On the first contact
 * with the player, if tagged Joe, it takes timeDecrease seconds off the FarmingManager timer and
 * unlocks a trophy.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class FarmingJoe : MonoBehaviour
{
    public bool foundJoe;
    public float coolDown;
    public float timeDecrease = 30f;

    public NavMeshAgent agent;

    public List<Transform> wanderPoints;
    public FarmingManager farmingMan;

    public void Start()
    {
        foundJoe = false;
        // Deferred by 0.01 s, so the search runs after this frame's Start calls.
        Invoke("GetWanderPoints", 0.01f);
    }

    public void GetWanderPoints()
    {
        foreach (Transform child in GameObject.Find("Environment").GetComponentsInChildren<Transform>())
        {
            if (child.name.StartsWith("WanderPoint"))
            {
                wanderPoints.Add(child);
            }
        }
    }

    public void Update()
    {
        if(coolDown > 0f)
        {
            coolDown -= 1f * Time.deltaTime;
        }
    }

    public void FixedUpdate()
    {
        if (wanderPoints.Count > 0)
        {
            // A new point is picked only when the agent has nearly stopped and the 1 s cooldown
            // from the last pick has run out, so it does not retarget on every physics step.
            if (agent.velocity.magnitude <= 1f && coolDown <= 0f)
            {
                Wander();
            }
        }
    }

    public void Wander()
    {
        int choose = Random.Range(0, wanderPoints.Count);
        agent.SetDestination(wanderPoints[choose].position);
        agent.speed = 12f;
        coolDown = 1f;
    }

    public void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Player" && this.transform.tag=="Joe" && foundJoe == false) //Give bonus
        {
            foundJoe = true;
            farmingMan.UnlockGamejoltTrophy(183590);
            
            farmingMan.currentTime -= timeDecrease; //Reduce time
            // Clamped so that an early find never leaves a negative time; for example, 12 - 30
            // becomes 0.
            if(farmingMan.currentTime < 0f)
            {
                farmingMan.currentTime = 0f;
            }
        }
    }
}
