/*
 * Base for list menus. It keeps an ordered list of entries and a selected index, and moves the
 * selection with wrap-around on up and down. Select runs the chosen entry; cancel exits the
 * screen. Update runs the base transition first, then updates each entry and hands it the
 * selection by reference. Draw slides the entry column sideways and the title upward by the square
 * of TransitionPosition, fading both with TransitionAlpha. At least one entry must exist before
 * drawing, because the column starts at the first entry's position.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
namespace ProjectPuzzle
{
    abstract class MenuScreen : GameScreen
    {
        List<MenuEntry> menuEntries = new List<MenuEntry>();
        protected int selectedEntry = 0;
        /// <summary>
        /// Subclasses add entries in display order. Index 0 draws first, and later entries are
        /// placed below it.
        /// </summary>
        protected IList<MenuEntry> MenuEntries
        {
            get { return menuEntries; }
        }
        float m_fTitlePosX;
        float m_fTitlePosY;
        /// <summary>
        /// The setter mirrors the value into m_fTitlePosX and m_fTitlePosY. Draw restores the
        /// title's base position from these each frame before shifting it.
        /// </summary>
        public Vector2 MenuTitlePosition
        {
            get { return this.menuTitlePosition; }
            set
            {
                this.menuTitlePosition = value;
                m_fTitlePosX = this.menuTitlePosition.X;
                m_fTitlePosY = this.menuTitlePosition.Y;
            }
        }
        string menuTitle;
        public string MenuTitle
        {
            get { return this.menuTitle; }
            set { this.menuTitle = value; }
        }
        Vector2 menuTitlePosition;
        public MenuScreen(string menuTitle)
        {
            this.menuTitle = menuTitle;
            TransitionOnTime = TimeSpan.FromSeconds(.5);
            TransitionOffTime = TimeSpan.FromSeconds(.5);
            this.menuTitlePosition = new Vector2(426, 80);
            m_fTitlePosX = 426;
            m_fTitlePosY = 80;
        }
        public override void HandleInput(InputState input)
        {
            if (input.MenuUp)
            {
                if (GameVariables.SOUND_ON) { GameVariables.soundBank.PlayCue("snd_MenuMove"); }
                // Wraps both ways: with three entries, up from 0 goes to 2, and down from 2
                // returns to 0.
                --selectedEntry;
                if (selectedEntry < 0)
                    selectedEntry = menuEntries.Count - 1;
            }
            if (input.MenuDown)
            {
                if (GameVariables.SOUND_ON) { GameVariables.soundBank.PlayCue("snd_MenuMove"); }
                ++selectedEntry;
                if (selectedEntry >= menuEntries.Count)
                    selectedEntry = 0;
            }
            // Select takes precedence over cancel when both arrive in the same frame. Each plays
            // its cue only when SOUND_ON.
            if (input.MenuSelect)
            {
                if (GameVariables.SOUND_ON) { GameVariables.soundBank.PlayCue("snd_MenuAccept"); }
                OnSelectEntry(selectedEntry);
            }
            else if (input.MenuCancel)
            {
                if (GameVariables.SOUND_ON) { GameVariables.soundBank.PlayCue("snd_MenuBack"); }
                OnCancel();
            }
        }
        /// <summary>
        /// Runs the entry at selectedEntry, whose OnSelectEntry raises that entry's handlers.
        /// </summary>
        public virtual void OnSelectEntry(int entryIndex)
        {
            menuEntries[selectedEntry].OnSelectEntry(); 
        }
        protected virtual void OnCancel()
        {
            ExitScreen();
        }
        /// <summary>
        /// EventHandler-shaped overload, so cancel can be attached to an entry's Selected event, as
        /// PauseMenuScreen does for resume.
        /// </summary>
        protected void OnCancel(object sender, EventArgs e)
        {
            OnCancel();
        }
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // The base update runs first so IsActive reflects this frame's state before entries
            // learn whether they are selected.
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            for (int i = 0; i < menuEntries.Count; ++i)
            {
                bool isSelected = IsActive && (i == selectedEntry);
                // Passed by reference, so an entry may change the selection.
                menuEntries[i].Update(this, isSelected, gameTime, ref selectedEntry, i);
            }
        }
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;
            // Squaring eases the motion. At position 0.5 the offset is 0.25, which moves the
            // entries 64 pixels left while transitioning on, or 128 right otherwise. When Active
            // the position is 0 and nothing shifts.
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);
            Vector2 position = menuEntries[0].Position;
            if (ScreenState == ScreenState.TransitionOn)
                position.X -= transitionOffset * 256;
            else
                position.X += transitionOffset * 512;
            spriteBatch.Begin();
            if (FadeBackground)
            {
                Rectangle fullscreen = new Rectangle(0, 0, ScreenManager.Game.GraphicsDevice.Viewport.Width, ScreenManager.Game.GraphicsDevice.Viewport.Height);
                // The overlay follows TransitionAlpha but is capped at 128, roughly half opacity.
                byte fade = TransitionAlpha > 128 ? (byte)128 : TransitionAlpha;
                Color color = new Color(255, 255, 255, (int)fade);
                ScreenManager.SpriteBatch.Draw(ScreenManager.fadeTexture, fullscreen, color);
            }
            for (int i = 0; i < menuEntries.Count; ++i)
            {
                MenuEntry menuEntry = menuEntries[i];
                bool isSelected = IsActive && (i == selectedEntry);
                menuEntry.Draw(this, position, isSelected, gameTime);
                // Entries stack downward, each by its own height.
                position.Y += menuEntry.GetHeight(this);
            }
            // Restores the saved base position, because the vertical shift below is written into
            // menuTitlePosition itself.
            menuTitlePosition.X = m_fTitlePosX;
            menuTitlePosition.Y = m_fTitlePosY;
            // Using half the measured size as the origin centres the title on menuTitlePosition,
            // even at 1.25 scale.
            Vector2 titleOrigin = font.MeasureString(menuTitle) / 2;
            Color titleColor = new Color(192, 192, 192, (int)TransitionAlpha);
            float titleScale = 1.25f;
            // With the offset of 0.25 from the example above, the title rises 25 pixels.
            menuTitlePosition.Y = menuTitlePosition.Y - transitionOffset * 100;
            spriteBatch.DrawString(font, menuTitle, menuTitlePosition, 
                titleColor, 0, titleOrigin, titleScale, SpriteEffects.None, 0);
            spriteBatch.End();
        }
    }
}
