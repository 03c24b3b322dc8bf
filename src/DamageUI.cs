/*
 * Shows one damage number that pops up and falls away. Show marks it Play, swaps the label font
 * only when the requested font differs, and starts a coroutine that moves the label along a jump
 * curve. When the motion ends, the coroutine hides the object and sets its status back to Cache,
 * which lets the pool in CharacterUI reuse it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 데미지 UI
/// </summary>
public class DamageUI : MonoBehaviour
{
	/// <summary>
	/// The status.
	/// </summary>
	public enum Status
	{
		Play,
		/// <summary>
		/// Cache means idle and free for reuse. New instances start in this state.
		/// </summary>
		Cache,
		None,
	}
	/// <summary>
	/// The status.
	/// </summary>
	public Status status = Status.Cache;

	/// <summary>
	/// The m_cache transform.
	/// </summary>
	Transform	m_cacheTransform;
	/// <summary>
	/// Gets or sets the cached transform.
	/// </summary>
	/// <value>The cached transform.</value>
	public Transform cacheTransform {
		get {
			if(!m_cacheTransform) {
				m_cacheTransform = transform;
			}
			return m_cacheTransform;
		}

		protected set {
			m_cacheTransform = value;
		}
	}

	/// <summary>
	/// The m_cache game object.
	/// </summary>
	GameObject	m_cacheGameObject;
	/// <summary>
	/// Gets or sets the cache game object.
	/// </summary>
	/// <value>The cache game object.</value>
	public GameObject cacheGameObject {
		get {
			if(!m_cacheGameObject) {
				m_cacheGameObject = gameObject;
			}
			return m_cacheGameObject;
		}

		protected set {
			m_cacheGameObject = value;
		}
	}

	/// <summary>
	/// The m_tween position.
	/// </summary>
	public dhTweenPosition m_tweenPosition;

	/// <summary>
	/// The m_damage label.
	/// </summary>
	public UILabel	m_damageLabel;

	/// <summary>
	/// The damage font.
	/// </summary>
	public DamageFont damageFont;
	/// <summary>
	/// The m_normal font.
	/// </summary>
	public UIFont m_normalFont;
	/// <summary>
	/// The m_blue font.
	/// </summary>
	public UIFont m_blueFont;

	/// <summary>
	/// The m_pop coroutine.
	/// </summary>
	Coroutine m_popCoroutine = null;

	/// <summary>
	/// Show the specified damage and font.
	/// </summary>
	/// <param name="damage">Damage.</param>
	/// <param name="font">Font.</param>
	public void Show(long damage, DamageFont font) {
		status = Status.Play;
		cacheGameObject.SetActive (true);
		cacheTransform.localPosition = Vector3.zero;
		
		if(m_damageLabel) {
			if (damageFont != font) {
				// Damage uses the normal font, and every other DamageFont value uses the blue one.
				m_damageLabel.bitmapFont = DamageFont.Damage == font ? m_normalFont : m_blueFont;

				damageFont = font;
			}

			m_damageLabel.text = string.Format ("{0}", damage);
		}

		StartPopEffect (0f);
	}

	/// <summary>
	/// Starts the pop effect.
	/// </summary>
	/// <param name="delayTime">Delay time.</param>
	public void StartPopEffect(float delayTime) {
		if(null != m_popCoroutine) {
			// Stopping a pop that is still running lets a reused label restart from the start.
			StopCoroutine (m_popCoroutine);
			m_popCoroutine = null;
		}

		Vector3 scale = cacheTransform.localScale;
		// The scale is zeroed during the delay so the label stays invisible until the coroutine
		// restores the recorded scale.
		cacheTransform.localScale = Vector3.zero;

		m_popCoroutine = StartCoroutine (_PopEffect (scale, delayTime));
	}

	/// <summary>
	/// _s the pop effect.
	/// </summary>
	/// <returns>The pop effect.</returns>
	/// <param name="scale">Scale.</param>
	/// <param name="delayTime">Delay time.</param>
	IEnumerator _PopEffect(Vector3 scale, float delayTime) {
		yield return new WaitForSeconds (delayTime);
		cacheTransform.localScale = scale;

		Vector3 startPosition = cacheTransform.position;
		Vector3 currentPosition = cacheTransform.position;

		float timer = 0f;
		// Each pop gets a random length of 0.3 to 0.5 seconds and a random height and sideways
		// force. When Util.Rand(0, 1) returns 1, the sideways force is negated.
		float timeMax = Util.RandFloat(.3f, .5f);
		float yForce = Util.RandFloat(.3f, .5f);
		float xForce = Util.RandFloat(.1f, .3f);

		if (Util.Rand(0, 1) == 1) {
			xForce *= -1f;
		}

		// Runs for at least timeMax, then until the curve height drops to 0.01. The timer is
		// capped at 1, where _EaseJump returns 0, so the loop ends by then.
		while (timer < timeMax || _EaseJump(timer) > 0.01f) {
			timer += Time.deltaTime;
			timer = timer <= 1f ? timer: 1f;

			// Sideways drift is linear: with xForce 0.2, the offset at timer 0.5 is 0.5 × 1.5 ×
			// 0.2 = 0.15.
			currentPosition.x = startPosition.x + (timer * 1.5f * xForce);
			currentPosition.y = startPosition.y + (_EaseJump(timer) * 0.8f * yForce);

			cacheTransform.position = currentPosition;
			yield return null;
		}

		status = Status.Cache;
		cacheGameObject.SetActive (false);
	}

	/// <summary>
	/// _s the ease jump.
	/// </summary>
	/// <returns>The ease jump.</returns>
	/// <param name="i">The index.</param>
	float _EaseJump(float i) {
		// The first 0.3 of the timer is a sine ease-out rise, scaled so that 0.3 maps to the top
		// of the curve.
		if (i <= 0.3f) return Ease.sineOut(i * 10f / 3f);
		// The remaining 0.7 is mapped to i falling from 1 to 0 and read off four falling bounce
		// arcs.
		i = 1f - (i - 0.3f) * 10f / 7f;
		for (int x = 4;;) {
			var z = Mathf.Pow(2, --x);
			// Arcs start at i of 7/11, 3/11, 1/11 and 0, with peaks 1, 1/4, 1/16 and 1/64. At i =
			// 1 the result is 1, matching the rise. At i = 0 it is 1/64 - 7.5625/484 = 0, so the
			// label ends on the ground.
			if (i >= (z - 1f) / 11f) {
				return 1f / Mathf.Pow(4, 3 - x) - 7.5625f * Mathf.Pow((z * 3f - 2f) / 22f - i, 2);
			}
		}
	}
}
