using System.ComponentModel;

namespace Assets.Scripts.Entities
{
    /// <summary>
    /// IndividualRun comes first, so the default value is a local race.
    /// </summary>
    public enum GameMode
    {
        [Description("Single Run")] IndividualRun,
        [Description("Single Run Vs CPU")] SingleRunVsCpu,
        [Description("Single Run Vs Users")] SingleRunVsUsers,
        [Description("Single Run Vs Friends")] SingleRunVsFriends,
        [Description("Tournament Vs CPU")] TournamentVsCpu,
        [Description("Tournament Vs Users")] TournamentVsUsers,
        [Description("Custom")] Custom
    }
}
