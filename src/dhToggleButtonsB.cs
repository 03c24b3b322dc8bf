/*
 * A row of toggle buttons of which one is selected. SetSelectIndex marks a button without
 * notifying; onClickButton (wired to each button) marks it, raises OnClick and then OnChange.
 */
using System;
using UnityEngine;

public class dhToggleButtonsB : RHMonoBehaviour
{
	public GameObject[] m_selectObjects;

	public Action<int> OnChange;
	public Action OnClick;

	public int SelectIndex { get; private set; }

	public void SetSelectIndex(int index)
	{
		SelectIndex = index;
		for (int i = 0; i < m_selectObjects.Length; i++)
		{
			if (m_selectObjects[i]) m_selectObjects[i].SetActive(i == index);
		}
	}

	public void onClickButton(int index)
	{
		SetSelectIndex(index);
		if (OnClick != null) OnClick();
		if (OnChange != null) OnChange(index);
	}
}
