/*
 * One reward icon that flies from a box to its HUD counter. Show sets the icon for the reward,
 * moves from the start to the target over FLY_SEC (rising first when isJump), then pops the
 * counter's ScaleObject and hides itself for reuse.
 */
using UnityEngine;

public class BoxResultObject : RHMonoBehaviour
{
	public enum Status { Show, Hide }

	const float FLY_SEC = 0.6f;
	const float JUMP_HEIGHT = 60f;

	public UISprite m_iconSprite;

	public Status status = Status.Hide;

	Vector3 m_start;
	Vector3 m_target;
	ScaleObject m_scaleObject;
	bool m_isJump;
	float m_elapsed;

	public void Show(RewardType type, Vector3 start, Vector3 target, int id, ScaleObject scaleObject, bool isJump)
	{
		status = Status.Show;
		m_start = start;
		m_target = target;
		m_scaleObject = scaleObject;
		m_isJump = isJump;
		m_elapsed = 0;
		Util.SetUISpriteFileName(m_iconSprite, Util.GetRewardTypeIconFileName(type, id));
		cacheTransform.position = start;
		cacheGameObject.SetActive(true);
	}

	void Update()
	{
		if (status != Status.Show) return;
		m_elapsed += Time.deltaTime;
		float t = Mathf.Clamp01(m_elapsed / FLY_SEC);
		Vector3 pos = Vector3.Lerp(m_start, m_target, t);
		if (m_isJump) pos.y += Mathf.Sin(t * Mathf.PI) * JUMP_HEIGHT;
		cacheTransform.position = pos;
		if (t >= 1f)
		{
			if (m_scaleObject) m_scaleObject.Show();
			Hide();
		}
	}

	public void Hide()
	{
		status = Status.Hide;
		cacheGameObject.SetActive(false);
	}
}
