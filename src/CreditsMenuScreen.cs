#region File Description
//-----------------------------------------------------------------------------
// CreditsMenuScreen.cs
///-----------------------------------------------------------------------------
#endregion

#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace ProjectPuzzle
{
    /// <summary>
    /// Displays the game's credits. Credits list all of the people who contributed 
    /// to the game’s development. Ours is a single screen of text. The menu displays 
    /// only the name “back” so the player can exit the screen without selecting
    /// anything.
    /// </summary>
    class CreditsMenuScreen : MenuScreen
    {
        #region Fields
        #region Strings

        // text strings.
        string programmer = "Programming and Design";
        /// <summary>
        /// Each role label here is paired with a name field below. Draw puts each label at x 450
        /// and its name at x 480, 40 to 45 pixels lower. Adding a role therefore takes two strings
        /// and two DrawString calls.
        /// </summary>
        string artDirector = "Art Director";
        string artist = "Game Artist";
        string qa = "Quality Assurance";
        string sound = "SFX and Music";
        string programmerName = "Alex Morgan";
        string artDirectorName = "Chris Taylor";
        string artistName = "Robin Park";
        string qaName = "Jamie Stone";
        string soundName = "Dana Brooks";
        /// <summary>
        /// This line is drawn last, near the bottom of the screen, in the same colour as the names.
        /// </summary>
        string feedback = "Please send all feedback to feedback@studio.example";

        #endregion
        #region Content

        #endregion
        #endregion
        #region Operation
        #region Methods
        /// <summary>
        /// Constructor.
        /// </summary>
        public CreditsMenuScreen() : base("")
        {

            // This is the only menu entry, and it sits at a fixed position rather than the
            // MenuEntry default. Selecting it raises Selected, which runs the inherited OnCancel
            // handler.
            MenuEntry backMenuEntry = new MenuEntry("Back", new Vector2(380, 650));
            backMenuEntry.Selected += OnCancel;
            MenuEntries.Add(backMenuEntry);

            FadeBackground = true;
        }

        /// <summary>
        /// Draws the credits screen.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // The base menu is drawn first. The credits text then goes in its own Begin/End batch,
            // so it is drawn on top of what the base class rendered.
            base.Draw(gameTime);

            // Draw the credits text.
            Color color, color2;
            // The yellow RGB is kept, but alpha is replaced with TransitionAlpha, so the text
            // fades with the screen's transitions. At alpha 0 it is invisible.
            color = new Color(Color.Yellow.R, Color.Yellow.G, Color.Yellow.B, TransitionAlpha);
            ScreenManager.SpriteBatch.Begin();
            // The labels are spaced 100 pixels apart from y 120. Sound comes before quality
            // assurance here, which is not the order the fields are declared in.
            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, programmer, new Vector2(450, 120), color);
            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, artDirector, new Vector2(450, 220), color);
            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, artist, new Vector2(450, 320), color);
            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, sound, new Vector2(450, 420), color);
            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, qa, new Vector2(450, 520), color);
            // The second colour is used for the names and the feedback line so they stand apart
            // from the yellow labels. It also fades through TransitionAlpha.
            color2 = new Color(Color.Moccasin.R, Color.Moccasin.G, Color.Moccasin.B, TransitionAlpha);
            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, programmerName, new Vector2(480, 165), color2);
            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, artDirectorName, new Vector2(480, 260), color2);
            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, artistName, new Vector2(480, 360), color2);
            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, soundName, new Vector2(480, 460), color2);
            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, qaName, new Vector2(480, 560), color2);
            // This line starts much further left (x 145) than the other text, at y 690, below the
            // Back entry at y 650.
            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, feedback, new Vector2(145, 690), color2);
            ScreenManager.SpriteBatch.End();
        }
        #endregion
        #endregion
    }
}
