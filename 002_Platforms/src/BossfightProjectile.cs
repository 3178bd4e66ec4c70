/*
 * Moves a projectile in a straight line along its forward axis until its lifespan runs out or
 * either fighter is defeated. Projectiles without the boss flag are the player's shots and damage
 * the boss. Boss projectiles pick a random size tier with its own damage, sprite, scale and sound,
 * tumble on three axes, and damage the player. Audio always goes through the boss's AudioSources
 * and clips, so the projectile needs both the boss and player references set.
 */
using UnityEngine;

public class BossfightProjectile : MonoBehaviour
{
    public Rigidbody projectileRb;
    public float lifeSpan;
    public float speed;
    public bool isSbProjectile;
    public Transform projectileTf;
    public SpriteRenderer projectileSr;
    public float damageDealed;
    public Sprite[] projectileSprites;
    public SpinnerBoss spinnerBoss;
    public float[] rotationFloats;
    public Billboard projectileBb;
    public PlayerBossfight playerBossfight;

    public void Start()
    {
        if (!isSbProjectile)
        {
            // Sound plays unless both the boss and the player are defeated.
            if (!spinnerBoss.defeated || !playerBossfight.defeated)
                spinnerBoss.spinnerBossAudio[1].PlayOneShot(spinnerBoss.spinnerBossClips[1]);
        }
        else
        {
            // Rounding a value from 0 to 3 gives case 0 below 0.5 and case 1 from 0.5 to 1.5.
            // Everything from 1.5 up falls to the default tier, which is the largest hit at 4
            // damage and is about half of all rolls.
            switch (Mathf.RoundToInt(Random.Range(0.0f, 3f)))
            {
                case 0:
                    damageDealed = 1f;
                    projectileSr.sprite = projectileSprites[0];
                    projectileTf.localScale = new Vector3(projectileTf.localScale.x - 10f, projectileTf.localScale.y - 10f, projectileTf.localScale.z);
                    if (!spinnerBoss.defeated || !playerBossfight.defeated)
                    {
                        spinnerBoss.spinnerBossAudio[0].PlayOneShot(spinnerBoss.spinnerBossClips[2]);
                        break;
                    }
                    break;
                case 1:
                    damageDealed = 2f;
                    projectileSr.sprite = projectileSprites[1];
                    projectileTf.localScale = new Vector3(projectileTf.localScale.x - 10.5f, projectileTf.localScale.y - 10.5f, projectileTf.localScale.z);
                    if (!spinnerBoss.defeated || !playerBossfight.defeated)
                    {
                        spinnerBoss.spinnerBossAudio[0].PlayOneShot(spinnerBoss.spinnerBossClips[3]);
                        break;
                    }
                    break;
                default:
                    damageDealed = 4f;
                    projectileSr.sprite = projectileSprites[2];
                    projectileTf.localScale = new Vector3(projectileTf.localScale.x - 11.75f, projectileTf.localScale.y - 11.75f, projectileTf.localScale.z);
                    if (!spinnerBoss.defeated || !playerBossfight.defeated)
                    {
                        spinnerBoss.spinnerBossAudio[0].PlayOneShot(spinnerBoss.spinnerBossClips[4]);
                        break;
                    }
                    break;
            }
            // Billboarding is turned off so the random tumbling in Update is not overwritten by
            // camera facing.
            projectileBb.enabled = false;
            rotationFloats[0] = Random.Range(20f, 260f);
            rotationFloats[1] = Random.Range(30f, 290f);
            rotationFloats[2] = Random.Range(40f, 320f);
            // Boss projectiles fly 10 units per second slower than the inspector speed.
            speed -= 10f;
        }
        projectileRb.velocity = transform.forward * speed;
    }

    public void Update()
    {
        if (isSbProjectile)
            projectileTf.Rotate(rotationFloats[0] * Time.deltaTime, rotationFloats[1] * Time.deltaTime, rotationFloats[2] * Time.deltaTime);
        // Velocity is set every frame, so collisions never change the projectile's course.
        projectileRb.velocity = transform.forward * speed;
        lifeSpan -= Time.deltaTime;
        // The projectile is destroyed once lifeSpan reaches zero or as soon as either side is
        // defeated, clearing leftover shots.
        if (lifeSpan > 0f && !spinnerBoss.defeated && !playerBossfight.defeated)
            return;
        Object.Destroy(gameObject, 0.0f);
    }

    private void OnTriggerEnter(Collider other)
    {
        // Both checks run, but each requires the opposite projectile type, so at most one applies.
        if (other.tag == "SpinnerBoss" && !isSbProjectile)
        {
            spinnerBoss.TakeDamage();
            Object.Destroy(gameObject, 0.0f);
        }
        if (!(other.tag == "Player") || !isSbProjectile)
            return;
        playerBossfight.TakeDamage(damageDealed);
        Object.Destroy(gameObject, 0.0f);
    }
}
