/*
 * Tests one BubbleInventory built on a started solo screen. It covers the lowest-colour rule, the
 * battery frame after a refill, and what firing an empty colour takes from the others. The
 * Inventory helper sets all four counts at once, and private fields are read through Board.Field.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Xunit;

namespace ProjectPuzzle.Tests
{
    [Collection("Game")]
    public class BubbleInventoryTests
    {
        private readonly GameHarness m_Harness;
        private readonly GameplayScreen m_Screen;

        public BubbleInventoryTests(GameHarness harness)
        {
            m_Harness = harness;
            m_Harness.Reset();
            // The started solo game supplies the screen that each inventory is built on.
            m_Screen = Board.StartGame(m_Harness, 1);
        }

        private BubbleInventory Inventory(GameDifficulty difficulty, int yellow, int red, int green, int blue)
        {
            BubbleInventory inventory = new BubbleInventory(Vector2.Zero, 115, difficulty, 0, GameVariables.INVENTORY_FONT, m_Screen);
            int[] counts = { yellow, red, green, blue };
            // Each colour reaches its target by taking away current minus target, relying on a
            // true second argument to take the amount off. Colour indices 0 to 3 are yellow, red,
            // green and blue.
            for (int i = 0; i < counts.Length; i++)
                inventory.ChangeBubbleColorCount((Bubble.BubbleColor)i, true, inventory.GetBubbleColorCount((Bubble.BubbleColor)i) - counts[i]);
            return inventory;
        }

        private object Battery(BubbleInventory inventory, Bubble.BubbleColor color)
        {
            return ((Array)Board.Field(inventory, "m_Battery")).GetValue((int)color);
        }

        [Fact]
        public void LowestColorIsTheSmallestBankTiesToTheHigherIndexAndNoneAboveAThirdOfTheStart()
        {
            Assert.Equal(Bubble.BubbleColor.BUBBLE_COLOR_YELLOW, Inventory(GameDifficulty.DIFFICULTY_EASY, 2, 15, 15, 15).GetLowestColor());
            Assert.Equal(Bubble.BubbleColor.BUBBLE_COLOR_YELLOW, Inventory(GameDifficulty.DIFFICULTY_EASY, 2, 15, 15, 6).GetLowestColor());
            // Yellow and blue tie at 2, and the higher index, blue, wins.
            Assert.Equal(Bubble.BubbleColor.BUBBLE_COLOR_BLUE, Inventory(GameDifficulty.DIFFICULTY_EASY, 2, 15, 15, 2).GetLowestColor());
            // Yellow at 8 is the smallest, but it is above a third of 15, so no colour counts as
            // lowest.
            Assert.Equal(Bubble.BubbleColor.BUBBLE_COLOR_NONE, Inventory(GameDifficulty.DIFFICULTY_EASY, 8, 15, 15, 15).GetLowestColor());
        }

        [Fact]
        public void RefilledBatteryShowsItsFullFrameAgain()
        {
            BubbleInventory inventory = Inventory(GameDifficulty.DIFFICULTY_NORMAL, 15, 5, 15, 15);
            // An Update is needed for the battery to pick its frame from the count.
            inventory.Update(Board.Step(0.016));
            SpriteMap red = (SpriteMap)Board.Field(Battery(inventory, Bubble.BubbleColor.BUBBLE_COLOR_RED), "m_SpriteMap");
            Assert.Equal(2, red.m_nCurrentFrame);

            // A false second argument adds, so red goes from 5 back to 15.
            inventory.ChangeBubbleColorCount(Bubble.BubbleColor.BUBBLE_COLOR_RED, false, 10);
            inventory.Update(Board.Step(0.016));

            Assert.Equal(0, red.m_nCurrentFrame);
        }

        [Fact]
        public void FiringAnEmptyColourTakesOneFromEachOtherBatteryAndMarksEachLoss()
        {
            BubbleInventory inventory = Inventory(GameDifficulty.DIFFICULTY_NORMAL, 0, 15, 15, 15);
            inventory.Update(Board.Step(0.016));

            inventory.ChangeBubbleColorCount(Bubble.BubbleColor.BUBBLE_COLOR_YELLOW, true, 1);

            Assert.Equal(new[] { 0, 14, 14, 14 }, new[] { 0, 1, 2, 3 }.Select(c => inventory.GetBubbleColorCount((Bubble.BubbleColor)c)));
            // m_nNetGain records a loss of one on each other battery as -1. Yellow, already empty,
            // shows 0.
            Assert.Equal(new[] { 0, -1, -1, -1 }, new[] { 0, 1, 2, 3 }.Select(c => (int)Board.Field(Battery(inventory, (Bubble.BubbleColor)c), "m_nNetGain")));
        }
    }
}
