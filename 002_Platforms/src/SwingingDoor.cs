/*
 * A swinging hall door: it swings open while anyone passes through its trigger and makes a noise
 * that Baldi hears. The door lock holds it shut for a while by turning on its solid barrier.
 */
using UnityEngine;

public class SwingingDoor : MonoBehaviour
{
    public BoxCollider lockBarrier;
    public MeshRenderer[] doorRenderers;
    public Material[] doorMats; //0 = Closed / 1 = Open / 2 = Locked
    public AudioSource doorAudio;
    public AudioClip[] doorAudioClips; //0 = Swing / 1 = Lock / 2 = Unlock
    public Baldi baldi;
    public float lockTime;
    int inDoor;

    public void Update()
    {
        if (lockTime > 0)
        {
            lockTime -= Time.deltaTime;
            if (lockTime <= 0)
            {
                lockBarrier.enabled = false;
                SetMaterial(0);
                doorAudio.PlayOneShot(doorAudioClips[2]);
            }
        }
    }

    public void LockSwingDoor(float time)
    {
        lockTime = time;
        lockBarrier.enabled = true;
        SetMaterial(2);
        doorAudio.PlayOneShot(doorAudioClips[1]);
    }

    void OnTriggerEnter(Collider other)
    {
        if ((other.CompareTag("Player") || other.CompareTag("NPC")) && lockTime <= 0)
        {
            inDoor += 1;
            SetMaterial(1);
            doorAudio.PlayOneShot(doorAudioClips[0]);
            if (baldi.isActiveAndEnabled)
            {
                baldi.Hear(transform.position, 1f);
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if ((other.CompareTag("Player") || other.CompareTag("NPC")) && inDoor > 0)
        {
            inDoor -= 1;
            if (inDoor == 0 && lockTime <= 0)
            {
                SetMaterial(0);
            }
        }
    }

    void SetMaterial(int id)
    {
        for (int i = 0; i < doorRenderers.Length; i++)
        {
            doorRenderers[i].sharedMaterial = doorMats[id];
        }
    }
}
