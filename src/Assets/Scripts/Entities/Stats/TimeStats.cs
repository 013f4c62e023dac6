/*
 * Adds a finishing time and a position to the shared stats record. Only the time is serialised.
 */
using System;
using Assets.Scripts.Libraries;

namespace Assets.Scripts.Entities.Stats
{
    public class TimeStats : Stats, IStatsView
    {
        public TimeStats(string name, string countryCode, TimeSpan time, double distance)
            : base(name, countryCode, distance)
        {
            Time = time;
        }

        public TimeStats()
        {
        }

        public TimeSpan Time { get; set; }
        public int Position { get; set; }

        public override void Serialize(JSONClass j, int idx)
        {
            base.Serialize(j, idx);
            // The time is stored as total milliseconds under the lower-case "time" key. Example: 1
            // min 30 s is stored as 90000 and read back with FromMilliseconds.
            j["data"][idx]["time"].AsDouble = Time.TotalMilliseconds;
        }

        public override void Deserialize(JSONNode j, int idx)
        {
            base.Deserialize(j, idx);
            Time = TimeSpan.FromMilliseconds(j["data"][idx]["time"].AsDouble);
        }
    }
}
