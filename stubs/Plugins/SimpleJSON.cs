// Stand-in for SimpleJSON: JSON.Parse hands the text to System.Text.Json; nodes read objects and plain values.
using System.Collections;
using System.Collections.Generic;
using System.Text.Json;

namespace SimpleJSON
{
	public static class JSON
	{
		public static JSONNode Parse(string text)
		{
			return new JSONNode { e = JsonSerializer.Deserialize<JsonElement>(text) };
		}
	}

	public class JSONNode
	{
		internal JsonElement e;

		public JSONObject AsObject
		{
			get { return e.ValueKind == JsonValueKind.Object ? new JSONObject { e = e } : null; }
		}

		public string Value
		{
			get
			{
				// A JSON null gives an empty string here, where SimpleJSON gives "null".
				return e.ValueKind switch
				{
					JsonValueKind.String => e.GetString(),
					JsonValueKind.Number or JsonValueKind.True or JsonValueKind.False => e.GetRawText(),
					_ => ""
				};
			}
		}
	}

	public class JSONObject : JSONNode, IEnumerable<KeyValuePair<string, JSONNode>>
	{
		public IEnumerator<KeyValuePair<string, JSONNode>> GetEnumerator()
		{
			foreach (JsonProperty p in e.EnumerateObject())
				yield return new KeyValuePair<string, JSONNode>(p.Name, new JSONNode { e = p.Value });
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
