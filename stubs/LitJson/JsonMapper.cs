// Stand-in for the LitJson library: a small replacement that hands the parsing on to System.Text.Json.
// Only what the game calls: JsonMapper.ToObject(string) -> JsonData, and on JsonData the string and
// int indexers, Count, ContainsKey(string) and ToString().
// As in LitJson, a JSON null comes back as a C# null (JsonUtil and EditNameDialogBean test for null),
// and a missing key throws KeyNotFoundException (JsonUtil.GetErrorCode asks ContainsKey first).
// ToString(): a string gives its text, a number its digits as sent, true/false, and an object or
// array its JSON text (no caller converts those; the text is what a log line wants).
using System.Linq;
using System.Text.Json;

namespace LitJson
{
    public static class JsonMapper
    {
        public static JsonData ToObject(string json)
        {
            using (JsonDocument document = JsonDocument.Parse(json))
            {
                return JsonData.Wrap(document.RootElement.Clone());
            }
        }
    }

    public class JsonData
    {
        private readonly JsonElement element;

        private JsonData(JsonElement element)
        {
            this.element = element;
        }

        internal static JsonData Wrap(JsonElement element)
        {
            return element.ValueKind == JsonValueKind.Null ? null : new JsonData(element);
        }

        public JsonData this[string key]
        {
            get { return Wrap(element.GetProperty(key)); }
        }

        public JsonData this[int index]
        {
            get { return Wrap(element[index]); }
        }

        public int Count
        {
            get
            {
                return element.ValueKind == JsonValueKind.Object
                    ? element.EnumerateObject().Count()
                    : element.GetArrayLength();
            }
        }

        public bool ContainsKey(string key)
        {
            return element.TryGetProperty(key, out _);
        }

        public override string ToString()
        {
            return element.ValueKind == JsonValueKind.String ? element.GetString() : element.GetRawText();
        }
    }
}
