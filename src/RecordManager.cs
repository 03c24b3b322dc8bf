/*
 * Remembers the chosen level for each tower floor and stores the map as an encrypted JSON object
 * in PlayerPrefs, saving after every selection.
 */
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

public class RecordManager : DH_Singleton<RecordManager>
{
    Dictionary<int, int> m_towerLevelRecords = new Dictionary<int, int>();
    public Dictionary<int,int> TowerLevelRecords {  get { return m_towerLevelRecords; }}

    public void SelectTowerLevel(int towerFloor, int level)
    {
        if(m_towerLevelRecords.ContainsKey(towerFloor))
        {
            // Selecting again overwrites the floor's level rather than keeping the higher one.
            m_towerLevelRecords[towerFloor] = level;
        }
        else
        {
            m_towerLevelRecords.Add(towerFloor, level);
        }
        SaveTowerLevelRecord();
    }

    /// <summary>
	/// 레벨 업적 불러오기
	/// </summary>
	public void LoadTowerLevelRecord()
    {
        m_towerLevelRecords.Clear();
		string saveText = PlayerPrefs.GetString(Config.SAVE_TOWER_LEVEL_RECORD_KEY, string.Empty);
        if (0 < saveText.Length)
        {
			//decrypt
			saveText = Util.Decrypt(saveText);

			Dictionary<string, object> data = Json.Deserialize(saveText) as Dictionary<string, object>;
            {
				foreach (KeyValuePair<string, object> levelRecord in data)
				{
					// JSON object keys are strings, so floors are parsed back to int, and levels
					// come back from MiniJSON as long.
					m_towerLevelRecords.Add(int.Parse(levelRecord.Key), ((int)(long)levelRecord.Value));
				}
			}
        }
    }

    public int GetTowerStageLevel(int towerFloor)
    {
		if (m_towerLevelRecords.ContainsKey(towerFloor))
		{
			return m_towerLevelRecords[towerFloor];
		}
		// A floor with no record reports level 0.
		return 0;
	}

	/// <summary>
	/// 레벨 업적 저장
	/// </summary>
	public void SaveTowerLevelRecord()
    {
		// The int-keyed dictionary is written as a JSON object, so its keys become strings on
		// save.
		string text = Json.Serialize(m_towerLevelRecords);
		PlayerPrefs.SetString(Config.SAVE_TOWER_LEVEL_RECORD_KEY, Util.Encrypt(text));
	}
}
