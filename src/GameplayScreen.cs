#region File Description
//-----------------------------------------------------------------------------
// GameplayScreen.cs
//-----------------------------------------------------------------------------
#endregion

#region Using Statements
using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
#endregion

namespace ProjectPuzzle
{
    /// <summary>
    /// This screen implements the actual game logic.
    /// </summary>
    public class GameplayScreen : GameScreen
    {
        #region Fields

        /// <summary>
        /// Created on the first LoadContent and emptied by UnloadContent. Every font and texture
        /// loaded here comes from it, including the ones stored in GameVariables statics, so those
        /// statics also stop being usable after UnloadContent.
        /// </summary>
        ContentManager content;
        SpriteFont gameFont;
        SpriteFont feedBackFont;
		
		/// <summary>
		/// Added to m_nCurrenLevelOffset in Draw to pick a background. Nothing in this file assigns
		/// it, so it keeps its default of EMOTIONAL_CALM (0) unless other code sets it.
		/// </summary>
		public EmotionalGameState m_CurrentEmotionalState;
        /// <summary>
        /// The order matters because the value is used directly as an offset. Calm, tense and panic
        /// are 0, 1 and 2, matching the load order within each background set. NUM_EMOTIONAL_STATES
        /// (3) is the size of one set.
        /// </summary>
        public enum EmotionalGameState
        {
            EMOTIONAL_CALM,
            EMOTIONAL_TENSE,
            EMOTIONAL_PANIC,
            NUM_EMOTIONAL_STATES,
        }
		
		/// <summary>
		/// Index of the first background in the current set. Update sets it to 0, 3, 6 or 9. For
		/// example, at level 7 with the tense mood, Draw uses index 6 + 1 = 7, which is
		/// "InGameBackground3_tense".
		/// </summary>
		public int m_nCurrenLevelOffset = 0;
		
		/// <summary>
		/// Builds one BubbleGraph per player in LoadContent.
		/// </summary>
		BubbleFactory m_BubbleFactory;
		/// <summary>
		/// Both arrays always hold two slots. In a one-player game slot 1 is never filled and stays
		/// null, which is why later code checks it for null or loops only up to m_nNumPlayers.
		/// </summary>
		BubbleGraph[] m_BubbleGraph;
		BubbleInventory [] m_BubbleInventory;
        Texture2D[] bubbleTex;
        /// <summary>
        /// Top-left corner of each player's board. It is also used to place the high-score name
        /// entry screen.
        /// </summary>
        public Vector2 [] gameBoardPos;   
        private Vector2[] gameBoardScrewPos;
        public Texture2D gameBoard;
        Texture2D gameBoardGlass;
        Texture2D gameBoardScrew;
        Texture2D[] backgroundTexture;
        public Texture2D [] batteryTexture;
        public Texture2D[] batteryChargeTexture;
        public Melvin m_Melvin;
        Texture2D melvinTexture;
        
        /// <summary>
        /// Reset to NUM_GAME_ROWS at the start of every Update. This file writes it but never reads
        /// it.
        /// </summary>
        public int m_nSmallestRow = GameVariables.NUM_GAME_ROWS;

        Random random = new Random();
        
        Texture2D wordBubbles;
        #endregion

        #region Initialization

        /// <summary>
        /// Constructor.
        /// </summary>
        public GameplayScreen()
        {
            // Fade-in lasts 1.5 seconds and fade-out 0.5 seconds when this screen is added or
            // removed.
            this.TransitionOnTime = TimeSpan.FromSeconds(1.5);
            this.TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        /// <summary>
        /// Load graphics content for the game.
        /// </summary>
        public override void LoadContent()
        {
            // Keeps the existing content manager if LoadContent runs again, instead of creating a
            // second one.
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            gameFont = content.Load<SpriteFont>("gamefont");
            feedBackFont = content.Load<SpriteFont>("FeedBackFont");
            // Particle textures go into static GameVariables so other objects can reach them. The
            // colour order (yellow, red, green, blue) is the same as bubbleTex, the battery
            // textures, the combo textures and the highlighters, so one colour index matches
            // across all of these arrays.
            GameVariables.PARTICLE_TEXTURE = new Texture2D[4];
            GameVariables.PARTICLE_TEXTURE[0] = content.Load<Texture2D>("yellowParticle");
            GameVariables.PARTICLE_TEXTURE[1] = content.Load<Texture2D>("redParticle");
            GameVariables.PARTICLE_TEXTURE[2] = content.Load<Texture2D>("greenParticle");
            GameVariables.PARTICLE_TEXTURE[3] = content.Load<Texture2D>("blueParticle");
            // Four background sets with three mood variants each, 12 textures in all, stored as
            // index = set * 3 + mood. For example, set 2 (index base 3) with the panic variant (2)
            // is index 5, "InGameBackground2_panic".
            backgroundTexture = new Texture2D[(int)EmotionalGameState.NUM_EMOTIONAL_STATES * 4];
            
            backgroundTexture[0] = content.Load<Texture2D>("InGameBackground1_calm");
            backgroundTexture[1] = content.Load<Texture2D>("InGameBackground1_tense");
            backgroundTexture[2] = content.Load<Texture2D>("InGameBackground1_panic");
            
            backgroundTexture[3] = content.Load<Texture2D>("InGameBackground2_calm");
            backgroundTexture[4] = content.Load<Texture2D>("InGameBackground2_tense");
            backgroundTexture[5] = content.Load<Texture2D>("InGameBackground2_panic");

            backgroundTexture[6] = content.Load<Texture2D>("InGameBackground3_calm");
            backgroundTexture[7] = content.Load<Texture2D>("InGameBackground3_tense");
            backgroundTexture[8] = content.Load<Texture2D>("InGameBackground3_panic");

            backgroundTexture[9] = content.Load<Texture2D>("InGameBackground4_calm");
            backgroundTexture[10] = content.Load<Texture2D>("InGameBackground4_tense");
            backgroundTexture[11] = content.Load<Texture2D>("InGameBackground4_panic");

            melvinTexture = content.Load<Texture2D>("Melvin");
            // The starting position (65, 375) is the same one Update sets for level 1.
            m_Melvin = new Melvin(melvinTexture, new Vector2(65,375), this);

            GameVariables.HUGE_FONT = content.Load<SpriteFont>("BigFont");
            GameVariables.BUBBLE_FONT = content.Load<SpriteFont>("FeedBackFont");

          
            m_BubbleFactory = new BubbleFactory();
            m_BubbleGraph = new BubbleGraph [2];
            m_BubbleInventory = new BubbleInventory [2];

            // The player count picks full-size or "_small" assets and one of two screen layouts:
            // one large board, or two smaller boards side by side. Both branches must fill
            // bubbleTex and BUBBLE_TYPE_TEXTURE, because the naming code after the branch uses
            // both.
            if ( ScreenManager.GameVariables.m_nNumPlayers == 1 )
            {
                gameBoard = content.Load<Texture2D>("GameBoard");
                gameBoardGlass = content.Load<Texture2D>("GameBoardGlass");
                gameBoardScrew = content.Load<Texture2D>("GameBoard_screw");

                GameVariables.ROW_SELECTOR_TEXTURE = content.Load<Texture2D>("GameboardRowSelector");
                bubbleTex = new Texture2D[4];

                bubbleTex [0] = content.Load<Texture2D>("radiationYellow");
                bubbleTex [1] = content.Load<Texture2D>("radiationRed");
                bubbleTex [2] = content.Load < Texture2D > ("radiationGreen");
                bubbleTex [3] = content.Load < Texture2D > ("radiationBlue");



                batteryTexture = new Texture2D[4];

                batteryTexture [0] = content.Load < Texture2D > ("Battery_Yellow");
                batteryTexture [1] = content.Load < Texture2D > ("Battery_Red");
                batteryTexture [2] = content.Load < Texture2D > ("Battery_Green");
                batteryTexture [3] = content.Load < Texture2D > ("Battery_Blue");


                batteryChargeTexture = new Texture2D[4];

                batteryChargeTexture[0] = content.Load < Texture2D > ("Battery_YellowCharge");
                batteryChargeTexture [1] = content.Load < Texture2D > ("Battery_RedCharge");
                batteryChargeTexture [2] = content.Load < Texture2D > ("Battery_GreenCharge");
                batteryChargeTexture [3] = content.Load < Texture2D > ("Battery_BlueCharge");

                GameVariables.BUBBLE_TYPE_TEXTURE = new Texture2D[4];
 
                GameVariables.BUBBLE_TYPE_TEXTURE[0] = content.Load < Texture2D > ("radiationYellowCombo");
                GameVariables.BUBBLE_TYPE_TEXTURE [1] = content.Load < Texture2D > ("radiationRedCombo");
                GameVariables.BUBBLE_TYPE_TEXTURE [2] = content.Load < Texture2D > ("radiationGreenCombo");
                GameVariables.BUBBLE_TYPE_TEXTURE [3] = content.Load < Texture2D > ("radiationBlueCombo");

                GameVariables.BUBBLE_HIGHLIGHTER = new Texture2D [4];
                GameVariables.BUBBLE_HIGHLIGHTER [0] = content.Load < Texture2D > ("yellowBubbleHighlighter");
                
                GameVariables.BUBBLE_HIGHLIGHTER [1] = content.Load < Texture2D > ("redBubbleHighlighter");

                GameVariables.BUBBLE_HIGHLIGHTER [2] = content.Load < Texture2D > ("greenBubbleHighlighter");

                GameVariables.BUBBLE_HIGHLIGHTER [3] = content.Load < Texture2D > ("blueBubbleHighlighter");
                
			    GameVariables.CANCER_TEXTURE = 	content.Load<Texture2D>("Cancer");
                GameVariables.CANCER_HIGHLIGHT_TEXTURE = content.Load < Texture2D > ("cancerBubbleHighlighter");
                GameVariables.WILDCARD_TEXTURE = content.Load<Texture2D>("Wildcard");
                GameVariables.BOMB_TEXTURE = content.Load<Texture2D>("Bomb");

                wordBubbles = content.Load < Texture2D > ("wordBubbles");
                m_Melvin.SetWordBubblesTexture ( wordBubbles);
                
                
                // Pixel positions for the single-board layout. They are written into static
                // GameVariables, so they replace whatever an earlier load of this screen set.
                GameVariables.PLAYER_ONE_COL_POS.X = 434.0f;
                GameVariables.PLAYER_ONE_COL_POS.Y = 0.0f;

                GameVariables.PLAYER_ONE_SCORE_TEXT_POS.X = 525.0f;
                GameVariables.PLAYER_ONE_SCORE_TEXT_POS.Y = 680.0f;

              
                GameVariables.PLAYER_ONE_LEVEL_TEXT_POS.X = 835.0f;
                GameVariables.PLAYER_ONE_LEVEL_TEXT_POS.Y = 680.0f;

                GameVariables.PLAYER_ONE_SCORE_POS.X = 985;
                GameVariables.PLAYER_ONE_SCORE_POS.Y = 713;

            
                GameVariables.PLAYER_ONE_LEVEL_POS.X = 985;
                GameVariables.PLAYER_ONE_LEVEL_POS.Y = 642;

            
                GameVariables.INVENTORY_FONT = content.Load<SpriteFont>("InventoryFont");
            	GameVariables.LIGHTNING_TEXTURE = content.Load<Texture2D>("Lightning");

				// Only slot 0 is set for one player. Draw loops only up to m_nNumPlayers, so the
				// empty slot 1 is never read.
				gameBoardPos = new Vector2[2];
							
				gameBoardPos[0] = new Vector2(415,12);

        		gameBoardScrewPos = new Vector2[2];
        		gameBoardScrewPos[0] = new Vector2(370, -20);

        
				// Player index 0's inventory, handed to its BubbleGraph in the creation loop
				// below.
				m_BubbleInventory[0] = new BubbleInventory(new Vector2(535,630), 115, GameVariables.GAME_DIFFICULTY, 0, GameVariables.INVENTORY_FONT, this);
            }
            else
            {
                // Two-player layout. Player two's board, columns and screw sit 380 pixels right of
                // player one's: boards at 147 and 527, columns at 157 and 537.
                gameBoard = content.Load<Texture2D>("GameBoard_small");
                gameBoardGlass = content.Load<Texture2D>("GameBoardGlass_small");
                gameBoardScrew = content.Load<Texture2D>("GameBoard_screw");

                GameVariables.ROW_SELECTOR_TEXTURE = content.Load<Texture2D>("GameboardRowSelector_small");
                bubbleTex = new Texture2D[4];

                bubbleTex[0] = content.Load<Texture2D>("radiationYellow_small");
                bubbleTex[1] = content.Load<Texture2D>("radiationRed_small");
                bubbleTex[2] = content.Load<Texture2D>("radiationGreen_small");
                bubbleTex[3] = content.Load<Texture2D>("radiationBlue_small");

                batteryTexture = new Texture2D[4];

                batteryTexture[0] = content.Load<Texture2D>("Battery_Yellow_small");
                batteryTexture[1] = content.Load<Texture2D>("Battery_Red_small");
                batteryTexture[2] = content.Load<Texture2D>("Battery_Green_small");
                batteryTexture[3] = content.Load<Texture2D>("Battery_Blue_small");

                batteryChargeTexture = new Texture2D[4];

                batteryChargeTexture[0] = content.Load<Texture2D>("Battery_YellowCharge");
                batteryChargeTexture[1] = content.Load<Texture2D>("Battery_RedCharge");
                batteryChargeTexture[2] = content.Load<Texture2D>("Battery_GreenCharge");
                batteryChargeTexture[3] = content.Load<Texture2D>("Battery_BlueCharge");


                GameVariables.BUBBLE_TYPE_TEXTURE = new Texture2D[4];
                
                GameVariables.BUBBLE_TYPE_TEXTURE[0] = content.Load<Texture2D>("radiationYellowCombo_small");
                GameVariables.BUBBLE_TYPE_TEXTURE[1] = content.Load<Texture2D>("radiationRedCombo_small");
                GameVariables.BUBBLE_TYPE_TEXTURE[2] = content.Load<Texture2D>("radiationGreenCombo_small");
                GameVariables.BUBBLE_TYPE_TEXTURE[3] = content.Load<Texture2D>("radiationBlueCombo_small");


                GameVariables.BUBBLE_HIGHLIGHTER = new Texture2D[4];

                GameVariables.BUBBLE_HIGHLIGHTER[0] = content.Load<Texture2D>("yellowBubbleHighlighter_small");
                GameVariables.BUBBLE_HIGHLIGHTER[1] = content.Load<Texture2D>("redBubbleHighlighter_small");
                GameVariables.BUBBLE_HIGHLIGHTER[2] = content.Load<Texture2D>("greenBubbleHighlighter_small");
                GameVariables.BUBBLE_HIGHLIGHTER[3] = content.Load<Texture2D>("blueBubbleHighlighter_small");

                GameVariables.CANCER_TEXTURE = content.Load<Texture2D>("Cancer_small");
                GameVariables.CANCER_HIGHLIGHT_TEXTURE = content.Load<Texture2D>("cancerBubbleHighlighter_small");

                GameVariables.WILDCARD_TEXTURE = content.Load<Texture2D>("Wildcard_small");
                GameVariables.BOMB_TEXTURE = content.Load<Texture2D>("Bomb_small");

                GameVariables.PLAYER_ONE_COL_POS.X = 157.0f;
                GameVariables.PLAYER_ONE_COL_POS.Y = 0.0f;

                
                GameVariables.PLAYER_TWO_COL_POS.X = 537.0f;
                GameVariables.PLAYER_TWO_COL_POS.Y = 0.0f;

            

                GameVariables.PLAYER_ONE_SCORE_TEXT_POS.X = 98;
                GameVariables.PLAYER_ONE_SCORE_TEXT_POS.Y = 680;

                GameVariables.PLAYER_ONE_LEVEL_TEXT_POS.X = 353;
                GameVariables.PLAYER_ONE_LEVEL_TEXT_POS.Y = 680;



               
                GameVariables.PLAYER_TWO_SCORE_TEXT_POS.X = 606;
                GameVariables.PLAYER_TWO_SCORE_TEXT_POS.Y = 713;

         
                GameVariables.PLAYER_TWO_LEVEL_TEXT_POS.X = 861;
                GameVariables.PLAYER_TWO_LEVEL_TEXT_POS.Y = 642;

              



                // These evaluate to 474 for player one and 854 for player two, again 380 pixels
                // apart to match the board spacing.
                GameVariables.PLAYER_ONE_SCORE_POS.X = 826 - 352;
                GameVariables.PLAYER_ONE_SCORE_POS.Y = 720;

            
                GameVariables.PLAYER_ONE_LEVEL_POS.X = 826 - 352;
                GameVariables.PLAYER_ONE_LEVEL_POS.Y = 649;

           
                GameVariables.PLAYER_TWO_SCORE_POS.X = 1206 - 352;
                GameVariables.PLAYER_TWO_SCORE_POS.Y = 720;

            
                GameVariables.PLAYER_TWO_LEVEL_POS.X = 1206 - 352;
                GameVariables.PLAYER_TWO_LEVEL_POS.Y = 649;



                GameVariables.INVENTORY_FONT = content.Load<SpriteFont>("InventoryFont_small");
            	GameVariables.LIGHTNING_TEXTURE= content.Load<Texture2D>("Lightning_small");
				gameBoardPos = new Vector2[2];
				// The Y value 12 is the same as the single-player board, so only the X positions
				// differ between the layouts.
				gameBoardPos[0] = new Vector2(147,12);
				gameBoardPos[1] = new Vector2(527, 12);
				gameBoardScrewPos = new Vector2[2];
				gameBoardScrewPos[0] = new Vector2(102, -20);
				gameBoardScrewPos[1] = new Vector2(839, -20);
				m_BubbleInventory[0] = new BubbleInventory(new Vector2(106,630), 94, GameVariables.GAME_DIFFICULTY, 0, GameVariables.INVENTORY_FONT, this);
				m_BubbleInventory[1] = new BubbleInventory(new Vector2(615,630), 94, GameVariables.GAME_DIFFICULTY, 1, GameVariables.INVENTORY_FONT, this);
            }

            // Run after the branch so that whichever asset set was loaded, bubble and combo
            // textures at the same index get the same colour name.
            bubbleTex[0].Name = "Yellow";
            bubbleTex[1].Name = "Red";
            bubbleTex[2].Name = "Green";
            bubbleTex[3].Name = "Blue";              
            GameVariables.BUBBLE_TYPE_TEXTURE[0].Name = "Yellow";
            GameVariables.BUBBLE_TYPE_TEXTURE[1].Name = "Red";
            GameVariables.BUBBLE_TYPE_TEXTURE[2].Name = "Green";
            GameVariables.BUBBLE_TYPE_TEXTURE[3].Name = "Blue";    
			// Builds one graph per player from the shared bubble textures, the row and column
			// counts, the player index and that player's inventory. The inventories must already
			// exist, which is why they are created in the branches above.
			for ( int i = 0; i < ScreenManager.GameVariables.m_nNumPlayers; i++ )
			{

				m_BubbleGraph[i] = m_BubbleFactory.CreateBubbleGraph(bubbleTex, GameVariables.NUM_GAME_ROWS, GameVariables.NUM_GAME_COLS, i, m_BubbleInventory[i], this);

                m_BubbleGraph[i].SetNumPlayers(ScreenManager.GameVariables.m_nNumPlayers);
                if (i == 0)
                {
                    Vector2 textPos = new Vector2();
                    // In a solo game the feedback text is moved 300 pixels left of player one's
                    // column. With the single-board column at 434 it lands at X = 134. Both
                    // players' text uses Y = 475.
                    if (GameVariables.IS_SOLO_GAME)
                        textPos.X = GameVariables.PLAYER_ONE_COL_POS.X - 300.0f;
                    else
                        textPos.X = GameVariables.PLAYER_ONE_COL_POS.X;
                    textPos.Y = 475.0f;
                    m_BubbleGraph[i].m_FeedBackText = new DynamicText(feedBackFont, textPos, -1.0f);
                }
                else
                {
                    // Reached only for i == 1, since the arrays have two slots, so it writes slot
                    // 1 directly.
                    m_BubbleGraph[1].m_FeedBackText = new DynamicText(feedBackFont, new Vector2(GameVariables.PLAYER_TWO_COL_POS.X, 475.0f), -1.0f);
                }
			}
           // Runs only after every graph exists. ResetElapsedTime then keeps the time spent
           // loading from counting as one long frame on the next update.
           ScreenManager.GetGame.LoadGame();
            ScreenManager.Game.ResetElapsedTime();
        }


        /// <summary>
        /// Unload graphics content used by the game.
        /// </summary>
        public override void UnloadContent()
        {
            // Releases every asset from this screen's manager, including the ones referenced
            // through GameVariables.
            content.Unload();
        }

        #endregion




        #region Update and Draw

        /// <summary>
        /// Updates the state of the game. This method checks the GameScreen.IsActive
        /// property, so the game will stop updating when the pause menu is active,
        /// or if you tab away to a different application.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // The base update handles screen transitions and decides IsActive, which gates the
            // gameplay block below.
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            m_nSmallestRow = GameVariables.NUM_GAME_ROWS;


            // Runs every frame, even while paused. Only levels 1, 4, 7 and 10 change anything, and
            // other levels keep the last values set. So levels 1 to 3 use background set 0, 4 to 6
            // set 3, 7 to 9 set 6, and 10 and above set 9. For example, level 5 still draws with
            // offset 3.
            if (m_BubbleGraph[0] != null)
            {
                switch (m_BubbleGraph[0].m_Level)
                {
                    case 1:
                        {
                            m_nCurrenLevelOffset = 0;

                            m_Melvin.m_Pos.X = 65;
                            m_Melvin.m_Pos.Y = 375;
                            m_Melvin.m_SpriteEffects = SpriteEffects.None;
                        }
                        break;

                    case 4:
                        {
                            m_nCurrenLevelOffset = 3;

                            m_Melvin.m_Pos.X = -10;
                            m_Melvin.m_Pos.Y = 316;
                            m_Melvin.m_SpriteEffects = SpriteEffects.None;
                        }
                        break;

                    case 7:
                        {
                            m_nCurrenLevelOffset = 6;
                            m_Melvin.m_Pos.X = 135;
                            m_Melvin.m_Pos.Y = 345;
                            // Melvin is drawn mirrored only in the level 7 scene. The other cases
                            // turn the flip back off.
                            m_Melvin.m_SpriteEffects = SpriteEffects.FlipHorizontally;
                        }
                        break;

                    case 10:
                        {
                            m_nCurrenLevelOffset =9;
                            m_Melvin.m_Pos.X = 155;
                            m_Melvin.m_Pos.Y = 485;
                            m_Melvin.m_SpriteEffects = SpriteEffects.None;
                        }
                        break;



                }

                
            }

            // A one-shot flag: it is cleared first, so each player's graph is reset with true
            // exactly once per request.
            if (ScreenManager.GameVariables.RESTART_GAME)
            {
                ScreenManager.GameVariables.RESTART_GAME = false;
                for (int i = 0; i < ScreenManager.GameVariables.m_nNumPlayers; i++)
                {
                    m_BubbleGraph[i].ResetGraph(true);
                }
            }



            // Rebuilt from scratch each frame, so losses and scores are never carried over between
            // frames.
            int numLostPlayers = 0;
            ulong totalScore = 0;
            


            if (IsActive)
            {
                // Skips a set number of active frames after a pause. For example, with JUST_PAUSED
                // at 2 the next two active frames return here and do nothing else, which also
                // skips the level-up check and Melvin's update.
                if ( GameVariables.JUST_PAUSED > 0 )
                {
                    GameVariables.JUST_PAUSED--;
                    return ;
                }
                
                // Each graph updates first, then its current-level score and lost flag are
                // gathered. The level-up and game-over checks below therefore see this frame's
                // results.
                for ( int i = 0; i < ScreenManager.GameVariables.m_nNumPlayers; i++ )
			    {
				    m_BubbleGraph[i].Update(gameTime);
                    totalScore += m_BubbleGraph[i].m_CurrentLevelStats.m_CurrentLevelScore;
                    if (m_BubbleGraph[i].m_bPlayerLost)
                        numLostPlayers++;

				  
			    }

                // Level target is the level number times 2000 summed across all players, so at
                // level 3 the combined current-level score must reach 6000. The timer, pending
                // level-up and Leveling-mode checks keep this from firing again while a level-up is
                // already queued or when another mode governs progression.
                if ((totalScore >= (m_BubbleGraph[0].m_Level * GameVariables.LEVEL_SCORE_MODIFIER))  && !m_BubbleGraph[0].m_bUseLevelTimer && !m_BubbleGraph[0].m_bPushLevelUpScreen && GameVariables.GAME_MODE == GameMode.GAMEMODE_SURVIVAL)
                {
                    // Both boards advance together in a two-player game, because the target is
                    // shared.
                    if (ScreenManager.GameVariables.m_nNumPlayers == 1)
                    {
                        m_BubbleGraph[0].SetupForNextLevel();
                    }
                    else
                    {
                        m_BubbleGraph[0].SetupForNextLevel();
                        m_BubbleGraph[1].SetupForNextLevel();

                    }
                    // Only the local total is cleared. The per-level scores inside the graphs are
                    // not touched here.
                    totalScore = 0;
                
                }else if ( numLostPlayers == ScreenManager.GameVariables.m_nNumPlayers)
                {
                    ulong combinedScore = 0;
                    // A solo game scores player one alone. Otherwise both saved scores are added
                    // together, for example 4000 + 2500 = 6500.
                    if ( GameVariables.IS_SOLO_GAME)
                    {
                        combinedScore = m_BubbleGraph[0].GetPlayerSaveStruct().Score;

                    }
                    else
                    {
                      combinedScore = m_BubbleGraph[0].GetPlayerSaveStruct().Score  +  m_BubbleGraph[1].GetPlayerSaveStruct().Score;
                    }

                                  

                    // The combined score is checked against the solo or the team high-score table
                    // depending on IS_SOLO_GAME. Name entry opens 25 pixels right of the top-left
                    // corner of board 0.
                    if (ScreenManager.GetGame.NewHighScore(combinedScore, GameVariables.IS_SOLO_GAME ? GameVariables.HIGH_SCORE_ENTRY : GameVariables.HIGH_SCORE_ENTRY_TEAM))
                    {
                        ScreenManager.AddScreen(new NameEntryScreen("New High Score!\n  Enter Name", new Vector2(gameBoardPos[0].X + 25, gameBoardPos[0].Y), ScreenManager.Font, 0));
                    }
                    else
                    {
                        ScreenManager.AddScreen(new GameOverScreen());
                        
                    }
                   
                    numLostPlayers = 0;
                }


                }


            // The null check lets this run in one-player games, where slot 1 was never created. It
            // runs even when the screen is not active.
            if (m_BubbleGraph[0].m_bPushLevelUpScreen || ( m_BubbleGraph[1] != null && m_BubbleGraph[1].m_bPushLevelUpScreen))
            {

                if ( ScreenManager.GameVariables.m_nNumPlayers == 1)
                {
                    // The level-up screen is given the level number and stats before
                    // ResetGraph(false) runs on the graphs. A restart uses ResetGraph(true)
                    // instead.
                    ScreenManager.AddScreen(new LevelUpScreen(m_BubbleGraph[0].m_Level, m_BubbleGraph[0].m_CurrentLevelStats));
                    m_BubbleGraph[0].ResetGraph(false);
                    
                }else
                {
                    ScreenManager.AddScreen(new LevelUpScreen(m_BubbleGraph[0].m_Level, m_BubbleGraph[0].m_CurrentLevelStats, m_BubbleGraph[1].m_CurrentLevelStats));
                    m_BubbleGraph[0].ResetGraph(false);
                    m_BubbleGraph[1].ResetGraph(false);
                }


            }


            // Updated on every frame that did not return early, including inactive ones.
            m_Melvin.Update(gameTime);



          
                       
        }
        
        public override void HandleInput(InputState input)
        {
            // A null input is rejected up front, before any of its properties are read.
            if (input == null)
                throw new ArgumentNullException("input");

            // Adds the pause menu on top of this screen. While it covers this screen, the gameplay
            // block in Update stops running.
            if (input.PauseGame )
            {
                ScreenManager.AddScreen(new PauseMenuScreen());

            }

        }
        
        /// <summary>
        /// Draws the gameplay screen.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // Clears only the colour target to cornflower blue. Depth and stencil are left alone.
            ScreenManager.GraphicsDevice.Clear(ClearOptions.Target,
                                               Color.CornflowerBlue, 0, 0);


            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            // Alpha blending with back-to-front sorting: layer depth 1.0 draws the backdrop
            // furthest back, then the glass at 0.999, the board at 0.99 and the screws at 0.8,
            // with the bubbles drawn by the graph on top, each layer covering the one behind.
            spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend);

            Vector2 zeroPos = Vector2.Zero;

			// Index = level offset + mood, for example 9 + 2 = 11, which is
			// "InGameBackground4_panic". Depth 1.0 keeps this furthest back.
			spriteBatch.Draw(backgroundTexture[(m_nCurrenLevelOffset + (int)m_CurrentEmotionalState)], 
                zeroPos, 
                null, 
                Color.White, 
                0.0f, 
                new Vector2(0.0f, 0.0f), 
                1.0f, 
                SpriteEffects.None, 
                1.0f);
			
            //Draw melvin
            m_Melvin.Draw(gameTime, spriteBatch, zeroPos);
           
            for (int i = 0; i < ScreenManager.GameVariables.m_nNumPlayers; i++ )
            {
                // The glass is drawn as half-transparent black (alpha 128), which darkens the
                // backdrop behind each board.
                spriteBatch.Draw(gameBoardGlass,
                gameBoardPos[i],
                null,
                new Color(Color.Black.R, Color.Black.G, Color.Black.B, (byte)128),
                0.0f,
                new Vector2(0.0f, 0.0f),
                1.0f,
                SpriteEffects.None,
                0.999f);


                spriteBatch.Draw(gameBoard,
                gameBoardPos[i],
                null,
                Color.White,
                0.0f,
                new Vector2(0.0f, 0.0f),
                1.0f,
                SpriteEffects.None,
                0.99f);

                // The screw is drawn only if its texture was loaded.
                if (gameBoardScrew != null)
                    spriteBatch.Draw(gameBoardScrew,
                    gameBoardScrewPos[i],
                    null,
                    Color.White,
                    0.0f,
                    new Vector2(0.0f, 0.0f),
                    1.0f,
                    SpriteEffects.None,
                    0.8f);

                // The graph draws inside the same batch, so its sprites are depth-sorted together
                // with the background, glass, board and screw.
                m_BubbleGraph[i].Draw(gameTime, spriteBatch);
            }

            // Ending the batch sorts and draws everything queued since Begin.
            spriteBatch.End();
        }
        #endregion
    }
}
