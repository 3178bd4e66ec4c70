/*
 * Shows or hides a portal at random. While shown, it warps any Player- or NPC-tagged collider that
 * enters, but Cloudy Copter and Gotta Sweep, to one of its warp points, keeping the entrant's height
 * and changing only X and Z.
 */
using UnityEngine;


public class Portal : MonoBehaviour
{
    public AudioSource portalAudio;
    public Transform[] warpLocs;
    public int locToWarp;
    public AudioClip[] portalClips;
    public bool portalActive;
    public int appearVal;
    public GameObject portalObj;

    public void Appear()
    {
        portalObj.SetActive(true);
        // Clip 0 is the appear sound and clip 1 the warp sound.
        portalAudio.PlayOneShot(portalClips[0]);
        portalActive = true;
    }

    public void Dissapear()
    {
        portalObj.SetActive(false);
        portalActive = false;
    }

    public void ChooseActiveState()
    {
        // Random.Range with int bounds excludes the upper bound, so this gives 0 or 1 with equal
        // odds.
        appearVal = Random.Range(0, 2);
        if (appearVal == 0) //Deactivate and dissapear the portal
        {
            Dissapear();
        }else if(appearVal >= 1) //Activate and appear the portal
        {
            Appear();
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player" && portalActive == true)
        {
            portalAudio.PlayOneShot(portalClips[1]);
            // The index runs from 0 to 8, so warpLocs needs at least nine entries.
            locToWarp = Random.Range(0, 9);
            other.transform.position = new Vector3(warpLocs[locToWarp].position.x, other.transform.position.y, warpLocs[locToWarp].position.z);
        }else if(other.tag == "NPC" && portalActive == true) //Bully anyone !!!! 
        {
            if(other.transform.name != "Cloudy Copter" && other.transform.name != "Gotta Sweep"){
                portalAudio.PlayOneShot(portalClips[1]);
                locToWarp = Random.Range(0, 9);
                other.transform.position = new Vector3(warpLocs[locToWarp].position.x, other.transform.position.y, warpLocs[locToWarp].position.z);
            }
        }
    }
}
