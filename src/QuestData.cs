/*
 * Holds one quest row as read-only properties: a quest type, a reward pool id, a goal, a target id
 * and the id of the next quest. Construction and Update both run the base entity first and then
 * setDatas, so a refreshed row overwrites every one of these values.
 */
using UnityEngine;

public class QuestData : RHEntity
{
	public QuestData (JSONObject data = null) : base(null)
	{
        Init(data);
	}

	public QuestType QuestType { get; protected set; }
	public int RewardPoolID { get; protected set; }
	public int Goal { get; protected set; }
	public int TargetID { get; protected set; }
	public int NextQuestID { get; protected set; }

	public override void Init (JSONObject data)
	{
		base.Init (data);
		setDatas (data);
	}

	public override void Update (JSONObject data)
	{
		base.Update (data);
		setDatas (data);
	}

	void setDatas (JSONObject data)
	{
		QuestType = Util.Parse<QuestType> (data.GetString ("QuestType"));
		RewardPoolID = data.GetInt ("RewardPoolID");
		Goal = data.GetInt ("Goal");
		TargetID = data.GetInt ("TargetID");
		NextQuestID = data.GetInt ("NextQuestID");
	}
}
