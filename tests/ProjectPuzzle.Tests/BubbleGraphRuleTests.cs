/*
 * Checks the scoring and refill rules of one solo board. Barrels are laid into the grid with
 * Board.Place, a shot of one colour is fired with DestroyBubbleByColor, and a short Update lets
 * the marked barrels leave. Every test starts from a freshly reset harness and a new board that is
 * already past its countdown.
 */
using System;
using Xunit;

namespace ProjectPuzzle.Tests
{
    [Collection("Game")]
    public class BubbleGraphRuleTests
    {
        private readonly GameHarness m_Harness;
        private readonly BubbleGraph m_Graph;

        public BubbleGraphRuleTests(GameHarness harness)
        {
            m_Harness = harness;
            m_Harness.Reset();
            // Set before the board is made, so each test starts on Normal whatever an earlier test
            // chose.
            GameVariables.GAME_DIFFICULTY = GameDifficulty.DIFFICULTY_NORMAL;
            m_Graph = Board.StartedSoloBoard(m_Harness);
        }

        private const Bubble.BubbleColor Yellow = Bubble.BubbleColor.BUBBLE_COLOR_YELLOW;

        [Fact]
        public void TwoDiagonalsInOneShotScoreWithTheLongerOnesMultiplier()
        {
            // The struck barrel at the bottom of column 3 heads a diagonal of 4 up-left and of 3
            // up-right: 6 barrels times 10 times 4.
            Board.Place(m_Graph, Yellow, 11, 3);
            Board.Place(m_Graph, Yellow, 10, 2);
            Board.Place(m_Graph, Yellow, 9, 1);
            Board.Place(m_Graph, Yellow, 8, 0);
            Board.Place(m_Graph, Yellow, 10, 4);
            Board.Place(m_Graph, Yellow, 9, 5);

            m_Graph.DestroyBubbleByColor(Yellow);
            // The shot only marks the barrels. They leave the list in the next Update, so a step
            // of one millisecond is enough.
            m_Graph.Update(Board.Step(0.001));

            Assert.Empty(Board.Bubbles(m_Graph));
            Assert.Equal(240UL, m_Graph.m_CurrentLevelStats.m_CurrentLevelScore);
        }

        [Fact]
        public void EveryBarrelMarkedByAShotLeavesInThatFrameAndScoresWithItsMultiplier()
        {
            Board.Place(m_Graph, Yellow, 11, 0);
            Board.Place(m_Graph, Yellow, 11, 1);
            Board.Place(m_Graph, Yellow, 11, 2);

            m_Graph.DestroyBubbleByColor(Yellow);
            m_Graph.Update(Board.Step(0.001));

            Assert.Empty(Board.Bubbles(m_Graph));
            // Three in a row gives 3 barrels times 10 times 3, which is 90.
            Assert.Equal(90UL, m_Graph.m_CurrentLevelStats.m_CurrentLevelScore);
        }

        [Fact]
        public void ColumnsOfSixAndOfEightRefillSevenAndNine()
        {
            int[] lengths = { 6, 8 };
            int[] refills = { 7, 9 };
            for (int i = 0; i < lengths.Length; i++)
            {
                // Each round clears the board and steps past the countdown again, so the second
                // column starts on an empty grid.
                m_Graph.ResetGraph(true);
                m_Graph.Update(Board.Step(4.0));
                for (int row = 11; row > 11 - lengths[i]; row--)
                    Board.Place(m_Graph, Yellow, row, 0);

                m_Graph.DestroyBubbleByColor(Yellow);

                // This is checked straight after the shot, with no Update. Taking 15 as the
                // starting count, six barrels give 15 - 1 + 7 = 21: one barrel used by the shot,
                // seven refilled.
                Assert.Equal(15 - 1 + refills[i], m_Graph.m_BubbleInventory.GetBubbleColorCount(Yellow));
            }
        }
    }
}
