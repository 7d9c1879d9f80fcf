/*
 * Plain data holder for one particle: origin and offset vectors, a tint that starts white, a used
 * flag, lifespan and halflife, rotation, vertical and horizontal velocity and scale, all public.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace ProjectPuzzle
{
    class Particle
    {
        public Vector2 origin;
        public Vector2 offset;
        public Color color = Color.White;
        public bool used;
        public float lifespan;
        public float halflife;
        public float rotation;
        public float verVel;
        public float horVel;
        public float scale;
    }
}
