/*
 * Runs a boss fight. Start plays a scripted intro that freezes game time; after it, Update walks
 * the boss's NavMeshAgent through a loop of waypoints and fires projectiles at the player on a
 * cooldown that depends on the phase. Each hit through TakeDamage removes one health, and fixed
 * health values switch phases. Each new phase speeds up the boss and its music, and phases 2 to 4
 * also send the player to a separate area while the boss stops. SpinnerBossMinion ends those areas
 * by clearing the outside-arena flags, and zero health runs Defeated, which stops the music loop
 * and shows the win screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public class SpinnerBoss : MonoBehaviour
{
	// Start is called before the first frame update
	public void Start()
	{
		base.Invoke("GetVolume", 0.01f);
		sbHealthBar.value = health;
		healthText.text = Mathf.RoundToInt(health).ToString();
		// Starting at -1 makes the first MoveAround pick waypoint 0.
		moveLocId = -1;
		moveCooldown = 0.2f;
		StartCoroutine(IntroDialogue());
	}

	public void GetVolume()
	{
		AudioListener.volume = playerBossfight.playerDataMan.playerData.volumeLevel; //Sets the audio volume data to the volume the player had set in the options menu
	}

	// Update is called once per frame
	public void Update()
	{
		// After defeat the sprite spins at 400 degrees per second and shrinks one unit per second
		// on x and y; every branch below requires defeated to be false.
		if (defeated == true) //If Defeated
		{
			transform.Rotate(0f, 400f * Time.deltaTime, 0f);
			transform.localScale -= new Vector3(1f * Time.deltaTime, 1f * Time.deltaTime, 0f);
		}
		//Patterns
		if (moveCooldown > 0f && defeated == false && outsideArenaPhase == false && outsideArenaPhase2 == false)
		{
			moveCooldown -= Time.deltaTime;
		}
		// A new waypoint is chosen only after the cooldown and once the agent has nearly stopped
		// (speed 1 or less), so the boss moves point to point.
		if (moveCooldown <= 0f && sbAgent.velocity.magnitude <= 1f && defeated == false && outsideArenaPhase == false && outsideArenaPhase2 == false)
		{
			MoveAround();
		}
		// Shooting checks only outsideArenaPhase, not outsideArenaPhase2, so the boss keeps firing
		// while only the second flag is set.
		if (shootCooldown > 0f && defeated == false && outsideArenaPhase == false)
		{
			shootCooldown -= Time.deltaTime;
		}
		else
		{
			if (shootCooldown <= 0f && defeated == false && outsideArenaPhase == false)
			{
				ShootASpinner();
			}
		}
	}

	public IEnumerator IntroDialogue()
	{
		// With Time.timeScale at 0 scaled waits would never finish, so real-time waits are used;
		// the intro lasts 2 + 5 + 8 = 15 real seconds.
		doingIntro = true;
		Time.timeScale = 0f;
		yield return new WaitForSecondsRealtime(2f);
		dialogueBox.SetActive(true);
		dialogueText.text = "<u>The Spinner Boss:</u>\nSo, You've Decided To Return To My Dimension And Fight Me Again?";
		yield return new WaitForSecondsRealtime(5f);
		dialogueText.text = "<u>The Spinner Boss:</u>\nI Hope Your Ready, Because I've Got Some New Tricks Up My Imaginary Sleeve!";
		yield return new WaitForSecondsRealtime(8f);
		dialogueBox.SetActive(false);
		Time.timeScale = 1f;
		spinnerBossAudio[0].loop = false;
		// The handle is kept so Defeated can stop the music loop.
		musicCoroutine = StartCoroutine(SpinnerBossMusic());
		if (Application.isMobilePlatform)
		{
			playerBossfight.mobileHud.SetActive(true);
		}
		doingIntro = false;
		yield break;
	}

	public IEnumerator SpinnerBossMusic()
	{
		if (defeated == false)
		{
			// The int overload excludes the upper bound, giving 0 to 4, which map to clips 0, 7,
			// 8, 9 and 10.
			randomBossMusic = UnityEngine.Random.Range(0, 5);
			if (randomBossMusic == 0)
			{
				spinnerBossAudio[0].PlayOneShot(spinnerBossClips[0]);
				// Once the track ends or the boss is defeated, a fresh copy of this coroutine
				// starts; it draws another track and replaces musicCoroutine with its own handle.
				while (spinnerBossAudio[0].isPlaying == true && defeated == false)
				{
					yield return null;
				}
				spinnerBossAudio[0].Stop();
				StopCoroutine(SpinnerBossMusic());
				musicCoroutine = StartCoroutine(SpinnerBossMusic());
			}
			else if (randomBossMusic == 1)
			{
				spinnerBossAudio[0].PlayOneShot(spinnerBossClips[7]);
				while (spinnerBossAudio[0].isPlaying == true && defeated == false)
				{
					yield return null;
				}
				spinnerBossAudio[0].Stop();
				StopCoroutine(SpinnerBossMusic());
				musicCoroutine = StartCoroutine(SpinnerBossMusic());
			}
			else if (randomBossMusic == 2)
			{
				spinnerBossAudio[0].PlayOneShot(spinnerBossClips[8]);
				while (spinnerBossAudio[0].isPlaying == true && defeated == false)
				{
					yield return null;
				}
				spinnerBossAudio[0].Stop();
				StopCoroutine(SpinnerBossMusic());
				musicCoroutine = StartCoroutine(SpinnerBossMusic());
			}
			else if (randomBossMusic == 3)
			{
				spinnerBossAudio[0].PlayOneShot(spinnerBossClips[9]);
				while (spinnerBossAudio[0].isPlaying == true && defeated == false)
				{
					yield return null;
				}
				spinnerBossAudio[0].Stop();
				StopCoroutine(SpinnerBossMusic());
				musicCoroutine = StartCoroutine(SpinnerBossMusic());
			}
			else if (randomBossMusic >= 4)
			{
				spinnerBossAudio[0].PlayOneShot(spinnerBossClips[10]);
				while (spinnerBossAudio[0].isPlaying == true && defeated == false)
				{
					yield return null;
				}
				spinnerBossAudio[0].Stop();
				StopCoroutine(SpinnerBossMusic());
				musicCoroutine = StartCoroutine(SpinnerBossMusic());
			}
		}
		else
		{
			// A restart that finds the boss defeated plays clip 5 once and ends the loop.
			spinnerBossAudio[0].PlayOneShot(spinnerBossClips[5]);
			StopCoroutine(SpinnerBossMusic());
		}
		yield break;
	}

	public void TakeDamage()
	{
		// Each hit removes exactly 1, so the equality checks below fire only if health starts at a
		// whole number. At 80, 55, 30 and 15 the next phase begins.
		health -= 1f;
		sbHealthBar.value = health;
		healthText.text = Mathf.RoundToInt(health).ToString();
		if (health == 80f) //Phase 2
		{
			EnterPhase(2);
			// Ambient light takes the phase's color from phaseLighting; the boss sprite keeps only
			// that color's blue channel, with full alpha.
			RenderSettings.ambientLight = phaseLighting[currentPhase];
			GameObject.Find("The Spinner Boss").GetComponent<SpriteRenderer>().color = new Color(0f, 0f, phaseLighting[currentPhase].b, Color.white.a);
		}
		if (health == 55f) //Phase 3
		{
			EnterPhase(3);
			RenderSettings.ambientLight = phaseLighting[currentPhase];
			GameObject.Find("The Spinner Boss").GetComponent<SpriteRenderer>().color = new Color(0f, 0f, phaseLighting[currentPhase].b, Color.white.a);
		}
		if (health == 30f) //Phase 4
		{
			// Entering phase 4 lifts the player's health to 75 if it is lower and refreshes their
			// bar and text.
			if (playerBossfight.health <= 75f)
			{
				playerBossfight.health = 75f;
			}
			playerBossfight.healthBar.value = playerBossfight.health;
			playerBossfight.healthText.text = Mathf.RoundToInt(playerBossfight.health).ToString();
			EnterPhase(4);
			RenderSettings.ambientLight = phaseLighting[currentPhase];
			GameObject.Find("The Spinner Boss").GetComponent<SpriteRenderer>().color = new Color(0f, 0f, phaseLighting[currentPhase].b, Color.white.a);
		}
		if (health == 15f) //Phase 5
		{
			EnterPhase(5);
			RenderSettings.ambientLight = phaseLighting[currentPhase];
			GameObject.Find("The Spinner Boss").GetComponent<SpriteRenderer>().color = new Color(0f, 0f, phaseLighting[currentPhase].b, Color.white.a);
		}
		// The defeated check keeps Defeated from starting twice if another hit lands at zero
		// health.
		if (health <= 0f && defeated == false)
		{
			RenderSettings.ambientLight = UnityEngine.Color.white;
			GameObject.Find("The Spinner Boss").GetComponent<SpriteRenderer>().color = new Color(0f, 0f, UnityEngine.Color.blue.b, UnityEngine.Color.white.a);
			StartCoroutine(Defeated());
		}
	}

	/// <summary>
	/// Phases 2 to 4 each move the player to a spot 200 units from the origin, stop the boss, turn
	/// off its collider and the player's shooting, and show one outside-arena object. Phase 5 only
	/// raises pitch and speed. Pitch climbs 1.25, 1.5, 1.75, 2 and agent speed 15, 25, 35, 45; the
	/// music restarts only if source 0 has gone quiet.
	/// </summary>
	public void EnterPhase(int phaseNumber)
	{
		if (phaseNumber == 2)
		{
			currentPhase = 2;
			spinnerBossAudio[0].pitch = 1.25f;
			sbAgent.speed = 15f;
			outsideArenaPhase = true;
			playerBossfight.transform.position = new Vector3(-200f, playerBossfight.transform.position.y, 0f);
			playerBossfight.canShoot = false;
			sbAgent.isStopped = true;
			sbCollider.enabled = false;
			outsideArenaObjects[0].SetActive(true);
			if (spinnerBossAudio[0].isPlaying == false)
			{
				spinnerBossAudio[0].Play();
				return;
			}
		}
		else if (phaseNumber == 3)
		{
			currentPhase = 3;
			spinnerBossAudio[0].pitch = 1.5f;
			sbAgent.speed = 25f;
			outsideArenaPhase = true;
			playerBossfight.transform.position = new Vector3(0f, playerBossfight.transform.position.y, 200f);
			playerBossfight.canShoot = false;
			sbAgent.isStopped = true;
			sbCollider.enabled = false;
			outsideArenaObjects[1].SetActive(true);
			if (spinnerBossAudio[0].isPlaying == false)
			{
				spinnerBossAudio[0].Play();
				return;
			}
		}
		else if (phaseNumber == 4)
		{
			currentPhase = 4;
			spinnerBossAudio[0].pitch = 1.75f;
			sbAgent.speed = 35f;
			outsideArenaPhase2 = true;
			playerBossfight.transform.position = new Vector3(200f, playerBossfight.transform.position.y, 0f);
			// Phase 4 also warps the boss to (200, 12, 25), 25 units along z from the player's new
			// spot, and sets outsideArenaPhase2 instead of outsideArenaPhase.
			sbAgent.Warp(new Vector3(200f, 12f, 25f));
			playerBossfight.canShoot = false;
			sbAgent.isStopped = true;
			sbCollider.enabled = false;
			outsideArenaObjects[2].SetActive(true);
			if (spinnerBossAudio[0].isPlaying == false)
			{
				spinnerBossAudio[0].Play();
				return;
			}
		}
		else if (phaseNumber == 5)
		{
			currentPhase = 5;
			spinnerBossAudio[0].pitch = 2f;
			sbAgent.speed = 45f;
			if (spinnerBossAudio[0].isPlaying == false)
			{
				spinnerBossAudio[0].Play();
			}
		}
	}

	public IEnumerator Defeated()
	{
		// Unlocks a Game Jolt trophy by its id before the cutscene begins.
		GameJolt.API.Trophies.TryUnlock(162582);
		// doingIntro also marks this cutscene. The music loop is stopped by its handle so it
		// cannot start another track.
		doingIntro = true;
		defeated = true;
		sbBillboard.enabled = false;
		sbAgent.isStopped = true;
		sbCollider.enabled = false;
		spinnerBossAudio[0].pitch = 1f;
		sbHealthBar.value = 0f;
		healthText.text = "0";
		StopCoroutine(musicCoroutine);
		spinnerBossAudio[0].Stop();
		spinnerBossAudio[0].PlayOneShot(spinnerBossClips[5]);
		// Six seconds of scaled time pass for the defeat clip, then the win screen appears, the
		// cursor is freed and the game is paused.
		yield return new WaitForSeconds(6f);
		if (Application.isMobilePlatform)
		{
			playerBossfight.mobileHud.SetActive(false);
		}
		winScreen.SetActive(true);
		Cursor.lockState = UnityEngine.CursorLockMode.None;
		// The CursorController on the "Cursor Layer" object decides between the system cursor and
		// its own.
		if (GameObject.Find("Cursor Layer").GetComponent<CursorController>().showHardwareCursor)
		{
			Cursor.visible = true;
		}
		else
		{
			GameObject.Find("Cursor Layer").GetComponent<CursorController>().ShowCursor();
		}
		Time.timeScale = 0f;
		doingIntro = false;
		StopCoroutine(Defeated());
		yield break;
	}

	public void ShootASpinner()
	{
		// The projectile starts at the boss, gets references to both fighters, is flagged as a
		// boss shot, then turns toward the player's camera.
		GameObject projectile = UnityEngine.Object.Instantiate<GameObject>(spinnerProj, transform.position, playerBossfight.cameraTransform.rotation);
		projectile.GetComponent<BossfightProjectile>().playerBossfight = playerBossfight;
		projectile.GetComponent<BossfightProjectile>().spinnerBoss = this;
		projectile.GetComponent<BossfightProjectile>().isSbProjectile = true;
		projectile.transform.LookAt(playerBossfight.cameraTransform.position);
		// The cooldown drops by one second per phase, from 5 in phase 1 to 1 in phase 5.
		if (currentPhase == 1)
		{
			shootCooldown = 5f;
			return;
		}
		if (currentPhase == 2)
		{
			shootCooldown = 4f;
			return;
		}
		if (currentPhase == 3)
		{
			shootCooldown = 3f;
			return;
		}
		if (currentPhase == 4)
		{
			shootCooldown = 2f;
			return;
		}
		if (currentPhase == 5)
		{
			shootCooldown = 1f;
		}
	}

	public void MoveAround()
	{
		// Phases 1 and 2 cycle waypoints 0 to 3. From phase 3 the index keeps counting up and
		// wraps from 8 back to 4, so the first step after the change can still be in the old
		// range: id 2 goes to 3, then on to 4 through 8.
		int lastLocId;
		if (currentPhase < 3)
		{
			lastLocId = 3;
			moveLocId++;
			if (moveLocId > lastLocId)
			{
				moveLocId = 0;
			}
			// The shared movementLoc transform is moved to the waypoint and the agent is sent
			// there; the 0.2 second cooldown delays the next pick.
			movementLoc.transform.position = movementPoints[moveLocId].position;
			sbAgent.SetDestination(movementLoc.position);
			moveCooldown = 0.2f;
			return;
		}
		lastLocId = 8;
		moveLocId++;
		if (moveLocId > lastLocId)
		{
			moveLocId = 4;
		}
		movementLoc.transform.position = movementPoints[moveLocId].position;
		sbAgent.SetDestination(movementLoc.position);
		moveCooldown = 0.2f;
	}

	/// <summary>
	/// True during the intro and during the defeat sequence.
	/// </summary>
	public bool doingIntro;

	public GameObject dialogueBox;

	public TMP_Text dialogueText;

	public AudioSource[] spinnerBossAudio;

	public AudioClip[] spinnerBossClips;

	public PlayerBossfight playerBossfight;

	public float health;

	public int currentPhase;

	public NavMeshAgent sbAgent;

	public Slider sbHealthBar;

	public bool defeated;

	public Billboard sbBillboard;

	public Transform movementLoc;

	public Transform[] movementPoints;

	public int moveLocId;

	public GameObject spinnerProj;

	public GameObject winScreen;

	public GameObject[] outsideArenaObjects;

	public bool outsideArenaPhase;

	public bool outsideArenaPhase2;

	public float shootCooldown;

	public float moveCooldown;

	public TMP_Text healthText;

	public CapsuleCollider sbCollider;

	/// <summary>
	/// Indexed by phase number 2 to 5, so it needs at least six entries.
	/// </summary>
	public Color[] phaseLighting;

	private int randomBossMusic;

	/// <summary>
	/// Handle of the current music coroutine; each restart replaces it.
	/// </summary>
	private Coroutine musicCoroutine;
}
