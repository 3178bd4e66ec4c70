/*
 * Exposes the attached camera and its transform through static properties filled in Awake.
 * ScreenToWorldPoint therefore works only after that Awake has run, and it returns only x and y.
 */
using UnityEngine;

namespace TouchControlsKit
{
    [RequireComponent(typeof(Camera))]
    public sealed class GuiCamera : MonoBehaviour
    {
        public static Camera    getCamera    { get; private set; }
        public static Transform getTransform { get; private set; }

        private void Awake()
        {
            getTransform = transform;
            getCamera    = GetComponent<Camera>();
        }

        public static Vector2 ScreenToWorldPoint(Vector2 position)
        {
            return getCamera.ScreenToWorldPoint(position);
        }
    }
}
