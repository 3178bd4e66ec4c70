/*
 * Lets the player pick up this item by aiming the screen-centre ray at it and pressing interact
 * while close enough. On desktop the trigger is the left mouse button or a controller flag, and on
 * mobile a touch flag. Both paths then hide the hit object, pass itemId to the game controller,
 * mark the apple for itemId 13, and save a first-ever-found flag with a sound. A delayed call
 * shows either the 2D or the 3D model to match the controller's mode.
 */
using UnityEngine;

public class ItemPickup : MonoBehaviour
{
    public GameController gameController;

    public Transform player;// By default set to the first person gameController player
    public float distance; // How far away player can stand and press the grab key to pick up an item
    public int itemId;
    public GameObject item3dModel;
    public GameObject item2dModel;

    // Start is called before the first frame update
    void Start()
    {
        // This runs a hundredth of a second later rather than inside Start, so in2dMode is read
        // after the scene's Start calls have run.
        Invoke("CheckIf2DMode", 0.01f);
    }


    void Update()
    {
        // Logic for non-mobile plafrom
        if (!Application.isMobilePlatform)
        {
            // Check mouse button 0
            if ((Input.GetMouseButtonDown(0)  && Time.timeScale != 0) || (gameController.playerScript.controllerInteract && Time.timeScale != 0))
            {
                // The ray goes from the main camera through the screen centre and reports the
                // first collider it hits. The hit object must be this pickup, tagged Item, and
                // the range test measures from the player to this pickup's own position.
                RaycastHit hit;


                // Check if physics raycasts               Raycast from middle of screen
                if (Physics.Raycast(Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0)), out hit))
                {
                    // Get tag
                    if (hit.transform == transform && hit.transform.tag == "Item" & Vector3.Distance(player.position, transform.position) <= distance)
                    {
                        // Disable
                        hit.transform.gameObject.SetActive(false);

                        // Collect
                        gameController.CollectItem(itemId);

                        // Set has apple
                        if (itemId == 13)
                        {
                            gameController.baldi.playerHasApple = true;
                        }

                        // Only play sound and save if player hasn't found it before
                        if (gameController.playerDataMan.playerData.itemFound[itemId] == 0)
                        {
                            // Set playerdata to say item has been found before
                            gameController.playerDataMan.playerData.itemFound[itemId] = 1;
                            // itemFound is saved and indexed by itemId, so itemId must lie within
                            // its length. Once an entry is saved as 1, later pickups of the same
                            // item in any session skip this save and sound.
                            gameController.playerDataMan.SavePlayerData();

                            // Play sounds
                            gameController.gcAudioSources[0].PlayOneShot(gameController.gcAudioClips[8]);
                        }
                    } // End of tag name check
                } // End of raycast
            }
        } // End of non-mobile platform logic
        // Start of mobile platform logic
        else
        {
            // This does the same steps as the desktop branch, but it is triggered by
            // playerScript.isInteracting instead of a mouse click or controller flag.
            if (gameController.playerScript.isInteracting && Time.timeScale != 0) 
            {
                RaycastHit hit;

                // Check if physics raycasts               Raycast from middle of screen
                if (Physics.Raycast(Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0)), out hit))
                {
                    // Get tag
                    if (hit.transform == transform && hit.transform.tag == "Item" & Vector3.Distance(player.position, transform.position) <= distance)
                    {
                        // Disable
                        hit.transform.gameObject.SetActive(false);

                        // Collect
                        gameController.CollectItem(itemId);

                        // Set has apple
                        if (itemId == 13)
                        {
                            gameController.baldi.playerHasApple = true;
                        }

                        // Only play sound and save if player hasn't found it before
                        if (gameController.playerDataMan.playerData.itemFound[itemId] == 0)
                        {
                            // Set playerdata to say item has been found before
                            gameController.playerDataMan.playerData.itemFound[itemId] = 1;
                            gameController.playerDataMan.SavePlayerData();

                            // Play sounds
                            gameController.gcAudioSources[0].PlayOneShot(gameController.gcAudioClips[8]);
                        }
                    }
                }
            }
        } // End of mobile platform logic
    }

    public void CheckIf2DMode()
    {
        // Exactly one of the two models stays active; when in2dMode is false, the 3D model is
        // used.
        if (gameController.in2dMode == true)
        {
            item2dModel.SetActive(true);
            item3dModel.SetActive(false);
        }
        else
        {
            item3dModel.SetActive(true);
            item2dModel.SetActive(false);
        }
    }
}
