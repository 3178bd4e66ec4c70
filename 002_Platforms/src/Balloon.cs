/*
 * Drives a balloon that drifts around a rectangular area on the XZ plane. Start and each timer
 * expiry pick a random horizontal direction and a new timer between the min and max times. Every
 * frame, the velocity is re-applied so that physics never changes the speed or heading. The
 * balloon is also kept inside the bounds with its radius taken into account. When the player
 * touches a balloon flagged as red, a Game Jolt trophy unlock is requested.
 */
using UnityEngine;
using GameJolt.API;

public class Balloon : MonoBehaviour
{
    public Rigidbody balloonRb;
    public float minX;
    public float minZ;
    public float maxX;
    public float maxZ;
    public float radius;
    public float minDirectionTime;
    public float maxDirectionTime;
    public float directionTime;
    public Vector3 direction;
    public Vector3 position;
    public float speed;
    public bool randomizeSpeed;
    public bool isRedBalloon;

    public void Start()
    {
        ChangeDirection();
        directionTime = Random.Range(minDirectionTime, maxDirectionTime);
        if (!randomizeSpeed)
            return;
        // Speed falls between 4 and 8, replacing the inspector value only when randomizeSpeed is
        // set.
        speed = Random.Range(4f, 8f);
    }

    public void Update()
    {
        directionTime -= Time.deltaTime;
        if (directionTime <= 0f)
        {
            ChangeDirection();
            directionTime = Random.Range(minDirectionTime, maxDirectionTime);
        }
        balloonRb.velocity = direction * speed;
        // Edge checks use the balloon's radius. With minX 0, radius 1 and x at 0.5, the left edge
        // sits at -0.5, so x snaps to 1 and a new heading is picked so it drifts away.
        if ((double) transform.position.x - (double) radius < (double) minX)
        {
            position = transform.position;
            position.x = minX + radius;
            transform.position = position;
            ChangeDirection();
        }
        else if ((double) transform.position.x + (double) radius > (double) maxX)
        {
            position = transform.position;
            position.x = maxX - radius;
            transform.position = position;
            ChangeDirection();
        }
        if ((double) transform.position.z - (double) radius < (double) minZ)
        {
            position = transform.position;
            position.z = minZ + radius;
            transform.position = position;
            ChangeDirection();
        }
        else
        {
            // Early return is safe here because it is the last check in Update.
            if ((double) transform.position.z + (double) radius <= (double) maxZ)
                return;
            position = transform.position;
            position.z = maxZ - radius;
            transform.position = position;
            ChangeDirection();
        }
    }

    /// <summary>
    /// Maps a random point in the unit circle onto the XZ plane by moving its y into z, then
    /// normalises it so speed alone sets how fast the balloon moves.
    /// </summary>
    public void ChangeDirection()
    {
        direction = Random.insideUnitCircle;
        direction.z = direction.y;
        direction.y = 0.0f;
        direction = direction.normalized;
    }

    public void OnTriggerEnter(Collider other)
    {
        if (!(other.tag == "Player") || !isRedBalloon)
            return;
        // The unlock result is ignored, since no callback is passed.
        Trophies.TryUnlock(162587, null);
    }
}
