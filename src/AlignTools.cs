/*
 * Lays the active children out in a row, centred on this transform, each widget's width apart.
 */
using UnityEngine;

public class AlignTools : RHMonoBehaviour
{
	public float m_padding = 4f;

	public void SetAllign()
	{
		float total = 0;
		for (int i = 0; i < cacheTransform.childCount; i++)
		{
			Transform child = cacheTransform.GetChild(i);
			if (child.gameObject.activeSelf) total += Width(child) + m_padding;
		}
		float x = -(total - m_padding) * 0.5f;
		for (int i = 0; i < cacheTransform.childCount; i++)
		{
			Transform child = cacheTransform.GetChild(i);
			if (!child.gameObject.activeSelf) continue;
			float w = Width(child);
			child.localPosition = new Vector3(x + w * 0.5f, child.localPosition.y, child.localPosition.z);
			x += w + m_padding;
		}
	}

	static float Width(Transform t)
	{
		UIWidget w = t.GetComponent<UIWidget>();
		return w ? w.width : 0;
	}
}
