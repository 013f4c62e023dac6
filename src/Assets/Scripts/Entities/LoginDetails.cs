/*
 * Holds a user's name, country code and disclaimer agreement, and writes or reads them as fields
 * of element idx of the "data" array in a JSON node. Serialize and Deserialize use the same three
 * keys, so a value written at one index reads back from that same index.
 */
using Assets.Scripts.Libraries;

namespace Assets.Scripts.Entities
{
    public class LoginDetails
    {
        public LoginDetails(string username, string countryCode, bool disclaimerAgree)
        {
            Username = username;
            CountryCode = countryCode;
            DisclaimerAgree = disclaimerAgree;
        }

        public string Username { get; set; }

        public bool DisclaimerAgree { get; set; }

        public string CountryCode { get; set; }

        public virtual void Serialize(JSONClass j, int idx)
        {
            j["data"][idx]["Username"] = Username;
            j["data"][idx]["CountryCode"] = CountryCode;
            j["data"][idx]["DisclaimerAgree"].AsBool = DisclaimerAgree;
        }

        public virtual void Deserialize(JSONNode j, int idx)
        {
            Username = j["data"][idx]["Username"];
            CountryCode = j["data"][idx]["CountryCode"];
            DisclaimerAgree = j["data"][idx]["DisclaimerAgree"].AsBool;
        }
    }
}
