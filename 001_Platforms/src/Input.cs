/*
 * Enums that name the controller and mouse inputs the library refers to; each one starts with None
 * as its zero value, so a default field or an unset choice means no input.
 */
namespace Platforms
{
    public enum ControllerBumpers
    {
        None,
        Left,
        Right
    }

    public enum ControllerButtons
    {
        None,
        X,
        Y,
        A,
        B, //Use this for back button, it's just easier for the switch
        Start,
        LeftStick,
        RightStick,
        Back, //Xbox 360
        Guide //Xbox 360 for the Xbox button
    }

    public enum ControllerDPad
    {
        None,
        X,
        Y
    }

    public enum ControllerSticks
    {
        None,
        /// <summary>
        /// The axis comes first and the stick second, so X_Left is the left stick's horizontal
        /// axis.
        /// </summary>
        X_Left,
        X_Right,
        Y_Left,
        Y_Right
    }

    public enum ControllerTriggers
    {
        None,
        Left,
        Right
    }

    public enum MouseButton
    {
        None,
        Left,
        Right,
        Middle,
        Mouse4,
        Mouse5,
        Mouse6
    }

    public enum MouseMovement
    {
        None,
        X,
        Y
    }

    public enum MouseScrollWheel
    {
        None,
        Active
    }

}
