/*
 * Drives an enemy that chases the player on the navmesh, stands still while the player looks at
 * it, and on touch blinds the player with black fog for a random 30 to 50 seconds. Update chooses
 * between chasing and counting down the blindness. FixedUpdate decides whether the enemy is being
 * watched and sets the agent's speed. The trigger starts the blinding, and the shared
 * playerBlinded flag switches between the two phases. ResetTestHead returns every field to its
 * chasing state, and the event manager's pauseEvents flag stays true while the player is blinded.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.AI;

public class TestHead : MonoBehaviour
{
	public Transform playerTransform;
	public bool playerSpotted;
	public SpriteRenderer testHeadRenderer;
	/// <summary>
	/// Speed the agent uses whenever it is out of view; a reset sets it to 5, and being watched for
	/// the full activation delay raises it to 60.
	/// </summary>
	public float speed;
	public bool playerBlinded;
	public CapsuleCollider testHeadCollider;
	public GameObject testHeadSprite;
	public float blindedCooldown;
	/// <summary>
	/// Seconds the player must keep the enemy in view before it speeds up; it only counts down on
	/// physics steps where the enemy is seen.
	/// </summary>
	public float activationDelay;
	public RandomEventManager eventManager;
	public AudioClip[] testHeadClips;
	public AudioSource testHeadAudio;
	public NavMeshAgent agent;
	public void Start()
	{
		playerSpotted = false;
		playerBlinded = false;
		activationDelay = 5f;
	}
	/// <summary>
	/// While the player is not blinded, the enemy re-targets the player every frame. While blinded,
	/// it drains blindedCooldown and resets once that reaches zero, and it keeps clip 3 looping by
	/// replaying it whenever the source falls silent.
	/// </summary>
	public void Update()
	{
		if (playerBlinded == false)
		{
			TargetPlayer();
		}
		else if (blindedCooldown > 0)
		{
			blindedCooldown -= Time.deltaTime;
		}
		else if(blindedCooldown <= 0)
		{
			ResetTestHead();
		}
		if (playerBlinded == true && !testHeadAudio.isPlaying)
			testHeadAudio.PlayOneShot(testHeadClips[3]);
	}
	public void FixedUpdate()
	{
		// The sight ray starts 2 units above the pivot and aims at the player. The enemy counts as
		// seen only when the first non-trigger hit is tagged Player and its sprite is being
		// rendered by some camera.
		var rayDir = playerTransform.position - transform.position;
		RaycastHit hit;
		//Checks if player is within Test Head's sight
		if (Physics.Raycast(transform.position + Vector3.up * 2f, rayDir, out hit, Mathf.Infinity, 3, QueryTriggerInteraction.Ignore) && hit.transform.tag == "Player" && testHeadRenderer.isVisible == true)
		{
			if (playerSpotted == false)
			{
				playerSpotted = true;
				testHeadAudio.PlayOneShot(testHeadClips[0]);
			}
			else if (playerBlinded == false && !testHeadAudio.isPlaying)
				testHeadAudio.PlayOneShot(testHeadClips[1]);
			// Being seen always stops the agent, so the speed set below only takes effect through
			// the else branch once the enemy is out of view. Example: the player watches it for 5
			// s, speed becomes 60, and the moment the player looks away the agent moves at 60.
			agent.speed = 0f;
			if (activationDelay > 0)
			{
				// Inside FixedUpdate, Time.deltaTime returns the fixed step, so this counts
				// seconds of being watched.
				activationDelay -= Time.deltaTime;
				return;
			}
			else if (activationDelay <= 0 && speed != 60f)
			{
				speed = 60f;
				return;
			}
		}
		else
			agent.speed = speed;
	}
	/// <summary>
	/// While event 0 is active, the agent gets no new destination and keeps heading for its last
	/// one.
	/// </summary>
	public void TargetPlayer()
	{
		if (eventManager.eventActive == false || eventManager.eventNumber != 0)
			agent.SetDestination(playerTransform.position);
	}
	/// <summary>
	/// Runs once the cooldown runs out. It fades the fog back out, restores the collider and sprite
	/// so the enemy can blind again, and puts the delay back to 5 s and the speed to 5.
	/// </summary>
	public void ResetTestHead()
	{
		playerBlinded = false;
		playerSpotted = false;
		testHeadAudio.Stop();
		StartCoroutine(UnblindPlayer());
		activationDelay = 5f;
		testHeadCollider.enabled = true;
		testHeadSprite.SetActive(true);
		speed = 5f;
	}
	/// <summary>
	/// Blinding happens only while the player is not already blinded and event 0 is not active.
	/// Turning off the collider and sprite stops the trigger from firing again until the reset.
	/// </summary>
	public void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player" && playerBlinded == false)
		{
			if (eventManager.eventActive == false || eventManager.eventNumber != 0)
			{
				playerBlinded = true;
				StartCoroutine(BlindPlayer());
				testHeadAudio.Stop();
				testHeadAudio.PlayOneShot(testHeadClips[2]);
				testHeadCollider.enabled = false;
				testHeadSprite.SetActive(false);
				blindedCooldown = Random.Range(30f, 50f);
			}
		}
	}
	/// <summary>
	/// Raises fog density from 0 to 0.05 at 0.02 per second, which takes about 2.5 s, then pins it
	/// at exactly 0.05 because the last step overshoots.
	/// </summary>
	public IEnumerator BlindPlayer()
	{
		eventManager.pauseEvents = true;
		RenderSettings.fogDensity = 0f;
		RenderSettings.fogColor = Color.black;
		while (RenderSettings.fogDensity < 0.05f)
		{
			RenderSettings.fogDensity += 0.02f * Time.deltaTime;
			yield return null;
		}
		RenderSettings.fogDensity = 0.05f;
		StopCoroutine(BlindPlayer());
	}
	/// <summary>
	/// Lets events resume at once, then thins the fog at 0.03 per second, which takes about 1.7 s
	/// from 0.05.
	/// </summary>
	public IEnumerator UnblindPlayer()
	{
		eventManager.pauseEvents = false;
		RenderSettings.fogDensity = 0.05f;
		while (RenderSettings.fogDensity > 0f)
		{
			RenderSettings.fogDensity -= 0.03f * Time.deltaTime;
			yield return null;
		}
		RenderSettings.fogDensity = 0f;
		StopCoroutine(UnblindPlayer());
	}
}
