/*
 * Moves secondary darkness objects back and forth along x between two points, and sends the player
 * back to the chaser's x and z on contact.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DarkBaldiObject : MonoBehaviour
{
    public bool mainDarkness;
    public Transform playerTransform;
    public DarkBaldi darkBaldi;
    public bool altDirection;
    public Vector3[] movePos;
    public float moveSpeed;

    public void Start()
    {
        if (!mainDarkness)
        {
            StartCoroutine(Movement());
        }
    }

    /// <summary>
    /// Non-alternate objects travel down to movePos[0].x, then up to movePos[1].x. Alternate ones
    /// go up, then down, so the order of movePos must match the flag. Each pass ends by starting a
    /// fresh coroutine, so the motion repeats while the object stays active.
    /// </summary>
    public IEnumerator Movement()
    {

        if (!altDirection)
        {
            while (transform.position.x > movePos[0].x)
            {
                transform.position -= new Vector3(moveSpeed, 0f, 0f) * Time.deltaTime;
                yield return null;
            }

            while (transform.position.x < movePos[1].x)
            {
                transform.position += new Vector3(moveSpeed, 0f, 0f) * Time.deltaTime;
                yield return null;
            }
        }
        else
        {
            while (transform.position.x < movePos[0].x)
            {
                transform.position += new Vector3(moveSpeed, 0f, 0f) * Time.deltaTime;
                yield return null;
            }

            while (transform.position.x > movePos[1].x)
            {
                transform.position -= new Vector3(moveSpeed, 0f, 0f) * Time.deltaTime;
                yield return null;
            }
        }

        StartCoroutine(Movement());
    }
   

    public void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            // Keeps the player's height so the teleport does not drop or lift them.
            playerTransform.position = new Vector3(darkBaldi.transform.position.x, playerTransform.position.y, darkBaldi.transform.position.z);
        }
    }
}
