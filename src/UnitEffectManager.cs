/*
 * Pools visual effects for the monster side: one list of skill effects per skill id, and one list
 * of critical-hit effects. Show and ShowCriticalEffect first look for a pooled effect whose status
 * is Cache, which marks it as free. A new prefab is loaded and instantiated only when no free
 * effect exists. Each new instance joins its pool at once, so the pools grow to the largest number
 * of effects playing together, and nothing in this class removes entries.
 */
using System.Collections.Generic;
using UnityEngine;

public class UnitEffectManager : RHMonoBehaviour
{
    [Header("Critical")]
    public Transform m_bottom;

    /// <summary>
    /// Critical effects are all alike, so they share one pool without a key.
    /// </summary>
    List<SkillEffect> m_criticalEffects = new List<SkillEffect>();

    /// <summary>
    /// Keyed by SkillData.id. Each list holds every instance made for that skill, whether free or
    /// playing.
    /// </summary>
    Dictionary<int, List<SkillEffect>> m_effects = new Dictionary<int, List<SkillEffect>>();

    public void Show(Skill skill)
    {
        SkillEffect e = getCacheSkillEffect(skill);
        if (e)
        {
            e.Show();
        }
    }

    /// <summary>
    /// Returns the first free effect for the skill's id, or creates one. Example: if skill 5 has
    /// two effects and both are still playing, a third is created and appended to list 5. A null
    /// skill yields null.
    /// </summary>
    SkillEffect getCacheSkillEffect(Skill skill)
    {
        if (skill)
        {
            if (m_effects.ContainsKey(skill.SkillData.id))
            {
                //이펙트 리스트 존재하는 경우
                List<SkillEffect> list = m_effects[skill.SkillData.id];

                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i].status == SkillEffect.Status.Cache)
                    {
                        return list[i];
                    }
                }

                //캐쉬된 이펙트가 없을 경우
                return createCacheSkillEffect(skill.SkillData);
            }
            else
            {
                //이펙트 리스트가 존재하지 않를 경우
                return createCacheSkillEffect(skill.SkillData);
            }
        }

        return null;
    }

    /// <summary>
    /// Skill effects are placed under m_bottom at the skill's own PositionX and PositionY, while
    /// critical effects sit at the origin of this object.
    /// </summary>
    SkillEffect createCacheSkillEffect(SkillData skillData)
    {
        if (skillData)
        {
            GameObject effectObject = ResourcesManager.LoadAsset<GameObject>(AssetManager.AssetBundleType.None,"SM/Effect/" + skillData.Model);
            GameObject displayEffect = GameObject.Instantiate(effectObject) as GameObject;
            SkillEffect effect = displayEffect.GetComponent<SkillEffect>();

            if (effect)
            {
                effect.cacheTransform.parent = m_bottom;
                effect.cacheTransform.localScale = Vector3.one;
                effect.cacheTransform.localPosition = new Vector3(skillData.PositionX, skillData.PositionY);

                addDictEffect(skillData.id, effect);
                return effect;
            }
        }

        return null;
    }

    /// <summary>
    /// Adds an effect to its skill's pool, and creates the list when this is the first effect for
    /// that id.
    /// </summary>
    void addDictEffect(int id, SkillEffect effect)
    {
        if (m_effects.ContainsKey(id))
        {
            m_effects[id].Add(effect);
        }
        else
        {
            List<SkillEffect> effects = new List<SkillEffect>();
            effects.Add(effect);
            m_effects.Add(id, effects);
        }
    }

    #region critical effect
    public void ShowCriticalEffect()
    {
        SkillEffect e = getCacheCriticalEffect();
        if (e)
        {
            e.Show();
        }
    }

    SkillEffect createCriticalEffect()
    {
        GameObject effectObject = ResourcesManager.LoadAsset<GameObject>(AssetManager.AssetBundleType.None,"SM/Effect/CriticalEffect");
        GameObject displayEffect = GameObject.Instantiate(effectObject) as GameObject;
        SkillEffect effect = displayEffect.GetComponent<SkillEffect>();

        if (effect)
        {
            effect.cacheTransform.parent = cacheTransform;
            effect.cacheTransform.localScale = Vector3.one;
            effect.cacheTransform.localPosition = Vector3.zero;

            m_criticalEffects.Add(effect);

            return effect;
        }

        return null;
    }

    SkillEffect getCacheCriticalEffect()
    {
        for (int i = 0; i < m_criticalEffects.Count; i++)
        {
            if (m_criticalEffects[i].status == SkillEffect.Status.Cache)
            {
                return m_criticalEffects[i];
            }
        }

        return createCriticalEffect();
    }
    #endregion
}
