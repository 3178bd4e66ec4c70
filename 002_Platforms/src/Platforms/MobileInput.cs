/*
 * On-screen buttons that report pointer input to MobileInput under their buttonName. VirtualButton
 * holds the trigger true from pointer down until pointer up. VirtualToggleButton flips its state
 * on each pointer down and reports the new state. Each mirrors the state in a public flag.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Platforms
{

    public class VirtualButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public string buttonName;

        [HideInInspector]
        public bool isPressed;

        void Start()
        {
            
        }

        public virtual void OnPointerDown(PointerEventData data)
        {
            MobileInput.SetTriggerButton(buttonName, true);
            isPressed = true;
        }

        public virtual void OnPointerUp(PointerEventData data)
        {
            MobileInput.SetTriggerButton(buttonName, false);
            isPressed = false;
        }
    }

    public class VirtualToggleButton : MonoBehaviour, IPointerDownHandler
    {
        public string buttonName;

        [HideInInspector]
        public bool isToggled;

        void Start()
        {
            
        }

        public virtual void OnPointerDown(PointerEventData data)
        {
            // Example: the first press sends true and the second sends false.
            isToggled = !isToggled;
            MobileInput.SetTriggerButton(buttonName, isToggled);
        }
}
}
