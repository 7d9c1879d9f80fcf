/*
 * States a screen passes through; the loading screen's Draw waits for Active.
 */
namespace ProjectPuzzle
{
    public enum ScreenState
    {
        TransitionOn,
        Active,
        TransitionOff,
        Hidden,
    }
}
