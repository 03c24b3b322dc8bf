/*
 * Holds one unit row's combat stats, gold and diamond ranges and drop tables parsed from a JSON
 * object, and rolls the rewards for a kill. Both construction and Update run the DropEntity
 * parsing first and then this class's setDatas, so the inherited box-open arrays are filled before
 * these fields. GetReward draws gold and diamonds from their ranges. It then picks at most one box
 * and at most one item, each by walking cumulative rates against a single random draw. When isGain
 * is true it also credits the wallet, box list and item store, and it shows a drop effect for each
 * reward it returns.
 */
using Lorneren;
using System.Collections.Generic;
using UnityEngine;
using System.Globalization;

public class UnitData : DropEntity
{
    public enum Type : int
    {
        Dummy = 0, Monster = 1, Boss = 2, None = 3
    }

    public UnitData(JSONObject data = null)
    {
        Init(data);
    }

    public Type type { get; protected set; }

    public int Attack { get; protected set; }
    public float AttackSpeed { get; protected set; }
    /// <summary>
    /// Reciprocal of AttackSpeed, so an AttackSpeed of 0.5 gives 2. A row with AttackSpeed 0 gives
    /// positive infinity rather than an exception, because this is float division.
    /// </summary>
    public float AttackSpeedPerSec { get { return 1f / AttackSpeed; } }
    public long HP { get; protected set; }
    public int DropMinGold { get; protected set; }
    public int DropMaxGold { get; protected set; }
    public int DropMinDia { get; protected set; }
    public int DropMaxDia { get; protected set; }

    /// <summary>
    /// GetReward reads DropBoxRewardTypes, DropBoxRewardIds and DropBoxIds at each index of
    /// DropBoxRates. Those three arrays therefore need at least as many entries as the rates list.
    /// </summary>
    public BoxRewardType[] DropBoxRewardTypes { get; protected set; }
    public int[] DropBoxRewardIds { get; protected set; }
    public int[] DropBoxIds { get; protected set; }
    public float[] DropBoxRates { get; protected set; }
    public int DropBoxId { get; protected set; }
    public float DropBoxRate { get; protected set; }
    
    /// <summary>
    /// GetReward reads DropItemIDs at each index of DropItemRates, so the id list must be at least
    /// as long.
    /// </summary>
    public int[] DropItemIDs { get; protected set; }
    public float[] DropItemRates { get; protected set; }

    public string Model { get; protected set; }
    public string Skin { get; protected set; }
    public string HitSound { get; protected set; }
    public string SkillAttackSound { get; protected set; }
    public string Aura { get; protected set; }

    public string SkillName { get; protected set; }
    public float SkillDamage { get; protected set; }
    public float SkillChance { get; protected set; }

    public float DefenceChance { get; protected set; }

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

    /// <summary>
    /// Each list field is a '/'-separated string, so "3/7" becomes {3, 7}. An empty string leaves
    /// the array as it was: null after the first Init, or the previous values after Update. A
    /// trailing slash gives an empty piece, which int.Parse and float.Parse reject with a
    /// FormatException.
    /// </summary>
    private void setDatas(JSONObject data)
    {
        Attack = data.GetInt("Attack");
        AttackSpeed = data.GetFloat("AttackSpeed");
        HP = data.GetLong("Hp");
        DropMinGold = data.GetInt("DropMinGold");
        DropMaxGold = data.GetInt("DropMaxGold");
        DropMinDia = data.GetInt("DropMinDia");
        DropMaxDia = data.GetInt("DropMaxDia");

        // Each piece, for example the two halves of "Fixed/UnitDropRandom", is handed to
        // Util.Parse separately.
        if (0 < data.GetString("DropBoxRewardTypes").Length)
        {
            var list = data.GetString("DropBoxRewardTypes").Split('/');
            DropBoxRewardTypes = new BoxRewardType[list.Length];
            for (int i = 0; i < list.Length; i++)
            {
                DropBoxRewardTypes[i] = Util.Parse<BoxRewardType>(list[i]);
            }
        }

        if (0 < data.GetString("DropBoxRewardIds").Length)
        {
            var list = data.GetString("DropBoxRewardIds").Split('/');
            DropBoxRewardIds = new int[list.Length];
            for (int i = 0; i < list.Length; i++)
            {
                DropBoxRewardIds[i] = int.Parse(list[i]);
            }
        }

        if (0 < data.GetString("DropBoxIds").Length)
        {
            var list = data.GetString("DropBoxIds").Split('/');
            DropBoxIds = new int[list.Length];
            for (int i = 0; i < list.Length; i++)
            {
                DropBoxIds[i] = int.Parse(list[i]);
            }
        }

        if (0 < data.GetString("DropBoxRates").Length)
        {
            var list = data.GetString("DropBoxRates").Split('/');
            DropBoxRates = new float[list.Length];
            for (int i = 0; i < list.Length; i++)
            {
                DropBoxRates[i] = float.Parse(list[i], CultureInfo.InvariantCulture);
            }
        }

        if (0 < data.GetString("DropItemIDs").Length)
        {
            var list = data.GetString("DropItemIDs").Split('/');
            DropItemIDs = new int[list.Length];
            for (int i = 0; i < list.Length; i++)
            {
                DropItemIDs[i] = int.Parse(list[i]);
            }
        }

        if (0 < data.GetString("DropItemRates").Length)
        {
            var list = data.GetString("DropItemRates").Split('/');
            DropItemRates = new float[list.Length];
            for (int i = 0; i < list.Length; i++)
            {
                DropItemRates[i] = float.Parse(list[i], CultureInfo.InvariantCulture);
            }
        }

        Model = data.GetString("Model");
        Skin = data.GetString("Skin");
        type = Util.Parse<Type>(data.GetString("Type"));
        HitSound = data.GetString("HitSound");
        SkillAttackSound = data.GetString("SkillAttackSound");
        Aura = data.GetString("Aura");
        SkillName = data.GetString("SkillName");
        SkillChance = data.GetFloat("SkillChance");
        SkillDamage = data.GetFloat("SkillDamage");
        DefenceChance = data.GetFloat("DefenceChance");
    }

    /// <summary>
    /// Linear search of the inherited BoxOpenMaterials; returns false when that array was never
    /// set.
    /// </summary>
    public bool isDropMaterial(int id)
    {
        if (BoxOpenMaterials != null)
        {
            for (int i = 0; i < BoxOpenMaterials.Length; i++)
            {
                if (BoxOpenMaterials[i] == id) return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Cumulative roll over BoxOpenMaterialRate. With rates 0.2/0.3 and a draw of 0.35, the first
    /// test fails and the remainder drops to 0.15, which the second rate beats, so the second
    /// material is returned. If the rates sum below the draw, the result is -1. BoxOpenMaterials
    /// needs an entry for every rate index.
    /// </summary>
    public int GetDropMaterialID()
    {
        if(BoxOpenMaterialRate != null)
        {
            float randomValue = Random.Range(0f, 1f);

            for (int i = 0; i < BoxOpenMaterialRate.Length; i++)
            {
                if (BoxOpenMaterialRate[i] > randomValue)
                {
                    Debug.Log(string.Format("\nAdd Material ID: {0}", BoxOpenMaterials[i]));
                    return BoxOpenMaterials[i];
                }

                randomValue -= BoxOpenMaterialRate[i];
            }
        }

        return -1;
    }

    /// <summary>
    /// With isGain false, nothing is credited, but the effects are still shown and the results
    /// still returned.
    /// </summary>
    public List<RewardResult> GetReward(bool isGain)
    {
        var resultList = new List<RewardResult>();

        // Unity's integer Random.Range excludes its maximum, so the bound is one past the column's
        // maximum: min 10 and max 20 yields 10 to 20.
        int rewardGold = Random.Range(DropMinGold, DropMaxGold + 1);
        if (isGain) Wealth.Instance.AddGold(rewardGold);
        // A zero roll still goes through AddGold when isGain is true, but gets no effect and no
        // result entry.
        if (0 < rewardGold)
        {
            UI_Singleton<DropEffectManager>.Instance.Show(RewardType.Gold, 0, rewardGold);
            resultList.Add(new RewardResult(RewardType.Gold, 0, 0, rewardGold, BoxRewardType.None));
        }
        
        int rewardDiamond = Random.Range(DropMinDia, DropMaxDia + 1);
        if (isGain) Wealth.Instance.AddCash(rewardDiamond);
        if(0 < rewardDiamond)
        {
            UI_Singleton<DropEffectManager>.Instance.Show(RewardType.Diamond, 0, rewardDiamond);
            resultList.Add(new RewardResult(RewardType.Diamond, 0, 0, rewardDiamond, BoxRewardType.None));
        }

        // One draw serves the whole box walk below, so at most one box can drop.
        float boxRandomValue = Random.value;

        // The buff is stored as a percentage, so a value of 5 adds 0.05 to each ordinary box's
        // rate.
        float dropBoxRateBuff = DH_Singleton<BuffManager>.Instance.GetBuffValue(SkillType.DropBoxRate) / 100f;
        // During the lobby tutorial's UnitDeath step, the draw is forced to 0. The first box with
        // a positive effective rate then always drops.
        if (DH_Singleton<TutorialManager>.Instance.isLobbyTutorial)
        {
            if (DH_Singleton<TutorialManager>.Instance.tutorialData.type == TutorialData.Type.UnitDeath)
            {
                boxRandomValue = 0f;
            }
        }

        if (DropBoxRates != null)
        {
            for (int i = 0; i < DropBoxRates.Length; i++)
            {
                // Boxes with reward id 4 get only 5% of the buff: 0.05 becomes 0.0025.
                bool isChildBox = (DropBoxRewardIds[i] == 4);

                // Cumulative walk: with effective rates 0.15 and 0.25 and a draw of 0.2, the first
                // test fails and the remainder drops to 0.05. The second test then passes and that
                // box drops.
                if (DropBoxRates[i] + (isChildBox ? dropBoxRateBuff * 0.05f : dropBoxRateBuff) > boxRandomValue)
                {
                    if (isGain)
                    {
                        // Fixed boxes carry the row's reward id. All other types are stored as
                        // UnitDropRandom and carry this unit's id instead.
                        if (DropBoxRewardTypes[i] == BoxRewardType.Fixed)
                        {
                            SMUser.Instance.AddBox(new Box(BoxTable.GetData(DropBoxIds[i]), DropBoxRewardIds[i], BoxRewardType.Fixed), true);
                        }
                        else
                        {
                            SMUser.Instance.AddBox(new Box(BoxTable.GetData(DropBoxIds[i]), this.id, BoxRewardType.UnitDropRandom), true);
                        }
                    }

                    UI_Singleton<DropEffectManager>.Instance.Show(RewardType.Box, DropBoxIds[i], 1);

                    if (DropBoxRewardTypes[i] == BoxRewardType.Fixed)
                    {
                        resultList.Add(new RewardResult(RewardType.Box, DropBoxIds[i], DropBoxRewardIds[i], 1, DropBoxRewardTypes[i]));
                    }

                    else
                    {
                        resultList.Add(new RewardResult(RewardType.Box, DropBoxIds[i], this.id, 1, DropBoxRewardTypes[i]));
                    }

                   
                    break;
                }
                // Subtracts the same effective rate tested above; otherwise later boxes would be
                // compared against the wrong remainder.
                boxRandomValue -= DropBoxRates[i] + (isChildBox ? dropBoxRateBuff * 0.05f : dropBoxRateBuff);
            }
        }

        if(DropItemRates != null)
        {
            // Items use their own draw and no buff. The break below limits each kill to one item.
            float itemRandomValue = Random.value;
            for (int i = 0; i < DropItemRates.Length; i++)
            {
                if(DropItemRates[i] > itemRandomValue)
                {
                    if (isGain)
                    {
                        DH_Singleton<ItemManager>.Instance.AddItem(DropItemIDs[i], 1);
                    }
                    UI_Singleton<DropEffectManager>.Instance.Show(RewardType.Item, DropItemIDs[i], 1);
                    
                    resultList.Add(new RewardResult(RewardType.Item, DropItemIDs[i], 0, 1, BoxRewardType.None));
                    break;
                }

                itemRandomValue -= DropItemRates[i];
            }
        }
        
        return resultList;
    }
}
