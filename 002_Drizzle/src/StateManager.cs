/*
 * Holds the current and previous GameState in static fields, both starting at Intro. The setters
 * store values without checks, and setting the current state leaves the previous one unchanged, so
 * callers record it themselves.
 */
namespace Drizzle_Xbox_360
{
    public static class StateManager
    {
        static GameState gCurrentState = GameState.Intro;
        static GameState gPreviousState = GameState.Intro;

        public static void setCurrentState(GameState state)
        {
            gCurrentState = state;
        }

        public static void setPreviousState(GameState state)
        {
            gPreviousState = state;
        }

        public static GameState getCurrentState()
        {
            return gCurrentState;
        }

        public static GameState getPreviousState()
        {
            return gPreviousState;
        }
    }
}
