/// <summary>
/// Enumerations for which joystick axes are used and how the joystick is placed.
/// </summary>
public enum AxisOptions { Both, Horizontal, Vertical }

public enum JoystickType { Fixed, Floating, Dynamic }
