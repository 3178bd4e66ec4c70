// Stands in for Joystick Pack's on-screen Joystick: Horizontal/Vertical follow the pointer drag the host sends.
using UnityEngine;

public class Joystick : MonoBehaviour
{
    Vector2 input = Vector2.zero;

    public float Horizontal { get { return input.x; } }
    public float Vertical { get { return input.y; } }

    // The drag from the joystick's centre in units of its radius (kept within the unit circle);
    // Vector2.zero lets go.
    public void Drag(Vector2 offset)
    {
        if (offset.magnitude > 1f) offset = offset.normalized;
        input = offset;
    }
}
