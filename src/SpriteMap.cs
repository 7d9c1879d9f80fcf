using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ProjectPuzzle
{
    /// <summary>
    /// Cuts one texture into a grid of equal cells and plays named animations as runs of
    /// consecutive cell indices, counted row by row from the top left.
    /// </summary>
    public class SpriteMap
    {
        public Texture2D m_Tex; //this is seperated into a table, these many rows by these many columns
        int m_nNumRows;
        int m_nNumCols;
        int m_nSingleFrameWidth;
        int m_nSingleFrameHeight;
        int m_nNumAnimations;
        public double m_fTimePassed;

        public int m_nCurrentFrame;
        //timing information
        public bool m_bAnimating;

        //animation information
        public int m_nCurrentAnimation;

        List<SpriteItem> m_SingleFrame; //frame to draw for one frame
        Animation[] m_Animation; //array of animations


        /// <summary>
        /// SetTexture sizes the animation array from numAnims; every animation starts as a single
        /// still frame at cell 0.
        /// </summary>
        public SpriteMap(Texture2D texture, int rows, int cols, int numAnims)
        {
            m_fTimePassed = 0;
            m_nNumAnimations = numAnims;
            SetTexture(texture, rows, cols, numAnims);
            CurrentAnimation = 0;
        }

        /// <summary>
        /// nAnimationID is not range checked here, so an id at or past numAnims throws.
        /// </summary>
        public void SetAnimation(int nAnimationID, int nStartingAnimFrame, int nNumFramesInAnimation, bool bIsLooping, float fTimeBetweenFrames)
        {
            m_Animation[nAnimationID].m_nStartingAnimFrame = nStartingAnimFrame;
            m_Animation[nAnimationID].m_nNumFrames = nNumFramesInAnimation;
            m_Animation[nAnimationID].m_bIsLoopingAnim = bIsLooping;
            m_Animation[nAnimationID].m_fTimeBetweenFrames = fTimeBetweenFrames;
        }

        /// <summary>
        /// A non looping animation with a transition id switches to that animation once its last
        /// frame has shown.
        /// </summary>
        public void SetAnimation(int nAnimationID, int nStartingAnimFrame, int nNumFramesInAnimation, bool bIsLooping, float fTimeBetweenFrames, int nTransitionAnimID)
        {
            m_Animation[nAnimationID].m_nStartingAnimFrame = nStartingAnimFrame;
            m_Animation[nAnimationID].m_nNumFrames = nNumFramesInAnimation;
            m_Animation[nAnimationID].m_bIsLoopingAnim = bIsLooping;
            m_Animation[nAnimationID].m_fTimeBetweenFrames = fTimeBetweenFrames;
            m_Animation[nAnimationID].m_nTransitionAnimID = nTransitionAnimID;
        }

        public int CurrentAnimation
        {
            get { return m_nCurrentAnimation; }
            // Out of range values are silently ignored, and the frame is not moved to the new
            // animation's start; PlayAnim does that.
            set
            {
                //make sure we are settings valid anim
                if (value >= 0 && value < m_nNumAnimations)
                {
                    m_nCurrentAnimation = value;
                }
            }

        }

        public void PlayAnim(int nAnimID)
        {
            if (nAnimID >= 0 && nAnimID < m_nNumAnimations)
            {
                m_nCurrentAnimation = nAnimID;
                m_nCurrentFrame = m_Animation[m_nCurrentAnimation].m_nStartingAnimFrame;
            }
        }

        //SETTERS
        public void SetTexture(Texture2D texture, int rows, int cols, int numAnims)
        {
            m_Tex = texture;
            m_nNumRows = rows;
            m_nNumCols = cols;
            m_nNumAnimations = numAnims;
            m_nCurrentFrame = 0;

            // Integer division, so a 600 pixel wide texture with 6 columns gives 100 pixel cells
            // and any leftover pixels past the last whole cell are never drawn.
            m_nSingleFrameWidth = m_Tex.Width / m_nNumCols;
            m_nSingleFrameHeight = m_Tex.Height / m_nNumRows;

            m_SingleFrame = new List<SpriteItem>();
            for (int i = 0; i < m_nNumRows; i++)
            {
                for (int j = 0; j < m_nNumCols; j++)
                {
                    m_SingleFrame.Add(new SpriteItem(
                        texture,
                        new Rectangle(
                            j * m_nSingleFrameWidth,  //x
                            i * m_nSingleFrameHeight,	  //y
                            m_nSingleFrameWidth,
                            m_nSingleFrameHeight)));   //specifies height and width of this cell
                }
            }

            //INITIALIZE ANIMATION STUFF
            m_Animation = new Animation[m_nNumAnimations];
            // Animation is a struct, so these writes go straight into the array elements.
            for (int i = 0; i < m_nNumAnimations; i++)
            {
                m_Animation[i].m_bIsLoopingAnim = false;
                m_Animation[i].m_fTimeBetweenFrames = 0.05f;
                m_Animation[i].m_nNumFrames = 1;
                m_Animation[i].m_nStartingAnimFrame = 0;
                m_Animation[i].m_nTransitionAnimID = -1;
            }

        }

        /// <summary>
        /// Only cell 0 gets the new texture; the other cells keep the old one.
        /// </summary>
        public void SetTexture(Texture2D texture)
        {
            m_SingleFrame[0].m_Tex = texture;
        }


        /// <summary>
        /// The cell at index, counted row by row from the top left.
        /// </summary>
        public SpriteItem GetSingleFrame(int index)
        {
            return m_SingleFrame[index];
        }


        /// <summary>
        /// Timing is held in seconds; a frame advances once more than m_fTimeBetweenFrames has
        /// built up, and the leftover time is dropped rather than carried over.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            if (m_bAnimating)
            {
                //make sure the current frame is within the anim range
                if (m_nCurrentFrame < m_Animation[m_nCurrentAnimation].m_nStartingAnimFrame ||
                    m_nCurrentFrame >= m_Animation[m_nCurrentAnimation].m_nStartingAnimFrame + m_Animation[m_nCurrentAnimation].m_nNumFrames)
                {
                    // Snaps back to the start when the current animation was changed without
                    // PlayAnim, or a frame was set from outside.
                    m_nCurrentFrame = m_Animation[m_nCurrentAnimation].m_nStartingAnimFrame;
                }

                // A single frame animation never advances and so never reaches its transition.
                if (m_Animation[m_nCurrentAnimation].m_nNumFrames > 1)	//we have more than one frame to animate
                {
                    if (m_fTimePassed > m_Animation[m_nCurrentAnimation].m_fTimeBetweenFrames)
                    {
                        //time to advance frame
                        m_nCurrentFrame++;
                        m_fTimePassed = 0;

                        //check to see if we have went over the number of frames, we have to reset it back to the beginning
                        if (m_nCurrentFrame >= (m_Animation[m_nCurrentAnimation].m_nNumFrames + m_Animation[m_nCurrentAnimation].m_nStartingAnimFrame) &&
                            m_Animation[m_nCurrentAnimation].m_bIsLoopingAnim)
                        {
                            m_nCurrentFrame = m_Animation[m_nCurrentAnimation].m_nStartingAnimFrame;
                        }
                        //handle case if animation is not looping but has a transition
                        else if (m_nCurrentFrame >= (m_Animation[m_nCurrentAnimation].m_nNumFrames + m_Animation[m_nCurrentAnimation].m_nStartingAnimFrame) &&
                            !m_Animation[m_nCurrentAnimation].m_bIsLoopingAnim && m_Animation[m_nCurrentAnimation].m_nTransitionAnimID > -1)
                        {
                            PlayAnim(m_Animation[m_nCurrentAnimation].m_nTransitionAnimID);
                        }
                        //handle case where animation is not looping and does not have a transition to other anim so just play last anim
                        else if (m_nCurrentFrame >= (m_Animation[m_nCurrentAnimation].m_nNumFrames + m_Animation[m_nCurrentAnimation].m_nStartingAnimFrame) &&
                            !m_Animation[m_nCurrentAnimation].m_bIsLoopingAnim && m_Animation[m_nCurrentAnimation].m_nTransitionAnimID == -1)
                        {
                            // Holds on the last frame; the next tick runs past it again and steps
                            // back, so it stays put.
                            m_nCurrentFrame -= 1;
                        }
                    }
                }
            }

            //update the timer regard

            m_fTimePassed += gameTime.ElapsedGameTime.TotalSeconds;

        }

        //draw the sprite map to the batch specified, position the top left corner of it at pos
        public void Draw(SpriteBatch batch, Vector2 pos, Color color, float rotation, Vector2 origin, Vector2 scale, SpriteEffects effect, float layerdepth)
        {

            m_SingleFrame[m_nCurrentFrame].Draw(batch, pos, color, rotation, origin, scale, effect, layerdepth);
        }
        //data types
        public struct Animation
        {
            public bool m_bIsLoopingAnim;
            public float m_fTimeBetweenFrames;
            public int m_nStartingAnimFrame;
            public int m_nNumFrames;
            public int m_nTransitionAnimID;

        };
    }
}
