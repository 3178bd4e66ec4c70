/*
 * Switches on the boss camera for 10 seconds when the player walks in, as long as the candle is
 * still lit. The microModeActive flag blocks re-entry while the camera is on, and the cake
 * collider also reads it to refuse candle blowing during this window.
 */
using System.Collections;
using UnityEngine;

public class CakeEndingBossfightCollider : MonoBehaviour
{
    public bool microModeActive;
    public Player playerScript;
    public GameObject spinnerBossCam;
    public CakeEndingManager cakeEm;

    private void OnTriggerEnter(Collider other)
    {
        if (!(other.tag == "Player") || microModeActive || cakeEm.cakeEcc.blewOutCandle)
            return;
        StartCoroutine(MicroMode());
    }

    public IEnumerator MicroMode()
    {
        microModeActive = true;
        spinnerBossCam.SetActive(true);
        yield return new WaitForSeconds(10f);
        microModeActive = false;
        spinnerBossCam.SetActive(false);
        StopCoroutine(MicroMode());
    }
}
