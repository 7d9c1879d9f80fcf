/*
 * Asks whether to view the how-to-play pages: "Yes" pushes the first sequence screen on top of
 * this menu, "No" goes through the loading screen straight into gameplay.
 */
using System;
using Microsoft.Xna.Framework;
using ProjectPuzzle;

namespace ProjectPuzzle
{
    class HowToPlayScreen : MenuScreen
    {
        public HowToPlayScreen() : base("How To Play")
        {
            MenuEntry yesMenuEntry = new MenuEntry("Yes");
            MenuEntry noMenuEntry = new MenuEntry("No");

            yesMenuEntry.Selected += YesMenuEntrySelected;
            noMenuEntry.Selected += NoMenuEntrySelected;

            MenuEntries.Add(yesMenuEntry);
            MenuEntries.Add(noMenuEntry);
        }

        void YesMenuEntrySelected(object sender, EventArgs e)
        {
            // Added over this menu rather than replacing it, beginning with the machine sequence.
            ScreenManager.AddScreen(new HowToPlayScreen_Sequence("The Machine", 0, 0, 1, 1, HowToPlayScreen_Sequence.HowToPlaySequence.THE_MACHINE_SEQUENCE));
        }

        void NoMenuEntrySelected(object sender, EventArgs e)
        {
            // Hands a new GameplayScreen to LoadingScreen.Load instead of adding it directly.
            LoadingScreen.Load(ScreenManager, true, new GameplayScreen());
        }

        public override void LoadContent()
        {
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                               bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
        }
    }
}
