using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;


namespace ProjectPuzzle
{
    /// <summary>
    /// Holds the text, font, bounds and colour, and caches the wrapped string so Draw does no
    /// measuring per frame.
    /// </summary>
    public class Wrapper
    {
        #region Variables
        SpriteFont m_Font;
        string m_Text;
        string m_WrappedString;
        Rectangle m_Bounds;
        Color m_TextColor;
        #endregion Variables

        #region Constructors
        public Wrapper()
        {
        }

        public Wrapper(
            string _Text,
            SpriteFont _font,
            Rectangle _Bounds,
            Color _TextColor)
        {
            m_Font = _font;
            m_Text = _Text;
            m_Bounds = _Bounds;
            m_TextColor = _TextColor;

            // Wrapped once here, so a later change to the text, font or bounds needs InitWrapper
            // to rewrap.
            m_WrappedString = BuildWrapper(m_Text, m_Font, m_Bounds);
        }
        #endregion Constructors

        #region Functions
        public void InitWrapper(
            string _Text,
            SpriteFont _font,
            Rectangle _Bounds,
            Color _TextColor
            )
        {
            m_Font = _font;
            m_Text = _Text;
            m_Bounds = _Bounds;
            m_TextColor = _TextColor;

            // Replaces all four settings and rewraps, so one Wrapper can be reused for new text.
            m_WrappedString = BuildWrapper(m_Text, m_Font, m_Bounds);
        }

        /// <summary>
        /// This method builds a string that
        /// fits in the width of _Bounds.
        /// </summary>
        public string BuildWrapper(string _Text, SpriteFont _Font, Rectangle _Bounds)
        {
            int i = 0;
            StringBuilder wrapper = new StringBuilder(_Text.Length);
            StringBuilder currentLine = new StringBuilder(_Text.Length);

            // Go through the entire string
            while (i < _Text.Length)
            {

                // Add the character we are currently
                // looking at to the string that
                // represents the current line of text.
                currentLine.Append(_Text[i]);

                // The current line is too long
                if (_Font.MeasureString(currentLine.ToString()).X >= _Bounds.Width)
                {
                    // We need to count how far back
                    // to erase from the current line.
                    int whiteSpaceCount = 0;

                    // Index of the character we need to remove.
                    int currentLineRemoveIndex = currentLine.Length - 1;

                    // We need to back up till we find
                    // white space we can terminate on. This
                    // is where we are cutting off the word.
                    while (currentLineRemoveIndex >= 0 && currentLine[currentLineRemoveIndex] != ' ')
                    {
                        // i steps back with the line index. After the cut, the loop's i++ resumes
                        // at the first letter of the moved word. Example: the line is "ab cd" and
                        // 'd' overflows. Backing up stops at the space, and i ends on the space in
                        // _Text.
                        currentLineRemoveIndex--;
                        i--;
                        whiteSpaceCount++;
                    }

                    // Something terrible has happened
                    // if we can't protect the word.
                    if (i < 0 || currentLineRemoveIndex < 0)
                    {
                        // Reached when the overflowing line has no space, such as one word wider
                        // than the bounds. The line is cut before the overflowing character (one
                        // character stays at least), and the next line starts with it.
                        currentLineRemoveIndex = Math.Max(whiteSpaceCount - 1, 1);
                        i += currentLineRemoveIndex;
                        whiteSpaceCount -= currentLineRemoveIndex + 1;
                    }

                    // Delete from our current string
                    // all of the remenants of the last word.
                    currentLine.Remove(currentLineRemoveIndex, whiteSpaceCount + 1);

                    // Add a new line to the wrapper string.
                    wrapper.AppendLine(currentLine.ToString());

                    // Delete the current string
                    // that we have been building.
                    currentLine.Remove(0, currentLine.Length);
                }

                // Move on to the next character.
                i++;
            }

            // We have some words left over in the current string
            if (currentLine.Length > 0)
            {
                // Every line, including the last, ends with a newline. Empty text gives an empty
                // string.
                wrapper.AppendLine(currentLine.ToString());
            }

            return wrapper.ToString();
        }

        /// <summary>
        /// Draw the wrapped string should
        /// be called within a SpriteBatch
        /// call.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            // Drawn from the top-left of the bounds. Only the width is used for wrapping, so the
            // text may run past the bottom.
            spriteBatch.DrawString(
                m_Font, m_WrappedString,
                new Vector2(
                    m_Bounds.X,
                    m_Bounds.Y),
                    m_TextColor);
        }

        /// <summary>
        /// Same as Draw above, but the given colour replaces the stored one for this call only.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, Color color)
        {
            spriteBatch.DrawString(
                m_Font, m_WrappedString,
                new Vector2(
                    m_Bounds.X,
                    m_Bounds.Y),
                    color);
        }
        #endregion Functions
    }
}
