/*
 * Keeps the highest-enchant copy of each weapon id the player has owned and turns that collection
 * into passive skill bonuses. CheckWeapon stores a clone when the id is new or its enchant is
 * higher. SaveDatas then writes encrypted JSON to PlayerPrefs and rebuilds m_skills, which
 * BuffManager reads. Init loads and then rebuilds, so it has to run before Skills is used.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

public class CollectManager : DH_Singleton<CollectManager> {

    bool m_init;

    /// <summary>
    /// One entry per weapon data id.
    /// </summary>
    Dictionary<int, Weapon> m_data = new Dictionary<int, Weapon>();
    Dictionary<SkillType, Skill> m_skills = new Dictionary<SkillType, Skill>();
    public Dictionary<int, Weapon> Data
    {
        get
        {
            return m_data;
        }
    }

    public void Init()
    {
        if(!m_init)
        {
            m_init = true;
        }
        LoadDatas();
        updateBuffs();
    }

    public void CheckWeapon(Weapon weapon)
    {
        if(weapon)
        {
            int id = weapon.Data.id;
            if(m_data.ContainsKey(id))
            {
                // Equal or lower enchant leaves the record, and the save, untouched.
                if(weapon.Enchant > m_data[id].Enchant)
                {
                    m_data[id] = weapon.Clone();
                    SaveDatas();
                }
            }
            else
            {
                m_data.Add(id, weapon.Clone());
                SaveDatas();
                if (BadgeManager.Instance)
                    BadgeManager.Instance.UpdateCollect(true);
            }
        }
    }

    public Weapon GetWeapon(int id)
    {
        if(m_data.ContainsKey(id))
        {
            return m_data[id];
        }
        return null;
    }

    public Dictionary<SkillType, Skill> Skills
    {
        get
        {
            return m_skills;
        }
    }

    /// <summary>
    /// Rebuilds m_skills in two passes. First, values are summed per skill id over every collected
    /// weapon: its collect skill, plus its enchant-20 skill when at max enchant. Then each id
    /// becomes a Skill keyed by its skill type. Example: two weapons with collect skill id 7 and
    /// values 2 and 3 give id 7 a total of 5.
    /// </summary>
    void updateBuffs()
    {
        m_skills.Clear();
        Dictionary<int, float> tempDict = new Dictionary<int, float>();
        foreach(var pair in Data)
        {
            if(pair.Value)
            {
                int skillID = pair.Value.WeaponData.CollectSkillID;
                if(tempDict.ContainsKey(skillID))
                {
                    tempDict[skillID] += pair.Value.WeaponData.CollectSkillValue;
                }
                else
                {
                    tempDict.Add(skillID, pair.Value.WeaponData.CollectSkillValue);
                }
            }
            if(pair.Value.isMaxEnchant)
            {
                int skillID = pair.Value.WeaponData.Enchant20SkillID;
                if (tempDict.ContainsKey(skillID))
                {
                    tempDict[skillID] += pair.Value.WeaponData.Enchant20SkillValue;
                }
                else
                {
                    tempDict.Add(skillID, pair.Value.WeaponData.Enchant20SkillValue);
                }
            }
        }

        if(0 < tempDict.Count)
        {
            foreach(var pair in tempDict)
            {
                // The Skill is built with the summed value for this id.
                Skill s = new Skill(SkillTable.GetData(pair.Key), pair.Value, 0);
                if(m_skills.ContainsKey(s.SkillData.skillType))
                {
                    // Different skill ids of the same skill type merge into the first Skill
                    // created for that type.
                    m_skills[s.SkillData.skillType].Value += pair.Value;
                }
                else
                {
                    m_skills.Add(s.SkillData.skillType, s);
                }
                
            }
        }
    }

    public void LoadDatas()
    {
        // Cleared first so a reload replaces the collection rather than merging into it.
        m_data.Clear();
        string jsonString = PlayerPrefs.GetString(Config.SAVE_COLLECT_KEY, string.Empty);
        if (0 < jsonString.Length)
        {
            jsonString = Util.Decrypt(jsonString);
            var result = Json.Deserialize(jsonString) as List<object>;

            foreach (Dictionary<string, object> dict in result)
            {
                Weapon w = new Weapon(dict);
                // Saved entries must have distinct ids; Add throws on a repeat.
                m_data.Add(w.Data.id, w);
            }
        }
    }

    public void SaveDatas()
    {
        List<Dictionary<string, object>> list = new List<Dictionary<string, object>>();
        foreach (var pair in m_data)
        {
            list.Add(pair.Value.GetSaveData());
        }

        string json = Json.Serialize(list);
        PlayerPrefs.SetString(Config.SAVE_COLLECT_KEY, Util.Encrypt(json));
        
        // Each save refreshes the bonuses, so a CheckWeapon change reaches BuffManager at once.
        updateBuffs();
    } 
}
