using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UIElements;

public class ControllerInput : MonoBehaviour
{
    public Gamepad gamePad;
    public GameObject virtualMouse;

    // This function checks if the controller gets disconnected
    public void CheckIfControllerDisconnected()
	{
        // When the assigned gamepad disconnects, close the game
        InputSystem.onDeviceChange += (device, change) =>
        {
            if (change == InputDeviceChange.Disconnected && device == gamePad)
            {
                Application.Quit();
            }
        };
     }

}
