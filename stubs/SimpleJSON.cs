// Stand-in for SimpleJSON's JSONNode and JSONArray, read with System.Text.Json.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;

namespace SimpleJSON
{
    public class JSONNode
    {
        // A missing key gives a node over default(JsonElement), whose kind is Undefined.
        protected readonly JsonElement element;

        internal JSONNode(JsonElement element)
        {
            this.element = element;
        }

        public static JSONNode Parse(string aJSON)
        {
            using (JsonDocument doc = JsonDocument.Parse(aJSON))
            {
                return Wrap(doc.RootElement.Clone());
            }
        }

        internal static JSONNode Wrap(JsonElement e)
        {
            return e.ValueKind == JsonValueKind.Array ? new JSONArray(e) : new JSONNode(e);
        }

        public JSONNode this[string aKey]
        {
            get
            {
                JsonElement v;
                if (element.ValueKind == JsonValueKind.Object && element.TryGetProperty(aKey, out v))
                {
                    return Wrap(v);
                }
                return new JSONNode(default(JsonElement));
            }
        }

        public string Value
        {
            get
            {
                switch (element.ValueKind)
                {
                    case JsonValueKind.String:
                        return element.GetString();
                    case JsonValueKind.Number:
                    case JsonValueKind.True:
                    case JsonValueKind.False:
                    case JsonValueKind.Null:
                        // Numbers come back as written, so 1e3 stays 1e3, whereas SimpleJSON
                        // formats its stored double and gives 1000.
                        return element.GetRawText();
                    default:
                        return "";
                }
            }
        }

        public int AsInt
        {
            get
            {
                double v;
                return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? (int)v : 0;
            }
        }
    }

    public class JSONArray : JSONNode, IEnumerable<JSONNode>
    {
        internal JSONArray(JsonElement element) : base(element)
        {
        }

        public IEnumerator<JSONNode> GetEnumerator()
        {
            foreach (JsonElement e in element.EnumerateArray())
            {
                yield return Wrap(e);
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
