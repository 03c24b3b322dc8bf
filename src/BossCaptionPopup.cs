/*
 * Introduces a tower's boss on the first entry: its caption name and line, then, after a short
 * pause or a tap, the data's finished callback.
 */
using System;

public class BossCaptionPopupData : PopupData
{
	public BossCaptionPopupData(TowerData tower, Action finished)
	{
		this.tower = tower;
		this.finished = finished;
	}

	public TowerData tower { get; protected set; }
	public Action finished { get; protected set; }
}

public class BossCaptionPopup : PopupUI
{
	public const float SHOW_TIME = 2f;

	public UILabel m_nameLabel;
	public UILabel m_captionLabel;

	private bool m_finished;

	public override void SetPopupInfo(PopupType popupType, PopupData popupData, Action okAction = null, Action cancelAction = null, object param = null)
	{
		BossCaptionPopupData data = popupData as BossCaptionPopupData;
		if (data)
		{
			if (m_nameLabel) m_nameLabel.text = LangPack.Get(data.tower.BossCaptionName);
			if (m_captionLabel) m_captionLabel.text = LangPack.Get(data.tower.BossCaption);
		}
		base.SetPopupInfo(popupType, popupData, okAction, cancelAction, param);
		Invoke("onClickSkip", SHOW_TIME);
	}

	public void onClickSkip()
	{
		if (m_finished)
			return;
		m_finished = true;
		(popupData as BossCaptionPopupData).finished();
	}
}
