/*
 * The alarm clock the player sets down. It counts down timeLeft seconds, showing the whole seconds
 * left, then rings once: Baldi, if he is active, hears it at priority 8 (louder than a door), and
 * the clock removes itself when the ring clip has finished.
 */
using UnityEngine;
using TMPro;

public class AlarmClock : MonoBehaviour
{
    // Set by GameController right after it spawns the clock.
    public Baldi baldi;

    public float timeLeft = 15f;
    public TMP_Text timerText;
    public AudioSource clockAudio;
    public AudioClip ringClip;
    bool rung;

    public void Update()
    {
        if (rung)
        {
            return;
        }

        if (timeLeft > 0f)
        {
            timeLeft -= Time.deltaTime;
            timerText.text = Mathf.CeilToInt(timeLeft).ToString();
        }
        else
        {
            Ring();
        }
    }

    void Ring()
    {
        rung = true;
        timerText.text = "0";
        clockAudio.PlayOneShot(ringClip);

        if (baldi.isActiveAndEnabled)
        {
            baldi.Hear(transform.position, 8f);
        }

        Destroy(gameObject, ringClip.length);
    }
}
