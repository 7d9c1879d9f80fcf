/*
 * Shows a popup at the end of a level listing the points needed, each player's bonus energy points
 * and score, and, in team games, each player's share of the combined score. The two constructors
 * capture the stats and choose the team or solo layout. Draw dims the screen behind, writes label
 * and value rows 50 units apart, then moves the single Ok entry below the last row. Choosing Ok
 * removes the popup from the screen manager.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ProjectPuzzle
{
    class LevelUpScreen : MenuScreen
    {
        /// <summary>
        /// True only when built with both players' stats. It decides whether the player 2 rows and
        /// the contribution rows are drawn.
        /// </summary>
        private bool m_bTeamGame;
        BubbleGraph.CurrentLevelStats m_Player1Stats;
        BubbleGraph.CurrentLevelStats m_Player2Stats;
        /// <summary>
        /// Each player's percentage of the combined level score, computed once in the team
        /// constructor.
        /// </summary>
        int m_nPlayer1Contribution;
        int m_nPlayer2Contribution;
        /// <summary>
        /// Top-left corners of the label and value columns. Draw copies them each frame, so the
        /// stored positions never move.
        /// </summary>
        Vector2 m_StartingTextPos;
        Vector2 m_StartingNumberPos;
        /// <summary>
        /// Used for the title text and to compute the required points.
        /// </summary>
        ulong m_nCurrentLevel;

        public LevelUpScreen(ulong _CurrentLevel, 
                             BubbleGraph.CurrentLevelStats _Player1Stats, 
                             BubbleGraph.CurrentLevelStats _Player2Stats)
            : base("Level " + _CurrentLevel + " Complete!")
        {
            m_bTeamGame = true;
            m_Player1Stats = _Player1Stats;
            m_Player2Stats = _Player2Stats;
            m_nCurrentLevel = _CurrentLevel;
            // Worked example: level scores of 300 and 100 give a total of 400.
            ulong totalScore = m_Player1Stats.m_CurrentLevelScore + m_Player2Stats.m_CurrentLevelScore;
            // The float share is scaled to a percentage and cast to int, which drops the fraction:
            // 300 / 400 = 0.75, giving 75.
            m_nPlayer1Contribution = (int)(((float)m_Player1Stats.m_CurrentLevelScore / totalScore) * 100);
            // Player 2 gets the remainder rather than a separately truncated share, so the two
            // always sum to 100. Scores of 1 and 2 give 33 and 67.
            m_nPlayer2Contribution = 100 - m_nPlayer1Contribution;

            IsPopup = true;
            // Create our menu entries

            MenuEntry okMenuEntry = new MenuEntry("Ok", new Vector2(450.0f, 384.0f));
            // Choosing Ok closes the popup through BackMenuEntrySelected.
            okMenuEntry.Selected += BackMenuEntrySelected;
            MenuEntries.Add(okMenuEntry);

            m_StartingTextPos = new Vector2(200.0f, 120.0f);
            m_StartingNumberPos = new Vector2(700.0f, 120.0f);

            MenuTitlePosition = new Vector2(500f, 80f);
        }
        /// <summary>
        /// Solo constructor. Here m_bTeamGame stays false, and m_Player2Stats and both
        /// contributions keep their defaults, so Draw skips every player 2 and contribution row.
        /// </summary>
        public LevelUpScreen(ulong _CurrentLevel,
                             BubbleGraph.CurrentLevelStats _Player1Stats)
            : base("Level " + _CurrentLevel + " Complete!")
        {
            m_Player1Stats = _Player1Stats;
            m_nCurrentLevel = _CurrentLevel;
            IsPopup = true;
            // Create our menu entries

            MenuEntry okMenuEntry = new MenuEntry("Ok", new Vector2(450.0f, 384.0f));
            okMenuEntry.Selected += BackMenuEntrySelected;
            MenuEntries.Add(okMenuEntry);

            m_StartingTextPos = new Vector2(200.0f, 120.0f);
            m_StartingNumberPos = new Vector2(700.0f, 120.0f);

            MenuTitlePosition = new Vector2(500f, 80f);
        }

        void BackMenuEntrySelected(object sender, EventArgs e)
        {
            // Takes this popup off the screen manager.
            this.ScreenManager.RemoveScreen(this);
        }
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        public override void Draw(GameTime gameTime)
        {
            // Dims what lies beneath to two thirds of the current transition alpha, so the dimming
            // fades with the popup.
            this.ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);
            // Draw the base
            base.Draw(gameTime);

            // update text
            const float TEXT_SPACING = 50f;

            Vector2 startingTextPos = m_StartingTextPos;
            Vector2 startingNumberPos = m_StartingNumberPos;

            // The text alpha follows TransitionAlpha, so the rows fade in and out with the screen.
            Color textColor = new Color(Color.Moccasin.R, Color.Moccasin.G, Color.Moccasin.B, TransitionAlpha);

            // For example, level 3 with a modifier of 1000 shows 3000.
            ulong requiredPoints = m_nCurrentLevel * GameVariables.LEVEL_SCORE_MODIFIER;

            string requiredPointsText = Convert.ToString(requiredPoints);
            string player1BonusText = Convert.ToString(m_Player1Stats.m_nBonusEnergyPoints);
            // The player 2 strings are built in solo games too, but they are drawn only when
            // m_bTeamGame is true.
            string player2BonusText = Convert.ToString(m_Player2Stats.m_nBonusEnergyPoints);
            string player1ScoreText = Convert.ToString(m_Player1Stats.m_CurrentLevelScore);
            string player2ScoreText = Convert.ToString(m_Player2Stats.m_CurrentLevelScore);

            string player1ContributionText = Convert.ToString(m_nPlayer1Contribution) + "%";
            string player2ContributionText = Convert.ToString(m_nPlayer2Contribution) + "%";

            // The rows are drawn in their own Begin/End pair after base.Draw has finished.
            this.ScreenManager.SpriteBatch.Begin();
            this.ScreenManager.SpriteBatch.DrawString(this.ScreenManager.Font, "Points Required To Complete", startingTextPos, textColor);
            this.ScreenManager.SpriteBatch.DrawString(this.ScreenManager.Font, requiredPointsText, startingNumberPos, textColor);
            startingTextPos.Y += TEXT_SPACING;
            startingNumberPos.Y += TEXT_SPACING;

            this.ScreenManager.SpriteBatch.DrawString(this.ScreenManager.Font, "Player 1 Bonus Enery Points", startingTextPos, textColor);
            this.ScreenManager.SpriteBatch.DrawString(this.ScreenManager.Font, player1BonusText, startingNumberPos, textColor);
            startingTextPos.Y += TEXT_SPACING;
            startingNumberPos.Y += TEXT_SPACING;

            // Each drawn row moves both columns down by TEXT_SPACING. A solo game draws three rows
            // (required points, player 1 bonus, player 1 score), and a team game draws seven.
            if(m_bTeamGame)
            {
            this.ScreenManager.SpriteBatch.DrawString(this.ScreenManager.Font, "Player 2 Bonus Enery Points", startingTextPos, textColor);
            this.ScreenManager.SpriteBatch.DrawString(this.ScreenManager.Font, player2BonusText, startingNumberPos, textColor);
            startingTextPos.Y += TEXT_SPACING;
            startingNumberPos.Y += TEXT_SPACING;
            }

            this.ScreenManager.SpriteBatch.DrawString(this.ScreenManager.Font, "Player 1 Score", startingTextPos, textColor);
            this.ScreenManager.SpriteBatch.DrawString(this.ScreenManager.Font, player1ScoreText, startingNumberPos, textColor);
            startingTextPos.Y += TEXT_SPACING;
            startingNumberPos.Y += TEXT_SPACING;

            if (m_bTeamGame)
            {
                this.ScreenManager.SpriteBatch.DrawString(this.ScreenManager.Font, "Player 2 Score", startingTextPos, textColor);
                this.ScreenManager.SpriteBatch.DrawString(this.ScreenManager.Font, player2ScoreText, startingNumberPos, textColor);
                startingTextPos.Y += TEXT_SPACING;
                startingNumberPos.Y += TEXT_SPACING;
            }


            if (m_bTeamGame)
            {
                this.ScreenManager.SpriteBatch.DrawString(this.ScreenManager.Font, "Player 1 Contribution", startingTextPos, textColor);
                this.ScreenManager.SpriteBatch.DrawString(this.ScreenManager.Font, player1ContributionText, startingNumberPos, textColor);
                startingTextPos.Y += TEXT_SPACING;
                startingNumberPos.Y += TEXT_SPACING;

                this.ScreenManager.SpriteBatch.DrawString(this.ScreenManager.Font, "Player 2 Contribution", startingTextPos, textColor);
                this.ScreenManager.SpriteBatch.DrawString(this.ScreenManager.Font, player2ContributionText, startingNumberPos, textColor);
                startingTextPos.Y += TEXT_SPACING;
                startingNumberPos.Y += TEXT_SPACING;
            }


            // move the back button
            startingTextPos.X = 450;
            startingTextPos.Y += TEXT_SPACING;
            // The Ok entry sits one blank row below the last row at X 450. Solo: Y = 120 + 3×50 +
            // 50 = 320. Team: Y = 120 + 7×50 + 50 = 520. base.Draw runs before this assignment in
            // every frame, so it uses the position set in the previous frame.
            MenuEntries[0].Position = startingTextPos;
            this.ScreenManager.SpriteBatch.End();


        }
    }
}
