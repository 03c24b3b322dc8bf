/*
 * Holds the count of one potion type and whether one is currently in use. Use consumes one potion,
 * records the achievement and quest progress, notifies OnChange and starts elapsedTime at the
 * potion's OperationalTime. End clears both the in-use flag and the timer. GetSaveData writes ID
 * and Count, and the dictionary constructor reads them back.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class Potion : Nullable
{
    public bool isUse { get; protected set; }

    public PotionData Data { get; protected set; }
    public int count { get; protected set; }
    public bool auto { get; protected set; }

    /// <summary>
    /// Invoked by Use after the count drops. Clear and Add do not invoke it.
    /// </summary>
    public Action<Potion> OnChange;

    float m_elapsedTime = 0.0f;

    DateTime m_endAutoTime = DateTime.MinValue;

    public Potion(PotionData itemData, int count = 0)
    {
        Data = itemData;

        this.count = count;
    }

    public Potion(Dictionary<string, object> dict)
    {
        // The boxed values are unboxed as long and then narrowed to int. Unboxing throws if the
        // stored value is not exactly a long.
        int id = (int)(long)dict["ID"];
        Data = PotionTable.GetData(id);

        this.count = (int)(long)dict["Count"];
    }

    public DateTime EndAutoTime
    {
        get
        {
            return m_endAutoTime;
        }
    }

    public Dictionary<string, object> GetSaveData()
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("ID", Data.id);
        data.Add("Count", count);

        return data;
    }

    public void Clear()
    {
        count = 0;
    }

    /// <summary>
    /// No bounds check: a negative v can take the count below zero.
    /// </summary>
    public void Add(int v)
    {
        count += v;
    }

    public float elapsedTime
    {
        get
        {
            return m_elapsedTime;
        }

        set
        {
            m_elapsedTime = value;
        }
    }

    /// <summary>
    /// With a count under 1, Use calls End and returns false, and no progress is recorded.
    /// </summary>
    public bool Use()
    {
        if (1 > count)
        {
            End();
            return false;
        }

        DH_Singleton<AchievementManager>.Instance.AddAchievementValue(AchievementType.UsePotion, 1);

        if (Data)
        {
            DH_Singleton<QuestManager>.Instance.AddQuestValue(QuestType.UsePotion, 1, Data.id);
        }

        isUse = true;
        count--;

        if (OnChange != null)
        {
            OnChange(this);
        }

        // The timer starts at the full operational time of this potion.
        m_elapsedTime = Data.OperationalTime;

        return true;
    }

    public void End()
    {
        isUse = false;
        elapsedTime = 0.0f;
    }

    public void Auto()
    {
        auto = true;
    }

    public void ReleaseAuto()
    {
        auto = false;
    }
}
