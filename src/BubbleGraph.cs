/*
 * Runs one player's falling-bubble board. The board is a [row, col] grid of landed bubbles plus a
 * list of every live bubble, with the countdown, spawn timer, scoring and level-up logic built
 * around them. Update is the per-frame driver: it spawns bubbles, removes the ones marked for
 * deletion, refreshes combo highlights, moves and stacks bubbles through AttachNode, scores,
 * levels up, and reads input last. Firing a color with DestroyBubbleByColor only marks bubbles
 * through the row, column and diagonal combo checks; the next Update's deletion loop detaches and
 * deletes them, and CalculateScore then turns the per-frame counters those checks filled into
 * points and zeroes them. Spawn intervals live in the shared GameVariables.BUBBLE_SPAWN_TIME
 * array, which level-ups shrink and ResetGraph(true) restores.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace ProjectPuzzle
{
    /// <summary>
    /// Each instance is one board. m_nGraphID chooses its keys, gamepad, screen side, lightning
    /// direction and high-score slot, and the GameplayScreen it is given supplies the smallest-row
    /// tracker, emotional state and Melvin that this board writes to.
    /// </summary>
    public class BubbleGraph
    {
        /// <summary>
        /// Level tally kept apart from m_Score: CalculateScore adds each frame's points to
        /// m_CurrentLevelScore, SetupForNextLevel adds the energy bonus, and ResetGraph zeroes both
        /// fields.
        /// </summary>
        public struct CurrentLevelStats
        {
            public UInt64 m_CurrentLevelScore;
            public int m_nBonusEnergyPoints; //these points are the energy points of the bubble you will get when
                                        //the level is complete.
        }

        /// <summary>
        /// Direction the selector sprite is still sliding. Input sets it together with the new row
        /// index, and UpdateRowSelector sets it back to MOVEMENT_NONE once the sprite reaches that
        /// row's Y.
        /// </summary>
        private enum RowSelectorMovement
        {
            MOVEMENT_NONE,
            MOVEMENT_UP,
            MOVEMENT_DOWN
        };

        /// <summary>
        /// Pixels added to row * BUBBLE_HEIGHT to get the selector's Y. The constructor, ResetGraph
        /// and UpdateRowSelector all use this same formula, so start positions and slide targets
        /// agree; with a bubble height of 40, row 5 sits at 5 * 40 + 9 = 209.
        /// </summary>
        private const int rowSelectorOffset = 9;

        public CurrentLevelStats m_CurrentLevelStats;

        /// <summary>
        /// Grid of landed bubbles indexed [row, col], with row 0 at the top of the board and row
        /// m_nNumRows - 1 at the bottom. AttachNode fills a cell; DetachNode, both DeleteBubble
        /// overloads and ResetGraph empty it.
        /// </summary>
        private Bubble[,] m_BubbleArray;
        /// <summary>
        /// m_BubbleList holds every live bubble, which Update moves and collides and Draw draws.
        /// m_DestroyedList receives deleted bubbles so they keep updating and drawing until their
        /// m_fDestructionTimer reaches 3.
        /// </summary>
        private List<Bubble> m_BubbleList, m_DestroyedList;

        public int m_nNumRows;
        public int m_nNumCols;
        public int m_nGraphID; //0 for player 1, 1 for player 2
        /// <summary>
        /// Player count from SetNumPlayers; when it is 1, Input lets the arrow keys drive this
        /// board whatever its m_nGraphID is.
        /// </summary>
        private int m_nNumPlayers;

        /// <summary>
        /// Column of the next spawn. Update advances it once per spawn interval and wraps past the
        /// last column to 0, so spawns sweep the columns left to right; it advances even while
        /// m_bSpawnBubbles is false.
        /// </summary>
        private int m_nCurrentSpawnCol;
        private int m_nColorBeingDestroyed;
        /// <summary>
        /// Starts at 1 and rises on objective completion in objective mode, every LEVEL_UP_TIMER
        /// seconds in arcade mode, or in ResetGraph(false). CreateBubble uses it to grow
        /// special-bubble odds past level 3, and AddComboObjective uses it to lengthen required
        /// lines at levels 25 and 50.
        /// </summary>
        public UInt64 m_Level;
        /// <summary>
        /// Scratch state for BubbleComboRow: entry c equals c when column c is in the current run,
        /// and -1 otherwise. Every entry is -1 between calls; the constructor sets that up and
        /// ClearColSaver restores it.
        /// </summary>
        private int[] m_ColSaver;

        /// <summary>
        /// Countdown text drawn while m_bGameJustStarted is true; Update steps it from "3" to "2",
        /// "1" and "Start!" as m_fSecondsPassed grows.
        /// </summary>
        string m_SecondsBeforeGameStarts = "3";
        bool m_bGameJustStarted = true;
        /// <summary>
        /// Running total drawn by Draw and copied into the high-score slot by FillOutSaveStruct.
        /// CalculateScore adds to it, and both game-over paths add the leftover-inventory bonus.
        /// </summary>
        UInt64 m_Score;
        /// <summary>
        /// Once true, Update returns at its first line, so the board freezes. AttachNode and the
        /// overflow check in Update set it; SetupForNextLevel and ResetGraph clear it.
        /// </summary>
        public bool m_bPlayerLost;

        /// <summary>
        /// Normal-bubble textures indexed by BubbleColor value; CreateBubble picks from it by
        /// casting a color to int.
        /// </summary>
        public Texture2D[] m_BubbleTex;
        /// <summary>
        /// Created only in objective mode. Other code here reaches it only after a GAME_MODE check
        /// or, in ResetGraph, a null check.
        /// </summary>
        private GameObjective m_GameObjective;
        public BubbleInventory m_BubbleInventory;
        /// <summary>
        /// Not created in the constructor. Update, Draw and ResetGraph call into it, so the owner
        /// has to assign it before the first of those calls.
        /// </summary>
        public DynamicText m_FeedBackText;
        /// <summary>
        /// Replaced by a fresh TopTenEntry in ResetGraph. The scores themselves go to the
        /// GameVariables tables through FillOutSaveStruct.
        /// </summary>
        public TopTenEntry m_SaveGame;

        //INPUT
        InputState input = new InputState();
        /// <summary>
        /// Previous frame's keyboard and pad states, stored at the end of Input. PressBufferedKey
        /// and PressBufferedButton compare against them so a held key counts once.
        /// </summary>
        KeyboardState oldKeyboardState;
        GamePadState oldGamePadState;

        /// <summary>
        /// Screen position of the selector sprite: X is fixed per board, and Y is animated toward
        /// the row in m_nRowSelectorRow by UpdateRowSelector.
        /// </summary>
        private Vector2 m_RowSelectorPos;
        /// <summary>
        /// Row that shots and highlights act on. The bound checks in Input keep it within
        /// 0..m_nNumRows - 1, and it starts at the bottom row.
        /// </summary>
        private int m_nRowSelectorRow;
        private SpriteMap m_RowSelectorTexture, m_RowLightningTexture;
        BubbleGraph.RowSelectorMovement m_RowMovement;
        /// <summary>
        /// Left at its default for board 0 and for solo play, and set to FlipHorizontally for board
        /// 1. Draw applies it to both the selector and the row lightning.
        /// </summary>
        private SpriteEffects m_RowSelectorSpriteEffects;
        /// <summary>
        /// Set to 0.5 by each accepted shot. Update counts it down and clamps it at 0, and Draw
        /// shows the row lightning while it is above 0.
        /// </summary>
        private float m_fRowLightningTimer;
        /// <summary>
        /// Row captured when the shot was fired, so the lightning stays on that row even if the
        /// selector moves during the 0.5 countdown.
        /// </summary>
        private int m_LightningRow;

        //MEASURES FOR SCORING
        public int m_nDiagnolComboCounter;
        /// <summary>
        /// With m_nDiagnolComboCounter above, these are public objective counters.
        /// AddComboObjective raises the diagonal, bottom-row and column ones, AddBubbleObjective
        /// raises the destroyed count, and AddInventoryObjective raises the inventory count;
        /// ResetGraph zeroes all of them.
        /// </summary>
        public int m_nBottomRowComboCounter;
        public int m_nColumnComboCounter;
        public int m_nDestroyedBubbleCount;
        public int m_nScoreCounter;
        public int m_nInventoryCounter;
        /// <summary>
        /// Bombs that exploded since the last CalculateScore; each is worth 2000 points there
        /// before the count is zeroed. ResetGraph also zeroes it.
        /// </summary>
        public int m_nBombDestroyedCount;

        /// <summary>
        /// Color the single-color objectives compare against. AddBubbleObjective and
        /// AddInventoryObjective read it, and the constructor and ResetGraph set it to
        /// BUBBLE_COLOR_NONE.
        /// </summary>
        public Bubble.BubbleColor m_ObjectiveBubbleColor;
        /// <summary>
        /// Bubbles removed by the current Update's deletion loop; CalculateScore multiplies it into
        /// the score later in the same Update and then zeroes it.
        /// </summary>
        int m_nBubblesDestroyedPerFrame;
        /// <summary>
        /// Longest line of each kind found since the last CalculateScore, used there as score
        /// multipliers. BubbleComboDiagnol keeps the largest it sees, while BubbleComboColumn and
        /// BubbleComboRow store the latest length.
        /// </summary>
        int m_nColumnScoreCounter;
        int m_nDiagnolScoreCounter;
        int m_nBottomRowScoreCounter;
        /// <summary>
        /// Set by SameColorRow in destroy mode when the fired row is all one color. CalculateScore
        /// then awards a flat 1000 points that frame in place of the usual formula.
        /// </summary>
        bool m_bBottomRowDestroyed;

        private GameplayScreen m_GameplayScreen;

        /// <summary>
        /// True while the right trigger is held; Update passes it to each bubble's Update.
        /// </summary>
        bool PLAYER_SPEEDING_DROP_RATE = false;
        /// <summary>
        /// Set when a shot strikes a cancer bubble; CalculateScore and ResetGraph clear it.
        /// </summary>
        private bool m_bHitCancer;
        /// <summary>
        /// m_fSecondsPassed times the start countdown and then the spawn interval. m_fLevelTimer
        /// counts down after SetupForNextLevel, and m_fDifficultTimer counts up toward the arcade
        /// LEVEL_UP_TIMER.
        /// </summary>
        private float m_fSecondsPassed, m_fLevelTimer, m_fDifficultTimer;
        /// <summary>
        /// While true, Update counts m_fLevelTimer down and CalculateScore adds nothing. When the
        /// timer reaches 0, Update sets m_bPushLevelUpScreen and turns this flag off.
        /// </summary>
        public bool m_bUseLevelTimer;
        /// <summary>
        /// Raised by Update when the post-level timer runs out, and cleared by ResetGraph.
        /// </summary>
        public bool m_bPushLevelUpScreen;

        /// <summary>
        /// One flag per column, set by AttachNode when a bubble lands in the top 40% of the rows
        /// and cleared when a later bubble lands lower in that column. Draw passes the whole array
        /// to every bubble.
        /// </summary>
        bool[] COL_IN_DANGER;
        /// <summary>
        /// While any column is flagged, Update toggles COL_IN_DANGER_ALPHA between 255 and 128 each
        /// time m_fDangerTimer passes 0.35 seconds, which makes the flagged columns blink.
        /// </summary>
        float m_fDangerTimer;
        byte COL_IN_DANGER_ALPHA;
        /// <summary>
        /// Generator for spawn rolls, colors and cancer spread; ResetGraph replaces it.
        /// </summary>
        Random m_Random;

        /// <summary>
        /// Cleared by SetupForNextLevel so no new bubbles appear between levels; ResetGraph sets it
        /// again.
        /// </summary>
        bool m_bSpawnBubbles = true;

        /// <summary>
        /// Sets up an empty board with the selector on the bottom row and, in objective mode,
        /// starts the first mission. The feedback text is left for the owner to assign.
        /// </summary>
        public BubbleGraph(Texture2D[] bubbleTexArray, int numRows, int numCols, int nGraphID, BubbleInventory bubbleInventory, GameplayScreen gameplayScreen)
        {
            m_nNumRows = numRows;
            m_nNumCols = numCols;
            m_nGraphID = nGraphID;
            m_BubbleInventory = bubbleInventory;
            m_nNumPlayers = 1;
            m_nCurrentSpawnCol = 0;
            m_Score = 0;
            m_Level = 1;
            m_SaveGame = new TopTenEntry();
            m_RowMovement = RowSelectorMovement.MOVEMENT_NONE;
            m_nColorBeingDestroyed = 0;

            m_GameplayScreen = gameplayScreen;

            m_CurrentLevelStats.m_CurrentLevelScore = 0;
            m_CurrentLevelStats.m_nBonusEnergyPoints = 0;

            // Lightning sprite used for the row shot. Three animations are registered and
            // animation 0 is started here; Draw advances it while the shot timer runs.
            m_RowLightningTexture = new SpriteMap(GameVariables.LIGHTNING_TEXTURE, 2, 3, 3);
            m_RowLightningTexture.SetAnimation(0, 0, 2, false, 0.25f);
            m_RowLightningTexture.SetAnimation(1, 2, 2, false, 0.25f);
            m_RowLightningTexture.SetAnimation(2, 4, 2, false, 0.25f);
            m_RowLightningTexture.m_bAnimating = true;
            m_RowLightningTexture.PlayAnim(0);

            m_RowSelectorTexture = new SpriteMap(GameVariables.ROW_SELECTOR_TEXTURE, 1, 2, 1);
            if (GameVariables.IS_SOLO_GAME == true)
            {
                // Solo play uses one fixed X. Two-player boards each use their own fixed X chosen
                // by m_nGraphID, and board 1 also mirrors the sprite; Y is the bottom row's slot
                // from the row formula.
                m_RowSelectorPos = new Vector2(215, (numRows - 1) * GameVariables.BUBBLE_HEIGHT + rowSelectorOffset);
                m_nRowSelectorRow = numRows - 1;
            }
            else
            {
                if (nGraphID == 0)
                {
                    m_RowSelectorPos = new Vector2(27, (numRows - 1) * GameVariables.BUBBLE_HEIGHT + rowSelectorOffset); //STATIC POSITION FOR NOW C:
                    m_nRowSelectorRow = numRows - 1;
                }
                else
                {
                    m_RowSelectorPos = new Vector2(854, (numRows - 1) * GameVariables.BUBBLE_HEIGHT + rowSelectorOffset); //STATIC POSITION FOR NOW C:
                    m_nRowSelectorRow = numRows - 1;
                    m_RowSelectorSpriteEffects = SpriteEffects.FlipHorizontally;
                }
            }

            m_nDiagnolComboCounter = 0;
            m_nBottomRowComboCounter = 0;
            m_nColumnComboCounter = 0;
            m_nDestroyedBubbleCount = 0;
            m_ObjectiveBubbleColor = Bubble.BubbleColor.BUBBLE_COLOR_NONE;

            m_nScoreCounter = 0;
            m_nInventoryCounter = 0;
            m_fDifficultTimer = 0;
            m_bPlayerLost = false;
            m_nBubblesDestroyedPerFrame = 0;
            m_nColumnScoreCounter = 0;
            m_nDiagnolScoreCounter = 0;
            m_nBottomRowScoreCounter = 0;
            m_bBottomRowDestroyed = false;
            // Sized to the column count, with every flag starting false.
            COL_IN_DANGER = new bool[m_nNumCols];
            COL_IN_DANGER_ALPHA = 255;

            // Puts every entry at -1, the state BubbleComboRow expects on entry.
            m_ColSaver = new int[m_nNumCols];
            for (int colSaverIndex = 0; colSaverIndex < m_nNumCols; colSaverIndex++)
            {
                m_ColSaver[colSaverIndex] = -1;
            }
            m_BubbleTex = bubbleTexArray;

            m_fSecondsPassed = 0;
            m_fLevelTimer = 0;

            m_Random = new Random();
            m_BubbleArray = new Bubble[m_nNumRows, m_nNumCols];


            m_BubbleList = new List<Bubble>();
            m_DestroyedList = new List<Bubble>();

            for (int i = 0; i < m_nNumRows; i++)
            {
                for (int j = 0; j < m_nNumCols; j++)
                {
                    m_BubbleArray[i, j] = null;
                }
            }

            // Only objective mode gets a GameObjective, and its first mission starts at once.
            if (GameVariables.GAME_MODE == GameMode.GAMEMODE_OBJECTIVE)
            {
                m_GameObjective = new GameObjective(this);
                m_GameObjective.StartNextMission();
            }
        }

        /// <summary>
        /// Read only by Input, where a count of 1 enables the arrow keys on this board.
        /// </summary>
        public void SetNumPlayers(int num)
        {
            m_nNumPlayers = num;
        }

        /// <summary>
        /// Records a bubble into the grid; Update calls it when DetectCollision reports a hit. A
        /// row below 0 means the stack has passed the top: the player loses, the save slot is
        /// filled, and the grid is left untouched. Otherwise the landing row sets or clears the
        /// column's danger flag, and the bubble is written into its cell.
        /// </summary>
        public void AttachNode(Bubble b)
        {
            //IF THE BUBBLE LANDS OUT OF THE SCREEN(ROW NOT ON THE GRAPH), GAME OVER.
            if (b.m_nRow < 0)
            {
                if (GameVariables.SOUND_ON)
                {
                    GameVariables.soundBank.PlayCue("snd_GameOver");
                }

                m_bPlayerLost = true;
                // The leftover-inventory bonus, 50 per unit from GetTotalColorCount(false), is
                // given only when the player has already scored. With 8 units left and a score of
                // 1200, the final score becomes 1600.
                if (m_Score > 0)
                {
                    m_Score += ((UInt64)m_BubbleInventory.GetTotalColorCount(false)) * 50;
                }
                FillOutSaveStruct();
                m_GameplayScreen.m_Melvin.DisplayWordBubble(Melvin.WordBubbleStates.WORD_GAMEOVER, 2);
                return;
            }

            // Top 40% of the board: with 10 rows, 10 * 0.4 = 4, so landing in rows 0-3 flags the
            // column and landing in rows 4-9 clears it.
            if (b.m_nRow < m_nNumRows * 0.4f)
            {
                COL_IN_DANGER[b.m_nCol] = true;
            }
            else
            {
                COL_IN_DANGER[b.m_nCol] = false;
            }

            //CHANGE THE ARRAY SO IT'LL REFLECT WHERE THE CURRENT BUBBLE LANDED.
            m_BubbleArray[b.m_nRow, b.m_nCol] = b;
        }

        /// <summary>
        /// Takes a bubble out of the grid together with every bubble stacked directly above it in
        /// the same column, and sets their m_bHasLanded to false so they fall again. A null bubble
        /// returns at once.
        /// </summary>
        public void DetachNode(Bubble b)
        {
            if (b == null)
            {
                return;
            }
            // Recurses upward before clearing this cell, so the chain is released from the top
            // down. It stops at row 0 or at the first empty cell above.
            if (b.m_nRow - 1 > -1 && m_BubbleArray[b.m_nRow - 1, b.m_nCol] != null)
            {
                DetachNode(m_BubbleArray[b.m_nRow - 1, b.m_nCol]);
            }


            // A bubble marked for deletion keeps its cell here, because DeleteBubble clears it.
            // The recursion above still passes through it and releases the bubbles it was holding
            // up.
            if (b.m_bMarkedForDeletion == false)
            {
                m_BubbleArray[b.m_nRow, b.m_nCol] = null;
                b.m_bHasLanded = false;
            }
        }

        //bDestoryBubbles is a flag that tells us if we just highlight the combos, or just outright destroy them.
        public bool BubbleComboDiagnol(Bubble b, bool bDestoryBubbles)
        {
            // Looks for lines of b's color along both diagonals through b. For each diagonal, one
            // counter walks away from b in one direction and another walks the opposite way; each
            // starts at 1 for b itself, so the line length is the two counts minus 1. A cell
            // matches when it is non-null and BubbleColorMatches(b.m_BubbleColor, true) is true.
            bool bBubbleDestroyed = false;
            int diagnolCol = b.m_nCol - 1; //COMBOING DIAGNOLLY
            int diagnolRow = b.m_nRow - 1;
            int diagnolCounter = 1;
            int oppositeDiagnolCounter = 1;
            int totalDiagnolCounter = diagnolCounter + oppositeDiagnolCounter - 1;
            int counter = 0;

            if (IsNodeNull(b))
            {
                return false;
            }

            // Walks up and to the left: row and column both drop by one per step until the board
            // edge, a gap or a different color. Two matches there give diagnolCounter = 3.
            while (diagnolCol >= 0 && diagnolRow >= 0 && IsNodeNull(m_BubbleArray[diagnolRow, diagnolCol]) == false
                && m_BubbleArray[diagnolRow, diagnolCol].BubbleColorMatches(b.m_BubbleColor, true))
            {
                diagnolCounter++;
                diagnolRow--;
                diagnolCol--;
            }

            //This is to check diagnally the other 2 directions
            diagnolCol = b.m_nCol + 1;
            diagnolRow = b.m_nRow + 1;

            // Walks down and to the right the same way. One match here gives
            // oppositeDiagnolCounter = 2, and with the two matches above the line is 3 + 2 - 1 =
            // 4.
            while (diagnolCol < m_nNumCols && diagnolRow < m_nNumRows &&
                IsNodeNull(m_BubbleArray[diagnolRow, diagnolCol]) == false
                && m_BubbleArray[diagnolRow, diagnolCol].BubbleColorMatches(b.m_BubbleColor, true))
            {
                oppositeDiagnolCounter++;
                diagnolRow++;
                diagnolCol++;
            }

            diagnolCol = b.m_nCol;

            totalDiagnolCounter = diagnolCounter + oppositeDiagnolCounter - 1;

            // In destroy mode a qualifying line refills the inventory, counts toward the objective
            // and marks every cell. In highlight mode it only sets the comboable animation.
            // bBubbleDestroyed becomes true in either mode, so the result means a line was found.
            if (totalDiagnolCounter >= GameVariables.BUBBLES_TO_MAKE_COMBO)
            {

                if (bDestoryBubbles == true)
                {
                    // Keeps the longer of this frame's diagonal lines for CalculateScore's
                    // multiplier.
                    if (totalDiagnolCounter > m_nDiagnolScoreCounter)
                    {
                        m_nDiagnolScoreCounter = totalDiagnolCounter;
                    }
                    // Both calls use the same table, so a line of 4 adds 3 units of b's color.
                    this.AddInventoryObjective(b.m_BubbleColor, CalculateInventoryAddition(totalDiagnolCounter));
                    m_BubbleInventory.ChangeBubbleColorCount(b.m_BubbleColor, false, CalculateInventoryAddition(totalDiagnolCounter));
                    bBubbleDestroyed = true;


                    // Retraces the up-left half: i counts rows up from b while diagnolCol moves
                    // left with it. b gets marked but no lightning, and each neighbor gets
                    // lightning pointing up-left. b is marked again by the loop below, which also
                    // starts at b.
                    for (int i = b.m_nRow; i > b.m_nRow - diagnolCounter; i--)
                    {
                        if (i != b.m_nRow)
                        {
                            m_BubbleArray[i, diagnolCol].SetLightning(Bubble.LightningType.LIGHTNING_DIAG_UP_LEFT);
                        }
                        m_BubbleArray[i, diagnolCol].MarkForDeletion(true, false);
                        diagnolCol--;
                    }

                    diagnolCol = b.m_nCol;

                    for (int i = b.m_nRow; i < b.m_nRow + oppositeDiagnolCounter; i++)
                    {
                        if (i != b.m_nRow)
                        {
                            m_BubbleArray[i, diagnolCol].SetLightning(Bubble.LightningType.LIGHTNING_DIAG_DOWN_RIGHT);
                        }
                        m_BubbleArray[i, diagnolCol].MarkForDeletion(true, false);
                        diagnolCol++;
                    }
                }//IF WE ARE NOT SUPPOSED TO DESTROY, WE JUST HIGHLIGHT THE COMBOS
                else
                {
                    // Highlight mode only changes animations; Update's highlight pass repeats this
                    // every frame.
                    for (int i = b.m_nRow; i > b.m_nRow - diagnolCounter; i--)
                    {
                        m_BubbleArray[i, diagnolCol].SetCurrentAnim(Bubble.BubbleAnimations.BUBBLE_COMBOABLE);
                        diagnolCol--;
                    }
                    diagnolCol = b.m_nCol;
                    for (int i = b.m_nRow; i < b.m_nRow + oppositeDiagnolCounter; i++)
                    {
                        m_BubbleArray[i, diagnolCol].SetCurrentAnim(Bubble.BubbleAnimations.BUBBLE_COMBOABLE);
                        diagnolCol++;
                    }
                    bBubbleDestroyed = true;
                }
            }

            //this takes care of the diagnol going the other way
            diagnolCol = b.m_nCol + 1;
            // Second diagonal, running up-right and down-left. The counters restart at 1 so this
            // line is measured on its own.
            diagnolRow = b.m_nRow - 1;
            // counter keeps the first diagonal's length before the counters restart.
            counter = totalDiagnolCounter;
            oppositeDiagnolCounter = 1;
            diagnolCounter = 1;
            totalDiagnolCounter = diagnolCounter + oppositeDiagnolCounter - 1;

            // Up-right: the row drops and the column rises by one per step.
            while (diagnolCol < m_nNumCols && diagnolRow >= 0 &&
                IsNodeNull(m_BubbleArray[diagnolRow, diagnolCol]) == false &&
                m_BubbleArray[diagnolRow, diagnolCol].BubbleColorMatches(b.m_BubbleColor, true))
            {

                diagnolCounter++;
                diagnolRow--;
                diagnolCol++;
            }

            //Used to check diagonal in opposite direction of previous direction
            diagnolCol = b.m_nCol - 1;
            diagnolRow = b.m_nRow + 1;

            // Down-left: the row rises and the column drops by one per step.
            while (diagnolCol >= 0 && diagnolRow < m_nNumRows
                && IsNodeNull(m_BubbleArray[diagnolRow, diagnolCol]) == false &&
                m_BubbleArray[diagnolRow, diagnolCol].BubbleColorMatches(b.m_BubbleColor, true))
            {

                oppositeDiagnolCounter++;
                diagnolRow++;
                diagnolCol--;
            }

            diagnolCol = b.m_nCol;
            totalDiagnolCounter = diagnolCounter + oppositeDiagnolCounter - 1;


            // Same handling as the first diagonal, with the column stepping right on the way up
            // and left on the way down. If both diagonals qualify, b is marked by each of them.
            if (totalDiagnolCounter >= GameVariables.BUBBLES_TO_MAKE_COMBO)
            {
                if (bDestoryBubbles == true)
                {
                    AddInventoryObjective(b.m_BubbleColor, CalculateInventoryAddition(totalDiagnolCounter));
                    m_BubbleInventory.ChangeBubbleColorCount(b.m_BubbleColor, false, CalculateInventoryAddition(totalDiagnolCounter));
                    if (totalDiagnolCounter > m_nDiagnolScoreCounter)
                    {
                        m_nDiagnolScoreCounter = totalDiagnolCounter;
                    }
                    bBubbleDestroyed = true;
                    // Example: b at row 6, col 2 with diagnolCounter 3 marks (6,2), (5,3) and
                    // (4,4).
                    for (int i = b.m_nRow; i > b.m_nRow - diagnolCounter; i--)
                    {
                        if (i != b.m_nRow)
                        {
                            m_BubbleArray[i, diagnolCol].SetLightning(Bubble.LightningType.LIGHTNING_DIAG_UP_RIGHT);
                        }
                        m_BubbleArray[i, diagnolCol].MarkForDeletion(true, false);
                        diagnolCol++;
                    }

                    diagnolCol = b.m_nCol;

                    for (int i = b.m_nRow; i < b.m_nRow + oppositeDiagnolCounter; i++)
                    {
                        if (i != b.m_nRow)
                        {
                            m_BubbleArray[i, diagnolCol].SetLightning(Bubble.LightningType.LIGHTNING_DIAG_DOWN_LEFT);
                        }
                        m_BubbleArray[i, diagnolCol].MarkForDeletion(true, false);
                        diagnolCol--;
                    }
                }//if we are not destroying, we are just changing the animations to combo-ready animation for hightlighting purposes
                else
                {
                    for (int i = b.m_nRow; i > b.m_nRow - diagnolCounter; i--)
                    {
                        m_BubbleArray[i, diagnolCol].SetCurrentAnim(Bubble.BubbleAnimations.BUBBLE_COMBOABLE);
                        diagnolCol++;
                    }

                    diagnolCol = b.m_nCol;

                    for (int i = b.m_nRow; i < b.m_nRow + oppositeDiagnolCounter; i++)
                    {
                        m_BubbleArray[i, diagnolCol].SetCurrentAnim(Bubble.BubbleAnimations.BUBBLE_COMBOABLE);
                        diagnolCol--;
                    }
                    bBubbleDestroyed = true;

                }
            }

            // The longer of the two diagonals through b is the line the objective counts.
            counter = Math.Max(counter, totalDiagnolCounter);

            // The highlight pass runs every frame, so only a destroying pass counts.
            if (bDestoryBubbles == true)
            {
                AddComboObjective(counter);
            }

            return bBubbleDestroyed;
        }

        //bDestoryBubbles is a flag that tells us if we just highlight the combos, or just outright destroy them.
        public bool BubbleComboColumn(Bubble b, bool bDestoryBubbles)
        {
            // Same scheme as the diagonals, applied vertically: back counts matching cells above b
            // in its column, front counts those below, and both counts include b.
            int col = b.m_nCol;
            int row = b.m_nRow - 1;
            int frontComboStreak = 1;
            int backComboStreak = 1;
            int comboObjectiveStreak = backComboStreak + frontComboStreak - 1;
            bool bBubbleDestroyed = false;

            if (IsNodeNull(b))
            {
                return false;
            }

            //BACK COMBOS
            while (row >= 0 && IsNodeNull(m_BubbleArray[row, col]) == false &&
                m_BubbleArray[row, col].BubbleColorMatches(b.m_BubbleColor, true))
            {
                backComboStreak++;
                row--;
            }
            //FRONT COMBOS
            row = b.m_nRow + 1;
            // Walks down from b. With two matches above and one below, the streak is 3 + 2 - 1 =
            // 4.
            while (row < m_nNumRows && IsNodeNull(m_BubbleArray[row, col]) == false &&
                m_BubbleArray[row, col].BubbleColorMatches(b.m_BubbleColor, true))
            {
                frontComboStreak++;
                row++;
            }
            comboObjectiveStreak = backComboStreak + frontComboStreak - 1;
            //IF WE HAVE MORE THAN 3 BUBBLES THAT'LL MATCH IN THIS COLUMN.
            if (comboObjectiveStreak >= GameVariables.BUBBLES_TO_MAKE_COMBO)
            {
                // A column line refills the inventory, counts for the objective and marks every
                // cell, giving column lightning to all but b.
                if (bDestoryBubbles == true)
                {
                    this.AddInventoryObjective(b.m_BubbleColor, CalculateInventoryAddition(comboObjectiveStreak));
                    m_BubbleInventory.ChangeBubbleColorCount(b.m_BubbleColor, false, CalculateInventoryAddition(comboObjectiveStreak));
                    // Stores this line's length directly, so when several column lines form in one
                    // frame the last one sets the multiplier.
                    m_nColumnScoreCounter = comboObjectiveStreak;
                    bBubbleDestroyed = true;

                    // Marks from b upward for backComboStreak cells, then from b downward; b is
                    // marked in both loops.
                    for (int r = b.m_nRow; r > b.m_nRow - backComboStreak; r--)
                    {
                        if (r != b.m_nRow)
                        {
                            m_BubbleArray[r, col].SetLightning(Bubble.LightningType.LIGHNTING_COL);
                        }
                        m_BubbleArray[r, col].MarkForDeletion(true, false);
                    }

                    for (int r = b.m_nRow; r < b.m_nRow + frontComboStreak; r++)
                    {
                        if (r != b.m_nRow)
                        {
                            m_BubbleArray[r, col].SetLightning(Bubble.LightningType.LIGHNTING_COL);
                        }
                        m_BubbleArray[r, col].MarkForDeletion(true, false);
                    }
                }
                else//if we are not destroying, we are just changing the animation to combo-ready animation for highlighting purposes
                {
                    // Highlight mode only sets the comboable animation on the same cells.
                    for (int r = b.m_nRow; r > b.m_nRow - backComboStreak; r--)
                    {
                        m_BubbleArray[r, col].SetCurrentAnim(Bubble.BubbleAnimations.BUBBLE_COMBOABLE);
                    }

                    for (int r = b.m_nRow; r < b.m_nRow + frontComboStreak; r++)
                    {
                        m_BubbleArray[r, col].SetCurrentAnim(Bubble.BubbleAnimations.BUBBLE_COMBOABLE);
                    }
                }
            }

            // The highlight pass runs every frame, so only a destroying pass counts.
            if (bDestoryBubbles == true)
            {
                AddComboObjective(comboObjectiveStreak);
            }

            return bBubbleDestroyed;
        }

        //bDestoryBubbles is a flag that tells us if we just highlight the combos, or just outright destroy them.
        public bool BubbleComboRow(Bubble.BubbleColor color, int row, bool bDestoryBubbles)
        {
            // Finds one contiguous run of color in the given row, scanning left to right and
            // recording the run's columns in m_ColSaver. A match extends the run if it is the
            // first match or its left neighbor is already in the run. Otherwise, a run still
            // shorter than the combo length is dropped and restarts here, while a run already long
            // enough ignores later matches.
            int rowComboCounter = 0;
            bool bBubbleDestroyed = false;
            for (int c = 0; c < m_nNumCols; c++)
            {
                if (IsNodeNull(m_BubbleArray[row, c]) == false)
                {
                    // In destroy mode every bubble in the row gets row lightning, whether or not
                    // it matches or joins the run.
                    if (bDestoryBubbles == true)
                    {
                        m_BubbleArray[row, c].SetLightning(Bubble.LightningType.LIGHTNING_ROW);
                    }
                }

                if (IsNodeNull(m_BubbleArray[row, c]) == false &&
                    m_BubbleArray[row, c].BubbleColorMatches(color, true))
                {
                    // Column 0 is always reached with rowComboCounter still 0, so the
                    // short-circuit keeps c - 1 from being read there. Example with a combo length
                    // of 3: colors R R B R R R give counts 1 and 2, then a restart at column 3
                    // with counts 1, 2, 3, so columns 3-5 form the run.
                    if (rowComboCounter == 0 || m_ColSaver[c - 1] > -1)
                    {
                        rowComboCounter += 1;
                        m_ColSaver[c] = c;
                    }
                    else if (rowComboCounter < GameVariables.BUBBLES_TO_MAKE_COMBO)
                    {
                        // Clearing wipes the broken run's columns, so only the new run stays
                        // recorded.
                        ClearColSaver();
                        rowComboCounter = 1;
                        m_ColSaver[c] = c;
                    }
                }
            }

            // A run of at least the combo length is marked in destroy mode or highlighted
            // otherwise. Each recorded entry is reset to -1 as it is read.
            if (rowComboCounter >= GameVariables.BUBBLES_TO_MAKE_COMBO)
            {
                if (bDestoryBubbles == true)
                {
                    // The row line's length becomes the bottom-row multiplier in CalculateScore,
                    // and the fired color gets the usual inventory refill.
                    m_nBottomRowScoreCounter = rowComboCounter;
                    m_BubbleInventory.ChangeBubbleColorCount(color, false, CalculateInventoryAddition(rowComboCounter));
                    bBubbleDestroyed = true;
                    for (int col = 0; col < m_nNumCols; col++)
                    {
                        if (m_ColSaver[col] > -1)
                        {
                            m_BubbleArray[row, col].MarkForDeletion(true, false);
                        }
                        m_ColSaver[col] = -1;
                    }
                }
                else//if we are not destroying, we are just changing the animation for combo-ready animation for highlighting purposes
                {
                    for (int col = 0; col < m_nNumCols; col++)
                    {
                        if (m_ColSaver[col] > -1)
                        {
                            m_BubbleArray[row, col].SetCurrentAnim(Bubble.BubbleAnimations.BUBBLE_COMBOABLE);
                        }

                        m_ColSaver[col] = -1;
                    }
                }
            }

            // Restores the all -1 state for the next call. This matters when no run reached the
            // combo length, because then the loops above did not reset the entries.
            ClearColSaver();

            return bBubbleDestroyed;
        }

        //Bubble Combo Helper Functions.
        //===============================
        private void ClearColSaver()
        {
            // Sets every column back to -1, the "not in a run" state BubbleComboRow relies on.
            for (int col = 0; col < m_nNumCols; col++)
            {
                m_ColSaver[col] = -1;
            }
        }

        //This method will destroy the bubble in the row that the player has highlighted.
        public void DestroyBubbleByColor(Bubble.BubbleColor color)
        {
            // Fires color at the selector row. The shot needs at least one bubble in the row whose
            // color matches exactly (BubbleColorMatches with false) and a nonzero
            // GetTotalColorCount(true); otherwise nothing happens, not even the sound.
            bool correctColor = false;
            int colIndex;
            for (colIndex = 0; colIndex < m_nNumCols; colIndex++)
            {
                if (IsNodeNull(m_BubbleArray[m_nRowSelectorRow, colIndex]) == false && m_BubbleArray[m_nRowSelectorRow, colIndex].BubbleColorMatches(color, false) == true)
                {
                    correctColor = true;
                    break;
                }
            }

            if (m_BubbleInventory.GetTotalColorCount(true) == 0 || correctColor == false)
            {
                return;
            }

            if (GameVariables.SOUND_ON)
            {
                GameVariables.soundBank.PlayCue("snd_RayGun");
            }

            // The lightning lasts 0.5 seconds on the row that was fired at.
            m_fRowLightningTimer = 0.5f;
            m_LightningRow = m_nRowSelectorRow;
            //sets the color of lightning to be played while the lightning is playing
            m_nColorBeingDestroyed = (int)color;

            // The inventory change for the shot itself is made before any combo below adds to the
            // inventory.
            m_BubbleInventory.ChangeBubbleColorCount(color, true, 1);

            // Called in destroy mode, so a fully matching row has already set
            // m_bBottomRowDestroyed and counted a bottom-row objective here, before either branch
            // runs.
            bool bSameColorRow = SameColorRow(m_nRowSelectorRow, color, true);

            //IF THE ROW IS NOT HOMOGENEOUS
            if (bSameColorRow == false)
            {
                bool bBubbleDestroyed = false;
                bool bComboRow;
                bool bComboColumn = false;
                bool bComboDiagnol = false;
                // Non-homogeneous row: the row run is checked once for the fired color. Then each
                // exact-color bubble in the row gets its own column and diagonal checks and is
                // marked according to its type.
                bComboRow = BubbleComboRow(color, m_nRowSelectorRow, true);
                for (int c = 0; c < m_nNumCols; c++)
                {
                    if (IsNodeNull(m_BubbleArray[m_nRowSelectorRow, c]) == false &&
                        m_BubbleArray[m_nRowSelectorRow, c].BubbleColorMatches(color, false))
                    {
                        // Cancer and bomb bubbles start no column or diagonal checks of their own.
                        if (m_BubbleArray[m_nRowSelectorRow, c].m_BubbleType != Bubble.BubbleType.BUBBLE_CANCER &&
                            m_BubbleArray[m_nRowSelectorRow, c].m_BubbleType != Bubble.BubbleType.BUBBLE_BOMB)
                        {
                            bComboColumn = BubbleComboColumn(m_BubbleArray[m_nRowSelectorRow, c], true);
                            bComboDiagnol = BubbleComboDiagnol(m_BubbleArray[m_nRowSelectorRow, c], true);
                        }
                        //IF STRIKING A CANCER BUBBLE
                        if (m_BubbleArray[m_nRowSelectorRow, c].m_BubbleType == Bubble.BubbleType.BUBBLE_CANCER)
                        {
                            // A struck cancer bubble is marked outright and sets m_bHitCancer,
                            // whatever the combos found.
                            m_BubbleArray[m_nRowSelectorRow, c].MarkForDeletion(true, false);
                            m_bHitCancer = true;
                        }//BUBBLE IS COMBO_ABLE (IT DEPENDS ON THE TYPE OF BUBBLE, FOR EXAMPLE, NORMAL BUBBLE REQUIRE COMBOS TO BE
                        //DELETED, BUT CANCER AND BOMBS CAN BE DELETED JUST BY STRIKING)
                        else if ((m_BubbleArray[m_nRowSelectorRow, c].m_BubbleType == Bubble.BubbleType.BUBBLE_COMBO_REQUIRED &&
                            (bComboRow || bComboColumn || bComboDiagnol))
                            || (m_BubbleArray[m_nRowSelectorRow, c].m_BubbleType == Bubble.BubbleType.BUBBLE_NORMAL ||
                                m_BubbleArray[m_nRowSelectorRow, c].m_BubbleType == Bubble.BubbleType.BUBBLE_WILDCARD
                                || m_BubbleArray[m_nRowSelectorRow, c].m_BubbleType == Bubble.BubbleType.BUBBLE_BOMB))
                        {
                            // Normal, wildcard and bomb bubbles of the fired color are marked on
                            // any hit. A combo-required bubble is marked only when the row run, or
                            // its own column or diagonal check run just above, found a line.
                            m_BubbleArray[m_nRowSelectorRow, c].MarkForDeletion(true, false);
                        }
                    }
                }
            }
            else//IF THE ROW IS HOMOGENEOUS
            {
                // A homogeneous row gives every color SAME_COLOR_ROW_COLOR_ADDER units and counts
                // them toward the inventory objective.
                for (int i = 0; i < (int)Bubble.BubbleColor.MAX_BUBBLE_COLORS; i++)
                {
                    //IF THE BOTTOM ROW IS DESTROYED, WE GET 2 SPECIAL BUBBLES OF EACH COLOR.
                    AddInventoryObjective((Bubble.BubbleColor)i, GameVariables.SAME_COLOR_ROW_COLOR_ADDER);
                    m_BubbleInventory.ChangeBubbleColorCount((Bubble.BubbleColor)i, false, GameVariables.SAME_COLOR_ROW_COLOR_ADDER);
                }

                //Since the player will enter in order to highlight, we need to take out 1 of the highlighted color
                //from the inventory.
                m_BubbleInventory.ChangeBubbleColorCount(color, false, 1);

                // Clears SAME_COLOR_ROW_COMBO rows: from the selector row down to the bottom, then
                // upward from just above the selector. With 10 rows, the selector on row 8 and a
                // count of 3, rows 8, 9 and then 7 are marked.
                int NumberOfRows = GameVariables.SAME_COLOR_ROW_COMBO;
                int startRow = m_nRowSelectorRow;
                bool startRowReachedBottom = false;
                int startRowCounter = 1;

                while (NumberOfRows > 0)
                {
                    for (int column = 0; column < m_nNumCols; column++)
                    {
                        if (IsNodeNull(m_BubbleArray[startRow, column]) == false)
                        {
                            m_BubbleArray[startRow, column].MarkForDeletion(true, true);
                        }
                    }

                    NumberOfRows--;
                    // Once the bottom row has been marked, startRowReachedBottom keeps the walk
                    // going upward one row at a time, with startRowCounter as the distance above
                    // the selector.
                    if (startRow >= (m_nNumRows - 1) || startRowReachedBottom == true)
                    {
                        startRow = m_nRowSelectorRow - startRowCounter;
                        startRowReachedBottom = true;
                        startRowCounter += 1;
                    }
                    else
                    {
                        startRow += 1;
                    }
                }

            }
        }

        /// <summary>
        /// Advances this board by one frame. It returns early when the player has lost, when the
        /// post-level timer expires, and throughout the 3.5 seconds of the start countdown, so
        /// nothing moves or spawns during those.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            if (m_bPlayerLost == true)
            {
                return;
            }
            m_fSecondsPassed += (float)gameTime.ElapsedGameTime.TotalSeconds;
            m_fDifficultTimer += (float)gameTime.ElapsedGameTime.TotalSeconds;

            // Counts the post-level timer down. When it expires, this frame ends early with
            // m_bPushLevelUpScreen raised.
            if (m_bUseLevelTimer == true)
            {
                m_fLevelTimer -= (float)gameTime.ElapsedGameTime.TotalSeconds;
                if (m_fLevelTimer <= 0)
                {
                    m_bPushLevelUpScreen = true;
                    m_bUseLevelTimer = false;
                    return;
                }
            }

            // Countdown: "3" for the first second, then "2", "1", and "Start!" from 3 seconds. At
            // 3.5 the timer is zeroed so the first spawn interval starts fresh, and that frame
            // still returns here.
            if (m_bGameJustStarted == true)
            {
                if (m_fSecondsPassed >= 3.5f)
                {
                    m_fSecondsPassed = 0;
                    m_bGameJustStarted = false;
                    m_SecondsBeforeGameStarts = "3";
                }
                else if (m_fSecondsPassed >= 3)
                {
                    m_SecondsBeforeGameStarts = "Start!";
                }
                else if (m_fSecondsPassed >= 2)
                {
                    m_SecondsBeforeGameStarts = "1";
                }
                else if (m_fSecondsPassed >= 1)
                {
                    m_SecondsBeforeGameStarts = "2";
                }

                return;
            }

            // Shot lightning countdown, clamped at 0 so Draw's above-0 check ends cleanly.
            m_fRowLightningTimer -= (float)gameTime.ElapsedGameTime.TotalSeconds;
            if (m_fRowLightningTimer < 0)
            {
                m_fRowLightningTimer = 0;
            }
            // One spawn per BUBBLE_SPAWN_TIME interval for the current difficulty. With an
            // interval of 0.9, a bubble appears about every 0.9 seconds of play.
            if (m_fSecondsPassed > GameVariables.BUBBLE_SPAWN_TIME[(int)GameVariables.GAME_DIFFICULTY])
            {
                if (m_bSpawnBubbles == true)
                {
                    CreateBubble();
                }
                m_nCurrentSpawnCol++;

                if (m_nCurrentSpawnCol >= m_nNumCols)
                {
                    m_nCurrentSpawnCol = 0;
                }

                //IF THE BUBBLE LIST COUNT DEPASSES THE AMOUNT OF ROW WE HAVE AVAILABLE,
                //THEN THE GAME IS OVER.
                if (m_BubbleList.Count > (m_nNumCols * m_nNumRows) || m_BubbleInventory.GetTotalInventoryCount() <= 0)
                {
                    // Game over when live bubbles outnumber the grid's cells or the inventory
                    // total is 0 or less. This path gives the same leftover bonus, save and Melvin
                    // word bubble as a landing above the top.
                    if (GameVariables.SOUND_ON)
                    {
                        GameVariables.soundBank.PlayCue("snd_GameOver");
                    }

                    m_bPlayerLost = true;
                    if (m_Score > 0)
                    {
                        m_Score += ((UInt64)m_BubbleInventory.GetTotalColorCount(false)) * 50;
                    }
                    FillOutSaveStruct();
                    m_GameplayScreen.m_Melvin.DisplayWordBubble(Melvin.WordBubbleStates.WORD_GAMEOVER, 2);
                }
                // The interval restarts from 0 after each check, whether or not a bubble spawned.
                m_fSecondsPassed = 0;
            }

            //DELETES THE BUBBLES THAT HAVE COMBO'ED AND REMOVES THE MAX AMOUNT OF ENERGY FROM THE INVENTORY
            for (int i = 0; i < m_BubbleList.Count; i++)
            {
                // For each bubble marked for deletion: a bomb whose combo was achieved explodes
                // first, the removal is counted for score and objectives, DetachNode releases the
                // bubbles above it, and DeleteBubble moves it to m_DestroyedList. Marks made by an
                // explosion are caught by this same loop, since it restarts from the start.
                if (m_BubbleList[i].m_bMarkedForDeletion == true)
                {
                    if (m_BubbleList[i].m_BubbleType == Bubble.BubbleType.BUBBLE_BOMB && m_BubbleList[i].m_BombInfo.m_bBombComboAchieved == true)
                    {
                        StartBombDestruction(m_BubbleList[i]);
                    }
                    m_nBubblesDestroyedPerFrame++;

                    this.AddBubbleObjective(m_BubbleList[i]);

                    DetachNode(m_BubbleList[i]);
                    DeleteBubble(m_BubbleList[i]);
                    // Restarting the scan at 0 is needed because DeleteBubble removes the bubble
                    // from m_BubbleList, which shifts every later index down by one. The loop's
                    // i++ brings -1 back to index 0.
                    i = -1;
                    continue;
                }
            }

            //UPDATES BUBBLE HIGHLIGHTS BY CALLING COMBO CHECKS.
            if (GameVariables.BUBBLE_HIGHLIGHTS_ON == true)
            {
                // Highlight checks run after deletions, so they see this frame's grid;
                // SetBubbleHighlights also checks the flag itself.
                SetBubbleHighlights();
            }

            //UPDATES THE BUBBLES ON THE SCREEN AND PERFORMS COLLISION DETECTION / STACKING LOGIC
            for (int x = 0; x < m_BubbleList.Count; x++)
            {
                // Tracks the smallest non-negative row of any live bubble. It is only lowered
                // here, and ResetGraph sets it back to m_nNumRows.
                if (this.m_GameplayScreen.m_nSmallestRow > m_BubbleList[x].m_nRow && m_BubbleList[x].m_nRow >= 0)
                {
                    this.m_GameplayScreen.m_nSmallestRow = m_BubbleList[x].m_nRow;
                }

                // After its own update, each bubble's animation is set back to idle unless the
                // bubble is infected.
                m_BubbleList[x].Update(gameTime, PLAYER_SPEEDING_DROP_RATE);
                if (m_BubbleList[x].m_CurrentAnimation != Bubble.BubbleAnimations.BUBBLE_INFECTED)
                {
                    m_BubbleList[x].SetCurrentAnim(Bubble.BubbleAnimations.BUBBLE_IDLE);
                }
                // Gives each cancer bubble its single chance to spread once it has settled.
                this.SpreadBubbleCancer(m_BubbleList[x]);

                for (int y = 0; y < m_BubbleList.Count; y++)
                {
                    //THIS LINE WILL DETECT THE COLLISION BETWEEN BLOCKS AND STACK THEM UP.
                    if (m_BubbleList[y].m_bMarkedForDeletion == false && m_BubbleList[x].DetectCollision(m_BubbleList[y]))
                    {
                        // Each collision with an unmarked bubble attaches this one. Several hits
                        // in one frame just rewrite the same cell and danger flag.
                        AttachNode(m_BubbleList[x]);
                    }
                }
            }

            //UPDATE BUBBLE STUFF
            //====================
            m_BubbleInventory.Update(gameTime);
            m_FeedBackText.Update(gameTime);
            //CALCULATES SCORE BASED ON CHECK ABOVE. 
            CalculateScore();

            //THIS IS USED TO UPDATE THE BUBBLE THAT WAS KILLED. SEE BUBBLE.CS TO SEE THE TRAINWRECK
            //OF A SET PROPOSING WHY WE NEED THIS LOOP.
            for (int i = 0; i < m_DestroyedList.Count; i++)
            {
                // Deleted bubbles keep updating until their destruction timer reaches 3, then
                // leave the list.
                m_DestroyedList[i].Update(gameTime, PLAYER_SPEEDING_DROP_RATE);
                //REMOVE THE BUBBLE
                if (m_DestroyedList[i].m_fDestructionTimer >= 3f)
                {
                    m_DestroyedList.Remove(m_DestroyedList[i]);
                }
            }

            // In objective mode a completed mission starts the next one, raises the level and
            // speeds up spawning.
            if (GameVariables.GAME_MODE == GameMode.GAMEMODE_OBJECTIVE)
            {
                m_GameObjective.Update(gameTime);
                //CHECK IF THE CURRENT RANDOM ASSIGNED MISSION HAS BEEN ACCOMPLISHED.
                if (m_GameObjective.IsObjectiveComplete() == true)
                {
                    m_GameObjective.StartNextMission();
                    m_Level++;
                    // The interval shrinks by SPAWN_TIME_MULTIPLIER of itself, so new = old * (1 -
                    // multiplier); with 0.1, an interval of 1.2 becomes 1.08. It is floored at 0.
                    // The array is shared through GameVariables, so the change lasts until
                    // ResetGraph(true).
                    GameVariables.BUBBLE_SPAWN_TIME[(int)GameVariables.GAME_DIFFICULTY] -= GameVariables.SPAWN_TIME_MULTIPLIER * GameVariables.BUBBLE_SPAWN_TIME[(int)GameVariables.GAME_DIFFICULTY];
                    if (GameVariables.BUBBLE_SPAWN_TIME[(int)GameVariables.GAME_DIFFICULTY] < 0)
                    {
                        GameVariables.BUBBLE_SPAWN_TIME[(int)GameVariables.GAME_DIFFICULTY] = 0;
                    }
                }
            }
            else if (GameVariables.GAME_MODE == GameMode.GAMEMODE_ARCADE)
            {
                // In arcade mode the level rises every LEVEL_UP_TIMER seconds of play, with the
                // same spawn speed-up.
                if (m_fDifficultTimer >= GameVariables.LEVEL_UP_TIMER)
                {
                    m_fDifficultTimer = 0;
                    m_Level++;
                    GameVariables.BUBBLE_SPAWN_TIME[(int)GameVariables.GAME_DIFFICULTY] -= GameVariables.SPAWN_TIME_MULTIPLIER * GameVariables.BUBBLE_SPAWN_TIME[(int)GameVariables.GAME_DIFFICULTY];
                    if (GameVariables.BUBBLE_SPAWN_TIME[(int)GameVariables.GAME_DIFFICULTY] < 0)
                    {
                        GameVariables.BUBBLE_SPAWN_TIME[(int)GameVariables.GAME_DIFFICULTY] = 0;
                    }
                }
            }

            // Mood from m_nSmallestRow: with 10 rows, a smallest row of 0-3 means panic, 4-5 means
            // tense, and 6 or more means calm.
            if (this.m_GameplayScreen.m_nSmallestRow < m_nNumRows * 0.4f)
            {
                this.m_GameplayScreen.m_CurrentEmotionalState = GameplayScreen.EmotionalGameState.EMOTIONAL_PANIC;
            }
            else if (this.m_GameplayScreen.m_nSmallestRow >= m_nNumRows * 0.4f && this.m_GameplayScreen.m_nSmallestRow < m_nNumRows * 0.6f)
            {
                this.m_GameplayScreen.m_CurrentEmotionalState = GameplayScreen.EmotionalGameState.EMOTIONAL_TENSE;
            }
            else
            {
                this.m_GameplayScreen.m_CurrentEmotionalState = GameplayScreen.EmotionalGameState.EMOTIONAL_CALM;
            }


            // The blink only runs while at least one column is flagged; when none are, the alpha
            // stays at its last value.
            bool bColumnInDanger = false;
            for (int i = 0; i < m_nNumCols; i++)
            {
                if (COL_IN_DANGER[i] == true)
                {
                    bColumnInDanger = true;
                }
            }

            if (bColumnInDanger == true)
            {
                m_fDangerTimer += (float)gameTime.ElapsedGameTime.TotalSeconds;
                if (m_fDangerTimer > 0.35f)
                {
                    m_fDangerTimer = 0;
                    if (COL_IN_DANGER_ALPHA == 255)
                    {
                        COL_IN_DANGER_ALPHA = 128;
                    }
                    else
                    {
                        COL_IN_DANGER_ALPHA = 255;
                    }
                }
            }

            //UPDATE THE INPUT AND THE MOVEMENT OF THE ROW BAR
            Input(gameTime);
            // Input is read last, so a shot's marks are removed and scored in the next Update. The
            // selector then slides toward any row change made this frame.
            UpdateRowSelector(gameTime, m_RowMovement);

        }

        public void LevelComplete()
        {
        }

        /// <summary>
        /// Ends a level. Every live bubble is marked so the next Update deletes them, a 3-second
        /// timer starts during which CalculateScore adds nothing, spawning stops until ResetGraph,
        /// and the spawn interval shrinks once more.
        /// </summary>
        public void SetupForNextLevel()
        {
            for (int i = 0; i < m_BubbleList.Count; i++)
            {
                m_BubbleList[i].MarkForDeletion(true, true);
            }
            // When this timer reaches 0, Update raises m_bPushLevelUpScreen.
            m_fLevelTimer = 3f;
            m_bUseLevelTimer = true;

            //GIVE ENERGY BONUS
            if (m_bPlayerLost == false)
            {
                // The bonus, 50 per inventory unit, goes into the level tally only, not m_Score;
                // 12 units give 600.
                m_CurrentLevelStats.m_nBonusEnergyPoints = m_BubbleInventory.GetTotalColorCount(false) * 50;
                this.m_CurrentLevelStats.m_CurrentLevelScore += (UInt64)m_CurrentLevelStats.m_nBonusEnergyPoints;
            }

            m_bPlayerLost = false;
            GameVariables.BUBBLE_SPAWN_TIME[(int)GameVariables.GAME_DIFFICULTY] -= GameVariables.SPAWN_TIME_MULTIPLIER * GameVariables.BUBBLE_SPAWN_TIME[(int)GameVariables.GAME_DIFFICULTY];
            if (GameVariables.BUBBLE_SPAWN_TIME[(int)GameVariables.GAME_DIFFICULTY] < 0)
            {
                GameVariables.BUBBLE_SPAWN_TIME[(int)GameVariables.GAME_DIFFICULTY] = 0;
            }

            // Stays off until ResetGraph turns it back on.
            m_bSpawnBubbles = false;

            if (GameVariables.SOUND_ON)
            {
                GameVariables.soundBank.PlayCue("snd_LevelComplete");
            }
        }

        /// <summary>
        /// Explodes a bomb into the row just below it. Each bubble there runs destroying column and
        /// diagonal checks from itself and is then marked outright. Every color then gains 3
        /// inventory units, and the bomb counts toward CalculateScore's 2000-point bonus.
        /// </summary>
        private void StartBombDestruction(Bubble b)
        {
            int targetRow = b.m_nRow + 1; //explosion target is one row right below bomb.
            if (targetRow > (m_nNumRows - 1))
            {
                // Clamps to the bottom row, so a bomb on row 9 of a 10-row board targets its own
                // row 9 instead of a row 10 that does not exist.
                targetRow = m_nNumRows - 1; //makes the explosion inclusive of bottom rows.
            }


            for (int col = 0; col < m_nNumCols; col++)
            {
                if (IsNodeNull(m_BubbleArray[targetRow, col]) == false)
                {
                    // These checks add their lines to the score counters and objectives as a
                    // normal shot does. Since this runs from Update's deletion loop, their marks
                    // are removed in the same frame.
                    BubbleComboColumn(m_BubbleArray[targetRow, col], true);
                    BubbleComboDiagnol(m_BubbleArray[targetRow, col], true);
                    m_BubbleArray[targetRow, col].MarkForDeletion(true, true);
                }
            }

            for (int k = 0; k < (int)Bubble.BubbleColor.MAX_BUBBLE_COLORS; k++)
            {
                m_BubbleInventory.ChangeBubbleColorCount((Bubble.BubbleColor)k, false, 3);
            }

            m_nBombDestroyedCount++;

            if (GameVariables.SOUND_ON)
            {
                GameVariables.soundBank.PlayCue("snd_BombExplosion");
            }
        }

        /// <summary>
        /// Lets a cancer bubble infect its neighbors once. It must be a cancer bubble, its
        /// m_fLandedTimer must be 0 or less, and m_HasSpread must be false. Easy, normal and hard
        /// difficulty infect 1, 2 and 3 neighbors.
        /// </summary>
        private void SpreadBubbleCancer(Bubble cancerBubble)
        {
            //CHECK IF STILL APPEARING, IF NOT, AND CANCER, AND HASN'T SPREAD, SPREAD.
            if (cancerBubble.m_BubbleType != Bubble.BubbleType.BUBBLE_CANCER
                || cancerBubble.m_fLandedTimer > 0 || cancerBubble.m_HasSpread == true)
            {
                return;
            }

            // Set before the attempts, so a cancer bubble with no eligible neighbors does not try
            // again next frame.
            cancerBubble.m_HasSpread = true;

            int rand;
            int numberOfBubbleToSpreadTo = 0;
            int cancerRow = cancerBubble.m_nRow;
            int cancerCol = cancerBubble.m_nCol;

            switch (GameVariables.GAME_DIFFICULTY)
            {

                case GameDifficulty.DIFFICULTY_EASY:
                    numberOfBubbleToSpreadTo = 1;
                    break;
                case GameDifficulty.DIFFICULTY_NORMAL:
                    numberOfBubbleToSpreadTo = 2;
                    break;
                case GameDifficulty.DIFFICULTY_HARD:
                    numberOfBubbleToSpreadTo = 3;
                    break;
            }

            Bubble TestBubble = null;
            // Picks random neighbors until enough are infected or 100 picks are used, so a bubble
            // with fewer eligible neighbors than its target stops after 100 picks. Only successful
            // infections advance i.
            for (int i = 0, infectCounter = 0; i < numberOfBubbleToSpreadTo && infectCounter < 100; infectCounter++)
            {
                // Values 0-2 pick the row above (left, same column, right), 3-4 the left and right
                // neighbors, and 5-7 the row below. Picks that fall off the board leave TestBubble
                // null.
                rand = m_Random.Next(8);
                TestBubble = null;
                int testRow = 0, testCol = 0;

                switch (rand)
                {

                    case 0:
                        testRow = cancerRow - 1;
                        testCol = cancerCol - 1;
                        break;
                    case 1:
                        testRow = cancerRow - 1;
                        testCol = cancerCol;
                        break;
                    case 2:
                        testRow = cancerRow - 1;
                        testCol = cancerCol + 1;
                        break;
                    case 3:
                        testRow = cancerRow;
                        testCol = cancerCol - 1;
                        break;
                    case 4:
                        testRow = cancerRow;
                        testCol = cancerCol + 1;
                        break;
                    case 5:
                        testRow = cancerRow + 1;
                        testCol = cancerCol - 1;
                        break;
                    case 6:
                        testRow = cancerRow + 1;
                        testCol = cancerCol;
                        break;
                    case 7:
                        testRow = cancerRow + 1;
                        testCol = cancerCol + 1;
                        break;
                }
                if (testRow >= 0 && testRow < m_nNumRows
                    && testCol >= 0 && testCol < m_nNumCols)
                {
                    TestBubble = m_BubbleArray[testRow, testCol];
                }

                // Only an uninfected bubble that is neither cancer nor bomb gets infected. It
                // switches to the infected animation and is added to the cancer bubble's list.
                if (IsNodeNull(TestBubble) == false && TestBubble.m_bIsInfected == false &&
                    TestBubble.m_BubbleType != Bubble.BubbleType.BUBBLE_CANCER &&
                    TestBubble.m_BubbleType != Bubble.BubbleType.BUBBLE_BOMB)
                {
                    TestBubble.m_bIsInfected = true;
                    TestBubble.SetCurrentAnim(Bubble.BubbleAnimations.BUBBLE_INFECTED);
                    cancerBubble.m_InfectedBubbleList.Add(TestBubble);
                    i++;
                }
            }
        }

        /// <summary>
        /// Reads keyboard and gamepad once per frame and turns new presses into shots, selector
        /// moves and the speed-up flag. Within each input source, the else-if chains allow at most
        /// one action per frame.
        /// </summary>
        public void Input(GameTime gameTime)
        {
            input.Update();
            KeyboardState newKeyboardState = Keyboard.GetState();
            // This read is replaced inside the loop below, which picks the pad this board listens
            // to.
            GamePadState newGamePadState = GamePad.GetState((PlayerIndex)m_nGraphID);

            int nConnectedCount = 0;
            // Solo play takes the first connected pad. In two-player play board 0 takes the first
            // connected pad and board 1 the second; if no suitable pad is found, the state of the
            // last index checked is kept.
            for (int nPLayerIndex = 0; nPLayerIndex < InputState.MaxInputs; nPLayerIndex++)
            {
                if (GameVariables.IS_SOLO_GAME == true)
                {
                    newGamePadState = GamePad.GetState((PlayerIndex)nPLayerIndex);
                    if (newGamePadState.IsConnected)
                    {
                        break;
                    }
                    continue;
                }

                newGamePadState = GamePad.GetState((PlayerIndex)nPLayerIndex);
                if (newGamePadState.IsConnected == true)
                {
                    if (m_nGraphID == 0 || nConnectedCount != 0)
                    {
                        break;
                    }
                    nConnectedCount++;
                }
            }

            // Board 0 keys: W, D, S and A fire yellow, red, green and blue, and Left Ctrl and Left
            // Alt move the selector up and down within the board.
            if (m_nGraphID == 0)
            {
                if (this.PressBufferedKey(Keys.W, newKeyboardState, oldKeyboardState))
                {
                    DestroyBubbleByColor(Bubble.BubbleColor.BUBBLE_COLOR_YELLOW);
                }
                else if (this.PressBufferedKey(Keys.D, newKeyboardState, oldKeyboardState))
                {
                    DestroyBubbleByColor(Bubble.BubbleColor.BUBBLE_COLOR_RED);
                }
                else if (this.PressBufferedKey(Keys.S, newKeyboardState, oldKeyboardState))
                {
                    DestroyBubbleByColor(Bubble.BubbleColor.BUBBLE_COLOR_GREEN);
                }
                else if (this.PressBufferedKey(Keys.A, newKeyboardState, oldKeyboardState))
                {
                    DestroyBubbleByColor(Bubble.BubbleColor.BUBBLE_COLOR_BLUE);
                }
                else if (newKeyboardState.IsKeyDown(Keys.LeftControl) && oldKeyboardState.IsKeyUp(Keys.LeftControl))
                {
                    if (this.m_nRowSelectorRow > 0)
                    {
                        m_RowMovement = RowSelectorMovement.MOVEMENT_UP;
                        this.m_nRowSelectorRow--;
                    }
                }
                else if (newKeyboardState.IsKeyDown(Keys.LeftAlt) && oldKeyboardState.IsKeyUp(Keys.LeftAlt))
                {
                    if (this.m_nRowSelectorRow < (this.m_nNumRows - 1))
                    {
                        m_RowMovement = RowSelectorMovement.MOVEMENT_DOWN;
                        this.m_nRowSelectorRow++;
                    }
                }
            }

            // Arrow keys fire the same four colors on board 1, or on any board when only one
            // player is set. A single-player board 0 therefore answers to both key sets, and each
            // set can fire in the same frame.
            if (m_nGraphID == 1 || m_nNumPlayers == 1)
            {
                if (this.PressBufferedKey(Keys.Up, newKeyboardState, oldKeyboardState))
                {
                    DestroyBubbleByColor(Bubble.BubbleColor.BUBBLE_COLOR_YELLOW);
                }
                else if (this.PressBufferedKey(Keys.Right, newKeyboardState, oldKeyboardState))
                {
                    DestroyBubbleByColor(Bubble.BubbleColor.BUBBLE_COLOR_RED);
                }
                else if (this.PressBufferedKey(Keys.Down, newKeyboardState, oldKeyboardState))
                {
                    DestroyBubbleByColor(Bubble.BubbleColor.BUBBLE_COLOR_GREEN);
                }
                else if (this.PressBufferedKey(Keys.Left, newKeyboardState, oldKeyboardState))
                {
                    DestroyBubbleByColor(Bubble.BubbleColor.BUBBLE_COLOR_BLUE);
                }
            }

            // Solo play reads buttons through this board's InputState with its own new-press
            // check, and plays a move sound when the selector moves.
            if (GameVariables.IS_SOLO_GAME == true)
            {
                if (input.IsNewButtonPress(Buttons.Y))
                {
                    DestroyBubbleByColor(Bubble.BubbleColor.BUBBLE_COLOR_YELLOW);
                }
                else if (input.IsNewButtonPress(Buttons.B))
                {
                    DestroyBubbleByColor(Bubble.BubbleColor.BUBBLE_COLOR_RED);
                }
                else if (input.IsNewButtonPress(Buttons.A))
                {
                    DestroyBubbleByColor(Bubble.BubbleColor.BUBBLE_COLOR_GREEN);
                }
                else if (input.IsNewButtonPress(Buttons.X))
                {
                    DestroyBubbleByColor(Bubble.BubbleColor.BUBBLE_COLOR_BLUE);
                }
                else if (input.IsNewButtonPress(Buttons.LeftThumbstickUp) ||
                         input.IsNewButtonPress(Buttons.DPadUp))
                {
                    if (this.m_nRowSelectorRow > 0)
                    {
                        m_RowMovement = RowSelectorMovement.MOVEMENT_UP;
                        this.m_nRowSelectorRow--;

                        if (GameVariables.IS_SOLO_GAME == true)
                        {
                            if (GameVariables.SOUND_ON)
                            {
                                GameVariables.soundBank.PlayCue("snd_RayGunMove");
                            }
                        }
                    }
                }
                else if (input.IsNewButtonPress(Buttons.LeftThumbstickDown) || input.IsNewButtonPress(Buttons.DPadDown))
                {
                    if (this.m_nRowSelectorRow < (this.m_nNumRows - 1))
                    {
                        m_RowMovement = RowSelectorMovement.MOVEMENT_DOWN;
                        this.m_nRowSelectorRow++;

                        if (GameVariables.IS_SOLO_GAME == true)
                        {
                            if (GameVariables.SOUND_ON)
                            {
                                GameVariables.soundBank.PlayCue("snd_RayGunMove");
                            }
                        }
                    }
                }

                // Holding the right trigger speeds up falling bubbles for as long as it is down.
                if (input.IsButtonDown(Buttons.RightTrigger))
                {
                    this.PLAYER_SPEEDING_DROP_RATE = true;
                }
                else
                {
                    this.PLAYER_SPEEDING_DROP_RATE = false;
                }
            }
            else
            {


                // Two-player boards read the pad chosen above and detect new presses against last
                // frame's state of that pad.
                if (PressBufferedButton(Buttons.Y, newGamePadState, oldGamePadState))
                {
                    DestroyBubbleByColor(Bubble.BubbleColor.BUBBLE_COLOR_YELLOW);
                }
                else if (PressBufferedButton(Buttons.B, newGamePadState, oldGamePadState))
                {
                    DestroyBubbleByColor(Bubble.BubbleColor.BUBBLE_COLOR_RED);
                }
                else if (PressBufferedButton(Buttons.A, newGamePadState, oldGamePadState))
                {
                    DestroyBubbleByColor(Bubble.BubbleColor.BUBBLE_COLOR_GREEN);
                }
                else if (PressBufferedButton(Buttons.X, newGamePadState, oldGamePadState))
                {
                    DestroyBubbleByColor(Bubble.BubbleColor.BUBBLE_COLOR_BLUE);
                }
                else if (PressBufferedButton(Buttons.LeftThumbstickUp, newGamePadState, oldGamePadState) ||
                         PressBufferedButton(Buttons.DPadUp, newGamePadState, oldGamePadState))
                {
                    if (this.m_nRowSelectorRow > 0)
                    {
                        m_RowMovement = RowSelectorMovement.MOVEMENT_UP;
                        this.m_nRowSelectorRow--;
                    }
                }
                else if (PressBufferedButton(Buttons.LeftThumbstickDown, newGamePadState, oldGamePadState) ||
                         PressBufferedButton(Buttons.DPadDown, newGamePadState, oldGamePadState))
                {
                    if (this.m_nRowSelectorRow < (this.m_nNumRows - 1))
                    {
                        m_RowMovement = RowSelectorMovement.MOVEMENT_DOWN;
                        this.m_nRowSelectorRow++;
                    }
                }

                if (newGamePadState.IsButtonDown(Buttons.RightTrigger))
                {
                    this.PLAYER_SPEEDING_DROP_RATE = true;
                }
                else
                {
                    this.PLAYER_SPEEDING_DROP_RATE = false;
                }
            }




            // Stored last so next frame's checks compare against this frame.
            oldKeyboardState = newKeyboardState;
            oldGamePadState = newGamePadState;

        }

        /// <summary>
        /// True only on the frame the key goes from up to down, so holding the key fires once.
        /// </summary>
        private bool PressBufferedKey(Keys key, KeyboardState newState, KeyboardState oldState)
        {
            return (newState.IsKeyDown(key) && oldState.IsKeyUp(key));
        }

        /// <summary>
        /// Same edge test, applied to a pad button.
        /// </summary>
        private bool PressBufferedButton(Buttons button, GamePadState newState, GamePadState oldstate)
        {
            return (newState.IsButtonDown(button) && oldstate.IsButtonUp(button));
        }

        private void UpdateRowSelector(GameTime gameTime, RowSelectorMovement rowMoverType)
        {

            // Called every frame with m_RowMovement. A 40-pixel step takes 14 frames: 13 moves
            // cover 39 pixels, and the 14th passes the target and snaps to it.
            switch (rowMoverType)
            {
                case RowSelectorMovement.MOVEMENT_NONE:
                    break;
                case RowSelectorMovement.MOVEMENT_UP:
                    m_RowSelectorPos.Y -= 3;
                    // The selector slides 3 pixels per frame toward row * BUBBLE_HEIGHT + offset and
                    // then snaps to it, so the row index changes at once while the sprite catches up.
                    if (m_RowSelectorPos.Y <= (m_nRowSelectorRow * GameVariables.BUBBLE_HEIGHT + rowSelectorOffset))
                    {
                        m_RowSelectorPos.Y = m_nRowSelectorRow * GameVariables.BUBBLE_HEIGHT + rowSelectorOffset;
                        m_RowMovement = RowSelectorMovement.MOVEMENT_NONE;
                    }
                    break;
                case RowSelectorMovement.MOVEMENT_DOWN:
                    m_RowSelectorPos.Y += 3;
                    if (m_RowSelectorPos.Y >= (m_nRowSelectorRow * GameVariables.BUBBLE_HEIGHT + rowSelectorOffset))
                    {
                        m_RowSelectorPos.Y = m_nRowSelectorRow * GameVariables.BUBBLE_HEIGHT + rowSelectorOffset;
                        m_RowMovement = RowSelectorMovement.MOVEMENT_NONE;
                    }
                    break;
            }
        }

        /// <summary>
        /// Draws live bubbles, then dying ones, the shot lightning, inventory, score, level, the
        /// start countdown, feedback text, the selector and, in objective mode, the objective
        /// panel.
        /// </summary>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            for (int i = 0; i < m_BubbleList.Count; i++)
            {
                m_BubbleList[i].Draw(gameTime, spriteBatch, m_BubbleList[i].m_Pos, COL_IN_DANGER, COL_IN_DANGER_ALPHA);
                
            }

            for (int i = 0; i < m_DestroyedList.Count; i++)
            {
                m_DestroyedList[i].Draw(gameTime, spriteBatch, m_DestroyedList[i].m_Pos, COL_IN_DANGER, COL_IN_DANGER_ALPHA);


            }
            // The lightning sprite advances here in Draw while the shot timer is above 0. It is
            // laid as m_nNumCols + 1 segments, each one sprite frame wide, with Y = frame height *
            // row + 30.
            if (m_fRowLightningTimer > 0.0f)
            {
                m_RowLightningTexture.Update(gameTime);
                for (int i = 0; i < (m_nNumCols + 1); i++)
                {
                    if (m_nGraphID == 0)
                    {
                        // Board 0 lays segments left to right, beginning one segment width to the
                        // left of the column origin.
                        float rowX = (float)i * m_RowLightningTexture.GetSingleFrame(0).m_Srcrect.Width + (m_nGraphID == 0 ? GameVariables.PLAYER_ONE_COL_POS.X :
                                                                                            GameVariables.PLAYER_TWO_COL_POS.X);
                        rowX -= m_RowLightningTexture.GetSingleFrame(0).m_Srcrect.Width;
                        float rowY = m_RowLightningTexture.GetSingleFrame(0).m_Srcrect.Height * m_LightningRow + 30;
                        m_RowLightningTexture.Draw(spriteBatch, new Vector2(rowX, rowY), Color.White, 0, new Vector2(1, 1), new Vector2(1, 1), m_RowSelectorSpriteEffects, 0.79f);
                    }
                    else
                    {
                        // Board 1 lays segments right to left, starting one segment width in from
                        // x = 912.
                        float rowX = (float)(912 - m_RowLightningTexture.GetSingleFrame(0).m_Srcrect.Width - i * m_RowLightningTexture.GetSingleFrame(0).m_Srcrect.Width);
                        float rowY = m_RowLightningTexture.GetSingleFrame(0).m_Srcrect.Height * m_LightningRow + 30;
                        m_RowLightningTexture.Draw(spriteBatch, new Vector2(rowX, rowY), Color.White, 0, new Vector2(1, 1), new Vector2(1, 1), m_RowSelectorSpriteEffects, 0.79f);
                    }
                }
            }

            m_BubbleInventory.Draw(gameTime, spriteBatch);
            // Score text is right-aligned: its measured width is subtracted so the string ends at
            // the configured position. The level text below works the same way.
            Vector2 pos = m_nGraphID == 0 ? GameVariables.PLAYER_ONE_SCORE_POS : GameVariables.PLAYER_TWO_SCORE_POS;
            pos.X -= m_BubbleInventory.m_SpriteFont.MeasureString(m_Score.ToString()).X;
            spriteBatch.DrawString(m_BubbleInventory.m_SpriteFont, m_Score.ToString(), pos, Color.Black);

            Vector2 levelPos = m_nGraphID == 0 ? GameVariables.PLAYER_ONE_LEVEL_POS : GameVariables.PLAYER_TWO_LEVEL_POS;
            levelPos.X -= m_BubbleInventory.m_SpriteFont.MeasureString(m_Level.ToString()).X;
            spriteBatch.DrawString(m_BubbleInventory.m_SpriteFont, m_Level.ToString(), levelPos, Color.Black);

            if (m_bGameJustStarted == true)
            {
                // The countdown is centered horizontally on this board at y = 350.
                pos.Y = 350;
                pos.X = m_nGraphID == 0 ? m_GameplayScreen.gameBoardPos[0].X : m_GameplayScreen.gameBoardPos[1].X;
                pos.X += m_GameplayScreen.gameBoard.Width / 2;
                pos.X -= GameVariables.HUGE_FONT.MeasureString(m_SecondsBeforeGameStarts).X / 2;
                spriteBatch.DrawString(GameVariables.HUGE_FONT, m_SecondsBeforeGameStarts, pos, Color.White);
            }

            m_FeedBackText.Draw(gameTime, spriteBatch);
            // The selector is drawn at layer depth 0.6, against 0.79 for the lightning.
            m_RowSelectorTexture.Draw(spriteBatch, m_RowSelectorPos, Color.White, 0, new Vector2(1, 1), new Vector2(1, 1), m_RowSelectorSpriteEffects, 0.6f);

            if (GameVariables.GAME_MODE == GameMode.GAMEMODE_OBJECTIVE)
            {
                m_GameObjective.Draw(gameTime, spriteBatch);
            }
        }

        /// <summary>
        /// Deletes whatever bubble sits in a grid cell: it moves to m_DestroyedList, leaves
        /// m_BubbleList, and the cell is emptied. A negative row or an empty cell does nothing.
        /// </summary>
        public void DeleteBubble(int row, int col)
        {
            if (row >= 0)
            {
                if (IsNodeNull(m_BubbleArray[row, col]) == false)
                {
                    m_DestroyedList.Add(m_BubbleArray[row, col]);
                    m_BubbleList.Remove(m_BubbleArray[row, col]);
                    m_BubbleArray[row, col] = null;
                }
            }
        }

        /// <summary>
        /// Moves b to m_DestroyedList and out of m_BubbleList whether or not it is in the grid. It
        /// then empties the cell at b's position when both indices are non-negative, whichever
        /// bubble that cell holds.
        /// </summary>
        public void DeleteBubble(Bubble b)
        {
            m_DestroyedList.Add(b);
            m_BubbleList.Remove(b);

            if (b.m_nRow >= 0 && b.m_nCol >= 0)
            {
                if (IsNodeNull(m_BubbleArray[b.m_nRow, b.m_nCol]) == false)
                {
                    m_BubbleArray[b.m_nRow, b.m_nCol] = null;
                }
            }
        }

        /// <summary>
        /// True only when every column of the row holds a bubble matching color (BubbleColorMatches
        /// with true), so any empty cell makes it false. In destroy mode a full match also counts a
        /// bottom-row objective and sets m_bBottomRowDestroyed; in highlight mode it has no side
        /// effects.
        /// </summary>
        public bool SameColorRow(int row, Bubble.BubbleColor color, bool bDestoryBubbles)
        {
            int rowCounter = 0;
            //grab the row and check if its all the same
            for (int c = 0; c < m_nNumCols; c++)
            {
                if (IsNodeNull(m_BubbleArray[row, c]) == false && m_BubbleArray[row, c].BubbleColorMatches(color, true) == true)
                {
                    rowCounter++;
                }
            }

            if (rowCounter == m_nNumCols)
            {
                if (bDestoryBubbles == true)
                {
                    AddComboObjective(0);
                    m_bBottomRowDestroyed = true;
                }
                else
                {
                    return true;
                }
            }
            if (rowCounter != m_nNumCols)
            {
                return false;
            }

            return true;
        }

        public bool IsNodeNull(Bubble b)
        {
            if (b == null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the board to a fresh start. bResetSpawnTimes true also zeroes score and level
        /// and restores the global spawn intervals; false keeps the score and raises the level by
        /// one.
        /// </summary>
        public void ResetGraph(bool bResetSpawnTimes)
        {
            // Empties the grid cells of live bubbles, so it has to run before m_BubbleList is
            // cleared.
            for (int i = 0; i < m_BubbleList.Count; i++)
            {
                if (IsNodeNull(m_BubbleList[i]) == false)
                {
                    if (m_BubbleList[i].m_nRow > -1)
                    {
                        m_BubbleArray[m_BubbleList[i].m_nRow,
                            m_BubbleList[i].m_nCol] = null;
                    }
                }
            }
            m_DestroyedList.Clear();
            m_bSpawnBubbles = true;
            m_BubbleList.Clear();
            m_BubbleInventory.ResetInventory();
            m_bPlayerLost = false;
            m_nCurrentSpawnCol = 0;
            m_bUseLevelTimer = false;
            m_bPushLevelUpScreen = false;
            m_bGameJustStarted = true;
            m_SecondsBeforeGameStarts = "3";
            m_fDifficultTimer = 0;
            m_fSecondsPassed = 0;
            m_bHitCancer = false;
            // m_nNumRows is larger than any row index, so the first bubble seen in Update lowers
            // it.
            m_GameplayScreen.m_nSmallestRow = m_nNumRows;

            //THE COMBO COUNTERS FOR SCORE
            m_nColumnScoreCounter = 0;
            m_nDiagnolScoreCounter = 0;
            m_nBottomRowScoreCounter = 0;
            m_bBottomRowDestroyed = false;
            m_fLevelTimer = 0;

            m_nBubblesDestroyedPerFrame = 0;
            m_nDiagnolComboCounter = 0;
            m_nBottomRowComboCounter = 0;
            m_nColumnComboCounter = 0;
            m_nDestroyedBubbleCount = 0;
            m_nBombDestroyedCount = 0;

            m_nScoreCounter = 0;
            m_nInventoryCounter = 0;

            m_Random = new Random();

            m_SaveGame = new TopTenEntry();

            m_FeedBackText.ResetTextAndTime(null, -1);
            //RESETS THE ROW SELECTOR POSITIONS
            m_RowMovement = RowSelectorMovement.MOVEMENT_NONE;
            m_nRowSelectorRow = m_nNumRows - 1;


            m_nColorBeingDestroyed = 0;
            m_GameplayScreen.m_CurrentEmotionalState = GameplayScreen.EmotionalGameState.EMOTIONAL_CALM;
            m_GameplayScreen.m_Melvin.SetCurrentState(Melvin.MelvinStates.MELVIN_IDLE);

            m_CurrentLevelStats.m_CurrentLevelScore = 0;
            m_CurrentLevelStats.m_nBonusEnergyPoints = 0;

            //RESET THE ROWSELECTOR POSITIONS
            if (GameVariables.IS_SOLO_GAME == true)
            {
                m_RowSelectorPos = new Vector2(215, (m_nNumRows - 1) * GameVariables.BUBBLE_HEIGHT + rowSelectorOffset);
                m_nRowSelectorRow = m_nNumRows - 1;
            }
            else
            {
                if (m_nGraphID == 0)
                {
                    m_RowSelectorPos = new Vector2(27, (m_nNumRows - 1) * GameVariables.BUBBLE_HEIGHT + rowSelectorOffset); //STATIC POSITION FOR NOW C:
                    m_nRowSelectorRow = m_nNumRows - 1;
                }
                else
                {
                    m_RowSelectorPos = new Vector2(854, (m_nNumRows - 1) * GameVariables.BUBBLE_HEIGHT + rowSelectorOffset); //STATIC POSITION FOR NOW C:
                    m_nRowSelectorRow = m_nNumRows - 1;
                    m_RowSelectorSpriteEffects = SpriteEffects.FlipHorizontally;
                }
            }

            if (bResetSpawnTimes == true)
            {
                m_Score = 0;
                m_Level = 1;
                // One interval per difficulty index, overwriting the shrinking done by level-ups.
                GameVariables.BUBBLE_SPAWN_TIME[0] = 1.2f;
                GameVariables.BUBBLE_SPAWN_TIME[1] = 0.9f;
                GameVariables.BUBBLE_SPAWN_TIME[2] = 0.6f;
            }
            else
            {
                //when the player has lost and he chooses to continue to objective wanted 
                //mode, we increment the level by +1 from their last level.
                m_Level++;
            }

            //RESET OBJECTIVES
            if (m_GameObjective != null)
            {
                // Objective progress restarts from the first objective before StartNextMission
                // below.
                m_GameObjective.m_nAllMissionsCompletedCount = 0;
                m_GameObjective.CurrentObjective = GameObjectives.FIRST_OBJECTIVE;
            }

            m_ObjectiveBubbleColor = Bubble.BubbleColor.BUBBLE_COLOR_NONE;
            if (GameVariables.GAME_MODE == GameMode.GAMEMODE_OBJECTIVE)
            {
                m_GameObjective.StartNextMission();
            }

            //DANGER COLUMN FEATURE
            for (int i = 0; i < m_nNumCols; i++)
            {
                // Clears every danger flag; the line after restores full alpha for drawing.
                COL_IN_DANGER[i] = false;
            }
            this.COL_IN_DANGER_ALPHA = 255;
        }

        /// <summary>
        /// Turns the counters filled since the last call into points, then zeroes them. A
        /// bottom-row clear gives a flat 1000. Otherwise, points = removals * 10 * multiplier +
        /// 2000 per bomb, where the multiplier is the product of the column, diagonal and row
        /// counters with 0 counted as 1, plus 2000 more when all three counters are positive.
        /// </summary>
        private void CalculateScore()
        {
            // Returns before the reset block, so while the post-level timer runs the counters are
            // left as they are.
            if (this.m_bUseLevelTimer == true)
            {
                return;
            }

            ulong addToScore = 0;
            if (m_bBottomRowDestroyed == true)
            {
                addToScore = 1000;
                m_Score += addToScore;

                m_GameplayScreen.m_Melvin.DisplayWordBubble(Melvin.WordBubbleStates.WORD_WAYCOOL, 2);
                if (GameVariables.SOUND_ON)
                {
                    GameVariables.soundBank.PlayCue("snd_BottomRowCombo");
                }
            }
            else
            {
                // Example: 4 removals with a column line of 3 and no other lines give a multiplier
                // of 3 * 1 * 1 = 3 and 4 * 30 = 120 points; with a diagonal of 4 as well, the
                // multiplier is 12.
                int rowMultipliers = (m_nColumnScoreCounter > 0 ? m_nColumnScoreCounter : 1) *
                (m_nDiagnolScoreCounter > 0 ? m_nDiagnolScoreCounter : 1) *
                (m_nBottomRowScoreCounter > 0 ? m_nBottomRowScoreCounter : 1);

                addToScore = (System.UInt64)(m_nBubblesDestroyedPerFrame * (10 * rowMultipliers) + 2000 * m_nBombDestroyedCount);

                m_Score += addToScore;

                if (m_nColumnScoreCounter > 0 && m_nDiagnolScoreCounter > 0 && m_nBottomRowScoreCounter > 0)
                {
                    addToScore += 2000;
                    m_Score += 2000;
                }

                //IF WE SCORE
                if (GameVariables.SOUND_ON && addToScore > 0)
                {
                    // The combo cue plays when any line counter is positive and the plain destroy
                    // cue otherwise, and only when points were added.
                    if (m_nColumnScoreCounter > 0 || m_nDiagnolScoreCounter > 0 || m_nBottomRowScoreCounter > 0)
                    {
                        GameVariables.soundBank.PlayCue("snd_BubbleCombo");
                    }
                    else
                    {
                        GameVariables.soundBank.PlayCue("snd_BubbleDestroy");
                    }
                }
            }
            // Zeroing runs in both branches, so a bottom-row frame discards its bomb and removal
            // counts.
            m_nBubblesDestroyedPerFrame = 0;
            m_nColumnScoreCounter = 0;
            m_nDiagnolScoreCounter = 0;
            m_nBottomRowScoreCounter = 0;
            m_nBombDestroyedCount = 0;
            m_bBottomRowDestroyed = false;
            m_bHitCancer = false;
            m_CurrentLevelStats.m_CurrentLevelScore += addToScore;

            // Melvin reacts to the points added this frame: 500-1499, 1500-2499, 2500-4999 and
            // 5000 or more pick WORD_WAYCOOL, WORD_GREAT, WORD_AWESOME and WORD_EXCELLENT. A
            // bottom-row clear of 1000 lands in the first band.
            if (addToScore >= 500 && addToScore < 1500)
            {
                m_GameplayScreen.m_Melvin.DisplayWordBubble(Melvin.WordBubbleStates.WORD_WAYCOOL, 2);
                m_GameplayScreen.m_Melvin.SetCurrentState(Melvin.MelvinStates.MEVLIN_HAPPY);
            }
            else if (addToScore >= 1500 && addToScore < 2500)
            {
                m_GameplayScreen.m_Melvin.DisplayWordBubble(Melvin.WordBubbleStates.WORD_GREAT, 2);
                m_GameplayScreen.m_Melvin.SetCurrentState(Melvin.MelvinStates.MEVLIN_HAPPY);
            }
            else if (addToScore >= 2500 && addToScore < 5000)
            {
                m_GameplayScreen.m_Melvin.DisplayWordBubble(Melvin.WordBubbleStates.WORD_AWESOME, 2);
                m_GameplayScreen.m_Melvin.SetCurrentState(Melvin.MelvinStates.MEVLIN_HAPPY);
            }
            else if (addToScore >= 5000)
            {
                m_GameplayScreen.m_Melvin.DisplayWordBubble(Melvin.WordBubbleStates.WORD_EXCELLENT, 2);
                m_GameplayScreen.m_Melvin.SetCurrentState(Melvin.MelvinStates.MEVLIN_HAPPY);
            }
        }

        /// <summary>
        /// Counts one line toward the current combo objective, in objective mode only.
        /// </summary>
        private void AddComboObjective(int comboCounter)
        {
            if (GameVariables.GAME_MODE != GameMode.GAMEMODE_OBJECTIVE)
            {
                return;
            }

            int levelAdditive = 0;
            // From level 25 the required line length is 4, and from level 50 it is 5.
            if (m_Level < 25)
            {
                levelAdditive = 0;
            }
            else if (m_Level < 50)
            {
                levelAdditive = 1;
            }
            else
            {
                levelAdditive = 2;
            }
            // Column and diagonal objectives need a line of at least NUM_BALLS_TO_COMBO plus the
            // level step. The current objective, not the calling method, decides which counter
            // moves.
            if (m_GameObjective.CurrentObjective == GameObjectives.DESTROY_COMBO_COLUMN_WITH_X_BALLS
                && comboCounter >= GameVariables.NUM_BALLS_TO_COMBO + levelAdditive)
            {
                m_nColumnComboCounter += 1;
            }
            else if (m_GameObjective.CurrentObjective == GameObjectives.DESTROY_COMBO_DIAGNOL_WITH_X_BALLS
                && comboCounter >= GameVariables.NUM_BALLS_TO_COMBO + levelAdditive)
            {
                m_nDiagnolComboCounter += 1;
            }
            else if (m_GameObjective.CurrentObjective == GameObjectives.DESTORY_BOTTOM_ROW_X_TIMES)
            {
                // Under the bottom-row objective every call counts, whatever comboCounter is.
                m_nBottomRowComboCounter += 1;
            }
        }

        /// <summary>
        /// Counts each deleted bubble toward the destroy objectives; the single-color one needs an
        /// exact match with m_ObjectiveBubbleColor.
        /// </summary>
        private void AddBubbleObjective(Bubble b)
        {
            if (GameVariables.GAME_MODE != GameMode.GAMEMODE_OBJECTIVE)
            {
                return;
            }

            if (m_GameObjective.CurrentObjective == GameObjectives.DESTROY_ANY_COLOR_X_TIMES)
            {
                m_nDestroyedBubbleCount += 1;
            }
            else if (m_GameObjective.CurrentObjective == GameObjectives.DESTROY_SINGLE_COLOR_X_TIMES &&
                      b.BubbleColorMatches(m_ObjectiveBubbleColor, false))
            {
                m_nDestroyedBubbleCount += 1;
            }
        }

        /// <summary>
        /// Counts one step per qualifying inventory gain toward the accumulate objectives; the
        /// single-color one needs the gained color to equal m_ObjectiveBubbleColor.
        /// </summary>
        private void AddInventoryObjective(Bubble.BubbleColor color, int additive)
        {
            if (GameVariables.GAME_MODE != GameMode.GAMEMODE_OBJECTIVE)
            {
                return;
            }

            if (m_GameObjective.CurrentObjective == GameObjectives.ACCUMULATE_X_NUMBER_ANY_COLOR_INVENTORY)
            {
                m_nInventoryCounter += 1;
            }
            else if (m_GameObjective.CurrentObjective == GameObjectives.ACCUMULATE_X_NUMBER_SINGLE_COLOR_INVENTORY
                     && color == m_ObjectiveBubbleColor)
            {
                m_nInventoryCounter += 1;
            }
        }

        /// <summary>
        /// Writes the final score, level and difficulty, under a fixed name, into slot m_nGraphID +
        /// 10 of the solo or team high-score table: slot 10 for board 0 and slot 11 for board 1.
        /// </summary>
        private void FillOutSaveStruct()
        {
            if (GameVariables.IS_SOLO_GAME == true)
            {
                GameVariables.HIGH_SCORE_ENTRY[m_nGraphID + 10].Name = "ACR";
                GameVariables.HIGH_SCORE_ENTRY[m_nGraphID + 10].Score = m_Score;
                GameVariables.HIGH_SCORE_ENTRY[m_nGraphID + 10].Level = m_Level;
                GameVariables.HIGH_SCORE_ENTRY[m_nGraphID + 10].Difficulty = GameVariables.GAME_DIFFICULTY;
            }
            else
            {
                GameVariables.HIGH_SCORE_ENTRY_TEAM[m_nGraphID + 10].Name = "ACR";
                GameVariables.HIGH_SCORE_ENTRY_TEAM[m_nGraphID + 10].Score = m_Score;
                GameVariables.HIGH_SCORE_ENTRY_TEAM[m_nGraphID + 10].Level = m_Level;
                GameVariables.HIGH_SCORE_ENTRY_TEAM[m_nGraphID + 10].Difficulty = GameVariables.GAME_DIFFICULTY;
            }
        }

        /// <summary>
        /// Reads the same slot that FillOutSaveStruct writes, from the table matching the play
        /// mode.
        /// </summary>
        public TopTenEntry GetPlayerSaveStruct()
        {
            if (GameVariables.IS_SOLO_GAME == true)
            {
                return GameVariables.HIGH_SCORE_ENTRY[m_nGraphID + 10];
            }
            else
            {
                return GameVariables.HIGH_SCORE_ENTRY_TEAM[m_nGraphID + 10];
            }
        }

        /// <summary>
        /// Sets comboable animations for the selector row each frame. A row that fully matches some
        /// color highlights the same rows a shot would clear, and the method stops there. Otherwise
        /// row, diagonal and column checks run in highlight mode from each bubble in the row, using
        /// that bubble's own color.
        /// </summary>
        private void SetBubbleHighlights()
        {
            if (GameVariables.BUBBLE_HIGHLIGHTS_ON == false)
            {
                return;
            }
            //SETS THE HIGHLIGHTS FOR EACH TYPE OF COUNT

            for (int i = 0; i < (int)Bubble.BubbleColor.MAX_BUBBLE_COLORS; i++)
            {
                // Colors are tried in enum order, and the first full match wins.
                if (SameColorRow(m_nRowSelectorRow, (Bubble.BubbleColor)i, false) == true)
                {
                    int NumberOfRows = GameVariables.SAME_COLOR_ROW_COMBO;
                    int startRow = m_nRowSelectorRow;
                    int startRowCounter = 1;
                    bool startRowReachedBottom = false;

                    while (NumberOfRows > 0)
                    {
                        for (int column = 0; column < m_nNumCols; column++)
                        {
                            if (IsNodeNull(m_BubbleArray[startRow, column]) == false)
                            {
                                m_BubbleArray[startRow, column].SetCurrentAnim(Bubble.BubbleAnimations.BUBBLE_COMBOABLE);
                            }
                        }

                        NumberOfRows--;

                        if (startRow >= (m_nNumRows - 1) || startRowReachedBottom == true)
                        {
                            startRow = m_nRowSelectorRow - startRowCounter;
                            startRowCounter += 1;
                            startRowReachedBottom = true;


                        }
                        else
                        {
                            startRow += 1;
                        }

                    }

                    return;
                }
            }


            //SETS THE HIGHLIGHTS IF THE RESULT OF SEARCH NEITHER YIELDED A HOMOGENEOUS ROW OR LOGICALLY ALIGNED BOMBS/CANCER
            for (int j = 0; j < m_nNumCols; j++)
            {
                if (IsNodeNull(m_BubbleArray[m_nRowSelectorRow, j]) == false)
                {
                    BubbleComboRow(m_BubbleArray[m_nRowSelectorRow, j].m_BubbleColor, m_nRowSelectorRow, false);
                    BubbleComboDiagnol(m_BubbleArray[m_nRowSelectorRow, j], false);
                    BubbleComboColumn(m_BubbleArray[m_nRowSelectorRow, j], false);
                }
            }
        }

        private int CalculateInventoryAddition(int comboCounter)
        {
            int addition = 0;
            // Runs of 3, 4, 5 and 6 refill 1, 3, 5 and 7; a run of 7 or more refills 9.
            if (comboCounter == 3)
            {
                addition = 1;
            }
            else if (comboCounter == 4)
            {
                addition = 3;
            }
            else if (comboCounter == 5)
            {
                addition = 5;
            }
            else if (comboCounter == 6)
            {
                addition = 7;
            }
            else if (comboCounter >= 7)
            {
                addition = 9;
            }
            // Counts below 3, including 0 and negatives, fall through and return 0.
            return addition;
        }

        /// <summary>
        /// Adds one bubble at the current spawn column. A roll of 0-999 is compared with stacked
        /// bands: combo-required, cancer, wildcard and bomb, with normal bubbles taking the rest.
        /// </summary>
        private void CreateBubble()
        {
            int chance = m_Random.Next(1000);
            int wildcardLevelStep = 0;
            int cancerLevelStep = 0;
            int bombLevelStep = 0;
            int wildcardSpawnChance = 25;
            int bombSpawnChance = 0;
            int comboRequiredChance = 50;
            int cancerSpawnChance = 0;

            switch (GameVariables.GAME_DIFFICULTY)
            {

                case GameDifficulty.DIFFICULTY_EASY:
                    cancerLevelStep = 2;
                    wildcardLevelStep = 5;
                    bombLevelStep = 2;
                    break;
                case GameDifficulty.DIFFICULTY_NORMAL:
                    cancerLevelStep = 2;
                    wildcardLevelStep = 4;
                    bombLevelStep = 2;
                    break;
                case GameDifficulty.DIFFICULTY_HARD:
                    cancerLevelStep = 3;
                    wildcardLevelStep = 3;
                    bombLevelStep = 3;
                    break;
            }
            // From level 4 the bands grow with the level. On normal at level 10, cancer is 25,
            // wildcard 25 + 40 = 65 and bomb 25, so rolls 0-49 are combo-required, 50-74 cancer,
            // 75-139 wildcard, 140-164 bomb and 165-999 normal. The bands can fill the whole
            // range: on hard at level 100 they total 985, leaving 15 rolls for normal bubbles.
            if (m_Level > 3)
            {
                cancerSpawnChance += ((int)m_Level * cancerLevelStep) + 5;
                wildcardSpawnChance += (int)m_Level * wildcardLevelStep;
                bombSpawnChance += ((int)m_Level * bombLevelStep) + 5;
            }



            // Combo-required bubbles take a random texture from BUBBLE_TYPE_TEXTURE.
            if (chance < comboRequiredChance)
            {
                m_BubbleList.Add(new Bubble(GameVariables.BUBBLE_TYPE_TEXTURE[m_Random.Next((int)Bubble.BubbleColor.MAX_BUBBLE_COLORS)], m_nCurrentSpawnCol, m_nGraphID,
                    Bubble.BubbleType.BUBBLE_COMBO_REQUIRED));
            }
            else if (chance >= comboRequiredChance && chance < (cancerSpawnChance + comboRequiredChance))
            {

                m_BubbleList.Add(new Bubble(GameVariables.CANCER_TEXTURE, m_nCurrentSpawnCol, m_nGraphID,
                    Bubble.BubbleType.BUBBLE_CANCER));
            }
            else if (chance >= (cancerSpawnChance + comboRequiredChance) &&
                       chance < (wildcardSpawnChance + cancerSpawnChance + comboRequiredChance))
            {

                m_BubbleList.Add(new Bubble(GameVariables.WILDCARD_TEXTURE, m_nCurrentSpawnCol, m_nGraphID,
                    Bubble.BubbleType.BUBBLE_WILDCARD));
            }
            else if (chance >= wildcardSpawnChance + cancerSpawnChance + comboRequiredChance &&
                     chance < bombSpawnChance + wildcardSpawnChance + cancerSpawnChance + comboRequiredChance)
            {
                m_BubbleList.Add(new Bubble(GameVariables.BOMB_TEXTURE, m_nCurrentSpawnCol, m_nGraphID, Bubble.BubbleType.BUBBLE_BOMB));
            }
            else
            {

                // A normal bubble gets a random color if the inventory reports no lowest color.
                // Otherwise, 300 of 1000 rolls give the lowest color and the rest give any other
                // color.
                Bubble.BubbleColor leastExistingColor = m_BubbleInventory.GetLowestColor();

                if (leastExistingColor == Bubble.BubbleColor.BUBBLE_COLOR_NONE)
                {
                    m_BubbleList.Add(new Bubble(m_BubbleTex[m_Random.Next((int)Bubble.BubbleColor.MAX_BUBBLE_COLORS)], m_nCurrentSpawnCol, m_nGraphID, Bubble.BubbleType.BUBBLE_NORMAL));
                    return;
                }

                chance = m_Random.Next(1000);

                if (chance < 300)//SPAWN THE COLOR THAT HAS THE LOWEST IN INVENTORY
                {
                    m_BubbleList.Add(new Bubble(m_BubbleTex[(int)leastExistingColor],
                        m_nCurrentSpawnCol, m_nGraphID, Bubble.BubbleType.BUBBLE_NORMAL));
                }
                else// RANDOMLY SELECT ANOTHER ONE BUT THIS TIME IT CANNOT BE THE LEST EXISTING COLOR
                {
                    // Re-rolls until the color differs from the lowest one, which needs at least
                    // two colors for the loop to end.
                    Bubble.BubbleColor PickedColor;
                    do
                    {
                        PickedColor = (Bubble.BubbleColor)m_Random.Next((int)Bubble.BubbleColor.MAX_BUBBLE_COLORS);
                    } while (PickedColor == leastExistingColor);

                    m_BubbleList.Add(new Bubble(m_BubbleTex[(int)PickedColor],
                        m_nCurrentSpawnCol, m_nGraphID, Bubble.BubbleType.BUBBLE_NORMAL));
                }
            }
        }
    }
}
