/*
 * Shows a single text line in its label and does nothing when no label is assigned.
 */
using UnityEngine;

public class BuffListCell : RHMonoBehaviour {
	
	public UILabel m_label;

	public void Show(string s)
	{
		if (m_label)
		{
			m_label.text = s;
		}
	}
}
