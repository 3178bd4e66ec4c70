/*
 * Runs a school door that opens on a centre-screen click within openingDistance, or while an
 * NPC-tagged collider stays in its trigger, and closes itself three seconds after the last
 * opening. Opening turns off the solid barrier, swaps the renderers to the open material and makes
 * a noise that Baldi hears, unless WD-NoSquee has silenced the next openings. The office door is
 * locked for detention while lockTime counts down; the principal's key unlocks it.
 */
using UnityEngine;

public class Door : MonoBehaviour
{
    public float openingDistance;
    public Transform player;
    public BoxCollider doorBarrier;
    public BoxCollider doorTrigger;
    public MeshRenderer[] doorRenderers;
    public AudioClip[] doorAudioClips; //0 = Open / 1 = Close
    public Material[] doorMats; //0 = Open / 1 = Closed
    public AudioSource doorAudio;
    public Baldi baldi;

    public float lockTime;
    public int silentOpens;
    bool doorOpen = false;
    float openTime;

    public void Update()
    {
        if (lockTime > 0)
        {
            lockTime -= Time.deltaTime;
        }
        if (openTime > 0)
        {
            openTime -= Time.deltaTime;
        }
        if (openTime <= 0f & doorOpen)
        {
            CloseStandardDoor();
        }

        // Skipped while Time.timeScale is 0, so clicks during a pause or a quiz do nothing.
        if (Input.GetMouseButtonDown(0) && Time.timeScale != 0f && lockTime <= 0 && Physics.Raycast(Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0)), out RaycastHit hit) && hit.collider == doorTrigger && Vector3.Distance(player.position, transform.position) <= openingDistance)
        {
            OpenStandardDoor();
        }
    }

    void OnTriggerStay(Collider other)
    {
        if (other.CompareTag("NPC") && lockTime <= 0)
        {
            OpenStandardDoor();
        }
    }

    public void OpenStandardDoor()
    {
        // The sound and the noise come only on a change from closed to open.
        if (!doorOpen)
        {
            if (silentOpens > 0)
            {
                silentOpens -= 1;
            }
            else
            {
                doorAudio.PlayOneShot(doorAudioClips[0], 1f);
                if (baldi.isActiveAndEnabled)
                {
                    baldi.Hear(transform.position, 1f);
                }
            }
        }

        doorBarrier.enabled = false;
        doorOpen = true;
        openTime = 3f;
        doorRenderers[0].sharedMaterial = doorMats[0];
        doorRenderers[1].sharedMaterial = doorMats[0];
    }

    public void CloseStandardDoor()
    {
        doorBarrier.enabled = true;
        doorOpen = false;
        doorRenderers[0].sharedMaterial = doorMats[1];
        doorRenderers[1].sharedMaterial = doorMats[1];
        if (silentOpens <= 0)
        {
            doorAudio.PlayOneShot(doorAudioClips[1], 1f);
        }
    }

    public void UnlockStandardDoor()
    {
        lockTime = 0;
    }

    /// <summary>
    /// WD-NoSquee: the next four openings make no sound.
    /// </summary>
    public void SilenceStandardDoor()
    {
        silentOpens = 4;
    }
}
