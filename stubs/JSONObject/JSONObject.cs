// Stand-in for the JSONObject library (Unity asset "JSONObject"): parsing and writing are System.Text.Json's.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

public class JSONObject
{
	readonly JsonElement m_e;
	readonly List<JSONObject> m_list;	// 配列の要素、オブジェクトの値 (keys と同じ順)
	public List<string> keys;
	public string str;
	public double n;

	/// <summary>
	/// maxDepth, storeExcessLevels and strict are ignored in this stub, whereas the library uses
	/// them to control how deep and how strictly it parses.
	/// </summary>
	public JSONObject(string str, int maxDepth = -2, bool storeExcessLevels = false, bool strict = false) : this(JsonSerializer.Deserialize<JsonElement>(str)) { }

	JSONObject(JsonElement e)
	{
		m_e = e;
		switch (e.ValueKind)
		{
			case JsonValueKind.String: str = e.GetString(); break;
			case JsonValueKind.Number: n = e.GetDouble(); break;
			case JsonValueKind.Array: m_list = e.EnumerateArray().Select(v => new JSONObject(v)).ToList(); break;
			case JsonValueKind.Object:
				keys = e.EnumerateObject().Select(p => p.Name).ToList();
				m_list = e.EnumerateObject().Select(p => new JSONObject(p.Value)).ToList();
				break;
		}
	}

	public bool IsNumber { get { return m_e.ValueKind == JsonValueKind.Number; } }
	public bool IsString { get { return m_e.ValueKind == JsonValueKind.String; } }
	public int Count { get { return m_list == null ? -1 : m_list.Count; } }
	public JSONObject this[int index] { get { return m_list[index]; } }

	public JSONObject GetField(string name)
	{
		int i = keys == null ? -1 : keys.IndexOf(name);
		return i < 0 ? null : m_list[i];
	}

	// if (json.GetField("x")) で有無を見る
	public static implicit operator bool(JSONObject o) { return o != null; }

	public override string ToString() { return m_e.GetRawText(); }
}
