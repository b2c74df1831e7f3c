// Stand-in for the Torlevik JSON plug-in (MiniJSON style), handing on to System.Text.Json.
using System.Collections.Generic;
using System.Text.Json;

namespace Torlevik
{
	public static class Json
	{
		// Objects as Dictionary<string, object>, arrays as List<object>, integral numbers as long,
		// other numbers as double.
		public static object Deserialize(string json)
		{
			using (JsonDocument document = JsonDocument.Parse(json))
				return Convert(document.RootElement);
		}

		static object Convert(JsonElement element)
		{
			switch (element.ValueKind)
			{
				case JsonValueKind.Object:
					Dictionary<string, object> dict = new Dictionary<string, object>();
					foreach (JsonProperty property in element.EnumerateObject())
						dict[property.Name] = Convert(property.Value);
					return dict;
				case JsonValueKind.Array:
					List<object> list = new List<object>();
					foreach (JsonElement item in element.EnumerateArray())
						list.Add(Convert(item));
					return list;
				case JsonValueKind.Number:
					long integral;
					if (element.TryGetInt64(out integral))
						return integral;
					return element.GetDouble();
				case JsonValueKind.String:
					return element.GetString();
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
