namespace Assets.Scripts.Entities.Stats
{
    /// <summary>
    /// A row the statistics screen can show.
    /// </summary>
    public interface IStatsView
    {
    }
}
