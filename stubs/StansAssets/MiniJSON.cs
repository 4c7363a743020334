// Stand-in for ANMiniJSON (the MiniJSON copy in Stan's Assets): Json.Serialize and Json.Deserialize,
// handed on to System.Text.Json. Deserialize gives objects as Dictionary<string, object>, arrays as
// List<object>, whole numbers as long, other numbers as double, and null for text that is not JSON.
using System.Collections.Generic;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace ANMiniJSON {
	public static class Json {
		private static readonly JsonSerializerOptions options = new JsonSerializerOptions {
			Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
		};

		public static object Deserialize(string json) {
			if (json == null) return null;
			try {
				using (JsonDocument doc = JsonDocument.Parse(json)) {
					return ToObject(doc.RootElement);
				}
			} catch (JsonException) {
				return null;
			}
		}

		public static string Serialize(object obj) {
			return JsonSerializer.Serialize(obj, options);
		}

		private static object ToObject(JsonElement e) {
			switch (e.ValueKind) {
				case JsonValueKind.Object:
					Dictionary<string, object> dict = new Dictionary<string, object>();
					foreach (JsonProperty p in e.EnumerateObject()) dict[p.Name] = ToObject(p.Value);
					return dict;
				case JsonValueKind.Array:
					List<object> list = new List<object>();
					foreach (JsonElement item in e.EnumerateArray()) list.Add(ToObject(item));
					return list;
				case JsonValueKind.String:
					return e.GetString();
				case JsonValueKind.Number:
					long l;
					if (e.TryGetInt64(out l)) return l;
					return e.GetDouble();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				default:
					return null;
			}
		}
	}
}
