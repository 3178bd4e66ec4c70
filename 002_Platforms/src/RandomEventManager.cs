/*
 * Runs a timed cycle of random level events. Update counts down a cooldown and rings a bell
 * through EventDelay, then ChooseEvent starts one of four events (fog, door lockdown, party or
 * mystery room) and sets how long it lasts. When that time runs out, StopEvent picks the matching
 * end routine by eventNumber, and each end routine sets the next cooldown. The startEvent and
 * eventActive flags keep these stages from overlapping. The game mode "Random Event Madness"
 * shortens the random cooldowns and three of the four event durations.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class RandomEventManager : MonoBehaviour
{
	// Start is called before the first frame update
	public void Start()
	{
		// The first countdown is 80 to 120 seconds in normal modes and 5 to 10 seconds in the
		// madness mode; every end routine reuses the same two ranges.
		if(gameController.mode != "Random Event Madness")
		{
			eventCooldown = UnityEngine.Random.Range(80f, 120f);
		}
		else
		{
			eventCooldown = UnityEngine.Random.Range(5f, 10f);
		}
	}

	// Update is called once per frame
	public void Update()
	{
		// The countdown runs only between events and while pauseEvents is off; the shown number is
		// rounded, so 4.6 seconds left reads as 5.
		if (eventCooldown > 0f && eventActive == false && pauseEvents == false)
		{
			eventCooldown -= Time.deltaTime;
			eventMachineText.text = "A Random Event Is Starting In " + Mathf.RoundToInt(eventCooldown).ToString() + " Seconds...";
		}
		else if (eventCooldown <= 0f && startEvent == false)
		{
			StartCoroutine(EventDelay());
			startEvent = true;
			eventMachineText.text = "Bell Ringing! Waiting For Random Event To Start...";
		}

		// eventActiveTime is set only by ChooseEvent; the event ends on the first frame it reaches
		// zero.
		if (eventActiveTime > 0f && eventActive == true)
		{
			eventActiveTime -= Time.deltaTime;
		}
		else if (eventActiveTime <= 0f && eventActive == true)
		{
			StopEvent();
		}
	}

	/// <summary>
	/// Clip 0 plays once and the wait matches its length in scaled time, so the event begins as
	/// that sound ends.
	/// </summary>
	public IEnumerator EventDelay()
	{
		eventAudio[0].PlayOneShot(eventAudioClips[0]);
		yield return new WaitForSeconds(eventAudioClips[0].length);
		ChooseEvent();
		yield break;
	}

	public void ChooseEvent()
	{
		// Rounding a float from 0 to 4 gives the end values half the chance of the middle ones: 0
		// gets 1/8, 1 and 2 get 1/4 each, and 3 or 4 together, both handled by the mystery branch,
		// get 3/8.
		eventNumber = Mathf.RoundToInt(UnityEngine.Random.Range(0f, 4f));
		// With forceFogEvent set, the draw is ignored and fog always runs.
		if (forceFogEvent == false)
		{
			if (eventNumber == 0)
			{
				StartCoroutine(FogEventStart());
				StartCoroutine(DisplayEventBox());
				eventText.text = "<color=green>Fog Event</color>\n<color=lightblue>Baldi's fog machine malfunctioned! Now there's fog everywhere!</color>";
				if (gameController.mode != "Random Event Madness")
				{
					eventActiveTime = UnityEngine.Random.Range(40f, 80f);
				}
				else
				{
					eventActiveTime = UnityEngine.Random.Range(20f, 40f);
				}
				eventActive = true;
				eventMachineText.text = "Fog Random Event Is Currently Active!";
				return;
			}
			else if (eventNumber == 1)
			{
				StartCoroutine(TestProcedureStart());
				StartCoroutine(DisplayEventBox());
				eventText.text = "<color=green>Test Procedure Event</color>\n<color=lightblue>Attention! We are doing a lockdown test!</color>";
				eventActiveTime = UnityEngine.Random.Range(25f, 50f);
				eventActive = true;
				eventMachineText.text = "Test Procedure Random Event Is Currently Active!";
				return;
			}
			else if (eventNumber == 2)
			{
				// The party runs only while partyHappened is false; otherwise the whole choice is
				// redrawn by recursion.
				if (partyHappened == false)
				{
					PartyEventStart();
					StartCoroutine(DisplayEventBox());
					eventText.text = "<color=green>Party Event</color>\n<color=lightblue>Come to the principal's office! A gift is waiting for you :)</color>";
					if (gameController.mode != "Random Event Madness")
					{
						eventActiveTime = UnityEngine.Random.Range(50f, 60f);
					}
					else
					{
						eventActiveTime = UnityEngine.Random.Range(25f, 30f);
					}
					eventActive = true;
					eventMachineText.text = "Party Random Event Is Currently Active!";
				}
				else
				{
					ChooseEvent();
					return;
				}
				return;
			}
			else
			{
				if (eventNumber < 3)
				{
					return;
				}
				// Values 3 and 4 both land here. The mystery room is also one-off, and once both
				// it and the party have happened, each redraw recurses until it lands on fog or
				// the lockdown.
				if (mysteryHappened == false)
				{
					MysteryRoomEventStart();
					StartCoroutine(DisplayEventBox());
					eventText.text = "<color=green>Mystery Room Event</color>\n<color=lightblue>A mystery room has appeared! Find it before it dissapears!</color>";
					if (gameController.mode != "Random Event Madness")
					{
						eventActiveTime = UnityEngine.Random.Range(50f, 80f);
					}
					else
					{
						eventActiveTime = UnityEngine.Random.Range(25f, 40f);
					}
					eventActive = true;
					eventMachineText.text = "Mystery Room Random Event Is Currently Active!";
				}
				else
				{
					ChooseEvent();
				}
				return;
			}
		}
		else
		{
			// eventNumber is forced to 0 so StopEvent later runs the fog ending.
			eventNumber = 0;
			StartCoroutine(FogEventStart());
			StartCoroutine(DisplayEventBox());
			eventText.text = "<color=green>Fog Event</color>\n<color=lightblue>Baldi's fog machine malfunctioned! Now there's fog everywhere!</color>";
			if (gameController.mode != "Random Event Madness")
			{
				eventActiveTime = UnityEngine.Random.Range(40f, 80f);
			}
			else
			{
				eventActiveTime = UnityEngine.Random.Range(20f, 40f);
			}
			eventActive = true;
			eventMachineText.text = "Fog Random Event Is Currently Active!";
			return;
		}
	}

	/// <summary>
	/// Clip 1 loops on source 0 while fog density rises by 0.01 per second to 0.03, about three
	/// seconds. It is then pinned at exactly 0.03 to drop the last frame's overshoot.
	/// </summary>
	public IEnumerator FogEventStart()
	{
		RenderSettings.fogDensity = 0f;
		RenderSettings.fogColor = Color.gray;
		eventAudio[0].loop = true;
		eventAudio[0].clip = eventAudioClips[1];
		eventAudio[0].Play();
		while (RenderSettings.fogDensity < 0.03f)
		{
			RenderSettings.fogDensity += 0.01f * Time.deltaTime;
			yield return null;
		}
		RenderSettings.fogDensity = 0.03f;
		StopCoroutine(FogEventStart());
		yield break;
	}

	/// <summary>
	/// Fog fades at 0.015 per second, so from 0.03 it takes about two seconds. The 30 second
	/// cooldown set by StopEvent keeps counting during the fade, and is then replaced by a random
	/// one.
	/// </summary>
	public IEnumerator FogEventEnd()
	{
		RenderSettings.fogDensity = 0.03f;
		eventAudio[0].loop = false;
		eventAudio[0].Stop();
		while (RenderSettings.fogDensity > 0f)
		{
			RenderSettings.fogDensity -= 0.015f * Time.deltaTime;
			yield return null;
		}
		RenderSettings.fogDensity = 0f;
		if (gameController.mode != "Random Event Madness")
		{
			eventCooldown = UnityEngine.Random.Range(80f, 120f);
		}
		else
		{
			eventCooldown = UnityEngine.Random.Range(5f, 10f);
		}
		StopCoroutine(FogEventEnd());
		yield break;
	}

	/// <summary>
	/// After clip 2 finishes, each lockdown door in turn sinks at 4 units per second until its y is
	/// at or below zero. Each door waits for the one before it, with clip 3 playing while it moves
	/// and clip 4 when it stops.
	/// </summary>
	public IEnumerator TestProcedureStart()
	{
		eventAudio[0].PlayOneShot(eventAudioClips[2]);
		yield return new WaitForSeconds(eventAudioClips[2].length);
		for (int i = 0; i < lockdownDoors.Length; i++)
		{
			eventAudio[0].PlayOneShot(eventAudioClips[3]);
			while (lockdownDoors[i].transform.position.y > 0f)
			{
				lockdownDoors[i].transform.position = lockdownDoors[i].transform.position - new Vector3(0f, 4f, 0f) * Time.deltaTime;
				yield return null;
			}
			eventAudio[0].Stop();
			eventAudio[0].PlayOneShot(eventAudioClips[4]);
			StopCoroutine(TestProcedureStart());
		}
		yield break;
	}

	/// <summary>
	/// Doors rise one at a time at 5 units per second until y reaches 9.9. The cooldown is redrawn
	/// after each door, so the draw after the last door is the one that counts.
	/// </summary>
	public IEnumerator TestProcedureEnd()
	{
		for (int i = 0; i < lockdownDoors.Length; i++)
		{
			eventAudio[0].PlayOneShot(eventAudioClips[3]);
			while (lockdownDoors[i].transform.position.y < 9.9f)
			{
				lockdownDoors[i].transform.position = lockdownDoors[i].transform.position + new Vector3(0f, 5f, 0f) * Time.deltaTime;
				yield return null;
			}
			eventAudio[0].Stop();
			eventAudio[0].PlayOneShot(eventAudioClips[4]);
			if (gameController.mode != "Random Event Madness")
			{
				eventCooldown = UnityEngine.Random.Range(80f, 120f);
			}
			else
			{
				eventCooldown = UnityEngine.Random.Range(5f, 10f);
			}
			StopCoroutine(TestProcedureEnd());
		}
		yield break;
	}

	/// <summary>
	/// Shows the party objects, plays source 1 and sets partyHappened, which makes ChooseEvent
	/// redraw instead of repeating the party.
	/// </summary>
	public void PartyEventStart()
	{
		partyBalloons.SetActive(true);
		partyItem.SetActive(true);
		eventAudio[1].Play();
		partyHappened = true;
	}

	public void PartyEventEnd()
	{
		partyBalloons.SetActive(false);
		partyItem.SetActive(false);
		eventAudio[1].Stop();
		if (gameController.mode != "Random Event Madness")
		{
			eventCooldown = UnityEngine.Random.Range(80f, 120f);
		}
		else
		{
			eventCooldown = UnityEngine.Random.Range(5f, 10f);
		}
	}

	/// <summary>
	/// Swaps the wall for a door to open the room and marks the event as used.
	/// </summary>
	public void MysteryRoomEventStart()
	{
		mysteryDoor.SetActive(true);
		mysteryWall.SetActive(false);
		mysteryHappened = true;
	}

	public void MysteryRoomEventEnd()
	{
		mysteryDoor.SetActive(false);
		mysteryWall.SetActive(true);
		// A player still inside when the room closes is moved to x -85, z 5, keeping their height,
		// so the restored wall does not shut them in.
		if (player.inMysteryRoom == true)
		{
			player.transform.position = new Vector3(-85f, player.transform.position.y, 5f);
		}
		if (gameController.mode != "Random Event Madness")
		{
			eventCooldown = UnityEngine.Random.Range(80f, 120f);
		}
		else
		{
			eventCooldown = UnityEngine.Random.Range(5f, 10f);
		}
	}

	/// <summary>
	/// Sets a fallback cooldown of 30 seconds, then runs the ending chosen by eventNumber. The
	/// party and mystery endings overwrite that value at once; fog and lockdown overwrite it only
	/// partway through their coroutines.
	/// </summary>
	public void StopEvent()
	{
		eventCooldown = 30f;
		if (eventNumber == 0)
		{
			StartCoroutine(FogEventEnd());
		}
		else if (eventNumber == 1)
		{
			StartCoroutine(TestProcedureEnd());
		}
		else if (eventNumber == 2)
		{
			PartyEventEnd();
		}
		else if (eventNumber >= 3)
		{
			MysteryRoomEventEnd();
		}
		eventActive = false;
		startEvent = false;
	}

	/// <summary>
	/// Shows the event banner for five seconds of scaled time, alongside the event's own start
	/// routine.
	/// </summary>
	public IEnumerator DisplayEventBox()
	{
		eventBox.SetActive(true);
		yield return new WaitForSeconds(5f);
		eventBox.SetActive(false);
		StopCoroutine(DisplayEventBox());
		yield break;
	}

	/// <summary>
	/// Holds the running event, 0 to 4; StopEvent treats 3 and 4 alike.
	/// </summary>
	public int eventNumber;

	public float eventCooldown;

	public float eventActiveTime;

	public bool partyHappened;

	public bool mysteryHappened;

	public GameObject partyBalloons;

	public GameObject partyItem;

	public GameObject mysteryDoor;

	public GameObject mysteryWall;

	public Player player;

	public GameObject[] lockdownDoors;

	public TMP_Text eventText;

	/// <summary>
	/// Set when the bell coroutine is launched and cleared by StopEvent.
	/// </summary>
	public bool startEvent;

	public bool eventActive;

	public bool forceFogEvent;

	public bool pauseEvents;

	public GameObject eventBox;

	public GameController gameController;

	public AudioClip[] eventAudioClips;

	public AudioSource[] eventAudio;

	public TMP_Text eventMachineText;
}
