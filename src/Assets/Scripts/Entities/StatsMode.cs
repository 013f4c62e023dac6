/*
 * Statistics views: by medals or by time.
 */
namespace Assets.Scripts.Entities
{
    public enum StatsMode
    {
        Medals,
        Time
    }
}
