/*
 * Refills the player's stamina to its maximum when the player interacts while aiming the
 * screen-center ray at this fountain, tagged Drinking Fountain, and standing within distance of
 * it. On desktop the interaction is a left click or controller interact; on mobile it is the
 * action flag. Nothing happens while time is paused or when stamina is already full.
 */
using UnityEngine;

public class WaterFountain : MonoBehaviour
{
	public Player playerScript;
	public Transform player;
	public float distance;

	public void Update()
	{
		//If on PC, you press left click while looking at the fountain to heal completely
		if (!Application.isMobilePlatform && (Input.GetMouseButtonDown(0) && Time.timeScale != 0 || (playerScript.controllerInteract && Time.timeScale != 0)) &&
			Physics.Raycast(Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0)), out RaycastHit hit) &&
			hit.transform == transform && hit.transform.tag == "Drinking Fountain" && (Vector3.Distance(player.position, transform.position) <= distance) && playerScript.currentStamina < playerScript.maxStamina)
			playerScript.currentStamina = playerScript.maxStamina;

		//If on mobile, you press the action button to heal
		else if (Application.isMobilePlatform && playerScript.isInteracting && Time.timeScale != 0 && Physics.Raycast(Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0)), out RaycastHit mobileHit) && mobileHit.transform == transform && mobileHit.transform.tag == "Drinking Fountain" && (Vector3.Distance(player.position, transform.position) <= distance) && playerScript.currentStamina < playerScript.maxStamina)
			playerScript.currentStamina = playerScript.maxStamina;
	}
}
