// Replacement for SimpleJSON (JSONNode, JSONClass, JSON.Parse; where the scripts look for them): hands on to Newtonsoft.Json; see README.
using System;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Assets.Scripts.Libraries
{
    /// <summary>
    /// A place in a JSON tree. A missing key or index gives a node that == null; writing through it
    /// creates it (and the missing containers above it) in the parent; a missing index appends.
    /// </summary>
    public class JSONNode
    {
        internal JToken tok;
        internal JSONNode parent;
        internal string key;
        internal int index;

        internal JSONNode() { }

        public JSONNode this[string k]
        {
            get => new JSONNode { tok = (tok as JObject)?[k], parent = this, key = k };
            set => SetChild(k, 0, value?.tok ?? JValue.CreateNull());
        }

        public JSONNode this[int i]
        {
            get => new JSONNode { tok = tok is JArray a && i >= 0 && i < a.Count ? a[i] : null, parent = this, index = i };
            set => SetChild(null, i, value?.tok ?? JValue.CreateNull());
        }

        public double AsDouble
        {
            get => double.TryParse(Str, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? d : 0;
            set => Set(new JValue(value));
        }

        public int AsInt
        {
            get => (int)AsDouble;
            set => Set(new JValue(value));
        }

        public bool AsBool
        {
            get => bool.TryParse(Str, out bool b) && b;
            set => Set(new JValue(value));
        }

        string Str => tok is JValue v ? (v.Value == null ? null : Convert.ToString(v.Value, CultureInfo.InvariantCulture)) : tok?.ToString(Formatting.None);

        // Puts t at this node's place, creating the place in the parent first.
        void Set(JToken t)
        {
            parent?.SetChild(key, index, t);
            tok = t;
        }

        void SetChild(string k, int i, JToken t)
        {
            if (k != null)
            {
                if (!(tok is JObject)) Set(new JObject());
                ((JObject)tok)[k] = t;
                return;
            }
            if (!(tok is JArray)) Set(new JArray());
            var a = (JArray)tok;
            if (i >= 0 && i < a.Count) a[i] = t; else a.Add(t);
        }

        public static implicit operator JSONNode(string s) => new JSONNode { tok = new JValue((object)s) };

        public static implicit operator string(JSONNode n) => n?.Str;

        public static bool operator ==(JSONNode a, object b) =>
            b is null ? a?.tok == null || a.tok.Type == JTokenType.Null : ReferenceEquals(a, b);

        public static bool operator !=(JSONNode a, object b) => !(a == b);

        public override bool Equals(object obj) => this == obj;

        public override int GetHashCode() => base.GetHashCode();

        /// <summary>The JSON text of this node.</summary>
        public override string ToString() => tok?.ToString(Formatting.None) ?? "null";
    }

    public class JSONClass : JSONNode
    {
        public JSONClass() { tok = new JObject(); }
    }

    public static class JSON
    {
        public static JSONNode Parse(string text)
        {
            using (var r = new JsonTextReader(new StringReader(text)) { DateParseHandling = DateParseHandling.None })
            {
                JToken t = JToken.ReadFrom(r);
                return t is JObject ? new JSONClass { tok = t } : new JSONNode { tok = t };
            }
        }
    }
}
