using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace ProjectPuzzle
{
    /// <summary>
    /// Helper for reading input from keyboard and gamepad. This class tracks both
    /// the current and previous state of both input devices, and implements query
    /// properties for high level input actions such as "move up through the menu"
    /// or "pause the game".
    /// </summary>
    public class InputState
    {
        /// <summary>
        /// One slot per PlayerIndex (One to Four). Every array below is indexed by
        /// (int)PlayerIndex.
        /// </summary>
        public const int MaxInputs = 4;

        public readonly KeyboardState[] CurrentKeyboardStates;
        public readonly GamePadState[] CurrentGamePadStates;

        public readonly KeyboardState[] LastKeyboardStates;
        public readonly GamePadState[] LastGamePadStates;

        /// <summary>
        /// Constructs a new input state.
        /// </summary>
        public InputState()
        {
            // Default states have nothing pressed. A key held at startup therefore counts as a new
            // press on the first Update.
            CurrentKeyboardStates = new KeyboardState[MaxInputs];
            CurrentGamePadStates = new GamePadState[MaxInputs];

            LastKeyboardStates = new KeyboardState[MaxInputs];
            LastGamePadStates = new GamePadState[MaxInputs];
        }

        /// <summary>
        /// Checks for a "menu up" input action from any player.
        /// </summary>
        public bool MenuUp
        {
            get
            {
                return IsNewKeyPress(Keys.Up) ||
                       IsNewButtonPress(Buttons.DPadUp) ||
                       IsNewButtonPress(Buttons.LeftThumbstickUp);
            }
        }

        /// <summary>
        /// Checks for a "menu Down" input action from any player.
        /// </summary>
        public bool MenuDown
        {
            get
            {
                return IsNewKeyPress(Keys.Down) ||
                       IsNewButtonPress(Buttons.DPadDown) ||
                       IsNewButtonPress(Buttons.LeftThumbstickDown);
            }
        }

        /// <summary>
        /// Checks for a "menu select" input action
        /// </summary>
        public bool MenuSelect
        {
            get
            {
                return IsNewKeyPress(Keys.Space) ||
                    IsNewKeyPress(Keys.Enter) ||
                    IsNewButtonPress(Buttons.A) ||
                    IsNewButtonPress(Buttons.Start);
            }
        }

        /// <summary>
        /// Checks for a "menu increase" input action
        /// </summary>
        public bool MenuChangeIncrease
        {
            get
            {
                // Shares Space, Enter, A and Start with MenuSelect, so one press satisfies both if
                // a screen reads both.
                return IsNewKeyPress(Keys.Space) ||
                    IsNewKeyPress(Keys.Enter) ||
                    IsNewKeyPress(Keys.Right) ||
                    IsNewButtonPress(Buttons.A) ||
                    IsNewButtonPress(Buttons.Start) ||
                    IsNewButtonPress(Buttons.DPadRight) ||
                    IsNewButtonPress(Buttons.LeftThumbstickRight);
            }
        }

        /// <summary>
        /// Checks for a "menu decrease" input action
        /// </summary>
        public bool MenuChangeDecrease
        {
            get
            {
                return IsNewButtonPress(Buttons.LeftThumbstickLeft) ||
                    IsNewButtonPress(Buttons.DPadLeft) ||
                    IsNewKeyPress(Keys.Left);
            }
        }

        /// <summary>
        /// Checks for a "menu cancel" input action.
        /// </summary>
        public bool MenuCancel
        {
            get
            {
                // Escape and Back also satisfy PauseGame, so one press can both cancel and pause.
                return IsNewKeyPress(Keys.Escape) ||
                       IsNewButtonPress(Buttons.Back) ||
                       IsNewButtonPress(Buttons.B);
            }
        }

        /// <summary>
        /// Checks for a "pause the game" input action.
        /// </summary>
        public bool PauseGame
        {
            get
            {
                // Start also satisfies MenuSelect.
                return IsNewKeyPress(Keys.Escape) ||
                       IsNewButtonPress(Buttons.Back) ||
                       IsNewButtonPress(Buttons.Start);
            }
        }

        /// <summary>
        /// Reads the latest state of the keyboard and gamepad.
        /// </summary>
        public void Update()
        {
            for (int i = 0; i < MaxInputs; i++)
            {
                // The current state must be copied to last before the new read. Reversed, last
                // would equal current and no new press would ever show. Call once per frame,
                // because a second call in the same frame loses that frame's presses.
                LastKeyboardStates[i] = CurrentKeyboardStates[i];
                LastGamePadStates[i] = CurrentGamePadStates[i];

                CurrentKeyboardStates[i] = Keyboard.GetState((PlayerIndex)i);
                CurrentGamePadStates[i] = GamePad.GetState((PlayerIndex)i);
            }
        }

        /// <summary>
        /// Helper for checking if a key was newly pressed during this update,
        /// for any player.
        /// </summary>
        public bool IsNewKeyPress(Keys key)
        {
            for (int i = 0; i < MaxInputs; i++)
            {
                // Any player's input counts. The loop returns at the first match.
                if (IsNewKeyPress(key, (PlayerIndex)i))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Helper for checking if a key was newly pressed during this update.
        /// </summary>
        public bool IsNewKeyPress(Keys key, PlayerIndex playerIndex)
        {
            // True only on the frame the key goes down. Holding it does not repeat.
            return (CurrentKeyboardStates[(int)playerIndex].IsKeyDown(key) &&
                    LastKeyboardStates[(int)playerIndex].IsKeyUp(key));
        }

        /// <summary>
        /// Helper for checking if a button was newly pressed during this update,
        /// for any player.
        /// </summary>
        public bool IsNewButtonPress(Buttons button)
        {
            for (int i = 0; i < MaxInputs; i++)
            {
                if (IsNewButtonPress(button, (PlayerIndex)i))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Helper for checking if a button was newly pressed during this update.
        /// </summary>
        public bool IsNewButtonPress(Buttons button, PlayerIndex playerIndex)
        {
            // True only on the frame the button goes down. Holding it does not repeat.
            return (CurrentGamePadStates[(int)playerIndex].IsButtonDown(button) &&
                    LastGamePadStates[(int)playerIndex].IsButtonUp(button));
        }

        /// <summary>
        /// Helper for checking if a button was pressed over both the last and current completed frames, for any player.
        /// </summary>
        public bool IsButtonDown(Buttons button)
        {
            for (int i = 0; i < MaxInputs; i++)
            {
                if (IsButtonDown(button, (PlayerIndex)i))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Helper for checking if a button was pressed over both the last and current completed frames.
        /// </summary>
        public bool IsButtonDown(Buttons button, PlayerIndex playerIndex)
        {
            // Needs the button down in both frames, so this is false on the first frame of a
            // press. That frame is the one IsNewButtonPress reports.
            return (CurrentGamePadStates[(int)playerIndex].IsButtonDown(button) &&
                    LastGamePadStates[(int)playerIndex].IsButtonDown(button));
        }

        /// <summary>
        /// Checks for a "menu select" input action from a specific player.
        /// </summary>
        public bool IsMenuSelect(PlayerIndex playerIndex)
        {
            // Same bindings as MenuSelect, checked for this player only.
            return IsNewKeyPress(Keys.Space, playerIndex) ||
                   IsNewKeyPress(Keys.Enter, playerIndex) ||
                   IsNewButtonPress(Buttons.A, playerIndex) ||
                   IsNewButtonPress(Buttons.Start, playerIndex);
        }

        /// <summary>
        /// Checks for a "menu cancel" input action from a specific player.
        /// </summary>
        public bool IsMenuCancel(PlayerIndex playerIndex)
        {
            // Same bindings as MenuCancel, checked for this player only.
            return IsNewKeyPress(Keys.Escape, playerIndex) || 
                   IsNewButtonPress(Buttons.Back, playerIndex) ||
                   IsNewButtonPress(Buttons.B, playerIndex);
        }
    }
}
