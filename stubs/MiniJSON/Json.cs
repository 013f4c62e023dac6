// Replacement for MiniJSON (MiniJSON.Json and Facebook.MiniJSON.Json): hands on to Newtonsoft.Json; see README.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MiniJSON
{
    public static class Json
    {
        /// <summary>Object → Dictionary&lt;string,object&gt;, array → List&lt;object&gt;, long, double, string (dates too), bool, null; bad text → null.</summary>
        public static object Deserialize(string json)
        {
            if (json == null) return null;
            try
            {
                using (var r = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None })
                {
                    JToken t = JToken.ReadFrom(r);
                    // Any text after the first JSON value makes this stub return null, unlike
                    // MiniJSON, which returns the first value and ignores what follows.
                    return r.Read() ? null : Plain(t);
                }
            }
            catch (JsonException) { return null; }
        }

        public static string Serialize(object obj) => JsonConvert.SerializeObject(obj);

        static object Plain(JToken t) => t switch
        {
            JObject o => o.Properties().ToDictionary(p => p.Name, p => Plain(p.Value)),
            JArray a => a.Select(Plain).ToList(),
            JValue v when v.Type == JTokenType.Integer && !(v.Value is long) => (double)v,
            JValue v => v.Value,
            _ => null
        };
    }
}

namespace Facebook.MiniJSON
{
    public static class Json
    {
        public static object Deserialize(string json) => global::MiniJSON.Json.Deserialize(json);

        public static string Serialize(object obj) => global::MiniJSON.Json.Serialize(obj);
    }
}
