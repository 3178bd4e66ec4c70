/*
 * Runs one campfire of the camping mini-game. GenerateProblem puts a random sum, difference or
 * product on the fire's text. Clicking the fire while carrying firewood sends the carried value to
 * CheckAnswer, which scores the attempt through the shared CampingManager and starts its
 * CorrectAnswer or FailedProblem coroutine. The fire's light follows the manager's round timer.
 * Most of the state lives on the manager: pickedUpFirewood, firewoodValue, roundTimeLeft and the
 * completed, failedProblem and lost flags.
 */
using UnityEngine;
using TMPro;

public class CampingFire : MonoBehaviour
{
    public CampingManager campingMan;

    public TextMeshPro fireProblemText;

    public int[] numbers;

    public bool problemAnswered;

    public int solution;

    public int mathSign;

    public Light fireLight;

    public void Update()
    {
        if ((Input.GetMouseButtonDown(0) && Time.timeScale != 0) || (campingMan.player.controllerInteract && Time.timeScale != 0))
        {
            if (Physics.Raycast(Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0)), out RaycastHit raycastHit))
            {
                // The ray must hit this very fire from within 11 units. problemAnswered blocks a
                // second answer on the same fire until GenerateProblem clears it.
                if (raycastHit.transform == transform && raycastHit.transform.tag == "Campfire" & Vector3.Distance(campingMan.playerTransform.position, gameObject.transform.position) <= 11f & !problemAnswered & campingMan.pickedUpFirewood)
                {
                    CheckAnswer(campingMan.firewoodValue);
                }
            }
        }
        if (campingMan.roundTimeLeft > 0 & !campingMan.completed & !campingMan.failedProblem & !campingMan.lost)
        {
            // Intensity equals the seconds left, so a fresh 60-second round starts the light at 60
            // and it dims toward 0.
            fireLight.intensity = campingMan.roundTimeLeft;
        }
        else
        {
            // A completed game leaves the light as it was, while a loss or failed round puts it
            // out.
            if (campingMan.lost || campingMan.failedProblem)
                fireLight.intensity = 0;
        }
    }
    public void GenerateProblem()
    {
        fireProblemText.color = Color.white;
        problemAnswered = false;
        // Integer Random.Range excludes the maximum, so mathSign is 0, 1 or 2. Every solution
        // lands in 0 to 9, for example 6 plus at most 3, 7 minus at most 7, or at most 4 X 1.
        mathSign = Random.Range(0, 3);
        if(mathSign == 0)
        {
            numbers[0] = Random.Range(0, 10);
            numbers[1] = Random.Range(0, 10 - numbers[0]);
            solution = numbers[0] + numbers[1];
            fireProblemText.text = numbers[0].ToString() + "+" + numbers[1].ToString();
        }
        else if(mathSign == 1)
        {
            numbers[0] = Random.Range(0, 10);
            numbers[1] = Random.Range(0, numbers[0] + 1);
            solution = numbers[0] - numbers[1];
            fireProblemText.text = numbers[0].ToString() + "-" + numbers[1].ToString();
        }
        else if (mathSign >= 2)
        {
            numbers[0] = Random.Range(0, 5);
            numbers[1] = Random.Range(0, 2);
            solution = numbers[0] * numbers[1];
            fireProblemText.text = numbers[0].ToString() + "X" + numbers[1].ToString();
        }
    }
    public void CheckAnswer(int firewoodVal)
    {
        problemAnswered = true;
        if(firewoodVal == solution)
        {
            // A correct answer earns the rounded seconds left times a random factor from 1 to
            // currentRound + 1. For example, 42.6 s left in round 3 gives 43 times 1 to 4, which
            // is 43 to 172 points.
            campingMan.UpdateScore(Mathf.RoundToInt(campingMan.roundTimeLeft) * Mathf.RoundToInt(Random.Range(1f, campingMan.currentRound + 1)));
            StartCoroutine(campingMan.CorrectAnswer());
            fireProblemText.color = Color.green;
        }
        else if(firewoodVal != solution)
        {
            // UpdateScore clamps the total at zero, so this penalty never makes the score
            // negative.
            campingMan.UpdateScore(-100);
            StartCoroutine(campingMan.FailedProblem());
            fireProblemText.color = Color.magenta;
        }
    }
}
