/*
 * Describes one tower stage: the monster and boss unit ids for each stage level, how many of each
 * appear, a ticket count, dialogue and music names, and boss caption text, image, color and
 * position. The per-level id arrays are indexed by StageLevel. The drop methods resolve those ids
 * through UnitTable and merge the box-open materials or items of that level's monster and boss.
 * Init and Update both run the base entity first and then setDatas.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class TowerData : RHEntity
{
    public TowerData(JSONObject data = null) : base(null)
    {
        Init(data);
    }

    public int AppearBoss { get; protected set; }

    /// <summary>
    /// Index i holds the unit id for the StageLevel whose int value is i; the array is null when
    /// its column is absent.
    /// </summary>
    public int[] AppearMonsters { get; protected set; }

    public int[] AppearBosss { get;protected set; }

    public int AppearMonsterNumber { get; protected set; }

    public int AppearBossNumber { get; protected set; }

    public int Ticket { get; protected set; }

    public string CharacterDialogues { get; protected set; }

    public string BossDialogues { get; protected set; }

    public string EndCharacterDialogues { get; protected set; }

    public string EndBossDialogues { get; protected set; }

    public string BGM { get; protected set;  }

    public string BossCaptionName { get; protected set; }

    public string BossCaption { get; protected set; }

    public string CaptionBossImageFile { get; protected set; }

    public string BossCaptionNameFile { get; protected set; }

    public string BossCaptionBGColor { get; protected set; }

    public int BossCaptionImagePositionX { get; protected set; }

    public int BossCaptionImagePositionY { get; protected set; }

    public override void Init(JSONObject data)
    {
        base.Init(data);

        setDatas(data);
    }

    public override void Update(JSONObject data)
    {
        base.Update(data);
        setDatas(data);
    }

    void setDatas(JSONObject data)
    {
        // Only presence is checked, so a present column must be a non-empty slash list of
        // integers; an empty string splits into one empty piece and int.Parse throws. "11/12/13"
        // gives {11, 12, 13}.
        if (data.Get("AppearMonsters") != null)
        {
            string[] s = data.GetString("AppearMonsters").Split(new char[] { '/' });
            AppearMonsters = new int[s.Length];
            for (int j = 0; j < s.Length; j++)
            {
                AppearMonsters[j] = int.Parse(s[j]);
            }
        }

        if (data.Get("AppearBosss") != null)
        {
            string[] s = data.GetString("AppearBosss").Split(new char[] { '/' });
            AppearBosss = new int[s.Length];
            for (int j = 0; j < s.Length; j++)
            {
                AppearBosss[j] = int.Parse(s[j]);
            }
        }

        // Scalar columns are overwritten on every call, present or not.
        Ticket = data.GetInt("Ticket");
        AppearMonsterNumber = data.GetInt("AppearMonsterNumber");
        AppearBossNumber = data.GetInt("AppearBossNumber");
        CharacterDialogues = data.GetString("CharacterDialogues");
        BossDialogues = data.GetString("BossDialogues");
        EndCharacterDialogues = data.GetString("EndCharacterDialogues");
        EndBossDialogues = data.GetString("EndBossDialogues");
        BGM = data.GetString("BGM");
        BossCaptionName = data.GetString("BossCaptionName");
        BossCaption = data.GetString("BossCaption");
        CaptionBossImageFile = data.GetString("CaptionBossImageFile");
        BossCaptionNameFile = data.GetString("BossCaptionNameFile");
        BossCaptionBGColor = data.GetString("BossCaptionBGColor");
        BossCaptionImagePositionX = data.GetInt("BossCaptionImagePositionX");
        BossCaptionImagePositionY = data.GetInt("BossCaptionImagePositionY");
    }

    /// <summary>
    /// (int)level must be a valid index into a loaded AppearMonsters array; the drop methods test
    /// the returned unit before reading it.
    /// </summary>
    public UnitData GetMonster(StageLevel level)
    {
        return UnitTable.GetData(AppearMonsters[(int)level]);
    }

    public UnitData GetBoss(StageLevel level)
    {
        return UnitTable.GetData(AppearBosss[(int)level]);
    }

    /// <summary>
    /// Adds every one of the monster's materials as listed, duplicates included, then each boss
    /// material not already in the list. A unit that tests false, or has no materials, is skipped.
    /// A monster with {5, 5, 7} and a boss with {7, 9} give {5, 5, 7, 9}.
    /// </summary>
    public List<int> GetDropMaterialList(StageLevel level)
    {
        List<int> list = new List<int>();
        var monster = GetMonster(level);
        if (monster && monster.BoxOpenMaterials != null)
        {
            for (int i = 0; i < monster.BoxOpenMaterials.Length; i++)
            {
                list.Add(monster.BoxOpenMaterials[i]);
            }
        }
        var boss = GetBoss(level);
        if (boss && boss.BoxOpenMaterials != null)
        {
            for (int i = 0; i < boss.BoxOpenMaterials.Length; i++)
            {
                int bossDrop = boss.BoxOpenMaterials[i];
                if (!list.Contains(bossDrop))
                {
                    list.Add(bossDrop);
                }
            }
        }
        return list;
    }

    /// <summary>
    /// Same merge as GetDropMaterialList, applied to BoxOpenItems.
    /// </summary>
    public List<int> GetDropItemList(StageLevel level)
    {
        List<int> list = new List<int>();
        var monster = GetMonster(level);
        if (monster && monster.BoxOpenItems != null)
        {
            for (int i = 0; i < monster.BoxOpenItems.Length; i++)
            {
                list.Add(monster.BoxOpenItems[i]);
            }
        }
        var boss = GetBoss(level);
        if (boss && boss.BoxOpenItems != null)
        {
            for (int i = 0; i < boss.BoxOpenItems.Length; i++)
            {
                int bossDrop = boss.BoxOpenItems[i];
                if (!list.Contains(bossDrop))
                {
                    list.Add(bossDrop);
                }
            }
        }
        return list;
    }
}
