/*
 * Plays drop animations from a pool of DropEffectObject instances, creating more under m_parent
 * when none is hidden. Gold spawns one object per 10 of value, clamped to 1 to 20; every other
 * type spawns one. ShowBoomParticle separately plays the die sound and a particle burst.
 */
using UnityEngine;
using System.Collections.Generic;

public class DropEffectManager : UI_Singleton<DropEffectManager> {

    public Transform m_parent;
    public GameObject m_itemObject;
    public ParticleSystem m_particle;
    List<DropEffectObject> m_effects = new List<DropEffectObject>();

    public void Show(RewardType type, int id,int value)
    {
        int cnt = 1;
        if(type == RewardType.Gold)
        {
            // Examples: value 55 gives floor(5.5) = 5; value 5 gives 0, raised to 1; value 500
            // gives 50, capped at 20.
            cnt = Mathf.Min(20,Mathf.Max(1,Mathf.FloorToInt(value / 10.0f)));
        }
        
        for(int i = 0;  i < cnt; i++)
        {
            DropEffectObject obj = getCacheObject();
            if (obj)
            {
                obj.Show(type, id);
            }
        }
    }

    public void ShowBoomParticle()
    {
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, SoundManager.effectSoundName.die.ToString());
        if (m_particle)
        {
            m_particle.gameObject.SetActive(true);
            m_particle.Play();
        }
    }

    DropEffectObject createCacheObject()
    {
        if(m_parent && m_itemObject)
        {
            GameObject obj = (GameObject)GameObject.Instantiate(m_itemObject);
            DropEffectObject effect = obj.GetComponent<DropEffectObject>();
            if(effect)
            {
                effect.cacheTransform.parent = m_parent;
                // Scale is set only when an object is created; reused objects keep theirs.
                effect.cacheTransform.localScale = new Vector3(100, 100, 1);
                m_effects.Add(effect);
                return effect;
            }
        }

        // Null when the parent or prefab is unset or the prefab lacks the component; Show then
        // skips that slot.
        return null;
    }

    DropEffectObject getCacheObject()
    {
        for(int i = 0; i < m_effects.Count; i++)
        {
            if(m_effects[i].status == DropEffectObject.Status.Hide)
            {
                return m_effects[i];
            }
        }

        return createCacheObject();
    }
}
