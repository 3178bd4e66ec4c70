/*
 * UI callbacks that set the named MobileInput axis to +1 or -1.
 */
using UnityEngine;

namespace Platforms
{
    public class MobileInputController : MonoBehaviour
    {
        public void SetPositiveAxis(string name)
        {
            MobileInput.SetAxis(name, 1);
        }

        public void SetNegativeAxis(string name)
        {
            MobileInput.SetAxis(name, -1);
        }
    }
}
