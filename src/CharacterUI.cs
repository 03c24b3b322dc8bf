/*
 * Drives one fighter's on-screen body. Show loads the Spine skeleton and skin from the character's
 * AwakenData, hooks the Spine event and completion callbacks, attaches the equipped weapon sprite,
 * then refreshes the weapon label and HP bar. Attack and guard requests set the Status field. The
 * completion callback later moves it to NextAttackWait or None and schedules Clear 0.4 seconds
 * ahead, which resets the combo and returns the body to the charge loop. Hit applies incoming
 * damage and shows it through a pool of DamageUI items that grows on demand. It also updates the
 * HP bar and starts a short red flash that Update plays out frame by frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SA.Common.Animation;

/// <summary>
/// 캐릭터 UI
/// </summary>
public class CharacterUI : RHMonoBehaviour
{
	#region Variables
	/// <summary>
	/// Number of attack clips in the combo. Once HitCount reaches this value, the next attack
	/// starts again from attack_1.
	/// </summary>
	public static int MAX_ANIMATION_INDEX = 5;

	/// <summary>
	/// The m_character spine.
	/// </summary>
	public Spine.Unity.SkeletonAnimation m_characterSpine;

	/// <summary>
	/// The m_effect wind1.
	/// </summary>
	public Spine.Unity.SkeletonAnimation m_effectWind1;

	/// <summary>
	/// The m_effect wind2.
	/// </summary>
	public Spine.Unity.SkeletonAnimation m_effectWind2;

	/// <summary>
	/// The m_effect wind3.
	/// </summary>
	public Spine.Unity.SkeletonAnimation m_effectWind3;

	/// <summary>
	/// The m_guard effect spine.
	/// </summary>
	public Spine.Unity.SkeletonAnimation m_guardEffectSpine;

	/// <summary>
	/// The m_weapon name label.
	/// </summary>
	public UILabel m_weaponNameLabel;

	/// <summary>
	/// The m_front panel.
	/// </summary>
	public UIPanel m_frontPanel;

	/// <summary>
	/// The m_hit particle.
	/// </summary>
	public ParticleSystem m_hitParticle;



	/// <summary>
	/// The m_hp progress bar.
	/// </summary>
	[Header("HPProgress")]
	public UIProgressBar m_hpProgressBar;

	/// <summary>
	/// The m_attack progress bar.
	/// </summary>
	public UIProgressBar m_attackProgressBar;



	/// <summary>
	/// Show creates this on the skeleton's own object for the "weapon" slot, and destroys any
	/// earlier one first.
	/// </summary>
	public Spine.Unity.Modules.SpriteAttacher m_spriteAttacher;


	/// <summary>
	/// The m_damage UIs.
	/// </summary>
	List<DamageUI> m_damageUIs = new List<DamageUI>();

	/// <summary>
	/// The m_damage U istem.
	/// </summary>
	[Header("Damage UI")]
	public GameObject m_damageUIItem;

	/// <summary>
	/// The m_damage U iparent.
	/// </summary>
	public Transform m_damageUIParent;

	/// <summary>
	/// The m_speech bubble U.
	/// </summary>
	[Header("Speech")]
	public SpeechBubbleUI m_speechBubbleUI;
	/// <summary>
	/// The m_speech panel.
	/// </summary>
	public UIPanel m_speechPanel;

	/// <summary>
	/// The on hit.
	/// </summary>
	public Action<int> OnHit;

	/// <summary>
	/// The m_spine mes h_renderer.
	/// </summary>
	MeshRenderer m_spineMeshRenderer;
	/// <summary>
	/// The m_is red color.
	/// </summary>
	bool m_isRedColor;
	/// <summary>
	/// The m_color elapsed time.
	/// </summary>
	float m_colorElapsedTime;
	/// <summary>
	/// The COLO r_ hal f_ time.
	/// </summary>
	const float COLOR_HALF_TIME = 0.1f;
	/// <summary>
	/// The status.
	/// </summary>
	public enum Status
	{
		/// <summary>
		/// Attack means an attack clip is playing. Further attack taps and guards are ignored until
		/// it completes.
		/// </summary>
		Attack,
		/// <summary>
		/// NextAttackWait means the attack has finished. An attack started before the delayed Clear
		/// runs continues the combo instead of starting over.
		/// </summary>
		NextAttackWait,
		/// <summary>
		/// Defence means the guard is up, and Hit divides incoming damage by 10.
		/// </summary>
		Defence,
		Walk,
		None,
	}
	/// <summary>
	/// The is touch enabled.
	/// </summary>
	public bool isTouchEnabled = true;
	/// <summary>
	/// The status.
	/// </summary>
	public Status status = Status.None;
	/// <summary>
	/// The hit count.
	/// </summary>
	public int HitCount = 0;
	/// <summary>
	/// The m_attack animation name.
	/// </summary>
	string m_attackAnimationName = string.Empty;



	/// <summary>
	/// Gets the character.
	/// </summary>
	/// <value>The character.</value>
	public Character character { get; protected set; }

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () {
		// Pre-creates ten damage labels so hits reuse pooled items instead of instantiating.
		// getCacheDamageUI still adds more when all of them are playing.
		for(int i=0; i<10; i++) {
			createDamageUI();
		}
	}

	/// <summary>
	/// Ts the state_ event.
	/// </summary>
	/// <param name="trackEntry">Track entry.</param>
	/// <param name="e">E.</param>
	void State_Event (Spine.TrackEntry trackEntry, Spine.Event e) {
		// Events are matched by their string form. wind_1 to wind_3 each start their own wind
		// effect clip once.
		if(e.ToString().Equals("wind_1")) {
			showEffect (m_effectWind1);
		} else if(e.ToString().Equals("wind_2")) {
			showEffect (m_effectWind2);
		} else if(e.ToString().Equals("wind_3")) {
			showEffect (m_effectWind3);
		} else if(e.ToString().Equals("hit")) {
			if (null != OnHit) {
				// HitCount is incremented before the call, so the first hit of a combo reports 1.
				// It only advances while OnHit has a listener, so with none attached the next
				// AttackAnimation picks the same clip again.
				OnHit.Invoke (++HitCount);
			}
		}
	}

	/// <summary>
	/// Shows the effect.
	/// </summary>
	/// <param name="spine">Spine.</param>
	void showEffect (Spine.Unity.SkeletonAnimation spine) {
		if(spine) {
			spine.gameObject.SetActive (true);
			// Re-initializing with overwrite rebuilds the effect skeleton, so the clip restarts
			// from its first frame on every event.
			spine.Initialize (true);
			spine.state.SetAnimation (0, "animation", false);
		}	
	}

	/// <summary>
	/// Sets the depth.
	/// </summary>
	/// <param name="depth">Depth.</param>
	public void SetDepth(int depth) {
		// The mesh renderer is looked up once and then cached.
		if (m_characterSpine && null == m_spineMeshRenderer) {
			m_spineMeshRenderer = m_characterSpine.GetComponent<MeshRenderer> ();
		}

		if (m_spineMeshRenderer) {
			// Offsets keep the body below the front panel and the speech panel above both. For
			// depth 10 the body sorts at 11, the front panel at 15 and the speech panel at 16.
			m_spineMeshRenderer.sortingOrder = depth + 1;
		}

		if (m_frontPanel) {
			m_frontPanel.depth = depth + 5;
			m_frontPanel.sortingOrder = depth + 5;
		}

		if (m_speechPanel) {
			m_speechPanel.depth = depth + 6;
			m_speechPanel.sortingOrder = depth + 6;
		}
	}

	/// <summary>
	/// Show the specified character.
	/// </summary>
	/// <param name="character">Character.</param>
	public void Show(Character character) {
		// Clear resets the status, combo count and speed left over from the previous character
		// before the new one is stored.
		Clear ();

		this.character = character;

		ResetInstant ();

		// 이전 스피가 남아있을 수 있기때문에 찾아서 삭제한다
		if (m_spriteAttacher) {
			Destroy (m_spriteAttacher);
		}

		if (m_characterSpine) {
			// Without AwakenData no skeleton is loaded, no callbacks are added and no new weapon
			// attacher is created.
			if (null != character.AwakenData) {
				m_characterSpine.skeletonDataAsset = ResourcesManager.LoadAsset<Spine.Unity.SkeletonDataAsset> (AssetManager.AssetBundleType.None, string.Format ("Character/{0}/skeleton_SkeletonData", character.AwakenData.Model));
				m_characterSpine.initialSkinName = character.AwakenData.Skin;
				m_characterSpine.Initialize (true);

				// State_Event handles wind effects and hit counting.
				// CharacterSpineAnimationComplete handles the status changes after attacks and
				// guards.
				m_characterSpine.state.Event += new Spine.AnimationState.TrackEntryEventDelegate (State_Event);

				// complete callback
				m_characterSpine.state.Complete += new Spine.AnimationState.TrackEntryDelegate(CharacterSpineAnimationComplete);                

				// 어태처를 따로 캐릭터에 넣는 첫번째 이유는 유니티에서 어태처 상태가 되면 스판 에디터로 어태치가 풀리는 현상이 있때문에..
				m_spriteAttacher = m_characterSpine.gameObject.AddComponent<Spine.Unity.Modules.SpriteAttacher> ();
				m_spriteAttacher.slot = "weapon";
			}
		}

		// Plays charge_start once, then loops charge as the resting pose.
		ChargeAnimation ();

		if (m_spriteAttacher) {
			// The weapon sprite is chosen by the equipped weapon's data id under UITexture/sword.
			Sprite sprite = Resources.Load<Sprite> (string.Format ("UITexture/sword/sword_{0}", character.equipWeapon.Data.id));
			m_spriteAttacher.sprite = sprite;
			m_spriteAttacher.Initialize (true);
			m_spriteAttacher.Attach ();
			m_spriteAttacher.enabled = true;
		}

		Refresh ();
	}

	/// <summary>
	/// Refresh this instance.
	/// </summary>
	public void Refresh() {
		if(m_weaponNameLabel) {
			// Shows the weapon name followed by its attack value, e.g. "Sword At:120".
			m_weaponNameLabel.text = string.Format ("{0} At:{1}", character.equipWeapon.Data.name, character.equipWeapon.Attack);
		}

		updateHPProgressBar ();
	}

	/// <summary>
	/// Updates the HP progress bar.
	/// </summary>
	private void updateHPProgressBar() { 
		if(m_hpProgressBar && character) {
			// Fill is current HP over maximum HP, e.g. 30 of 120 gives 0.25.
			m_hpProgressBar.Set ((float)character.CurrentHP / (float)character.HP, true);
		}
	}

	/// <summary>
	/// Sets the attack gauge.
	/// </summary>
	/// <param name="v">V.</param>
	public void SetAttackGauge(float v) {
		if(m_attackProgressBar) {
			m_attackProgressBar.Set (v, true);
		}
	}

	/// <summary>
	/// Sets the attack gauge visible.
	/// </summary>
	/// <param name="b">If set to <c>true</c> b.</param>
	public void SetAttackGaugeVisible(bool b) {
		if(m_attackProgressBar) {
			// Hides or shows the whole attack bar object, not just its fill.
			m_attackProgressBar.gameObject.SetActive (b);
		}
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update () {
		if(m_characterSpine) {
			if(m_isRedColor) {
				m_colorElapsedTime += Time.deltaTime;

				float value = 0.0f;
				// Green and blue fall from 1 to 0 over the first 0.1 seconds and rise back over
				// the next 0.1, leaving red in between. At 0.05 or 0.15 seconds the value is 0.5,
				// giving colour (1, 0.5, 0.5).
				if(COLOR_HALF_TIME > m_colorElapsedTime) {
					value = 1.0f - (m_colorElapsedTime * 1.0f / COLOR_HALF_TIME);
				} else {
					value = (m_colorElapsedTime - COLOR_HALF_TIME) * 1.0f / COLOR_HALF_TIME;
				}
				m_characterSpine.skeleton.SetColor (new Color (1.0f, Mathf.Min (1.0f, Mathf.Max (0.0f, value)), Mathf.Min (1.0f, Mathf.Max (0.0f, value))));

				// The check follows SetColor, and past 0.2 seconds the value exceeds 1 and is
				// clamped. So the last frame writes full white before the flash stops.
				if(0.2f < m_colorElapsedTime) {
					m_isRedColor = false;
				}
			}
		}
	}

	/// <summary>
	/// Plaies the animal red color animation.
	/// </summary>
	public void PlayAnimalRedColorAnimation() {
		// Resetting the timer restarts a flash that is already running rather than adding a second
		// one.
		m_colorElapsedTime = 0.0f;
		if(false == m_isRedColor) {
			m_isRedColor = true;
		}
	}

	/// <summary>
	/// Hit the specified damage, font, deathCallback and guardCallback.
	/// </summary>
	/// <param name="damage">Damage.</param>
	/// <param name="font">Font.</param>
	/// <param name="deathCallback">Death callback.</param>
	/// <param name="guardCallback">Guard callback.</param>
	public void Hit(long damage, DamageFont font, Action deathCallback, Action guardCallback) {
		if (Status.Defence == status) {
			// Integer division cuts guarded damage to a tenth, rounding down: 95 becomes 9, and
			// anything under 10 becomes 0.
			damage /= 10L;
			
			// 가드 이펙트
			if(m_guardEffectSpine) {
				m_guardEffectSpine.gameObject.SetActive (true);
				m_guardEffectSpine.Initialize (true);
				m_guardEffectSpine.state.SetAnimation (0, "guard", false);
			}
			SoundManager.instance.PlaySound (SoundManager.SoundType.effect, "guard", false);

			if (null != guardCallback) {
				guardCallback.Invoke ();
			}
		} else {
			// Unguarded hits briefly shake the whole object instead of showing the guard effect.
			SA_iTween.ShakePosition (cacheGameObject, new Vector3 (0.1f, 0.07f, 0.0f), 0.1f);
		}

		// ===================================
		// 데미지 표시
		// ===================================
		DamageUI damageUI = getCacheDamageUI ();
		// The label shows the damage after any guard reduction, which is the same value later
		// passed to AddHP.
		if(damageUI) {
			damageUI.Show (damage, font);
		}

		// 타격 파티클
		if(m_hitParticle) {
			m_hitParticle.Play ();
		}

		SoundManager.instance.PlaySound (SoundManager.SoundType.effect, "hit_basic", false);


		if(character) {
			// The wrapper lets AddHP be given a callback even when deathCallback is null; a null
			// one is simply skipped.
			character.AddHP (damage
			, () => {
				if(null != deathCallback) {
					deathCallback.Invoke();
				}
			});

			// 체력 바 표시
			updateHPProgressBar();
		}

		// Every hit, guarded or not, restarts the red flash.
		PlayAnimalRedColorAnimation();
	}

	/// <summary>
	/// Attacks the animation.
	/// </summary>
	public void AttackAnimation() {
		if(Status.NextAttackWait == status || Status.None == status) {
			// A pending Clear would end the combo. Cancelling it here lets this attack continue
			// from the current HitCount.
			if(IsInvoking("Clear")) {
				CancelInvoke ("Clear");
			}
		}

		if (status != Status.Attack) {
			// Wraps the combo. With HitCount 5 the counter resets and attack_1 plays; with
			// HitCount 2, attack_3 plays.
			if (MAX_ANIMATION_INDEX <= HitCount) {
				HitCount = 0;
			}

			status = Status.Attack;

			if (m_characterSpine) {
				clearSpineCallback ();


				// 스파인 연출 재생
				m_attackAnimationName = string.Format ("attack_{0}", HitCount + 1);
				// Attacks play at four times normal speed, and the completion callback sets the
				// speed back to 1.
				m_characterSpine.timeScale = 4f;
				m_characterSpine.state.SetAnimation (0, m_attackAnimationName, false);
			}
		}
	}

	void CharacterSpineAnimationComplete (Spine.TrackEntry trackEntry) {
		// A completion counts only when the track entry's string form matches guard or the current
		// attack clip. Other clips change nothing here.
		if (trackEntry.ToString ().Equals ("guard")) {
			status = Status.None;
			m_characterSpine.timeScale = 1f;
			// After a guard or attack ends, Clear runs 0.4 seconds later unless a new attack or
			// guard cancels it first. This delay is the window for chaining the combo.
			Invoke ("Clear", 0.4f);
		} else if (trackEntry.ToString ().Equals (m_attackAnimationName)) {
			status = Status.NextAttackWait;
			m_characterSpine.timeScale = 1f;
			Invoke ("Clear", 0.4f);
		}
	}
		
	/// <summary>
	/// Walks the animation.
	/// </summary>
	public void WalkAnimation() {
		// Repeated calls while already walking do not restart the loop.
		if (status != Status.Walk) {
			status = Status.Walk;

			// 2. 스파인캐릭터 변경
			if(m_characterSpine) {
				clearSpineCallback();

				// 스파인 연출 재생
				m_characterSpine.timeScale = 3f;
				// Walk loops at three times normal speed until another clip replaces it.
				m_characterSpine.state.SetAnimation(0, "walk", true);
			}
		}
	}

	/// <summary>
	/// Clear this instance.
	/// </summary>
	public void Clear() {
		// Ends any combo: the next attack starts at attack_1, and the body returns to the charge
		// loop at normal speed.
		status = Status.None;
		HitCount = 0;
		m_characterSpine.timeScale = 1f;
		ChargeAnimation ();
	}

	/// <summary>
	/// Resets the instant.
	/// </summary>
	public void ResetInstant() {
		if(character) {
			character.ResetInstance ();
		}
	}

	/// <summary>
	/// Defences the animation.
	/// </summary>
	public void DefenceAnimation() {
		// Guarding cancels a pending Clear in any state, so the guard's own completion schedules
		// the next one.
		if(IsInvoking("Clear")) {
			CancelInvoke ("Clear");
		}

		// A guard cannot interrupt a running attack. The status stays Attack and nothing else
		// happens.
		if (status != Status.Attack) {
			status = Status.Defence;
		
			SoundManager.instance.PlaySound (SoundManager.SoundType.effect, "kazuya_voice_2", false);

			if (m_characterSpine) {
				clearSpineCallback ();

				m_characterSpine.timeScale = 4f;
				m_characterSpine.state.SetAnimation (0, "guard", false);
			}
		}
	}

	/// <summary>
	/// Idles the animation.
	/// </summary>
	/// <param name="timeScale">Time scale.</param>
	public void IdleAnimation(float timeScale = 1.0f) {
		if(m_characterSpine) {
			m_characterSpine.Initialize (false);
			m_characterSpine.state.SetAnimation(0, "idle", true);
			// The speed is set after the clip, so callers can slow down or speed up the idle loop.
			m_characterSpine.timeScale = timeScale;
		}
	}

	/// <summary>
	/// Charges the animation.
	/// </summary>
	public void ChargeAnimation() {
		if(m_characterSpine) {
			m_characterSpine.Initialize (false);
			m_characterSpine.state.SetAnimation (0, "charge_start", false);
			// The charge loop is queued behind charge_start with zero delay, so it follows as soon
			// as the start clip ends.
			m_characterSpine.state.AddAnimation (0, "charge", true, 0.0f);
		}
	}

	/// <summary>
	/// Clears the spine callback.
	/// </summary>
	void clearSpineCallback() {
		if(m_characterSpine) {
		}
	}
	#endregion

	#region DamageUIs
	/// <summary>
	/// Creates the damage U.
	/// </summary>
	/// <returns>The damage U.</returns>
	DamageUI createDamageUI() {
		// Without a prefab nothing is created and null is returned, and Hit then skips the damage
		// label.
		if(m_damageUIItem) {
			var newObj = Instantiate (m_damageUIItem) as GameObject;
			newObj.transform.parent = m_damageUIParent;
			// Reparenting keeps the world scale, so the local scale is reset to one under the new
			// parent.
			newObj.transform.localScale = Vector3.one;

			DamageUI damageUI = newObj.GetComponent<DamageUI> ();
			// Only objects that carry a DamageUI join the pool. Otherwise the instantiated object
			// stays in the scene and null is returned.
			if(damageUI) {
				m_damageUIs.Add (damageUI);
			}
			return damageUI;
		}
		return null;
	}

	/// <summary>
	/// Gets the cache damage U.
	/// </summary>
	/// <returns>The cache damage U.</returns>
	DamageUI getCacheDamageUI() {
		for (int i = 0; m_damageUIs.Count > i; i++) {
			// A label becomes free once its pop effect sets it back to Cache. The first free one
			// in list order is reused.
			if (m_damageUIs [i].status == DamageUI.Status.Cache) {
				return m_damageUIs [i];
			}
		}

		return createDamageUI ();
	}
	#endregion

	#region SpeechBubbleUI
	/// <summary>
	/// Shows the speech.
	/// </summary>
	/// <param name="text">Text.</param>
	/// <param name="finishedCallback">Finished callback.</param>
	public void ShowSpeech(string text, Action finishedCallback) {
		if (m_speechBubbleUI) {
			m_speechBubbleUI.Show (text, finishedCallback);
		}
	}

	/// <summary>
	/// Hides the speech.
	/// </summary>
	public void HideSpeech() {
		if (m_speechBubbleUI) {
			m_speechBubbleUI.Hide ();
		}
	}

	/// <summary>
	/// Shows the hp bar.
	/// </summary>
	public void ShowHpBar() {
		if (m_hpProgressBar)
			m_hpProgressBar.gameObject.SetActive (true);
	}

	/// <summary>
	/// Hides the hp bar.
	/// </summary>
	public void HideHpBar() {
		if (m_hpProgressBar)
			m_hpProgressBar.gameObject.SetActive (false);
	}
	#endregion
}
