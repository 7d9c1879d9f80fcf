/*
 * Tracks the player's current objective in a fixed cycle of objective kinds and judges progress
 * against counters kept on a shared BubbleGraph. StartNextMission first calls Reset, which zeroes
 * those graph counters, then advances the objective, picks a bubble color where needed and sets a
 * requirement that grows each time the whole cycle has been completed. Update only adds time for
 * the survival objective, IsObjectiveComplete compares the matching counter with the requirement,
 * and Draw rebuilds a short progress line every frame and writes it below the graph. The caller
 * starts the next mission once completion is reported.
 */
using Microsoft.Xna.Framework;
using System;
using Microsoft.Xna.Framework.Graphics;

/**
 * GameObjective class
 * 
 * This class keeps track of what the current gameobjective is.
 * 
 */
namespace ProjectPuzzle
{
    public class GameObjective
    {
        // Keeps track of what the current objective enum is
        private GameObjectives m_nCurrentObjective;
        /// <summary>
        /// Full objective description, set in StartNextMission and cleared to null by Reset.
        /// </summary>
        private string m_CurrentObjectText;
        /// <summary>
        /// Progress line rebuilt by Draw each frame; an objective without a case in Draw keeps
        /// whatever this last held.
        /// </summary>
        private string m_ShortenedText;

        // Objectives that require a time perimeter
        private float m_fSurvivalTimeLeft;
        private float m_fSurvivalTimeTotal;

        /// <summary>
        /// Target count or score for the current objective; the survival objective uses
        /// m_fSurvivalTimeTotal instead.
        /// </summary>
        private int m_nObjectiveRequirement;
        /// <summary>
        /// Number of full passes through the objective cycle; each pass adds a fixed step to every
        /// later requirement.
        /// </summary>
        public int m_nAllMissionsCompletedCount;

        /// <summary>
        /// Reset writes this graph's counters and objective color, so those values restart whenever
        /// a mission starts.
        /// </summary>
        private BubbleGraph m_BubbleGraph;  // Bubble graph, is passed into the gameobjective

        /// <summary>
        /// Chooses the objective color for the two single-color objectives.
        /// </summary>
        private System.Random m_Random;

        /*
         * Constructor()
         */
        public GameObjective(BubbleGraph _BubbleGraph)
        {
            m_nCurrentObjective = GameObjectives.NO_OBJECTIVE;
            m_Random = new System.Random();

            // Must be assigned before Reset, which writes through m_BubbleGraph.
            m_BubbleGraph = _BubbleGraph;

            m_nAllMissionsCompletedCount = 0;
            Reset();
            // Set after Reset, which clears the text.
            m_CurrentObjectText = "No Objective";
        }

        /*
         * Property CurrentObjective
         */
        public GameObjectives CurrentObjective
        {
            get { return m_nCurrentObjective; }
            set { m_nCurrentObjective = value; }
        }

        /*
         * Property CurrentObjectiveText
         */
        public string CurrentObjectiveText
        {
            get { return m_CurrentObjectText; }
            set { m_CurrentObjectText = value; }
        }

        /*
         * Property SurvivalTimeTotal
         */
        public float SurvivalTimeTotal
        {
            get { return m_fSurvivalTimeTotal; }
            set { m_fSurvivalTimeTotal = value; }
        }

        /*
         * Proprty SurvivalTimeLeft
         */
        public float SurvivalTimeLeft
        {
            get { return m_fSurvivalTimeLeft; }
            set { m_fSurvivalTimeLeft = value; }
        }

        /*
         * Property ObjectiveRequirement
         */
        public int ObjectiveRequirement
        {
            get { return m_nObjectiveRequirement; }
            set { m_nObjectiveRequirement = value; }
        }

        /*
         * StartNextMission()
         * Called when the player successfuly completes an objective
         * 
         * This function kicks off the next gameobjective.
         */
        public void StartNextMission()
        {
            // Zeroing first means counters from the finished mission never count toward the new
            // one, and the color chosen below is not overwritten.
            Reset();
            m_nCurrentObjective++;

            // Past the last objective the cycle starts again at the first, and the cycle count
            // then grows every requirement below.
            if (m_nCurrentObjective >= GameObjectives.MAX_GAME_OBJECTIVES)
            {
                m_nCurrentObjective = GameObjectives.FIRST_OBJECTIVE;
                m_nAllMissionsCompletedCount++;
            }

            switch (m_nCurrentObjective)
            {
                case GameObjectives.FIRST_OBJECTIVE:    // Destory X number of any one color
                    // Next(4) returns 0 to 3, so one of the first four BubbleColor values is
                    // picked; that color's texture Name supplies the color word in the text.
                    m_BubbleGraph.m_ObjectiveBubbleColor = (Bubble.BubbleColor)m_Random.Next(4);
                    // On the second pass (count 1) the requirement is the base constant plus 10;
                    // on the third, plus 20.
                    m_nObjectiveRequirement = GameVariables.NUM_SINGLE_COLOR_BUBBLES_TO_DESTORY + (m_nAllMissionsCompletedCount * 10);
                    m_CurrentObjectText = "Objective: Eliminate" + m_nObjectiveRequirement.ToString() + m_BubbleGraph.m_BubbleTex[(int)(m_BubbleGraph.m_ObjectiveBubbleColor)].Name + "bubbles";
                    break;

                case GameObjectives.DESTROY_ANY_COLOR_X_TIMES:  // Destroy X number of any color
                    m_BubbleGraph.m_ObjectiveBubbleColor = Bubble.BubbleColor.BUBBLE_COLOR_NONE;
                    // Clears the objective color; each completed pass adds 25 to the base count.
                    m_nObjectiveRequirement = GameVariables.NUM_ANY_COLOR_BUBBLES_TO_DESTROY + (m_nAllMissionsCompletedCount * 25);
                    m_CurrentObjectText = "Objective: Eliminate" + m_nObjectiveRequirement.ToString() + "bubbles of any color";
                    break;

                case GameObjectives.DESTORY_BOTTOM_ROW_X_TIMES:  // Destory X number of bottom row combos
                    // The three combo objectives leave the color at NONE, as Reset set it, and add
                    // 2 per completed pass.
                    m_nObjectiveRequirement = GameVariables.NUM_BOTTOM_ROW_COMBOS + (m_nAllMissionsCompletedCount * 2);
                    m_CurrentObjectText = "Objective: Get " + m_nObjectiveRequirement.ToString() + "bottom row combos";
                    break;

                case GameObjectives.DESTROY_COMBO_COLUMN_WITH_X_BALLS:  // Destroy X number of combos that are a column.
                    m_nObjectiveRequirement = GameVariables.NUM_COLUMN_COMBOS + (m_nAllMissionsCompletedCount *2);
                    m_CurrentObjectText = "Objective: Get " + m_nObjectiveRequirement.ToString() + "column combos";
                    break;

                case GameObjectives.DESTROY_COMBO_DIAGNOL_WITH_X_BALLS: // Destroy X number of combos that are a diagnol
                    m_nObjectiveRequirement = GameVariables.NUM_DIAGNOL_COMBOS + (m_nAllMissionsCompletedCount *2);
                    m_CurrentObjectText = "Objective: Get " + m_nObjectiveRequirement.ToString() + "diagnol combos";
                    break;

                case GameObjectives.SURVIVE_FOR_X_SECONDS:      // Survive for X number of seconds
                    // Sets a target in seconds rather than m_nObjectiveRequirement, which stays 0;
                    // each pass adds 30 seconds.
                    m_fSurvivalTimeTotal = GameVariables.TIME_TO_SURVIVE + (m_nAllMissionsCompletedCount * 30.0f);
                    m_CurrentObjectText = "Objective: Survive for " + m_fSurvivalTimeTotal.ToString() + "seconds";
                    break;

                case GameObjectives.ACCUMULATE_X_NUMBER_ANY_COLOR_INVENTORY: // Acumulate X number of bubbles of any color
                    m_nObjectiveRequirement = GameVariables.NUM_MULTI_COLOR_TO_ACCUMULATE + (m_nAllMissionsCompletedCount) * 10;
                    m_CurrentObjectText = "Objective: Aquire " + m_nObjectiveRequirement.ToString() + "total bubbles";
                    break;

                case GameObjectives.ACCUMULATE_X_NUMBER_SINGLE_COLOR_INVENTORY: // Acumulate X number of bubbles of a single color
                    m_BubbleGraph.m_ObjectiveBubbleColor = (Bubble.BubbleColor)m_Random.Next(4);
                    // The base of 20 is written here rather than taken from GameVariables: count 0
                    // gives 20, count 2 gives 30.
                    m_nObjectiveRequirement = 20 + (m_nAllMissionsCompletedCount * 5);
                    m_CurrentObjectText = "Objective: Aquire " + m_nObjectiveRequirement.ToString() + m_BubbleGraph.m_ObjectiveBubbleColor.ToString() + "bubbles";
                    break;

                case GameObjectives.ACCUMULATE_X_SCORE:
                    // Each pass adds 2000 points: count 1 needs the base score plus 2000.
                    m_nObjectiveRequirement = GameVariables.NUM_SCORE_TO_ACCUMULATE + (m_nAllMissionsCompletedCount * 2000);
                    m_CurrentObjectText = "Objective: Aquire a score of " + m_nObjectiveRequirement.ToString();
                    break;

                default:  // Shouldn't reach here
                    break;
            }
        }

        /*
         * Update()
         */
        public void Update(GameTime gameTime)
        {
            if( m_nCurrentObjective == GameObjectives.SURVIVE_FOR_X_SECONDS )
            {
                // Only the survival objective advances time; every other objective leaves the
                // timer at the 0 that Reset gave it.
                m_fSurvivalTimeLeft += (float)gameTime.ElapsedGameTime.TotalSeconds;
            }
        }

        /*
         *Draw()
         */
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // Built from the live BubbleGraph counters on each call, so the line tracks progress
            // against the requirement as it changes.
            switch (m_nCurrentObjective)
            {
                case GameObjectives.FIRST_OBJECTIVE:
                    m_ShortenedText = m_BubbleGraph.m_BubbleTex[(int)(m_BubbleGraph.m_ObjectiveBubbleColor)].Name + "Bubbles Destroyed: " + m_BubbleGraph.m_nDestroyedBubbleCount + " / " + m_nObjectiveRequirement.ToString();
                    break;

                case GameObjectives.DESTROY_ANY_COLOR_X_TIMES:
                    m_ShortenedText = "Total Bubbles Destroyed: " + m_BubbleGraph.m_nDestroyedBubbleCount + " / " + m_nObjectiveRequirement.ToString();
                    break;

                case GameObjectives.DESTORY_BOTTOM_ROW_X_TIMES:
                    m_ShortenedText = "Bottom Row Combos: " + m_BubbleGraph.m_nBottomRowComboCounter + " / " + m_nObjectiveRequirement.ToString();
                    break;

                case GameObjectives.DESTROY_COMBO_COLUMN_WITH_X_BALLS:
                    m_ShortenedText = "Column Combos: " + m_BubbleGraph.m_nColumnComboCounter + " / " + m_nObjectiveRequirement.ToString();
                    break;

                case GameObjectives.DESTROY_COMBO_DIAGNOL_WITH_X_BALLS:
                    m_ShortenedText = "Diagnol Combos: " + m_BubbleGraph.m_nDiagnolComboCounter + " / " + m_nObjectiveRequirement.ToString();
                    break;

                case GameObjectives.SURVIVE_FOR_X_SECONDS:
                    // Remaining time is the total minus the seconds counted so far: with a
                    // 60-second target and 45 seconds passed it shows 15.
                    m_ShortenedText = "Survive for " + (m_fSurvivalTimeTotal - m_fSurvivalTimeLeft).ToString() + "more seconds";
                    break;

                case GameObjectives.ACCUMULATE_X_NUMBER_ANY_COLOR_INVENTORY:
                    m_ShortenedText = "Total Bubbles Aquired: " + m_BubbleGraph.m_nInventoryCounter + " / " + m_nObjectiveRequirement.ToString();
                    break;

                case GameObjectives.ACCUMULATE_X_NUMBER_SINGLE_COLOR_INVENTORY:
                    m_ShortenedText = "Total Bubbles Aquired: " + m_BubbleGraph.m_nInventoryCounter + " / " + m_nObjectiveRequirement.ToString();
                    break;

                case GameObjectives.ACCUMULATE_X_SCORE:
                    m_ShortenedText = m_BubbleGraph.m_BubbleTex[(int)(m_BubbleGraph.m_ObjectiveBubbleColor)].Name + "Bubbles Aquired: " + m_BubbleGraph.m_nScoreCounter + " / " + m_nObjectiveRequirement.ToString();
                    break;

                default:
                    break;
            }

            // Draw the text to the gameboard
            Vector2 pos = new Vector2();
            // Each graph's line sits in its own 512-pixel column: graph 0 at x 0, graph 1 at x
            // 512.
            pos.X = m_BubbleGraph.m_nGraphID * 512;
            // Placed 135 pixels below the rows, using the height of the first bubble texture: 10
            // rows of 40-pixel bubbles put it at y 535.
            pos.Y = m_BubbleGraph.m_nNumRows * m_BubbleGraph.m_BubbleTex[0].Height + 135;
            // Uses the inventory's sprite font; the caller must have begun the SpriteBatch before
            // this call.
            spriteBatch.DrawString(m_BubbleGraph.m_BubbleInventory.m_SpriteFont, m_ShortenedText, pos, Color.Yellow);
        }

        /*
         * IsObjectComplete()
         */
        public bool IsObjectiveComplete()
        {
            // Stays false for any objective without a case, including NO_OBJECTIVE, so nothing is
            // complete before a mission has started.
            bool bRetVal = false;

            switch (m_nCurrentObjective)
            {
                case GameObjectives.FIRST_OBJECTIVE:
                    // Uses >= so overshooting the target, such as 12 destroyed against a
                    // requirement of 10, still completes it.
                    if (m_BubbleGraph.m_nDestroyedBubbleCount >= m_nObjectiveRequirement)
                        bRetVal = true;

                    break;

                case GameObjectives.DESTROY_ANY_COLOR_X_TIMES:
                    if (m_BubbleGraph.m_nDestroyedBubbleCount >= m_nObjectiveRequirement)
                        bRetVal = true;

                    break;

                case GameObjectives.DESTORY_BOTTOM_ROW_X_TIMES:
                    if(m_BubbleGraph.m_nBottomRowComboCounter >= m_nObjectiveRequirement)
                        bRetVal = true;
                    
                    break;

                case GameObjectives.DESTROY_COMBO_COLUMN_WITH_X_BALLS:
                    if(m_BubbleGraph.m_nColumnComboCounter >= m_nObjectiveRequirement)
                        bRetVal = true;

                    break;

                case GameObjectives.DESTROY_COMBO_DIAGNOL_WITH_X_BALLS:
                    if( m_BubbleGraph.m_nDiagnolComboCounter >= m_nObjectiveRequirement)
                        bRetVal = true;

                    break;

                case GameObjectives.SURVIVE_FOR_X_SECONDS:
                    // Compares counted-up seconds with the target, since m_fSurvivalTimeLeft grows
                    // rather than shrinks.
                    if( m_fSurvivalTimeLeft >= m_fSurvivalTimeTotal )
                        bRetVal = true;

                    break;

                case GameObjectives.ACCUMULATE_X_NUMBER_ANY_COLOR_INVENTORY:
                    if( m_BubbleGraph.m_nInventoryCounter >= m_nObjectiveRequirement)
                        bRetVal = true;

                    break;

                case GameObjectives.ACCUMULATE_X_NUMBER_SINGLE_COLOR_INVENTORY:
                    if (m_BubbleGraph.m_nInventoryCounter >= m_nObjectiveRequirement)
                        bRetVal = true;

                    break;

                case GameObjectives.ACCUMULATE_X_SCORE:
                    if (m_BubbleGraph.m_nScoreCounter >= m_nObjectiveRequirement)
                        bRetVal = true;

                    break;

                default:
                    break;
            }

            return bRetVal;
        }

        /*
         * Reset()
         * 
         * Reset all the variables back to 0;
         */
        public void Reset()
        {
            // Clears both this objective's own state and the shared graph counters, so every
            // objective starts from zero progress; the text stays null until StartNextMission or
            // the constructor sets it.
            m_fSurvivalTimeLeft = 0.0f;
            m_fSurvivalTimeTotal = 0.0f;
            m_nObjectiveRequirement = 0;
            m_CurrentObjectText = null;
            m_BubbleGraph.m_nDiagnolComboCounter = 0;
            m_BubbleGraph.m_nBottomRowComboCounter = 0;
            m_BubbleGraph.m_nColumnComboCounter = 0;
            m_BubbleGraph.m_nDestroyedBubbleCount = 0;
            m_BubbleGraph.m_ObjectiveBubbleColor = Bubble.BubbleColor.BUBBLE_COLOR_NONE;
            m_BubbleGraph.m_nScoreCounter = 0;
            m_BubbleGraph.m_nInventoryCounter = 0;
        }
    }
}
