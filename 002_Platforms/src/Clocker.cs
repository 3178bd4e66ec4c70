/*
 * Drives a wandering clock NPC on a NavMeshAgent. It roams between rooms picked by AILocSelect
 * until wanderTime runs out, then stands still as ready. A click from within 12 units, once
 * activatedCooldown has expired, makes it either ring to block Baldi's hearing or glitch out,
 * slowing the player and alerting Baldi. Both actions end with a run to a random warp point and a
 * new 90-second wander period.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using GameJolt;
using UnityEngine.AI;

public class Clocker : MonoBehaviour
{
	public Animator clockerAnim;

	public NavMeshAgent agent;

	public AILocSelect wanderer;

	public Player player;
    public Baldi baldi;

	public bool ready;

	public float wanderTime;
	public float coolDown;
	public float activatedCooldown;

	public bool forceGlitch;

	public Transform wanderTarget;

	public AudioClip[] clockerAudioClips;

	public AudioSource clockerAudio;

	public void Start()
	{
		Wander();
		wanderTime = Random.Range(45f, 60f);
		clockerAnim.SetBool("Walk", true);
	}
	public void Update()
	{
		//Check whether or not it can take action
		if (coolDown > 0)
		{
			coolDown -= 1f * Time.deltaTime;
		}
		//Check whether or not its new wander time has started
		if (wanderTime > 0)
		{
			wanderTime -= 1f * Time.deltaTime;
		} 
		else if(wanderTime <= 0 && !ready)
        {
			agent.speed = 0f;
			clockerAnim.SetBool("Walk", false);
			ready = true;
		}
		//Check whether or not the item is Ready
		if (activatedCooldown > 0)
		{
			activatedCooldown -= 1f * Time.deltaTime;
		}
		//Activate if clicked on while "Ready"
		if ((Input.GetMouseButtonDown(0) && Time.timeScale != 0) || (player.controllerInteract && Time.timeScale != 0))
		{
			if (Physics.Raycast(Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0)), out RaycastHit raycastHit))
			{
				if (raycastHit.transform == transform && raycastHit.transform.name == "Clockatok" & Vector3.Distance(player.transform.position, gameObject.transform.position) <= 12f & activatedCooldown <= 0)
				{
					if (!ready)
					{
						// Setting ready first stops FixedUpdate from sending it wandering while
						// the action plays.
						ready = true;
						// A clocker that isn't ready glitches roughly one time in eight (rounded
						// values from 7.5 to 8.5), or whenever forceGlitch is set. A ready clocker
						// always rings.
						if (Mathf.RoundToInt(Random.Range(1f, 9f)) == 8 || forceGlitch)
						{
							//Glitchout
							StartCoroutine(GlitchOut());
						}
						else
						{
							//Distract Baldi
							StartCoroutine(DistractBaldi());
						}
					}
					else
					{
						StartCoroutine(DistractBaldi());
					}
				}
			}
		}
	}

	public void FixedUpdate()
	{
		//Always wanders
		if (coolDown <= 0 & agent.velocity.magnitude <= 1f & !ready)
		{
			Wander();
		}
	}
	public void Wander()
	{
		agent.speed = 14f;
		wanderer.GetNewTargetRoom();
		agent.SetDestination(wanderTarget.position);
	}
	public IEnumerator DistractBaldi()
	{
		agent.speed = 0f;
		activatedCooldown = 65;
		clockerAnim.SetBool("Walk", true);
		clockerAnim.SetBool("Ring", true);
		clockerAudio.PlayOneShot(clockerAudioClips[0]);
        if (baldi.isActiveAndEnabled)
        {
            baldi.ActivateAntiHearing(5f);
        }
        yield return new WaitForSeconds(5f);
		clockerAnim.SetBool("Ring", false);
		RunToLocation();
		wanderTime = 90f;
		ready = false;
		yield break;
	}
	public IEnumerator GlitchOut()
	{
		agent.speed = 0f;
		activatedCooldown = 70;
		clockerAnim.SetBool("Walk", true);
		clockerAnim.SetBool("Glitchout", true);
		clockerAudio.PlayOneShot(clockerAudioClips[1]);
		player.walkSpeed = player.walkSpeed / 2f;
		player.runSpeed = player.runSpeed / 2f;
        if (baldi.isActiveAndEnabled)
        {
            baldi.Hear(player.transform.position, 1);
        }
        yield return new WaitForSeconds(10f);
		clockerAnim.SetBool("Glitchout", false);
		player.walkSpeed = player.walkSpeed * 2f;
		player.runSpeed = player.runSpeed * 2f;
		RunToLocation();
		wanderTime = 90f;
		ready = false;
		yield break;
	}
	public void RunToLocation()
	{
		// Rounding a float from 0 to Length - 1 can give any index, though the first and last come
		// up half as often as the others. coolDown 6 keeps FixedUpdate from calling Wander while
		// the agent is still speeding up toward the warp.
		int warp = Mathf.RoundToInt(Random.Range(0f, wanderer.clockerWarps.Length - 1f));
		agent.speed = 35f;
		agent.SetDestination(wanderer.clockerWarps[warp].position);
		coolDown = 6;
	}
}
