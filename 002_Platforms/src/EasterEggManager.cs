/*
 * Loads the EasterEggEnd scene when a Player-tagged collider enters this trigger and
 * easterEggsLeft is at or below zero; otherwise entering does nothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EasterEggManager : MonoBehaviour
{
    public MeshRenderer outElevator;
    public Material elevatorMat;
    public int easterEggsLeft;
    public GameController gameController;

    public void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            if (easterEggsLeft <= 0)
            {
                SceneManager.LoadScene("EasterEggEnd");
            }
        }
    }
}
