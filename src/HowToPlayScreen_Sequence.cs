#region File Description
//-----------------------------------------------------------------------------
// HowToPlayScreen_Sequence.cs
///-----------------------------------------------------------------------------
#endregion

#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Input;
#endregion

namespace ProjectPuzzle
{
    /// <summary>
    /// One page of a chained how-to-play tutorial. Each page is given running indices into the
    /// screenshot assets and the GameVariables.HOW_TO_PLAY string table. It consumes its share of
    /// each and hands the advanced indices to the page it creates next.
    /// </summary>
    class HowToPlayScreen_Sequence : MenuScreen
    {
        #region Operation
        #region Enumerations
        /// <summary>
        /// The order of these values is what drives page navigation: NextMenuEntrySelected adds 1
        /// to the current value. NUM_SEQUENCES is only reached after FINAL_SEQUENCE, and it falls
        /// into the branch that returns to the main menu.
        /// </summary>
        public enum HowToPlaySequence
        {
            THE_MACHINE_SEQUENCE,
            COMBOS_SEQUENCE,
            INVENTORY_SEQUENCE,
            WILDCARD_SEQUENCE,
            CANCER_BOMB_SEQUENCE,
            FINAL_SEQUENCE,

            NUM_SEQUENCES
        }
        #endregion
        #region Methods
        public HowToPlayScreen_Sequence(string SequenceName, int nStartingScreenShotIndex, int nStartingStringIndex,
            int nNumScreenShots, int nNumStrings, HowToPlaySequence nSequenceNum)
            : base(SequenceName)
        {
            MenuEntry m_NextPage;
            // The final page offers only Done. Every other page gets Next and Prev, stacked at y
            // 690 and 710.
            if (HowToPlaySequence.FINAL_SEQUENCE == nSequenceNum)
            {
                m_NextPage = new MenuEntry("Done", new Vector2(520, 700));
                m_NextPage.Selected += NextMenuEntrySelected;

                MenuEntries.Add(m_NextPage);
            }
            else
            {
                MenuEntry m_PrevPage;
                m_NextPage = new MenuEntry("Next", new Vector2(520, 690));
                m_PrevPage = new MenuEntry("Prev", new Vector2(520, 710));
                m_NextPage.Selected += NextMenuEntrySelected;
                // Next adds the following page without exiting this one, so Prev only has to exit
                // this page.
                m_PrevPage.Selected += BackMenuEntrySelected;

                MenuEntries.Add(m_NextPage);
                MenuEntries.Add(m_PrevPage);
            }


            FadeBackground = true;

            m_nNumScreenShots = nNumScreenShots;
            m_nNumStrings = nNumStrings;

            m_nStartingScreenshotNumber = nStartingScreenShotIndex;
            m_nStartingString = nStartingStringIndex;

            m_nSequenceNum = nSequenceNum;

            // Both arrays are sized from the counts passed in. The per-page layout in LoadContent
            // indexes them directly, so the counts used in NextMenuEntrySelected must match that
            // layout.
            m_HowToPlayText = new string[m_nNumStrings];
            m_TextPos = new Wrapper[m_nNumStrings];
            m_ScreenShotPos = new Vector2[m_nNumScreenShots];

            // Each pass copies one string and advances m_nStartingString, so afterwards it points
            // past this page's text. For example, starting at 0 with one string leaves it at 1,
            // which is the index the COMBOS page starts from.
            for (int i = 0; i < m_nNumStrings; ++i)
            {
                // If HOW_TO_PLAY has fewer entries than the running index reaches, this throws an
                // index exception.
                m_HowToPlayText[i] = GameVariables.HOW_TO_PLAY[m_nStartingString];

                m_TextPos[i] = new Wrapper();
                ++m_nStartingString;
            }

            for (int i = 0; i < nNumScreenShots; ++i)
            {
                m_ScreenShotPos[i] = new Vector2();
            }
            // The first screenshot always sits at (512, 0) on the right. A count of zero
            // screenshots would throw here.
            m_ScreenShotPos[0].X = 512;
            m_ScreenShotPos[0].Y = 0;
        }

        /// <summary>
        /// Event handler for when the next menu entry is selected
        /// </summary>
        void NextMenuEntrySelected(object sender, EventArgs e)
        {
            // The next page is chosen with enum arithmetic. For example, THE_MACHINE_SEQUENCE (0)
            // + 1 gives COMBOS_SEQUENCE (1), and FINAL_SEQUENCE + 1 gives NUM_SEQUENCES, which
            // hits default.
            HowToPlaySequence sequence = m_nSequenceNum + 1;
            switch (sequence)
            {
                case HowToPlaySequence.COMBOS_SEQUENCE:
                    // This passes the screenshot index that LoadContent has already advanced.
                    // LoadContent must therefore have run before Next is chosen, or the next page
                    // would reload this page's images.
                    ScreenManager.AddScreen(new HowToPlayScreen_Sequence("Combinations", m_nStartingScreenshotNumber, m_nStartingString, 1, 1, sequence));
                    break;
                case HowToPlaySequence.INVENTORY_SEQUENCE:
                    ScreenManager.AddScreen(new HowToPlayScreen_Sequence("Inventory", m_nStartingScreenshotNumber, m_nStartingString, 1, 1, sequence));
                    break;
                case HowToPlaySequence.WILDCARD_SEQUENCE:
                    // This page and the next one carry two screenshots and two strings. The
                    // two-slot layout in LoadContent depends on that.
                    ScreenManager.AddScreen(new HowToPlayScreen_Sequence("Combos and Wildcards", m_nStartingScreenshotNumber, m_nStartingString, 2, 2, sequence));
                    break;
                case HowToPlaySequence.CANCER_BOMB_SEQUENCE:
                    ScreenManager.AddScreen(new HowToPlayScreen_Sequence("Explosives and\nDark Matter", m_nStartingScreenshotNumber, m_nStartingString, 2, 2, sequence));
                    break;
                case HowToPlaySequence.FINAL_SEQUENCE:
                    ScreenManager.AddScreen(new HowToPlayScreen_Sequence("Time to\nGet Started", m_nStartingScreenshotNumber, m_nStartingString, 1, 1, sequence));
                    break;
                default:
                    // Every screen in the manager is told to exit, this one included. A fresh
                    // background and main menu are then added.
                    foreach (GameScreen screen in ScreenManager.GetScreens())
                    {
                        screen.ExitScreen();
                    }
                    ScreenManager.AddScreen(new BackgroundScreen());
                    ScreenManager.AddScreen(new MainMenuScreen());
                    break;
            }



        }

        /// <summary>
        /// Event handler for when the Back menu entry is selected.
        /// </summary>
        void BackMenuEntrySelected(object sender, EventArgs e)
        {
            ExitScreen();
        }
        /// <summary>
        /// Load graphics content for this screen. This screen uses its own
        /// ContentManager and loads the screenshots for this page of the sequence.
        /// </summary>
        public override void LoadContent()
        {
            // The ContentManager is created on the first load only and is reused if LoadContent
            // runs again.
            if (content == null)
            {
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            }
            m_Screenshot = new Texture2D[m_nNumScreenShots];
            for (int i = 0; i < m_nNumScreenShots; ++i)
            {
                // Assets are named by number. Starting at 2 with two shots loads ScreenShot2 and
                // ScreenShot3 and leaves the index at 4. Calling LoadContent twice would advance
                // it twice.
                m_Screenshot[i] = content.Load<Texture2D>("ScreenShot" + m_nStartingScreenshotNumber.ToString());
                ++m_nStartingScreenshotNumber;
            }
            // Each page sets its own text box rectangles and title position. Two-part pages put
            // the second text at (520, 400) on the lower right and the second screenshot at (0,
            // 384) on the lower left, opposite the first pair.
            switch (m_nSequenceNum)
            {
                case HowToPlaySequence.THE_MACHINE_SEQUENCE:
                    m_TextPos[0].InitWrapper(m_HowToPlayText[0], ScreenManager.InstructionsFont, new Rectangle(8, 80, 495, 100), Color.Moccasin);

                    MenuTitlePosition = new Vector2(228, 50);

                    break;
                case HowToPlaySequence.COMBOS_SEQUENCE:
                    m_TextPos[0].InitWrapper(m_HowToPlayText[0], ScreenManager.InstructionsFont, new Rectangle(8, 80, 495, 100), Color.Moccasin);

                    MenuTitlePosition = new Vector2(228, 50);

                    break;
                case HowToPlaySequence.INVENTORY_SEQUENCE:
                    m_TextPos[0].InitWrapper(m_HowToPlayText[0], ScreenManager.InstructionsFont, new Rectangle(8, 80, 495, 100), Color.Moccasin);

                    MenuTitlePosition = new Vector2(228, 50);

                    break;
                case HowToPlaySequence.WILDCARD_SEQUENCE:
                    m_TextPos[0].InitWrapper(m_HowToPlayText[0], ScreenManager.InstructionsFont, new Rectangle(8, 80, 495, 100), Color.Moccasin);

                    // This indexes a second wrapper and a second position, so it depends on this
                    // page being built with two strings and two screenshots.
                    m_TextPos[1].InitWrapper(m_HowToPlayText[1], ScreenManager.InstructionsFont, new Rectangle(520, 400, 495, 100), Color.Moccasin);

                    m_ScreenShotPos[1].X = 0;
                    m_ScreenShotPos[1].Y = 384;

                    MenuTitlePosition = new Vector2(248, 50);

                    break;
                case HowToPlaySequence.CANCER_BOMB_SEQUENCE:
                    m_TextPos[0].InitWrapper(m_HowToPlayText[0], ScreenManager.InstructionsFont, new Rectangle(8, 110, 495, 100), Color.Moccasin);

                    m_TextPos[1].InitWrapper(m_HowToPlayText[1], ScreenManager.InstructionsFont, new Rectangle(520, 400, 495, 100), Color.Moccasin);

                    m_ScreenShotPos[1].X = 0;
                    m_ScreenShotPos[1].Y = 384;

                    MenuTitlePosition = new Vector2(248, 60);

                    break;
                case HowToPlaySequence.FINAL_SEQUENCE:
                    m_TextPos[0].InitWrapper(m_HowToPlayText[0], ScreenManager.InstructionsFont, new Rectangle(8, 145, 495, 100), Color.Moccasin);

                    MenuTitlePosition = new Vector2(228, 80);

                    break;
                default:
                    break;

            }



        }

        /// <summary>
        /// Unloads this page's screenshots when the page is removed.
        /// </summary>
        public override void UnloadContent()
        {
            // This releases everything loaded through this screen's own ContentManager, which
            // includes all of its screenshots.
            content.Unload();
        }


        /// <summary>
        /// Updates the screen.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }


        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);

            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            Color color, whiteColor;

            // Both colours keep their RGB values and take TransitionAlpha, so the text and the
            // screenshots fade with the screen. White leaves the screenshots' own colours
            // unchanged.
            color = new Color(Color.Moccasin.R, Color.Moccasin.G, Color.Moccasin.B, TransitionAlpha);
            whiteColor = new Color(Color.White.R, Color.White.G, Color.White.B, TransitionAlpha);
            spriteBatch.Begin();
            // draw the string
            for (int i = 0; i < m_nNumStrings; i++)
            {
                // Each Wrapper was set up in LoadContent with its rectangle and text. Here it only
                // receives the faded colour.
                m_TextPos[i].Draw(spriteBatch, color);
            }
            for (int i = 0; i < m_nNumScreenShots; i++)
            {
                spriteBatch.Draw(m_Screenshot[i], m_ScreenShotPos[i], whiteColor);
            }

            spriteBatch.End();
        }

        #endregion
        #endregion
        #region Data
        #region Integers
        /// <summary>
        /// These defaults are always overwritten by the constructor.
        /// </summary>
        int m_nNumScreenShots = 1;
        int m_nNumStrings = 1;
        /// <summary>
        /// These two are running cursors. After the constructor (strings) and LoadContent
        /// (screenshots) they point to the first index belonging to the next page.
        /// </summary>
        int m_nStartingScreenshotNumber;
        int m_nStartingString;
        #endregion
        #region Enumerations
        /// <summary>
        /// This is the current page. NextMenuEntrySelected adds 1 to it to pick the next page.
        /// </summary>
        HowToPlaySequence m_nSequenceNum;
        #endregion
        #region Strings
        string[] m_HowToPlayText;
        #endregion
        #region Wrappers
        Wrapper[] m_TextPos;
        #endregion
        #region Vectors
        Vector2[] m_ScreenShotPos; // The Position of the Screenshot
        #endregion
        #region Textures
        Texture2D[] m_Screenshot; // The Screenshot
        #endregion
        #region Content
        ContentManager content;
        #endregion
        #endregion
    }
}
