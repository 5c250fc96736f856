/*
 * Polls up to four gamepads each frame and merges them into one input state, keeping the previous
 * frame's state so callers can tell a new press from a held one. Update must run once per frame,
 * because it shifts the states and counts both repeat counters down. UpdateWaitToRepeatCounters
 * then reloads those counters, which gives the Intermitent properties a fixed repeat and the
 * Accelerated properties a repeat that shortens while a direction is held. Player index locking
 * limits polling to one pad, and the class remembers the last index that pressed a button and
 * whether that pad is connected.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace TorteRa
{
    class Input
    {
        // The player that has used the device the last time it was used (it could be useful to sync all players).
        public static PlayerIndex LastUsedPlayerIndex = PlayerIndex.One;
        
        // If the last used index is now disconnected we don't want other disconnected player indexes to be the ones
        // currently used if they are connected, so we need to know if the last used index is connected.
        public static bool LastUsedPlayerIndexIsConnected = true;

        /// <summary>
        /// All three values are in frames, since the counters drop by one per Update call. The
        /// accelerated pause starts at 15 and shrinks by 2 on each repeat, never going below 5.
        /// </summary>
        public const int WaitToRepeatKeyPause = 15;
        public const int WaitToRepeatKeyPauseAcceleration = 2; // How many frames will be accelerated until the minimum is reached.
        public const int WaitToRepeatKeyPauseMinimun = 5; // The lowest the pause can be reached is the input is continued to be pressed.
        /// <summary>
        /// Each counter reaches 0 after that many Update calls; a held direction repeats on a frame
        /// where its counter is 0.
        /// </summary>
        public static int IntermitentWaitToRepeatCounter = 0;
        public static int AcceleratedWaitToRepeatCounter = 0;
        public static int AcceleratedWaitToRepeatPause = 0;

        /// <summary>
        /// GetPressedState fills PressedState; PreviousPressedState holds the state from the
        /// previous Update and is used for press-edge checks throughout the menus.
        /// </summary>
        public static SInputState PressedState;
        public static SInputState PreviousPressedState;

        public static PlayerIndex? LockedPlayerIndex = null;

        public static bool IntermitentLeft
        {
            // True on the frame the direction is first pressed, then again whenever the counter
            // has run down to 0 while it is held. If UpdateWaitToRepeatCounters is not called
            // while a direction is held, the counter stays at 0 and this returns true on every
            // frame.
            get
            {
                if (PressedState.Left && !PreviousPressedState.Left) return true;
                if (PressedState.Left && IntermitentWaitToRepeatCounter == 0) return true;
                return false;
            }
        }
        public static bool IntermitentRight
        {
            get
            {
                if (PressedState.Right && !PreviousPressedState.Right) return true;
                if (PressedState.Right && IntermitentWaitToRepeatCounter == 0) return true;
                return false;
            }
        }
        public static bool IntermitentUp
        {
            get
            {
                if (PressedState.Up && !PreviousPressedState.Up) return true;
                if (PressedState.Up && IntermitentWaitToRepeatCounter == 0) return true;
                return false;
            }
        }
        public static bool IntermitentDown
        {
            get
            {
                if (PressedState.Down && !PreviousPressedState.Down) return true;
                if (PressedState.Down && IntermitentWaitToRepeatCounter == 0) return true;
                return false;
            }
        }

        /// <summary>
        /// The menu names read the same repeat state as the plain direction properties.
        /// </summary>
        public static bool IntermitentMenuLeft { get { return IntermitentLeft; } }
        public static bool IntermitentMenuRight { get { return IntermitentRight; } }
        public static bool IntermitentMenuUp { get { return IntermitentUp; } }
        public static bool IntermitentMenuDown { get { return IntermitentDown; } }

        /// <summary>
        /// Same edge-or-zero rule as the Intermitent properties, but checked against the
        /// accelerated counter, whose reload value shrinks with each repeat.
        /// </summary>
        public static bool AcceleratedLeft
        {
            get
            {
                if (PressedState.Left && !PreviousPressedState.Left) return true;
                if (PressedState.Left && AcceleratedWaitToRepeatCounter == 0) return true;
                return false;
            }
        }
        public static bool AcceleratedRight
        {
            get
            {
                if (PressedState.Right && !PreviousPressedState.Right) return true;
                if (PressedState.Right && AcceleratedWaitToRepeatCounter == 0) return true;
                return false;
            }
        }
        public static bool AcceleratedUp
        {
            get
            {
                if (PressedState.Up && !PreviousPressedState.Up) return true;
                if (PressedState.Up && AcceleratedWaitToRepeatCounter == 0) return true;
                return false;
            }
        }
        public static bool AcceleratedDown
        {
            get
            {
                if (PressedState.Down && !PreviousPressedState.Down) return true;
                if (PressedState.Down && AcceleratedWaitToRepeatCounter == 0) return true;
                return false;
            }
        }

        public static void Update()
        {
            // The shift must come before the new poll; otherwise both states would hold the same
            // frame and no press would ever be seen as new.
            PreviousPressedState = PressedState;
            PressedState = GetPressedState();

            if (IntermitentWaitToRepeatCounter > 0) IntermitentWaitToRepeatCounter--;
            if (AcceleratedWaitToRepeatCounter > 0) AcceleratedWaitToRepeatCounter--;
        }

        // Call to update IntermitentWaitToRepeatCounter, AcceleratedWaitToRepeatCounter and AcceleratedWaitToRepeatPause.
        // This method is normally called when the screen is not active to calculate the correct delay in the current screen.
        public static void UpdateWaitToRepeatCounters()
        {
            // A direction still held when the counter hits 0 restarts the 15-frame wait. A new
            // press also restarts it, even if the counter was still running, so the result is one
            // step on the press and then one repeat every 15 frames.
            if (IntermitentWaitToRepeatCounter == 0)
            {
                if (PressedState.Left || PressedState.Right || PressedState.Up || PressedState.Down) IntermitentWaitToRepeatCounter = WaitToRepeatKeyPause;
            }
            if ((PressedState.Left && !PreviousPressedState.Left) || (PressedState.Right && !PreviousPressedState.Right) ||
                (PressedState.Up && !PreviousPressedState.Up) || (PressedState.Down && !PreviousPressedState.Down))
            {
                IntermitentWaitToRepeatCounter = WaitToRepeatKeyPause;
            }

            // Traced from all directions released: the last block below sets the pause and the
            // counter to 15. Each time the counter reaches 0 while a direction is held, the pause
            // drops by 2 and reloads the counter, which gives gaps of 15, 13, 11, 9, 7, 5, 5
            // frames.
            if (AcceleratedWaitToRepeatCounter == 0)
            {
                if (PressedState.Left || PressedState.Right || PressedState.Up || PressedState.Down)
                {
                    AcceleratedWaitToRepeatPause -= Input.WaitToRepeatKeyPauseAcceleration;
                    if (AcceleratedWaitToRepeatPause < Input.WaitToRepeatKeyPauseMinimun) AcceleratedWaitToRepeatPause = Input.WaitToRepeatKeyPauseMinimun;
                    AcceleratedWaitToRepeatCounter = AcceleratedWaitToRepeatPause;
                }
            }
            // A new direction pressed while another is still held restarts the counter with the
            // current, already shortened, pause.
            if ((PressedState.Left && !PreviousPressedState.Left) || (PressedState.Right && !PreviousPressedState.Right) ||
                (PressedState.Up && !PreviousPressedState.Up) || (PressedState.Down && !PreviousPressedState.Down))
            {
                AcceleratedWaitToRepeatCounter = AcceleratedWaitToRepeatPause;
            }

            // Only a press that starts with no direction held at all resets the acceleration to
            // the full pause. This block runs last so it overrides the reloads above.
            if ((PressedState.Left && !PreviousPressedState.Left && !PreviousPressedState.Right && !PreviousPressedState.Up && !PreviousPressedState.Down) ||
                (PressedState.Right && !PreviousPressedState.Left && !PreviousPressedState.Right && !PreviousPressedState.Up && !PreviousPressedState.Down) ||
                (PressedState.Up && !PreviousPressedState.Left && !PreviousPressedState.Right && !PreviousPressedState.Up && !PreviousPressedState.Down) ||
                (PressedState.Down && !PreviousPressedState.Left && !PreviousPressedState.Right && !PreviousPressedState.Up && !PreviousPressedState.Down))
            {
                AcceleratedWaitToRepeatPause = WaitToRepeatKeyPause;
                AcceleratedWaitToRepeatCounter = AcceleratedWaitToRepeatPause;
            }
        }

        /// <summary>
        /// Marks these buttons as held in the previous state, so edge checks made before the next
        /// Update see no new press. Update overwrites the previous state on its next call, so the
        /// effect lasts only until then; LB and RB are not touched.
        /// </summary>
        public static void SetAllPreviousMenuPressed()
        {
            PreviousPressedState.Up = true;
            PreviousPressedState.Down = true;
            PreviousPressedState.Left = true;
            PreviousPressedState.Right = true;
            PreviousPressedState.ButtonA = true;
            PreviousPressedState.ButtonB = true;
            PreviousPressedState.ButtonX = true;
            PreviousPressedState.ButtonY = true;
            PreviousPressedState.ButtonStart = true;
            PreviousPressedState.ButtonBack = true;
        }

        // In game play could be useful to lock the current used player to allow changes between the elements selection screen and gameplay screen.
        public static void LockPlayerIndexToLastIfConnected()
        {
            // If the last used pad is disconnected, the existing lock, or the lack of one, is left
            // unchanged.
            if (LastUsedPlayerIndexIsConnected) LockedPlayerIndex = LastUsedPlayerIndex;
        }
        public static void UnLockPlayerIndex()
        {
            LockedPlayerIndex = null;
        }

        // Returns the Key combination of all controllers connected.
        public static SInputState GetPressedState()
        {
            SInputState keys = new SInputState();

            // Directions and buttons are ORed across all polled pads, so any pad can drive the
            // menus.
            for (PlayerIndex index = PlayerIndex.One; index <= PlayerIndex.Four; index++)
            {
                // With no lock every pad is polled; with a lock only that index is. The connection
                // flag for the last used index is refreshed only when that index is polled.
                if (LockedPlayerIndex == index || LockedPlayerIndex == null)
                {
                    GamePadState GPState = GamePad.GetState(index);

                    if (index == LastUsedPlayerIndex) LastUsedPlayerIndexIsConnected = GPState.IsConnected;

                    // A stick counts as a direction only past half deflection: for example, X =
                    // 0.6 sets Right but 0.4 does not.
                    if (GPState.ThumbSticks.Left.X > 0.5f || GPState.DPad.Right == ButtonState.Pressed)
                    {
                        keys.Right = true;
                    }

                    if (GPState.ThumbSticks.Left.X < -0.5f || GPState.DPad.Left == ButtonState.Pressed)
                    {
                        keys.Left = true;
                    }

                    if (GPState.ThumbSticks.Left.Y > 0.5f || GPState.DPad.Up == ButtonState.Pressed)
                    {
                        keys.Up = true;
                    }

                    if (GPState.ThumbSticks.Left.Y < -0.5f || GPState.DPad.Down == ButtonState.Pressed)
                    {
                        keys.Down = true;
                    }

                    // Both sticks of each pad are added and then clamped after each pad, so the
                    // order matters: pad one at 1.6 clamps to 1, then pad two at -0.8 gives 0.2.
                    keys.ThumbSticksCombinedX += GPState.ThumbSticks.Left.X + GPState.ThumbSticks.Right.X;
                    if (keys.ThumbSticksCombinedX > 1f) keys.ThumbSticksCombinedX = 1f;
                    if (keys.ThumbSticksCombinedX < -1f) keys.ThumbSticksCombinedX = -1f;

                    // Only buttons update LastUsedPlayerIndex, not directions. Since pads are
                    // polled from One to Four, the highest index pressing a button in a given
                    // frame wins.
                    if (GPState.Buttons.A == ButtonState.Pressed)
                    {
                        keys.ButtonA = true;
                        LastUsedPlayerIndex = index;
                    }
                    if (GPState.Buttons.B == ButtonState.Pressed)
                    {
                        keys.ButtonB = true;
                        LastUsedPlayerIndex = index;
                    }
                    if (GPState.Buttons.X == ButtonState.Pressed)
                    {
                        keys.ButtonX = true;
                        LastUsedPlayerIndex = index;
                    }
                    if (GPState.Buttons.Y == ButtonState.Pressed)
                    {
                        keys.ButtonY = true;
                        LastUsedPlayerIndex = index;
                    }
                    if (GPState.Buttons.LeftShoulder == ButtonState.Pressed)
                    {
                        keys.ButtonLB = true;
                        LastUsedPlayerIndex = index;
                    }
                    if (GPState.Buttons.RightShoulder == ButtonState.Pressed)
                    {
                        keys.ButtonRB = true;
                        LastUsedPlayerIndex = index;
                    }
                    if (GPState.Buttons.Start == ButtonState.Pressed)
                    {
                        keys.ButtonStart = true;
                        LastUsedPlayerIndex = index;
                    }
                    if (GPState.Buttons.Back == ButtonState.Pressed)
                    {
                        keys.ButtonBack = true;
                        LastUsedPlayerIndex = index;
                    }

                    // The paddle flags come from the D-pad and shoulder buttons only, not from the
                    // stick.
                    if ((GPState.DPad.Left == ButtonState.Pressed) || (GPState.Buttons.LeftShoulder == ButtonState.Pressed))
                    {
                        keys.PaddleLeftButton = true;
                    }

                    if ((GPState.DPad.Right == ButtonState.Pressed) || (GPState.Buttons.RightShoulder == ButtonState.Pressed))
                    {
                        keys.PaddleRightButton = true;
                    }
                }
            }

            // Opposite directions cancel out, even when they come from different pads: one pad
            // pressing left while another presses right gives neither.
            if (keys.Left && keys.Right)
            {
                keys.Left = false;
                keys.Right = false;
            }

            if (keys.Up && keys.Down)
            {
                keys.Up = false;
                keys.Down = false;
            }

            if (keys.PaddleLeftButton && keys.PaddleRightButton)
            {
                keys.PaddleLeftButton = false;
                keys.PaddleRightButton = false;
            }

            return keys;
        }
    }
}
