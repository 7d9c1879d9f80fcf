/*
 * A base class for game entities. It holds a type tag, position, velocity, draw layer depth,
 * animation set, colour and bounding box. Update, Draw and Shutdown do nothing and DetectCollision
 * returns false, unless a subclass overrides them.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace ProjectPuzzle
{    
    public class Object
    {
        // Object types.
        public enum ObjectType
        {
            ENTITY_PLAYER,
            ENTITY_BUBBLE,
            ENTITY_NOT_SET,
            ENTITY_BACKGROUND
        };

        public Object.ObjectType m_Type; // The type of this object.

        // Constants.
        public const float GRAVITY = -0.01f; // Down.

        public const float DRAW_CLOSEST = 0.0f; // Closest layer to screen.
        public const float DRAW_FURTHEST = 1.0f; // Furthest layer to screen.

        // Values.
        public Vector2 m_Pos; // Position.
        public Vector2 m_Vel; // Velocity.

        public float m_fLayerDepth;

        public SpriteMap m_AnimationSet;
        public Color m_Color; // Overall color.

        // Collision data.
        public Rectangle m_BoundingBox;


        public Object()
        {
            // Assosciation data.
            m_Type = Object.ObjectType.ENTITY_NOT_SET;

            // Spatial data.
            m_Pos.X = 0.0f;
            m_Pos.Y = 0.0f;

            // New objects draw on the closest layer, 0. Depths range from 0 (DRAW_CLOSEST) to 1
            // (DRAW_FURTHEST).
            m_fLayerDepth = DRAW_CLOSEST;

            // Appearance data.
            m_Color = Color.White;

        }

        public virtual void Update(GameTime gameTime)
        {
        }
        public virtual void Draw(GameTime gameTime, SpriteBatch spriteBatch, Vector2 transatedPos)
        {
        }

        public virtual bool DetectCollision(Object o)
        {
            // The base class reports no collision with anything.
            return false;
        }

        public virtual void Shutdown()
        {
        }
    }
}
