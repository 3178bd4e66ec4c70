using UnityEngine;

/// <summary>
/// Turns a sprite or model each LateUpdate to match the main camera's facing, after other movement
/// for the frame. Flat sprites look along the camera's forward, 3D models along its back. Pitch and
/// roll are then zeroed so the object only yaws.
/// </summary>
public class Billboard : MonoBehaviour
{
    public bool is3DModel;

    private void LateUpdate()
    {
        if (is3DModel)
        {
            transform.LookAt(transform.position + Camera.main.transform.rotation * Vector3.back);
            transform.localEulerAngles = new Vector3(0.0f, transform.localEulerAngles.y, 0.0f);
        }
        else
        {
            transform.LookAt(transform.position + Camera.main.transform.rotation * Vector3.forward);
            transform.localEulerAngles = new Vector3(0.0f, transform.localEulerAngles.y, 0.0f);
        }
    }
}
