/*
 * A numbered balloon that answers its machine. When the player interacts while aiming the screen
 * centre at this balloon, tagged MathBalloon, and is within distance of it, it sends its value
 * to the machine's CheckAnswer and destroys itself.
 */
using UnityEngine;
using TMPro;

public class MathMachineBalloon : MonoBehaviour
{
    public int value;
    public AudioSource mmbAudio;
    public AudioClip mmbPop;
    public Transform player;
    public float distance;
    public SphereCollider mmbCollider;
    public GameController gameController;
    public MathMachine mathMachine;

    public void Update()
    {
        // Desktop accepts a left click or a controller interact, while mobile uses isInteracting.
        // Both paths ignore input while timeScale is 0.
        if (!Application.isMobilePlatform)
        {
            if ((Input.GetMouseButtonDown(0) && Time.timeScale != 0f || gameController.playerScript.controllerInteract && Time.timeScale != 0f) && Physics.Raycast(UnityEngine.Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0f)), out RaycastHit hit) && hit.transform == transform && hit.transform.tag == "MathBalloon" & Vector3.Distance(player.position, transform.position) <= distance)
            {
                mathMachine.CheckAnswer(value);
                Destroy(gameObject);
            }
        }
        else
        {
            if (gameController.playerScript.isInteracting && Time.timeScale != 0f)
            {
                if (Physics.Raycast(UnityEngine.Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0f)), out RaycastHit hit) && hit.transform == transform && hit.transform.tag == "MathBalloon" & Vector3.Distance(player.position, transform.position) <= distance)
                {
                    mathMachine.CheckAnswer(value);
                    Destroy(gameObject);
                }
            }
        }
    }
    public void PopMathBalloon()
    {
        mmbAudio.PlayOneShot(mmbPop);
        // Destruction is delayed by the clip's length so the pop sound finishes playing.
        Destroy(gameObject, mmbPop.length);
    }
    public void DisableCollider()
    {
        mmbCollider.enabled = false;
    }
}
