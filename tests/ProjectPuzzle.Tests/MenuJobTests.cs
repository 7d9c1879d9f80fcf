/*
 * Drives each main-menu entry on the shared harness by sending one frame of key input at a time to
 * the screen on top. Frames are then run so fades finish before the test checks the screen stack,
 * the selected entry, the last cue played or the settings in GameVariables. The entries used are 0
 * Single Player, 2 How to Play, 3 Options, 4 High Scores, 5 Credits and 6 Exit. Each test begins
 * from Reset, with only the background and a new main menu on the stack.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Xunit;

namespace ProjectPuzzle.Tests
{
    /// <summary>
    /// The menu jobs, played from the main menu with the keys a player presses.
    /// </summary>
    [Collection("Game")]
    public class MenuJobTests
    {
        private readonly GameHarness m_Harness;
        private readonly MainMenuScreen m_Menu;

        public MenuJobTests(GameHarness harness)
        {
            m_Harness = harness;
            m_Harness.Reset();
            // Taken after Reset, which adds a new main menu that Choose then sends its keys to.
            m_Menu = m_Harness.Top<MainMenuScreen>();
        }

        /// <summary>
        /// Moves down the main menu to an entry and selects it.
        /// </summary>
        private void Choose(int entry)
        {
            // Each Down moves one entry, starting from entry 0, which is where the selection sits
            // after Reset.
            for (int i = 0; i < entry; i++)
                GameHarness.Press(m_Menu, Keys.Down);
            GameHarness.Press(m_Menu, Keys.Enter);
        }

        private Type[] ScreenTypes()
        {
            return m_Harness.Screens.Select(screen => screen.GetType()).ToArray();
        }

        [Fact]
        public void MenuWrapsBothWaysWithSoundsSelectsAndCancels()
        {
            GameHarness.Press(m_Menu, Keys.Up);
            // Up from the first entry wraps to the last, index 6.
            Assert.Equal(6, GameHarness.Selected(m_Menu));
            Assert.Equal("snd_MenuMove", GameHarness.LastCue());
            GameHarness.Press(m_Menu, Keys.Down);
            // Down from the last entry wraps back to 0.
            Assert.Equal(0, GameHarness.Selected(m_Menu));

            Choose(3);
            Assert.IsType<OptionsMenuScreen>(m_Harness.Screens.Last());
            Assert.Equal("snd_MenuAccept", GameHarness.LastCue());

            GameHarness.Press(m_Harness.Top<OptionsMenuScreen>(), Keys.Escape);
            Assert.Equal("snd_MenuBack", GameHarness.LastCue());
            // Frames for 0.6 seconds let the options screen finish fading out before the stack is
            // read.
            m_Harness.Seconds(0.6);
            Assert.Equal(new[] { typeof(BackgroundScreen), typeof(MainMenuScreen) }, ScreenTypes());
        }

        [Fact]
        public void PauseResumesAndQuitsToTheMenuSwappingTheMusic()
        {
            Choose(0);
            // Frames for the loading screen to hand over to the game, whose music is then expected
            // to be playing.
            m_Harness.Seconds(1.5);
            GameplayScreen game = m_Harness.Top<GameplayScreen>();
            Assert.True(GameVariables.gameMusic.IsPlaying);

            GameHarness.Press(game, Keys.Escape);
            // Enter on the first pause entry resumes the game.
            GameHarness.Press(m_Harness.Top<PauseMenuScreen>(), Keys.Enter);
            m_Harness.Seconds(0.6);
            Assert.IsType<GameplayScreen>(m_Harness.Screens.Last());

            GameHarness.Press(game, Keys.Escape);
            PauseMenuScreen pause = m_Harness.Top<PauseMenuScreen>();
            GameHarness.Press(pause, Keys.Down);
            GameHarness.Press(pause, Keys.Enter);
            // Quit asks first; Enter on the message box confirms it.
            GameHarness.Press(m_Harness.Top<MessageBoxScreen>(), Keys.Enter);
            m_Harness.Seconds(1.5);

            Assert.Equal(new[] { typeof(BackgroundScreen), typeof(MainMenuScreen) }, ScreenTypes());
            Assert.True(GameVariables.menuMusic.IsPlaying);
            // The game music is expected to stop once the menu music starts again.
            Assert.False(GameVariables.gameMusic.IsPlaying);
        }

        [Fact]
        public void HighScoresShowTheSavedSoloAndTeamTablesAndGoBack()
        {
            // Both tables are written to disk before the screen opens, so what it shows must come
            // from the saved files.
            TopTenList solo = new TopTenList();
            solo.Name0 = "SOL";
            solo.Score0 = 3000;
            new SaveGameStorage().Save(solo, new StorageDevice(), true);
            TopTenList team = new TopTenList();
            team.Name0 = "TMS";
            team.Score0 = 5000;
            new SaveGameStorage().Save(team, new StorageDevice(), false);

            Choose(4);
            // Two frames let the saved tables reach the entries that the screen shows.
            m_Harness.Frames(2);
            Assert.Equal("SOL", GameVariables.HIGH_SCORE_ENTRY[0].Name);
            Assert.Equal("TMS", GameVariables.HIGH_SCORE_ENTRY_TEAM[0].Name);

            HighScoresScreen soloScreen = m_Harness.Top<HighScoresScreen>();
            // Enter on the solo table opens a separate team screen. Enter there closes it, leaving
            // the solo screen on top again.
            GameHarness.Press(soloScreen, Keys.Enter);
            HighScoresScreen teamScreen = m_Harness.Top<HighScoresScreen>();
            Assert.NotSame(soloScreen, teamScreen);
            Assert.False((bool)Board.Field(teamScreen, "m_bSoloScores"));
            GameHarness.Press(teamScreen, Keys.Enter);
            Assert.Same(soloScreen, m_Harness.Screens.Last());

            // Down then Enter leaves the high scores for the main menu.
            GameHarness.Press(soloScreen, Keys.Down);
            GameHarness.Press(soloScreen, Keys.Enter);
            m_Harness.Seconds(0.6);
            Assert.Equal(new[] { typeof(BackgroundScreen), typeof(MainMenuScreen) }, ScreenTypes());
        }

        [Fact]
        public void HowToPlayTurnsSixPagesBackAndForthAndEndsAtTheMenu()
        {
            string[] titles = { "The Machine", "Combinations", "Inventory", "Combos and Wildcards", "Explosives and\nDark Matter", "Time to\nGet Started" };
            Choose(2);
            for (int page = 0; page < titles.Length; page++)
            {
                HowToPlayScreen_Sequence screen = m_Harness.Top<HowToPlayScreen_Sequence>();
                Assert.Equal(titles[page], screen.MenuTitle);
                // On the fifth page, Down and Enter turn back a page. Enter on the fourth page
                // then returns to the fifth.
                if (page == 4)
                {
                    GameHarness.Press(screen, Keys.Down);
                    GameHarness.Press(screen, Keys.Enter);
                    m_Harness.Seconds(0.6);
                    Assert.Equal(titles[3], m_Harness.Top<HowToPlayScreen_Sequence>().MenuTitle);
                    GameHarness.Press(m_Harness.Top<HowToPlayScreen_Sequence>(), Keys.Enter);
                    screen = m_Harness.Top<HowToPlayScreen_Sequence>();
                }
                // Enter turns to the next page; on the last page it ends the sequence.
                GameHarness.Press(screen, Keys.Enter);
            }
            m_Harness.Seconds(0.6);

            Assert.Equal(new[] { typeof(BackgroundScreen), typeof(MainMenuScreen) }, ScreenTypes());

            // A word wider than the bounds is cut where it overflows, and the text after it stays.
            SpriteFont font = m_Harness.Manager.InstructionsFont;
            string wrapped = new Wrapper().BuildWrapper("Radioactive barrels fall", font, new Rectangle(0, 0, 60, 100));
            string[] lines = wrapped.Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
            // With spaces dropped, the lines join back into the input, so no letter is lost where
            // the long word is cut.
            Assert.Equal("Radioactivebarrelsfall", string.Concat(lines).Replace(" ", ""));
            // Every line, the cut pieces included, must measure less than the 60-pixel width.
            Assert.All(lines, line => Assert.True(font.MeasureString(line).X < 60));
        }

        [Fact]
        public void OptionsSetDifficultyModeMusicAndSound()
        {
            Choose(3);
            OptionsMenuScreen options = m_Harness.Top<OptionsMenuScreen>();

            // Enter on the difficulty entry moves it to Hard; each Left then steps it back one,
            // reaching Easy after two.
            GameHarness.Press(options, Keys.Enter);
            Assert.Equal(GameDifficulty.DIFFICULTY_HARD, GameVariables.GAME_DIFFICULTY);
            GameHarness.Press(options, Keys.Left);
            GameHarness.Press(options, Keys.Left);
            Assert.Equal(GameDifficulty.DIFFICULTY_EASY, GameVariables.GAME_DIFFICULTY);

            GameHarness.Press(options, Keys.Down);
            // Right on the mode entry steps through Arcade, then Survival.
            GameHarness.Press(options, Keys.Right);
            Assert.Equal(GameMode.GAMEMODE_ARCADE, GameVariables.GAME_MODE);
            GameHarness.Press(options, Keys.Right);
            Assert.Equal(GameMode.GAMEMODE_SURVIVAL, GameVariables.GAME_MODE);

            GameHarness.Press(options, Keys.Down);
            GameHarness.Press(options, Keys.Left);
            GameHarness.Press(options, Keys.Left);
            Assert.False(GameVariables.MUSIC_ON);
            // Turning music off pauses the menu cue rather than stopping it, and turning it on
            // resumes the same cue.
            Assert.True(GameVariables.menuMusic.IsPaused);
            GameHarness.Press(options, Keys.Right);
            Assert.True(GameVariables.MUSIC_ON);
            Assert.True(GameVariables.menuMusic.IsPlaying);
            Assert.False(GameVariables.menuMusic.IsPaused);

            GameHarness.Press(options, Keys.Down);
            GameHarness.Press(options, Keys.Left);
            GameHarness.Press(options, Keys.Left);
            // Sound is switched the same way as music, but there is no cue to check.
            Assert.False(GameVariables.SOUND_ON);
            GameHarness.Press(options, Keys.Right);
            Assert.True(GameVariables.SOUND_ON);
        }

        [Fact]
        public void CreditsOpenAndBackReturnsToTheMenu()
        {
            Choose(5);
            CreditsMenuScreen credits = m_Harness.Top<CreditsMenuScreen>();
            m_Harness.Frames(2);

            // Enter on the credits screen goes back, and 0.6 seconds of frames let it fade out.
            GameHarness.Press(credits, Keys.Enter);
            m_Harness.Seconds(0.6);

            Assert.Equal(new[] { typeof(BackgroundScreen), typeof(MainMenuScreen) }, ScreenTypes());
        }

        [Fact]
        public void ExitAsksFirstAndEscapeOnTheMenuAsksToo()
        {
            bool exiting = false;
            // Cancelling keeps the shared game running for later tests, while the flag records
            // that an exit was asked for.
            EventHandler<ExitingEventArgs> onExiting = (sender, args) => { exiting = true; args.Cancel = true; };
            m_Harness.Game.Exiting += onExiting;
            try
            {
                GameHarness.Press(m_Menu, Keys.Escape);
                // Escape on the message box declines, so the game does not exit and the main menu
                // is on top again.
                GameHarness.Press(m_Harness.Top<MessageBoxScreen>(), Keys.Escape);
                m_Harness.Seconds(0.4);
                Assert.False(exiting);
                Assert.IsType<MainMenuScreen>(m_Harness.Screens.Last());

                Choose(6);
                GameHarness.Press(m_Harness.Top<MessageBoxScreen>(), Keys.Enter);
                // One frame after confirming, the Exiting event is expected to have been raised.
                m_Harness.Frames(1);
                Assert.True(exiting);
            }
            finally
            {
                // Removed even when an assertion fails, since every test in the collection shares
                // this game.
                m_Harness.Game.Exiting -= onExiting;
            }
        }
    }
}
