/*
 * Playable game modes; NUM_GAME_MODES, placed last, equals their count of three.
 */
namespace ProjectPuzzle
{
    public enum GameMode
    {
        GAMEMODE_SURVIVAL = 0,
        GAMEMODE_ARCADE,
        GAMEMODE_OBJECTIVE,
        NUM_GAME_MODES,
    }

}
