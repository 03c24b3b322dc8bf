/*
 * The seven-day attendance calendar: one AttendanceCell per day of the attendance reward pool,
 * stamped up to the last claimed day, whose stamp plays as the popup opens after the claim.
 */
using System;

public class AttendancePopup : PopupUI
{
	public UILabel m_titleLabel;
	public UILabel m_descLabel;
	public AttendanceCell[] m_cells;

	public override void SetPopupInfo(PopupType popupType, PopupData popupData, Action okAction = null, Action cancelAction = null, object param = null)
	{
		if (m_titleLabel) m_titleLabel.text = LangPack.Get("Attendance");
		if (m_descLabel) m_descLabel.text = LangPack.Get("AttendanceDesc");

		RewardPoolData pool = RewardPoolTable.GetData(AttendanceManager.ATTENDANCE_REWARD_POOL_ID);
		int today = AttendanceManager.Instance.LastRewardIndex;
		for (int i = 0; pool && i < m_cells.Length && i < pool.RewardTypes.Length; i++)
		{
			m_cells[i].SetDepth(LowDepth + 1);
			m_cells[i].Show(i + 1, pool.RewardTypes[i], Util.GetRewardTypeIconFileName(pool.RewardTypes[i]), pool.RewardValues[i], i < today);
		}
		if (0 <= today && today < m_cells.Length)
			m_cells[today].ShowStamp();

		base.SetPopupInfo(popupType, popupData, okAction, cancelAction, param);
	}
}
