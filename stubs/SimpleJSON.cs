// Stand-in for the SimpleJSON library: a plain stand-in written for this project from the game's
// callers, not the library's code. Parsing is handed to System.Text.Json.
using System.Text.Json;

namespace SimpleJSON
{
	public static class JSON
	{
		public static JSONNode Parse(string text)
		{
			using (JsonDocument document = JsonDocument.Parse(text)) {
				return new JSONNode(document.RootElement.Clone());
			}
		}
	}

	public class JSONNode
	{
		readonly JsonElement element;

		internal JSONNode(JsonElement element) { this.element = element; }

		/// <summary>The member of that name, or null when this is not an object or has no such member.</summary>
		public JSONNode this[string key]
		{
			get
			{
				JsonElement value;
				if (element.ValueKind == JsonValueKind.Object && element.TryGetProperty(key, out value)) return new JSONNode(value);
				return null;
			}
		}

		/// <summary>A string's text, or the JSON text of any other value.</summary>
		public static implicit operator string(JSONNode node)
		{
			if (node is null) return null;
			return node.element.ValueKind == JsonValueKind.String ? node.element.GetString() : node.element.GetRawText();
		}

		public override string ToString() { return element.GetRawText(); }
	}
}
