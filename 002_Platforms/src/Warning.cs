/*
 * Prepares the warning screen shown before the main menu. It resets time and cursor state, makes
 * sure a save file exists, and switches controller input off in the profile. It also adapts the
 * text and the controller setup button for mobile and WebGL, and shows a pumpkin model when spooky
 * mode is saved. The start button then loads the main menu through the loading screen manager.
 */
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Warning : MonoBehaviour
{
	public LoadingScreenManager loadingScreen;              //Loading Screen Manager script
	public TMP_Text warningText;                            //Warning text betfore playing the game
	public TMP_Text setupControllerText;                    //Text under the Set Up Controller button
	public Button setupControllerButton;                    //Button that goes to the setup interface
	public GameObject jackOLantern;                         //Model of a freaky pumpking

	public PlayerDataManager playerDataMan;                 //Controls the save file

	public void Start()
	{
		Time.timeScale = 1f;                                //Resume time in case it was paused before
		Cursor.lockState = CursorLockMode.None;             //Stops cursor from being stuck in space when returning to this scene

		//Create the save file if one doesn't exist
		playerDataMan.LoadPlayerData();
		// Loading comes first so the profile in memory is filled; the file is written here only
		// when it is missing from the persistent data path.
		if (File.Exists(Application.persistentDataPath + "/" + playerDataMan.file) == false)
			playerDataMan.SavePlayerData();
		// Controller input is switched off and saved every time this screen starts, whatever the
		// profile held.
		playerDataMan.playerData.controllerInput = false;
		playerDataMan.SavePlayerData();

		//Rewrite the "Warning" text to make it work with platforms that don't display it
		if (Application.isMobilePlatform)
		{
			warningText.text = "<color=red><size=65>WARNING!</size></color>\nYou are about to play a remastered version of <color=green> Baldi's Fun New School</color>. If you have <color=red>not</color> played the original mod yet, I recommend you play it first. When your ready, <color=blue>tap</color> the button below to start playing!";
			setupControllerText.text = "Not Available On Mobile Devices";
			// Disabling the Button component stops it from reacting to clicks or taps, while it
			// stays visible.
			setupControllerButton.enabled = false;
		}
		else if (Application.platform == RuntimePlatform.WebGLPlayer)
		{
			setupControllerText.text = "Not Supported On WebGL";
			setupControllerButton.enabled = false;
		}

		//Check if Spooky Mode should be active
		if (playerDataMan.playerData.spookyMode)
			jackOLantern.SetActive(true);
		else
			jackOLantern.SetActive(false);
	}

	public void StartPlaying()                              //Click the button
	{
		loadingScreen.LoadALevel("Main Menu", true);
	}
}
