/*
 * On Start, reports a missing authorization, keeps only one manager and copies every axis's
 * current bindings into its default fields. Any later instance destroys its own GameObject and
 * returns before touching bindings. The kept instance is stored statically and, if
 * dontDestroyOnLoad is set, survives scene loads.
 */
using UnityEngine;
using Platforms.Console.Logger;

namespace Platforms
{
    /// <summary>
    /// Declares a FunctionalInputPlatformManager for Platforms.
    /// </summary>
    
    [RequireComponent(typeof(InputPlatformManager))]
    public class FunctionalInputPlatformManager : MonoBehaviour
    {
        /// <summary>
        /// Only chooses, when unauthorized, between raising an exception and logging a warning; it
        /// keeps nothing alive.
        /// </summary>
        public bool dontDestroy = true;
        
        private static FunctionalInputPlatformManager instance;
        [SerializeField]
        public bool dontDestroyOnLoad;

        void Start()
        {
            if (!PlatformAuthorizer.isAuthorized)
            {
                //Unhandled Exception
                if(!dontDestroy){
                    ConsoleLogger.RunException("Platforms isn't authorized. Please authorize before using this.");
                }else{
                    //Handled warning
                    ConsoleLogger.LogWarning("Platforms isn't authorized, but inputs managed by Platforms will not be destroyed.");
                }
            }
            if (!GetComponent<InputPlatformManager>())
            {
                DestroyImmediate(this);
            }
            if (instance != null && instance != this)
            {
                Destroy(gameObject);
                return;
            }
            else
            {
                if (dontDestroyOnLoad)
                    DontDestroyOnLoad(this.gameObject);

                instance = this;
            }
            
            // Needs a PlatformAxisInput on this GameObject; the copy covers keys, controller
            // bumpers, buttons, D-pad, stick, trigger, mouse button and scroll wheel.
            foreach (var item in GetComponent<PlatformAxisInput>().axises)
            {
                 
                item.positiveDefaultKey = item.positiveAxisKey;
                item.negativeDefaultKey = item.negativeAxisKey;
                item.defaultControllerBumpers = item.controllerBumpers;
                item.defaultControllerButtons = item.controllerButtons;
                item.defaultControllerDPad = item.controllerDPad;
                item.defaultControllerStick = item.controllerStick;
                item.defaultControllerTrigger = item.controllerAxisTrigger;
                item.defaultMouseButton = item.mouseButton;
                item.defaultMouseScrollWheel = item.mouseScrollWheel;
            }
        }

        void Update()
        {
        }
    }
}
