// Stand-in for MiniJSON: hands on to System.Text.Json; invalid JSON deserializes to null.
using System;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace MiniJSON
{
    public static class Json
    {
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        public static string Serialize(object obj) => JsonSerializer.Serialize(obj, options);

        public static object Deserialize(string json)
        {
            try
            {
                using JsonDocument doc = JsonDocument.Parse(json);
                return Convert(doc.RootElement);
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static object Convert(JsonElement e) => e.ValueKind switch
        {
            JsonValueKind.Object => e.EnumerateObject().ToDictionary(p => p.Name, p => Convert(p.Value)),
            JsonValueKind.Array => e.EnumerateArray().Select(Convert).ToList(),
            JsonValueKind.String => e.GetString(),
            JsonValueKind.Number => e.TryGetInt64(out long l) ? (object)l : e.GetDouble(),
            JsonValueKind.True => true,
            JsonValueKind.False => false,
            _ => null
        };
    }
}
