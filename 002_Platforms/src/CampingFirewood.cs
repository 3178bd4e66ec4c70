/*
 * Each firewood piece shows its number. Clicking it from within 6 units while empty-handed hides
 * the piece and hands its value to CampingManager.PickupFirewood, where a campfire later reads it.
 */
using UnityEngine;
using TMPro;
public class CampingFirewood : MonoBehaviour
{
    public CampingManager campingMan;

    public TextMeshPro firewoodNumText;

    public int firewoodValue;

    public void Start()
    {
        firewoodNumText.text = firewoodValue.ToString();
    }
    public void Update()
    {
        if ((Input.GetMouseButtonDown(0) && Time.timeScale != 0) || (campingMan.player.controllerInteract && Time.timeScale != 0))
        {
            if (Physics.Raycast(Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0)), out RaycastHit raycastHit))
            {
                // pickedUpFirewood limits the player to one carried piece. The manager clears it
                // in its correct-answer, failed-round and new-fire coroutines.
                if (raycastHit.transform == transform && raycastHit.transform.name.Contains("Firewood") & Vector3.Distance(campingMan.playerTransform.position, gameObject.transform.position) <= 6f && !campingMan.pickedUpFirewood)
                {
                    raycastHit.transform.gameObject.SetActive(false);
                    campingMan.PickupFirewood(firewoodValue);
                }
            }
        }
    }
}
