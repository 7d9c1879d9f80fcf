/*
 * Sets up the game with a 1024 by 768 back buffer and a screen manager component that starts with
 * the background and main menu screens. LoadContent calls the base class first, then creates the
 * XACT audio engine, wave bank and sound bank, starts the menu music, fetches the game music cue,
 * sets category volumes and calls LoadGame. The audio objects go into static GameVariables fields
 * that the menu screens and Melvin use afterwards.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace ProjectPuzzle
{
    class PuzzleGame : Game1
    {
        ScreenManager m_ScreenManager;

        public PuzzleGame()
        {
            graphics.PreferredBackBufferWidth = 1024;
            graphics.PreferredBackBufferHeight = 768;

            m_ScreenManager = new ScreenManager(this);
            Components.Add(m_ScreenManager);

            // The background is added first so the main menu sits above it on the screen stack.
            m_ScreenManager.AddScreen(new BackgroundScreen());
            m_ScreenManager.AddScreen(new MainMenuScreen());
        }



        protected override void Initialize()
        {
            base.Initialize();
        }

        protected override void LoadContent()
        {
            base.LoadContent();
            //now initialize Project Puzzle stuff
            //AUDIO
            //ENGINE, WAVE BANK, SOUND BANK
            GameVariables.audioEngine = new AudioEngine("Content\\GameSounds.xgs");
            // Both banks take the engine, so it has to exist before either one is created.
            GameVariables.waveBank = new WaveBank(GameVariables.audioEngine, "Content\\Wave Bank.xwb");
            GameVariables.soundBank = new SoundBank(GameVariables.audioEngine, "Content\\Sound Bank.xsb");
            //init cues, start playing menu
            GameVariables.menuMusic = GameVariables.soundBank.GetCue("snd_MenuMusic");
            GameVariables.menuMusic.Play();
            // The game music cue is only fetched here. The menu handlers fetch a new cue when a
            // game starts.
            GameVariables.gameMusic = GameVariables.soundBank.GetCue("snd_InGameMusic");
            //init cateories
            GameVariables.sfxCategory = GameVariables.audioEngine.GetCategory("Default");
            GameVariables.musicCategory = GameVariables.audioEngine.GetCategory("Music");

            // Effects and music go through separate categories, so each can have its own volume.
            GameVariables.sfxCategory.SetVolume(4.0f);
            GameVariables.musicCategory.SetVolume(7.0f);

            LoadGame();
        }

        protected override void UnloadContent()
        {
            base.UnloadContent();
            // Releases every asset loaded through the content manager.
            Content.Unload();
        }

        protected override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
        }

    }
}
