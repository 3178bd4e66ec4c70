using UnityEngine;
using System.Collections.Generic;
using Platforms.XInputDotNetPure;

#pragma warning disable 0114

namespace Platforms
{
    /// <summary>
    /// Returns the common tools that can fix the problems when querying inputs in different platforms.
    /// </summary>
    public class PlatTools
    {
        #region fields

        /// <summary>
        /// The current token text of the current platvorm token in using.
        /// </summary>
        protected static string tokenToInput;

        #endregion

        #region get platform player

        /// <summary>
        /// Returns all numbers of platform player instance added in PlatTools.
        /// </summary>
        private static List<PlatPlayer> platformPlayers = new List<PlatPlayer>();

        private static string GetToken()
        {
            if (string.IsNullOrEmpty(tokenToInput))
            {
                string tokenToSet = PlatPlayer.GenerateToken();
                tokenToInput = tokenToSet;


                return tokenToSet;
            }
            else
            {
                return tokenToInput;
            }
        }


        /// <summary>
        /// Returns a PlatformPlayer with a type index set.
        /// This is the correct way to obtain a PlatformPlayer.
        /// </summary>
        /// <param name="typeIndex">The current object type.</param>
        /// <returns></returns>
        public static PlatPlayer GetPlatformPlayer(uint typeIndex = 0)
        {
            string token = GetToken();
            PlatPlayer wantedPlayer = null;

            foreach (PlatPlayer pl in platformPlayers)
            {
                if (pl.GetIndex() == typeIndex)
                    wantedPlayer = pl;
            }

            // if there's not a player for this type, create a new platform player.
            if (wantedPlayer == null)
            {
                wantedPlayer = new PlatPlayer(typeIndex);
                wantedPlayer.VerifyToken(token);
                platformPlayers.Add(wantedPlayer);
            }

            return wantedPlayer;
        }
        #endregion
        #region GetTriggerIndex

        /// <summary>
        /// Returns if a gamepad has pressed a trigger.
        /// </summary>
        /// <param name="trigger">The type of trigger currently next to be set.</param>
        /// <returns></returns>
        private static bool GetTriggerIndex(ControllerTriggers trigger)
        {
            if (CurrentDevice.currentPlatform != PFPlatform.Windows)
            {
                return false;
            }
            else
            {
                GamePadState gamepad0State = GamePad.GetState(Platforms.XInputDotNetPure.PlayerIndex.One);
                GamePadState gamepad1State = GamePad.GetState(Platforms.XInputDotNetPure.PlayerIndex.Two);
                GamePadState gamepad2State = GamePad.GetState(Platforms.XInputDotNetPure.PlayerIndex.Three);
                GamePadState gamepad3State = GamePad.GetState(Platforms.XInputDotNetPure.PlayerIndex.Four);
                return ((gamepad0State.Triggers.Left == 1f || gamepad1State.Triggers.Left == 1f || gamepad2State.Triggers.Left == 1f || gamepad3State.Triggers.Left == 1f) && trigger == ControllerTriggers.Left) || ((gamepad0State.Triggers.Right == 1f || gamepad1State.Triggers.Right == 1f || gamepad2State.Triggers.Right == 1f || gamepad3State.Triggers.Right == 1f) && trigger == ControllerTriggers.Right);
            }
        }

        /// <summary>
        /// Returns if the trigger of every gamepad has been released.
        /// </summary>
        /// <param name="trigger">The type of trigger currently next to be set.</param>
        /// <returns></returns>
        private static bool GetTriggerIndexZero(ControllerTriggers trigger)
        {
            if (CurrentDevice.currentPlatform != PFPlatform.Windows)
            {
                return false;
            }
            else
            {
                GamePadState gamepad0State = GamePad.GetState(Platforms.XInputDotNetPure.PlayerIndex.One);
                GamePadState gamepad1State = GamePad.GetState(Platforms.XInputDotNetPure.PlayerIndex.Two);
                GamePadState gamepad2State = GamePad.GetState(Platforms.XInputDotNetPure.PlayerIndex.Three);
                GamePadState gamepad3State = GamePad.GetState(Platforms.XInputDotNetPure.PlayerIndex.Four);

                return ((gamepad0State.Triggers.Left == 0f && gamepad1State.Triggers.Left == 0f && gamepad2State.Triggers.Left == 0f && gamepad3State.Triggers.Left == 0f) && trigger == ControllerTriggers.Left) || ((gamepad0State.Triggers.Right == 0f && gamepad1State.Triggers.Right == 0f && gamepad2State.Triggers.Right == 0f && gamepad3State.Triggers.Right == 0f) && trigger == ControllerTriggers.Right);
            }
        }

        #endregion

        private static bool pressedLeftTrigger, pressedRightTrigger, pressedLeftTriggerUp, pressedRightTriggerUp;

        #region GetTrigger(s)
        /// <summary>
        /// Return if the trigger has been pressed down.
        /// </summary>
        /// <param name="trigger">The trigger currently in use (Left and Right)</param>
        /// <returns></returns>
        public static bool GetTriggerDown(ControllerTriggers trigger)
        {
            if (CurrentDevice.currentPlatform != PFPlatform.Windows)
            {
                return false;
            }
            else
            {
                if (GetTriggerIndex(ControllerTriggers.Left) && !pressedLeftTrigger && trigger == ControllerTriggers.Left)
                {
                    pressedLeftTrigger = true;
                    return true;
                }
                else if (GetTriggerIndex(ControllerTriggers.Right) && !pressedRightTrigger && trigger == ControllerTriggers.Right)
                {
                    pressedRightTrigger = true;
                    return true;
                }
                else
                {
                    if (GetTriggerIndexZero(ControllerTriggers.Left) && pressedLeftTrigger)
                    {
                        pressedLeftTrigger = false;
                    }
                    if (GetTriggerIndexZero(ControllerTriggers.Right) && pressedRightTrigger)
                    {
                        pressedRightTrigger = false;
                    }
                    return false;
                }
            }
        }

        /// <summary>
        /// Returns if a trigger has been pressed on any gamepad.
        /// </summary>
        /// <param name="trigger">The trigger currently in use (Left and Right).</param>
        /// <returns></returns>
        public static bool GetTrigger(ControllerTriggers trigger)
        {
            if (CurrentDevice.currentPlatform != PFPlatform.Windows)
            {
                return false;
            }
            else
            {
                return (GetTriggerIndex(ControllerTriggers.Left) && trigger == ControllerTriggers.Left) || (GetTriggerIndex(ControllerTriggers.Right) && trigger == ControllerTriggers.Right);
            }
        }
        /// <summary>
        /// Returns if a trigger has been pressed by a specified player.
        /// </summary>
        /// <param name="trigger">The trigger currently in use (Left and Right).</param>
        /// <returns></returns>
        public static bool GetTrigger(ControllerTriggers trigger, PlayerIndex player)
        {
            if (CurrentDevice.currentPlatform != PFPlatform.Windows)
            {
                return false;
            }
            else
            {
                GamePadState state = GamePad.GetState(player);
                return (state.Triggers.Left == 1f && trigger == ControllerTriggers.Left) || (state.Triggers.Right == 1f && trigger == ControllerTriggers.Right);
            }
        }

        /// <summary>
        /// Returns if a trigger has been pressed up by a specified player.
        /// </summary>
        /// <param name="trigger">The trigger currently in use.</param>
        /// <param name="player">The current player sending an input.</param>
        /// <returns></returns>
        public static bool GetTriggerUp(ControllerTriggers trigger, PlayerIndex player)
        {
            if (CurrentDevice.currentPlatform != PFPlatform.Windows)
            {
                return false;
            }
            else {
                GamePadState state = GamePad.GetState(player);

                if ((state.Triggers.Left == 0f && trigger == ControllerTriggers.Left) || (state.Triggers.Right == 0f && trigger == ControllerTriggers.Right))
                {
                    bool released = trigger == ControllerTriggers.Left ? pressedLeftTriggerUp : pressedRightTriggerUp;

                    if (trigger == ControllerTriggers.Left)
                    {
                        pressedLeftTriggerUp = false;
                    }
                    else if (trigger == ControllerTriggers.Right)
                    {
                        pressedRightTriggerUp = false;
                    }

                    return released;
                }
                else if (trigger == ControllerTriggers.Left)
                {
                    pressedLeftTriggerUp = true;
                }
                else if (trigger == ControllerTriggers.Right)
                {
                    pressedRightTriggerUp = true;
                }
                return false;
            }
        }
        #endregion
    }
}
