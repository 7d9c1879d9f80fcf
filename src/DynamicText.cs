/*
 * Shows one purple text line at a fixed position until its accumulated display time runs out;
 * ResetTextAndTime swaps the text and restarts the countdown.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
namespace ProjectPuzzle
{
    public class DynamicText
    {
        string m_Text;
        SpriteFont m_Font;
        public Vector2 m_Pos;
        float m_fTimeToDisplay;
        float m_fTimePassed;
        public DynamicText(SpriteFont font, Vector2 pos, float displayTime)
        {
            m_Font = font;
            m_fTimeToDisplay = displayTime;
            m_fTimePassed = 0;
            m_Pos = pos;
        }
        /// <summary>
        /// The constructor sets no text, so this supplies it. A displayTime of -1 skips both timing
        /// and drawing.
        /// </summary>
        public void ResetTextAndTime(string s, float displayTime)
        {
            m_Text = s;
            m_fTimeToDisplay = displayTime;
            m_fTimePassed = 0;
        }
        public void Update(GameTime gameTime)
        {
            // Time stops accumulating at the limit, so a displayTime of 2 draws for about two
            // seconds.
            if (m_fTimeToDisplay != -1 && m_fTimePassed < m_fTimeToDisplay)
            {
                m_fTimePassed += (float)gameTime.ElapsedGameTime.TotalSeconds;
            }
        }
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            if (m_fTimeToDisplay != -1 && m_fTimePassed < m_fTimeToDisplay)
            {
                spriteBatch.DrawString(m_Font, m_Text, m_Pos, Color.Purple);
            }
        }
    }
}
