/*
 * Shows the monster that drops a weapon's materials: its name and stats, above the popup at the
 * given depth. Hidden when there is no such monster.
 */
using UnityEngine;

public class TrainingDollInfoUI : MonoBehaviour
{
	public UIPanel m_panel;
	public SimpleStatusUI m_statusUI;

	public void Show(UnitData unitData, int depth)
	{
		gameObject.SetActive(null != unitData);
		if (null == unitData) return;
		if (m_panel) m_panel.depth = depth;
		if (m_statusUI) m_statusUI.Show(unitData);
	}
}
