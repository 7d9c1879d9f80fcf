/*
 * Plays whole games on the shared harness. Each game is started from the main menu with key
 * presses, then the GameplayScreen is driven frame by frame with Board.Run or single Updates. The
 * tests cover spawning and stacking, what a frame draws, scoring a shot, level-ups in one- and
 * two-player games, and the two ways a lost game ends. The saved solo table sits in the harness's
 * data folder, so SaveSoloTable decides whether a loss leads to name entry or to the game-over
 * menu.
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
    /// The games themselves, started from the main menu.
    /// </summary>
    [Collection("Game")]
    public class GameJobTests
    {
        private const Bubble.BubbleColor Yellow = Bubble.BubbleColor.BUBBLE_COLOR_YELLOW;
        private const Bubble.BubbleColor Red = Bubble.BubbleColor.BUBBLE_COLOR_RED;

        private readonly GameHarness m_Harness;

        public GameJobTests(GameHarness harness)
        {
            m_Harness = harness;
            m_Harness.Reset();
        }

        /// <summary>
        /// Single Player (entry 0) or Two Player (entry 1) from the main menu, through the
        /// loading screen.
        /// </summary>
        private GameplayScreen Play(int entry)
        {
            MainMenuScreen menu = m_Harness.Top<MainMenuScreen>();
            for (int i = 0; i < entry; i++)
                GameHarness.Press(menu, Keys.Down);
            GameHarness.Press(menu, Keys.Enter);
            // Gives enough frames for the menu to fade and the loading screen to hand over to the
            // game.
            m_Harness.Seconds(1.5);
            return m_Harness.Top<GameplayScreen>();
        }

        [Fact]
        public void SinglePlayerCountsDownDropsAndStacksBarrelsAndAShotClearsItsColourInTheRow()
        {
            GameplayScreen screen = Play(0);
            BubbleGraph graph = Board.Graph(screen, 0);
            // Seeded so the spawned colours come out the same on every run.
            Board.Seed(graph, 13);

            // Nothing spawns before the countdown ends; how far it ran during the loading screen
            // depends on the machine's frame times.
            Board.Run(screen, 300, () => !(bool)Board.Field(graph, "m_bGameJustStarted"));
            // The condition may stop Run early; this check fails if 300 frames were not enough.
            Assert.False((bool)Board.Field(graph, "m_bGameJustStarted"));
            Assert.Empty(Board.Bubbles(graph));

            // One barrel a spawn, columns left to right; the seventh lands on the first.
            Board.Run(screen, 2000, () => Board.Bubbles(graph).Count(b => b.m_bHasLanded) == 7);
            Bubble[] landed = Board.Bubbles(graph).Where(b => b.m_bHasLanded).ToArray();
            Assert.Equal(new[] { 11, 11, 11, 11, 11, 11, 10 }, landed.Select(b => b.m_nRow));
            Assert.Equal(new[] { 0, 1, 2, 3, 4, 5, 0 }, landed.Select(b => b.m_nCol));
            // With seven barrels down, the board is still expected to be in the calm state.
            Assert.Equal(GameplayScreen.EmotionalGameState.EMOTIONAL_CALM, screen.m_CurrentEmotionalState);

            // Each layer covers the one behind it: the calm backdrop shows its own colour, not
            // the clear colour added to it.
            GraphicsDevice device = m_Harness.Manager.GraphicsDevice;
            Color[] shown = new Color[1];
            Color[] backdrop = new Color[1];
            using (RenderTarget2D target = new RenderTarget2D(device, 1024, 768))
            {
                // The screen is drawn into an off-screen target of the game's size so one pixel
                // can be read back. The target is unset before GetData reads it.
                device.SetRenderTarget(target);
                screen.Draw(Board.Step(1.0 / 60));
                device.SetRenderTarget(null);
                target.GetData(0, new Rectangle(1000, 300, 1, 1), shown, 0, 1);
            }
            ((Texture2D[])Board.Field(screen, "backgroundTexture"))[0].GetData(0, new Rectangle(1000, 300, 1, 1), backdrop, 0, 1);
            // Equal pixels mean nothing was added to the backdrop at that point.
            Assert.Equal(backdrop[0], shown[0]);

            Bubble.BubbleColor color = landed[0].m_BubbleColor;
            // struck counts the bottom-row barrels sharing the first landed barrel's colour. Every
            // other landed barrel should survive the shot.
            int struck = landed.Count(b => b.m_nRow == 11 && b.m_BubbleColor == color);
            int others = landed.Length - struck;
            graph.DestroyBubbleByColor(color);
            // One frame lets the marked barrels leave, as in BubbleGraphRuleTests.
            screen.Update(Board.Step(1.0 / 60), false, false);

            Assert.DoesNotContain(Board.Bubbles(graph), b => b.m_nRow == 11 && b.m_BubbleColor == color && b.m_bHasLanded);
            // Only rows from 0 up are counted, so any barrel with a negative row stays out of the
            // comparison.
            Assert.Equal(others, Board.Bubbles(graph).Count(b => b.m_nRow >= 0));
            Assert.Equal((ulong)(10 * struck), graph.m_CurrentLevelStats.m_CurrentLevelScore);
            // Only the shot's one barrel is taken from the starting 15; no refill is expected
            // here.
            Assert.Equal(15 - 1, graph.m_BubbleInventory.GetBubbleColorCount(color));
        }

        [Fact]
        public void LevelingOpensTheLevelUpPopupAtTwoThousandAndArcadeLevelsEveryThirtySeconds()
        {
            GameplayScreen screen = Play(0);
            BubbleGraph graph = Board.Graph(screen, 0);
            // The condition is always false, so all 220 frames run, taking the board past its
            // countdown.
            Board.Run(screen, 220, () => false);

            // The score is written directly rather than earned. The screen is expected to open the
            // popup within 400 frames.
            graph.m_CurrentLevelStats.m_CurrentLevelScore = 2000;
            Board.Run(screen, 400, () => m_Harness.Screens.Last() is LevelUpScreen);
            LevelUpScreen popup = m_Harness.Top<LevelUpScreen>();
            Assert.Equal("Level 1 Complete!", popup.MenuTitle);
            Assert.Equal(2UL, graph.m_Level);
            // The spawn time after the level-up is compared to four decimal places.
            Assert.Equal(0.9f * 0.92f, GameVariables.BUBBLE_SPAWN_TIME[(int)GameDifficulty.DIFFICULTY_NORMAL], 4);
            GameHarness.Press(popup, Keys.Enter);
            // Enter closes the popup, and the game screen is on top again.
            Assert.Same(screen, m_Harness.Screens.Last());

            GameVariables.GAME_MODE = GameMode.GAMEMODE_ARCADE;
            Board.Run(screen, 220, () => false);
            graph.m_CurrentLevelStats.m_CurrentLevelScore = 4000;
            // A single 30-second frame is expected to raise the arcade level without opening a
            // popup.
            screen.Update(Board.Step(30.0), false, false);
            Assert.Equal(3UL, graph.m_Level);
            Assert.False(graph.m_bUseLevelTimer);
            Assert.Same(screen, m_Harness.Screens.Last());
        }

        [Fact]
        public void TwoPlayersGetTwoBoardsAndATeamLevelUpWithEachPlayersShare()
        {
            GameplayScreen screen = Play(1);
            Assert.False(GameVariables.IS_SOLO_GAME);
            BubbleGraph one = Board.Graph(screen, 0);
            BubbleGraph two = Board.Graph(screen, 1);
            Assert.Equal(1, two.m_nGraphID);
            Board.Run(screen, 220, () => false);

            // The team's 2000 is split 500 to 1500, so the popup should show 25 and 75 per cent:
            // 500 / 2000 and 1500 / 2000.
            one.m_CurrentLevelStats.m_CurrentLevelScore = 500;
            two.m_CurrentLevelStats.m_CurrentLevelScore = 1500;
            Board.Run(screen, 400, () => m_Harness.Screens.Last() is LevelUpScreen);

            LevelUpScreen popup = m_Harness.Top<LevelUpScreen>();
            Assert.True((bool)Board.Field(popup, "m_bTeamGame"));
            Assert.Equal(25, (int)Board.Field(popup, "m_nPlayer1Contribution"));
            Assert.Equal(75, (int)Board.Field(popup, "m_nPlayer2Contribution"));
            // Both boards are expected to level together on the team score.
            Assert.Equal(2UL, one.m_Level);
            Assert.Equal(2UL, two.m_Level);
        }

        /// <summary>
        /// A saved solo table of 1000, 900 ... 200 and the given lowest score; the game loads it
        /// when a game starts.
        /// </summary>
        private static void SaveSoloTable(ulong lowest)
        {
            // Ten entries in falling order, so only the lowest score decides whether 90 makes the
            // table.
            TopTenList table = new TopTenList();
            table.Name0 = "P0"; table.Score0 = 1000;
            table.Name1 = "P1"; table.Score1 = 900;
            table.Name2 = "P2"; table.Score2 = 800;
            table.Name3 = "P3"; table.Score3 = 700;
            table.Name4 = "P4"; table.Score4 = 600;
            table.Name5 = "P5"; table.Score5 = 500;
            table.Name6 = "P6"; table.Score6 = 400;
            table.Name7 = "P7"; table.Score7 = 300;
            table.Name8 = "P8"; table.Score8 = 200;
            table.Name9 = "P9"; table.Score9 = lowest;
            new SaveGameStorage().Save(table, new StorageDevice(), true);
        }

        /// <summary>
        /// Scores 90 with a row of three yellows, then overflows column 0.
        /// </summary>
        private void ScoreNinetyAndOverflow(GameplayScreen screen, BubbleGraph graph)
        {
            Board.Run(screen, 220, () => false);
            // Three yellows in row 11 score 3 times 10 times 3, which is 90.
            Board.Place(graph, Yellow, 11, 1);
            Board.Place(graph, Yellow, 11, 2);
            Board.Place(graph, Yellow, 11, 3);
            graph.DestroyBubbleByColor(Yellow);
            screen.Update(Board.Step(1.0 / 60), false, false);
            // Red barrels fill column 0 through every row. The board is expected to report a loss
            // within 600 frames.
            for (int row = 0; row < GameVariables.NUM_GAME_ROWS; row++)
                Board.Place(graph, Red, row, 0);
            Board.Run(screen, 600, () => graph.m_bPlayerLost);
        }

        [Fact]
        public void LostGameThatMakesTheTableTakesANameSavesTheSortedTableAndStartsANewRound()
        {
            // 90 beats the lowest saved score of 50, so the loss should lead to name entry.
            SaveSoloTable(50);
            GameplayScreen screen = Play(0);
            BubbleGraph graph = Board.Graph(screen, 0);

            ScoreNinetyAndOverflow(screen, graph);

            NameEntryScreen entry = m_Harness.Top<NameEntryScreen>();
            // Up then Enter is expected to save the name BAA.
            GameHarness.Press(entry, Keys.Up);
            GameHarness.Press(entry, Keys.Enter);
            m_Harness.Frames(2);

            // Read back from disk: 90 replaces 50 at the bottom, and P8 with 200 keeps its place
            // above it.
            TopTenList saved = new SaveGameStorage().Load(new StorageDevice(), true);
            Assert.Equal("P8", saved.Name8);
            Assert.Equal("BAA", saved.Name9);
            Assert.Equal(90UL, saved.Score9);
            Assert.False(graph.m_bPlayerLost);
            Assert.Empty(Board.Bubbles(graph));
            // Screens still fading out are skipped; the game screen must be the top one that is
            // not exiting.
            Assert.Same(screen, m_Harness.Screens.Last(s => !s.IsExiting));
        }

        [Fact]
        public void LostGameBelowTheTableOffersReplayAndAConfirmedExitToTheMenu()
        {
            // 90 is below the lowest score of 100, so the game-over menu shows instead of name
            // entry.
            SaveSoloTable(100);
            GameplayScreen screen = Play(0);
            BubbleGraph graph = Board.Graph(screen, 0);

            ScoreNinetyAndOverflow(screen, graph);
            GameOverScreen over = m_Harness.Top<GameOverScreen>();
            // Enter on the first entry replays, and 0.6 seconds of frames lets the menu fade out.
            GameHarness.Press(over, Keys.Enter);
            m_Harness.Seconds(0.6);
            Assert.False(graph.m_bPlayerLost);
            Assert.Same(screen, m_Harness.Screens.Last());

            ScoreNinetyAndOverflow(screen, graph);
            over = m_Harness.Top<GameOverScreen>();
            // Down and Enter pick the second entry, whose message box must be confirmed before the
            // game goes back to the menu.
            GameHarness.Press(over, Keys.Down);
            GameHarness.Press(over, Keys.Enter);
            GameHarness.Press(m_Harness.Top<MessageBoxScreen>(), Keys.Enter);
            m_Harness.Seconds(1.5);

            Assert.Equal(new[] { typeof(BackgroundScreen), typeof(MainMenuScreen) }, m_Harness.Screens.Select(s => s.GetType()));
            Assert.True(GameVariables.menuMusic.IsPlaying);
        }
    }
}
