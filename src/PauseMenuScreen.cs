/*
 * Popup pause menu with resume and quit entries. Resume shares the cancel path and exits the pause
 * screen. Quit asks for confirmation through a MessageBoxScreen. On acceptance it loads the main
 * menu behind a loading screen, restores the spawn-time table and switches from game music to menu
 * music.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
namespace ProjectPuzzle
{
    class PauseMenuScreen : MenuScreen
    {
        public PauseMenuScreen()
            : base("Paused")
        {
            IsPopup = true;
            MenuEntry resumeGameMenuEntry = new MenuEntry("Resume Game");
            MenuEntry quitGameMenuEntry = new MenuEntry("Quit Game");

            // Resume reuses OnCancel, so it behaves exactly like pressing cancel.
            resumeGameMenuEntry.Selected += OnCancel;
            quitGameMenuEntry.Selected += QuitGameMenuEntrySelected;

            MenuEntries.Add(resumeGameMenuEntry);
            MenuEntries.Add(quitGameMenuEntry);

            GameVariables.JUST_PAUSED = 10;

        }
        void QuitGameMenuEntrySelected(object sender, EventArgs e)
        {
            MessageBoxScreen confirmQuitMessageBox = new MessageBoxScreen("Are you sure you want to quit this game?");
            // Only Accepted is handled; cancelling the box just closes it and leaves the pause
            // menu open.
            confirmQuitMessageBox.Accepted += ConfirmQuitMessageBoxAccepted;
            ScreenManager.AddScreen(confirmQuitMessageBox);
        }
        void ConfirmQuitMessageBoxAccepted(object sender, EventArgs e)
        {

            LoadingScreen.Load(ScreenManager, false, new BackgroundScreen(),new MainMenuScreen());

            // reset the timings from the pause screen
            GameVariables.BUBBLE_SPAWN_TIME[0] = 1.2f;
            GameVariables.BUBBLE_SPAWN_TIME[1] = 0.9f;
            GameVariables.BUBBLE_SPAWN_TIME[2] = 0.6f;

            if (GameVariables.MUSIC_ON)
            {
                // Runs only when MUSIC_ON, and expects gameMusic to already hold a cue.
                GameVariables.gameMusic.Stop(AudioStopOptions.AsAuthored);
                GameVariables.menuMusic = GameVariables.soundBank.GetCue("snd_MenuMusic");
                GameVariables.menuMusic.Play();
            }
        }
        public override void Draw(GameTime gameTime)
        {
            // Dims the frame at two thirds of TransitionAlpha, at most 170, before the menu is
            // drawn.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);
            base.Draw(gameTime);
        }
    }
}
