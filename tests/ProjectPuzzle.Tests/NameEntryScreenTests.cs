/*
 * Checks that confirming a team high-score entry merges both players' scores into one table row,
 * using the shared game harness and the static GameVariables tables.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace ProjectPuzzle.Tests
{
    [Collection("Game")]
    public class NameEntryScreenTests
    {
        private readonly GameHarness m_Harness;

        public NameEntryScreenTests(GameHarness harness)
        {
            m_Harness = harness;
            // xUnit builds a new instance per test, so this clears harness and static game state
            // before every test.
            m_Harness.Reset();
        }

        [Fact]
        public void TeamEntryFoldsPlayerTwosScoreAndLeavesNoPhantomRow()
        {
            GameVariables.IS_SOLO_GAME = false;
            for (int i = 0; i < 10; i++)
            {
                GameVariables.HIGH_SCORE_ENTRY_TEAM[i].Name = "T" + i;
                GameVariables.HIGH_SCORE_ENTRY_TEAM[i].Score = (ulong)(1000 - 100 * i);
            }
            // Slots 10 and 11 hold the two players' pending entries, 550 + 300 = 850 together.
            GameVariables.HIGH_SCORE_ENTRY_TEAM[10].Name = "ACR";
            GameVariables.HIGH_SCORE_ENTRY_TEAM[10].Score = 550;
            GameVariables.HIGH_SCORE_ENTRY_TEAM[11].Name = "ACR";
            GameVariables.HIGH_SCORE_ENTRY_TEAM[11].Score = 300;
            NameEntryScreen screen = new NameEntryScreen("New High Score!\n  Enter Name", Vector2.Zero, m_Harness.Manager.Font, 0);
            m_Harness.Manager.AddScreen(screen);

            GameHarness.Press(screen, Keys.Enter);
            m_Harness.Frames(2);

            TopTenList table = GameVariables.HIGH_SCORE_LIST_TEAM;
            // 850 falls between T1 (900) and T2 (800), so one merged row lands third, reading AAA
            // rather than the stored ACR, and T9 (100) drops out.
            Assert.Equal(new[] { "T0", "T1", "AAA", "T2", "T3", "T4", "T5", "T6", "T7", "T8" },
                new[] { table.Name0, table.Name1, table.Name2, table.Name3, table.Name4, table.Name5, table.Name6, table.Name7, table.Name8, table.Name9 });
            Assert.Equal(850UL, table.Score2);
            // The last row is T8, scored 1000 - 100 * 8 = 200.
            Assert.Equal(200UL, table.Score9);
        }
    }
}
