/*
 * Sits on the phone and the tape player. Using the item on it plays its loud clip and, if Baldi is
 * active, leaves him deaf for antiHearingTime seconds. Using it again while the clip is still
 * playing does nothing.
 */
using UnityEngine;

public class AntiHearing : MonoBehaviour
{
    public Baldi baldi;
    public AudioSource antiHearingAudio;
    public AudioClip antiHearingClip;
    public float antiHearingTime = 30f;

    public void PlayAntiHearing()
    {
        if (antiHearingAudio.isPlaying)
        {
            return;
        }

        antiHearingAudio.PlayOneShot(antiHearingClip);

        if (baldi.isActiveAndEnabled)
        {
            baldi.ActivateAntiHearing(antiHearingTime);
        }
    }
}
