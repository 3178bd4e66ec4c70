/*
 * Runs a classroom sum puzzle. Start generates a sum whose answer is a single digit and hides the
 * linked notebook. Each balloon reports its value through CheckAnswer. A correct value shows the
 * answer, plays the correct sound, pops every remaining balloon and reveals the notebook. A wrong
 * value only marks the machine as incorrect. DeactivateMathMachine resets the display and reveals
 * the notebook directly.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class MathMachine : MonoBehaviour
{
    public TMP_Text[] problemTexts;
    public MeshRenderer mmRender;
    public Material[] mmMaterials;
    public TutorBaldi tutorBaldi;
    public AudioSource mmAudio;
    public AudioClip[] mmAudioClips; //0 = Correct / 1 = Incorrect / 2 = BaldiSad / 3 = Praise[0] / 4 = Praise[1] / 5 = Praise[2] / 6 = Praise[3] / 7 = Praise[4] / 8 = Praise[5] / 9 = Praise[6]
    /// <summary>
    /// Holds the first operand at index 0 and the second at index 1, so it needs at least two
    /// entries.
    /// </summary>
    public int[] numbers;
    public int mathSign;
    public int solution;
    public Vector3 location;
    public GameObject associatedNotebook;
    public MathMachineBalloon[] mmBalloons;

    public void Start()
    {
        GenerateProblem();
        associatedNotebook.SetActive(false);
    }
    /// <summary>
    /// Reveals the notebook and clears its fromMathMachine flag, which means MathGame.Start will
    /// then run a quiz for it instead of closing at once. It also hides every balloon, resets the
    /// display to 0 + 0 = 0 and disables this component.
    /// </summary>
    public void DeactivateMathMachine()
    {
        associatedNotebook.SetActive(true);
        associatedNotebook.GetComponent<Notebook>().fromMathMachine = false;
        for (int i = 0; i < mmBalloons.Length; i++)
        {
            mmBalloons[i].gameObject.SetActive(false);
        }
        problemTexts[0].text = "0";
        problemTexts[1].text = "+";
        problemTexts[2].text = "0";
        problemTexts[3].text = "0";
        gameObject.GetComponent<MathMachine>().enabled = false;
    }
    /// <summary>
    /// Operands are chosen so the answer is always between 0 and 9. For plus with a first operand
    /// of 6, the second is below 10 - 6, so at most 3. For minus, the second operand is at most the
    /// first, so 6 minus 0 to 6 is never negative.
    /// </summary>
    public void GenerateProblem()
    {
        numbers[0] = UnityEngine.Random.Range(0, 10);
        mathSign = UnityEngine.Random.Range(0, 2);
        if (mathSign == 0) //Math Sign is Plus
        {
            numbers[1] = UnityEngine.Random.Range(0, 10 - numbers[0]);
            solution = numbers[0] + numbers[1];
            problemTexts[1].text = "+";
        }
        else if (mathSign >= 1) //Math Sign is Minus
        {
            numbers[1] = UnityEngine.Random.Range(0, numbers[0] + 1);
            solution = numbers[0] - numbers[1];
            problemTexts[1].text = "-";
        }
        problemTexts[0].text = numbers[0].ToString();
        problemTexts[2].text = numbers[1].ToString();
        problemTexts[3].text = "?";
    }
    public void CheckAnswer(int inputtedValue)
    {
        if (inputtedValue == solution)
        {
            StartCoroutine(DestroyBalloons());
            if (tutorBaldi.isActiveAndEnabled == true)
            {
                tutorBaldi.UpdatePosition(location);
                tutorBaldi.StartCoroutine(tutorBaldi.TriggerAnimation("TutorBaldiHappy"));
                tutorBaldi.tutorAudio.Stop();
                // Praise clips start at index 3 in the clip table.
                int randomPraise = UnityEngine.Random.Range(3, mmAudioClips.Length);
                tutorBaldi.PlayAudio(mmAudioClips[randomPraise]);
            }
            problemTexts[3].text = solution.ToString();
            mmRender.sharedMaterial = mmMaterials[0]; //Answer Correct
            mmAudio.PlayOneShot(mmAudioClips[0]); //Play Correct Audio
            associatedNotebook.SetActive(true);
        }
        else if (inputtedValue != solution)
        {
            if (tutorBaldi.isActiveAndEnabled == true)
            {
                tutorBaldi.UpdatePosition(location);
                tutorBaldi.StartCoroutine(tutorBaldi.TriggerAnimation("TutorBaldiSad"));
                tutorBaldi.tutorAudio.Stop();
                tutorBaldi.PlayAudio(mmAudioClips[2]);
            }
            mmRender.sharedMaterial = mmMaterials[1]; //Answer Incorrect
            mmAudio.PlayOneShot(mmAudioClips[1]); //Play Incorrect Audio
        }
    }
    /// <summary>
    /// Disables every collider first so no other balloon can be clicked mid-sequence, then pops the
    /// balloons one by one with random gaps of 0.2 to 0.5 s in scaled time. The null checks skip
    /// balloons already destroyed, which Unity reports as null.
    /// </summary>
    public IEnumerator DestroyBalloons()
    {
        for (int i = 0; i < mmBalloons.Length; i++)
        {
            if (mmBalloons[i] != null)
            {
                mmBalloons[i].DisableCollider();
            }
        }
        for (int i = 0; i < mmBalloons.Length; i++)
        {
            if (mmBalloons[i] != null)
            {
                mmBalloons[i].PopMathBalloon();
                yield return new WaitForSeconds(UnityEngine.Random.Range(0.2f, 0.5f));
            }
        }
    }
}
