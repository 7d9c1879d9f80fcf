#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
#endregion


namespace ProjectPuzzle
{
    /// <summary>
    /// Helper class represents a single entry in a MenuScreen. By default this
    /// just draws the entry text string, but it can be customized to display menu
    /// entries in different ways. This also provides an event that will be raised
    /// when the menu entry is selected.
    /// </summary>
    internal class MenuEntry
    {
        /// <summary>
        /// The text rendered for this entry.
        /// </summary>
        private string text;

        /// <summary>
        /// Tracks a fading selection effect on the entry.
        /// </summary>
        /// <remarks>
        /// The entries transition out of the selection effect when they are deselected.
        /// </remarks>
        private float selectionFade;

        private Vector2 m_Position;

        private Rectangle m_BoundingBox;

        Color m_SelectedColor = Color.Yellow;

        Color m_NotSelectedColor = Color.Moccasin;

        /// <summary>
        /// Gets or sets the text of this menu entry.
        /// </summary>
        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        public Vector2 Position
        {
            get { return m_Position; }
            set { m_Position = value; }
        }

        public Rectangle BoundingBox
        {
            get { return m_BoundingBox; }
            set { m_BoundingBox = value; }
        }

        public Color SelectedColor
        {
            get { return m_SelectedColor; }
            set { m_SelectedColor = value; }
        }

        public Color NotSelectedColor
        {
            get { return m_NotSelectedColor; }
            set { m_NotSelectedColor = value; }
        }

        /// <summary>
        /// Event raised when the menu entry is selected.
        /// </summary>
        public event EventHandler<EventArgs> Selected;


        /// <summary>
        /// Method for raising the Selected event.
        /// </summary>
        protected internal virtual void OnSelectEntry()
        {
            // Selecting an entry with no subscribers does nothing.
            if (Selected != null)
                Selected(this, EventArgs.Empty);
        }


        /// <summary>
        /// Constructs a new menu entry with the specified text.
        /// </summary>
        public MenuEntry(string text)
        {
            this.text = text;
            // Default position used when the caller gives none; Update still offsets the bounding
            // box by the entry's index.
            m_Position.X = 455.0f;
            m_Position.Y = 225.0f;
        }

        public MenuEntry(string text, Vector2 position)
        {
            this.text = text;
            m_Position = position;
        }

        /// <summary>
        /// Updates the menu entry.
        /// </summary>
        public virtual void Update(MenuScreen screen, bool isSelected, GameTime gameTime, ref int sel, int selectedIndex)
        {
            // Fade rate of 4 per second, so the selection effect takes a quarter second to go
            // fully on or off regardless of frame rate.
            float fadeSpeed = (float)gameTime.ElapsedGameTime.TotalSeconds * 4;

            Vector2 textSize = GetTextWidthAndHeight(screen);

            m_BoundingBox.X = (int)m_Position.X;
            // The box is stacked by selectedIndex lines below Position and raised 24 pixels; with
            // a 30-pixel line, index 2 puts the top at Y + 60 - 24 = Y + 36.
            m_BoundingBox.Y = (int)m_Position.Y + (int)textSize.Y * selectedIndex - 24;
            m_BoundingBox.Width = (int)textSize.X;
            m_BoundingBox.Height = (int)textSize.Y;
            
            // selectionFade is clamped to the range 0 to 1 so the pulse in Draw never exceeds its
            // full size.
            if (isSelected)
                selectionFade = Math.Min(selectionFade + fadeSpeed, 1);
            else
                selectionFade = Math.Max(selectionFade - fadeSpeed, 0);
        }


        /// <summary>
        /// Draws the menu entry. This can be overridden to customize the appearance.
        /// </summary>
        public virtual void Draw(MenuScreen screen, Vector2 position, bool isSelected, GameTime gameTime)
        {
            // Pulsate the size of the selected menu entry.
            Color color = isSelected ? m_SelectedColor : m_NotSelectedColor;
            double time = gameTime.TotalGameTime.TotalSeconds;

            // Sin ranges from -1 to 1, so adding 1 keeps pulsate between 0 and 2, cycling about
            // once a second (6 radians per second).
            float pulsate = (float)Math.Sin(time * 6) + 1;

            // With full fade the scale swings between 1.0 and 1.1; an unselected entry that has
            // fully faded draws at exactly 1.0.
            float scale = 1 + pulsate * 0.05f * selectionFade;

            // Modify the alpha to fade text out during transitions.
            color = new Color(color.R, color.G, color.B, screen.TransitionAlpha);

            // Draw text, centered on the middle of each line.
            ScreenManager screenManager = screen.ScreenManager;
            SpriteBatch spriteBatch = screenManager.SpriteBatch;
            SpriteFont font = screenManager.Font;

            // Origin at half the line spacing centres the text vertically on the given position
            // while keeping it left-aligned.
            Vector2 origin = new Vector2(0, font.LineSpacing / 2);

            spriteBatch.DrawString(font, text, position, color,
                                   0, origin, scale, SpriteEffects.None, 0);

        }


        /// <summary>
        /// Queries how much space this menu entry requires.
        /// </summary>
        public virtual int GetHeight(MenuScreen screen)
        {
            return screen.ScreenManager.Font.LineSpacing;
        }

        public virtual Vector2 GetTextWidthAndHeight(MenuScreen screen)
        {
            return screen.ScreenManager.Font.MeasureString(text);
        }
    }
}
