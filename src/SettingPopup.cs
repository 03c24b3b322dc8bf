/*
 * Settings: music on or off, the next language, and the coupon and help book popups.
 */
using System;

public class SettingPopup : PopupUI
{
	public UILabel m_musicLabel;

	public override void Refresh()
	{
		if (m_musicLabel)
			m_musicLabel.text = PlayerPrefsManager.IsOnMusic() ? "ON" : "OFF";
	}

	public void onClickMusic()
	{
		PlayerPrefsManager.SetMusic(!PlayerPrefsManager.IsOnMusic());
		SoundManager.instance.PlayBgm(SoundManager.SoundType.bgm, SoundManager.bgmSoundName.bgm_main.ToString());
		Refresh();
	}

	public void onClickLanguage() { LangPack.ChangeLangType(); }
	public void onClickCoupon() { PopupUI.ShowPopup(PopupType.CouponPopup); }
	public void onClickHelp() { PopupUI.ShowPopup(PopupType.HelpBookPopup); }
}
