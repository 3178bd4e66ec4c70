/*
 * Drives a minion that bounces around a rectangle on the XZ plane for activeTime seconds and hurts
 * the player on contact. If shootingMinion is set, it also fires at the player every 3.5 to 5
 * seconds. When its time runs out, it ends the boss's outside-arena phase, returns the player to
 * the arena center and destroys itself.
 */
using System;
using UnityEngine;

public class SpinnerBossMinion : MonoBehaviour
{
	// Use this for initialization
	private void Start()
	{
		ChangeDirection(); //Get first direction
	}

	// Update is called once per frame
	private void Update()
	{
		if (activeTime > 0f)
		{
			activeTime -= Time.deltaTime;
			// The check reads the previous step's velocity, so a blocked minion below minSpeed
			// picks a new direction before speed is reapplied.
			if (sbmRb.velocity.magnitude < minSpeed)
			{
				ChangeDirection();
			}
			sbmRb.velocity = direction * speed;
			// Each axis is clamped to the bounds inset by the radius of 1 and a new direction is
			// drawn; the low-z case returns early, skipping that frame's shot countdown.
			if (base.transform.position.x - radius < minX)
			{
				position = base.transform.position;
				position.x = minX + radius;
				base.transform.position = position;
				ChangeDirection();
			}
			else if (base.transform.position.x + radius > maxX)
			{
				position = base.transform.position;
				position.x = maxX - radius;
				base.transform.position = position;
				ChangeDirection();
			}
			if (base.transform.position.z - radius < minZ)
			{
				position = base.transform.position;
				position.z = minZ + radius;
				base.transform.position = position;
				ChangeDirection();
				return;
			}
			if (base.transform.position.z + radius > maxZ)
			{
				position = base.transform.position;
				position.z = maxZ - radius;
				base.transform.position = position;
				ChangeDirection();
			}
			if (shootingMinion == true)
			{
				if (shootCooldown > 0f)
				{
					shootCooldown -= Time.deltaTime;
					return;
				}
				if (shootCooldown <= 0f)
				{
					ShootSpinner();
					return;
				}
			}
		}
		else if (activeTime <= 0f)
		{
			// In phase 4 the boss is warped back to (0, 12, 65) and its second flag is cleared. In
			// every phase, the player's shooting and the boss's agent and collider are restored.
			if (spinnerBoss.currentPhase == 4)
			{
				spinnerBoss.sbAgent.Warp(new Vector3(0f, 12f, 65f));
				spinnerBoss.outsideArenaPhase2 = false;
			}
			spinnerBoss.outsideArenaPhase = false;
			playerBossfight.canShoot = true;
			playerBossfight.transform.position = new Vector3(0f, playerBossfight.transform.position.y, 0f);
			spinnerBoss.sbAgent.isStopped = false;
			spinnerBoss.sbCollider.enabled = true;
			StopAndDestroy();
		}
	}

	private void OnCollisionEnter(Collision collision)
	{
		// Bounces by reflecting the direction around the first contact's normal.
		direction = Vector3.Reflect(direction, collision.contacts[0].normal);
	}

	private void ChangeDirection()
	{
		// Maps the 2D random point onto x and z and normalizes it, so speed alone sets how fast
		// the minion moves.
		direction = UnityEngine.Random.insideUnitCircle;
		direction.z = direction.y;
		direction.y = 0f;
		direction = direction.normalized;
	}

	public void StopAndDestroy()
	{
		sbmRb.velocity = Vector3.zero;
		UnityEngine.Object.Destroy(base.gameObject, 0f);
	}

	public void ShootSpinner()
	{
		GameObject projectile = UnityEngine.Object.Instantiate<GameObject>(sbmProjectile, base.transform.position, playerBossfight.cameraTransform.rotation);
		projectile.GetComponent<BossfightProjectile>().playerBossfight = playerBossfight;
		projectile.GetComponent<BossfightProjectile>().spinnerBoss = spinnerBoss;
		projectile.GetComponent<BossfightProjectile>().isSbProjectile = true;
		projectile.transform.LookAt(playerBossfight.cameraTransform.position);
		shootCooldown = UnityEngine.Random.Range(3.5f, 5f);
	}

	public void OnTriggerStay(Collider other)
	{
		if (other.tag == "Player")
		{
			// Runs on each physics step while touching, dealing 0.1 damage per step.
			playerBossfight.TakeDamage(0.1f);
		}
	}

	public Rigidbody sbmRb;

	public float minX;

	public float minZ;

	public float maxX;

	public float maxZ;

	private Vector3 direction;

	private Vector3 position;

	public float speed;

	public float minSpeed = 1f;

	public SpinnerBoss spinnerBoss;

	public PlayerBossfight playerBossfight;

	public float activeTime;

	public float shootCooldown;

	public GameObject sbmProjectile;

	public bool shootingMinion;

	private float radius = 1f;
}
