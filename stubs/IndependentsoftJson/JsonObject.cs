// Stand-in for Independentsoft.Json.Parser.JsonObject (the vendor's JSON parser): a JSON object read with
// System.Text.Json; only the member the Exchange library calls.
using System.Text.Json;

namespace Independentsoft.Json.Parser
{
    public class JsonObject
    {
        readonly JsonElement _element;

        public JsonObject(string json) { _element = JsonDocument.Parse(json).RootElement.Clone(); }

        /// <summary>The member's value as text (numbers and booleans too); null when the object has no such member.</summary>
        public string GetStringValue(string key)
        {
            JsonElement value;
            if (_element.ValueKind != JsonValueKind.Object || !_element.TryGetProperty(key, out value)) return null;
            return value.ValueKind == JsonValueKind.String ? value.GetString() : value.ValueKind == JsonValueKind.Null ? null : value.GetRawText();
        }
    }
}
