/*
 * Pairs a loaded SkillData with a value and a chance, and converts to and from a string-keyed
 * dictionary for saving.
 */
using UnityEngine;
using System.Collections.Generic;

public class Skill : Nullable
{
    public Skill(SkillData skillData, float value, float chance)
    {
        SkillData = skillData;
        Value = value;
        Chance = chance;
    }

    /// <summary>
    /// ID must be boxed as a long, since unboxing it as any other type throws. Value and Chance
    /// fall back to 0 when their text does not parse. SkillData comes back null when SkillTable
    /// holds no such id, so SkillTable must be loaded first.
    /// </summary>
    public Skill(Dictionary<string, object> dict)
    {
        int id = (int)((long)dict["ID"]);
        SkillData = SkillTable.GetData(id);
        float num = 0f;
        float.TryParse(dict["Value"].ToString(), out num);
        Value = num;
        float.TryParse(dict["Chance"].ToString(), out num);
        Chance = num;
    }

    public SkillData SkillData { get; protected set; }
    public float Value { get; set; }
    public float Chance { get; protected set; }

    /// <summary>
    /// Returns an empty dictionary when SkillData does not test true.
    /// </summary>
    public Dictionary<string, object> GetSaveData()
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        if (SkillData)
        {
            dict.Add("ID", SkillData.id);
            dict.Add("Value", Value);
            dict.Add("Chance", Chance);
        }
        return dict;
    }
}
