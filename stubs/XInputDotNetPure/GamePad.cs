// Stands in for XInputDotNetPure (namespace Platforms.XInputDotNetPure): the state of up to four XInput pads.
// Player one is the host's virtual gamepad (UnityEngine.InputSystem.Gamepad.current); the others are never connected.
using System;
using UnityEngine;
using UnityEngine.InputSystem.Controls;
using InputGamepad = UnityEngine.InputSystem.Gamepad;

namespace Platforms.XInputDotNetPure
{
    public enum PlayerIndex { One, Two, Three, Four }

    // Released first, so that the state of a pad that is not connected reads as nothing pressed.
    public enum ButtonState { Released, Pressed }

    public struct GamePadButtons
    {
        public ButtonState Start { get; internal set; }
        public ButtonState Back { get; internal set; }
        public ButtonState LeftStick { get; internal set; }
        public ButtonState RightStick { get; internal set; }
        public ButtonState LeftShoulder { get; internal set; }
        public ButtonState RightShoulder { get; internal set; }
        public ButtonState Guide { get; internal set; }
        public ButtonState A { get; internal set; }
        public ButtonState B { get; internal set; }
        public ButtonState X { get; internal set; }
        public ButtonState Y { get; internal set; }
    }

    public struct GamePadDPad
    {
        public ButtonState Up { get; internal set; }
        public ButtonState Down { get; internal set; }
        public ButtonState Left { get; internal set; }
        public ButtonState Right { get; internal set; }
    }

    public struct GamePadThumbSticks
    {
        public struct StickValue
        {
            public float X { get; internal set; }
            public float Y { get; internal set; }
        }

        public StickValue Left { get; internal set; }
        public StickValue Right { get; internal set; }
    }

    public struct GamePadTriggers
    {
        public float Left { get; internal set; }
        public float Right { get; internal set; }
    }

    public struct GamePadState
    {
        public bool IsConnected { get; internal set; }
        public GamePadButtons Buttons { get; internal set; }
        public GamePadDPad DPad { get; internal set; }
        public GamePadThumbSticks ThumbSticks { get; internal set; }
        public GamePadTriggers Triggers { get; internal set; }
    }

    public static class GamePad
    {
        public static GamePadState GetState(PlayerIndex playerIndex)
        {
            var pad = InputGamepad.current;
            // Players two to four read as disconnected here whatever is attached, whereas the real
            // library queries each XInput slot.
            if (playerIndex != PlayerIndex.One || pad == null) return new GamePadState();
            return new GamePadState
            {
                IsConnected = true,
                Buttons = new GamePadButtons
                {
                    Start = S(pad.startButton), Back = S(pad.selectButton),
                    LeftStick = S(pad.leftStickButton), RightStick = S(pad.rightStickButton),
                    LeftShoulder = S(pad.leftShoulder), RightShoulder = S(pad.rightShoulder),
                    A = S(pad.buttonSouth), B = S(pad.buttonEast), X = S(pad.buttonWest), Y = S(pad.buttonNorth),
                },
                DPad = new GamePadDPad { Up = S(pad.dpad.up), Down = S(pad.dpad.down), Left = S(pad.dpad.left), Right = S(pad.dpad.right) },
                ThumbSticks = new GamePadThumbSticks { Left = Stick(pad.leftStick), Right = Stick(pad.rightStick) },
                Triggers = new GamePadTriggers { Left = pad.leftTrigger.value, Right = pad.rightTrigger.value },
            };
        }

        /// <summary>
        /// This stub only prints the request; the real call sets the speeds of the pad's two
        /// motors.
        /// </summary>
        public static void SetVibration(PlayerIndex playerIndex, float leftMotor, float rightMotor)
        {
            EngineLoop.Print(FormattableString.Invariant($"[xinput] vibration player {playerIndex}: left {leftMotor}, right {rightMotor}"));
        }

        static ButtonState S(ButtonControl b) { return b.isPressed ? ButtonState.Pressed : ButtonState.Released; }

        static GamePadThumbSticks.StickValue Stick(StickControl s)
        {
            var v = s.ReadValue();
            return new GamePadThumbSticks.StickValue { X = v.x, Y = v.y };
        }
    }
}
