using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ProjectPuzzle.Tests
{
    /// <summary>
    /// Puts a game screen on the harness's ScreenManager the way LoadingScreen does, and lays
    /// barrels into a board's grid as if they had fallen there.
    /// </summary>
    internal static class Board
    {
        public static GameplayScreen StartGame(GameHarness harness, int numPlayers)
        {
            harness.Manager.GameVariables.m_nNumPlayers = numPlayers;
            GameVariables.IS_SOLO_GAME = numPlayers == 1;
            GameplayScreen screen = new GameplayScreen();
            harness.Manager.AddScreen(screen);
            return screen;
        }

        public static BubbleGraph Graph(GameplayScreen screen, int player)
        {
            return ((BubbleGraph[])typeof(GameplayScreen).GetField("m_BubbleGraph", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(screen))[player];
        }

        /// <summary>
        /// A solo board past its 3-2-1 countdown.
        /// </summary>
        public static BubbleGraph StartedSoloBoard(GameHarness harness)
        {
            BubbleGraph graph = Graph(StartGame(harness, 1), 0);
            graph.Update(Step(4.0));
            return graph;
        }

        /// <summary>
        /// Frames of a screen that has the focus, as the ScreenManager runs them, at 60 a second
        /// of game time, until the condition holds or the frames run out.
        /// </summary>
        public static void Run(GameScreen screen, int frames, Func<bool> until)
        {
            for (int i = 0; i < frames && !until(); i++)
                screen.Update(Step(1.0 / 60), false, false);
        }

        /// <summary>
        /// Fixes the chance a board spawns with: its own Random, seeded.
        /// </summary>
        public static void Seed(BubbleGraph graph, int seed)
        {
            typeof(BubbleGraph).GetField("m_Random", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(graph, new Random(seed));
        }

        public static GameTime Step(double seconds)
        {
            return new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(seconds));
        }

        public static Bubble Place(BubbleGraph graph, Bubble.BubbleColor color, int row, int col)
        {
            return Place(graph, graph.m_BubbleTex[(int)color], row, col, Bubble.BubbleType.BUBBLE_NORMAL);
        }

        public static Bubble Place(BubbleGraph graph, Texture2D texture, int row, int col, Bubble.BubbleType type)
        {
            Bubble bubble = new Bubble(texture, col, graph.m_nGraphID, type);
            bubble.m_nRow = row;
            bubble.m_bHasLanded = true;
            bubble.m_Pos.Y = row * GameVariables.BUBBLE_HEIGHT + 30;
            bubble.m_BoundingBox.Y = (int)bubble.m_Pos.Y;
            graph.AttachNode(bubble);
            Bubbles(graph).Add(bubble);
            return bubble;
        }

        public static List<Bubble> Bubbles(BubbleGraph graph)
        {
            return (List<Bubble>)typeof(BubbleGraph).GetField("m_BubbleList", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(graph);
        }

        public static object Field(object owner, string name)
        {
            return owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(owner);
        }
    }
}
