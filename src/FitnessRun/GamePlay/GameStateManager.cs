namespace FitnessRun.GamePlay
{
    /// <summary>
    /// State of the race scene; the start sequence sets Running, the game over sets GameOver.
    /// </summary>
    public class GameStateManager
    {
        public enum GameState
        {
            Stop,
            Pause,
            Running,
            GameOver
        }

        public static GameState gameState;
    }
}
