/*
 * Begins the ending when the player reaches the cake outside the camera window. It hides every
 * candle and starts the manager's sequence.
 */
using UnityEngine;

public class CakeEndingCakeCollider : MonoBehaviour
{
    public CakeEndingManager cakeEm;
    public CakeEndingBossfightCollider cakeEbc;
    public GameObject[] candleObject;
    public bool blewOutCandle;

    private void OnTriggerEnter(Collider other)
    {
        if (!(other.tag == "Player") || cakeEbc.microModeActive || blewOutCandle)
            return;
        for (int index = 0; index < candleObject.Length; ++index)
            candleObject[index].SetActive(false);
        // The coroutine runs on the manager. Its first step sets blewOutCandle before the first
        // yield, which blocks any further trigger straight away.
        cakeEm.StartCoroutine(cakeEm.SpoopySeriesOfEvents());
    }
}
