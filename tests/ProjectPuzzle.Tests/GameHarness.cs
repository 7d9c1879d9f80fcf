using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace ProjectPuzzle.Tests
{
    /// <summary>
    /// Runs the program's own PuzzleGame (under Xvfb, with OpenAL Soft's null driver) frame by
    /// frame, with its scores kept in a folder of its own.
    /// </summary>
    public sealed class GameHarness : IDisposable
    {
        private readonly string m_OldDataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");

        public readonly string DataHome = Path.Combine(Path.GetTempPath(), "puzzle-test-" + Guid.NewGuid().ToString("N"));
        internal PuzzleGame Game;
        public ScreenManager Manager;

        public GameHarness()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", DataHome);
        }

        /// <summary>
        /// Starts the game: Initialize and LoadContent, then a few frames with its window focused.
        /// </summary>
        public void Start()
        {
            Game = new PuzzleGame();
            Game.RunOneFrame();
            // No window manager runs under Xvfb, so the window is given focus as a player's click would.
            object platform = typeof(Game).GetField("Platform", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Game);
            platform.GetType().GetProperty("IsActive").SetValue(platform, true);
            Manager = Game.Components.OfType<ScreenManager>().Single();
            Frames(3);
        }

        public void Frames(int count)
        {
            for (int i = 0; i < count; i++)
                Game.Tick();
        }

        /// <summary>
        /// Lets the fades finish: at least the given number of seconds of frames.
        /// </summary>
        public void Seconds(double seconds)
        {
            Frames((int)(seconds * 60) + 1);
        }

        public GameScreen[] Screens
        {
            get { return Manager.GetScreens(); }
        }

        public T Top<T>() where T : GameScreen
        {
            return Screens.OfType<T>().Last();
        }

        /// <summary>
        /// One frame of input for a screen: the keys are down now and were up the frame before.
        /// </summary>
        public static void Press(GameScreen screen, params Keys[] keys)
        {
            InputState input = new InputState();
            input.CurrentKeyboardStates[0] = new KeyboardState(keys);
            screen.HandleInput(input);
        }

        public void Dispose()
        {
            if (Game != null)
                Game.Dispose();
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", m_OldDataHome);
            if (Directory.Exists(DataHome))
                Directory.Delete(DataHome, true);
        }
    }
}
