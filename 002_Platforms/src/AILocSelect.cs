/*
 * Picks wander targets for the school's characters: each call moves the shared wanderTarget to a
 * random hallway or room point, which the caller then reads. It also holds the warp points of the
 * teleporter and of the clock character.
 */
using UnityEngine;

public class AILocSelect : MonoBehaviour
{
    public Transform wanderTarget;
    public Transform[] hallwayPoints;
    public Transform[] roomPoints;
    public Transform[] teleporterWarps;
    public Transform[] clockerWarps;

    public void GetNewTargetHallway()
    {
        wanderTarget.position = hallwayPoints[Random.Range(0, hallwayPoints.Length)].position;
    }

    public void GetNewTargetRoom()
    {
        wanderTarget.position = roomPoints[Random.Range(0, roomPoints.Length)].position;
    }
}
