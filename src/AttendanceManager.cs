/*
 * Tracks a seven-day attendance cycle against the server clock. ValidReward allows a claim once
 * per calendar day. GetReward grants the reward-pool entry at RewardIndex, advances the index,
 * stamps the time and saves. Both fields are persisted as encrypted JSON in PlayerPrefs. LoadData
 * has to run before a claim so the earlier claim is honoured; without it the cycle starts again at
 * day 0.
 */
using UnityEngine;
using MiniJSON;
using System;
using System.Collections.Generic;

public class AttendanceManager : DH_Singleton<AttendanceManager>
{
    public static int ATTENDANCE_REWARD_POOL_ID = 2;

    System.DateTime m_lastDateTime = DateTime.MinValue;
    /// <summary>
    /// -1 marks that nothing has been claimed; LastRewardIndex then yields -1, because C# remainder
    /// keeps the sign, and RewardIndex becomes 0.
    /// </summary>
    int m_lastRewardIndex = -1;

    public System.DateTime LastDateTime
    {
        get
        {
            return m_lastDateTime;
        }
    }

    public int LastRewardIndex
    {
        get
        {
            return m_lastRewardIndex % 7;
        }
    }

    public bool ValidReward
    {
        get
        {
            System.DateTime now = SMWWW.instance.GetServerTime();
            // DateTime.MinValue means the server time is not available, so no claim is allowed.
            if (now == DateTime.MinValue)
                return false;

            // Claims are blocked while the server time is not past the saved time, and then only
            // if the calendar date differs: a claim at 23:59 allows the next one at 00:01.
            if(LastDateTime < now)
            {
                if(LastDateTime.Date != now.Date)
                {
                    return true;
                }
            }

            return false;
        }
    }

    public int RewardIndex
    {
        get
        {
            // Wraps after the seventh day: a last index of 6 gives (6 + 1) % 7 = 0.
            return (LastRewardIndex + 1) % 7;
        }
    }

    public void GetReward()
    {

        if (ValidReward)
        {
            var rewardPoolData = RewardPoolTable.GetData(ATTENDANCE_REWARD_POOL_ID);
            if (rewardPoolData)
            {
                // The pool's type, id and value arrays are indexed by day 0 to 6, so each needs at
                // least seven entries.
                SMUser.Instance.GainReward(new RewardResult(rewardPoolData.RewardTypes[RewardIndex],
                                                            rewardPoolData.RewardIds[RewardIndex], 
                                                            0,
                                                            rewardPoolData.RewardValues[RewardIndex]
                                                            , BoxRewardType.None));
                
                Debug.Log("AttendanceManager Get Reward");
            }
            // The index and time advance even when the pool data is missing, so that day is still
            // used up.
            m_lastRewardIndex = (m_lastRewardIndex + 1) % 7;
            m_lastDateTime = SMWWW.instance.GetServerTime();
            SaveData();
        }
    }

    public void LoadData()
    {
        m_lastRewardIndex = -1;
        m_lastDateTime = DateTime.MinValue;
        
        string jsonString = PlayerPrefs.GetString(Config.SAVE_ATTENDANCE_KEY, string.Empty);
        if(0 < jsonString.Length)
        {
            jsonString = Util.Decrypt(jsonString);
            var dict = Json.Deserialize(jsonString) as Dictionary<string, object>;

            // MiniJSON returns integers as long, hence the cast through long before int.
            m_lastRewardIndex = (int)(long)dict["LastRewardIndex"];
            System.DateTime lastData = System.DateTime.MinValue;
            // If parsing fails, lastData stays MinValue, which makes a claim valid at once.
            System.DateTime.TryParse((string)dict["LastDateTime"],out lastData);
            m_lastDateTime = lastData;
        }
    }

    public void SaveData()
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add("LastRewardIndex", LastRewardIndex);
        dict.Add("LastDateTime", m_lastDateTime.ToString());

        string json = Json.Serialize(dict);
        PlayerPrefs.SetString(Config.SAVE_ATTENDANCE_KEY, Util.Encrypt(json));
    }
}
