/*
 * Describes one named input axis and turns its keyboard, mouse and Windows gamepad bindings into
 * one float and three button-style flags. value polls sources in a fixed priority and returns the
 * first non-zero reading: keys first, then mouse movement and scroll outside mobile and console,
 * then on Windows the sticks, buttons, bumpers, D-pad and triggers of pads one to four.
 * pressedDown, pressed and pressedUp check keys and mouse buttons directly, then fall back on
 * value. Each getter also compares value with hasPressed and records press and release
 * transitions, stamped with the frame, which GetButtonDown and GetButtonUp read back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Platforms.Console.Logger;
using Platforms.XInputDotNetPure;

namespace Platforms
{
    /// <summary>
    /// Serializable so Unity can store arrays of these in a component, as PlatformAxisInput does
    /// with its axises field.
    /// </summary>
    [Serializable]
    public class PlatformAxises
    {
        // The name of the axis
        public string           AxisName;


        // Keyboard keys to simulate an input.
        public KeyCode          positiveAxisKey;
        /// <summary>
        /// The hidden default fields are written by PlatformAxisInput.Start before saved binds are
        /// applied, so they keep the inspector setting even after a saved override.
        /// </summary>
        [HideInInspector]
        public KeyCode          positiveDefaultKey;

        /// <summary>
        /// The negative key drives value to -1, but only while the positive key is not held, since
        /// the positive key is checked first.
        /// </summary>
        public KeyCode          negativeAxisKey;
        [HideInInspector]
        public KeyCode          negativeDefaultKey;

        // Mouse permanent inputs
        public MouseMovement    mouseMovement;
        /// <summary>
        /// Mouse buttons are stored offset by one: the getters skip values of 0 or below and pass
        /// the value minus one to Unity as the button index.
        /// </summary>
        public MouseButton      mouseButton;
        [HideInInspector]
        public MouseButton      defaultMouseButton;

        /// <summary>
        /// Each button getter checks this after mouseButton, and the saved alternative entry can
        /// override it.
        /// </summary>
        public MouseButton      alternativeMouseButton;
        [HideInInspector]
        public MouseButton      defaultAltMouseButton;

        /// <summary>
        /// Only the Active member turns on reading the scroll axis in value.
        /// </summary>
        public MouseScrollWheel mouseScrollWheel;
        [HideInInspector]
        public MouseScrollWheel defaultMouseScrollWheel;

        // Controller button inputs
        [Header("These options are only for windows.")]

        public ControllerTriggers controllerAxisTrigger;
        [HideInInspector]
        public ControllerTriggers defaultControllerTrigger;

        /// <summary>
        /// The D-pad binding selects a horizontal or vertical axis; value turns the two directions
        /// into -1 or 1.
        /// </summary>
        public ControllerDPad   controllerDPad;
        [HideInInspector]
        public ControllerDPad   defaultControllerDPad;

        /// <summary>
        /// value reads the X or Y component of the left or right stick, depending on which member
        /// is chosen.
        /// </summary>
        public ControllerSticks controllerStick;
        [HideInInspector]
        public ControllerSticks defaultControllerStick;

        /// <summary>
        /// Controller buttons and bumpers report 1 when pressed and never a negative value.
        /// </summary>
        public ControllerButtons controllerButtons;
        [HideInInspector]
        public ControllerButtons defaultControllerButtons;

        public ControllerBumpers controllerBumpers;
        [HideInInspector]
        public ControllerBumpers defaultControllerBumpers;

        /// <summary>
        /// These per-instance lists only ever receive this axis's own name. They mark whether a
        /// press or a release happened in the frame stored in lastFrameUpdated.
        /// </summary>
        private List<string>    ButtonsDown =   new List<string>();
        private List<string>    ButtonsUp =     new List<string>();

        /// <summary>
        /// Pressed state as of the last getter read, taken from whether value was non-zero. It
        /// supplies edges for sources that have no native down/up query, such as sticks and gamepad
        /// buttons.
        /// </summary>
        private bool            hasPressed;
        /// <summary>
        /// Time.frameCount at which the most recent transition was recorded.
        /// </summary>
        private int             lastFrameUpdated;

        // Pressers...

        public bool pressedDown
        {
            get
            {
                // Each getter first syncs hasPressed with value: a drop to zero records a release
                // and a rise from zero records a press, so GetButtonDown and GetButtonUp can
                // report edges for analog and gamepad sources. Edges are noticed only on frames
                // where one of the getters is read.
                if(hasPressed & value == 0)
                {
                    hasPressed = false;
                    PressButtonUp();
                }

                if (!hasPressed & value != 0)
                {
                    hasPressed = true;
                    PressButtonDown();
                }

                // Either key counts, and GetKeyDown is true only on the frame the key went down.
                if (Input.GetKeyDown(positiveAxisKey) || Input.GetKeyDown(negativeAxisKey))
                {
                    return true;
                }
                else
                {
                    // Mouse buttons are ignored on mobile and console platforms.
                    if (!Application.isMobilePlatform && !Application.isConsolePlatform)
                    {
                        if (mouseButton > 0)
                        {
                            // The enum value is shifted down by one for Unity's button index, so a
                            // mouseButton of 1 queries button 0.
                            if (Input.GetMouseButtonDown((int)mouseButton - 1))
                            {
                                return true;
                            }
                        }

                        if (alternativeMouseButton > 0)
                        {
                            if (Input.GetMouseButtonDown((int)alternativeMouseButton - 1))
                            {
                                return true;
                            }
                        }
                    }

                    // The down check for a trigger is handed to PlatTools and only tried on
                    // Windows.
                    if (CurrentDevice.currentPlatform == PFPlatform.Windows)
                    {
                        if (PlatTools.GetTriggerDown(controllerAxisTrigger))
                        {
                            return true;
                        }
                    }

                    // Falls back to the press recorded by the edge check, which is true only when
                    // that press was stamped with the current frame.
                    return GetButtonDown();
                }
            }
        }

        public bool pressed
        {
            get
            {
                // Same edge bookkeeping as in pressedDown, so code that reads only pressed still
                // records transitions.
                if (hasPressed & value == 0)
                {
                    hasPressed = false;
                    PressButtonUp();
                }

                if (!hasPressed & value != 0)
                {
                    hasPressed = true;
                    PressButtonDown();
                }

                // Held-state variant: GetKey and GetMouseButton stay true on every frame the input
                // is down.
                if (Input.GetKey(positiveAxisKey) || Input.GetKey(negativeAxisKey))
                {
                    return true;
                }
                else
                {
                    if (!Application.isMobilePlatform && !Application.isConsolePlatform)
                    {
                        if (mouseButton > 0)
                        {
                            if (Input.GetMouseButton((int)mouseButton - 1))
                            {
                                return true;
                            }
                        }

                        if (alternativeMouseButton > 0)
                        {
                            if (Input.GetMouseButton((int)alternativeMouseButton - 1))
                            {
                                return true;
                            }
                        }
                    }

                    // Uses PlatTools.GetTrigger, the held counterpart of the trigger check in
                    // pressedDown.
                    if (CurrentDevice.currentPlatform == PFPlatform.Windows)
                    {
                        if (PlatTools.GetTrigger(controllerAxisTrigger))
                        {
                            return true;
                        }
                    }

                    // Any non-zero reading counts as held, including a slightly tilted stick, a
                    // partly pulled trigger or mouse movement on a bound axis.
                    return value != 0;
                }
            }
        }

        public bool pressedUp
        {
            get
            {
                if (hasPressed & value == 0)
                {
                    hasPressed = false;
                    PressButtonUp();
                }

                if (!hasPressed & value != 0)
                {
                    hasPressed = true;
                    PressButtonDown();
                }

                // Release variant: GetKeyUp and GetMouseButtonUp are true only on the frame the
                // input was let go.
                if (Input.GetKeyUp(positiveAxisKey) || Input.GetKeyUp(negativeAxisKey))
                {
                    return true;
                }
                else
                {
                    if (!Application.isMobilePlatform && !Application.isConsolePlatform)
                    {
                        if (mouseButton > 0)
                        {
                            if (Input.GetMouseButtonUp((int)mouseButton - 1))
                            {
                                return true;
                            }
                        }

                        if (alternativeMouseButton > 0)
                        {
                            if (Input.GetMouseButtonUp((int)alternativeMouseButton - 1))
                            {
                                return true;
                            }
                        }
                    }

                    // pressedUp has no direct trigger query, so a trigger release shows up only
                    // through the release recorded when value returns to zero in the current
                    // frame.
                    return GetButtonUp();
                }
            }
        }

        /// <summary>
        /// On the first transition of a new frame both lists are emptied, so records from earlier
        /// frames cannot be reported; within one frame a press and a release can both be kept.
        /// </summary>
        private void PressButtonDown()
        {
            // Update frame to make sure it doesn't go off and open events
            if (Time.frameCount != lastFrameUpdated)
            {
                ButtonsDown.Clear();
                ButtonsUp.Clear();
            }

            // Stamping the frame after clearing ties the list contents to this frame for
            // GetButtonDown and GetButtonUp.
            lastFrameUpdated = Time.frameCount;
            ButtonsDown.Add(AxisName);
        }

        /// <summary>
        /// Mirrors PressButtonDown but adds the name to the release list.
        /// </summary>
        private void PressButtonUp()
        {
            // Update frame to make sure it doesn't go off and open events
            if (Time.frameCount != lastFrameUpdated)
            {
                ButtonsDown.Clear();
                ButtonsUp.Clear();
            }

            lastFrameUpdated = Time.frameCount;
            ButtonsUp.Add(AxisName);
        }

        /// <summary>
        /// Returns true only if a press was recorded and its stamp matches the current frame. A
        /// stale record is cleared on the spot: a press stamped at frame 100 and read at frame 101
        /// returns false and empties both lists.
        /// </summary>
        private bool GetButtonDown()
        {
            if (ButtonsDown.Contains(AxisName))
            {
                if(Time.frameCount == lastFrameUpdated)
                {
                    return true;
                }

                ButtonsDown.Clear();
                ButtonsUp.Clear();
            }

            return false;
        }

        /// <summary>
        /// Same check for releases; a stale release also clears the press list.
        /// </summary>
        private bool GetButtonUp()
        {
            if (ButtonsUp.Contains(AxisName))
            {
                if (Time.frameCount == lastFrameUpdated)
                {
                    return true;
                }

                ButtonsDown.Clear();
                ButtonsUp.Clear();
            }

            return false;
        }

        // Values
        public float value
        {
            get
            {
                // Keys win over every other source and give exactly 1 or -1. Holding both keys
                // yields 1 because the positive key is tested first.
                if (Input.GetKey(positiveAxisKey))
                {
                    return 1;
                }
                else if (Input.GetKey(negativeAxisKey))
                {
                    return -1;
                }
                else
                {
                    if (!Application.isMobilePlatform && !Application.isConsolePlatform)
                    {
                        // mouseMovement > 0 excludes the enum's zero member; X and Y then read
                        // Unity's raw "Mouse X" or "Mouse Y" axis.
                        if (mouseMovement > 0)
                        {
                            if (mouseMovement == MouseMovement.X)
                            {
                                // Input.GetAxisRaw throws when the named axis is not defined in
                                // Unity's input manager. The exception becomes a logged input
                                // error, and the lookup goes on to the next source.
                                try
                                {
                                    // A zero reading falls through, so later sources still get a
                                    // chance.
                                    if (Input.GetAxisRaw("Mouse X") != 0)
                                        return Input.GetAxisRaw("Mouse X");
                                }
                                catch (Exception)
                                {
                                    ConsoleLogger.RunInputException("Using the mouse input is required to have \"Mouse X\" on the unity input manager. Please add it and set to mouse movement and set the axis to x.");
                                }
                            }

                            if (mouseMovement == MouseMovement.Y)
                            {
                                try
                                {
                                    if (Input.GetAxisRaw("Mouse Y") != 0)
                                        return Input.GetAxisRaw("Mouse Y");
                                }
                                catch (Exception)
                                {
                                    ConsoleLogger.RunInputException("Using the mouse input is required to have \"Mouse Y\" on the unity input manager. Please add it and set to mouse movement and set the axis to y.");
                                }
                            }
                        }

                        // The scroll wheel is checked regardless of mouseMovement and is returned
                        // only when its reading is non-zero.
                        if (mouseScrollWheel == MouseScrollWheel.Active)
                        {
                            try
                            {
                                if (Input.GetAxisRaw("Mouse ScrollWheel") != 0)
                                    return Input.GetAxisRaw("Mouse ScrollWheel");
                            }
                            catch (Exception)
                            {
                                ConsoleLogger.RunInputException("Using the mouse input is required to have \"Mouse ScrollWheel\" on the unity input manager. Please add it and set to mouse movement and set the axis to 3rd axis.");
                            }
                        }
                    }

                    // Gamepad sources are read only on Windows; on other platforms value ends at 0
                    // once keys and mouse give nothing.
                    if (CurrentDevice.currentPlatform == PFPlatform.Windows)
                    {
                        // Holds the first non-zero reading. Each later source block runs only
                        // while this is still 0, which fixes the priority as stick, buttons,
                        // bumpers, D-pad, then trigger.
                        float temporaryStorageForAxis = 0;

                        // Sticks etc.
                        if (controllerStick == ControllerSticks.X_Left)
                        {
                            // Pads are tried in order from One to Four and the first non-zero
                            // stick reading wins, so pad one overrides the others whenever it is
                            // moved.
                            temporaryStorageForAxis = GamePad.GetState(PlayerIndex.One).ThumbSticks.Left.X;
                            if (temporaryStorageForAxis == 0)
                            {
                                temporaryStorageForAxis = GamePad.GetState(PlayerIndex.Two).ThumbSticks.Left.X;
                            }
                            if (temporaryStorageForAxis == 0)
                            {
                                temporaryStorageForAxis = GamePad.GetState(PlayerIndex.Three).ThumbSticks.Left.X;
                            }
                            if (temporaryStorageForAxis == 0)
                            {
                                temporaryStorageForAxis = GamePad.GetState(PlayerIndex.Four).ThumbSticks.Left.X;
                            }
                        }
                        else if (controllerStick == ControllerSticks.X_Right && temporaryStorageForAxis == 0)
                        {
                            temporaryStorageForAxis = GamePad.GetState(PlayerIndex.One).ThumbSticks.Right.X;
                            if (temporaryStorageForAxis == 0)
                            {
                                temporaryStorageForAxis = GamePad.GetState(PlayerIndex.Two).ThumbSticks.Right.X;
                            }
                            if (temporaryStorageForAxis == 0)
                            {
                                temporaryStorageForAxis = GamePad.GetState(PlayerIndex.Three).ThumbSticks.Right.X;
                            }
                            if (temporaryStorageForAxis == 0)
                            {
                                temporaryStorageForAxis = GamePad.GetState(PlayerIndex.Four).ThumbSticks.Right.X;
                            }
                        }
                        else if (controllerStick == ControllerSticks.Y_Left && temporaryStorageForAxis == 0)
                        {
                            temporaryStorageForAxis = GamePad.GetState(PlayerIndex.One).ThumbSticks.Left.Y;
                            if (temporaryStorageForAxis == 0)
                            {
                                temporaryStorageForAxis = GamePad.GetState(PlayerIndex.Two).ThumbSticks.Left.Y;
                            }
                            if (temporaryStorageForAxis == 0)
                            {
                                temporaryStorageForAxis = GamePad.GetState(PlayerIndex.Three).ThumbSticks.Left.Y;
                            }
                            if (temporaryStorageForAxis == 0)
                            {
                                temporaryStorageForAxis = GamePad.GetState(PlayerIndex.Four).ThumbSticks.Left.Y;
                            }
                        }
                        else if (controllerStick == ControllerSticks.Y_Right && temporaryStorageForAxis == 0)
                        {
                            temporaryStorageForAxis = GamePad.GetState(PlayerIndex.One).ThumbSticks.Right.Y;
                            if (temporaryStorageForAxis == 0)
                            {
                                temporaryStorageForAxis = GamePad.GetState(PlayerIndex.Two).ThumbSticks.Right.Y;
                            }
                            if (temporaryStorageForAxis == 0)
                            {
                                temporaryStorageForAxis = GamePad.GetState(PlayerIndex.Three).ThumbSticks.Right.Y;
                            }
                            if (temporaryStorageForAxis == 0)
                            {
                                temporaryStorageForAxis = GamePad.GetState(PlayerIndex.Four).ThumbSticks.Right.Y;
                            }
                        }

                        // A bound button yields 1 if it is pressed on any of the four pads.
                        if (controllerButtons > 0 & temporaryStorageForAxis == 0)
                        {
                            temporaryStorageForAxis = GetButtonState(PlayerIndex.One, controllerButtons) ? 1 : 0;
                            if (temporaryStorageForAxis == 0)
                            {
                                temporaryStorageForAxis = GetButtonState(PlayerIndex.Two, controllerButtons) ? 1 : 0;
                            }
                            if (temporaryStorageForAxis == 0)
                            {
                                temporaryStorageForAxis = GetButtonState(PlayerIndex.Three, controllerButtons) ? 1 : 0;
                            }
                            if (temporaryStorageForAxis == 0)
                            {
                                temporaryStorageForAxis = GetButtonState(PlayerIndex.Four, controllerButtons) ? 1 : 0;
                            }
                        }

                        // Bumpers follow the same pattern and also give 1.
                        if (controllerBumpers > 0 & temporaryStorageForAxis == 0)
                        {
                            temporaryStorageForAxis = GetBumperState(PlayerIndex.One, controllerBumpers) ? 1 : 0;
                            if (temporaryStorageForAxis == 0)
                            {
                                temporaryStorageForAxis = GetBumperState(PlayerIndex.Two, controllerBumpers) ? 1 : 0;
                            }
                            if (temporaryStorageForAxis == 0)
                            {
                                temporaryStorageForAxis = GetBumperState(PlayerIndex.Three, controllerBumpers) ? 1 : 0;
                            }
                            if (temporaryStorageForAxis == 0)
                            {
                                temporaryStorageForAxis = GetBumperState(PlayerIndex.Four, controllerBumpers) ? 1 : 0;
                            }
                        }

                        if (controllerButtons > 0 & temporaryStorageForAxis == 0)
                        {
                            temporaryStorageForAxis = GetButtonState(PlayerIndex.One, controllerButtons) ? 1 : 0;
                            if (temporaryStorageForAxis == 0)
                            {
                                temporaryStorageForAxis = GetButtonState(PlayerIndex.Two, controllerButtons) ? 1 : 0;
                            }
                            if (temporaryStorageForAxis == 0)
                            {
                                temporaryStorageForAxis = GetButtonState(PlayerIndex.Three, controllerButtons) ? 1 : 0;
                            }
                            if (temporaryStorageForAxis == 0)
                            {
                                temporaryStorageForAxis = GetButtonState(PlayerIndex.Four, controllerButtons) ? 1 : 0;
                            }
                        }

                        // DPad
                        if (controllerDPad == ControllerDPad.X && temporaryStorageForAxis == 0)
                        {

                            // Left gives -1 and right gives 1. If both are reported on one pad,
                            // left wins, and the next pad is consulted only when the previous pad
                            // gave neither.
                            if (GamePad.GetState(PlayerIndex.One).DPad.Left == ButtonState.Pressed)
                            {
                                temporaryStorageForAxis = -1;
                            }
                            else if (GamePad.GetState(PlayerIndex.One).DPad.Right == ButtonState.Pressed)
                            {
                                temporaryStorageForAxis = 1;
                            }

                            if (temporaryStorageForAxis == 0)
                            {
                                if (GamePad.GetState(PlayerIndex.Two).DPad.Left == ButtonState.Pressed)
                                {
                                    temporaryStorageForAxis = -1;
                                }
                                else if (GamePad.GetState(PlayerIndex.Two).DPad.Right == ButtonState.Pressed)
                                {
                                    temporaryStorageForAxis = 1;
                                }
                            }

                            if (temporaryStorageForAxis == 0)
                            {
                                if (GamePad.GetState(PlayerIndex.Three).DPad.Left == ButtonState.Pressed)
                                {
                                    temporaryStorageForAxis = -1;
                                }
                                else if (GamePad.GetState(PlayerIndex.Three).DPad.Right == ButtonState.Pressed)
                                {
                                    temporaryStorageForAxis = 1;
                                }
                            }

                            if (temporaryStorageForAxis == 0)
                            {
                                if (GamePad.GetState(PlayerIndex.Four).DPad.Left == ButtonState.Pressed)
                                {
                                    temporaryStorageForAxis = -1;
                                }
                                else if (GamePad.GetState(PlayerIndex.Four).DPad.Right == ButtonState.Pressed)
                                {
                                    temporaryStorageForAxis = 1;
                                }
                            }

                        }
                        else if (controllerDPad == ControllerDPad.Y && temporaryStorageForAxis == 0)
                        {

                            // On the vertical D-pad axis down gives -1 and up gives 1, with down
                            // checked first.
                            if (GamePad.GetState(PlayerIndex.One).DPad.Down == ButtonState.Pressed)
                            {
                                temporaryStorageForAxis = -1;
                            }
                            else if (GamePad.GetState(PlayerIndex.One).DPad.Up == ButtonState.Pressed)
                            {
                                temporaryStorageForAxis = 1;
                            }

                            if (temporaryStorageForAxis == 0)
                            {
                                if (GamePad.GetState(PlayerIndex.Two).DPad.Down == ButtonState.Pressed)
                                {
                                    temporaryStorageForAxis = -1;
                                }
                                else if (GamePad.GetState(PlayerIndex.Two).DPad.Up == ButtonState.Pressed)
                                {
                                    temporaryStorageForAxis = 1;
                                }
                            }

                            if (temporaryStorageForAxis == 0)
                            {
                                if (GamePad.GetState(PlayerIndex.Three).DPad.Down == ButtonState.Pressed)
                                {
                                    temporaryStorageForAxis = -1;
                                }
                                else if (GamePad.GetState(PlayerIndex.Three).DPad.Up == ButtonState.Pressed)
                                {
                                    temporaryStorageForAxis = 1;
                                }
                            }

                            if (temporaryStorageForAxis == 0)
                            {
                                if (GamePad.GetState(PlayerIndex.Four).DPad.Down == ButtonState.Pressed)
                                {
                                    temporaryStorageForAxis = -1;
                                }
                                else if (GamePad.GetState(PlayerIndex.Four).DPad.Up == ButtonState.Pressed)
                                {
                                    temporaryStorageForAxis = 1;
                                }
                            }
                        }

                        // Trigger.
                        if (controllerAxisTrigger == ControllerTriggers.Left && temporaryStorageForAxis == 0)
                        {
                            // The trigger's analog amount is returned as read from the first pad
                            // that reports a non-zero pull.
                            temporaryStorageForAxis = GamePad.GetState(PlayerIndex.One).Triggers.Left;
                            if (temporaryStorageForAxis == 0)
                            {
                                temporaryStorageForAxis = GamePad.GetState(PlayerIndex.Two).Triggers.Left;
                            }
                            if (temporaryStorageForAxis == 0)
                            {
                                temporaryStorageForAxis = GamePad.GetState(PlayerIndex.Three).Triggers.Left;
                            }
                            if (temporaryStorageForAxis == 0)
                            {
                                temporaryStorageForAxis = GamePad.GetState(PlayerIndex.Four).Triggers.Left;
                            }
                        }
                        else if (controllerAxisTrigger == ControllerTriggers.Right && temporaryStorageForAxis == 0)
                        {
                            temporaryStorageForAxis = GamePad.GetState(PlayerIndex.One).Triggers.Right;
                            if (temporaryStorageForAxis == 0)
                            {
                                temporaryStorageForAxis = GamePad.GetState(PlayerIndex.Two).Triggers.Right;
                            }
                            if (temporaryStorageForAxis == 0)
                            {
                                temporaryStorageForAxis = GamePad.GetState(PlayerIndex.Three).Triggers.Right;
                            }
                            if (temporaryStorageForAxis == 0)
                            {
                                temporaryStorageForAxis = GamePad.GetState(PlayerIndex.Four).Triggers.Right;
                            }
                        }

                        // Whatever source filled the value, or 0 if none did.
                        return temporaryStorageForAxis;
                    }

                    return 0;
                }
            }
        }

        /// <summary>
        /// Maps the enum to the matching XInput button on the given pad; any member not listed here
        /// gives false.
        /// </summary>
        private bool GetButtonState(PlayerIndex playerIndex, ControllerButtons button)
        {
            if (button == ControllerButtons.A)
                return GamePad.GetState(playerIndex).Buttons.A == ButtonState.Pressed;
            else if (button == ControllerButtons.B)
                return GamePad.GetState(playerIndex).Buttons.B == ButtonState.Pressed;
            else if (button == ControllerButtons.Start)
                return GamePad.GetState(playerIndex).Buttons.Start == ButtonState.Pressed;
            else if (button == ControllerButtons.Guide)
                return GamePad.GetState(playerIndex).Buttons.Guide == ButtonState.Pressed;
            else if (button == ControllerButtons.Back)
                return GamePad.GetState(playerIndex).Buttons.Back == ButtonState.Pressed;
            else if (button == ControllerButtons.X)
                return GamePad.GetState(playerIndex).Buttons.X == ButtonState.Pressed;
            else if (button == ControllerButtons.Y)
                return GamePad.GetState(playerIndex).Buttons.Y == ButtonState.Pressed;
            else if (button == ControllerButtons.LeftStick)
                return GamePad.GetState(playerIndex).Buttons.LeftStick == ButtonState.Pressed;
            else if (button == ControllerButtons.RightStick)
                return GamePad.GetState(playerIndex).Buttons.RightStick == ButtonState.Pressed;
            else
                return false;
        }

        /// <summary>
        /// Reads the shoulder buttons of the given pad; any member other than Left or Right gives
        /// false.
        /// </summary>
        private bool GetBumperState(PlayerIndex playerIndex, ControllerBumpers bumper)
        {
            if (bumper == ControllerBumpers.Left)
                return GamePad.GetState(playerIndex).Buttons.LeftShoulder == ButtonState.Pressed;
            else if (bumper == ControllerBumpers.Right)
                return GamePad.GetState(playerIndex).Buttons.RightShoulder == ButtonState.Pressed;
            else
                return false;
        }
    }
}
