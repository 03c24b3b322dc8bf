/*
 * The ad bird. Play flies it from one point to another over FLY_SEC, facing the way it goes;
 * it hides itself at the end. GameLayer finds it by its "AdBird" tag when it is tapped.
 */
using UnityEngine;

public class DecorationObject : RHMonoBehaviour
{
	const float FLY_SEC = 8f;

	Vector3 m_from;
	Vector3 m_to;
	float m_elapsed;

	public bool isPlay { get; private set; }

	public void Play(Vector3 from, Vector3 to, bool flip)
	{
		m_from = from;
		m_to = to;
		m_elapsed = 0;
		isPlay = true;
		Vector3 scale = cacheTransform.localScale;
		scale.x = Mathf.Abs(scale.x) * (flip ? -1 : 1);
		cacheTransform.localScale = scale;
		cacheTransform.position = from;
		cacheGameObject.SetActive(true);
	}

	void Update()
	{
		if (!isPlay) return;
		m_elapsed += Time.deltaTime;
		cacheTransform.position = Vector3.Lerp(m_from, m_to, m_elapsed / FLY_SEC);
		if (m_elapsed >= FLY_SEC) Hide();
	}

	public void Hide()
	{
		isPlay = false;
		cacheGameObject.SetActive(false);
	}
}
