using System.Linq;
using Assets.Scripts.Entities;
using UnityEngine.SceneManagement;

namespace Assets.Scripts.Services
{
    /// <summary>
    /// Scene switching of the older screens; each level is a scene of the same name, and the level
    /// left is remembered for LoadLastLevel.
    /// </summary>
    public static class LevelService
    {
        /// <summary>
        /// None is any scene that is not one of these levels (the FitnessRun scenes among them).
        /// </summary>
        public enum Level
        {
            None,
            Menu,
            Statistics,
            TrackSelection,
            Track,
            Results,
            Message,
            Login
        }

        private static Level lastLevel = Level.Menu;

        public static void LoadMainMenuLevel()
        {
            Load(Level.Menu);
        }

        public static void LoadStatisticsLevel()
        {
            Load(Level.Statistics);
        }

        public static void LoadTrackSelectionMenuLevel()
        {
            Load(Level.TrackSelection);
        }

        public static void LoadTrackLevel()
        {
            Load(Level.Track);
        }

        public static void LoadResultsLevel()
        {
            Load(Level.Results);
        }

        public static void LoadMessageLevel(MessageMode mode)
        {
            MessageHandler.MessageMode = mode;
            Load(Level.Message);
        }

        public static void LoadLastLevel()
        {
            Load(lastLevel);
        }

        public static Level GetLoadedLevel()
        {
            string scene = SceneManagerHelper.ActiveSceneName;
            return System.Enum.GetValues(typeof(Level)).Cast<Level>().FirstOrDefault(l => l != Level.None && l.ToString() == scene);
        }

        private static void Load(Level level)
        {
            Level current = GetLoadedLevel();
            if (current != Level.None && current != level)
            {
                lastLevel = current;
            }
            SceneManager.LoadScene(level.ToString());
        }
    }
}
