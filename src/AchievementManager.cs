/*
 * Holds one Achievement per AchievementTable row and the ids of the weapons ever made. Progress
 * loads from PlayerPrefs on first use (rows missing from the save start at zero) and is saved as
 * a JSON list of each achievement's getSaveData plus the made weapon ids.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

public class AchievementManager : DH_Singleton<AchievementManager>
{
	List<Achievement> m_achievements = null;
	List<int> m_makeWeapons = new List<int>();

	List<Achievement> Achievements
	{
		get
		{
			if (m_achievements == null)
				loadAchievements();
			return m_achievements;
		}
	}

	void loadAchievements()
	{
		m_achievements = new List<Achievement>();
		Dictionary<string, object> save = Json.Deserialize(PlayerPrefs.GetString(Config.SAVE_ACHIEVEMENT_KEY, "{}")) as Dictionary<string, object>;
		if (save != null && save.ContainsKey("List"))
		{
			foreach (object item in (List<object>)save["List"])
			{
				Achievement achievement = new Achievement((Dictionary<string, object>)item);
				if (achievement.Data != null)
					m_achievements.Add(achievement);
			}
		}
		if (save != null && save.ContainsKey("MakeWeapons"))
		{
			foreach (object id in (List<object>)save["MakeWeapons"])
				m_makeWeapons.Add((int)(long)id);
		}

		for (int i = 0; i < AchievementTable.Datas.Count; i++)
		{
			if (m_achievements.Find(a => a.Data.id == AchievementTable.Datas[i].id) == null)
			{
				Achievement achievement = new Achievement(AchievementTable.Datas[i]);
				achievement.status = Achievement.Status.Progress;
				m_achievements.Add(achievement);
			}
		}
	}

	public void saveAchievements()
	{
		List<object> list = new List<object>();
		foreach (Achievement achievement in Achievements)
			list.Add(achievement.getSaveData());

		Dictionary<string, object> save = new Dictionary<string, object>();
		save.Add("List", list);
		save.Add("MakeWeapons", m_makeWeapons);
		PlayerPrefs.SetString(Config.SAVE_ACHIEVEMENT_KEY, Json.Serialize(save));
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Adds value to every unfinished achievement of this type whose TargetID is 0 (any target)
	/// or the given id.
	/// </summary>
	public void AddAchievementValue(AchievementType type, int value, int id = 0)
	{
		foreach (Achievement achievement in Achievements)
		{
			if (achievement.Data.Type == type && (achievement.Data.TargetID == 0 || achievement.Data.TargetID == id) && achievement.isAllComplete == false)
				achievement.AddValue(value);
		}
		saveAchievements();
	}

	public bool IsRewardAchievement()
	{
		return Achievements.Exists(a => a.status == Achievement.Status.Complete);
	}

	public List<Achievement> GetAchievementList(AchievementTab tab)
	{
		return Achievements.FindAll(a => a.Data.Tab == tab);
	}

	public bool isMakeWeapon(int id)
	{
		if (m_achievements == null)
			loadAchievements();
		return m_makeWeapons.Contains(id);
	}

	public void MakeWeaponRecord(int id)
	{
		if (isMakeWeapon(id) == false)
			m_makeWeapons.Add(id);
		saveAchievements();
	}
}
