using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UIElements;

public class ControllerSetup : MonoBehaviour
{
    public TMP_Text setupText; // Text for setup
    public ControllerInput cInput; // Get ControllerInput
    public GameObject[] buttonObjects; // Buttons for controller setup
    public bool inputChecking; // Bool for Input Checking
    public Vector2[] controllerStickVectors; // Two control stick vectors
    public GameObject setupScreen; // Set Up Screen
    public TMP_Text infoText; // Info text
    public int cTypeId; // Controller Type ID
    public PlayerDataManager playerDataMan; // Get PlayerDataManager

    // Update is called once per frame
    public void Update()
    {
        // Only check for controller inputs when inputChecking is true
        if (inputChecking && cInput.gamePad != null)
        {
            // Checks if controller inputs are registered
            controllerStickVectors[0] = cInput.gamePad.leftStick.ReadValue();
            controllerStickVectors[1] = cInput.gamePad.rightStick.ReadValue();

            // Tells player to test their controller, and shows inputs
            setupText.text =
                "<size=45><color=green><u>TESTING YOUR CONTROLLER</u></color></size>" +
                "\n\nBefore you can use your controller, you must test it to make sure inputs are being registered. Move the left and right control sticks around on the controller. If the numbers below change, it means controller inputs are working. When you're done testing, press the enter key on your keyboard." +
                "\n[Left Control Stick: " + controllerStickVectors[0].x + " , " + controllerStickVectors[0].y + " ]" +
                "\n[Right Control Stick: " + controllerStickVectors[1].x + " , " + controllerStickVectors[1].y + " ]";
        }
	}

    // Text Functions ///////////////

    // This function updates our text according to our op
    public void UpdateText(int textId)
	{
        // Tells player how to connect their controller
        if(textId == 0)
		{
            setupText.text =
                "<size=45><color=green><u>CONNECTING A CONTROLLER ON WINDOWS</u></color></size>" +
                "\n1. Open up <color=blue>Settings</color> and go to <color=blue>Bluetooth & devices</color>." +
                "\n2. Turn <color=blue>Bluetooth</color> on and then click on <color=blue>Add device</color>." +
                "\n3. On the <color=blue>Add a device</color> screen, select <color=blue>Bluetooth</color>." +
                "\n4. Press and hold down the <color=blue>pairing button</color> on your controller for a few seconds and then release it." +
                "\n5. Select your <color=blue>controller</color> as the device you want to connect." +
                "\n\nIf you did everything correctly, the controller should now be connected to your computer. To continue, press the continue setup button below.";
        }
        // Tells player system is trying to detect controller
        else if(textId == 1)
		{
            setupText.text =
                "<size=45><color=green><u>DETECTING YOUR CONTROLLER</u></color></size>" +
                "\n\nBaldi's Fun New School Remastered will now try to detect your controller. Please wait a few seconds for the results.";

            StartCoroutine(TryToDetectController());
        }

        // Tells player to try out controller inputs
        else if (textId == 2)
        {
            // Start checking for controller input
            StartCoroutine(CheckForControllerInput());
        }

        // Let's player know they successfully completed setup
        else if(textId == 3)
		{
            setupText.text =
                "<size=45><color=green><u>SETUP COMPLETE!</u></color></size>" +
                "\n\nYou've succesfully completed setup of your controller for use with Baldi's Fun New School Remastered! To finish setup, press the finish setup button below. You can also view the controls by pressing the view controls button. Have fun! (Note: To prevent any issues from happening while using a controller, the discussion area gamemode is disabled and BFNS Remastered will automatically close if it detects your controller has been disconnected.";
        }

        // When quitting the setup, tell player that the can start the setup again at anytime
        else if(textId == 4)
        {
            setupText.text =
                "<size=50><color=green><u>WELCOME TO THE GAME CONTROLLER SETUP!</u></color></size>" +
                "\n\nThis Setup Will Help You With Getting A Game Controller Connected Via <color=blue>Bluetooth</color> To Play Baldi's Fun New School Remastered With." +
                "\n\nBefore You Continue, Make Sure You Have Your Controller With You And Near Your Computer. Once You Are Ready, Press The Start Setup Button Below.";
        }
    }

    // Detect controller function //////////////
    public IEnumerator TryToDetectController()
    {
        // Wait a few seconds...we want the illusion of choice
        yield return new WaitForSeconds(Random.Range(5f, 10f));

        // If no gamepad is assigned yet
        if (cInput.gamePad == null)
        {
            // Yes, this is a gamepad
            cInput.gamePad = Gamepad.current;
        }

        // A gamepad has been found
        if (cInput.gamePad != null)
        {
            // Tells player a connected controller was found, show connected controller info
            setupText.text =
                "<size=45><color=green><u>DETECTING YOUR CONTROLLER</u></color></size>" +
                "\n\nBaldi's Fun New School Remastered has finished trying to detect your controller. The results are below." +
                "\n\n<color=green>A connected controller was found!" +
                "\nName: " + cInput.gamePad.name + " (" + cInput.gamePad.description.manufacturer + ")</color>";

            // Shows continue setup button now
            buttonObjects[1].SetActive(true);
        }
        // A gamepad has NOT been found
        else
        {
            // Tells player no controller was found
            setupText.text =
                "<size=45><color=green><u>DETECTING YOUR CONTROLLER</u></color></size>" +
                "\n\nBaldi's Fun New School Remastered has finished trying to detect your controller. The results are below." +
                "\n\n<color=red>No connected controller was found. Connect one and try again.</color>";

            // Shows retry controller detection
            buttonObjects[0].SetActive(true);

        }

        // Stop coroutine
        StopCoroutine(TryToDetectController());
    }

    // Check for controller inputs //////
    public IEnumerator CheckForControllerInput()
	{
        // Start checking for inputs
        inputChecking = true;
        
        // Wait until the player goes that they are done checking for controller inputs
        while (Input.GetKeyDown(KeyCode.Return) == false)
        {
            yield return null;
        }

        // Once finished checking for inputs, show finish setup AND view controls button
        buttonObjects[2].SetActive(true);
        buttonObjects[7].SetActive(true);

        // Stop checking for inputs
        inputChecking = false;

        // Tells player they successfully completed the setup!
        UpdateText(3);

        // Stop coroutine
        StopCoroutine(CheckForControllerInput());

    }

    // Finish Setup Function //////////
    public void FinishSetup()
	{
        // Uses controller inputs, so save
        playerDataMan.playerData.controllerInput = true;
        playerDataMan.SavePlayerData();

        // Hide back button AND finish setup button
        buttonObjects[2].SetActive(false);
        buttonObjects[3].SetActive(false);

        // Activate virtual mouse and don't destroy
        cInput.virtualMouse.SetActive(true);
        DontDestroyOnLoad(cInput.gameObject);
        cInput.CheckIfControllerDisconnected();

        // Close Setup Screen
        setupScreen.SetActive(false);
    }

    // Quit Setup Function ////////////////////
    public void QuitSetup()
	{
        // Tells player they can restart the setup at anytime
        UpdateText(4);

        // Hide every button besides the info button AND quit button
        for (int i = 0; i < buttonObjects.Length; i++)
		{
            buttonObjects[i].SetActive(false);
        }

        buttonObjects[3].SetActive(true);
        buttonObjects[4].SetActive(true);
        buttonObjects[5].SetActive(true);

        // Close Setup Screen
        setupScreen.SetActive(false);
    }

    // Update ControllerTypeId Function //////
    public void UpdateControllerId(int id)
	{
        // Update Controller Type Id
        cTypeId = id;
	}

    // Update Controller Text Info //////////////
    public void UpdateInfoText(int id)
	{
        // Change to Playstation Names
        if(cTypeId == 1)
		{
            if(id == 0)
            infoText.text = "Triangle Button: Pause (Quit In The Bossfight Gamemode)";
            if (id == 1)
            infoText.text = "Circle Button: Interact With Buttons, Items, Notebooks, etc.";
            if (id == 2)
            infoText.text = "Cross Button: Hold Down To Look Behind";
            if (id == 3)
            infoText.text = "Square Button: Jump During Playtime's Jumprope Minigame";
            if (id == 4)
            infoText.text = "Directional Pad (D-Pad): Move The Cursor Around";
            if (id == 5)
            infoText.text = "Left Control Stick: Move Forwards, Backwards, Left, And Right";
            if (id == 6)
            infoText.text = "Right Control Stick: Look Around";
            if (id == 7)
            infoText.text = "L1 Button: Decrease Currently Selected Inventory Slot";
            if (id == 8)
            infoText.text = "L2 Button: Use Item (Hold Down To Run In The Bossfight Gamemode)";
            if (id == 9)
            infoText.text = "R1 Button: Increase Currently Selected Inventory Slot";
            if (id == 10)
            infoText.text = "R2 Button: Hold Down To Run (Shoot Bsoda In The Bossfight Gamemode)";
        }

        // Change to Xbox Names
        else if(cTypeId == 2)
        {
            if (id == 0)
                infoText.text = "Y Button: Pause (Quit In The Bossfight Gamemode)";
            if (id == 1)
                infoText.text = "B Button: Interact With Buttons, Items, Notebooks, etc.";
            if (id == 2)
                infoText.text = "A Button: Hold Down To Look Behind";
            if (id == 3)
                infoText.text = "X Button: Jump During Playtime's Jumprope Minigame";
            if (id == 4)
                infoText.text = "Directional Pad (D-Pad): Move The Cursor Around";
            if (id == 5)
                infoText.text = "Left Control Stick: Move Forwards, Backwards, Left, And Right";
            if (id == 6)
                infoText.text = "Right Control Stick: Look Around";
            if (id == 7)
                infoText.text = "Left Shoulder Button: Decrease Currently Selected Inventory Slot";
            if (id == 8)
                infoText.text = "Left Trigger Button: Use Item (Hold Down To Run In The Bossfight Gamemode)";
            if (id == 9)
                infoText.text = "Right Shoulder Button: Increase Currently Selected Inventory Slot";
            if (id == 10)
                infoText.text = "Right Trigger Button: Hold Down To Run (Shoot Bsoda In The Bossfight Gamemode)";
        }

        // Change to Nintendo Names
        else if(cTypeId == 3)
        {
            if (id == 0)
                infoText.text = "X Button: Pause (Quit In The Bossfight Gamemode)";
            if (id == 1)
                infoText.text = "A Button: Interact With Buttons, Items, Notebooks, etc.";
            if (id == 2)
                infoText.text = "B Button: Hold Down To Look Behind";
            if (id == 3)
                infoText.text = "Y Button: Jump During Playtime's Jumprope Minigame";
            if (id == 4)
                infoText.text = "Directional Pad (D-Pad): Move The Cursor Around";
            if (id == 5)
                infoText.text = "Left Control Stick: Move Forwards, Backwards, Left, And Right";
            if (id == 6)
                infoText.text = "Right Control Stick: Look Around";
            if (id == 7)
                infoText.text = "Left Button: Decrease Currently Selected Inventory Slot";
            if (id == 8)
                infoText.text = "Left Trigger Button: Use Item (Hold Down To Run In The Bossfight Gamemode)";
            if (id == 9)
                infoText.text = "Right Button: Increase Currently Selected Inventory Slot";
            if (id == 10)
                infoText.text = "Right Trigger Button: Hold Down To Run (Shoot Bsoda In The Bossfight Gamemode)";
        }
    }
}
