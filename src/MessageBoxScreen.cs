/*
 * Popup that shows a message, optionally with button usage lines appended, and reports the choice
 * through Accepted or Cancelled before exiting. It dims the screens behind it and draws the text
 * centred on a padded gradient panel, both fading in and out with the transition.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
namespace ProjectPuzzle
{
    class MessageBoxScreen : GameScreen
    {
        string message;
        Texture2D gradientTexture;
        public event EventHandler<EventArgs> Accepted;
        public event EventHandler<EventArgs> Cancelled;
        public MessageBoxScreen(string message) : this(message, true) { }
        public MessageBoxScreen(string message, bool includeUsageText)
        {
            if (includeUsageText)
            {
                // Appended after the caller's message, so the usage lines always come last.
                const string usageText = "\nA button = ok"
                                        + "\nB button = cancel";
                this.message = message + usageText;
            }
            else
            {
                this.message = message;
            }
            IsPopup = true;
            TransitionOnTime = TimeSpan.FromSeconds(0.2);
            TransitionOffTime = TimeSpan.FromSeconds(0.2);
        }
        public override void LoadContent()
        {
            ContentManager content = ScreenManager.Game.Content;
            gradientTexture = content.Load<Texture2D>("gradient");
        }
        public override void HandleInput(InputState input)
        {
            if (input.MenuSelect)
            {
                // The null check skips raising the event when no handler is attached. Handlers run
                // first; ExitScreen then starts the 0.2 second fade rather than removing the box
                // at once, since its off time is non-zero.
                if (Accepted != null)
                    Accepted(this, EventArgs.Empty);
                ExitScreen();
            }
            else if (input.MenuCancel)
            {
                if (Cancelled != null)
                    Cancelled(this, EventArgs.Empty);
                ExitScreen();
            }
        }
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;
            // Dims behind the box at two thirds of TransitionAlpha, so full opacity 255 gives 170.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);
            Vector2 textSize = font.MeasureString(message);
            Vector2 textPosition = (viewportSize - textSize) / 2;
            // The panel adds 32 pixels left and right and 16 above and below. For example, 200 by
            // 50 text gets a 264 by 82 panel.
            Rectangle backgroundRectangle = new Rectangle((int)textPosition.X - 32, (int)textPosition.Y - 16, (int)textSize.X + 64, (int)textSize.Y + 32);
            Color color = new Color(255, 255, 255, (int)TransitionAlpha);
            spriteBatch.Begin();
            spriteBatch.Draw(gradientTexture, backgroundRectangle, color);
            spriteBatch.DrawString(font, message, textPosition, color);
            spriteBatch.End();
        }
    }
}
