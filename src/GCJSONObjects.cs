/*
 * Reads fields by key from one parsed JSON value, giving an empty string, 0 or an empty list when
 * a key is missing or holds another kind. The string constructor parses the reply, and GetList
 * wraps each array element through the private constructor.
 */
using System.Collections.Generic;
using System.Text.Json;

/// <summary>
/// One JSON object of a portal server reply; missing fields read as empty string or 0.
/// </summary>
public class GCJSONObjects
{
	private JsonElement element;

	public GCJSONObjects(string json) {
		using (JsonDocument document = JsonDocument.Parse(json)) {
			// Clone keeps the root usable after the using block disposes the document it came
			// from.
			element = document.RootElement.Clone();
		}
	}

	GCJSONObjects(JsonElement element) {
		this.element = element;
	}

	public string GetString(string key) {
		JsonElement value;
		if (element.TryGetProperty(key, out value) && value.ValueKind == JsonValueKind.String)
			return value.GetString();
		return string.Empty;
	}

	public int GetInt(string key) {
		JsonElement value;
		if (element.TryGetProperty(key, out value) && value.ValueKind == JsonValueKind.Number)
			return value.GetInt32();
		return 0;
	}

	public List<GCJSONObjects> GetList(string key) {
		List<GCJSONObjects> list = new List<GCJSONObjects>();
		JsonElement value;
		if (element.TryGetProperty(key, out value) && value.ValueKind == JsonValueKind.Array)
			foreach (JsonElement item in value.EnumerateArray())
				list.Add(new GCJSONObjects(item));
		return list;
	}
}
