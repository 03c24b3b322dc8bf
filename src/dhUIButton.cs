/*
 * A button with a value label and an icon. SetValue writes the label, Enabled greys the label, and onClick hands the button to OnClick while it is enabled.
 * Index and Data let a list of buttons tell which one was pressed.
 */
using System;
using UnityEngine;

public class dhUIButton : RHMonoBehaviour
{
	public UILabel m_valueLabel;
	public UISprite m_iconSprite;

	public int Index;
	public object Data;
	public Action<dhUIButton> OnClick;

	bool m_enabled = true;

	public bool Enabled
	{
		get { return m_enabled; }
		set
		{
			m_enabled = value;
			if (m_valueLabel) m_valueLabel.color = value ? Color.white : Color.gray;
		}
	}

	public void SetValue(string value)
	{
		if (m_valueLabel) m_valueLabel.text = value;
	}

	public void SetIconSpriteName(string spriteName)
	{
		if (m_iconSprite) m_iconSprite.spriteName = spriteName;
	}

	public void onClick()
	{
		if (m_enabled && OnClick != null) OnClick(this);
	}
}
