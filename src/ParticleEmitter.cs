/*
 * Runs a one-shot particle burst: the constructor builds every particle up front for the chosen
 * effect, Update ages and moves the live ones each frame, and Draw renders only those still marked
 * used. Particles are never removed or respawned, so once every lifespan runs out the emitter
 * draws nothing. SetPosition shifts the burst's origin while keeping each particle's travelled
 * offset.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ProjectPuzzle
{

    public class ParticleEmitter
    {        
        /// <summary>
        /// Only EFFECT_FIREWORK has setup and update logic; any other value leaves the particle
        /// list empty.
        /// </summary>
        public enum ParticleEffectType
        {
            EFFECT_FIREWORK = 0,
            NUM_EFFECTS,
        };

        /// <summary>
        /// Set by the effect initializer, and left at zero for a type with no setup.
        /// </summary>
        int m_MaxParticles;
        List<Particle> m_ParticleList;
        Texture2D m_ParticleTexture;

        ParticleEffectType m_EffectType;
        /// <summary>
        /// Writing this field directly does not move existing particles; SetPosition also updates
        /// each particle's origin.
        /// </summary>
        public Vector2 m_Position;

        public ParticleEmitter( Texture2D texture, 
                                ParticleEffectType type,
                                Vector2 pos )
        {
            m_ParticleList = new List<Particle>();
            m_ParticleTexture = texture;
            m_EffectType = type;
            m_Position = pos;

            switch(m_EffectType)
            {
                case ParticleEffectType.EFFECT_FIREWORK:
                    InitFireworkEffect();
                    break;
                default:
                    break;
            }           
        }

        public void SetPosition( float x, float y )
        {
            m_Position.X = x;
            m_Position.Y = y;

            for( int i = 0; i < m_ParticleList.Count; i++ )
            {
                m_ParticleList[i].origin = m_Position;
            }
        }

        void InitFireworkEffect()
        {
            m_MaxParticles = 48;
            int r = 40;

            // Angle between neighbouring particles: 2π / 48 ≈ 0.131 rad, or 7.5 degrees, which
            // spaces them evenly around a full circle.
            double radStep = (MathHelper.TwoPi / m_MaxParticles);

            for(int i = 0; i < m_MaxParticles; i++ )
            {
                Particle p = new Particle();
                p.origin = m_Position;
                p.rotation = 0;
                p.scale = 1.0f;
                p.offset = new Vector2( 0.0f, 0.0f );
                p.lifespan = 0.5f;
                p.halflife = p.lifespan / 2.0f;
                p.used = true;
                Vector2 endpoint;

                double rad = (radStep * i);
                // The endpoint lies r = 40 units from the origin at this angle and serves only to
                // derive the direction of travel.
                endpoint.X = p.origin.X + ( r * (float)Math.Cos(rad) );
                endpoint.Y = p.origin.Y + ( r * (float)Math.Sin(rad) );
                // Velocity is ten times the endpoint offset, so every particle moves outward at
                // 400 units per second, about 200 units over its 0.5 s lifespan.
                p.horVel = (endpoint.X - p.origin.X) * 10;
                p.verVel = (endpoint.Y - p.origin.Y) * 10;

                m_ParticleList.Add( p );
            }
        }

        public void Update( GameTime gameTime )
        {
            float fElapsedTime = (float)gameTime.ElapsedGameTime.TotalSeconds;

            for( int i = 0; i < m_ParticleList.Count; i++ )
            {
                // Expired particles are skipped but stay in the list.
                if(m_ParticleList[i].used)
                {
                    switch(m_EffectType)
                    {
                        case ParticleEffectType.EFFECT_FIREWORK:
                            {
                                // Lifespan is checked before moving, so the frame in which a
                                // particle expires still advances its offset once.
                                m_ParticleList[i].lifespan -= fElapsedTime;
                                if( m_ParticleList[i].lifespan <= 0 )
                                {
                                    m_ParticleList[i].used = false;
                                }
                                m_ParticleList[i].offset.X += m_ParticleList[i].horVel * fElapsedTime;
                                m_ParticleList[i].offset.Y += m_ParticleList[i].verVel * fElapsedTime;
                            }
                            break;
                        default:
                            break;
                    }
                }
            }   
        }

        #region drawing
        public void Draw(SpriteBatch spriteBatch, GameTime gameTime)
        {
            for( int i = 0; i < m_ParticleList.Count; i++ )
            {
                if( m_ParticleList[i].used )
                {
                    // Drawn at origin plus offset with Vector2.Zero as the sprite origin, so the
                    // texture's top-left corner sits on that point.
                    spriteBatch.Draw(   m_ParticleTexture, 
                                        m_ParticleList[i].origin + m_ParticleList[i].offset, 
                                        null, m_ParticleList[i].color, 
                                        m_ParticleList[i].rotation, 
                                        Vector2.Zero, 
                                        m_ParticleList[i].scale, 
                                        SpriteEffects.None, 
                                        0.0f );
                }
            }
        }
        #endregion
    }
}
