/*
 * Adds gold, silver and bronze medal counts and points to the shared stats record. Serialize and
 * Deserialize call the base first, so name, country and distance sit beside the medal fields in
 * the same element of the data array. Position is neither written nor read by these methods.
 */
using Assets.Scripts.Libraries;

namespace Assets.Scripts.Entities.Stats
{
    public class MedalStats : Stats, IStatsView
    {
        public MedalStats(string name, string countryCode, double distance, int gold, int silver, int bronze, int points)
            : base(name, countryCode, distance)
        {
            Gold = gold;
            Silver = silver;
            Bronze = bronze;
            Points = points;
        }

        public MedalStats()
        {
        }

        public int Gold { get; set; }
        public int Silver { get; set; }
        public int Bronze { get; set; }
        public int Points { get; set; }
        public int Position { get; set; }

        public override void Serialize(JSONClass j, int idx)
        {
            base.Serialize(j, idx);
            j["data"][idx]["Gold"].AsInt = Gold;
            j["data"][idx]["Silver"].AsInt = Silver;
            j["data"][idx]["Bronze"].AsInt = Bronze;
            j["data"][idx]["Points"].AsInt = Points;
        }

        public override void Deserialize(JSONNode j, int idx)
        {
            base.Deserialize(j, idx);
            Gold = j["data"][idx]["Gold"].AsInt;
            Silver = j["data"][idx]["Silver"].AsInt;
            Bronze = j["data"][idx]["Bronze"].AsInt;
            Points = j["data"][idx]["Points"].AsInt;
        }
    }
}
