/*
 * Animates one finale elevator and records it as reached. When the player walks in during finale
 * mode, the trigger calls GameController.ElevatorReached, runs the door-close and shutter-lower
 * coroutines side by side and alerts baldi. The door coroutines step both doors through five
 * materials at 0.1 s each. The shutter coroutines move it 0.25 units every 0.025 s. Barrier
 * colliders and a NavMeshObstacle are switched along with them, so the closed elevator blocks
 * movement. elevatorActivated makes each elevator count only once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Elevator : MonoBehaviour
{
    public MeshRenderer[] elevatorDoors;
    public Material[] elevatorDoorMats;

    public BoxCollider[] elevatorBarriers; //0 = trigger in doors, 1 = trigger in elevator shutter

    public UnityEngine.AI.NavMeshObstacle elevatorObstacle;

    public AudioSource elevatorAudio;
    public AudioClip[] elevatorClips;

    public GameObject elevatorShutter;

    /// <summary>
    /// Only Start resets this, so after the first activation, later entries into the trigger do
    /// nothing.
    /// </summary>
    public bool elevatorActivated;

    public GameController gameController;

    /// <summary>
    /// The obstacle starts off, so the NavMesh treats the open elevator as passable until
    /// ElvShutterLower turns it on.
    /// </summary>
    public void Start()
    {
        elevatorActivated = false;
        elevatorObstacle.enabled = false;
    }

    public IEnumerator ElvDoorOpen()
    {
        // The door barrier stays on while the doors animate and goes off once they are fully open;
        // ElvDoorClose does the reverse and leaves it on.
        elevatorBarriers[0].enabled = true;

        elevatorAudio.PlayOneShot(elevatorClips[0]);

        // Material index 0 is the closed look and 4 the open one; five steps of 0.1 s make the
        // animation last about 0.5 s of scaled time.
        elevatorDoors[0].material = elevatorDoorMats[0];
        elevatorDoors[1].material = elevatorDoorMats[0];
        yield return new WaitForSeconds(0.1f);
        elevatorDoors[0].material = elevatorDoorMats[1];
        elevatorDoors[1].material = elevatorDoorMats[1];
        yield return new WaitForSeconds(0.1f);
        elevatorDoors[0].material = elevatorDoorMats[2];
        elevatorDoors[1].material = elevatorDoorMats[2];
        yield return new WaitForSeconds(0.1f);
        elevatorDoors[0].material = elevatorDoorMats[3];
        elevatorDoors[1].material = elevatorDoorMats[3];
        yield return new WaitForSeconds(0.1f);
        elevatorDoors[0].material = elevatorDoorMats[4];
        elevatorDoors[1].material = elevatorDoorMats[4];
        yield return new WaitForSeconds(0.1f);

        elevatorBarriers[0].enabled = false;

        StopCoroutine(ElvDoorOpen());
    }
    public IEnumerator ElvDoorClose()
    {
        elevatorBarriers[0].enabled = false;

        elevatorAudio.PlayOneShot(elevatorClips[1]);

        elevatorDoors[0].material = elevatorDoorMats[4];
        elevatorDoors[1].material = elevatorDoorMats[4];
        yield return new WaitForSeconds(0.1f);
        elevatorDoors[0].material = elevatorDoorMats[3];
        elevatorDoors[1].material = elevatorDoorMats[3];
        yield return new WaitForSeconds(0.1f);
        elevatorDoors[0].material = elevatorDoorMats[2];
        elevatorDoors[1].material = elevatorDoorMats[2];
        yield return new WaitForSeconds(0.1f);
        elevatorDoors[0].material = elevatorDoorMats[1];
        elevatorDoors[1].material = elevatorDoorMats[1];
        yield return new WaitForSeconds(0.1f);
        elevatorDoors[0].material = elevatorDoorMats[0];
        elevatorDoors[1].material = elevatorDoorMats[0];
        yield return new WaitForSeconds(0.1f);

        elevatorBarriers[0].enabled = true;

        StopCoroutine(ElvDoorClose());
    }

    public IEnumerator ElvShutterLower()
    {
        elevatorBarriers[1].enabled = true;
        elevatorObstacle.enabled = true;

        elevatorAudio.PlayOneShot(elevatorClips[2]);

        // Steps down 0.25 units until y is at or below -10; starting from y 0, that is 40 steps of
        // 0.025 s, roughly 1 s.
        while (elevatorShutter.transform.position.y > -10f)
        {
            elevatorShutter.transform.position -= new Vector3(0f, 0.25f, 0f);
            yield return new WaitForSeconds(0.025f);
        }

        StopCoroutine(ElvShutterLower());
    }

    public IEnumerator ElvShutterRaise()
    {
        elevatorBarriers[1].enabled = false;
        elevatorObstacle.enabled = false;

        while (elevatorShutter.transform.position.y < 0f)
        {
            elevatorShutter.transform.position = elevatorShutter.transform.position += new Vector3(0f, 0.25f, 0f);
            yield return new WaitForSeconds(0.025f);
        }

        StopCoroutine(ElvShutterRaise());
    }

    private void OnTriggerEnter(Collider other)
    {
        // Counts only while fewer than three elevators have been reached, the game is in finale
        // mode and this elevator has not fired yet.
        if(other.tag == "Player" && gameController.elevatorsReached < 3 && gameController.finaleMode == true && elevatorActivated==false)
        {
            gameController.ElevatorReached();

            StartCoroutine(ElvDoorClose());
            StartCoroutine(ElvShutterLower());

            elevatorActivated = true;

            if(gameController.baldi.isActiveAndEnabled)
            {
                gameController.baldi.Hear(this.transform.position, 1f);
            }
        }
    }
}
