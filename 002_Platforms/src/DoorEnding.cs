/*
 * Runs a door that opens on a centre-screen click within openingDistance, or while an NPC-tagged
 * collider stays in its trigger. It closes itself three seconds after the last opening. Opening
 * turns off the solid and invisible barriers and swaps both renderers to the open material;
 * closing restores both.
 */
using UnityEngine;

public class DoorEnding : MonoBehaviour
{

    public float openingDistance;
    public Transform player;
    public MeshCollider doorBarrier;
    public MeshCollider doorTrigger;
    public MeshCollider invisibleBarrier;
    public MeshRenderer[] doorRenderers;
    public AudioClip[] doorAudioClips;
    public Material[] doorMats;
    bool doorOpen = false;
    float openTime;
    public AudioSource doorAudio;

    // Update is called once per frame
    public void Update()
    {
        if (openTime > 0)
        {
            openTime -= 1f * Time.deltaTime;
        }

        // NPC presence calls OpenStandardDoor every physics step and resets openTime to 3 each
        // time, so the door closes 3 seconds after the NPC leaves.
        if (openTime <= 0f & doorOpen)
        {
            CloseStandardDoor();
        }
        RaycastHit hit;

        // Skipped while Time.timeScale is 0, so clicks during a pause do nothing.
        if (Input.GetMouseButtonDown(0) && Time.timeScale != 0f && Physics.Raycast(Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0)), out hit) && hit.collider == doorTrigger && Vector3.Distance(player.position, transform.position) <= openingDistance)
        {
            OpenStandardDoor();
        }
    }

    void OnTriggerStay(Collider other)
    {
        if (other.CompareTag("NPC"))
        {
            OpenStandardDoor();
        }
    }

    public void OpenStandardDoor()
    {
        // The open sound plays only on a change from closed to open; repeated calls just refresh
        // the timer.
        if (!doorOpen)
        {
            doorAudio.PlayOneShot(doorAudioClips[0], 1f);
        }

        doorBarrier.enabled = false;
        invisibleBarrier.enabled = false;
        doorOpen = true;
        openTime = 3f;
        doorRenderers[0].sharedMaterial = doorMats[0];
        doorRenderers[1].sharedMaterial = doorMats[0];
    }

    public void CloseStandardDoor()
    {
        doorAudio.PlayOneShot(doorAudioClips[1], 1f);
        doorBarrier.enabled = true;
        invisibleBarrier.enabled = true;
        doorOpen = false;
        doorRenderers[0].sharedMaterial = doorMats[1];
        doorRenderers[1].sharedMaterial = doorMats[1];
    }
}
