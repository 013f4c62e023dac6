/*
 * Holds the distances and difficulties offered for one game mode. The menu skips a list that is
 * null.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Entities
{
    public class GameModeSettings
    {
        public GameMode Mode { get; set; }
        public List<double> Distances { get; set; }
        public List<GameDifficulty> Difficulties { get; set; }
    }
}
