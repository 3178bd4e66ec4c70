/*
 * Pushes a soda spray forward at a constant speed, re-applied every frame, and destroys it 25
 * seconds after Start.
 */
using UnityEngine;

public class BsodaSpray : MonoBehaviour
{
    public float moveSpeed;
    public float lifeSpan;
    public Rigidbody bsodaRb;

    private void Start()
    {
        bsodaRb.velocity = transform.forward * moveSpeed;
        // Start always resets the lifespan to 25, overriding any inspector value.
        lifeSpan = 25f;
    }

    private void Update()
    {
        bsodaRb.velocity = transform.forward * moveSpeed;
        lifeSpan -= Time.deltaTime;
        if (lifeSpan > 0f)
            return;
        Object.Destroy(gameObject, 0.0f);
    }
}
