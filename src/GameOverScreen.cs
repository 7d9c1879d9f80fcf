/*
 * Shows a popup "Game Over" menu with Replay and Exit entries. Replay sets the restart flag on the
 * screen manager's game variables and then closes the popup. Exit and the cancel input both go
 * through OnCancel, which asks for confirmation before loading the background and main menu
 * screens and swapping gameplay music for menu music.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ProjectPuzzle
{
    class GameOverScreen : MenuScreen
    {
        //constructor
        public GameOverScreen() : base("Game Over")
        {
            IsPopup = true;
            MenuEntry replayMenuEntry = new MenuEntry("Replay");
            MenuEntry exitMenuEntry = new MenuEntry("Exit");

            replayMenuEntry.Selected += this.ReplayMenuEntrySelected;
            // Exit is wired to OnCancel, so choosing Exit and pressing cancel take the same
            // confirmation path.
            exitMenuEntry.Selected += this.OnCancel;

            this.MenuEntries.Add(replayMenuEntry);
            this.MenuEntries.Add(exitMenuEntry);
        }

        void ReplayMenuEntrySelected(object sender, EventArgs e)
        {
            // The flag is set before the popup exits.
            this.ScreenManager.GameVariables.RESTART_GAME = true;
            //close screen
            this.ExitScreen();
        }
        protected override void OnCancel()
        {
            MessageBoxScreen confirmQuitMessageBox = new MessageBoxScreen("Are you sure you want to exit?");
            confirmQuitMessageBox.Accepted += this.ConfirmQuitMessageBoxAccepted;
            this.ScreenManager.AddScreen(confirmQuitMessageBox);
        }
        void ConfirmQuitMessageBoxAccepted(object sender, EventArgs e)
        {
            //go back to main menu
            LoadingScreen.Load(ScreenManager, false, new BackgroundScreen(), new MainMenuScreen());
            //stop gameplay music, start playing menu music
            if (GameVariables.MUSIC_ON)
            {
                GameVariables.gameMusic.Stop(AudioStopOptions.Immediate);
                // A fresh cue is fetched because an XACT cue that has been stopped cannot be
                // played again.
                GameVariables.menuMusic = GameVariables.soundBank.GetCue("snd_MenuMusic");
                GameVariables.menuMusic.Play();
            }
        }
    }
}
