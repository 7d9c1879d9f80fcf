/*
 * Exercises special bubbles on a started solo board: combo-required barrels, bombs defused by a
 * colour sequence, and dark matter that infects neighbours. Each test places bubbles with the
 * Board helpers, simulates hits with DestroyBubbleByColor, and advances time with Update so that
 * marked bubbles are actually removed.
 */
using System.Linq;
using System.Reflection;
using Xunit;

namespace ProjectPuzzle.Tests
{
    [Collection("Game")]
    public class SpecialBarrelTests
    {
        private const Bubble.BubbleColor Yellow = Bubble.BubbleColor.BUBBLE_COLOR_YELLOW;
        private const Bubble.BubbleColor Red = Bubble.BubbleColor.BUBBLE_COLOR_RED;
        private const Bubble.BubbleColor Green = Bubble.BubbleColor.BUBBLE_COLOR_GREEN;
        private const Bubble.BubbleColor Blue = Bubble.BubbleColor.BUBBLE_COLOR_BLUE;

        private readonly BubbleGraph m_Graph;

        public SpecialBarrelTests(GameHarness harness)
        {
            harness.Reset();
            m_Graph = Board.StartedSoloBoard(harness);
        }

        /// <summary>
        /// Writes the private row selector through reflection; the bomb tests point it at row 10,
        /// where the bomb sits.
        /// </summary>
        private void SelectRow(int row)
        {
            typeof(BubbleGraph).GetField("m_nRowSelectorRow", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(m_Graph, row);
        }

        [Fact]
        public void ComboRequiredBarrelStaysWhenStruckAloneAndLeavesInALineAWildcardCompletes()
        {
            Bubble combo = Board.Place(m_Graph, GameVariables.BUBBLE_TYPE_TEXTURE[(int)Yellow], 11, 0, Bubble.BubbleType.BUBBLE_COMBO_REQUIRED);
            m_Graph.DestroyBubbleByColor(Yellow);
            m_Graph.Update(Board.Step(0.001));
            // A single yellow hit with nothing beside it leaves the barrel in place.
            Assert.Contains(combo, Board.Bubbles(m_Graph));

            Board.Place(m_Graph, GameVariables.WILDCARD_TEXTURE, 11, 1, Bubble.BubbleType.BUBBLE_WILDCARD);
            Board.Place(m_Graph, Yellow, 11, 2);
            m_Graph.DestroyBubbleByColor(Yellow);
            m_Graph.Update(Board.Step(0.001));

            // With a wildcard between it and a second yellow, one hit clears all three bubbles,
            // for an expected level score of 90.
            Assert.Empty(Board.Bubbles(m_Graph));
            Assert.Equal(90UL, m_Graph.m_CurrentLevelStats.m_CurrentLevelScore);
        }

        [Fact]
        public void BombDefusedByItsSequenceClearsTheRowBelowAndGivesThreeOfEachColour()
        {
            Board.Place(m_Graph, Red, 11, 0);
            Board.Place(m_Graph, Green, 11, 1);
            Board.Place(m_Graph, Yellow, 11, 2);
            Bubble bomb = Board.Place(m_Graph, GameVariables.BOMB_TEXTURE, 10, 0, Bubble.BubbleType.BUBBLE_BOMB);
            Bubble.BubbleColor[] sequence = bomb.m_BombInfo.m_BomboComboList.ToArray();
            SelectRow(10);

            foreach (Bubble.BubbleColor color in sequence)
                m_Graph.DestroyBubbleByColor(color);
            // Firing the bomb's own colour list in order marks it for deletion, but removal waits
            // for the next Update.
            Assert.True(bomb.m_bMarkedForDeletion);
            m_Graph.Update(Board.Step(0.001));

            Assert.Empty(Board.Bubbles(m_Graph));
            // Four bubbles are removed, the three in row 11 and the bomb, giving the expected 4 *
            // 10 + 2000 = 2040.
            Assert.Equal(4UL * 10 + 2000, m_Graph.m_CurrentLevelStats.m_CurrentLevelScore);
            for (int c = 0; c < 4; c++)
                Assert.Equal(15 + 3 - sequence.Count(s => s == (Bubble.BubbleColor)c), m_Graph.m_BubbleInventory.GetBubbleColorCount((Bubble.BubbleColor)c));
        }

        [Fact]
        public void BombWhoseCountdownRunsOutLeavesWithoutExploding()
        {
            Board.Place(m_Graph, Red, 11, 0);
            Bubble bomb = Board.Place(m_Graph, GameVariables.BOMB_TEXTURE, 10, 0, Bubble.BubbleType.BUBBLE_BOMB);
            SelectRow(10);
            // Only the first colour of the sequence is hit, leaving it unfinished.
            m_Graph.DestroyBubbleByColor(bomb.m_BombInfo.m_BomboComboList[0]);

            m_Graph.Update(Board.Step(0.5));
            Assert.Contains(bomb, Board.Bubbles(m_Graph));
            // The 5 s step runs the countdown out; the short step after it lets the removal take
            // effect.
            m_Graph.Update(Board.Step(5.0));
            m_Graph.Update(Board.Step(0.001));

            Assert.DoesNotContain(bomb, Board.Bubbles(m_Graph));
            // The red bubble below survives and the score stays at 10, far from the 2040 of a
            // defused bomb.
            Assert.Contains(Board.Bubbles(m_Graph), b => b.m_nRow == 11 && b.m_BubbleColor == Red);
            Assert.Equal(10UL, m_Graph.m_CurrentLevelStats.m_CurrentLevelScore);
        }

        [Fact]
        public void DarkMatterInfectsNeighboursAfterLandingAndNeedsThreeHitsWhichCureThem()
        {
            Bubble[] neighbours = { Board.Place(m_Graph, Red, 11, 0), Board.Place(m_Graph, Green, 11, 2), Board.Place(m_Graph, Yellow, 10, 1) };
            Bubble cancer = Board.Place(m_Graph, GameVariables.CANCER_TEXTURE, 11, 1, Bubble.BubbleType.BUBBLE_CANCER);

            // Nothing is infected 0.5 s after landing, but by 2.5 s exactly two of the three
            // neighbours are.
            m_Graph.Update(Board.Step(0.5));
            Assert.DoesNotContain(neighbours, b => b.m_bIsInfected);
            m_Graph.Update(Board.Step(2.0));
            Assert.Equal(2, neighbours.Count(b => b.m_bIsInfected));

            // Dark matter is hit as blue: two hits leave it with its animation at frame 2, and the
            // third removes it and clears every neighbour's infection.
            m_Graph.DestroyBubbleByColor(Blue);
            m_Graph.DestroyBubbleByColor(Blue);
            m_Graph.Update(Board.Step(0.001));
            Assert.Contains(cancer, Board.Bubbles(m_Graph));
            Assert.Equal(2, cancer.m_AnimationSet.m_nCurrentFrame);
            m_Graph.DestroyBubbleByColor(Blue);
            m_Graph.Update(Board.Step(0.001));

            Assert.DoesNotContain(cancer, Board.Bubbles(m_Graph));
            Assert.DoesNotContain(neighbours, b => b.m_bIsInfected);
        }
    }
}
