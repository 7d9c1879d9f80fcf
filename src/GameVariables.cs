/*
 * Central store of tuning constants, per-difficulty tables, screen positions, shared fonts,
 * textures and audio handles, high score data and display strings. Most members are static, so
 * every screen reads and writes one shared copy; RESTART_GAME, HIGHSCORELISTINGS and m_nNumPlayers
 * belong to each instance. Constructing an instance rewrites several statics: it sets player
 * positions, rebuilds the three per-difficulty tables, and resets difficulty to normal and mode to
 * survival. A later construction therefore discards any changes made to those statics since.
 * Nothing in this class assigns the font, texture or audio fields.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework;
namespace ProjectPuzzle
{
    public class GameVariables
    {
        /// <summary>
        /// Public const values are copied into every assembly that uses them, so changing one needs
        /// those assemblies rebuilt. NUM_GAME_ROWS and NUM_GAME_COLS describe a 12 by 6 grid of 72
        /// cells.
        /// </summary>
        public const int NUM_GAME_ROWS = 12;
        public const int NUM_GAME_COLS = 6;
        public const int SAME_COLOR_ROW_COMBO = 3;
        public const int BUBBLES_TO_MAKE_COMBO = 3;
        public const int SAME_COLOR_ROW_COLOR_ADDER = 2;
        public const int BUBBLE_HEIGHT = 48;
        public const int HITS_TO_KILL_CANCER = 3;
        public const int NUM_HOW_TO_PLAY_SCREENS = 6;
        public const float LEVEL_UP_TIMER = 30;
        public const float INPUT_TIMER = .5f;
        public const float GRAVITY = 0.01f;
        public const float SPAWN_TIME_MULTIPLIER = .08f;
        public const int NUM_SINGLE_COLOR_BUBBLES_TO_DESTORY = 20;
        public const int NUM_ANY_COLOR_BUBBLES_TO_DESTROY = 60;
        public const int NUM_BOTTOM_ROW_COMBOS = 4;
        public const int NUM_DIAGNOL_COMBOS = 4;
        public const int NUM_COLUMN_COMBOS = 4;
        public const int NUM_BALLS_TO_COMBO = 3;
        public const int NUM_SINGLE_COLOR_TO_ACCUMULATE = 8;
        public const int NUM_MULTI_COLOR_TO_ACCUMULATE = 20;
        public const int NUM_SCORE_TO_ACCUMULATE = 1000;
        public const float TIME_TO_SURVIVE = 60.0f;
        public const int LEVEL_SCORE_MODIFIER = 2000;
        /// <summary>
        /// Private count that sizes HIGHSCORELISTINGS, whose ten slots start null until filled.
        /// </summary>
        private const int NUM_HIGH_SCORES = 10;
        /// <summary>
        /// Instance fields: each GameVariables object has its own restart flag, listing array and
        /// player count, unlike the statics around them.
        /// </summary>
        public bool RESTART_GAME = false;
        public string[] HIGHSCORELISTINGS = new string[NUM_HIGH_SCORES];
        /// <summary>
        /// Shared settings read across screens. The constructor overwrites both, so choices made
        /// before construction are lost.
        /// </summary>
        public static GameDifficulty GAME_DIFFICULTY;
        public static GameMode GAME_MODE;
        public static SpriteFont BUBBLE_FONT;
        public static SpriteFont INVENTORY_FONT;
        public static SpriteFont HUGE_FONT;
        /// <summary>
        /// Texture and font slots start null and stay null until something assigns them.
        /// </summary>
        public static Texture2D[] BUBBLE_HIGHLIGHTER = null;
        public static Texture2D[] PARTICLE_TEXTURE = null;
        public static Texture2D[] BUBBLE_DESTRUCTION_TEXTURE = null;
        public static Texture2D[] BUBBLE_TYPE_TEXTURE = null;
        public static Texture2D ROW_SELECTOR_TEXTURE = null;
        public static Texture2D CANCER_TEXTURE = null;
        public static Texture2D CANCER_HIGHLIGHT_TEXTURE = null;
        public static Texture2D WILDCARD_TEXTURE = null;
        public static Texture2D BOMB_TEXTURE = null;
        public static Texture2D LIGHTNING_TEXTURE = null;
        /// <summary>
        /// Per-difficulty tables are null until the first GameVariables is constructed, so indexing
        /// them earlier throws NullReferenceException.
        /// </summary>
        public static int[] STARTING_BUBBLE_NUM = null;
        public static float[] BUBBLE_SPAWN_TIME = null;
        public static float[] LEVEL_UP_SPAWN_TIME_INCREASER = null;
        public int m_nNumPlayers;
        /// <summary>
        /// Static field initializers run before the first instance constructor. The positions set
        /// here therefore override the declared defaults, even though those fields appear further
        /// down the class.
        /// </summary>
        public GameVariables()
        {
            // Player one's column moves from its default x of 0 to 16; player two's stays at 512.
            PLAYER_ONE_COL_POS.X = 16f;
            PLAYER_ONE_COL_POS.Y = 0;
            PLAYER_TWO_COL_POS.X = 512;
            PLAYER_TWO_COL_POS.Y = 0;
            // Only Y is set, so player one's inventory sits at (0, 601) and player two's at (512,
            // 601).
            PLAYER_ONE_INVENTORY_POS.Y = 601;
            PLAYER_TWO_INVENTORY_POS.Y = 601;
            // Each table has one slot per difficulty, indexed by the enum cast to int, so every
            // difficulty used must be below NUM_DIFFICULTY_MODES.
            STARTING_BUBBLE_NUM = new int[(int)GameDifficulty.NUM_DIFFICULTY_MODES];
            STARTING_BUBBLE_NUM[(int)GameDifficulty.DIFFICULTY_EASY] = 30;
            STARTING_BUBBLE_NUM[(int)GameDifficulty.DIFFICULTY_NORMAL] = 40;
            STARTING_BUBBLE_NUM[(int)GameDifficulty.DIFFICULTY_HARD] = 50;
            BUBBLE_SPAWN_TIME = new float[(int)GameDifficulty.NUM_DIFFICULTY_MODES];
            // Values fall from easy to hard: 1.2, 0.9 and 0.6.
            BUBBLE_SPAWN_TIME[(int)GameDifficulty.DIFFICULTY_EASY] = 1.2f;
            BUBBLE_SPAWN_TIME[(int)GameDifficulty.DIFFICULTY_NORMAL] = .9f;
            BUBBLE_SPAWN_TIME[(int)GameDifficulty.DIFFICULTY_HARD] = .6f;
            LEVEL_UP_SPAWN_TIME_INCREASER = new float[(int)GameDifficulty.NUM_DIFFICULTY_MODES];
            // All three difficulties share the same 0.02 value.
            LEVEL_UP_SPAWN_TIME_INCREASER[(int)GameDifficulty.DIFFICULTY_EASY] = .02f;
            LEVEL_UP_SPAWN_TIME_INCREASER[(int)GameDifficulty.DIFFICULTY_NORMAL] = .02f;
            LEVEL_UP_SPAWN_TIME_INCREASER[(int)GameDifficulty.DIFFICULTY_HARD] = .02f;
            // Reset on every construction, together with the player count and restart flag below.
            GAME_DIFFICULTY = GameDifficulty.DIFFICULTY_NORMAL;
            GAME_MODE = GameMode.GAMEMODE_SURVIVAL;
            m_nNumPlayers = 1;
            RESTART_GAME = false;
        }
        /// <summary>
        /// Static defaults. The score and level text positions stay at the origin, since nothing in
        /// this class moves them.
        /// </summary>
        public static Vector2 PLAYER_ONE_COL_POS = new Vector2(0, 0);
        public static Vector2 PLAYER_TWO_COL_POS = new Vector2(512, 0f);
        public static Vector2 PLAYER_ONE_INVENTORY_POS = new Vector2(0, 0);
        public static Vector2 PLAYER_TWO_INVENTORY_POS = new Vector2(512, 0);
        public static Vector2 PLAYER_ONE_SCORE_TEXT_POS = new Vector2(0, 0);
        public static Vector2 PLAYER_TWO_SCORE_TEXT_POS = new Vector2(0, 0);
        public static Vector2 PLAYER_ONE_SCORE_POS = new Vector2(0, 0);
        public static Vector2 PLAYER_TWO_SCORE_POS = new Vector2(0, 0);
        public static Vector2 PLAYER_ONE_LEVEL_TEXT_POS = new Vector2(0, 0);
        public static Vector2 PLAYER_TWO_LEVEL_TEXT_POS = new Vector2(0, 0);
        public static Vector2 PLAYER_ONE_LEVEL_POS = new Vector2(0, 0);
        public static Vector2 PLAYER_TWO_LEVEL_POS = new Vector2(0, 0);
        /// <summary>
        /// Audio toggles start on. MenuScreen plays its cues only when SOUND_ON is true, and
        /// PauseMenuScreen switches music only when MUSIC_ON is true.
        /// </summary>
        public static bool IS_SOLO_GAME = true;
        public static bool MUSIC_ON = true;
        public static bool SOUND_ON = true;
        /// <summary>
        /// Audio handles start unassigned. The menu screens call soundBank, gameMusic and menuMusic
        /// directly, so these must be set before those screens play sound.
        /// </summary>
        public static AudioEngine audioEngine;
        public static WaveBank waveBank;
        public static SoundBank soundBank;
        public static Cue menuMusic;
        public static Cue gameMusic;
        public static AudioCategory sfxCategory;
        public static AudioCategory musicCategory;
        public static StorageDevice device;
        /// <summary>
        /// Default name used for high score entry.
        /// </summary>
        public static string HIGH_SCORES_NAME = "AAA";
        /// <summary>
        /// PauseMenuScreen sets this to 10 each time one is built.
        /// </summary>
        public static int JUST_PAUSED = 0;
        public static bool BUBBLE_HIGHLIGHTS_ON = true;
        /// <summary>
        /// Both entry arrays have 12 slots, which start null.
        /// </summary>
        public static TopTenEntry[] HIGH_SCORE_ENTRY = new TopTenEntry[12];
        public static TopTenList HIGH_SCORE_LIST;
        public static TopTenEntry[] HIGH_SCORE_ENTRY_TEAM = new TopTenEntry[12];
        public static TopTenList HIGH_SCORE_LIST_TEAM;
        public void LoadContent(Microsoft.Xna.Framework.Content.ContentManager Content)
        {
        }
        /// <summary>
        /// Instructional paragraphs, one string each, in reading order.
        /// </summary>
        public static string[] HOW_TO_PLAY = new string[]
            {
                    "There's a radiation leak in the lab and we need you to clean it up! Use the machine Melvin invented to fix this mess. Press UP or DOWN on the joy stick to move the row selector up and down. In order to clean up radiation barrels, press the associated button color on the controller. Upon doing so, all the radiation barrels in the selected row of the color you pressed will be removed.",
                    "You can make combinations of colors by having three or more of the same color barrel in a row, column, or diagonol. If a combo is available to you, the barrel will start oozing and shaking.  As a bonus, if you fill an entire row with the same color, you will eliminate 3 rows by pushing that color.",
                    "It's important to be setting up combinations of colors because not only does it eliminate radiation build-up more quickly, but everytime you eliminate radiation, you spend energy points of that color from your inventory.  Combinations will add energy points of the eliminated color to your inventory.  The bigger the combo, the more energy points you get!",
                    "There are more radiation types that you need to clean up than just yellow, red, green, and blue.  Some of the radiation types will require you to combo them in order to eliminate them.",
                    "There is also a wildcard radiation barrel type that can be destroyed by pressing any color and can be used in combinations with any color.",
                    "Explosive radiation will also be leaking into the machine.  When it lands, it will change to the color that you must press to start the diffuse sequence.  Upon successfully pressing the correct color, the next color in the sequence will show up.  If you successfully complete the sequence, before the timer runs out, the row below the explosive will be destroyed and you will receive energy points.",
                    "The last type of radiation is the dark matter radiation.  A short time after landing, the dark matter will start to spread to the other radiation types near it, which in turn will continue to spread.  You must eliminate the dark matter radiation as soon as possible.  You can press any color to eliminate it, but it takes multiple hits to completely remove it.",
                    "That's it!  Clean up as much radiation as you can before it overflows the machine.  Good luck!"
            };
        /// <summary>
        /// Strings are reached by array position, so this order fixes each index. Inserting or
        /// removing one shifts every later entry, including across the commented groups.
        /// </summary>
        public static string[] ENGLISH_TEXT = new string[]
            {
                // main menu items
                "Single Player",
                "Two Player",
                "Options",
                "High Scores",
                "Credits",
                "Exit",
                "Difficulty Mode",
                "Game Player Mode",
                "Music",
                "Sfx",
                "Back",
                // difficulty settings
                "Easy",
                "Normal",
                "Hard",
                // gamemode settings
                "Survival",
                "Objective",
                // on/off
                "On",
                "Off",
                // how to play screens
                "How To Play",
                "Ok",
                "Loading",
                "Level",
                "Score",
                "Paused",
                "Resume Game",
                "Quit Game",
                "Are you sure you want to quit this game?",
                "Name",
                "Difficulty",
                "Are you sure you want to quit?",
                "Red",
                "Yellow",
                "Green",
                "Blue",
                "Nice!",
                "Great!!",
                "Awesome!!!",
                "Amazing!!!!",
                "Cool",
                "Language",
                "English",
                "Spanish",
                "New High Score\n  Enter Name",
                "Please send all feedback to feedback@studio.example",
                "Programming and Design",
                "Game Art",
                "Localization"
            };
    }
}
