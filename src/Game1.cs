/*
 * Runs the XNA game loop and saves and loads the solo and team high-score tables through the
 * storage device selector. Update opens the selector once while the Guide is hidden, and the
 * static callback stores the chosen device in GameVariables.device. SaveGame and LoadGame only
 * raise flags. A later Update acts on a flag once the selector result has completed and the device
 * is connected, and a save takes precedence over a load in the same frame. GameSave and GameLoad
 * instead open their own selector and spin on Tick until it returns, while SortTopTenList and
 * SetSingleEntries move scores between the entry arrays and the TopTenList fields.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;

namespace ProjectPuzzle
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Created in the constructor so the graphics device exists before LoadContent builds the
        /// SpriteBatch from it.
        /// </summary>
        protected GraphicsDeviceManager graphics;
        protected SpriteBatch spriteBatch;
        /// <summary>
        /// Handle of the most recent selector request, shared by Update, GameSave and GameLoad.
        /// Each of them may replace it, and Update's save and load checks read whichever handle is
        /// current.
        /// </summary>
        public IAsyncResult result;
        /// <summary>
        /// Does the actual reads and writes against a chosen StorageDevice.
        /// </summary>
        private SaveGameStorage m_Storage;

        /// <summary>
        /// Set by SaveGame and cleared when Update or GameSave carries out the save, so each
        /// request runs once.
        /// </summary>
        private bool GameSaveRequested;
        private bool GameLoadRequested;
        private bool bSelectedSaveArea;
        /// <summary>
        /// Becomes true only after BeginShowStorageDeviceSelector returns without throwing, and
        /// nothing here sets it back, so Update opens its selector at most once.
        /// </summary>
        private bool StorageDeviceSelectorShowed;

        public Game1()
            : base()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
            // The Guide calls below need the gamer services component registered with the game.
            Components.Add(new GamerServicesComponent(this));
            m_Storage = new SaveGameStorage();
        }

        /// <summary>
        /// Completion callback for the selector opened in Update. It stores the chosen device where
        /// Update and GameLoadAll read it, and a cancelled selection leaves a null device there.
        /// </summary>
        static void StorageDeviceSelectorCallback(IAsyncResult result)
        {
            if (result != null && result.IsCompleted)
            {
                GameVariables.device = Guide.EndShowStorageDeviceSelector(result);
            }
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);
        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
        }

        /// <summary>
        /// Only raises the flag. The save happens in a later Update once the device is ready, so
        /// nothing has been written when this returns.
        /// </summary>
        public void SaveGame()
        {
            GameSaveRequested = true;
        }

        /// <summary>
        /// Only raises the flag; the load happens in a later Update under the same device checks as
        /// a save.
        /// </summary>
        public void LoadGame()
        {
            GameLoadRequested = true;
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            // Allows the game to exit
            if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed)
                this.Exit();

            // Runs the registered components, gamer services included, before the save and load
            // checks.
            base.Update(gameTime);


            // this is for save/load
            if (Guide.IsVisible == false && StorageDeviceSelectorShowed == false)
            {
                // If the call throws, the flag below stays false and the next Update tries again.
                try
                {
                    result = Guide.BeginShowStorageDeviceSelector(StorageDeviceSelectorCallback, null);
                    StorageDeviceSelectorShowed = true;
                }
                catch
                {
                }
            }

            // Both branches need a finished selector and a connected device, and until then the
            // flags stay set and are checked every frame. Because of the else, a pending load
            // waits at least one more frame while a save is also pending.
            if (result != null && result.IsCompleted && GameVariables.device != null && GameVariables.device.IsConnected && GameSaveRequested)
            {
                GameSaveRequested  = false;
                // Both tables are sorted even though only one is saved, so both lists are rebuilt
                // from their ranked entry arrays.
                SortTopTenList(ref GameVariables.HIGH_SCORE_ENTRY, ref GameVariables.HIGH_SCORE_LIST);
                SortTopTenList(ref GameVariables.HIGH_SCORE_ENTRY_TEAM, ref GameVariables.HIGH_SCORE_LIST_TEAM);
                // IS_SOLO_GAME picks which of the two lists is written, and the same flag is
                // handed to Save.
                m_Storage.Save(GameVariables.IS_SOLO_GAME ? GameVariables.HIGH_SCORE_LIST : GameVariables.HIGH_SCORE_LIST_TEAM, GameVariables.device, GameVariables.IS_SOLO_GAME);
            }
            else if (result != null && result.IsCompleted && GameVariables.device != null && GameVariables.device.IsConnected && GameLoadRequested)
            {
                // The flag is cleared before loading, so even if LoadAll throws, the load is not
                // retried every frame.
                GameLoadRequested = false;
                // load in the high score list
                m_Storage.LoadAll(GameVariables.device);
                // set the correct values
                SetSingleEntries(ref GameVariables.HIGH_SCORE_ENTRY, ref GameVariables.HIGH_SCORE_LIST);
                // Copies both loaded lists back into their entry arrays.
                SetSingleEntries(ref GameVariables.HIGH_SCORE_ENTRY_TEAM, ref GameVariables.HIGH_SCORE_LIST_TEAM);
            }
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            graphics.GraphicsDevice.Clear(Color.CornflowerBlue);

            base.Draw(gameTime);
        }

        // gamer services

        public void GameSave(TopTenList sg, bool bSoloScores)
        {
            // The call keeps its own request, so the Update that Tick runs does not take it.
            bool bSaveRequested = false;
            // A new selector opens only when the Guide is hidden and no Update-driven save is
            // pending. Otherwise the method waits on the handle already in result.
            if ((Guide.IsVisible == false) && (GameSaveRequested == false))
            {
                bSaveRequested = true;
                result = Guide.BeginShowStorageDeviceSelector(PlayerIndex.One, null, null);
            }

            // Tick runs whole frames, Update included, so the game keeps updating and drawing
            // while this call blocks.
            while (result.IsCompleted == false)
            {
                Tick();
            }

            // Saves when this call opened the selector or a queued save exists, since in either
            // case the handle in result belongs to a save.
            if ((bSaveRequested == true || GameSaveRequested == true) && result.IsCompleted)
            {

                StorageDevice device = Guide.EndShowStorageDeviceSelector(result);
                // A cancelled selector gives no device.
                if (device != null && device.IsConnected)
                {
                    m_Storage.Save(sg, device, bSoloScores);
                }

                // Also clears a queued request, so Update does not save a second time.
                GameSaveRequested = false;
            }
        }

        /// <summary>
        /// Follows the same blocking flow as GameSave but returns the table. A fresh empty
        /// TopTenList comes back if the selection is cancelled, the device is disconnected, or
        /// neither this call nor a queued load owns the request.
        /// </summary>
        public TopTenList GameLoad(bool bSoloScores)
        {
            TopTenList retVal = new TopTenList();

            bool bLoadRequested = false;
            if ((Guide.IsVisible == false) && (GameLoadRequested == false))
            {
                bLoadRequested = true;
                result = Guide.BeginShowStorageDeviceSelector(PlayerIndex.One, null, null);
            }

            while (result.IsCompleted == false)
            {
                Tick();
            }

            if ((bLoadRequested == true || GameLoadRequested == true) && result.IsCompleted)
            {

                StorageDevice device = Guide.EndShowStorageDeviceSelector(result);
                if (device != null && device.IsConnected)
                {
                    retVal = m_Storage.Load(device, bSoloScores);
                }

                GameLoadRequested = false;
            }

            return retVal;
        }

        /// <summary>
        /// Unlike the load branch in Update, this does not copy the lists into the entry arrays,
        /// and it does nothing until the selector callback has set a connected device.
        /// </summary>
        public void GameLoadAll()
        {
            // load in the high score list
            if (GameVariables.device != null && GameVariables.device.IsConnected)
                m_Storage.LoadAll(GameVariables.device);
        }

        /// <summary>
        /// Copies slots 0 to 9 of list (name, score, level, difficulty) into entry[0] to entry[9],
        /// so entry must hold at least ten elements.
        /// </summary>
        public void SetSingleEntries(ref TopTenEntry[] entry, ref TopTenList list)
        {
            // scores
            entry[0].Name  = list.Name0;
            entry[0].Score = list.Score0;
            entry[0].Level = list.Level0;
            entry[0].Difficulty = list.Difficulty0;

            entry[1].Name  = list.Name1;
            entry[1].Score = list.Score1;
            entry[1].Level = list.Level1;
            entry[1].Difficulty = list.Difficulty1;

            entry[2].Name  = list.Name2;
            entry[2].Score = list.Score2;
            entry[2].Level = list.Level2;
            entry[2].Difficulty = list.Difficulty2;

            entry[3].Name  = list.Name3;
            entry[3].Score = list.Score3;
            entry[3].Level = list.Level3;
            entry[3].Difficulty = list.Difficulty3;

            entry[4].Name  = list.Name4;
            entry[4].Score = list.Score4;
            entry[4].Level = list.Level4;
            entry[4].Difficulty = list.Difficulty4;

            entry[5].Name  = list.Name5;
            entry[5].Score = list.Score5;
            entry[5].Level = list.Level5;
            entry[5].Difficulty = list.Difficulty5;

            entry[6].Name  = list.Name6;
            entry[6].Score = list.Score6;
            entry[6].Level = list.Level6;
            entry[6].Difficulty = list.Difficulty6;

            entry[7].Name  = list.Name7;
            entry[7].Score = list.Score7;
            entry[7].Level = list.Level7;
            entry[7].Difficulty = list.Difficulty7;

            entry[8].Name  = list.Name8;
            entry[8].Score = list.Score8;
            entry[8].Level = list.Level8;
            entry[8].Difficulty = list.Difficulty8;

            entry[9].Name  = list.Name9;
            entry[9].Score = list.Score9;
            entry[9].Level = list.Level9;
            entry[9].Difficulty = list.Difficulty9;
        }

        /// <summary>
        /// Ranks the entries by score, highest first, then writes the first ten into list. The ref
        /// on list makes the writes reach the caller's variable even if TopTenList is a value type.
        /// </summary>
        public void SortTopTenList(ref TopTenEntry[] entry, ref TopTenList list)
        {
			// The sort covers twelve entries but only ten are copied out, so entry must hold at
			// least twelve elements. The entries ranked 11th and 12th stay in the array and never
			// reach list.
			const int numSortEntries = 12;
			
		   // Every ordered pair (i, j) is compared, and a higher score at i is swapped into slot
		   // j. For scores 5 then 9, i=1 and j=0 finds 9 > 5 and swaps them, giving 9, 5, so the
		   // array ends in descending order.
		   for (int i = 0; i < numSortEntries; ++i)
           {
             for (int j = 0; j < numSortEntries; ++j)
               {
                   if (entry[i].Score > entry[j].Score)
                   {
                       TopTenEntry temp_val = entry[i];
                       entry[i] = entry[j];
                       entry[j] = temp_val;
                   }
               }
           }

           // scores
           list.Name0 = entry[0].Name;
           // Slot k of list takes entry[k], so slot 0 holds the best score.
           list.Score0 = entry[0].Score;
           list.Level0 = entry[0].Level;
           list.Difficulty0 = entry[0].Difficulty;

           list.Name1 = entry[1].Name;
           list.Score1 = entry[1].Score;
           list.Level1 = entry[1].Level;
           list.Difficulty1 = entry[1].Difficulty;

           list.Name2 = entry[2].Name;
           list.Score2 = entry[2].Score;
           list.Level2 = entry[2].Level;
           list.Difficulty2 = entry[2].Difficulty;

           list.Name3 = entry[3].Name;
           list.Score3 = entry[3].Score;
           list.Level3 = entry[3].Level;
           list.Difficulty3 = entry[3].Difficulty;

           list.Name4 = entry[4].Name;
           list.Score4 = entry[4].Score;
           list.Level4 = entry[4].Level;
           list.Difficulty4 = entry[4].Difficulty;

           list.Name5 = entry[5].Name;
           list.Score5 = entry[5].Score;
           list.Level5 = entry[5].Level;
           list.Difficulty5 = entry[5].Difficulty;

           list.Name6 = entry[6].Name;
           list.Score6 = entry[6].Score;
           list.Level6 = entry[6].Level;
           list.Difficulty6 = entry[6].Difficulty;

           list.Name7 = entry[7].Name;
           list.Score7 = entry[7].Score;
           list.Level7 = entry[7].Level;
           list.Difficulty7 = entry[7].Difficulty;

           list.Name8 = entry[8].Name;
           list.Score8 = entry[8].Score;
           list.Level8 = entry[8].Level;
           list.Difficulty8 = entry[8].Difficulty;

           list.Name9 = entry[9].Name;
           list.Score9 = entry[9].Score;
           list.Level9 = entry[9].Level;
           list.Difficulty9 = entry[9].Difficulty;
        }

        /// <summary>
        /// Returns true if score is at least as high as any of the first ten scores, so ties count.
        /// For example, a score of 300 against a lowest entry of 300 qualifies, and entry needs at
        /// least ten elements.
        /// </summary>
        public bool NewHighScore(ulong score, TopTenEntry[] entry)
        {
            bool retVal = false;

            for (int i = 0; i < 10; ++i)
            {
                // check to see if we should save
                if (score >= entry[i].Score)
                {
                    // There is no early return, so all ten entries are checked, but the result
                    // cannot change once any entry matches.
                    retVal = true;
                }
            }

            return retVal;
        }
    }
}
