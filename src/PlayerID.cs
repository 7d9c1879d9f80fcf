/*
 * Player slots; MAX_PLAYERS, placed last, equals the number of players, two.
 */
namespace ProjectPuzzle
{
    public enum PlayerID
    {
        PLAYER_ONE = 0,
        PLAYER_TWO,
        MAX_PLAYERS,
    }
}
