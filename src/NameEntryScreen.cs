/*
 * A popup that lets a player choose three initials and store them in the high-score table. The
 * constructor sets every letter to 'A', and LoadContent builds one up and one down arrow sprite
 * per letter column. HandleInput changes the selected letter or column, or saves and exits on
 * confirm. It shares m_nSelectedCategory, the letter array and m_fButtonTimer with Update and
 * Draw. Update counts the timer down so that a pressed arrow keeps its second frame for about a
 * quarter of a second. Draw dims the screens beneath, centres the message and lays out the letters
 * and arrows under it.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ProjectPuzzle
{
    internal class NameEntryScreen : MenuScreen
    {
        string m_Message;

        Vector2 m_Position;

        private Texture2D gradientTexture;
        private Texture2D upArrowTexture;
        private Texture2D downArrowTexture;
        /// <summary>
        /// This is the column being edited. HandleInput clamps it to 0 to 2, matching the three
        /// letters.
        /// </summary>
        private int m_nSelectedCategory;
        private SpriteFont font;
        private SpriteFont letterFont;
        private char[] letter;
        /// <summary>
        /// This selects the solo high-score slot: 10 plus this value.
        /// </summary>
        public int m_nPlayerID;
        private SpriteMap[] upArrow;
        private SpriteMap[] downArrow;
        private Vector2 m_UpArrowPosition;
        private Vector2 m_DownArrowPosition;
        ContentManager content;

        /// <summary>
        /// Seconds left during which the pressed arrow keeps frame 1. HandleInput treats zero or
        /// less as expired.
        /// </summary>
        private float m_fButtonTimer;

        public NameEntryScreen(string message, Vector2 position, SpriteFont f, int playerID)
            :base("")
        {
            m_Message = message;
            m_Position = position;
            font = f;
            letter = new char[3];
            m_nPlayerID = playerID;
            for (int i = 0; i < 3; ++i)
            {
                letter[i] = 'A';
            }
            m_UpArrowPosition = m_Position;
            m_DownArrowPosition = m_Position;

            m_UpArrowPosition.X += 40;
            m_UpArrowPosition.Y += 90;
            m_DownArrowPosition.X += 40;
            m_DownArrowPosition.Y += 140;


            upArrow = new SpriteMap[3];
            downArrow = new SpriteMap[3];
            IsPopup = true;

            
        }

        public override void LoadContent()
        {
            if (content == null)
            {
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            }
            gradientTexture = content.Load<Texture2D>("gradient");
            letterFont = content.Load<SpriteFont>("initialsFont");
            upArrowTexture = content.Load<Texture2D>("upArrow");
            downArrowTexture = content.Load<Texture2D>("downArrow");

            // Each column gets its own pair of SpriteMaps, so changing the frame on one column's
            // arrow leaves the others unchanged.
            for (int i = 0; i < 3; ++i)
            {
                upArrow[i] = new SpriteMap(upArrowTexture, 1, 2, 1);
                downArrow[i] = new SpriteMap(downArrowTexture, 1, 2, 1);
            }
        }

        public override void UnloadContent()
        {
            content.Unload();
        }

        public override void HandleInput(InputState input)
        {
            // Once the timer has run out, only the selected column's arrows are returned to frame
            // 0. A change of column resets all of them separately.
            if (m_fButtonTimer <= 0.0f)
            {
                upArrow[m_nSelectedCategory].m_nCurrentFrame = 0;
                downArrow[m_nSelectedCategory].m_nCurrentFrame = 0;
            }

            if (input.MenuSelect)
            {
                if (GameVariables.SOUND_ON)
                {
                    GameVariables.soundBank.PlayCue("snd_MenuAccept");
                }
                if(GameVariables.IS_SOLO_GAME)
                {
                    // The three chars are joined into the name for slot 10 plus the player ID. For
                    // example, player 1 with letters A, B, C writes "ABC" to slot 11. The game is
                    // then saved.
                    GameVariables.HIGH_SCORE_ENTRY[10 + m_nPlayerID].Name = letter[0].ToString() + letter[1].ToString() + letter[2].ToString();
                    ScreenManager.GetGame.SaveGame();
                }
                else
                {
                    // Team play names slot 10, folds slot 11's score into it and clears slot 11
                    // before saving.
                    GameVariables.HIGH_SCORE_ENTRY_TEAM[10].Name = letter[0].ToString() + letter[1].ToString() + letter[2].ToString();
                    GameVariables.HIGH_SCORE_ENTRY_TEAM[10].Score += GameVariables.HIGH_SCORE_ENTRY_TEAM[11].Score;
                    GameVariables.HIGH_SCORE_ENTRY_TEAM[11] = new TopTenEntry();
                    ScreenManager.GetGame.SaveGame();
                }
                // The restart flag is set on the ScreenManager's GameVariables instance, and then
                // the popup exits.
                this.ScreenManager.GameVariables.RESTART_GAME = true;
                ExitScreen();
            

            }
            else if (input.MenuUp)
            {
                
                // At 'Z' the letter stays put, with no sound and no arrow frame, so there is no
                // wrap-around. Otherwise the char is incremented ('C' becomes 'D'), and the up
                // arrow shows frame 1 for 0.25 seconds.
                if (String.Compare(letter[m_nSelectedCategory].ToString(), "Z") == 0)
                {
                    letter[m_nSelectedCategory] = 'Z';
                }
                else
                {
                    upArrow[m_nSelectedCategory].m_nCurrentFrame = 1;
                    letter[m_nSelectedCategory]++;
                    m_fButtonTimer = 0.25f;
                    if (GameVariables.SOUND_ON)
                    {
                        GameVariables.soundBank.PlayCue("snd_MenuMove");
                    }
                }

            }
            else if (input.MenuDown)
            {
                // At 'A' the letter cannot go lower. Otherwise it is decremented ('D' becomes
                // 'C'), and the down arrow shows frame 1 for 0.25 seconds.
                if (String.Compare(letter[m_nSelectedCategory].ToString(), "A") == 0)
                {
                    letter[m_nSelectedCategory] = 'A';
                }
                else
                {
                    downArrow[m_nSelectedCategory].m_nCurrentFrame = 1;
                    m_fButtonTimer = 0.25f;
                    letter[m_nSelectedCategory]--;
                    if (GameVariables.SOUND_ON)
                    {
                        GameVariables.soundBank.PlayCue("snd_MenuMove");
                    }
                }
            }
            else if (input.MenuChangeIncrease)
            {
                // The move sound plays even when the column is already at the edge and the clamp
                // keeps it there. Moving columns clears the timer and resets every arrow frame, so
                // no pressed frame stays on the old column.
                m_nSelectedCategory++;
                if (GameVariables.SOUND_ON)
                {
                    GameVariables.soundBank.PlayCue("snd_MenuMove");
                }
                if (m_nSelectedCategory > 2)
                {
                    m_nSelectedCategory = 2;
                }
                m_fButtonTimer = 0;
                for (int i = 0; i < 3; ++i)
                {
                    upArrow[i].m_nCurrentFrame = 0;
                    downArrow[i].m_nCurrentFrame = 0;
                }
            }
            else if (input.MenuChangeDecrease)
            {
                m_nSelectedCategory--;
                if (GameVariables.SOUND_ON)
                {
                    GameVariables.soundBank.PlayCue("snd_MenuMove");
                }
                if (m_nSelectedCategory < 0)
                {
                    m_nSelectedCategory = 0;
                }
                m_fButtonTimer = 0;
                for (int i = 0; i < 3; ++i)
                {
                    upArrow[i].m_nCurrentFrame = 0;
                    downArrow[i].m_nCurrentFrame = 0;
                }
            }

        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            // The timer is only decremented while positive. It can end slightly below zero, which
            // HandleInput still treats as expired.
            if (m_fButtonTimer > 0.0f)
            {
                m_fButtonTimer -= (float)gameTime.ElapsedGameTime.TotalSeconds;
            }
        }

        public override void Draw(GameTime gameTime)
        {
            // Darken down any other screens that were drawn beneath the popup.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);

            // Center the message text in the viewport.
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);
            Vector2 textSize = font.MeasureString(m_Message);
            // This centres the message. For example, a 1024 by 768 viewport and a 200 by 40
            // message give (412, 364), which is then raised 50 pixels to y 314.
            Vector2 textPosition = (viewportSize - textSize) / 2;
            textPosition.Y -= 50.0f;
            // The background includes a border somewhat larger than the text itself.
            const int hPad = 32;
            const int vPad = 16;
            
            // The box starts 32 pixels left of and 16 pixels above the text. It is the text width
            // plus 64 and the text height plus 128, so it reaches down over the letters and arrows
            // drawn below the message.
            Rectangle backgroundRectangle = new Rectangle((int)textPosition.X - hPad,
                                                          (int)textPosition.Y - vPad,
            (int)textSize.X + hPad * 2,
                                                          (int)textSize.Y + vPad * 8);
            
            Color color = Color.White;
            

            // Draw the background rectangle.
            ScreenManager.SpriteBatch.Begin();
            ScreenManager.SpriteBatch.Draw(gradientTexture, backgroundRectangle, Color.White);
            ScreenManager.SpriteBatch.DrawString(font, m_Message, textPosition, color);
            // The letter row starts 33 pixels right of and 135 pixels below the message's top-left
            // corner.
            textPosition.X += 33;
            textPosition.Y += 135;
            Vector2 buttonPosition = textPosition;
            buttonPosition.X += 32;
            Vector2 arrowPosition = buttonPosition;
            for (int i = 0; i < 3; ++i)
            {
                arrowPosition = buttonPosition;
                // Each letter advances by the width of "W" plus 11 pixels, so spacing is the same
                // whichever letters are chosen.
                textPosition.X += (letterFont.MeasureString("W").X);

                
                ScreenManager.SpriteBatch.DrawString(letterFont, letter[i].ToString(), textPosition, Color.Moccasin);
                textPosition.X += 11;
                
                // Arrows do not follow the letter spacing. Column i sits 45 times i pixels right
                // of buttonPosition, so column 2 is 90 pixels over. The up arrow is 30 pixels
                // above that point and the down arrow 40 below it (minus 30, then plus 70).
                arrowPosition.X += i * 45;

                arrowPosition.Y -= 30;
                upArrow[i].Draw(ScreenManager.SpriteBatch, arrowPosition, Color.White, 0, new Vector2(0, 0), new Vector2(1.0f), SpriteEffects.None, 0);

                arrowPosition.Y += 70;
                downArrow[i].Draw(ScreenManager.SpriteBatch, arrowPosition, Color.White, 0, new Vector2(0, 0), new Vector2(1.0f), SpriteEffects.None, 0);
            }
            ScreenManager.SpriteBatch.End();
        }
    }
}
