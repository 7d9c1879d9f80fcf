/*
 * Difficulty levels; NUM_DIFFICULTY_MODES, placed last, equals their count of three.
 */
namespace ProjectPuzzle
{
    public enum GameDifficulty
    {
        DIFFICULTY_EASY = 0,
        DIFFICULTY_NORMAL,
        DIFFICULTY_HARD,
        NUM_DIFFICULTY_MODES,
    }
}
