/*
 * Race stages in order: not initialized, countdown, running, finished.
 */
namespace Assets.Scripts.Entities
{
    public enum GameState
    {
        NotInitialized,
        GameCountDown,
        GameRunning,
        GameFinished
    }
}
