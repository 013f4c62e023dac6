using UnityEngine;

namespace FitnessRun.Helpers
{
    /// <summary>
    /// Saved settings; CharCustomisation is the CCModel JSON of the saved look (PlayerPrefs key of
    /// the same name), empty when none is saved.
    /// </summary>
    public static class GamePrefs
    {
        public static string CharCustomisation
        {
            get { return PlayerPrefs.GetString("CharCustomisation"); }
        }
    }
}
