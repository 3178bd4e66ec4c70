using UnityEngine;
using Platforms.Console.Logger;

namespace Platforms
{
    /// <summary>
    /// Gives access to the buttons of the Unity input manager.
    /// </summary>
    public class PlatPlayerController : MonoBehaviour
    {
        public static bool GetButton(string buttonName)
        {
            return Input.GetButton(buttonName);
        }
    }
}
