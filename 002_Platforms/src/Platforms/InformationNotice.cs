/*
 * Holds an editable note shown as a 1-to-20-line inspector text area.
 */
using UnityEngine;

namespace Platforms{
    public class InformationNotice : MonoBehaviour
    {
        [TextArea(1, 20)]
        public string information = "There's no editor information here.";
    }
}
