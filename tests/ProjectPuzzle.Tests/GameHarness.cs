using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Xunit;

namespace ProjectPuzzle.Tests
{
    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameHarness>
    {
    }

    /// <summary>
    /// Runs the program's own PuzzleGame (under Xvfb, with OpenAL Soft's null driver) frame by
    /// frame, with its scores kept in a folder of its own. OpenAL opens once a process, so every
    /// test shares the one game; what the start showed is kept for the start test.
    /// </summary>
    public sealed class GameHarness : IDisposable
    {
        public const string SavedName = "SAV";
        public const ulong SavedScore = 1234;

        private readonly string m_OldDataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");

        public readonly string DataHome = Path.Combine(Path.GetTempPath(), "puzzle-test-" + Guid.NewGuid().ToString("N"));
        internal PuzzleGame Game;
        public ScreenManager Manager;

        public readonly Type[] ScreensAtStart;
        public readonly bool MenuMusicPlayingAtStart;
        public readonly bool GameMusicPlayingAtStart;
        public readonly TopTenEntry SoloEntryAtStart;

        /// <summary>
        /// Starts the game with a solo table already saved: Initialize and LoadContent, then a
        /// few frames with its window focused.
        /// </summary>
        public GameHarness()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", DataHome);
            TopTenList saved = new TopTenList();
            saved.Name0 = SavedName;
            saved.Score0 = SavedScore;
            new SaveGameStorage().Save(saved, new StorageDevice(), true);

            Game = new PuzzleGame();
            Game.RunOneFrame();
            // No window manager runs under Xvfb, so the window is given focus as a player's click would.
            object platform = typeof(Game).GetField("Platform", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Game);
            platform.GetType().GetProperty("IsActive").SetValue(platform, true);
            Manager = Game.Components.OfType<ScreenManager>().Single();
            Frames(3);

            ScreensAtStart = Screens.Select(screen => screen.GetType()).ToArray();
            MenuMusicPlayingAtStart = GameVariables.menuMusic.IsPlaying;
            GameMusicPlayingAtStart = GameVariables.gameMusic.IsPlaying;
            SoloEntryAtStart = GameVariables.HIGH_SCORE_ENTRY[0];
        }

        /// <summary>
        /// Back to the menu over the background, with the settings a new GameVariables gives and
        /// the menu music playing.
        /// </summary>
        public void Reset()
        {
            foreach (GameScreen screen in Screens)
                Manager.RemoveScreen(screen);
            Manager.AddScreen(new BackgroundScreen());
            Manager.AddScreen(new MainMenuScreen());
            new GameVariables();
            Manager.GameVariables.m_nNumPlayers = 1;
            Manager.GameVariables.RESTART_GAME = false;
            GameVariables.IS_SOLO_GAME = true;
            GameVariables.MUSIC_ON = true;
            GameVariables.SOUND_ON = true;
            GameVariables.JUST_PAUSED = 0;
            GameVariables.gameMusic.Stop(AudioStopOptions.Immediate);
            GameVariables.menuMusic.Stop(AudioStopOptions.Immediate);
            GameVariables.menuMusic = GameVariables.soundBank.GetCue("snd_MenuMusic");
            GameVariables.menuMusic.Play();
            Frames(1);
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

        /// <summary>
        /// The name of the cue played last.
        /// </summary>
        public static string LastCue()
        {
            IList cues = (IList)typeof(AudioEngine).GetField("ActiveCues", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(GameVariables.audioEngine);
            return ((Cue)cues[cues.Count - 1]).Name;
        }

        internal static int Selected(MenuScreen menu)
        {
            return (int)typeof(MenuScreen).GetField("selectedEntry", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(menu);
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
