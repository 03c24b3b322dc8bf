/*
 * A list view that copies its item prefab for each row. Init and Refresh ask OnGetItemCount for
 * the number of rows, make the missing copies, hide the extra ones and let OnUpdateItem fill each
 * row by index. GetItem returns the row object at an index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CUIListView : RHMonoBehaviour
{
	public GameObject m_itemPrefab;
	public float m_itemHeight = 100f;

	public Action<int, GameObject> OnUpdateItem;
	public Func<int> OnGetItemCount;

	List<GameObject> m_items = new List<GameObject>();

	public void Init()
	{
		Refresh();
	}

	public void Refresh()
	{
		int count = OnGetItemCount != null ? OnGetItemCount() : 0;
		while (m_items.Count < count && m_itemPrefab)
		{
			GameObject obj = Instantiate(m_itemPrefab, cacheTransform);
			obj.transform.localPosition = new Vector3(0, -m_itemHeight * m_items.Count, 0);
			m_items.Add(obj);
		}
		for (int i = 0; i < m_items.Count; i++)
		{
			m_items[i].SetActive(i < count);
			if (i < count && OnUpdateItem != null) OnUpdateItem(i, m_items[i]);
		}
	}

	public GameObject GetItem(int index)
	{
		return index >= 0 && index < m_items.Count ? m_items[index] : null;
	}
}
