/*
 * On-screen keypad that writes into the MathGame's answer field and submits it, and ignores all
 * input while that field is not interactable. It also slides in and out through animator triggers.
 */
using UnityEngine.UI;
using UnityEngine;

public class NumberPad : MonoBehaviour
{
    public MathGame mathGame;
    public Animator numPadAnim;
    public bool extended;
    public RawImage numPadImage;
    public Texture[] numPadTextures;

    public void Start()
    {
        extended = true;

        if(Application.isMobilePlatform)
        {
            // Index 1 holds the mobile texture and index 0 the desktop one.
            numPadImage.texture = numPadTextures[1];
        }
        else
        {
            numPadImage.texture = numPadTextures[0];
        }
    }

    public void ToggleNumpad()
    {
        if(extended)
        {
            numPadAnim.SetTrigger("NPRetract");
            extended = false;
        }
        else if (!extended)
        {
            numPadAnim.SetTrigger("NPExtend");
            extended = true;
        }
    }

    public void InsertNumber(int num)
    {
        if(mathGame.answerInput.interactable)
        {
            // Button codes: 10 clears the field, 11 puts a minus sign in front, and 0 to 9 append
            // that digit.
            if(num == 10)
            {
                mathGame.answerInput.text = string.Empty;
                return;
            }

            if(num == 11)
            {
                mathGame.answerInput.text = "-" + mathGame.answerInput.text;
                return;
            }

            mathGame.answerInput.text += num.ToString();
        }
    }

    public void SubmitAnswer()
    {
        // Submitting is blocked while the field is not interactable.
        if(mathGame.answerInput.interactable)
        {
            mathGame.questionInProgress = false;
            mathGame.CheckAnswer();
        }
    }
}
