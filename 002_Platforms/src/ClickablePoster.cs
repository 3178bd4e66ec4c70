/*
 * Opens urlToOpen when the player aims the screen-centre ray at the collider named objectName from
 * within 6 units and interacts.
 */
using UnityEngine;

public class ClickablePoster : MonoBehaviour
{
    public Transform playerTransform;

    public string objectName;

    public string urlToOpen;

    public Player playerScript;

    public void Update()
    {
        // Desktop uses the left mouse button and mobile uses the Player's isInteracting flag. Both
        // ignore input while the game is paused.
        if (!Application.isMobilePlatform)
        {
            if (Input.GetMouseButtonDown(0) && Time.timeScale != 0 && Physics.Raycast(Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0)), out RaycastHit raycastHit) && raycastHit.collider.name == objectName && Vector3.Distance(playerTransform.position, raycastHit.transform.position) <= 6f)
            {
                Application.OpenURL(urlToOpen);
                return;
            }
        }
        else
        {
            if (playerScript.isInteracting && Time.timeScale != 0 && Physics.Raycast(Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0)), out RaycastHit raycastHit2) && raycastHit2.collider.name == objectName && Vector3.Distance(playerTransform.position, raycastHit2.transform.position) <= 6f)
            {
                Application.OpenURL(urlToOpen);
                return;
            }
        }
    }
}
