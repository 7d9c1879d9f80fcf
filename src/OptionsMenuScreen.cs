/*
 * Shows the options menu, where each entry cycles one setting through a fixed list and writes it
 * to GameVariables. Choosing an entry steps forward; left and right input call the same handler
 * with a direction flag, which each handler reads to step up or down with wraparound. The current
 * choices live in static fields, so a later instance shows what was chosen before, and
 * SetMenuEntryText runs after every change to keep the labels in step. Music and sound changes
 * also pause or resume the menu music and set audio category volumes.
 */
using System;
using Microsoft.Xna.Framework;
using ProjectPuzzle;

namespace ProjectPuzzle
{
    class OptionsMenuScreen : MenuScreen
    {
        MenuEntry difficultyModeMenuEntry;
        MenuEntry gameplayModeMenuEntry;
        MenuEntry musicEntry;
        MenuEntry soundEntry;
        /// <summary>
        /// Step direction read by every handler: true steps forward, false steps back. It stays
        /// true except during a decrease.
        /// </summary>
        bool m_bIncease;

        /// <summary>
        /// Labels indexed by currentDifficulty, which is cast to GameDifficulty when stored.
        /// </summary>
        private static readonly string[] difficultyModes =
            { "Easy", "Normal", "Hard" };
        /// <summary>
        /// Indexed by currentMode; index 0 or 1 is cast to GameMode when stored.
        /// </summary>
        private static readonly string[] gameplayModes =
            { "Leveling", "Arcade" };
        /// <summary>
        /// One label per SoundOptions value, shared by the music and sound entries.
        /// </summary>
        private static readonly string[] soundOptions = 
            { "Off", "Low", "Medium", "High"};

        enum SoundOptions
        {
            OFF_OPTION,
            LOW_OPTION,
            MEDIUM_OPTION,
            HIGH_OPTION,
            NUM_SOUND_OPTIONS
        };

        /// <summary>
        /// Static, so the chosen settings outlive this screen; difficulty starts at Normal, mode at
        /// Leveling, both volumes at Medium.
        /// </summary>
        static int currentDifficulty = 1;
        static int currentMode = 0;
        static int musicVolume = (int)SoundOptions.MEDIUM_OPTION;
        static int soundVolume = (int)SoundOptions.MEDIUM_OPTION;

        public OptionsMenuScreen() : base("")
        {
            difficultyModeMenuEntry = new MenuEntry("Difficulty Mode:");
            gameplayModeMenuEntry = new MenuEntry("Gameplay Mode:");
            musicEntry = new MenuEntry("Music:");
            soundEntry = new MenuEntry("Sound:");
            MenuEntry backMenuEntry = new MenuEntry("Back");

            // Runs before the entries are shown so their labels reflect the stored static choices
            // rather than the bare captions.
            SetMenuEntryText();

            FadeBackground = true;
            

            difficultyModeMenuEntry.Selected += DifficultyModeMenuEntrySelected;
            gameplayModeMenuEntry.Selected += GameplayModeMenuEntrySelected;
            musicEntry.Selected += MusicEntrySelected;
            soundEntry.Selected += SoundEntrySelected;
            // Back routes to OnCancel rather than to a setting handler.
            backMenuEntry.Selected += OnCancel;

            MenuEntries.Add(difficultyModeMenuEntry);
            MenuEntries.Add(gameplayModeMenuEntry);
            MenuEntries.Add(musicEntry);
            MenuEntries.Add(soundEntry);
            MenuEntries.Add(backMenuEntry);

            m_bIncease = true;
        }

        void SetMenuEntryText()
        {
            difficultyModeMenuEntry.Text = "Difficulty Mode:  " + difficultyModes[currentDifficulty];
            gameplayModeMenuEntry.Text = "Gameplay Mode:  " + gameplayModes[currentMode];
            musicEntry.Text = "Music: " + soundOptions[musicVolume];
            soundEntry.Text = "Sound: " + soundOptions[soundVolume];
        }

        public override void HandleInput(InputState input)
        {
            base.HandleInput(input);

            // Skipped when MenuSelect is also set in the same input, so this branch does not run
            // the handler on that press.
            if (input.MenuChangeIncrease && !input.MenuSelect)
            {
                m_bIncease = true;
                OnSelectEntry(selectedEntry);
            }
            else if (input.MenuChangeDecrease)
            {
                m_bIncease = false;
                // The handler reads m_bIncease during this call, so the flag must be false before
                // it and restored after it.
                OnSelectEntry(selectedEntry);
                // Back to forward, so a later plain select steps forward.
                m_bIncease = true;
            }
        }

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);

            // Base drawing is done first; this opens a separate sprite batch for the extra text.
            this.ScreenManager.SpriteBatch.Begin();

            // Index 1 is the gameplay mode entry, the second one added in the constructor; only
            // while it is highlighted is a description of the current mode drawn.
            if (selectedEntry == 1)
            {
                switch (currentMode)
                {
                    case (int)GameMode.GAMEMODE_SURVIVAL:
                        ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, "Obtain scores to progress through levels", new Vector2(180, 700), Color.Moccasin);
                        break;

                    case (int)GameMode.GAMEMODE_ARCADE:
                        ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, "Play for a high score until you lose", new Vector2(220, 700), Color.Moccasin);
                        break;
                }
            }
            
            this.ScreenManager.SpriteBatch.End();
        }

        void DifficultyModeMenuEntrySelected(object sender, EventArgs e)
        {
            // Checked before the setting changes, so the cue follows the sound state from before
            // this step.
            if (GameVariables.SOUND_ON)
                GameVariables.soundBank.PlayCue("snd_MenuMove");

            if (m_bIncease)
            {
                currentDifficulty++;
                // Wraps forward from 2 to 0 and back from 0 to 2 over the three difficulties.
                if (currentDifficulty >= 3)
                    currentDifficulty = 0;
            }
            else
            {
                currentDifficulty--;
                if (currentDifficulty < 0)
                    currentDifficulty = 2;
            }

            GameVariables.GAME_DIFFICULTY = (GameDifficulty)currentDifficulty;

            SetMenuEntryText();
        }

        void GameplayModeMenuEntrySelected(object sender, EventArgs e)
        {
            if (GameVariables.SOUND_ON)
                GameVariables.soundBank.PlayCue("snd_MenuMove");

            if (m_bIncease)
            {
                currentMode++;

                // With only two modes, either direction just toggles between 0 and 1.
                if (currentMode >= 2)
                    currentMode = 0;
            }
            else
            {
                currentMode--;

                if (currentMode < 0)
                    currentMode = 1;
            }

            GameVariables.GAME_MODE = (GameMode)currentMode;

            SetMenuEntryText();
        }

        void MusicEntrySelected(object sender, EventArgs e)
        {
            if (GameVariables.SOUND_ON)
                GameVariables.soundBank.PlayCue("snd_MenuMove");

            if (m_bIncease)
            {
                musicVolume++;

                // Four options: forward from High (3) wraps to Off (0), and back from Off wraps to
                // High.
                if (musicVolume >= (int)SoundOptions.NUM_SOUND_OPTIONS)
                    musicVolume = 0;
            }
            else
            {
                musicVolume--;

                if (musicVolume < 0)
                    musicVolume = (int)SoundOptions.NUM_SOUND_OPTIONS - 1;
            }

            switch ((SoundOptions)musicVolume)
            {
                case SoundOptions.OFF_OPTION:
                    // Off pauses the menu music; the other levels resume it and set the music
                    // category to 4, 7 or 10.
                    GameVariables.MUSIC_ON = false;
                    GameVariables.menuMusic.Pause();
                    break;
                case SoundOptions.LOW_OPTION:
                    GameVariables.MUSIC_ON = true;
                    GameVariables.menuMusic.Resume();
                    GameVariables.musicCategory.SetVolume(4.0f);
                    break;
                case SoundOptions.MEDIUM_OPTION:
                    GameVariables.MUSIC_ON = true;
                    GameVariables.menuMusic.Resume();
                    GameVariables.musicCategory.SetVolume(7.0f);
                    break;
                case SoundOptions.HIGH_OPTION:
                    GameVariables.MUSIC_ON = true;
                    GameVariables.menuMusic.Resume();
                    GameVariables.musicCategory.SetVolume(10.0f);
                    break;
                default:
                    break;
            }

            SetMenuEntryText();
        }

        void SoundEntrySelected(object sender, EventArgs e)
        {
            // Reads SOUND_ON before it changes: stepping from Off to Low plays no cue, while
            // stepping from Low to Off still plays one.
            if (GameVariables.SOUND_ON)
                GameVariables.soundBank.PlayCue("snd_MenuMove");

            if (m_bIncease)
            {
                soundVolume++;

                if (soundVolume >= (int)SoundOptions.NUM_SOUND_OPTIONS)
                    soundVolume = 0;
            }
            else
            {
                soundVolume--;

                if (soundVolume < 0)
                    soundVolume = (int)SoundOptions.NUM_SOUND_OPTIONS - 1;
            }

            switch ((SoundOptions)soundVolume)
            {
                case SoundOptions.OFF_OPTION:
                    // Off only clears SOUND_ON and leaves the effects category volume as it was.
                    GameVariables.SOUND_ON = false;
                    break;
                case SoundOptions.LOW_OPTION:
                    GameVariables.SOUND_ON = true;
                    // Effects levels are 2, 4 and 6 for Low, Medium and High.
                    GameVariables.sfxCategory.SetVolume(2.0f);
                    break;
                case SoundOptions.MEDIUM_OPTION:
                    GameVariables.SOUND_ON = true;
                    GameVariables.sfxCategory.SetVolume(4.0f);
                    break;
                case SoundOptions.HIGH_OPTION:
                    GameVariables.SOUND_ON = true;
                    GameVariables.sfxCategory.SetVolume(6.0f);
                    break;
                default:
                    break;
            }

            SetMenuEntryText();
        }
    }
}
