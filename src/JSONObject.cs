/*
 * One JSON value of a table row or a server answer, read over System.Text.Json. Getters take a
 * key of this object: a missing key reads as an empty string, 0 or false, and Get gives null.
 * GetString returns a string value as it is and any other value as its JSON text, so tables may
 * hold numbers either way.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;

public class JSONObject
{
	JsonElement m_element;

	/// <summary>
	/// Text that is not JSON gives an object without keys.
	/// </summary>
	public JSONObject(string text)
	{
		try { m_element = JsonDocument.Parse(text).RootElement.Clone(); }
		catch (JsonException) { m_element = default(JsonElement); }
	}

	JSONObject(JsonElement element)
	{
		m_element = element;
	}

	public bool ContainsKey(string key)
	{
		JsonElement value;
		return m_element.ValueKind == JsonValueKind.Object && m_element.TryGetProperty(key, out value);
	}

	public JSONObject Get(string key)
	{
		JsonElement value;
		if (m_element.ValueKind == JsonValueKind.Object && m_element.TryGetProperty(key, out value) && value.ValueKind != JsonValueKind.Null)
			return new JSONObject(value);
		return null;
	}

	public JSONObject GetJSONObject(string key)
	{
		return Get(key);
	}

	/// <summary>
	/// The items of an array value, or null when the key holds no array.
	/// </summary>
	public List<JSONObject> GetJSONList(string key)
	{
		JSONObject value = Get(key);
		return value == null ? null : value.ToList();
	}

	public List<JSONObject> ToList()
	{
		if (m_element.ValueKind != JsonValueKind.Array)
			return null;
		List<JSONObject> list = new List<JSONObject>();
		foreach (JsonElement item in m_element.EnumerateArray())
			list.Add(new JSONObject(item));
		return list;
	}

	public string GetString(string key)
	{
		JSONObject value = Get(key);
		return value == null ? string.Empty : value.ToString();
	}

	public long GetLong(string key)
	{
		string text = GetString(key);
		long l;
		if (long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out l))
			return l;
		double d;
		return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? (long)d : 0;
	}

	public int GetInt(string key)
	{
		return (int)GetLong(key);
	}

	public float GetFloat(string key)
	{
		float f;
		return float.TryParse(GetString(key), NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : 0f;
	}

	public bool GetBoolean(string key)
	{
		string text = GetString(key);
		return text == "true" || text == "True" || GetLong(key) != 0;
	}

	public override string ToString()
	{
		if (m_element.ValueKind == JsonValueKind.String)
			return m_element.GetString();
		return m_element.ValueKind == JsonValueKind.Undefined ? string.Empty : m_element.GetRawText();
	}
}
