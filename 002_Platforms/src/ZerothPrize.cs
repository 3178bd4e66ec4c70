/*
 * Moves a roaming enemy between hallway targets chosen by AILocSelect and slows the player for
 * five seconds on contact. Wander asks the selector for a new target, sends the agent to
 * wanderTarget and starts a one-second cooldown. FixedUpdate picks a new target once that cooldown
 * has run out and the agent has nearly stopped.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.AI;

public class ZerothPrize : MonoBehaviour
{
	public float coolDown;                                  //Cooldown
	public Player player;                                   //Player's PC  

	public AudioSource zpAudio;                             //Zeroth's Prize's audio component
	public AudioClip zpAudioClip;                           //Audio clip for when it attacks

	public AILocSelect wanderer;                            //AILocSelect script
	public Transform wanderTarget;                          //Where Zeroth's Prize should wander

	public NavMeshAgent agent;                              //Zeroth's Prize's NavMeshAgent

	public void Start()
	{
		Wander();
	}
	public void Update()
	{
		//Start a cooldown with a value (in reference to deltaTime)
		if (coolDown > 0)
			coolDown -= 1f * Time.deltaTime;
	}

	/// <summary>
	/// A velocity of 1 or less counts as arrived or stuck.
	/// </summary>
	void FixedUpdate()
	{
		//Finish a cooldown
		if (agent.velocity.magnitude <= 1f && coolDown <= 0)
			Wander();
	}
	void Wander()
	{
		wanderer.GetNewTargetHallway();
		agent.SetDestination(wanderTarget.position);
		coolDown = 1f;
	}
	public void OnTriggerEnter(Collider other)
	{
		//Free Rope Powerup and jumped - you're safe!
		if (other.tag == "Player")
		{
			// The player escapes only when jumpRope and inWind are both true; every other contact
			// plays the clip and stuns the player.
			if (player.jumpRope == false)
			{
				zpAudio.PlayOneShot(zpAudioClip);
				StartCoroutine(StunPlayer(5f));
			}
			else if (player.inWind == false)
			{
				zpAudio.PlayOneShot(zpAudioClip);
				StartCoroutine(StunPlayer(5f));
			}
		}
	}
	/// <summary>
	/// Quarters the walk and run speeds for stunTime, then multiplies them back by 4. Meanwhile the
	/// agent flees at 25 toward a fresh target and drops back to 12.5. Overlapping stuns divide
	/// again: two hits turn a speed of 16 into 1.
	/// </summary>
	public IEnumerator StunPlayer(float stunTime)          //Slow down the player - makes them vulnerable
	{
		player.walkSpeed /= 4f;
		player.runSpeed /= 4f;
		agent.speed = 25;                                   //Zeroth quickly runes away so you don't feel invincible
		Wander();
		yield return new WaitForSeconds(stunTime);
		agent.speed = 12.5f;
		player.walkSpeed *= 4f;
		player.runSpeed *= 4f;
	}
}
