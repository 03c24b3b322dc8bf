/*
 * Holds one character's stats and turns them into combat values. Each Purity getter adds the
 * CharacterData base, the bonus from the current enchant level's EnchantTable row, the equipped
 * weapon and the awaken row; the getters without "Purity" then add BuffManager values. onEnchant
 * and UpgradeAwaken change the enchant levels and the awaken row, and getSaveData writes the same
 * keys that the dictionary constructor reads back. CurrentHP is battle state, so ResetInstance
 * must fill it from HP before AddHP applies damage or healing.
 */
using UnityEngine;
using System.Collections.Generic;

public class Character : Nullable
{
	/// <summary>
	/// Base stats. When this is null, each Purity getter starts from 1 and then adds the weapon and
	/// awaken bonuses.
	/// </summary>
	private CharacterData m_data = null;
	const float MAX_ATTACK_SPEED = 8f;		// 최대 공격 속도

	/// <summary>
	/// Cached enchant row for AttackSpeedEnchant. PurityAttackSpeed fetches it again only when the
	/// level differs from the cached row's id.
	/// </summary>
	private EnchantData m_attackSpeedEnchantData = null;
	
	private Weapon m_equipWeapon = null;	// 장착 무기

	/// <summary>
	/// A character built here starts at enchant level 0 for every stat, because the enchant
	/// properties keep their default.
	/// </summary>
	public Character(CharacterData data, AwakenData awakenData = null)
	{
		m_data = data;

		// 각성 데이터가 없을 시 1단계 데이터로 교체
		if(!awakenData)
		{
			AwakenData = AwakenTable.GetData(1);
		}
		else
		{
			AwakenData = awakenData;
		}
	}

	/// <summary>
	/// Rebuilds a character from a saved dictionary. Numbers are unboxed as long and then narrowed,
	/// so the values must be boxed longs, as a JSON parser yields them. A boxed int here throws
	/// InvalidCastException, and a missing required key throws KeyNotFoundException.
	/// </summary>
	public Character(Dictionary<string, object> dict)
	{
		int id = (int)(long)dict["ID"];
		m_data = CharacterTable.GetData(id);

		AttackEnchant = (int)(long)dict["AttackEnchant"];
		AttackSpeedEnchant = (int)(long)dict["AttackSpeedEnchant"];
		CriticalRateEnchant = (int)(long)dict["CriticalRateEnchant"];
		CriticalDamageEnchant = (int)(long)dict["CriticalDamageEnchant"];
		HPEnchant = (int)(long)dict["HPEnchant"];

		// 캐릭터가 각성을 한 이력이 있을 경우
		int awakenID = 1;
		// A save without an awaken entry loads at awaken row 1, the same default the other
		// constructor uses.
		if(dict.ContainsKey("AwakenID"))
		{
			awakenID = (int)(long)dict["AwakenID"];
		}
		this.AwakenData = AwakenTable.GetData(awakenID);

		int weaponKey = (int)(long)dict["EquipWeaponKey"];

		// A key of 0 or below means no weapon. Positive keys are resolved through
		// InventoryManager, so the inventory must already hold that weapon.
		if(0 < weaponKey)
		{
			m_equipWeapon = InventoryManager.Instance.GetWeapon(weaponKey);
		}
	}

	#region Status
	public CharacterData Data
	{
		get { return m_data; }
	}
	public int AttackEnchant { get; protected set; }
	public int AttackSpeedEnchant { get; protected set; }
	public int CriticalRateEnchant { get; protected set; }
	public int CriticalDamageEnchant { get; protected set; }
	public int HPEnchant { get; protected set; }

	/// <summary>
	/// Attack multiplied by the capped AttackSpeed, e.g. Attack 100 at speed 2.5 gives 250.
	/// </summary>
	public float DPS { get { return Attack * AttackSpeed; } }

	/// <summary>
	/// 공격력.
	/// </summary>
	/// <value>The attack.</value>
	public long Attack 
	{ 
		get 
		{
			// Starts from PurityAttack. The weapon and buff additions below run only while a
			// weapon is equipped.
			long attack = PurityAttack;				// 순수 데미지
			if(equipWeapon)
			{
				attack += equipWeapon.Attack;				// 무기 옵션 + 순수 데미지
				attack += (long)BuffManager.Instance.GetBuffValue(SkillType.Attack);	// 버프옵션 + 무기옵션 + 순수 데미지
			}
			return attack;
		}
	}

	/// <summary>
	/// 순수 데미지
	/// </summary>
	/// <value>The purity attack.</value>
	public long PurityAttack
	{
		get
		{
			EnchantData data = EnchantTable.GetData(AttackEnchant);	// 캐릭터 강화 데이터
			// The enchant increment is added as a float and the sum is truncated to long, e.g. 10
			// + 2.7 gives 12.
			long attack = m_data != null ? (long)(m_data.Attack + (data != null ? data.TotalAttackIncrement : 0f)) : 1L;

			// 무기 공격 옵션
			attack += (equipWeapon == null ? 0 : equipWeapon.Attack);

			// 각성
			if(AwakenData)
			{
				attack += AwakenData.TotalAttack;
			}

			return attack;
		}
	}

	/// <summary>
	/// 공격 간격 (~per sec)
	/// </summary>
	/// <value>The attack speed per sec.</value>
	public float AttackSpeedPerSec 
	{ 
		get 
		{
			// Reciprocal of AttackSpeed, e.g. 4 gives 0.25. A total of 0 gives float infinity, not
			// an exception.
			return 1 / AttackSpeed;
		} 
	}

	/// <summary>
	/// 공격 쿨타임 (sec~)
	/// </summary>
	/// <value>The attack speed.</value>
	public float AttackSpeed 
	{ 
		get 
		{
			float total = PurityAttackSpeed;					// 캐릭터 기본 + 캐릭터 강화
			total += BuffManager.Instance.GetBuffValue(SkillType.AttackSpeed);
			if(SMUser.Instance.UnlimitedAttackSpeed)
			{
				total += SMUser.UNLIMITED_ATTACK_SPEED;
			}
			// Buffs and the unlimited-speed bonus can push the sum past the cap, e.g. a sum of 11
			// returns 8.
			return Mathf.Min(MAX_ATTACK_SPEED, total);	// 최대 공격속도 8f 제한
		}
	}

	public float PurityAttackSpeed
	{
		get
		{
			// Level 0 never triggers a lookup, so whatever row is cached (null at start) is what
			// gets added below.
			if(AttackSpeedEnchant != 0)
			{
				// The id comparison refreshes the cache after onEnchant raises the level.
				if(m_attackSpeedEnchantData == null || (m_attackSpeedEnchantData && m_attackSpeedEnchantData.id != AttackSpeedEnchant))
				{
					m_attackSpeedEnchantData = EnchantTable.GetData(AttackSpeedEnchant);
				}
			}

			float total = m_data != null ? m_data.AttackSpeed + (m_attackSpeedEnchantData != null ? m_attackSpeedEnchantData.TotalAttackSpeedIncrement : 0f) : 1;

			// 무기 옵션
			total += (equipWeapon == null ? 0 : equipWeapon.AttackSpeed);

			// 각성
			if(AwakenData)
			{
				total += AwakenData.TotalAttackSpeed;
			}
			return total;
		}
	}

	/// <summary>
	/// 치명타 확률
	/// </summary>
	/// <value>The critical rate.</value>
	public float CriticalRate 
	{ 
		get 
		{
			float total = PurityCriticalRate;
			// The buff value is divided by 100 before it is added, so a buff of 5 adds 0.05 to the
			// rate.
			total += (BuffManager.Instance.GetBuffValue(SkillType.CriticalRate) / 100f);
			return total;
		} 
	}

	public float PurityCriticalRate
	{
		get
		{
			EnchantData data = EnchantTable.GetData(CriticalRateEnchant);
			float total = m_data != null ? m_data.CriticalRate + (data != null ? data.TotalCriticalRateIncrement : 0f) : 1f;

			// 무기 옵션
			total += (equipWeapon == null ? 0 : equipWeapon.CriticalRate);

			// 각성
			if(AwakenData)
			{
				total += AwakenData.TotalCriticalRate;
			}
			return total;
		}
	}		

	/// <summary>
	/// 치명타 크기
	/// </summary>
	/// <value>The critical damage.</value>
	public float CriticalDamage 
	{ 
		get
		{
			float total = PurityCriticalDamage;
			// Same scaling as CriticalRate: a buff of 50 adds 0.5.
			total += (BuffManager.Instance.GetBuffValue(SkillType.CriticalDamage) / 100f);
			return total;
		}
	}

	public float PurityCriticalDamage
	{
		get
		{
			EnchantData data = EnchantTable.GetData(CriticalDamageEnchant);
			float total = m_data != null ? m_data.CriticalDamage + (data != null ? data.TotalCriticalDamageIncrement : 0f) : 1;

			// 무기 옵션
			total += (equipWeapon == null ? 0 : equipWeapon.CriticalDamage);

			// 각성
			if(AwakenData)
			{
				total += AwakenData.TotalCriticalDamage;
			}
			return total;
		}
	}

	public int HP
	{
		// The Hp buff is truncated to int before it is added, e.g. 12.9 adds 12.
		get { return PurityHP + (int)BuffManager.Instance.GetBuffValue(SkillType.Hp); }
	}

	public int PurityHP
	{
		get
		{
			EnchantData data = EnchantTable.GetData(HPEnchant);
			// The base plus the enchant increment is truncated to int, e.g. 100 + 0.9 gives 100.
			int total = m_data != null ? (int)(m_data.HP + (data != null ? data.TotalHpIncrement : 0f)) : 1;

			// 무기 옵션
			total += (equipWeapon == null ? 0 : equipWeapon.HP);

			// 각성
			if(AwakenData)
			{
				total += AwakenData.TotalHP;
			}
			return total;
		}

	}
	#endregion

	#region Awaken
	public AwakenData AwakenData { get; protected set; }
	#endregion

	#region Database
	/// <summary>
	/// Converts to dictionry.
	/// </summary>
	/// <returns>The dictionry.</returns>
	public Dictionary<string, object> getSaveData()
	{
		// These keys must match the ones the dictionary constructor reads. m_data must be
		// non-null, because its id is read without a check.
		Dictionary<string, object> dic = new Dictionary<string, object>();

		dic.Add("ID", m_data.id);
		dic.Add("AttackEnchant", AttackEnchant);
		dic.Add("AttackSpeedEnchant", AttackSpeedEnchant);
		dic.Add("CriticalRateEnchant", CriticalRateEnchant);
		dic.Add("CriticalDamageEnchant", CriticalDamageEnchant);
		dic.Add("HPEnchant", HPEnchant);

		if(AwakenData)
		{
			// AwakenID is written only when an awaken row is set; otherwise loading falls back to
			// row 1.
			dic.Add("AwakenID", AwakenData.id);
		}

		// Key 0 marks no weapon, which matches the constructor's positive-key check.
		dic.Add("EquipWeaponKey", m_equipWeapon == null ? 0 : m_equipWeapon.Key);

		return dic;
	}
	#endregion

	#region Enchant
	/// <summary>
	/// 강화에 필요한 비용
	/// </summary>
	/// <returns>The enchant price.</returns>
	public int GetEnchantPrice(StatusType type)
	{
		// The price comes from the next level's row (current + 1), e.g. AttackEnchant 3 reads
		// AttackPrice from row 4.
		switch(type)
		{
		case StatusType.Attack:
			{
				EnchantData data = EnchantTable.GetData(AttackEnchant + 1);
				if(data)
				{
					return data.AttackPrice;
				}
			}
			break;
		case StatusType.AttackSpeed:
			{
				EnchantData data = EnchantTable.GetData(AttackSpeedEnchant + 1);
				if(data)
				{
					return data.AttackSpeedPrice;
				}
			}
			break;
		case StatusType.Critical:
			{
				EnchantData data = EnchantTable.GetData(CriticalRateEnchant + 1);
				if(data)
				{
					return data.CriticalRatePrice;
				}
			}
			break;
		case StatusType.CriticalDamage:
			{
				EnchantData data = EnchantTable.GetData(CriticalDamageEnchant + 1);
				if(data)
				{
					return data.CriticalDamagePrice;
				}
			}
			break;
		case StatusType.Hp:
			{
				EnchantData data = EnchantTable.GetData(HPEnchant + 1);
				if(data)
				{
					return data.HpPrice;
				}
			}
			break;
		}
		// -1 means no next-level row exists or the type has no case here, and callers must treat
		// it as unavailable.
		return -1;
	}

	/// <summary>
	/// Raises one enchant level without checking price, funds or a next row, so callers must check
	/// GetEnchantPrice and take payment first. The achievement counter goes up on every call,
	/// whatever the type.
	/// </summary>
	public void onEnchant(StatusType type)
	{
		switch(type)
		{
		case StatusType.Attack:
			AttackEnchant++;
			break;
		case StatusType.AttackSpeed:
			AttackSpeedEnchant++;
			break;
		case StatusType.Critical:
			CriticalRateEnchant++;
			break;
		case StatusType.CriticalDamage:
			CriticalDamageEnchant++;
			break;
		case StatusType.Hp:
			HPEnchant++;
			break;
		}

		// 도전과제 - 캐릭터 강화
		AchievementManager.Instance.AddAchievementValue(AchievementType.CharacterEnchant, 1);
	}
	#endregion

	#region Game
	public long CurrentHP { get; protected set; }

	public void ResetInstance()
	{
		// Takes HP, buffs included, at call time. Later buff changes do not alter CurrentHP.
		CurrentHP = HP;
	}

	/// <summary>
	/// A negative v deals damage. CurrentHP is not clamped, and DeathCallback fires on every call
	/// that leaves it at or below zero, not only the first.
	/// </summary>
	public void AddHP(long v, System.Action DeathCallback)
	{
		CurrentHP += v;
		if(DeathCallback != null && CurrentHP <= 0)
		{
			DeathCallback();
		}
	}
	#endregion

	/// <summary>
	/// 플레이어 캐릭터에서 쓰는 스킬(spPlayer)를 순차적으로 뽑는다.
	/// </summary>
	public List<Skill> CheckActiveSkill()
	{
		// Each active weapon skill gets its own roll, so zero, one or several skills can come
		// back, in the weapon's skill order. For example, a skill with Chance 0.3 is picked when
		// the roll falls below 0.3.
		List<Skill> resultSkill = new List<Skill>();
		if(equipWeapon && 0 < equipWeapon.Skills.Count)
		{
			for(int i = 0; i < equipWeapon.Skills.Count; i++)
			{
				Skill skill = equipWeapon.Skills[i];
				
				if(skill && skill.SkillData.skillMode == SkillMode.Active)
				{
					float random = UnityEngine.Random.Range(0, 1f);
					if(skill.Chance > random)
					{
						resultSkill.Add(skill);
					}
				}
			}
		}
		return resultSkill;
	}

	#region Equipment
	public Weapon equipWeapon
	{
		get { return m_equipWeapon; }
	}
	public event System.Action OnChangeEquip;
	/// <summary>
	/// 무기장착
	/// </summary>
	/// <param name="weaponData">Weapon data.</param>
	public void EquipWeapon(WeaponData weaponData, bool isSave)
	{
		// Always wraps the data in a new Weapon, using the key from SMUser.Instance.UseUniqueKey.
		m_equipWeapon = new Weapon(weaponData, SMUser.Instance.UseUniqueKey);
		// Saving and the "OnChangeEquipWeapon" broadcast go together. With isSave false neither
		// runs, so UI listening for the broadcast is not told.
		if(isSave)
		{
			SMUser.Instance.SaveCharacterData();
			UIRoot.Broadcast("OnChangeEquipWeapon");
		}
	}

	/// <summary>
	/// isSave defaults to true here, unlike the WeaponData overload, which requires it.
	/// </summary>
	public void EquipWeapon(Weapon weapon, bool isSave = true)
	{
		m_equipWeapon = weapon;
		if(isSave)
		{
			SMUser.Instance.SaveCharacterData();
			UIRoot.Broadcast("OnChangeEquipWeapon");
		}
	}
	#endregion //Equipment

	#region Awaken
	/// <summary>
	/// Returns false without checking materials when no awaken row is set.
	/// </summary>
	public bool UpgradeAwaken(RecipeData data)
	{
		bool isSuccess = false;
		if(AwakenData)
		{
			// 재료가 충분한지 체크한다.
			isSuccess = InventoryManager.Instance.CheckMaterialWithRecipe(data, true);
			if(isSuccess)
			{
				// Moves to the row named by the current row's Next and saves the character data at
				// once.
				AwakenData = AwakenTable.GetData(AwakenData.Next);
				SMUser.Instance.SaveCharacterData();
			}
		}
		return isSuccess;
	}
	#endregion
}
