/*
 * A selectable stage-level label: Select and UnSelect recolor the label, and a click plays a sound
 * and reports the cell's index to whoever set OnClick.
 */
using UnityEngine;
using System;

public class ChoiceStageLevelCell : MonoBehaviour {

	public UILabel m_label;
	public int index;
	/// <summary>
	/// Optional; a click with no handler only plays the sound.
	/// </summary>
	public Action<int> OnClick;

	public void Select()
	{
		if (m_label)
		{
			m_label.color = Util.hexToColor("03f496");
		}
	}

	public void UnSelect()
	{
		if (m_label)
		{
			m_label.color = Color.white;
		}
	}

	public void onClick()
	{
		SoundManager.instance.PlaySound(SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_main.ToString());

		if (OnClick != null)
		{
			OnClick(index);
		}
	}
}
