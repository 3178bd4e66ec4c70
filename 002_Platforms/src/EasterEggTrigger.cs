/*
 * Counts down the EasterEggManager's remaining collectibles when the player touches one. The last
 * pickup swaps the exit elevator to the manager's elevator material, plays the second clip and, if
 * a GameController is assigned, unlocks a GameJolt trophy.
 */
using UnityEngine;

public class EasterEggTrigger : MonoBehaviour
{
    public bool found;
    public EasterEggManager easterEggMan;
    public AudioSource eeTrigAudio;
    public AudioClip[] eeTrigClips;

    public void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Player")
        {
            // Guard so that re-entering an egg already found never decrements the shared count
            // again.
            if(found==false)
            {
                found = true;
                easterEggMan.easterEggsLeft--;

                if(easterEggMan.easterEggsLeft > 0)
                {
                    eeTrigAudio.PlayOneShot(eeTrigClips[0]);
                }
                else
                {
                    easterEggMan.outElevator.material = easterEggMan.elevatorMat;
                    eeTrigAudio.PlayOneShot(eeTrigClips[1]);

                    if(easterEggMan.gameController != null)
                    {
                        easterEggMan.gameController.UnlockGamejoltTrophy(162613, true, false);
                    }
                }
            }
        }
    }
}
