/*
 * Easing curves for hand-made tweens: each maps a time of 0..1 to a progress of 0..1.
 */
using UnityEngine;

public static class Ease
{
	/// <summary>Starts fast and slows to a stop: sin(t * PI / 2).</summary>
	public static float sineOut(float t)
	{
		return Mathf.Sin(t * Mathf.PI * 0.5f);
	}
}
