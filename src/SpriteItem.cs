/*
 * Pairs a texture with a source rectangle so that region can be drawn through any of the
 * SpriteBatch Draw overloads it forwards to. Every overload passes m_Srcrect, so only that region
 * of the texture is ever drawn.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
namespace ProjectPuzzle
{
    public class SpriteItem
    {
        public Texture2D m_Tex;
        public Rectangle m_Srcrect;
        public SpriteItem(Texture2D texture, Rectangle srcrect)
        {
            m_Tex = texture;
            m_Srcrect = srcrect;
        }
        public SpriteItem(Texture2D texture)
        {
            m_Tex = texture;
            // The source covers the whole texture, from (0, 0) to its width and height.
            m_Srcrect = new Rectangle(0, 0, m_Tex.Width, m_Tex.Height);
        }
        /// <summary>
        /// A destination rectangle stretches the source region to fit it. Position overloads draw
        /// the region at its own size, times any scale.
        /// </summary>
        public void Draw(SpriteBatch batch, Rectangle destrect, Color color)
        {
            batch.Draw(m_Tex, destrect, m_Srcrect, color);
        }
        public void Draw(SpriteBatch batch, Vector2 pos, Color color)
        {
            batch.Draw(m_Tex, pos, m_Srcrect, color);
        }
        public void Draw(SpriteBatch batch, Rectangle destrect, Color color, float rotation,
            Vector2 origin, SpriteEffects effect, float layerdepth)
        {
            batch.Draw(m_Tex, destrect, m_Srcrect, color, rotation, origin, effect, layerdepth);
        }
        /// <summary>
        /// Takes a uniform float scale; the next overload takes a per-axis Vector2 scale. The
        /// origin is measured in pixels of the source region.
        /// </summary>
        public void Draw(SpriteBatch batch, Vector2 pos, Color color, float rotation,
            Vector2 origin, float scale, SpriteEffects effect, float layerdepth)
        {
            batch.Draw(m_Tex, pos, m_Srcrect, color, rotation, origin, scale, effect, layerdepth);
        }
        public void Draw(SpriteBatch batch, Vector2 pos, Color color, float rotation,
            Vector2 origin, Vector2 scale, SpriteEffects effect, float layerdepth)
        {
            batch.Draw(m_Tex, pos, m_Srcrect, color, rotation, origin, scale, effect, layerdepth);
        }
    }
}
