using System.ComponentModel;

namespace Assets.Scripts.Entities
{
    /// <summary>
    /// The values are the difficulty_level sent to the server (1 Amateur, 2 Semi-Pro, 3 Pro).
    /// </summary>
    public enum GameDifficulty
    {
        [Description("Amateur")] Easy = 1,
        [Description("Semi-Pro")] Normal = 2,
        [Description("Pro")] Hard = 3
    }
}
