/*
 * Holds high-score data in two shapes: TopTenEntry is one row of name, score, level and
 * difficulty, and TopTenList is a serializable flat record of ten such rows whose fields carry the
 * suffixes 0 through 9. TopTenList has no array or indexer, so code that copies rows between the
 * two shapes must map each suffix to its position by hand.
 */
using System;
using System.IO.IsolatedStorage;
using Microsoft.Xna.Framework.GamerServices;
using System.Xml.Serialization;

namespace ProjectPuzzle
{
    #region TopTenEntry struct
    /// <summary>
    /// structure to keep track of the top ten list of highscores
    /// </summary>
    public struct TopTenEntry
    {
        public string Name;
        /// <summary>
        /// Score and level are unsigned 64-bit values, so neither can hold a negative number.
        /// </summary>
        public ulong Score;
        public ulong Level;
        public GameDifficulty Difficulty;
    }
    #endregion

    /// <summary>
    /// Struct representing the player's high scores
    /// </summary>
    [System.Serializable]
    public struct TopTenList
    {
        /// <summary>
        /// Each numbered slot repeats the four TopTenEntry fields, and slots 0 through 9 give ten
        /// entries in all.
        /// </summary>
        public string Name0;
        public ulong Score0;
        public ulong Level0;
        public GameDifficulty Difficulty0;

        public string Name1;
        public ulong Score1;
        public ulong Level1;
        public GameDifficulty Difficulty1;

        public string Name2;
        public ulong Score2;
        public ulong Level2;
        public GameDifficulty Difficulty2;

        public string Name3;
        public ulong Score3;
        public ulong Level3;
        public GameDifficulty Difficulty3;

        public string Name4;
        public ulong Score4;
        public ulong Level4;
        public GameDifficulty Difficulty4;

        public string Name5;
        public ulong Score5;
        public ulong Level5;
        public GameDifficulty Difficulty5;

        public string Name6;
        public ulong Score6;
        public ulong Level6;
        public GameDifficulty Difficulty6;

        public string Name7;
        public ulong Score7;
        public ulong Level7;
        public GameDifficulty Difficulty7;

        public string Name8;
        public ulong Score8;
        public ulong Level8;
        public GameDifficulty Difficulty8;
    
        public string Name9;
        public ulong Score9;
        public ulong Level9;
        public GameDifficulty Difficulty9;
    }
}
