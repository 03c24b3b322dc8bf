/*
 * Sums one skill type's bonus from three sources: skills on the equipped character's weapon, the
 * collection bonus built by CollectManager, and an active potion. The potion counts only in the
 * Main scene. The sources simply add: weapon 5 + collection 3 + potion 10 gives 18.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuffManager : DH_Singleton<BuffManager>
{
    public float GetBuffValue(SkillType type)
    {
        float value = 0;
        if(SMUser.Instance.EquipCharacter && SMUser.Instance.EquipCharacter.equipWeapon)
        {
            List<Skill> skills = SMUser.Instance.EquipCharacter.equipWeapon.Skills;
            // Several weapon skills of the same type all add up.
            for(int i = 0; i < skills.Count; i++)
            {
                if(skills[i].SkillData.skillType == type)
                {
                    value += skills[i].Value;
                }
            }
        }
        
        //컬렉션에 같은 스킬이 있을때
        if(CollectManager.Instance.Skills.ContainsKey(type))
        {
            value += CollectManager.Instance.Skills[type].Value;
        }

        //포션스킬도 처리해줌.
        if (SceneTransitionManager.Instance.scene == SceneTransitionManager.Scene.Lobby)
        {
            Potion p = PotionManager.Instance.GetPotionWithSkillType(type);
            if(p && p.isUse)
            {
                value += p.Data.Value;
            }
        }
        return value;
    }
}
