/*
 * Each frame, copies the sibling Joystick's horizontal and vertical values to MobileInput under
 * the two configured axis names.
 */
using UnityEngine;

namespace Platforms{
    public class JoystickSetAxis : MonoBehaviour
    {
        public string horizontalAxis;
        public string verticalAxis;
        
        // Update is called once per frame
        void Update()
        {   
            MobileInput.SetAxis(horizontalAxis, GetComponent<Joystick>().Horizontal);
            MobileInput.SetAxis(verticalAxis, GetComponent<Joystick>().Vertical);
        }
    }
}
