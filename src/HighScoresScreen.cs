/*
 * Draws a ten-row high score table for either solo or team scores, chosen by the constructor flag.
 * Switching tables works by stacking screens: the solo screen pushes a team screen on top of
 * itself, and the team screen's toggle removes itself to reveal the solo screen beneath. Back on
 * the solo screen simply exits it. Back on the team screen tears down every screen and rebuilds
 * the background and main menu. Draw reads the shared GameVariables tables every frame and fades
 * all its text with the screen transition.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ProjectPuzzle
{
    class HighScoresScreen : MenuScreen
    {
        /// <summary>
        /// Draw indexes entries 0 to 9 of the chosen table, so each score array needs at least this
        /// many elements.
        /// </summary>
        private const int ScoreTableSize = 10;
        private string m_NameColumnText = "Name";
        private string m_ScoreColumnText = "Score";
        private string m_LevelColumnText = "Level";
        private string m_DifficultColumnText = "Difficulty";
        private bool m_bSoloScores = true;

        public HighScoresScreen(bool bSoloScores) : base("")
        {
            m_bSoloScores = bSoloScores;

            //create score toggle entry
            MenuEntry scoreTypeEntry;
            if (m_bSoloScores)
            {
                // The toggle is labelled with the table it switches to, not the one being shown.
                scoreTypeEntry = new MenuEntry("Team Scores", new Vector2(380, 670));
            }
            else
            {
                scoreTypeEntry = new MenuEntry("Solo Scores", new Vector2(380, 670));
            }
            //create back entry
            MenuEntry backEntry = new MenuEntry("Back", new Vector2(380, 690));

            //attach delegates
            backEntry.Selected += new EventHandler<EventArgs>(OnBackScoresEntrySelected);
            scoreTypeEntry.Selected += new EventHandler<EventArgs>(ScoreTypeEntrySelected);

            //push menu entries into list
            this.MenuEntries.Add(scoreTypeEntry);
            this.MenuEntries.Add(backEntry);

            FadeBackground = true;
        }
        void ScoreTypeEntrySelected(object sender, EventArgs e)
        {
            // A solo screen stacks a team screen above itself, so removing the team screen leaves
            // the solo screen underneath.
            if (m_bSoloScores)
                this.ScreenManager.AddScreen(new HighScoresScreen(false)); //show team scores
            else
                this.ScreenManager.RemoveScreen(this); //get rid of ourself
        }

        void OnBackScoresEntrySelected(object sender, EventArgs e)
        {
            if (m_bSoloScores) //this means the team scores are up right now beneath us, just exit us which returns us to the scores screens 
                this.ExitScreen();
            else //return back to main menu
            {
                //go back to menu here
                foreach (GameScreen screen in this.ScreenManager.GetScreens())
                {
                    // Every screen, this one included, is told to exit before the background and
                    // main menu are added back.
                    screen.ExitScreen();
                }
                //now add new screens
                this.ScreenManager.AddScreen(new BackgroundScreen());
                this.ScreenManager.AddScreen(new MainMenuScreen());
            }
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

          
        }

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
            
            TopTenEntry[] scores;
            if (m_bSoloScores)
                scores = GameVariables.HIGH_SCORE_ENTRY;
            else
                scores = GameVariables.HIGH_SCORE_ENTRY_TEAM;

            // Alpha comes from TransitionAlpha so the headers fade in and out with the screen.
            Color nameColumnColor = new Color(Color.Yellow.R, Color.Yellow.G, Color.Yellow.B, this.TransitionAlpha);
            //draw column text
            this.ScreenManager.SpriteBatch.Begin();
            // Headers and score rows share x positions 150, 300, 500 and 650, which keeps each
            // column aligned.
            this.ScreenManager.SpriteBatch.DrawString(this.ScreenManager.Font, m_NameColumnText, new Vector2(150, 200), nameColumnColor);
            this.ScreenManager.SpriteBatch.DrawString(this.ScreenManager.Font, m_ScoreColumnText, new Vector2(300, 200), nameColumnColor);
            this.ScreenManager.SpriteBatch.DrawString(this.ScreenManager.Font, m_LevelColumnText, new Vector2(500, 200), nameColumnColor);
            this.ScreenManager.SpriteBatch.DrawString(this.ScreenManager.Font, m_DifficultColumnText, new Vector2(650, 200), nameColumnColor);
            //start drawing score entries
            float fScoreRowDrawPos = 240.0f;
            Color cScoreColor = new Color(Color.Moccasin.R, Color.Moccasin.G, Color.Moccasin.B, this.TransitionAlpha);
            // Rows start at y 240 and step 40, so the tenth row (i = 9) sits at 240 + 9 * 40 =
            // 600, above the menu entries at 670 and 690.
            for (int i = 0; i < ScoreTableSize; i++)
            {
                //draw name
                if (scores[i].Name == null)
                    scores[i].Name = "AAA";
                // A null name is replaced with "AAA" and written back into the shared array, so
                // the placeholder remains in the table after this frame.
                this.ScreenManager.SpriteBatch.DrawString(this.ScreenManager.Font, scores[i].Name, new Vector2(150, fScoreRowDrawPos), cScoreColor);
                //draw score
                this.ScreenManager.SpriteBatch.DrawString(this.ScreenManager.Font, scores[i].Score.ToString(), new Vector2(300, fScoreRowDrawPos), cScoreColor);
                //draw level
                this.ScreenManager.SpriteBatch.DrawString(this.ScreenManager.Font, scores[i].Level.ToString(), new Vector2(500, fScoreRowDrawPos), cScoreColor);
                //draw difficult
                string szDifficultLevel;
                // Any difficulty other than easy or normal is shown as "Hard".
                if (scores[i].Difficulty == GameDifficulty.DIFFICULTY_EASY)
                {
                    szDifficultLevel = "Easy";
                }
                else if (scores[i].Difficulty == GameDifficulty.DIFFICULTY_NORMAL)
                {
                    szDifficultLevel = "Normal";
                }
                else
                {
                    szDifficultLevel = "Hard";
                }
                this.ScreenManager.SpriteBatch.DrawString(this.ScreenManager.Font, szDifficultLevel, new Vector2(650, fScoreRowDrawPos), cScoreColor);
                //increment the row draw position
                fScoreRowDrawPos += 40;
            }
            this.ScreenManager.SpriteBatch.End();
        }
    }
}
