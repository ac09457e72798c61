// A replacement for the Boomlagoon JSON library's JSONObject and JSONValue, with only the members the
// game calls; the parsing is handed on to System.Text.Json.
using System.Text.Json;

namespace Boomlagoon.JSON
{
    public class JSONObject
    {
        readonly JsonElement element;

        internal JSONObject(JsonElement element) { this.element = element; }

        public static JSONObject Parse(string text)
        {
            using (JsonDocument document = JsonDocument.Parse(text)) {
                return new JSONObject(document.RootElement.Clone());
            }
        }

        // A key that is missing gives null.
        public JSONValue this[string key] {
            get { return element.TryGetProperty(key, out JsonElement value) ? new JSONValue(value) : null; }
        }

        public JSONObject GetObject(string key) { return this[key]?.Obj; }
    }

    public class JSONValue
    {
        readonly JsonElement element;

        internal JSONValue(JsonElement element) { this.element = element; }

        public JSONValueType Type {
            get {
                switch (element.ValueKind) {
                    case JsonValueKind.String: return JSONValueType.String;
                    case JsonValueKind.Number: return JSONValueType.Number;
                    case JsonValueKind.Object: return JSONValueType.Object;
                    case JsonValueKind.Array: return JSONValueType.Array;
                    case JsonValueKind.True: case JsonValueKind.False: return JSONValueType.Boolean;
                    default: return JSONValueType.Null;
                }
            }
        }

        public string Str { get { return Type == JSONValueType.String ? element.GetString() : null; } }
        public double Number { get { return Type == JSONValueType.Number ? element.GetDouble() : 0; } }
        public JSONObject Obj { get { return Type == JSONValueType.Object ? new JSONObject(element) : null; } }
    }
}
