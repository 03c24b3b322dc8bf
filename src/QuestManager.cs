/*
 * Tracks one active quest and its progress counter, following the chain of NextQuestID links as
 * rewards are claimed. Progress is stored in PlayerPrefs as unencrypted JSON holding the current
 * value and quest id, and each change refreshes QuestUI and saves. With no save, the chain starts
 * at quest 1 with zero progress.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;
using System.Text;
public class QuestManager : DH_Singleton<QuestManager>
{
	QuestData m_currentQuestData = null;
	int m_currentValue = 0;

	public QuestData CurrentQuestData
	{
		get { return m_currentQuestData; }
	}
	public int CurrentValue
	{
		get { return m_currentValue; }
	}

	public bool isComplete
	{
		// True when a quest is active and its goal is reached; false once every quest is done and
		// CurrentQuestData is null.
		get { return CurrentQuestData && CurrentQuestData.Goal <= CurrentValue; }
	}

	/// <summary>
	/// 퀘스트 진행사항불러오기
	/// </summary>
	public void LoadQuests()
	{
		string saveText = PlayerPrefs.GetString(Config.SAVE_QUEST_KEY, string.Empty);
		if (0 < saveText.Length)
		{
			Dictionary<string, object> data = Json.Deserialize(saveText) as Dictionary<string, object>;
			{
				if (data.ContainsKey("QuestCurrentValue"))
				{
					// MiniJSON yields numbers as long, so both fields are cast through long; a
					// missing key leaves that field unchanged.
					m_currentValue = (int)(long)data["QuestCurrentValue"];
				}
				if (data.ContainsKey("QuestCurrentID"))
				{
					m_currentQuestData = QuestTable.GetData((int)(long)data["QuestCurrentID"]);
				}
			}
		}
		else
		{
			m_currentValue = 0;
			m_currentQuestData = QuestTable.GetData(1);
			SaveQuests();
		}
	}
	/// <summary>
	/// 퀘스트 진행사항저장하
	/// </summary>
	public void SaveQuests()
	{
		Dictionary<string, object> saveDatas = new Dictionary<string, object>();
		saveDatas.Add("QuestCurrentValue", m_currentValue);
		if (m_currentQuestData)
		{
			saveDatas.Add("QuestCurrentID", m_currentQuestData.id);
		}
		string text = Json.Serialize(saveDatas);
		PlayerPrefs.SetString(Config.SAVE_QUEST_KEY, text);
	}

	/// <summary>
	/// 퀘스트 진행
	/// </summary>
	/// <param name="type"></param>
	/// <param name="value"></param>
	public void AddQuestValue(QuestType type, int value, int id)
	{
		// Progress counts only when the type and target id match the active quest and its goal is
		// not yet reached.
		if (CurrentQuestData && CurrentQuestData.QuestType == type &&
			CurrentQuestData.Goal > m_currentValue && 
			CurrentQuestData.TargetID == id)
		{
			// Clamped to the goal: with a goal of 5, a value of 4 plus 3 gives 5, not 7.
			m_currentValue = Mathf.Min(CurrentQuestData.Goal, m_currentValue + value);
			UI_Singleton<QuestUI>.Instance.Refresh();
			SaveQuests();
		}
	}

	/// <summary>
	/// 보상획득
	/// </summary>
	public void OnReward()
	{
		// Claiming needs the goal reached and a reward pool entry; without the entry the quest
		// does not advance.
		if (CurrentQuestData && CurrentQuestData.Goal <= m_currentValue)
		{
			RewardPoolData reward = RewardPoolTable.GetData(CurrentQuestData.RewardPoolID);
			if (reward)
			{
				SMUser.Instance.GainReward(reward);
				
				//보상 연출
				if(UI_Singleton<QuestUI>.Instance.m_rewardStartTrans)
				{
					// The animation shows only the first reward type and id, starting at QuestUI's
					// reward transform, while GainReward receives the whole pool.
					UI_Singleton<BoxResultManager>.Instance.Show(reward.RewardTypes[0], UI_Singleton<QuestUI>.Instance.m_rewardStartTrans.position, reward.RewardIds[0]);
				}
				nextQuest();
			}
		}
	}

	void nextQuest()
	{
		m_currentValue = 0;
		// A NextQuestID of zero or less ends the chain and leaves no active quest.
		if (CurrentQuestData && 0 < CurrentQuestData.NextQuestID)
		{
			m_currentQuestData = QuestTable.GetData(CurrentQuestData.NextQuestID);
		}
		else
		{
			//모든 퀘스트 완료!
			m_currentQuestData = null;
		}

		UI_Singleton<QuestUI>.Instance.Refresh();
		SaveQuests();
	}


	public void Reset()
	{
		// Restarts the chain from quest 1 with zero progress.
		m_currentValue = 0;
		m_currentQuestData = QuestTable.GetData(1);

		SaveQuests();

		UI_Singleton<QuestUI>.Instance.Refresh();
	}

}
