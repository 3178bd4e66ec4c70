/*
 * Enumerations for touch controls: touch phases, axis and arrow directions, action events and
 * update modes.
 */
namespace TouchControlsKit {

    /// <summary>
    /// NoTouch is -1, outside the phase values 0 to 3.
    /// </summary>
    public enum ETouchPhase { Began, Moved, Stationary, Ended, NoTouch = -1 }

    public enum EAxisType : byte { Horizontal = 0x00, Vertical = 0x01 }
    public enum EArrowType { none = -1, UP = 0x00, DOWN = 0x01, LEFT = 0x02, RIGHT = 0x03 }

    public enum EActionEvent : byte { Down = 0x00, Press = 0x01, Up = 0x02, Click = 0x03 }

    /// <summary>
    /// OFF is -1, apart from the three active modes.
    /// </summary>
    public enum EUpdateMode { Normal = 0x00, Late = 0x01, Fixed = 0x02, OFF = -1 }
}
