/*
 * Restarts an indicator animation from scratch by forcing the idle state, waiting 0.03 seconds,
 * then playing the named state.
 */
using System.Collections;
using UnityEngine;

public class Baldicator : MonoBehaviour
{
    public Animator baldicatorAnim;

    public IEnumerator PlayAnimation(string animName)
    {
        baldicatorAnim.Play("BaldicatorIdle");
        yield return new WaitForSeconds(0.03f);
        baldicatorAnim.Play(animName);
        StopAllCoroutines();
    }
}
