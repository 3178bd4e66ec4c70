/*
 * Turns a notebook into a collectible that the player aims at and interacts with to open a math
 * quiz. On pickup the notebook drops out of sight, GameController is told, and a MathGame is
 * spawned and wired to this notebook and the player's position. In Endless mode a collected
 * notebook runs a 90-second countdown only while the player is more than 50 units away, then rises
 * back and plays its sound. After a short delay, Start picks the 2D sprite or the 3D model, using
 * the spooky variants in Halloween mode when both are assigned.
 */
using UnityEngine;

public class Notebook : MonoBehaviour
{
    public float distance;
    public GameController gameController;
    public Notebook notebook;
    public float respawnTime;
    public bool wasCollected;
    public Transform player;
    public GameObject mathGame;
    public AudioSource audioDevice;

    public bool fromMathMachine;

    public GameObject nb2dSprite, nb3dModel;
    public GameObject nb2dSpookySprite, nb3dSpookyModel;

    public bool studentRaceNb;

    public void Start()
    {
        Invoke("CheckIf2DMode", 0.01f);
    }

    public void Update()
    {
        if(gameController.mode == "Endless")
        {
            // The timer only runs while the player is over 50 units away, so standing near the
            // notebook pauses it; a fresh value of 90 needs 90 seconds spent away.
            if(respawnTime > 0)
            {
                if((transform.position - player.position).magnitude > 50f)
                {
                    respawnTime -= Time.deltaTime;
                }
            }
            else if(wasCollected)
            {
                // Lifts the notebook from y -15 back to y 5.
                transform.position = new Vector3(transform.position.x, 5, transform.position.z);
                wasCollected = false;
                audioDevice.Play();
            }
        }

        if(!Application.isMobilePlatform)
        {
            // A mouse click and the controller interact both count, but neither works while the
            // game is paused at timeScale 0.
            if((Input.GetMouseButtonDown(0) && Time.timeScale != 0f || gameController.playerScript.controllerInteract && Time.timeScale != 0f))
            {
                RaycastHit hit;
                // The ray goes through the screen centre and must hit this notebook, tagged
                // Notebook, while reach is measured from the player to this notebook;
                // studentRaceNb notebooks are never picked up here.
                if(Physics.Raycast(Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0)), out hit) && hit.transform == transform && hit.transform.tag == "Notebook" & Vector3.Distance(player.position, transform.position) <= distance && !studentRaceNb)
                {
                    // The notebook is moved under the floor instead of being disabled, so Update
                    // keeps running and can count down the respawn timer.
                    transform.position = new Vector3(transform.position.x, -15f, transform.position.z);
                    wasCollected = true;
                    respawnTime = 90f;
                    gameController.CollectNotebook();
                    // The spawned quiz gets the controller, the notebook reference and the
                    // player's position at the moment of pickup.
                    GameObject m = Instantiate(mathGame);
                    m.GetComponent<MathGame>().gameController = gameController;
                    m.GetComponent<MathGame>().notebook = notebook;
                    m.GetComponent<MathGame>().playerPosition = player.position;
                }
            }
        }
        else
        {
            RaycastHit hit;
            // On mobile the player's isInteracting flag replaces click and controller input, and
            // the rest matches the desktop branch.
            if(gameController.playerScript.isInteracting && Time.timeScale != 0f && Physics.Raycast(Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0)), out hit) && hit.transform == transform && hit.transform.tag == "Notebook" & Vector3.Distance(player.position, transform.position) <= distance && !studentRaceNb)
            {
                transform.position = new Vector3(transform.position.x, -15f, transform.position.z);
                wasCollected = true;
                respawnTime = 90f;
                gameController.CollectNotebook();
                GameObject m = Instantiate(mathGame);
                m.GetComponent<MathGame>().gameController = gameController;
                m.GetComponent<MathGame>().notebook = notebook;
                m.GetComponent<MathGame>().playerPosition = player.position;
            }
        }
    }

    public void CheckIf2DMode()
    {
        // Every variant is cleared first, so exactly one of them ends up active below.
        DeactivateSpriteAndModel();

        if(gameController.in2dMode)
        {
            if(!gameController.halloweenMode)
            {
                nb2dSprite.SetActive(true);
                nb3dModel.SetActive(false);
            }
            else if(nb2dSpookySprite != null && nb3dSpookyModel != null)
            {
                nb2dSpookySprite.SetActive(true);
                nb3dSpookyModel.SetActive(false);
            }
            else
            {
                nb2dSprite.SetActive(true);
                nb3dModel.SetActive(false);
            }
        }
        else
        {
            if(!gameController.halloweenMode)
            {
                nb2dSprite.SetActive(false);
                nb3dModel.SetActive(true);
            }
            else if(nb2dSpookySprite != null && nb3dSpookyModel != null)
            {
                nb2dSpookySprite.SetActive(false);
                nb3dSpookyModel.SetActive(true);
            }
            else
            {
                nb2dSprite.SetActive(false);
                nb3dModel.SetActive(true);
            }
        }

        // Either player-data flag forces fromMathMachine on, and this method never clears it.
        if(gameController.playerDataMan.playerData.yctpDisabled && !fromMathMachine)
        {
            fromMathMachine = true;
        }

        if(gameController.playerDataMan.playerData.spookyMode && !fromMathMachine)
        {
            fromMathMachine = true;
        }
    }

    public void DeactivateSpriteAndModel()
    {
        nb2dSprite.SetActive(false);
        nb3dModel.SetActive(false);

        if(nb2dSpookySprite != null && nb3dSpookyModel != null)
        {
            nb2dSpookySprite.SetActive(false);
            nb3dSpookyModel.SetActive(false);
        }
    }
}
