/*
 * Frames the weapon workshop and awaken screens behind an animated door. Start opens the door half
 * a second after load and shows only the content object that matches the current scene. When the
 * open clip completes, touch is enabled, the back button becomes valid and OnOpenDoor fires. The
 * back button closes the door and moves to the lobby once the close clip completes. The other
 * buttons play a click sound and open their popup through SMUser.MoveMenu.
 */
using UnityEngine;
using Spine.Unity;
using System;

/// <summary>
/// FactoryUI
/// </summary>
public class FactoryUI : UI_Singleton<FactoryUI>
{
	/// <summary>
	/// The m_door spine.
	/// </summary>
	public Spine.Unity.SkeletonAnimation m_doorSpine;
	/// <summary>
	/// The m_touch object.
	/// </summary>
	public GameObject m_touchObject;

	/// <summary>
	/// The m_weapon factory object.
	/// </summary>
	public GameObject m_weaponFactoryObject;
	/// <summary>
	/// The m_awaken object.
	/// </summary>
	public GameObject m_awakenObject;
	/// <summary>
	/// The m_title label.
	/// </summary>
	public UILabel m_titleLabel;

	/// <summary>
	/// The on open door.
	/// </summary>
	public Action OnOpenDoor;

	/// <summary>
	/// status variable.
	/// true => Open
	/// false => Close
	/// </summary>
	private bool isOpenDoor = false;
	/// <summary>
	/// The valid back.
	/// </summary>
	private bool validBack = false;

	// Use this for initialization
	void Start () {
		// Default opened
		Invoke ("OpenDoor", 0.5f);
		
		if(m_weaponFactoryObject) {
			// At most one of the two objects is active: one for WeaponFactory, one for Awaken. In
			// any other scene both are hidden.
			m_weaponFactoryObject.SetActive (SceneTransitionManager.Scene.WeaponFactory == SceneTransitionManager.Instance.scene);
		}

		if(m_awakenObject) {
			m_awakenObject.SetActive (SceneTransitionManager.Scene.Awaken == SceneTransitionManager.Instance.scene);
		}
	}
	
	public void OpenDoor()
	{
		if (null != m_doorSpine) {
			m_doorSpine.Initialize (true);
			// The open flag, the back permission and touch are set only when the clip completes,
			// not when it starts.
			m_doorSpine.state.Complete += delegate(Spine.TrackEntry trackEntry) {
				// open
				this.isOpenDoor = true;
				this.validBack = true;
				this.SetTouchEnabled(true);
				
				if (null != OnOpenDoor) {
					OnOpenDoor();
				}
			};
			m_doorSpine.state.SetAnimation (0, "open", false);
		}

		SoundManager.instance.PlaySound (SoundManager.SoundType.effect, SoundManager.effectSoundName.door_open.ToString());
	}

	/// <summary>
	/// Closes the door.
	/// </summary>
	/// <param name="finishedCallback">Finished callback.</param>
	public void CloseDoor(Action finishedCallback) {
		// Closing runs only after the door has opened. Otherwise finishedCallback is never called,
		// because only the completion handler invokes it.
		if (isOpenDoor && null != m_doorSpine) {
			m_doorSpine.Initialize (true);
			m_doorSpine.state.Complete += delegate(Spine.TrackEntry trackEntry) {
				// close
				this.isOpenDoor = false;

				if (null != finishedCallback) {
					finishedCallback();
				}
			};

			m_doorSpine.state.SetAnimation (0, "close", false);
		}

		// The close sound plays even when no close animation runs.
		SoundManager.instance.PlaySound (SoundManager.SoundType.effect, SoundManager.effectSoundName.door_close.ToString());
	}

	/// <summary>
	/// Sets the touch enabled.
	/// </summary>
	/// <param name="b">If set to <c>true</c> b.</param>
	public void SetTouchEnabled(bool b) {
		if(m_touchObject) {
			// The touch object is active while touch is disabled and hidden while it is enabled.
			m_touchObject.SetActive (!b);
		}
	}

	/// <summary>
	/// Sets the title.
	/// </summary>
	/// <param name="s">S.</param>
	public void SetTitle(string s) {
		if(m_titleLabel) {
			m_titleLabel.text = s;
		}
	}

	/// <summary>
	/// Raises the click back event.
	/// </summary>
	public void onClickBack()
	{
		SoundManager.instance.PlaySound (SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_main.ToString());

		// Clicks before the door has opened, or while a close is under way, only play the sound.
		if (!validBack) {
			return;
		}

		// Cleared before closing so that repeated taps cannot start a second close and scene
		// change.
		validBack = false;
		CloseDoor (() => {
			SceneTransitionManager.Instance.Show(SceneTransitionManager.Scene.Lobby, null, null, false);
		});
	}


	/// <summary>
	/// Raises the click achievement event.
	/// </summary>
	public void onClickAchievement() {
		SoundManager.instance.PlaySound (SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_main.ToString());

		SMUser.Instance.MoveMenu (()=>{
			PopupUI.ShowPopup (PopupType.AchievementPopup, null, null, null);
		});
	}

	/// <summary>
	/// Raises the click setting event.
	/// </summary>
	public void onClickSetting() {
		SoundManager.instance.PlaySound (SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_main.ToString());

		SMUser.Instance.MoveMenu (()=>{
			PopupUI.ShowPopup (PopupType.SettingPopup, null, null, null);
		});
	}

	/// <summary>
	/// Raises the click collect event.
	/// </summary>
	public void onClickCollect() {
		SoundManager.instance.PlaySound (SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_main.ToString());

		SMUser.Instance.MoveMenu (()=>{
			PopupUI.ShowPopup (PopupType.CollectPopup, null, null, null);
			// The collect badge is updated inside the MoveMenu callback, together with opening the
			// popup.
			BadgeManager.Instance.UpdateCollect(false);
		});
	}
}
