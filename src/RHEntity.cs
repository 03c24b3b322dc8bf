/*
 * Base of the game's value objects. A Nullable converts to bool as "is not null", so callers
 * write if (data) for a row or a result that may be missing.
 */
public class Nullable
{
	public static implicit operator bool(Nullable value)
	{
		return !ReferenceEquals(value, null);
	}
}

/// <summary>
/// One table row. Init and Update read the ID and Name columns; subclasses read the rest after
/// calling the base. Name and Descript hold Langs keys, so name and descript follow the current language. Two rows are
/// equal when their ids are.
/// </summary>
public class RHEntity : Nullable
{
	string m_nameKey = string.Empty;
	string m_descKey = string.Empty;

	public int id { get; protected set; }
	public string name { get { return LangPack.Get(m_nameKey); } }
	public string descript { get { return LangPack.Get(m_descKey); } }

	public RHEntity(JSONObject data = null)
	{
		if (data != null)
			Init(data);
	}

	public virtual void Init(JSONObject data)
	{
		if (data == null)
			return;
		id = data.GetInt("ID");
		m_nameKey = data.GetString("Name");
		m_descKey = data.GetString("Descript");
	}

	public virtual void Update(JSONObject data)
	{
		Init(data);
	}

	public override bool Equals(object obj)
	{
		RHEntity other = obj as RHEntity;
		return !ReferenceEquals(other, null) && other.GetType() == GetType() && other.id == id;
	}

	public override int GetHashCode()
	{
		return id;
	}
}
