/*
 * Runs a three-question spoken arithmetic quiz, timed entirely in unscaled time. Start launches
 * ProblemOne. Each problem coroutine reveals its operands one at a time and queues narration
 * clips, which Update plays back one by one. While a slot's problemReady flag is false, Update
 * fills that slot with random placeholders. Pressing Return while questionInProgress is set calls
 * CheckAnswer, which applies secret codes, grades the answer, colours a result marker and starts
 * the next problem coroutine. After the third answer, Update counts endDelay down and then
 * destroys the quiz object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MathGame : MonoBehaviour
{
    public GameController gameController;
    public Notebook notebook;
    public Vector3 playerPosition;
    public RawImage[] results;
    public InputField answerInput;
    public TMP_Text[] problemTexts;
    public Animator baldiFeed;
    public GameObject baldiFeedObject;
    public AudioClip[] baldiMathIntros; //0= Keyboard / 1= Controller and Touch
    public AudioClip baldiMathEquals;
    public AudioClip[] baldiMathEnums; //0= Plus / 1= Minus / 2= Multiplication
    /// <summary>
    /// Indexed by the rounded operand, so it needs a clip for every value from 0 through 9.
    /// </summary>
    public AudioClip[] baldiMathNumbers;
    public AudioClip[] baldiMathProblems; //0 = Problem1 / 1 = Problem2 / 2 = Problem3 / 3 = ImpossibleProblem
    public AudioClip[] baldiMathPraises; //0 = Good / 1 = Great / 2 = Excellent / 3 = NiceJob
    public AudioClip baldiScreech;
    public float endDelay;
    /// <summary>
    /// Count of graded answers, from 0 to 3. It goes up once per answer, right or wrong, and serves
    /// as a 1-based index into results, so the answer to problem n colours results[n-1].
    /// </summary>
    private int problem;
    public float number1;
    public float number2;
    public int sign;
    /// <summary>
    /// Graded by comparing its ToString with the typed text exactly. For example, 7 - 9 gives -2,
    /// which must be typed as "-2"; "02" or "- 2" fails.
    /// </summary>
    public float solution;
    public TMP_Text currentProblemText;
    /// <summary>
    /// Set only once a problem's last operand is on screen, so Return cannot grade an answer while
    /// the problem is still being read out.
    /// </summary>
    public bool questionInProgress;
    /// <summary>
    /// One flag each for first number, sign and second number. While a flag is false, Update cycles
    /// random content in that slot.
    /// </summary>
    public bool[] problemReady;
    /// <summary>
    /// Chosen in Start from the notebook count. ProblemThree reads it to decide whether to pose an
    /// unanswerable question.
    /// </summary>
    public bool impossibleMode;
    /// <summary>
    /// Set only by the impossible branch of ProblemThree; it makes the correct-answer branch of
    /// CheckAnswer unreachable.
    /// </summary>
    public bool impossibleQuestion;
    /// <summary>
    /// Latched on the first miss. It selects the angry closing text and keeps the Angry trigger
    /// from firing more than once.
    /// </summary>
    public bool wrongAnswer;
    /// <summary>
    /// One countdown shared by all three flickering slots.
    /// </summary>
    public float randomizeDelay;
    /// <summary>
    /// Number of queued clips, which is also the next free index in audioQueue.
    /// </summary>
    private int audioInQueue;
    public AudioSource mathGameAudio;
    public RectTransform[] mathGameRects; // 0 = mathSigns / 1 = mainInputField
    public GameObject playerPortrait;
    public Image playerPortImage;
    public Sprite[] playerPortSprites;
    public GameObject secretMessageBox;
    public TMP_Text secretMessageText;

    /// <summary>
    /// Fixed first-in, first-out buffer of 20 slots; only the first audioInQueue entries are ever
    /// read.
    /// </summary>
    private AudioClip[] audioQueue = new AudioClip[20];

    public void Start()
    {
        gameController.ActivateMathGame();
        // Each channel is at least 0.1, so each marker starts as a random opaque colour that is
        // never black; CheckAnswer later overwrites it with green or red.
        results[0].color = new Color(UnityEngine.Random.Range(0.1f, 1f), UnityEngine.Random.Range(0.1f, 1f), UnityEngine.Random.Range(0.1f, 1f), 1);
        results[1].color = new Color(UnityEngine.Random.Range(0.1f, 1f), UnityEngine.Random.Range(0.1f, 1f), UnityEngine.Random.Range(0.1f, 1f), 1);
        results[2].color = new Color(UnityEngine.Random.Range(0.1f, 1f), UnityEngine.Random.Range(0.1f, 1f), UnityEngine.Random.Range(0.1f, 1f), 1);
        // A notebook flagged fromMathMachine gets no quiz: the math game is deactivated and this
        // object is destroyed instead of starting ProblemOne.
        if (!notebook.fromMathMachine)
        {
            StartCoroutine(ProblemOne());
        }
        else if (notebook.fromMathMachine)
        {
            System.GC.Collect();
            gameController.DeactivateMathGame();
            Destroy(gameObject);
        }
        // More than one collected notebook turns on impossible mode. It is set after ProblemOne
        // has started, which is fine because only ProblemThree reads it, several seconds and two
        // answers later.
        if (gameController.currentNotebooks <= 1)
        {
            impossibleMode = false;
        }
        else if (gameController.currentNotebooks > 1)
        {
            impossibleMode = true;
        }
        if (gameController.spoopMode == true)
        {
            baldiFeedObject.SetActive(false);
        }
        // Forces a y scale of -1 on the sign row and the input field while keeping their x and z,
        // which flips them vertically.
        if (gameController.mode == "Upside Down")
        {
            mathGameRects[0].localScale = new Vector3(mathGameRects[0].localScale.x, -1f, mathGameRects[0].localScale.z);
            mathGameRects[1].localScale = new Vector3(mathGameRects[1].localScale.x, -1f, mathGameRects[1].localScale.z);
        }
        // The portrait appears only when the player data option is enabled.
        if (gameController.playerDataMan.playerData.yctpPlayerPortrait == true)
        {
            GetPlayerPortrait();
        }
    }
    /// <summary>
    /// Shows the portrait and picks a sprite by exact match on the current player name, mapping the
    /// six listed names to sprites 0 to 5. Any other name leaves the image's existing sprite in
    /// place.
    /// </summary>
    public void GetPlayerPortrait()
    {
        playerPortrait.SetActive(true);
        if (gameController.playerScript.currentPlayer == "Johnny")
        {
            playerPortImage.sprite = playerPortSprites[0];
        }
        else if (gameController.playerScript.currentPlayer == "Jake")
        {
            playerPortImage.sprite = playerPortSprites[1];
        }
        else if (gameController.playerScript.currentPlayer == "Joseph")
        {
            playerPortImage.sprite = playerPortSprites[2];
        }
        else if (gameController.playerScript.currentPlayer == "Zolt")
        {
            playerPortImage.sprite = playerPortSprites[3];
        }
        else if (gameController.playerScript.currentPlayer == "Kyle")
        {
            playerPortImage.sprite = playerPortSprites[4];
        }
        else if (gameController.playerScript.currentPlayer == "Rapparep Lol")
        {
            playerPortImage.sprite = playerPortSprites[5];
        }
        // In upside-down mode the portrait is flipped and moved to a fixed local position.
        if (gameController.mode == "Upside Down")
        {
            mathGameRects[2].localScale = new Vector3(mathGameRects[1].localScale.x, -1f, mathGameRects[1].localScale.z);
            mathGameRects[2].localPosition = new Vector2(-500f, -70f);
        }
    }
    public void Update()
    {
        // The Talking animation follows whether the source is playing. When the source is idle,
        // the next queued clip starts, except in spoop mode, where the queue is left unplayed.
        if (!mathGameAudio.isPlaying)
        {
            if (audioInQueue > 0 && gameController.spoopMode == false)
            {
                PlayQueue();
            }
            baldiFeed.SetBool("Talking", false);
        }
        else if (mathGameAudio.isPlaying)
        {
            baldiFeed.SetBool("Talking", true);
        }
        // Each slot not yet revealed shows a random value, refreshed every 0.1 s of unscaled time
        // so the flicker continues even when timeScale is 0.
        if (!problemReady[0])
        {
            if (randomizeDelay > 0)
            {
                randomizeDelay -= Time.unscaledDeltaTime * 1f;
            }
            else if (randomizeDelay <= 0)
            {
                randomizeDelay = 0.1f;
                // Rounding a float from Range(0f, 9f) yields a digit from 0 to 9.
                problemTexts[0].text = Mathf.RoundToInt(UnityEngine.Random.Range(0f, 9f)).ToString();
            }
        }
        if (!problemReady[1])
        {
            if (randomizeDelay > 0)
            {
                randomizeDelay -= Time.unscaledDeltaTime * 1f;
            }
            else if (randomizeDelay <= 0)
            {
                randomizeDelay = 0.1f;
                // Integer Range(0, 3) returns 0, 1 or 2, matching the sign mapping used by the
                // problem coroutines, where "_" is shown for subtraction.
                float signNumber = Mathf.RoundToInt(UnityEngine.Random.Range(0, 3));
                if (signNumber == 0)
                {
                    problemTexts[1].text = "+";
                }
                else if (signNumber == 1)
                {
                    problemTexts[1].text = "_";
                }
                else if (signNumber >= 2)
                {
                    problemTexts[1].text = "X";
                }
            }
        }
        if (!problemReady[2])
        {
            if (randomizeDelay > 0)
            {
                randomizeDelay -= Time.unscaledDeltaTime * 1f;
            }
            else if (randomizeDelay <= 0)
            {
                randomizeDelay = 0.1f;
                problemTexts[2].text = Mathf.RoundToInt(UnityEngine.Random.Range(0f, 9f)).ToString();
            }
        }
        if (questionInProgress && Input.GetKeyDown(KeyCode.Return))
        {
            questionInProgress = false;
            CheckAnswer();
        }
        // After the third graded answer, endDelay counts down in real seconds; then a garbage
        // collection is forced, the math game is deactivated and this object is destroyed.
        if (problem >= 3)
        {
            endDelay -= 1f * Time.unscaledDeltaTime;
            if (endDelay <= 0f)
            {
                System.GC.Collect();
                gameController.DeactivateMathGame();
                Destroy(gameObject);
            }
        }
    }
    public void CheckAnswer()
    {
        // Stopping playback and emptying the queue drops any narration still pending, so the
        // praise queued below plays next.
        mathGameAudio.Stop();
        ClearAudioQueue();
        // Secret codes are checked before grading. Operands from 0 to 9 give solutions from -9 to
        // 81, and no code equals any of them, so entering a code also counts as a wrong answer.
        if (answerInput.text == "6721")
        {
            StartCoroutine(ShowSecretMessage("Wow A Secret Code!", Color.yellow));
        }
        if (answerInput.text == "1320")
        {
            StartCoroutine(ShowSecretMessage("GET A FREE BSODA!", Color.blue));
            gameController.CollectItem(2);
        }
        if (answerInput.text == "11522")
        {
            StartCoroutine(ShowSecretMessage("A FREE DOLLAR!", Color.green));
            gameController.CollectItem(3);
        }
        // Has an effect only while Baldi is active: it sets errorOccurred on him and swaps the
        // skybox.
        if (answerInput.text == "99")
        {
            if (gameController.baldi.isActiveAndEnabled == true)
            {
                StartCoroutine(ShowSecretMessage("A Fatal Error Has Occurred In Baldi.cs", Color.red));
                gameController.baldi.errorOccurred = true;
                RenderSettings.skybox = gameController.skyboxMaterials[5];
            }
        }
        if (answerInput.text == "1999")
        {
            StartCoroutine(ShowSecretMessage("Initiating 99 Skybox...", Color.red));
            RenderSettings.skybox = gameController.skyboxMaterials[2];
        }
        // Applies the same flips as Start and GetPlayerPortrait, and stores the mode on the game
        // controller, where it stays after this quiz closes.
        if (answerInput.text == "53045")
        {
            StartCoroutine(ShowSecretMessage("It's All Upside Down!!!", Color.white));
            gameController.mode = "Upside Down";
            mathGameRects[0].localScale = new Vector3(mathGameRects[0].localScale.x, -1f, mathGameRects[0].localScale.z);
            mathGameRects[1].localScale = new Vector3(mathGameRects[1].localScale.x, -1f, mathGameRects[1].localScale.z);
            mathGameRects[2].localScale = new Vector3(mathGameRects[1].localScale.x, -1f, mathGameRects[1].localScale.z);
            mathGameRects[2].localPosition = new Vector2(-500f, -70f);
        }
        if (answerInput.text == "72821")
        {
            StartCoroutine(ShowSecretMessage("The Evil Student Trio Is Coming!", Color.red));
            gameController.evilStudents[0].SetActive(true);
            gameController.evilStudents[1].SetActive(true);
            gameController.evilStudents[2].SetActive(true);
            gameController.UnlockGamejoltTrophy(162579, true, false);
        }
        if (answerInput.text == "852021")
        {
            StartCoroutine(ShowSecretMessage("Have A Unique One Of A Kind BALLOON!", Color.white));
            gameController.ActivateSpecialBalloon();
        }
        if (answerInput.text == "70483")
        {
            StartCoroutine(ShowSecretMessage("Free CAKE Is Being Served In The Cafeteria!", Color.yellow));
            gameController.ActivateCafeteriaCakes();
        }
        // An answer counts as correct only when the text matches and the question is not the
        // impossible one, so the impossible question is always graded wrong.
        if (answerInput.text == solution.ToString() && !impossibleQuestion)
        {
            // problem is incremented first, so results[problem - 1] is the marker for the question
            // just answered; after the first answer, problem is 1 and results[0] turns green.
            problem++;
            results[problem - 1].color = Color.green;
            if (problem == 1)
            {
                if (!gameController.spoopMode)
                {
                    int praise = UnityEngine.Random.Range(0, baldiMathPraises.Length);
                    QueueAudio(baldiMathPraises[praise]);
                }
                StartCoroutine(ProblemTwo());
            }
            else if (problem == 2)
            {
                if (!gameController.spoopMode)
                {
                    int praise = UnityEngine.Random.Range(0, baldiMathPraises.Length);
                    QueueAudio(baldiMathPraises[praise]);
                }
                StartCoroutine(ProblemThree());
            }
            else if (problem == 3)
            {
                // A correct third answer after an earlier miss still gets the angry ending,
                // because wrongAnswer stays latched.
                if (!wrongAnswer)
                {
                    if (!gameController.spoopMode)
                    {
                        int praise = UnityEngine.Random.Range(0, baldiMathPraises.Length);
                        QueueAudio(baldiMathPraises[praise]);
                    }
                    answerInput.interactable = false;
                    answerInput.text = string.Empty;
                    // Integer Range(0, 3) picks one of three closing messages with equal chance.
                    int closingMessage = UnityEngine.Random.Range(0, 3);
                    if (closingMessage == 0)
                    {
                        currentProblemText.text = "Good Job!";
                    }
                    if (closingMessage == 1)
                    {
                        currentProblemText.text = "Have You Tried\n Entering 99 Yet?";
                    }
                    if (closingMessage >= 2)
                    {
                        currentProblemText.text = "Great Work Player!";
                    }
                }
                else
                {
                    answerInput.interactable = false;
                    answerInput.text = string.Empty;
                    // The text is turned red only outside impossible mode, because ProblemThree
                    // already made it red in that mode.
                    if (!impossibleMode)
                    {
                        currentProblemText.color = Color.red;
                    }
                    int closingMessage = UnityEngine.Random.Range(0, 3);
                    if (closingMessage == 0)
                    {
                        currentProblemText.text = "I'm Getting Angry...";
                    }
                    if (closingMessage == 1)
                    {
                        currentProblemText.text = "Why Have You Failed???";
                    }
                    if (closingMessage >= 2)
                    {
                        currentProblemText.text = "Wrong Answers Make\n Me Faster...";
                    }
                }
            }
            // After the final problem the flags stay true, so the last problem remains on screen.
            // Otherwise the slots flicker until the next coroutine reveals them.
            if (problem < 3)
            {
                problemReady[0] = false;
                problemReady[1] = false;
                problemReady[2] = false;
            }
        }
        else
        {
            // Wrong-answer path, also taken by every impossible question.
            problem++;
            results[problem - 1].color = Color.red;
            // The first miss switches the game into spoop mode, after which Update no longer plays
            // queued narration.
            if (!gameController.spoopMode)
            {
                gameController.ActivateSpoopMode();
            }
            if (!wrongAnswer)
            {
                wrongAnswer = true;
                baldiFeed.SetTrigger("Angry");
            }
            if (problem == 1)
            {
                StartCoroutine(ProblemTwo());
            }
            else if (problem == 2)
            {
                StartCoroutine(ProblemThree());
            }
            else if (problem == 3)
            {
                answerInput.interactable = false;
                answerInput.text = string.Empty;
                if (!impossibleMode)
                {
                    currentProblemText.color = Color.red;
                }
                int closingMessage = UnityEngine.Random.Range(0, 3);
                if (closingMessage == 0)
                {
                    currentProblemText.text = "I'm Getting Angry...";
                }
                if (closingMessage == 1)
                {
                    currentProblemText.text = "Why Have You Failed???";
                }
                if (closingMessage >= 2)
                {
                    currentProblemText.text = "Wrong Answers Make\n Me Faster...";
                }
            }
            // Unlike the correct path, the slots are reset even after the third problem, so the
            // display flickers while endDelay runs out.
            problemReady[0] = false;
            problemReady[1] = false;
            problemReady[2] = false;
        }
    }
    /// <summary>
    /// Reads a problem out in steps 1.5 real seconds apart: first operand, then sign, then second
    /// operand followed by "equals". Setting each problemReady flag reveals that slot and stops its
    /// flicker. The input field stays locked until the solution is computed, and only then is
    /// questionInProgress set.
    /// </summary>
    public IEnumerator ProblemOne()
    {
        answerInput.text = string.Empty;
        answerInput.interactable = false;
        // The intro clip plays only while at most one notebook is collected. The keyboard variant
        // is used unless the platform is mobile or controller input is on.
        if (gameController.currentNotebooks <= 1)
        {
            if (Application.isMobilePlatform)
            {
                QueueAudio(baldiMathIntros[1]);
            }
            else if (!gameController.playerDataMan.playerData.controllerInput)
            {
                QueueAudio(baldiMathIntros[0]);
            }
            else if (gameController.playerDataMan.playerData.controllerInput)
            {
                QueueAudio(baldiMathIntros[1]);
            }
        }
        currentProblemText.text = "Math Problem #1";
        QueueAudio(baldiMathProblems[0]);
        yield return new WaitForSecondsRealtime(1.5f);
        // The operand is a rounded digit from 0 to 9, and the same value indexes its spoken number
        // clip.
        number1 = Mathf.RoundToInt(UnityEngine.Random.Range(0f, 9f));
        problemReady[0] = true;
        problemTexts[0].text = number1.ToString();
        QueueAudio(baldiMathNumbers[Mathf.RoundToInt(number1)]);
        yield return new WaitForSecondsRealtime(1.5f);
        // 0 is plus, 1 is minus and 2 is times; the same value indexes baldiMathEnums.
        sign = UnityEngine.Random.Range(0, 3);
        problemReady[1] = true;
        if (sign == 0)
        {
            problemTexts[1].text = "+";
        }
        else if (sign == 1)
        {
            problemTexts[1].text = "_";
        }
        else if (sign >= 2)
        {
            problemTexts[1].text = "X";
        }
        QueueAudio(baldiMathEnums[sign]);
        yield return new WaitForSecondsRealtime(1.5f);
        number2 = Mathf.RoundToInt(UnityEngine.Random.Range(0f, 9f));
        problemReady[2] = true;
        problemTexts[2].text = number2.ToString();
        QueueAudio(baldiMathNumbers[Mathf.RoundToInt(number2)]);
        QueueAudio(baldiMathEquals);
        // Example: 4, sign 2 and 7 give 28. Subtraction can go negative: 3 - 8 gives -5.
        if (sign == 0)
        {
            solution = number1 + number2;
        }
        else if (sign == 1)
        {
            solution = number1 - number2;
        }
        else if (sign >= 2)
        {
            solution = number1 * number2;
        }
        answerInput.interactable = true;
        questionInProgress = true;
    }
    /// <summary>
    /// Same sequence as ProblemOne under the "Math Problem #2" heading, without the intro clip.
    /// </summary>
    public IEnumerator ProblemTwo()
    {
        answerInput.text = string.Empty;
        answerInput.interactable = false;
        currentProblemText.text = "Math Problem #2";
        QueueAudio(baldiMathProblems[1]);
        yield return new WaitForSecondsRealtime(1.5f);
        number1 = Mathf.RoundToInt(UnityEngine.Random.Range(0f, 9f));
        problemReady[0] = true;
        problemTexts[0].text = number1.ToString();
        QueueAudio(baldiMathNumbers[Mathf.RoundToInt(number1)]);
        yield return new WaitForSecondsRealtime(1.5f);
        sign = UnityEngine.Random.Range(0, 3);
        problemReady[1] = true;
        if (sign == 0)
        {
            problemTexts[1].text = "+";
        }
        else if (sign == 1)
        {
            problemTexts[1].text = "_";
        }
        else if (sign >= 2)
        {
            problemTexts[1].text = "X";
        }
        QueueAudio(baldiMathEnums[sign]);
        yield return new WaitForSecondsRealtime(1.5f);
        number2 = Mathf.RoundToInt(UnityEngine.Random.Range(0f, 9f));
        problemReady[2] = true;
        problemTexts[2].text = number2.ToString();
        QueueAudio(baldiMathNumbers[Mathf.RoundToInt(number2)]);
        QueueAudio(baldiMathEquals);
        if (sign == 0)
        {
            solution = number1 + number2;
        }
        else if (sign == 1)
        {
            solution = number1 - number2;
        }
        else if (sign >= 2)
        {
            solution = number1 * number2;
        }
        answerInput.interactable = true;
        questionInProgress = true;
    }
    /// <summary>
    /// Outside impossible mode, follows the same sequence as ProblemOne.
    /// </summary>
    public IEnumerator ProblemThree()
    {
        if (!impossibleMode)
        {
            answerInput.text = string.Empty;
            answerInput.interactable = false;
            currentProblemText.text = "Math Problem #3";
            QueueAudio(baldiMathProblems[2]);
            yield return new WaitForSecondsRealtime(1.5f);
            number1 = Mathf.RoundToInt(UnityEngine.Random.Range(0f, 9f));
            problemReady[0] = true;
            problemTexts[0].text = number1.ToString();
            QueueAudio(baldiMathNumbers[Mathf.RoundToInt(number1)]);
            yield return new WaitForSecondsRealtime(1.5f);
            sign = UnityEngine.Random.Range(0, 3);
            problemReady[1] = true;
            if (sign == 0)
            {
                problemTexts[1].text = "+";
            }
            else if (sign == 1)
            {
                problemTexts[1].text = "_";
            }
            else if (sign >= 2)
            {
                problemTexts[1].text = "X";
            }
            QueueAudio(baldiMathEnums[sign]);
            yield return new WaitForSecondsRealtime(1.5f);
            number2 = Mathf.RoundToInt(UnityEngine.Random.Range(0f, 9f));
            problemReady[2] = true;
            problemTexts[2].text = number2.ToString();
            QueueAudio(baldiMathNumbers[Mathf.RoundToInt(number2)]);
            QueueAudio(baldiMathEquals);
            if (sign == 0)
            {
                solution = number1 + number2;
            }
            else if (sign == 1)
            {
                solution = number1 - number2;
            }
            else if (sign >= 2)
            {
                solution = number1 * number2;
            }
            answerInput.interactable = true;
            questionInProgress = true;
        }
        else if (impossibleMode)
        {
            // The impossible branch never writes the operands to problemTexts and never sets
            // problemReady, so all three slots keep flickering, and screech clips replace the
            // spoken numbers. A solution is still stored, but CheckAnswer rejects every answer
            // while impossibleQuestion is set.
            impossibleQuestion = true;
            answerInput.text = string.Empty;
            answerInput.interactable = false;
            currentProblemText.text = "Error Loading Problem";
            currentProblemText.color = Color.red;
            QueueAudio(baldiMathProblems[3]);
            yield return new WaitForSecondsRealtime(1.5f);
            number1 = Mathf.RoundToInt(UnityEngine.Random.Range(0f, 9f));
            QueueAudio(baldiScreech);
            yield return new WaitForSecondsRealtime(1.5f);
            sign = Mathf.RoundToInt(UnityEngine.Random.Range(0, 3));
            QueueAudio(baldiMathEnums[sign]);
            yield return new WaitForSecondsRealtime(1.5f);
            number2 = Mathf.RoundToInt(UnityEngine.Random.Range(0f, 9f));
            QueueAudio(baldiScreech);
            QueueAudio(baldiMathEquals);
            solution = Mathf.RoundToInt(number1 + number2);
            answerInput.interactable = true;
            questionInProgress = true;
        }
    }
    /// <summary>
    /// Writes at index audioInQueue and then advances the count, so the buffer holds at most 20
    /// clips.
    /// </summary>
    private void QueueAudio(AudioClip clip)
    {
        audioQueue[audioInQueue] = clip;
        audioInQueue++;
    }
    /// <summary>
    /// Plays the head of the queue. Update calls this only while the source is idle, so the clips
    /// play one after another.
    /// </summary>
    private void PlayQueue()
    {
        mathGameAudio.PlayOneShot(audioQueue[0]);
        UnqueueAudio();
    }
    /// <summary>
    /// Shifts the remaining entries down one slot and decrements the count. For example, [A, B, C]
    /// with count 3 becomes [B, C, C] with count 2, and the stale last slot is ignored until it is
    /// overwritten.
    /// </summary>
    private void UnqueueAudio()
    {
        for (int i = 1; i < audioInQueue; i++)
        {
            audioQueue[i - 1] = audioQueue[i];
        }
        audioInQueue--;
    }
    /// <summary>
    /// Resets only the count; old clips stay in the array but are never read before new QueueAudio
    /// calls overwrite them.
    /// </summary>
    private void ClearAudioQueue()
    {
        audioInQueue = 0;
    }
    /// <summary>
    /// Shows the message in the given colour for 4 real seconds, then blanks the text, resets its
    /// colour to white and hides the box.
    /// </summary>
    public IEnumerator ShowSecretMessage(string message, Color messageColor)
    {
        secretMessageBox.SetActive(true);
        secretMessageText.text = message;
        secretMessageText.color = messageColor;
        yield return new WaitForSecondsRealtime(4f);
        secretMessageText.text = "";
        secretMessageText.color = Color.white;
        secretMessageBox.SetActive(false);
    }
}
