/*
 * On Start, reports when the platform is not authorized and, only if dontDestroyInputs is false,
 * sets up companion components on its GameObject. With the flag true it only warns and changes
 * nothing. Setup removes any Vibration and adds FunctionalInputPlatformManager, GetAxisScript and
 * PlatformAxisInput where each is missing, so repeated runs add no duplicates.
 */
using UnityEngine;
using Platforms.Console.Logger;
using Platforms.HandheldDevice;

namespace Platforms{
    /// <summary>
    /// Start also runs in the editor, so this setup changes the object while editing.
    /// </summary>
    [ExecuteInEditMode]
    [DisallowMultipleComponent]
    public class InputPlatformManager : MonoBehaviour
    {
        public bool dontDestroyInputs = true;

        void Start()
        {
            if (!PlatformAuthorizer.isAuthorized)
            {
                if (!dontDestroyInputs)
                {
                    ConsoleLogger.RunException("Platforms isn't authorized. Please check the configure window for more details.");
                }
                else
                {
                    ConsoleLogger.LogWarning("Platforms isn't authorized, but since dontDestroyInputs is set to true, inputs handled by Platforms will not be destroyed.");
                }
            }
            
            if(!dontDestroyInputs){
                //Vibration Handler Module - Vibration Module
                if (GetComponent<Vibration>())
                {
                    DestroyImmediate(GetComponent<Vibration>());
                }
                if(!GetComponent<FunctionalInputPlatformManager>()){
                    gameObject.AddComponent<FunctionalInputPlatformManager>();
                }
                if (!GetComponent<GetAxisScript>())
                {
                    gameObject.AddComponent<GetAxisScript>();
                }
                // Added in the same Start, so it exists before the newly added
                // FunctionalInputPlatformManager runs its own Start and reads the axes.
                if (!GetComponent<PlatformAxisInput>())
                {
                    gameObject.AddComponent<PlatformAxisInput>();
                }
            }
        }

        void Update()
        {
        }
    }
}
