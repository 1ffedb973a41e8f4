// Stand-in for the SimpleJSON reader: System.Text.Json does the parsing. A missing key or index, or bad input,
// gives an empty node (Value "", Count 0, AsInt 0) rather than null.
using System.Text.Json;

namespace SimpleJSON
{
	public static class JSON
	{
		public static JSONNode Parse(string text)
		{
			try
			{
				using (var doc = JsonDocument.Parse(text ?? "")) return new JSONNode(doc.RootElement.Clone());
			}
			catch (JsonException) { return new JSONNode(null); }
		}
	}

	public class JSONNode
	{
		readonly JsonElement? element;

		internal JSONNode(JsonElement? element) { this.element = element; }

		JsonValueKind Kind { get { return element.HasValue ? element.Value.ValueKind : JsonValueKind.Undefined; } }

		public JSONNode this[string key]
		{
			get
			{
				JsonElement child;
				return new JSONNode(Kind == JsonValueKind.Object && element.Value.TryGetProperty(key, out child) ? child : (JsonElement?)null);
			}
		}

		public JSONNode this[int index]
		{
			get { return new JSONNode(Kind == JsonValueKind.Array && index >= 0 && index < Count ? element.Value[index] : (JsonElement?)null); }
		}

		public int Count
		{
			get
			{
				if (Kind == JsonValueKind.Array) return element.Value.GetArrayLength();
				int n = 0;
				if (Kind == JsonValueKind.Object) foreach (var p in element.Value.EnumerateObject()) n++;
				return n;
			}
		}

		// Strings as they are, numbers and booleans as written; "" for null, objects, arrays and missing nodes.
		public string Value
		{
			get
			{
				switch (Kind)
				{
					case JsonValueKind.String: return element.Value.GetString();
					case JsonValueKind.Number: case JsonValueKind.True: case JsonValueKind.False: return element.Value.GetRawText();
					default: return "";
				}
			}
		}

		public int AsInt
		{
			get
			{
				double d;
				return double.TryParse(Value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d) ? (int)d : 0;
			}
		}

		public static implicit operator string(JSONNode node) { return node == null ? null : node.Value; }
	}
}
