using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

namespace ProjectPuzzle
{
    /// <summary>
    /// Holds the screen stack. The last screen in the list is the topmost, so it gets input first
    /// and is drawn last.
    /// </summary>
    public class ScreenManager : DrawableGameComponent
    {
        List<GameScreen> screens = new List<GameScreen>();
        List<GameScreen> screensToUpdate = new List<GameScreen>();

        public InputState input = new InputState();

        SpriteBatch spriteBatch;
        SpriteFont font;
        SpriteFont instructionsFont;
        Texture2D blankTexture;
        public Texture2D fadeTexture;

        GameVariables m_GameVariables;
        Game1 m_Game;

        bool isInitialized;

        bool traceEnabled;

        #region PROPERTIES
        public SpriteBatch SpriteBatch
        {
            get { return spriteBatch; }
        }

        public Game1 GetGame
        {
            get { return m_Game; }
        }

        public SpriteFont Font
        {
            get { return font; }
        }

        public SpriteFont InstructionsFont
        {
            get { return instructionsFont; }
        }

        public bool TraceEnabled
        {
            get { return traceEnabled; }
            set { traceEnabled = value; }
        }

        public GameVariables GameVariables
        {
            get { return m_GameVariables; }
        }
        #endregion

        public ScreenManager(Game1 game)
            : base(game)
        {
            m_Game = game;
        }

        public override void Initialize()
        {
            base.Initialize();

            isInitialized = true;
        }

        /// <summary>
        /// DrawableGameComponent.Initialize calls this before isInitialized is set, so screens
        /// added earlier get their content loaded exactly once, here.
        /// </summary>
        protected override void LoadContent()
        {
            // Load content belonging to the screen manager.
            ContentManager content = Game.Content;

            spriteBatch = new SpriteBatch(GraphicsDevice);
            font = content.Load<SpriteFont>("menufont");
            instructionsFont = content.Load<SpriteFont>("instructionsFont");
            blankTexture = content.Load<Texture2D>("blank");
            fadeTexture = content.Load<Texture2D>("bgFade");
            
            // Created before the screens load their content, so they can already use it in their
            // own LoadContent.
            m_GameVariables = new GameVariables();
            m_GameVariables.LoadContent(content);
            
            // Tell each of the screens to load their content.
            foreach (GameScreen screen in screens)
            {
                screen.LoadContent();
            }
        }

        protected override void UnloadContent()
        {
            // Tell each of the screens to unload their content.
            foreach (GameScreen screen in screens)
            {
                screen.UnloadContent();
            }
        }

        public override void Update(GameTime gameTime)
        {
            // Read the keyboard and gamepad.
            input.Update();

            // Make a copy of the master screen list, to avoid confusion if
            // the process of updating one screen adds or removes others.
            screensToUpdate.Clear();

            foreach (GameScreen screen in screens)
                screensToUpdate.Add(screen);

            // An inactive game window counts as focus held elsewhere, so no screen handles input.
            bool otherScreenHasFocus = !Game.IsActive;
            bool coveredByOtherScreen = false;

            // Loop as long as there are screens waiting to be updated.
            while (screensToUpdate.Count > 0)
            {
                // Pop the topmost screen off the waiting list.
                GameScreen screen = screensToUpdate[screensToUpdate.Count - 1];

                screensToUpdate.RemoveAt(screensToUpdate.Count - 1);

                // Update the screen.
                screen.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

                // Walks from the topmost screen down. Only the first screen transitioning on or
                // active gets HandleInput, and once an active non-popup is passed, every screen
                // below is told it is covered.
                if (screen.ScreenState == ScreenState.TransitionOn ||
                    screen.ScreenState == ScreenState.Active)
                {
                    // If this is the first active screen we came across,
                    // give it a chance to handle input.
                    if (!otherScreenHasFocus)
                    {
                        screen.HandleInput(input);

                        otherScreenHasFocus = true;
                    }

                    // If this is an active non-popup, inform any subsequent
                    // screens that they are covered by it.
                    if (!screen.IsPopup)
                        coveredByOtherScreen = true;
                }
            }

            // Print debug trace?
            if (traceEnabled)
                TraceScreens();
        }

        void TraceScreens()
        {
            List<string> screenNames = new List<string>();

            foreach (GameScreen screen in screens)
                screenNames.Add(screen.GetType().Name);

            System.Diagnostics.Trace.WriteLine(string.Join(", ", screenNames.ToArray()));
        }

        public override void Draw(GameTime gameTime)
        {
            // Tell each of the screens to draw themselves.
            foreach (GameScreen screen in screens)
            {
                if (screen.ScreenState != ScreenState.Hidden)
                {
                    screen.Draw(gameTime);
                }
            }
        }

        /// <summary>
        /// Screens added after Initialize load their content here; earlier ones are loaded by
        /// LoadContent.
        /// </summary>
        public void AddScreen(GameScreen screen)
        {
            screen.ScreenManager = this;
            screen.IsExiting = false;

            // If we have a graphics device, tell the screen to load content.
            if (isInitialized)
            {
                screen.LoadContent();
            }

            screens.Add(screen);
        }

        /// <summary>
        /// Also dropped from the update copy, so a screen removed mid-frame is not updated later in
        /// that frame.
        /// </summary>
        public void RemoveScreen(GameScreen screen)
        {
            // If we have a graphics device, tell the screen to unload content.
            if (isInitialized)
            {
                screen.UnloadContent();
            }

            screens.Remove(screen);
            screensToUpdate.Remove(screen);
        }

        /// <summary>
        /// Returns a copy, so callers can add or remove screens while looping over it.
        /// </summary>
        public GameScreen[] GetScreens()
        {
            return screens.ToArray();
        }

        /// <summary>
        /// Begins and ends its own batch, so it must not be called while the shared SpriteBatch is
        /// already begun. alpha is cast to byte and should be 0 to 255; e.g. 300 wraps to 44.
        /// </summary>
        public void FadeBackBufferToBlack(int alpha)
        {
            Viewport viewport = GraphicsDevice.Viewport;

            spriteBatch.Begin();
            spriteBatch.Draw(blankTexture, new Rectangle(0, 0, viewport.Width, viewport.Height), new Color((byte)0, (byte)0, (byte)0, (byte)alpha));
            spriteBatch.End();
        }
    }
}
