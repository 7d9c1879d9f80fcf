/*
 * Holds a 2D camera offset and maps object positions into view coordinates by subtracting it,
 * while Translate moves the offset by a per-millisecond vector.
 */
using System;
using Microsoft.Xna.Framework;

namespace ProjectPuzzle
{
    public class Camera2D
    {
        private const float CAMERA_NORMAL_MOVE_SPEED = -0.2f;
        private const float CAMERA_FAST_MOVE_SPEED = -0.8f;
        private const float CAMERA_VERY_FAST_MOVE_SPEED = -0.6f;
        private const float MIN_PLAYER_CAMERA_SEPERATION = 200.0f;
        public const float CAMERA_RESET_POS = -600.0f;

        private Vector2 cameraPosition;
        private Vector2 cameraVelocity;
        private Vector2 followedObjectPosition;

        public bool m_bCameraJustReset;

        public Vector2 Position
        {
            set { cameraPosition = value; }
            get { return cameraPosition; }
        }

        public Camera2D(Vector2 pos)
        {
            Position = pos;
            cameraVelocity.X = 0;
            cameraVelocity.Y = CAMERA_NORMAL_MOVE_SPEED;
            m_bCameraJustReset = false;
        }

        public void Update(GameTime gameTime)
        {

        }

        public Vector2 ApplyTransformations(Object o)
        {
            // An object at (100, 300) with the camera at (0, -600) comes out at (100, 900).
            return o.m_Pos - cameraPosition;
        }

        public void Translate(Vector2 moveVector, GameTime gameTime)
        {
            // moveVector is per millisecond: (0, -0.2) over a 16 ms frame moves the camera by (0,
            // -3.2).
            cameraPosition += moveVector * (float)gameTime.ElapsedGameTime.TotalMilliseconds;
        }

        public void FollowObject(Object obj)
        {
            followedObjectPosition = obj.m_Pos;
        }
    }
}
