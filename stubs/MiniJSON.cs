// Stand-in for MiniJSON: objects decode to Hashtable, arrays to ArrayList, numbers to double;
// the parsing and writing are handed on to System.Text.Json. Text that is not JSON decodes to null.
using System.Collections;
using System.Linq;
using System.Text.Json;

public class MiniJSON
{
	public static object jsonDecode(string json)
	{
		try {
			using (JsonDocument document = JsonDocument.Parse(json)) {
				return Convert(document.RootElement);
			}
		} catch (JsonException) {
			return null;
		}
	}

	static object Convert(JsonElement e)
	{
		switch (e.ValueKind) {
			case JsonValueKind.Object:
				Hashtable table = new Hashtable();
				foreach (JsonProperty p in e.EnumerateObject()) { table[p.Name] = Convert(p.Value); }
				return table;
			case JsonValueKind.Array:
				return new ArrayList(e.EnumerateArray().Select(Convert).ToList());
			case JsonValueKind.String:
				return e.GetString();
			case JsonValueKind.Number:
				return e.GetDouble();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			default:
				return null;
		}
	}

	public static string jsonEncode(object json) { return JsonSerializer.Serialize(json); }
}
