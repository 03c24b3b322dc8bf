/*
 * Drives the monster's on-screen body. Show makes a Unit from the row, loads its Spine skeleton
 * and skin and fills the HP bar. Hit shows the damage through a pool of DamageUI items, takes it
 * from the unit (a tenth while it defends) and calls the death callback on the killing hit; in
 * the lobby a kill also grants the unit's rewards and the next monster of the same row comes.
 * In Attack mode the unit attacks every AttackSpeed seconds through AttackCallback; the attack
 * clips report the blow through OnHit when they complete.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UnitUI : RHMonoBehaviour
{
	public enum Mode { None, Attack }

	const float NEXT_UNIT_DELAY_SEC = 1.0f;

	public Spine.Unity.SkeletonAnimation m_unitSpine;
	public Spine.Unity.SkeletonAnimation m_dieEffectSpine;
	public Spine.Unity.SkeletonAnimation m_windBottomSpine;
	public UnitEffectManager m_unitEffectManager;
	public UIProgressBar m_hpProgressBar;
	public UIPanel m_frontPanel;
	public GameObject m_damageUIItem;
	public Transform m_damageUIParent;
	public SpeechBubbleUI m_speechBubbleUI;
	public UIPanel m_speechPanel;

	public Action<Unit> AttackCallback;
	public Action<Unit, bool> OnHit;

	public Unit unit { get; protected set; }

	Mode m_mode = Mode.None;
	float m_attackElapsed;
	bool m_isDefence;
	List<DamageUI> m_damageUIs = new List<DamageUI>();

	public void SetDepth(int depth)
	{
		MeshRenderer renderer = m_unitSpine ? m_unitSpine.GetComponent<MeshRenderer>() : null;
		if (renderer) renderer.sortingOrder = depth + 1;
		if (m_frontPanel)
		{
			m_frontPanel.depth = depth + 5;
			m_frontPanel.sortingOrder = depth + 5;
		}
		if (m_speechPanel)
		{
			m_speechPanel.depth = depth + 6;
			m_speechPanel.sortingOrder = depth + 6;
		}
	}

	public void Show(UnitData data)
	{
		if (null == data) return;
		unit = new Unit(data);
		m_isDefence = false;
		cacheGameObject.SetActive(true);
		if (m_unitSpine)
		{
			m_unitSpine.gameObject.SetActive(true);
			m_unitSpine.skeletonDataAsset = ResourcesManager.LoadAsset<Spine.Unity.SkeletonDataAsset>(AssetManager.AssetBundleType.None, string.Format("Unit/{0}/skeleton_SkeletonData", data.Model));
			m_unitSpine.initialSkinName = data.Skin;
			m_unitSpine.Initialize(true);
		}
		IdleAnimation();
		updateHPProgressBar();
	}

	public void ResetInstance()
	{
		if (unit) unit.ResetInstance();
		updateHPProgressBar();
	}

	public void Hide()
	{
		SetMode(Mode.None);
		if (m_unitSpine) m_unitSpine.gameObject.SetActive(false);
	}

	public void SetMode(Mode mode)
	{
		m_mode = mode;
		m_attackElapsed = 0;
	}

	void Update()
	{
		if (Mode.Attack != m_mode || !unit || unit.isDeath) return;
		m_attackElapsed += Time.deltaTime;
		if (m_attackElapsed >= unit.UnitData.AttackSpeed)
		{
			m_attackElapsed = 0;
			if (null != AttackCallback) AttackCallback(unit);
		}
	}

	public void Hit(long damage, DamageFont font, int hitCount, bool critical, Action<Unit> deathCallback, Action guardCallback = null)
	{
		if (!unit || unit.isDeath) return;
		if (m_isDefence)
		{
			damage /= 10L;
			SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "guard", false);
			if (null != guardCallback) guardCallback();
		}

		DamageUI damageUI = getCacheDamageUI();
		if (damageUI) damageUI.Show(damage, font);

		if (!string.IsNullOrEmpty(unit.UnitData.HitSound))
		{
			SoundManager.instance.PlaySound(SoundManager.SoundType.effect, unit.UnitData.HitSound, false);
		}

		unit.AddHP(damage, (u) =>
		{
			// The reward is rolled before the death callback moves the tutorial on.
			bool lobby = UI_Singleton<GameLayer>.Instance;
			if (lobby) u.UnitData.GetReward(true);
			if (null != deathCallback) deathCallback(u);
			if (lobby)
			{
				DieAnimation(null);
				Invoke("showNextUnit", NEXT_UNIT_DELAY_SEC);
			}
		});
		updateHPProgressBar();
	}

	void showNextUnit()
	{
		if (unit) Show(unit.UnitData);
	}

	void updateHPProgressBar()
	{
		if (m_hpProgressBar && unit && 0 < unit.HP)
		{
			m_hpProgressBar.value = Mathf.Max(0, (float)unit.CurrentHP / unit.HP);
		}
	}

	public void ShowHpBar()
	{
		if (m_hpProgressBar) m_hpProgressBar.gameObject.SetActive(true);
	}

	public void HideHpBar()
	{
		if (m_hpProgressBar) m_hpProgressBar.gameObject.SetActive(false);
	}

	#region Animations
	Spine.TrackEntry play(Spine.Unity.SkeletonAnimation spine, string name, bool loop, Action completeCallback)
	{
		if (!spine) return null;
		Spine.TrackEntry entry = spine.state.SetAnimation(0, name, loop);
		if (null != completeCallback && null != entry)
		{
			entry.Complete += (trackEntry) => completeCallback();
		}
		return entry;
	}

	public void IdleAnimation()
	{
		m_isDefence = false;
		play(m_unitSpine, "idle", true, null);
	}

	// A dead unit keeps its die clip: a hit or attack landing with the killing blow plays nothing.
	// A hit does not cut the unit's attack or guard short: it plays only over idle or a hit.
	public void HitAnimation(Action completeCallback, int hitCount = 0, bool playSound = true)
	{
		if (unit && unit.isDeath) return;
		Spine.TrackEntry current = m_unitSpine ? m_unitSpine.state.GetCurrent(0) : null;
		if (null != current && "idle" != current.Animation.Name && "hit" != current.Animation.Name) return;
		play(m_unitSpine, "hit", false, () =>
		{
			if (null != completeCallback) completeCallback();
			else IdleAnimation();
		});
	}

	public void AttackAnimation(Action completeCallback)
	{
		if (unit && unit.isDeath) return;
		play(m_unitSpine, "attack", false, () =>
		{
			if (null != OnHit) OnHit(unit, false);
			IdleAnimation();
			if (null != completeCallback) completeCallback();
		});
	}

	public void AttackSpecialAnimation(Action completeCallback)
	{
		play(m_unitSpine, "attack_special", false, () =>
		{
			if (null != OnHit) OnHit(unit, true);
			IdleAnimation();
			if (null != completeCallback) completeCallback();
		});
	}

	public void DefenceAnimation(Action completeCallback)
	{
		m_isDefence = true;
		play(m_unitSpine, "defence", false, () =>
		{
			IdleAnimation();
			if (null != completeCallback) completeCallback();
		});
	}

	public void DieAnimation(Action completeCallback)
	{
		SetMode(Mode.None);
		play(m_unitSpine, "die", false, completeCallback);
	}

	public void DieEffectAnimation(Action completeCallback)
	{
		if (m_dieEffectSpine)
		{
			m_dieEffectSpine.gameObject.SetActive(true);
			m_dieEffectSpine.Initialize(true);
			play(m_dieEffectSpine, "die", false, completeCallback);
		}
		else if (null != completeCallback)
		{
			completeCallback();
		}
	}

	public void WindBottomEffectAnimation()
	{
		if (m_windBottomSpine)
		{
			m_windBottomSpine.gameObject.SetActive(true);
			m_windBottomSpine.Initialize(true);
			play(m_windBottomSpine, "wind", false, null);
		}
	}
	#endregion

	#region Effects
	public void ShowCriticalEffect()
	{
		if (m_unitEffectManager) m_unitEffectManager.ShowCriticalEffect();
	}

	public void ShowSkillEffect(Skill skill)
	{
		if (m_unitEffectManager) m_unitEffectManager.Show(skill);
	}

	DamageUI getCacheDamageUI()
	{
		for (int i = 0; i < m_damageUIs.Count; i++)
		{
			if (m_damageUIs[i].status == DamageUI.Status.Cache) return m_damageUIs[i];
		}
		DamageUI damageUI = Util.CreateObject<DamageUI>(m_damageUIParent, m_damageUIItem);
		if (damageUI) m_damageUIs.Add(damageUI);
		return damageUI;
	}
	#endregion

	#region SpeechBubbleUI
	public void ShowSpeech(string text, Action finishedCallback)
	{
		if (m_speechBubbleUI) m_speechBubbleUI.Show(text, finishedCallback);
	}

	public void HideSpeech()
	{
		if (m_speechBubbleUI) m_speechBubbleUI.Hide();
	}
	#endregion
}
