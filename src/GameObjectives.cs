/*
 * Kinds of objective a game can set: NO_OBJECTIVE is -1 for none, FIRST_OBJECTIVE aliases the
 * first real kind at zero, and MAX_GAME_OBJECTIVES counts the nine real kinds.
 */
namespace ProjectPuzzle
{
    public enum GameObjectives
    {
        NO_OBJECTIVE = -1,

        FIRST_OBJECTIVE = 0,
        DESTROY_SINGLE_COLOR_X_TIMES = FIRST_OBJECTIVE,
        DESTROY_ANY_COLOR_X_TIMES,
        DESTORY_BOTTOM_ROW_X_TIMES,
        DESTROY_COMBO_COLUMN_WITH_X_BALLS,
        DESTROY_COMBO_DIAGNOL_WITH_X_BALLS,
        SURVIVE_FOR_X_SECONDS,

        ACCUMULATE_X_NUMBER_ANY_COLOR_INVENTORY,
        ACCUMULATE_X_NUMBER_SINGLE_COLOR_INVENTORY,
        ACCUMULATE_X_SCORE,
        MAX_GAME_OBJECTIVES,
    }
}
