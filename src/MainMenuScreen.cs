/*
 * Builds the main menu of seven entries, each coloured red when selected and black otherwise. Each
 * entry's handler either pushes a sub-screen onto the screen manager or starts a game through the
 * loading screen. The single and two player handlers follow the same sequence: load the gameplay
 * screen, record the player count and solo flag, stop the menu music, and start the game music if
 * music is enabled. High scores pushes the score screen and then calls LoadGame. Exit and cancel
 * both open a confirmation box whose acceptance quits the game.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;


namespace ProjectPuzzle
{
    class MainMenuScreen : MenuScreen
    {
        //constructor
        public MainMenuScreen() : base("")
        {
            // Every entry gets the same red and black pair so the highlighted item stands out
            // against the rest.
            MenuEntry playGameMenuEntry = new MenuEntry("Single Player");
            playGameMenuEntry.SelectedColor = Color.Red;
            playGameMenuEntry.NotSelectedColor = Color.Black;
            MenuEntry twoPlayerMenuEntry = new MenuEntry("Two Player");
            twoPlayerMenuEntry.SelectedColor = Color.Red;
            twoPlayerMenuEntry.NotSelectedColor = Color.Black;
            MenuEntry howToPlayMenuEntry = new MenuEntry("How To Play");
            howToPlayMenuEntry.SelectedColor = Color.Red;
            howToPlayMenuEntry.NotSelectedColor = Color.Black;
            MenuEntry optionsMenuEntry = new MenuEntry("Options");
            optionsMenuEntry.SelectedColor = Color.Red;
            optionsMenuEntry.NotSelectedColor = Color.Black;
            MenuEntry highScoresMenuEntry = new MenuEntry("High Scores");
            highScoresMenuEntry.SelectedColor = Color.Red;
            highScoresMenuEntry.NotSelectedColor = Color.Black;
            MenuEntry creditsMenuEntry = new MenuEntry("Credits");
            creditsMenuEntry.SelectedColor = Color.Red;
            creditsMenuEntry.NotSelectedColor = Color.Black;
            MenuEntry exitMenuEntry = new MenuEntry("Exit");
            exitMenuEntry.SelectedColor = Color.Red;
            exitMenuEntry.NotSelectedColor = Color.Black;

            playGameMenuEntry.Selected += PlayGameMenuEntrySelected;
            twoPlayerMenuEntry.Selected += TwoPlayerMenuEntrySelected;
            howToPlayMenuEntry.Selected += HowToPlayMenuEntrySelected;
            optionsMenuEntry.Selected += OptionsMenuEntrySelected;
            highScoresMenuEntry.Selected += HighScoresMenuEntrySelected;
            creditsMenuEntry.Selected += CreditsMEnuEntrySelected;
            exitMenuEntry.Selected += this.OnCancel;

            // Entries are shown and navigated in the order they are added here.
            this.MenuEntries.Add(playGameMenuEntry);
            this.MenuEntries.Add(twoPlayerMenuEntry);
            this.MenuEntries.Add(howToPlayMenuEntry);
            this.MenuEntries.Add(optionsMenuEntry);
            this.MenuEntries.Add(highScoresMenuEntry);
            this.MenuEntries.Add(creditsMenuEntry);
            this.MenuEntries.Add(exitMenuEntry);


        }
        //callback for when play game entry is selected
        void PlayGameMenuEntrySelected(object sender, EventArgs e)
        {
            LoadingScreen.Load(ScreenManager, true, new GameplayScreen());
            this.ScreenManager.GameVariables.m_nNumPlayers = 1;
            // IS_SOLO_GAME also decides whether Melvin creates, counts down and draws word
            // bubbles.
            GameVariables.IS_SOLO_GAME = true;

            //start playing game music now
            GameVariables.menuMusic.Stop(AudioStopOptions.Immediate);
            // Menu music stops whether or not music is enabled. Game music only starts when
            // MUSIC_ON is true, and it needs a newly fetched cue because a stopped XACT cue cannot
            // be replayed.
            if (GameVariables.MUSIC_ON)
            {
                GameVariables.gameMusic = GameVariables.soundBank.GetCue("snd_InGameMusic");
                GameVariables.gameMusic.Play();
            }
        }
        //callback for when 2 player game entry is selected
        void TwoPlayerMenuEntrySelected(object sender, EventArgs e)
        {
            LoadingScreen.Load(ScreenManager, true, new GameplayScreen());
            this.ScreenManager.GameVariables.m_nNumPlayers = 2;
            // Same sequence as single player, with a count of 2 and the solo flag cleared.
            GameVariables.IS_SOLO_GAME = false;

            //start the game music
            GameVariables.menuMusic.Stop(AudioStopOptions.Immediate);
            if (GameVariables.MUSIC_ON)
            {
                GameVariables.gameMusic = GameVariables.soundBank.GetCue("snd_InGameMusic");
                GameVariables.gameMusic.Play();
            }
        }
        //callback help menu item selected
        void HowToPlayMenuEntrySelected(object sender, EventArgs e)
        {
            // Opens the how-to-play sequence at its machine step, titled "The Machine".
            this.ScreenManager.AddScreen(new HowToPlayScreen_Sequence(
                "The Machine",
                0,
                0,
                1,
                1,
                HowToPlayScreen_Sequence.HowToPlaySequence.THE_MACHINE_SEQUENCE
                ));
        }
        //call back for when options menut item selected
        void OptionsMenuEntrySelected(object sender, EventArgs e)
        {
            this.ScreenManager.AddScreen(new OptionsMenuScreen());
        }
        //callback for high scores menu entry selected
        void HighScoresMenuEntrySelected(object sender, EventArgs e)
        {
            // HighScoresScreen reads the score tables in Draw on every frame rather than copying
            // them when it is built, so whatever they hold after LoadGame is what gets drawn.
            HighScoresScreen ScoreScreen = new HighScoresScreen(true);
            this.ScreenManager.AddScreen(ScoreScreen);
            //load the saved game
            this.ScreenManager.GetGame.LoadGame();
        }
        //callback for when credits menu item selected
        void CreditsMEnuEntrySelected(object sender, EventArgs e)
        {
            this.ScreenManager.AddScreen(new CreditsMenuScreen());
        }

        protected override void OnCancel()
        {
            MessageBoxScreen confirmExitMessageBox = new MessageBoxScreen("Are you sure you want to quit?");
            confirmExitMessageBox.Accepted += ConfirmExitMessageBoxAccepted;
            // The main menu only closes through this confirmation box, and the box's Accepted
            // event is the only path to exiting the game.
            this.ScreenManager.AddScreen(confirmExitMessageBox);
        }

        void ConfirmExitMessageBoxAccepted(object sender, EventArgs e)
        {
            // Exit ends the game loop, which shuts down the whole program.
            ScreenManager.Game.Exit();
        }


    }
}
