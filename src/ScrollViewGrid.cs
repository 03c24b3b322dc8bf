/*
 * The grid inside a scroll view. scrollViewItem is the item prefab that callers copy into the
 * grid; Create makes count copies at once. reposition lays the active children out in columns,
 * top row first, cellWidth and cellHeight apart.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScrollViewGrid : RHMonoBehaviour
{
	public GameObject scrollViewItem;
	public int maxPerLine = 1;
	public float cellWidth = 100f;
	public float cellHeight = 100f;

	public List<GameObject> Create(int count)
	{
		List<GameObject> list = new List<GameObject>();
		for (int i = 0; i < count && scrollViewItem; i++)
		{
			GameObject obj = Instantiate(scrollViewItem, cacheTransform);
			obj.SetActive(true);
			list.Add(obj);
		}
		reposition();
		return list;
	}

	public void reposition()
	{
		int index = 0;
		int perLine = Mathf.Max(1, maxPerLine);
		for (int i = 0; i < cacheTransform.childCount; i++)
		{
			Transform child = cacheTransform.GetChild(i);
			if (!child.gameObject.activeSelf) continue;
			child.localPosition = new Vector3(cellWidth * (index % perLine), -cellHeight * (index / perLine), 0);
			index++;
		}
	}

	public void Reposition()
	{
		reposition();
	}
}
