/*
 * Base record for per-runner results: name, country code and distance, written to and read from
 * element idx of a JSON node's "data" array. Subclasses override both methods and call the base
 * first, so the shared fields keep the same keys in every kind of stats.
 */
using Assets.Scripts.Libraries;

namespace Assets.Scripts.Entities.Stats
{
    public abstract class Stats
    {
        protected Stats(string name, string countryCode, double distance)
        {
            Name = name;
            CountryCode = countryCode;
            Distance = distance;
        }

        /// <summary>
        /// Lets subclasses create an empty entry that Deserialize then fills.
        /// </summary>
        protected Stats()
        {
        }

        public string Name { get; set; }

        public string CountryCode { get; set; }

        public double Distance { get; set; }

        public virtual void Serialize(JSONClass j, int idx)
        {
            j["data"][idx]["Name"] = Name;
            j["data"][idx]["CountryCode"] = CountryCode;
            j["data"][idx]["Distance"].AsDouble = Distance;
        }

        public virtual void Deserialize(JSONNode j, int idx)
        {
            Name = j["data"][idx]["Name"];
            CountryCode = j["data"][idx]["CountryCode"];
            Distance = j["data"][idx]["Distance"].AsDouble;
        }
    }
}
