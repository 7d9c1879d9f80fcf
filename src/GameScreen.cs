/*
 * Base class for stacked screens that fade in and out. Each Update moves TransitionPosition
 * between 1 (fully off) and 0 (fully on) and sets ScreenState according to whether the screen is
 * exiting, covered or shown. ScreenManager must be assigned before Update or ExitScreen run,
 * because both can call its RemoveScreen. ExitScreen either removes the screen at once or marks it
 * as exiting, so that later Updates play the off transition and then remove it. Subclasses
 * override LoadContent, HandleInput and Draw, and use TransitionAlpha to fade what they draw.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
namespace ProjectPuzzle
{
    public abstract class GameScreen
    {
        bool isPopup;
        public bool IsPopup
        {
            get
            {
                return isPopup;
            }
            protected set
            {
                isPopup = value;
            }
        }
        bool bFadeBackground;
        public bool FadeBackground
        {
            get
            {
                return bFadeBackground;
            }
            protected set
            {
                bFadeBackground = value;
            }
        }
        TimeSpan transitionOnTime = TimeSpan.Zero;
        public TimeSpan TransitionOnTime
        {
            get
            {
                return this.transitionOnTime;
            }
            protected set
            {
                this.transitionOnTime = value;
            }
        }
        TimeSpan transitionOffTime = TimeSpan.Zero;
        public TimeSpan TransitionOffTime
        {
            get
            {
                return this.transitionOffTime;
            }
            protected set
            {
                this.transitionOffTime = value;
            }
        }
        /// <summary>
        /// Starts at 1, the fully-off end, so a new screen fades in from nothing on its first
        /// Updates.
        /// </summary>
        float transitionPosition = 1;
        public float TransitionPosition
        {
            get
            {
                return this.transitionPosition;
            }
            protected set
            {
                this.transitionPosition = value;
            }
        }
        public byte TransitionAlpha
        {
            // Turns position into opacity: 0 gives 255, 1 gives 0, and 0.5 gives 127 because the
            // cast drops the fraction of 127.5.
            get { return (byte)(255 - this.TransitionPosition * 255); }
        }
        ScreenState screenState;
        public ScreenState ScreenState
        {
            get
            {
                return screenState;
            }
            protected set
            {
                screenState = value;
            }
        }
        bool isExiting = false;
        public bool IsExiting
        {
            get
            {
                return this.isExiting;
            }
            protected internal set
            {
                this.isExiting = value;
            }
        }
        bool otherScreenHasFocus;
        public bool IsActive
        {
            get
            {
                // True only when no other screen has focus and this one is transitioning on or
                // fully active. Hidden and TransitionOff screens report false.
                return !otherScreenHasFocus &&
                    (screenState == ScreenState.TransitionOn ||
                    screenState == ScreenState.Active);
            }
        }
        ScreenManager screenManager;
        public ScreenManager ScreenManager
        {
            get
            {
                return screenManager;
            }
            internal set
            {
                screenManager = value;
            }
        }
        public virtual void LoadContent()
        {
        }
        public virtual void UnloadContent()
        {
        }
        public virtual void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // Stored for IsActive, which keeps reporting this value until the next Update.
            this.otherScreenHasFocus = otherScreenHasFocus;
            if (isExiting)
            {
                screenState = ScreenState.TransitionOff;
                // An exiting screen is removed only on the frame its off transition completes.
                if (!UpdateTransition(gameTime, transitionOffTime, 1))
                    ScreenManager.RemoveScreen(this);
            }
            else if (coveredByOtherScreen)
            {
                // A covered screen fades off and then stays Hidden without being removed.
                if (UpdateTransition(gameTime, transitionOffTime, 1))
                    screenState = ScreenState.TransitionOff;
                else
                    screenState = ScreenState.Hidden;
            }
            else
            {
                if (UpdateTransition(gameTime, transitionOnTime, -1))
                    screenState = ScreenState.TransitionOn;
                else
                    screenState = ScreenState.Active;
            }
        }
        /// <summary>
        /// Steps transitionPosition by the elapsed fraction of the transition time in the given
        /// direction. It returns true while the position is strictly between 0 and 1, and false
        /// once it reaches or passes an end, clamping it there. Example: with 0.5 s and a 16 ms
        /// frame, each step is 0.032, so a transition takes about 31 frames. A zero time steps by 1
        /// and finishes in one frame.
        /// </summary>
        bool UpdateTransition(GameTime gameTime, TimeSpan time, int direction)
        {
            float transitionDelta;
            if (time == TimeSpan.Zero)
                transitionDelta = 1;
            else
                transitionDelta = (float)(gameTime.ElapsedGameTime.TotalMilliseconds / time.TotalMilliseconds);
            this.transitionPosition += transitionDelta * direction;
            if (this.transitionPosition <= 0.0f || this.transitionPosition >= 1.0f)
            {
                this.transitionPosition = MathHelper.Clamp(this.transitionPosition, 0, 1);
                return false;
            }
            return true;
        }
        public virtual void HandleInput(InputState input) { }
        public virtual void Draw(GameTime gameTime) { }
        public void ExitScreen()
        {
            // With no off time the screen leaves immediately. Otherwise Update plays the fade and
            // removes the screen when it ends.
            if (transitionOffTime == TimeSpan.Zero)
            {
                ScreenManager.RemoveScreen(this);
            }
            else
            {
                isExiting = true;
            }
        }
    }
}
