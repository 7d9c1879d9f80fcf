using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using System.Diagnostics;
using Microsoft.Xna.Framework.Audio;

namespace ProjectPuzzle
{
    /// <summary>
    /// One bubble in a player's grid, or a display-only bubble in the inventory. A grid bubble
    /// falls until DetectCollision lands it, then keeps its row and column until MarkForDeletion
    /// sets it to be destroyed.
    /// </summary>
    public class Bubble : Object
    {
        #region ENUM
        /// <summary>
        /// The first three values are used as animation indices of m_AnimationSet, so their order
        /// must match the order the constructor registers the animations in.
        /// </summary>
        public enum BubbleAnimations
        {
            BUBBLE_IDLE,
            BUBBLE_COMBOABLE,
            BUBBLE_INFECTED,
            NUM_BUBBLE_ANIMATIONS
        }

        public enum BubbleType
        {
            BUBBLE_NORMAL,
            BUBBLE_COMBO_REQUIRED,
            BUBBLE_CANCER,
            BUBBLE_BOMB,
            BUBBLE_WILDCARD,
            MAX_BUBBLE_TYPES
        }

        /// <summary>
        /// Colours 0 to 3 index the per-colour texture arrays, and one plus the colour is the bomb
        /// frame showing it, so reordering them changes both. NONE (-1) is only given to a bubble
        /// that has turned into cancer.
        /// </summary>
        public enum BubbleColor
        {
            BUBBLE_COLOR_NONE = -1,
            BUBBLE_COLOR_YELLOW,
            BUBBLE_COLOR_RED,
            BUBBLE_COLOR_GREEN,
            BUBBLE_COLOR_BLUE,
            MAX_BUBBLE_COLORS
        }

        public enum LightningType
        {
            LIGHTNING_ROW,
            LIGHNTING_COL,
            LIGHTNING_DIAG_UP_LEFT,
            LIGHTNING_DIAG_UP_RIGHT,
            LIGHTNING_DIAG_DOWN_LEFT,
            LIGHTNING_DIAG_DOWN_RIGHT,
            NUM_LIGHTNING_TYPES
        }
        #endregion

        #region STRUCTS
        /// <summary>
        /// A value type held in a field. Changes must be made through m_BombInfo itself, because a
        /// copy would not carry them back, although a copy would still share the same combo array.
        /// </summary>
        public struct BombInfo
        {
            public float m_fBombCountdownTimer;
            public bool m_bBombComboAchieved;
            public SpriteFont m_BubbleText;
            public BubbleColor[] m_BomboComboList;
            public int m_nCurrentColorComboIndex;
            public int m_nWholeNumberBombTimeLeft;
        }
        #endregion

        #region RANDOM CONSTANTS
        private const int COLORS_REQUIRED_FOR_BOMB_SUCCESS = 4;
        private const int MAX_CONNECTED_BUBBLES = 8;
        /// <summary>
        /// Pixels added per Update call, not per second, so the fall speed follows the frame rate.
        /// </summary>
        private const float DOWNWARD_VELOCITY = 6.6666803f;
        public const float fLightningDuration = 0.5f;
        #endregion

        #region VARIABLES
        public BubbleAnimations m_CurrentAnimation;
        public BubbleColor m_BubbleColor;
        public BubbleType m_BubbleType;

        public int m_nRow;
        public int m_nCol;

        public bool m_bHasLanded;
        public float m_fLandedTimer = 2.0f;

        public bool m_bShowBubbleHighlighter;

        PlayerID m_PlayerNumber;

        public bool m_bMarkedForDeletion;

        private const float m_fTimeBetweenFrames = 0.25f;

        // bubble highlighter sprite
        SpriteMap m_BubbleHighlighter;
        SpriteMap m_Lightning;

        float m_fLightningTimer;
        LightningType m_LightningType;
        SpriteEffects m_LightningSpriteEffects;

        public float m_fDestructionTimer;

        ParticleEmitter m_Emitter;

        bool m_bInventory;

        public bool m_bIsInfected;

        System.Random m_Random;

        public BombInfo m_BombInfo;

        public bool m_HasSpread;

        public int m_nHitCount;
        public List<Bubble> m_InfectedBubbleList;
        float m_fTimeLeftToBecomeCancer;
        public Texture2D m_OriginalTexture;
	    #endregion
        #region FLASHING BUBBLE VARIABLES
        private float m_TimeToBecomeCancer;
        private float m_fBlinkTimer;
        private float m_fBlinkTimerMax;
        #endregion

        #region CONSTRUCTORS
        /// <summary>
        /// Inventory bubble. Only the sprite, owner and position are set. The colour stays at its
        /// default first value and no emitter or lightning sprite is made, so this bubble is meant
        /// for Draw, not Update.
        /// </summary>
        public Bubble(Texture2D bubbleTex, int nPlayerID)
        {
            m_AnimationSet = new SpriteMap(bubbleTex, 1, 1, 1);
            m_Type = ObjectType.ENTITY_BUBBLE;
            m_bHasLanded = false;
            m_bShowBubbleHighlighter = false;
            m_PlayerNumber = (PlayerID)nPlayerID;

            if(m_PlayerNumber == PlayerID.PLAYER_ONE)
            {
                m_Pos = GameVariables.PLAYER_ONE_INVENTORY_POS;
            }
            else
            {
                m_Pos = GameVariables.PLAYER_TWO_INVENTORY_POS;
            }

            m_Vel.X = 0;
            m_Vel.Y = 0;

            m_bInventory = true;
        }

        /// <summary>
        /// The colour is taken from the texture's Name. A name matching none of the four leaves the
        /// default first colour, yellow.
        /// </summary>
        public Bubble(Texture2D bubbleTex, int columnToSpawnFrom, int nPlayerID, BubbleType type)
        {
            if (String.Compare(bubbleTex.Name, "Yellow") == 0)
                m_BubbleColor = BubbleColor.BUBBLE_COLOR_YELLOW;
            else if (String.Compare(bubbleTex.Name, "Red") == 0)
                m_BubbleColor = BubbleColor.BUBBLE_COLOR_RED;
            else if (String.Compare(bubbleTex.Name, "Green") == 0)
                m_BubbleColor = BubbleColor.BUBBLE_COLOR_GREEN;
            else if (String.Compare(bubbleTex.Name, "Blue") == 0)
                m_BubbleColor = BubbleColor.BUBBLE_COLOR_BLUE;

            m_BubbleType = type;

            m_Random = new Random();

            if (m_BubbleType == BubbleType.BUBBLE_CANCER)
            {
                m_InfectedBubbleList = new List<Bubble>();
                m_AnimationSet = new SpriteMap(bubbleTex, 1, 3, 1);

                if(GameVariables.BUBBLE_HIGHLIGHTS_ON)
                    m_BubbleHighlighter = new SpriteMap(GameVariables.CANCER_HIGHLIGHT_TEXTURE, 1, 1, 1);
            }

            else if (m_BubbleType == BubbleType.BUBBLE_WILDCARD)
            {
                m_AnimationSet = new SpriteMap(bubbleTex, 2, 3, 3);
                m_AnimationSet.SetAnimation(0, 0, 1, false, 0.0f);
                m_AnimationSet.SetAnimation(1, 1, 4, true, m_fTimeBetweenFrames);
                m_AnimationSet.SetAnimation(2, 5, 1, false, 0.0f);
                // m_CurrentAnimation still holds its default, BUBBLE_IDLE, at this point.
                m_AnimationSet.CurrentAnimation = (int)m_CurrentAnimation;

                m_AnimationSet.m_bAnimating = true;

                if (GameVariables.BUBBLE_HIGHLIGHTS_ON)
                    m_BubbleHighlighter = new SpriteMap(GameVariables.CANCER_HIGHLIGHT_TEXTURE, 1, 1, 1);
            }

            else if (m_BubbleType == BubbleType.BUBBLE_BOMB)
            {
                // A difficulty not listed below leaves the countdown at zero and every combo entry
                // at the first colour, so the bomb would be marked for deletion on its first
                // landed update.
                m_BombInfo = new BombInfo();

                m_BombInfo.m_BomboComboList = new BubbleColor[COLORS_REQUIRED_FOR_BOMB_SUCCESS];
                m_BombInfo.m_bBombComboAchieved = false;
                m_BombInfo.m_nCurrentColorComboIndex = 0;

                // Depending on the game difficulty andeach initialize the bomb countdown timer differently
                switch (GameVariables.GAME_DIFFICULTY)
                {
                    case GameDifficulty.DIFFICULTY_EASY:
                        m_BombInfo.m_fBombCountdownTimer = 7.0f;
                        FillBombComboList(COLORS_REQUIRED_FOR_BOMB_SUCCESS);
                        break;

                    case GameDifficulty.DIFFICULTY_NORMAL:
                        m_BombInfo.m_fBombCountdownTimer = 5.0f;
                        FillBombComboList(COLORS_REQUIRED_FOR_BOMB_SUCCESS);
                        break;

                    case GameDifficulty.DIFFICULTY_HARD:
                        m_BombInfo.m_fBombCountdownTimer = 4.0f;
                        FillBombComboList(COLORS_REQUIRED_FOR_BOMB_SUCCESS);
                        break;
                }

                // The start is truncated, e.g. 5.0 gives 5. The countdown only runs after landing,
                // and the first landed update already drops below it (4.98 truncates to 4), so the
                // first tick sounds at once.
                m_BombInfo.m_nWholeNumberBombTimeLeft = (int)m_BombInfo.m_fBombCountdownTimer;
                m_AnimationSet = new SpriteMap(bubbleTex, 2, 3, 1);

                if (GameVariables.BUBBLE_HIGHLIGHTS_ON)
                    m_BubbleHighlighter = new SpriteMap(GameVariables.CANCER_HIGHLIGHT_TEXTURE, 1, 1, 1);
            }
            else
            {
                m_AnimationSet = new SpriteMap(bubbleTex, 2, 3, 3);
                m_AnimationSet.SetAnimation(0, 0, 1, false, 0.0f);
                m_AnimationSet.SetAnimation(1, 1, 4, true, m_fTimeBetweenFrames);
                m_AnimationSet.SetAnimation(2, 5, 1, false, 0.0f);
                m_AnimationSet.CurrentAnimation = (int)m_CurrentAnimation;

                m_AnimationSet.m_bAnimating = true;

                if (GameVariables.BUBBLE_HIGHLIGHTS_ON)
                    m_BubbleHighlighter = new SpriteMap(GameVariables.BUBBLE_HIGHLIGHTER[(int)m_BubbleColor], 1, 1, 1);
            }

            m_Type = ObjectType.ENTITY_BUBBLE;
            m_bHasLanded = false;
            m_bShowBubbleHighlighter = false;

            m_nRow = -1;
            m_nCol = columnToSpawnFrom;
            m_fDestructionTimer = 0.0f;

            m_PlayerNumber = (PlayerID)nPlayerID;

            // Depending on the player number decides where on screen to spawn the bubble
            if (m_PlayerNumber == PlayerID.PLAYER_ONE)
                m_Pos = GameVariables.PLAYER_ONE_COL_POS;
            else
                m_Pos = GameVariables.PLAYER_TWO_COL_POS;
		
            // Move the bubble up 50 pixels so that it's offscreen to begin with and we
            // don't see it pop up from the bottom of the screen
		    m_Pos.Y -= 50;
            // Shifts the bubble into its spawn column. With a 40-pixel frame, column 3 starts 120
            // pixels right of the column-0 position.
            m_Pos.X += m_AnimationSet.GetSingleFrame(0).m_Srcrect.Width * columnToSpawnFrom;

            // Bounding box
            m_BoundingBox.X = (int)m_Pos.X;
            m_BoundingBox.Y = (int)m_Pos.Y;
            m_BoundingBox.Width = m_AnimationSet.GetSingleFrame(0).m_Srcrect.Width;
            m_BoundingBox.Height = m_AnimationSet.GetSingleFrame(0).m_Srcrect.Height;

            m_Vel.X = 0;
            m_Vel.Y = DOWNWARD_VELOCITY;

            m_bMarkedForDeletion = false;

            // m_BubbleColor must be 0 to 3 here, since it indexes the particle textures.
            m_Emitter = new ParticleEmitter(GameVariables.PARTICLE_TEXTURE[(int)m_BubbleColor],
                                            ParticleEmitter.ParticleEffectType.EFFECT_FIREWORK, 
                                            m_Pos);
            m_OriginalTexture = bubbleTex;

            switch (GameVariables.GAME_DIFFICULTY)
            {
                case GameDifficulty.DIFFICULTY_EASY:
                    m_fTimeLeftToBecomeCancer = 12.0f;
                    break;
                case GameDifficulty.DIFFICULTY_NORMAL:
                    m_fTimeLeftToBecomeCancer = 10.0f;
                    break;
                case GameDifficulty.DIFFICULTY_HARD:
                    m_fTimeLeftToBecomeCancer = 6.0f;
                    break;
            }
            // Keeps the full time so FlashBubbleCancer can compare what is left against fractions
            // of it.
            m_TimeToBecomeCancer = m_fTimeLeftToBecomeCancer;
            // Animation 0 is row lightning, 1 is column lightning and 2 is diagonal. SetLightning
            // flips 2 to cover the four diagonal directions.
            m_Lightning = new SpriteMap(GameVariables.LIGHTNING_TEXTURE, 2, 3, 3);
            m_Lightning.SetAnimation(0, 0, 2, false, m_fTimeBetweenFrames);
            m_Lightning.SetAnimation(1, 2, 2, false, m_fTimeBetweenFrames);
            m_Lightning.SetAnimation(2, 4, 2, false, m_fTimeBetweenFrames);

            m_Lightning.m_bAnimating = true;
        }
        #endregion
        #region UPDATE FUNCTIONS
        /// <summary>
        /// The lightning countdown runs in every state. A bubble marked for deletion only advances
        /// its destruction timer and particles. Movement, the bomb countdown, the infection and the
        /// animation all stop for it.
        /// </summary>
        public void Update(GameTime gameTime, bool bPlayerSpeedingDropRate)
        {
            m_fLightningTimer -= (float)gameTime.ElapsedGameTime.TotalSeconds;

            if (m_fLightningTimer < 0.0f)
                m_fLightningTimer = 0.0f;
            else
                m_Lightning.Update(gameTime);

            if (m_bMarkedForDeletion)
            {
                m_fDestructionTimer += (float)(gameTime.ElapsedGameTime).TotalSeconds;
                m_Emitter.Update(gameTime);
            }
            else
            {
                if (!m_bHasLanded)
                {
                    m_Pos.X += m_Vel.X;

                    // A fixed 15 pixels per update replaces DOWNWARD_VELOCITY while the player
                    // speeds the drop.
                    if(bPlayerSpeedingDropRate)
                        m_Pos.Y += 15;
                    else
                        m_Pos.Y += m_Vel.Y;
			
			        m_BoundingBox.X = (int)m_Pos.X;
			        m_BoundingBox.Y = (int)m_Pos.Y;

                    // Keeps the emitter at the bubble's centre so the burst starts there once the
                    // bubble is deleted.
                    m_Emitter.SetPosition(m_Pos.X + m_BoundingBox.Width / 2, m_Pos.Y + m_BoundingBox.Height / 2);
                }
                else
                {
                    // Update the bubble cancer if it has landed
                    UpdateBubbleCancer(gameTime);
                }

                UpdateBomb(gameTime);

                if (m_bIsInfected)
                {
                    // The infection countdown runs whether the bubble is falling or landed.
                    m_fTimeLeftToBecomeCancer -= (float)gameTime.ElapsedGameTime.TotalSeconds;

                    // Flash the regular bubble on and off while the cancer is approaching
                    FlashBubbleCancer(gameTime, m_fTimeLeftToBecomeCancer);

                    // Transform the regular bubble into a cancer bubble if the time expires before the cancer is deleted
                    if (m_fTimeLeftToBecomeCancer <= 0.0f && m_BubbleType != BubbleType.BUBBLE_CANCER)
                    {
                        m_BubbleType = BubbleType.BUBBLE_CANCER;
                        // From here on the colour is NONE (-1), which must not reach the
                        // per-colour texture arrays, e.g. through SetBubbleHighlighterTexture.
                        m_BubbleColor = BubbleColor.BUBBLE_COLOR_NONE;
                        m_AnimationSet.SetTexture(GameVariables.CANCER_TEXTURE, 1, 3, 1);
                        m_AnimationSet.m_bAnimating = false;

                        // A fresh list lets the new cancer record the bubbles it spreads to.
                        m_InfectedBubbleList = new List<Bubble>();
                    
                        // Clearing the flag stops the countdown and the blinking, so this
                        // conversion runs only once.
                        m_bIsInfected = false;
                        m_CurrentAnimation = BubbleAnimations.BUBBLE_IDLE;

                        if (GameVariables.BUBBLE_HIGHLIGHTS_ON)
                            m_BubbleHighlighter = new SpriteMap(GameVariables.CANCER_HIGHLIGHT_TEXTURE, 1, 1, 1);
                    }
                }

                m_AnimationSet.Update(gameTime);
            }
        }

        /// <summary>
        /// With 10 seconds in total, the bubble swaps animation every 0.75 s while 7.5 s or more is
        /// left. From 5 s it swaps every 0.5 s, from 2.5 s every 0.25 s, and below that every 0.1
        /// s.
        /// </summary>
        private void FlashBubbleCancer(GameTime gameTime, float timeLeft)
        {
            float deltaTime = (float)gameTime.ElapsedGameTime.TotalSeconds;

            m_fBlinkTimer += deltaTime;

            // Set the speed at which to switch between the animations based on how much time is left.  get 
            // faster and faster until it finally becomes cancer.  This alerts the user when the cancer item
            // is imminent
            if (timeLeft >= m_TimeToBecomeCancer * 0.75f)
            {
                m_fBlinkTimerMax = 0.75f;
            }
            else if (timeLeft >= m_TimeToBecomeCancer * 0.5f)
            {
                m_fBlinkTimerMax = 0.5f;
            }
            else if (timeLeft >= m_TimeToBecomeCancer * 0.25f)
            {
                m_fBlinkTimerMax = 0.25f;
            }
            else
            {
                m_fBlinkTimerMax = 0.1f;
            }

            // Switch between the two animations to make it appear to be flashing
            if (m_fBlinkTimer >= m_fBlinkTimerMax)
            {
                if (m_CurrentAnimation == BubbleAnimations.BUBBLE_IDLE)
                    SetCurrentAnim(BubbleAnimations.BUBBLE_INFECTED);
                else
                    SetCurrentAnim(BubbleAnimations.BUBBLE_IDLE);

                m_fBlinkTimer = 0;
            }
        }

        /// <summary>
        /// Counts down only for a landed cancer bubble. It is neither clamped nor reset here, so it
        /// keeps going below zero.
        /// </summary>
        private void UpdateBubbleCancer(GameTime gameTime)
        {
            if (m_BubbleType != BubbleType.BUBBLE_CANCER)
                return;

            m_fLandedTimer -= (float)(gameTime.ElapsedGameTime).TotalSeconds;
        }

        /// <summary>
        /// Frame 0 is the tick flash, one plus a colour shows the next colour to press, and frame 5
        /// shows a completed sequence. The countdown keeps running after the sequence is complete,
        /// and reaching zero marks the bomb for deletion either way.
        /// </summary>
        private void UpdateBomb(GameTime gameTime)
        {
            if (!m_bHasLanded || m_BubbleType != BubbleType.BUBBLE_BOMB)
                return;

            float deltaTime = (float)gameTime.ElapsedGameTime.TotalSeconds;

            if (m_BombInfo.m_nCurrentColorComboIndex < COLORS_REQUIRED_FOR_BOMB_SUCCESS)
                m_AnimationSet.m_nCurrentFrame = 1 + (int)m_BombInfo.m_BomboComboList[m_BombInfo.m_nCurrentColorComboIndex];
            else
            {
                m_AnimationSet.m_nCurrentFrame = 5;
                m_bShowBubbleHighlighter = false;
            }

            // Saves the colour frame so it comes back once the 0.1 s tick flash ends.
            int nColorFrame = m_AnimationSet.m_nCurrentFrame;
            m_BombInfo.m_fBombCountdownTimer -= deltaTime;

            // To get the result as a string for the user to see, we need a variable to store at least an integer value.
            // We are getting a whole number so there is no need for anything more precise
            int nBombTimeLeft = (int)m_BombInfo.m_fBombCountdownTimer;

            // If the time remaining has shrunk by 1, play the tick sound and set
            // the bomb to appear red for the next 0.1seconds
            if(nBombTimeLeft < m_BombInfo.m_nWholeNumberBombTimeLeft)
            {
                if(GameVariables.SOUND_ON)
                    GameVariables.soundBank.PlayCue("snd_BombTick");

                m_AnimationSet.m_nCurrentFrame = 0;
			    m_fBlinkTimer = 0.1f;
            }

            if (m_fBlinkTimer <= 0)
            {
                m_AnimationSet.m_nCurrentFrame = nColorFrame;
            }
            else
            {
                m_fBlinkTimer -= deltaTime;
                m_AnimationSet.m_nCurrentFrame = 0;
            }

            // Stored after the comparison so the next tick comes at the next whole-second
            // crossing, e.g. 3.99 truncating to 3.
            m_BombInfo.m_nWholeNumberBombTimeLeft = nBombTimeLeft;
            
            if (m_BombInfo.m_fBombCountdownTimer <= 0.0f)
            {
                m_bMarkedForDeletion = true;
            }
        }

        /// <summary>
        /// Only neighbouring entries are kept different, so a list such as red, blue, red, green
        /// can come out. nNumColorsToPress must not exceed the array length.
        /// </summary>
        private void FillBombComboList(int nNumColorsToPress)
        {
            for (int i = 0; i < nNumColorsToPress; i++)
            {
                // Randomly select a colour that must eventually be pressed in order to defuse the
                // bomb and make sure it's not the same as the one before it
                m_BombInfo.m_BomboComboList[i] = (BubbleColor)m_Random.Next((int)BubbleColor.MAX_BUBBLE_COLORS);

                // Since the colour list was just initialized no values will be zero all the time, but the first time through 
                // there will be no use of the comparison so zero is legal for the first index 
                while (i > 0 && m_BombInfo.m_BomboComboList[i] == m_BombInfo.m_BomboComboList[i - 1])
                {
                    m_BombInfo.m_BomboComboList[i] = (BubbleColor)m_Random.Next((int)BubbleColor.MAX_BUBBLE_COLORS);
                }
            }
        }

        /// <summary>
        /// color must be 0 to 3. m_BubbleHighlighter only exists when highlights were on at
        /// construction.
        /// </summary>
        public void SetBubbleHighlighterTexture(BubbleColor color)
        {
            m_BubbleHighlighter.SetTexture(GameVariables.BUBBLE_HIGHLIGHTER[(int)color]);
        }

        /// <summary>
        /// Returns true only on the update in which this bubble lands. A landed bubble always
        /// returns false, so only the falling bubble is ever moved.
        /// </summary>
        public override bool DetectCollision(Object o)
        {
            Bubble bubble;

            // Invalid object type so leave
            if (o.m_Type != ObjectType.ENTITY_BUBBLE)
                return false;

            bubble = (Bubble)o;

            // Don't detect collision with this bubble if this bubble has already landed
            if (m_bHasLanded)
                return false;

            // If o is another landed bubble and it's in the same column and this bubble (still falling) is overlapping the
            // landed bubble then they have collided (Can't collide with self)
            if (o != this && m_nCol == bubble.m_nCol && m_Pos.Y < bubble.m_Pos.Y && 
                m_BoundingBox.Intersects(o.m_BoundingBox) && !m_bHasLanded && bubble.m_bHasLanded)
            {
                // Snaps flush onto the top of the bubble below, e.g. a 40-pixel bubble landing on
                // one at 430 sits at 390.
                m_Pos.Y = bubble.m_Pos.Y - m_BoundingBox.Height;
                BubbleLanded();

                return true;
            }
            // Or it has landed on the bottom
            else if (m_Pos.Y >= (m_BoundingBox.Height * 11 + 30))
            {
                m_Pos.Y = (m_BoundingBox.Height * 11 + 30);

                BubbleLanded();

                // Stop moving it downward
                m_Vel.Y = 0;

                return true;
            }

            return false;
        }

        // This function is used to stop the bubble from falling and put it into an array structure
        private void BubbleLanded()
        {
            // The row is Y divided by the bubble height, e.g. 390 / 40 gives row 9. Negative Y is
            // tested separately because the int cast truncates toward zero, so -20 / 40 would
            // otherwise give row 0 instead of -1.
            m_bHasLanded = true;

            // If the bubble's y position is negative then 
            // there is no need to bother figuring out the row because only the top row
            // starts at -1, and if it's in the top row, it should go game over
            if (m_Pos.Y < 0.0f)
                m_nRow = -1;
            // Otherwise, figure out the bubble's row by it's y position divided by the height of the bubble
            // which is the row it landed in.
            else
                m_nRow = (int)(m_Pos.Y / m_BoundingBox.Height);

            // Store the position based off of the player, the bubble's column its row
            m_BoundingBox.X = (int)m_Pos.X;
            m_BoundingBox.Y = (int)m_Pos.Y;
        }

        /// <summary>
        /// Outside a combo, a bomb matches only the next colour of its sequence. Cancer and
        /// wildcards match every colour, and a bomb whose sequence is complete matches nothing.
        /// Inside a combo, cancer and bombs never match.
        /// </summary>
        public bool BubbleColorMatches(Bubble.BubbleColor color, bool bInACombo)
        {
            bool bRetValue = false;

            // If the color being checked is within a combo, then return true only if
            // the bubble's color is the same or it is a wild card bubble
            if (bInACombo)
            {
                if ((m_BubbleColor == color || m_BubbleType == BubbleType.BUBBLE_WILDCARD) &&
                    m_BubbleType != BubbleType.BUBBLE_CANCER && m_BubbleType != BubbleType.BUBBLE_BOMB)
                    bRetValue = true;
            }
            else
            {
                // Check if the dynamic collision mode is on and this bubble is a bomb.  If it is then
                // return true only if this bubble is the color being checked AND it's not defused yet.
                // If the bomb is defused, it will be treated just like a normal bubble, with a few exceptions
                if (m_BubbleType == BubbleType.BUBBLE_BOMB
                    && m_BombInfo.m_nCurrentColorComboIndex < COLORS_REQUIRED_FOR_BOMB_SUCCESS
                    && m_BombInfo.m_BomboComboList[m_BombInfo.m_nCurrentColorComboIndex] == color)
                    bRetValue = true;
                // If it's color matches or it is a wildcard (which can be any color) then it is a 
                // valid colllision if it's not a bomb.  Bombs will only match with 
                // the color that needs to be pressed next to defuse the bomb
                else if (m_BubbleColor == color || m_BubbleType == BubbleType.BUBBLE_WILDCARD || m_BubbleType == BubbleType.BUBBLE_CANCER)
                {
                    if (m_BubbleType != BubbleType.BUBBLE_BOMB)
                        bRetValue = true;
                }
            }

            return bRetValue;
        }

        #endregion
        #region DRAW FUNCTIONS
        /// <summary>
        /// Lightning is drawn at depth 0.79 and the bubble at 0.8, so which shows on top depends on
        /// the sort mode the caller began the batch with. bDangerCol needs an entry at m_nCol,
        /// which is 0 for inventory bubbles.
        /// </summary>
        public void Draw(GameTime gameTime, 
            SpriteBatch spriteBatch, 
            Vector2 transatedPos, 
            bool[] bDangerCol, 
            byte dangerColAlpha)
        {
            if (m_fLightningTimer > 0.0f && m_LightningType != LightningType.LIGHTNING_ROW)
            {
                m_Lightning.Draw(spriteBatch, transatedPos, Color.White, 0.0f, new Vector2(1, 1), new Vector2(1, 1), m_LightningSpriteEffects, 0.79f);
            }

            if (m_bMarkedForDeletion)
            {
                m_Emitter.Draw(spriteBatch, gameTime);
            }
            else
            {
                Color tempCol = m_Color;

                // If this column is a danger column then flash the bubble red by 
                // re-assigning its color.  (Use this as a check to see if its in the inventory
                // since this function is only called to draw bubbles in these two situations)
                if (bDangerCol[m_nCol] && !m_bInventory)
                    tempCol = new Color(255, 255, 255, (int)dangerColAlpha);

                // Draw the bubble
                m_AnimationSet.Draw(spriteBatch, transatedPos, 
				    tempCol, 0.0f, new Vector2(1, 1), 
				    new Vector2(1, 1), SpriteEffects.None, 0.8f);
            }	
        }

        #endregion
        #region HELPER FUNCTIONS

        /// <summary>
        /// The checks run in order. bSameColorRow copies bDelete for any bubble; otherwise an
        /// infected bubble is always unmarked; otherwise a false bDelete simply clears the flag.
        /// With bDelete true, a cancer bubble needs three calls, and a bomb needs one call per
        /// colour left in its sequence, before it is marked.
        /// </summary>
        public void MarkForDeletion(bool bDelete, bool bSameColorRow)
        {
            // Must be a cancer bubble with 3 or more same-color rows affecting it.
            // or will just be a normal bubble if the user is marking it for deletion because it is in
            // a combo
            // So set the bubble forDeletion flag to the status that is being passed in
            if (bSameColorRow)
            {
                m_bMarkedForDeletion = bDelete;
            }
            else if (m_bIsInfected)
            {
                m_bMarkedForDeletion = false;
            }
            // Otherwise, Deletion is in order to make it store deletion if the
            // the bubble it is guarding is in a combo
            else
            {
                if (bDelete)
                {
                    switch (m_BubbleType)
                    {
                        case BubbleType.BUBBLE_CANCER:
                            // Increment the hit count since it was hit with another bubble when
                            // the combo was cleared
                            m_nHitCount++;

                            // If it has been hit the 3rd time it is deleted and stored with any bubbles
                            // it spread to to be reprocessed later to be marked for deletion
                            if (m_nHitCount >= GameVariables.HITS_TO_KILL_CANCER)
                            {
                                m_bMarkedForDeletion = true;

                                // On the third hit this cancer cures the bubbles it infected, so
                                // they stop counting down to become cancer.
                                for (int i = 0; i < m_InfectedBubbleList.Count; i++)
                                {
                                    if (m_InfectedBubbleList[i] != null)
                                    {
                                        if(m_InfectedBubbleList[i].m_bIsInfected)
                                        {
                                            m_InfectedBubbleList[i].SetCurrentAnim(Bubble.BubbleAnimations.BUBBLE_IDLE);
                                            m_InfectedBubbleList[i].m_CurrentAnimation = BubbleAnimations.BUBBLE_IDLE;
                                            m_InfectedBubbleList[i].m_bIsInfected = false;
                                        }
                                    }
                                }
                            }
                            // If it got hit but it isn't the third hit then swap to the next animation frame
                            else
                            {
                                // Swap to the next frame
                                m_bMarkedForDeletion = false;
                                // The hit count doubles as the frame, so the three-frame cancer
                                // sheet shows frames 1 and 2 after the first and second hits.
                                m_AnimationSet.m_nCurrentFrame = m_nHitCount;
                            }

                            break;

                        case BubbleType.BUBBLE_BOMB:
                            // Increment the index to fill in the next color in to the lower right of the bubble
                            // If the color matches with the required comnations index the same index again and overwrite
                            // that lower-right number with another random one up to as many times as specified by
                            // COLORS_REQUIRED_FOR_BOMB_SUCCESS until the combo index is that number - 1, or 3 for 4.
                            // When this number gets hit, the combo is marked as successful and a reward could be granted.
                            if(m_BombInfo.m_nCurrentColorComboIndex < COLORS_REQUIRED_FOR_BOMB_SUCCESS)
                                m_BombInfo.m_nCurrentColorComboIndex++;

                            // Only once the required number of colors were collected can the bomb be deleted
                            if (m_BombInfo.m_nCurrentColorComboIndex >= COLORS_REQUIRED_FOR_BOMB_SUCCESS)
                            {
                                m_BombInfo.m_bBombComboAchieved = true;
                            }
                            else
                            {
                                // The deletion flag is left as it is
                                break;
                            }

                            m_bMarkedForDeletion = bDelete;

                            break;

                        // Normal, wildcard, combo bubbles can be marked for deletion in the combo, simply 
                        // set the bMarkForDeletion to true
                        case BubbleType.BUBBLE_NORMAL:
                        case BubbleType.BUBBLE_WILDCARD:
                        default:
                            m_bMarkedForDeletion = bDelete;
                            break;
                    }
                }
                else
                {
                    m_bMarkedForDeletion = bDelete;
                }
            }
        }

        /// <summary>
        /// One diagonal animation serves all four diagonals through flipping. Every call restarts
        /// the 0.5 s lightning timer.
        /// </summary>
        public void SetLightning(LightningType lightningType)
        {
            switch (lightningType)
            {
                case LightningType.LIGHTNING_ROW:
                    m_LightningSpriteEffects = SpriteEffects.None;
                    m_Lightning.PlayAnim(0);
                    break;

                case LightningType.LIGHNTING_COL:
                    m_LightningSpriteEffects = SpriteEffects.None;
                    m_Lightning.PlayAnim(1);
                    break;

                case LightningType.LIGHTNING_DIAG_UP_LEFT:
                    m_LightningSpriteEffects = SpriteEffects.FlipHorizontally;
                    m_Lightning.PlayAnim(2);
                    break;

                case LightningType.LIGHTNING_DIAG_UP_RIGHT:
                    m_LightningSpriteEffects = SpriteEffects.None;
                    m_Lightning.PlayAnim(2);
                    break;

                case LightningType.LIGHTNING_DIAG_DOWN_LEFT:
                    m_LightningSpriteEffects = (SpriteEffects.FlipHorizontally | SpriteEffects.FlipVertically);
                    m_Lightning.PlayAnim(2);
                    break;

                case LightningType.LIGHTNING_DIAG_DOWN_RIGHT:
                    m_LightningSpriteEffects = SpriteEffects.FlipVertically;
                    m_Lightning.PlayAnim(2);
                    break;

                default:
                    m_LightningSpriteEffects = SpriteEffects.None;
                    m_Lightning.PlayAnim(0);
                    break;
            }

            m_fLightningTimer = Bubble.fLightningDuration;
            m_LightningType = lightningType;
        }

        /// <summary>
        /// Infected bubbles refuse BUBBLE_COMBOABLE so the blinking is not overridden. Asking for
        /// the current animation again does not restart it.
        /// </summary>
        public void SetCurrentAnim(BubbleAnimations bubbleAnim)
        {
            if (m_bIsInfected && bubbleAnim == BubbleAnimations.BUBBLE_COMBOABLE)
                return;

            if (bubbleAnim != m_CurrentAnimation)
            {
                m_CurrentAnimation = bubbleAnim;
                m_AnimationSet.CurrentAnimation = (int)m_CurrentAnimation;
            }
        }
 	    #endregion
    }
}
