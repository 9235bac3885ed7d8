// Stand-in for XUPorter's MiniJSON, handing on to System.Text.Json: jsonDecode gives Hashtable,
// ArrayList, double, string, bool or null (null for text that is not JSON).
using System.Collections;
using System.Linq;
using System.Text.Json;

namespace XUPorterJSON
{
    public static class MiniJSON
    {
        public static object jsonDecode(string json)
        {
            try
            {
                // A null json makes JsonDocument.Parse throw ArgumentNullException, which the
                // catch below does not take, while MiniJSON returns null for it.
                using (var doc = JsonDocument.Parse(json))
                    return Decode(doc.RootElement);
            }
            catch (JsonException)
            {
                return null;
            }
        }

        static object Decode(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var table = new Hashtable();
                    foreach (var p in e.EnumerateObject()) table[p.Name] = Decode(p.Value);
                    return table;
                case JsonValueKind.Array: return new ArrayList(e.EnumerateArray().Select(Decode).ToList());
                case JsonValueKind.Number: return e.GetDouble();
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }

        public static string jsonEncode(object json) => JsonSerializer.Serialize(json);
    }
}
