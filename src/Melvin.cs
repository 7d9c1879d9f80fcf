/*
 * Animated character on the gameplay screen whose animation follows that screen's emotional state,
 * with a timed word bubble in solo games only. Update counts down the bubble timer, maps panic to
 * green and tense to shocked, and falls back to idle otherwise. It then syncs its state with the
 * sprite map, advances the animation and repositions the bubble. In solo games,
 * SetWordBubblesTexture must be called before DisplayWordBubble or Draw show a bubble, because it
 * is the only place the bubble sprite map is created.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ProjectPuzzle
{
    public class Melvin : Object
    {
        /// <summary>
        /// Idle has a single frame, and SpriteMap only advances animations with more than one
        /// frame, so this delay never changes what is drawn.
        /// </summary>
        const float m_fTimeBetweenFrames = 0.25f;

        public enum MelvinStates
        {
            MELVIN_IDLE,
            MEVLIN_HAPPY,
            MELVIN_SHOCKED,
            MELVIN_GREEN,

            /// <summary>
            /// The sprite map is built with four animations, one per state above this counter.
            /// </summary>
            NUM_MELVIN_STATES
        };

        public enum WordBubbleStates
        {
            WORD_AWESOME,
            WORD_OHNO,
            WORD_GREAT,
            WORD_GAMEOVER,
            WORD_EXCELLENT,
            WORD_WAYCOOL,

            NUM_WORD_BUBBLE_STATES
        };

        private MelvinStates m_CurrentState;
        private GameplayScreen m_Screen;


        //word bubbles
        private SpriteMap m_WordBubbles;
        private Vector2 m_wordBubblePos;
        private float m_fWordDisplayTime;

        public SpriteEffects m_SpriteEffects;
        public Melvin(Texture2D melvinTex, Vector2 startingPos, GameplayScreen screen)
        {
            this.m_Pos = startingPos;
            m_Screen = screen;

            //INITIALIZE MELVIN
            //create anim set based on the texture passed in
            this.m_AnimationSet = new SpriteMap(melvinTex, 1, 6, 4);
            //set anims
            this.m_AnimationSet.SetAnimation((int)MelvinStates.MELVIN_IDLE, 0, 1, false, m_fTimeBetweenFrames);
            // Happy plays frames 0 and 1 once, 0.75 s each, then hands off to animation 0 (idle).
            // After frame 1 the index reaches 2, which is not below 0 + 2, so SpriteMap calls
            // PlayAnim(0).
            this.m_AnimationSet.SetAnimation((int)MelvinStates.MEVLIN_HAPPY, 0, 2, false, 0.75f,0);
            // Shocked loops over cells 2 and 3, and green over cells 4 and 5, of the one-row,
            // six-column sheet.
            this.m_AnimationSet.SetAnimation((int)MelvinStates.MELVIN_SHOCKED, 2, 2, true, 0.75f);
            this.m_AnimationSet.SetAnimation((int)MelvinStates.MELVIN_GREEN, 4, 2, true, 0.75f);

            // Without this flag, SpriteMap.Update would never advance or reset frames.
            this.m_AnimationSet.m_bAnimating = true;

            this.m_SpriteEffects = SpriteEffects.None;
        }

        public void SetWordBubblesTexture(Texture2D tex)
        {
            if (GameVariables.IS_SOLO_GAME)
            {
                // A two-row, three-column sheet gives six cells, one for each WordBubbleStates
                // member in row order. A single animation is enough because frames are picked
                // directly.
                m_WordBubbles = new SpriteMap(tex, 2, 3, 1);
                m_wordBubblePos = new Vector2(m_Pos.X + 20, m_Pos.Y - 70);
            }
        }

        public void DisplayWordBubble(WordBubbleStates state, float fDisplayTime)
        {
            if (GameVariables.IS_SOLO_GAME)
            {
                // Cells are counted row by row, so WORD_GAMEOVER (3) is the first cell of the
                // second row.
                m_WordBubbles.m_nCurrentFrame = (int)state; //no animation currently, frame is picked directly
                m_fWordDisplayTime = fDisplayTime;
            }
        }
        public void SetCurrentState(MelvinStates state)
        {
            // The guard stops repeated calls on every frame from restarting the animation at its
            // first frame.
            if (state != m_CurrentState)
            {
                m_CurrentState = state;
                m_AnimationSet.PlayAnim((int)state);
            }
        }
        public MelvinStates GetCurrentState()
        {
            return m_CurrentState;
        }
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            //update word display timer
            if (GameVariables.IS_SOLO_GAME)
            {
                m_fWordDisplayTime -= (float)gameTime.ElapsedGameTime.TotalSeconds;
                // The timer is clamped at zero, and Draw shows the bubble only while it is above
                // zero.
                if (m_fWordDisplayTime < 0.0f)
                {
                    m_fWordDisplayTime = 0.0f;
                }
            }

            //set current state from emotional state
            if (m_Screen.m_CurrentEmotionalState == GameplayScreen.EmotionalGameState.EMOTIONAL_PANIC)
            {
                SetCurrentState(MelvinStates.MELVIN_GREEN);
            }
            else if (m_Screen.m_CurrentEmotionalState == GameplayScreen.EmotionalGameState.EMOTIONAL_TENSE)
            {
                SetCurrentState(MelvinStates.MELVIN_SHOCKED);
            }
            else if (GetCurrentState() == MelvinStates.MELVIN_GREEN || GetCurrentState() == MelvinStates.MELVIN_SHOCKED)
            {
                SetCurrentState(MelvinStates.MELVIN_IDLE);
            }


            // Reading the state back from the sprite map picks up transitions made inside it, such
            // as happy to idle, so SetCurrentState's comparison sees the animation that is
            // actually playing.
            this.m_CurrentState = (MelvinStates)this.m_AnimationSet.m_nCurrentAnimation;
            this.m_AnimationSet.Update(gameTime);

            m_wordBubblePos.X = m_Pos.X + 7;
            m_wordBubblePos.Y = m_Pos.Y - 70;
        }

        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch, Vector2 transatedPos)
        {
            base.Draw(gameTime, spriteBatch, transatedPos);
            //draw
            this.m_AnimationSet.Draw(spriteBatch, m_Pos, Color.White, 0.0f, new Vector2(0, 0), new Vector2(1, 1), this.m_SpriteEffects, 0.9f);
            //draw word bubble also if required
            if (m_fWordDisplayTime > 0.0f && GameVariables.IS_SOLO_GAME)
            {
                // The bubble uses a layer depth above Melvin's 0.9.
                m_WordBubbles.Draw(spriteBatch, m_wordBubblePos, Color.White, 0.0f, new Vector2(0, 0), new Vector2(1, 1), SpriteEffects.None, 0.9999f);
            }
        }

    }
}
