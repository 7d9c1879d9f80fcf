/*
 * Tracks how many bubbles of each color a player holds and shows each count as a battery sprite
 * with its number, plus short-lived charge markers that drift up and fade out. The constructor
 * loads the battery sprites, places them in a two-by-two grid under the player's board, and sets
 * the starting amount from the difficulty. ChangeBubbleColorCount changes the counts at once but
 * only adds to each battery's net gain. The next Update turns that net gain into a marker and
 * refreshes the battery frame and number text, so Update must run between a change and Draw for
 * the change to show.
 */
#region Using Statements
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
#endregion

namespace ProjectPuzzle
{
    public class BubbleInventory
    {
        /// <summary>
        /// Holds the per-color display data. As a struct it must be edited in place through
        /// m_Battery[index]; a change made to a local copy would be lost. m_nNetGain sums every
        /// change to that color since the last Update.
        /// </summary>
        private struct Battery
        {
            public SpriteMap m_SpriteMap;
            public BatteryState m_CurrentState;
            public Vector2 m_Position;
            public BatteryCharge m_BatteryCharge;
            public int m_nNetGain;
        }

        /// <summary>
        /// One instance per battery serves as a template for position, alpha and sprite map. Update
        /// copies those values into new instances that live in m_BatteryChargeList as moving
        /// markers.
        /// </summary>
        private class BatteryCharge
        {
            public SpriteMap m_SpriteMap;
            public Vector2 m_Position;
            public float m_fAlpha;
            public Bubble.BubbleColor m_BubbleColor;

            public BatteryCharge(SpriteMap map, Vector2 pos, float fAlpha, Bubble.BubbleColor color)
            {
                m_SpriteMap = map;
                m_Position = pos;
                m_fAlpha = fAlpha;
                m_BubbleColor = color;
            }

            /// <summary>
            /// Leaves every field at its default; the constructor of BubbleInventory fills in the
            /// sprite map and alpha, then sets the position after the layout is known.
            /// </summary>
            public BatteryCharge()
            {
            }
        }

        public SpriteFont m_SpriteFont;

        //! private members
        #region Private Members
        private int[] m_BubbleColorBank;
        /// <summary>
        /// Caches each count as a string so Draw does not format numbers every frame;
        /// ResetInventory and Update refresh it.
        /// </summary>
        private string[] m_BubbleNumberText;
        
        
        /// <summary>
        /// The first four values double as frame indices in each battery's sprite map, as used in
        /// ResetInventory and UpdateBatteryPercentage.
        /// </summary>
        enum BatteryState
        {
            BATTERY_FULL,
            BATTERY_HIGH,
            BATTERY_LOW,
            BATTERY_EMPTY,
            NUM_BATTERY_STATES
        }
        GameDifficulty m_Difficulty;

        private Vector2 m_StartPos;
        private int m_nSpacing;
        private GameplayScreen m_GameplayScreen;

        /// <summary>
        /// Per-color starting count and the divisor for every fill threshold. It stays 0 for a
        /// difficulty other than the three handled; every battery then reads FULL, and
        /// GetLowestColor returns a color only when its count is 0 or less.
        /// </summary>
        private int m_nStartingAmount;

        // Battery Images
        private Battery[] m_Battery;

        /// <summary>
        /// Markers in flight: Update adds them and removes each one once its alpha reaches zero.
        /// </summary>
        List<BatteryCharge> m_BatteryChargeList;
        #endregion

        public BubbleInventory(Vector2 startPos, int spacing, GameDifficulty difficulty, int nPlayerID, SpriteFont font, GameplayScreen gameplayScreen)
        {
            m_BatteryChargeList = new List<BatteryCharge>();
            m_GameplayScreen = gameplayScreen;
            m_BubbleColorBank = new int[(int)Bubble.BubbleColor.MAX_BUBBLE_COLORS];
            m_Battery = new Battery[(int)Bubble.BubbleColor.MAX_BUBBLE_COLORS];

            for (int index = 0; index < (int)Bubble.BubbleColor.MAX_BUBBLE_COLORS; index++)
            {
                m_Battery[index] = new Battery();
                // The texture is picked by color index, so batteryTexture and batteryChargeTexture
                // need an entry for every color.
                m_Battery[index].m_SpriteMap = new SpriteMap(m_GameplayScreen.batteryTexture[index], 2, 2, (int)BatteryState.NUM_BATTERY_STATES);

                // Colors
                m_Battery[index].m_SpriteMap.SetAnimation(index, (int)BatteryState.BATTERY_FULL, 1, false, 0.0f);
                m_Battery[index].m_SpriteMap.SetAnimation(index, (int)BatteryState.BATTERY_HIGH, 1, false, 0.0f);
                m_Battery[index].m_SpriteMap.SetAnimation(index, (int)BatteryState.BATTERY_LOW, 1, false, 0.0f);
                m_Battery[index].m_SpriteMap.SetAnimation(index, (int)BatteryState.BATTERY_EMPTY, 1, false, 0.0f);

                m_Battery[index].m_CurrentState = BatteryState.BATTERY_FULL;

                m_Battery[index].m_BatteryCharge = new BatteryCharge();
                m_Battery[index].m_BatteryCharge.m_SpriteMap = new SpriteMap(m_GameplayScreen.batteryChargeTexture[index], 1, 2, 2);
                m_Battery[index].m_BatteryCharge.m_fAlpha = 1.0f;
            }
            // The frame size of the first battery spaces the grid and later centers the text of
            // all batteries.
            int width = m_Battery[0].m_SpriteMap.GetSingleFrame(0).m_Srcrect.Width;
            int height = m_Battery[0].m_SpriteMap.GetSingleFrame(0).m_Srcrect.Height;

            int xOffset = GameVariables.IS_SOLO_GAME ? 40 : 35;
            int yDelta = 650;
            // Columns sit at board X plus xOffset and one width and a quarter further right in
            // integer math (width 40 gives 40 + 10 = 50). Rows sit at y 650 and 700.
            m_Battery[0].m_Position = new Vector2(m_GameplayScreen.gameBoardPos[nPlayerID].X + xOffset, yDelta);
            m_Battery[1].m_Position = new Vector2(m_GameplayScreen.gameBoardPos[nPlayerID].X + xOffset + (width + width / 4), yDelta);
            m_Battery[2].m_Position = new Vector2(m_GameplayScreen.gameBoardPos[nPlayerID].X + xOffset, yDelta + 50);
            m_Battery[3].m_Position = new Vector2(m_GameplayScreen.gameBoardPos[nPlayerID].X + xOffset + (width + width / 4), yDelta + 50);
            
            // Each marker starts offset from its battery's top-left, for example 30 right and 5
            // down in a solo game.
            xOffset = GameVariables.IS_SOLO_GAME ? 30 : 20;
            yDelta = 5;
            // Vector2 is a struct, so this assigns a copy, and the += lines below move only the
            // marker's start, not the battery.
            m_Battery[0].m_BatteryCharge.m_Position = m_Battery[0].m_Position;
            m_Battery[0].m_BatteryCharge.m_Position.X += xOffset;
            m_Battery[0].m_BatteryCharge.m_Position.Y += yDelta;
                                                          
            m_Battery[1].m_BatteryCharge.m_Position = m_Battery[1].m_Position;
            m_Battery[1].m_BatteryCharge.m_Position.X += xOffset;
            m_Battery[1].m_BatteryCharge.m_Position.Y += yDelta;
                                                          
            m_Battery[2].m_BatteryCharge.m_Position = m_Battery[2].m_Position;
            m_Battery[2].m_BatteryCharge.m_Position.X += xOffset;
            m_Battery[2].m_BatteryCharge.m_Position.Y += yDelta;
                                                          
            m_Battery[3].m_BatteryCharge.m_Position = m_Battery[3].m_Position;
            m_Battery[3].m_BatteryCharge.m_Position.X += xOffset;
            m_Battery[3].m_BatteryCharge.m_Position.Y += yDelta;

            m_BubbleNumberText = new string[(int)Bubble.BubbleColor.MAX_BUBBLE_COLORS];
            m_SpriteFont = font;

            m_Difficulty = difficulty;
            m_StartPos = startPos;
            m_nSpacing = spacing;

            m_nStartingAmount = 0; 

            // Initial amount of bubbles
            if (m_Difficulty == GameDifficulty.DIFFICULTY_EASY)
            {
                m_nStartingAmount = 20;
            }
            else if (m_Difficulty == GameDifficulty.DIFFICULTY_NORMAL)
            {
                m_nStartingAmount = 15;
            }
            else if (m_Difficulty == GameDifficulty.DIFFICULTY_HARD)
            {
                m_nStartingAmount = 10;
            }
           
            // Must come last, as it fills the bank and the text from m_nStartingAmount and the
            // text array set above.
            ResetInventory();
        }

        //! Reset the inventory
        public void ResetInventory()
        {
            // Refills every color and sets the FULL frame directly. Net gains and markers already
            // in flight are left as they are, so a pending net gain still spawns a marker at the
            // next Update.
            for (int index = 0; index < (int)Bubble.BubbleColor.MAX_BUBBLE_COLORS; index++)
            {
                m_BubbleColorBank[index] = m_nStartingAmount;
                m_BubbleNumberText[index] = m_BubbleColorBank[index].ToString();
                m_Battery[index].m_SpriteMap.m_nCurrentFrame = (int)BatteryState.BATTERY_FULL;
                m_Battery[index].m_CurrentState = BatteryState.BATTERY_FULL;
            }
        }

        //! Get the number in the bank
        public int GetBubbleColorCount(Bubble.BubbleColor color)
        {
            return m_BubbleColorBank[(int)color];
        }
        //! Return the number of bubbles in total
        public int GetTotalInventoryCount()
        {
            int amount = 0;
            for (int index = 0; index < (int)Bubble.BubbleColor.MAX_BUBBLE_COLORS; index++)
            {
                amount += GetBubbleColorCount((Bubble.BubbleColor)index);
            }

            return amount;
        }

        //! Return the color that has the lowest count
        public Bubble.BubbleColor GetLowestColor()
        {
            // Starting from NONE makes the first color always taken. Because of <=, a tie goes to
            // the later index: counts 3,5,3,8 pick index 2.
            Bubble.BubbleColor returnColor = Bubble.BubbleColor.BUBBLE_COLOR_NONE;

            for (int index = 0; index < (int)Bubble.BubbleColor.MAX_BUBBLE_COLORS; index++)
            {
                if (returnColor == Bubble.BubbleColor.BUBBLE_COLOR_NONE || GetBubbleColorCount((Bubble.BubbleColor)index) <= GetBubbleColorCount(returnColor))
                {
                    returnColor = (Bubble.BubbleColor)index;
                }
            }

            // A color is returned only if it is low. With a start of 15 the limit is 5.25, so a
            // lowest count of 5 is returned and 6 gives NONE. This is the same 0.35 factor as the
            // HIGH/LOW boundary in UpdateBatteryPercentage.
            if (GetBubbleColorCount(returnColor) > 0.35f * m_nStartingAmount)
            {
                returnColor = Bubble.BubbleColor.BUBBLE_COLOR_NONE;
            }

            return returnColor;
        }
        //! Return total number in color batteries
        public int GetTotalColorCount(bool bCountingOriginals)
        {
            // Passing false gives only what was gained beyond the starting stock, floored at 0.
            // With four colors and a start of 15, a total of 67 gives 7 and 55 gives 0.
            int colorCount = 0;
            for (int index = 0; index < (int)Bubble.BubbleColor.MAX_BUBBLE_COLORS; index++)
            {
                // Amount of all colors combined
                colorCount += GetBubbleColorCount((Bubble.BubbleColor)index);
            }
            if (!bCountingOriginals)
            {
                // Subtract the original amount we start with
                colorCount -= (m_nStartingAmount * (int)Bubble.BubbleColor.MAX_BUBBLE_COLORS);
            }
            if (colorCount < 0)
            {
                colorCount = 0;
            }

            return colorCount;
        }

        //! Increment the color
        public void ChangeBubbleColorCount(Bubble.BubbleColor color, bool subtract, int amount)
        {
            // The whole amount is taken from a color that has a positive count. When the wanted
            // color has none, each other color loses exactly one whatever the amount is. The bank
            // is floored at 0, but the net gain still drops, so an empty color still produces a
            // drain marker.
            if (subtract)
            {
                if (m_BubbleColorBank[(int)color] > 0)
                {
                    m_BubbleColorBank[(int)color] -= amount;
                    m_Battery[(int)color].m_nNetGain -= amount;
                }
                else
                {
                    // We want the color, but it's not here, take away a point from the other colors
                    for (int index = 0; index < (int)Bubble.BubbleColor.MAX_BUBBLE_COLORS; index++)
                    {
                        // Get a color that's not the color we want
                        if (index != (int) color)
                        {
                            m_BubbleColorBank[index]--;
                            m_Battery[index].m_nNetGain--;
                            if (m_BubbleColorBank[index] < 0)
                            {
                                m_BubbleColorBank[index] = 0;
                            }
                        }
                    }
                }
            }
            else
            {
                // Additions cap the count at 99, but the net gain records the full amount: 97 plus
                // 5 stores 99 with a net gain of +5.
                m_BubbleColorBank[(int)color] += amount;
                m_Battery[(int)color].m_nNetGain += amount;
                if (m_BubbleColorBank[(int)color] > 99)
                {
                    m_BubbleColorBank[(int)color] = 99;
                }
            }
        }

        //! Set the sprite
        void UpdateBatteryPercentage(Bubble.BubbleColor color)
        {
            // With a start of 20, a count of 14 or more is FULL, 7 to 13 is HIGH, 1 to 6 is LOW,
            // and 0 or less is EMPTY.
            float fCurrent = m_BubbleColorBank[(int)color];
            float fDivider = m_nStartingAmount;

            BatteryState state = m_Battery[(int)color].m_CurrentState;

            if (fCurrent >= 0.7f * fDivider)
            {
                // Full
                state = BatteryState.BATTERY_FULL;
            }
            else if (fCurrent >= 0.35f * fDivider)
            {
                // Less Than Full
                state = BatteryState.BATTERY_HIGH;
            }
            else if (fCurrent > 0f)
            {
                // Less Than High
                state = BatteryState.BATTERY_LOW;
            }
            else
            {
                // Empty
                state = BatteryState.BATTERY_EMPTY;
            }

            // The frame changes only when the state differs from the stored one, and the new
            // state is stored with it.
            if (state != m_Battery[(int)color].m_CurrentState)
            {
                m_Battery[(int)color].m_SpriteMap.m_nCurrentFrame = (int)state;
                m_Battery[(int)color].m_CurrentState = state;
            }
        }

        public void Update(GameTime gameTime)
        {
            // Marker motion scales with elapsed milliseconds, so speed does not depend on frame
            // rate. At about 16.7 ms per frame a marker rises about 0.83 px.
            float fTimeDelta = (float)gameTime.ElapsedGameTime.TotalMilliseconds;
            for (int index = 0; index < (int)Bubble.BubbleColor.MAX_BUBBLE_COLORS; index++)
            {
                // Several changes between two Updates merge into one marker, and a gain and a loss
                // that cancel out produce none.
                if (m_Battery[index].m_nNetGain != 0)
                {
                    if (m_Battery[index].m_nNetGain > 0)
                    {
                        // Frame 1 marks a gain and frame 0 a loss; the template's sprite map is
                        // handed to the new marker.
                        m_Battery[index].m_BatteryCharge.m_SpriteMap.m_nCurrentFrame = 1;
                    }
                    else
                    {
                        m_Battery[index].m_BatteryCharge.m_SpriteMap.m_nCurrentFrame = 0;
                    }
                    m_BatteryChargeList.Add(new BatteryCharge(m_Battery[index].m_BatteryCharge.m_SpriteMap,
                        m_Battery[index].m_BatteryCharge.m_Position, m_Battery[index].m_BatteryCharge.m_fAlpha,
                        (Bubble.BubbleColor)index));

                    // Clearing the net gain makes each batch of changes spawn exactly one marker.
                    m_Battery[index].m_nNetGain = 0;
                }

                // Update the state of the battery
                UpdateBatteryPercentage((Bubble.BubbleColor)index);

                m_BubbleNumberText[index] = m_BubbleColorBank[index].ToString();

                m_Battery[index].m_SpriteMap.Update(gameTime);
            }

            for (int index = 0; index < m_BatteryChargeList.Count; index++)
            {
                BatteryCharge bc = m_BatteryChargeList[index];
                // bc and the list entry are the same object, so bc sees these changes when it is
                // removed.
                m_BatteryChargeList[index].m_Position.Y -= 0.05f * fTimeDelta;
                // Starting from alpha 1, blue and red markers fade in about one second and rise
                // about 50 px; the others last about two seconds and rise about 100 px.
                float fAlphaIncrementAmount = (bc.m_BubbleColor == Bubble.BubbleColor.BUBBLE_COLOR_BLUE ||
                                               bc.m_BubbleColor == Bubble.BubbleColor.BUBBLE_COLOR_RED) ?
                                              0.001f : 0.0005f;
                m_BatteryChargeList[index].m_fAlpha -= fAlphaIncrementAmount * fTimeDelta;
                if (m_BatteryChargeList[index].m_fAlpha <= 0f)
                {
                    // Removing by value inside the forward loop shifts the next marker into this
                    // slot, so the index steps back to visit it this frame.
                    m_BatteryChargeList.Remove(bc);
                    index--;
                }
            }
        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // Draw the inventory now
            Rectangle srcRect = m_Battery[0].m_SpriteMap.GetSingleFrame(0).m_Srcrect;

            double dbSeconds = gameTime.TotalGameTime.TotalSeconds;
            // fSin runs from 0 to 2, so fAlpha pulses between 1.0 and 1.2 about once every 1.05 s.
            // It is passed below as each marker's scale; a marker's own m_fAlpha only decides when
            // Update removes it.
            float fSin = (float)Math.Sin(dbSeconds * 6.0) + 1.0f;
            float fAlpha = 1.0f + (fSin * 0.1f);
            
            for (int index = 0; index < (int)Bubble.BubbleColor.MAX_BUBBLE_COLORS; index++)
            {
                Vector2 stringSize = m_SpriteFont.MeasureString(m_BubbleNumberText[index]);

                // Draw Battery Outer Sprite
                m_Battery[index].m_SpriteMap.Draw(spriteBatch, m_Battery[index].m_Position, Color.White, 0.0f, new Vector2(1.0f, 1.0f),
                                                  new Vector2(1.0f, 1.0f), SpriteEffects.None, 0.79f);

                // Draw Text String in middle of the battery
                Vector2 pos = m_Battery[index].m_Position;
                // Centers the text across the battery: a width of 40 and text 12 wide give an
                // offset of 14. Team games also move it down 7 px.
                pos.X += (srcRect.Width / 2) - stringSize.X / 2f;
                if (!GameVariables.IS_SOLO_GAME)
                {
                    pos.Y += 7;
                }
                spriteBatch.DrawString(m_SpriteFont, m_BubbleNumberText[index], pos, Color.Black);
            }

            // Draw the battery charge Sprite
            for (int index = 0; index < m_BatteryChargeList.Count; index++)
            {
                BatteryCharge bc = m_BatteryChargeList[index];
                // Every marker uses the same pulsing scale and a layer depth of 0.7, against 0.79
                // for the batteries.
                bc.m_SpriteMap.Draw(spriteBatch, bc.m_Position, Color.White, 0.0f, new Vector2(1.0f, 1.0f),
                                                  new Vector2(fAlpha, fAlpha), SpriteEffects.None, 0.7f);
            }
        }
    }
}
