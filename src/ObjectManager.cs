using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ProjectPuzzle
{
    /// responsible for keeping track of all active Objects
    /// and updating and drawing them each frame
    public static class ObjectManager
    {
        #region local members
        /// <summary>
        /// Null until Initialize runs, so every other method needs Initialize to have been called
        /// first.
        /// </summary>
        private static List<Object> m_ObjectList;
		private static Camera2D camera;
        #endregion

        #region ctor and utility methods

        /// <summary>
        /// One-time constructor, standardize our lists
        /// </summary>
        public static void Initialize(Camera2D cam)
        {
            m_ObjectList = new List<Object>();
			camera = cam;
        }

        /// <summary>
        /// Add object to object list
        /// </summary>
        /// <param name="o">the object to add</param>
        public static void AddObject(Object o)
        {
            m_ObjectList.Add(o);
        }

        /// <summary>
        /// Remove object from object list
        /// </summary>
        /// <param name="o">the object to remove</param>
        public static void RemoveObject(Object o)
        {
            // Only the first matching entry is removed, and an object that is not in the list is
            // ignored.
            m_ObjectList.Remove(o);
        }

        #endregion


        #region update/draw methods

        /// <summary>
        /// Update all of our objects
        /// </summary>
        public static void Update(GameTime gameTime)
        {
            // Adding or removing objects while this loop runs makes the enumerator throw, so
            // changes must happen outside Update.
            foreach (Object obj in m_ObjectList)
            {
                obj.Update(gameTime);
            }
        }

        /// <summary>
        /// Draw all of our objects
        /// </summary>
        public static void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            foreach (Object obj in m_ObjectList)
            {
				// The camera offset is worked out for each object on its own, just before that
				// object draws.
				Vector2 CameraModifier = camera.ApplyTransformations(obj);
                obj.Draw(gameTime, spriteBatch, CameraModifier);

            }
        }

        /// <summary>
        /// Shutdown all our objects
        /// </summary>
        public static void Shutdown()
        {
            foreach (Object obj in m_ObjectList)
            {
                obj.Shutdown();
            }
            // Cleared after every object has been shut down, so the list can be used again without
            // calling Initialize.
            m_ObjectList.Clear();
        }
        #endregion

    }
}
