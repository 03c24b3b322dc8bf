/*
 * Handles the lobby's buttons, and each handler first plays the main click sound. Most then pass a
 * callback to SMUser.Instance.MoveMenu that opens a popup or switches scene, so the destination
 * opens from inside that call. Challenge switches scene directly instead. Ranking submits the
 * equipped character's DPS as a high score and opens the leaderboard only if the submit succeeds.
 * Start schedules an update of the free-roulette marker and badge one second after load.
 */
using UnityEngine;

/// <summary>
/// LobbyUI
/// </summary>
public class LobbyUI : UI_Singleton<LobbyUI>
{
	#region Button_Events
	/// <summary>
	/// Raises the click character enchant event.
	/// </summary>
	public void onClickCharacterEnchant()
	{
		SoundManager.instance.PlaySound (SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_main.ToString());

		SMUser.Instance.MoveMenu(() =>
		{
			PopupUI.ShowPopup (PopupType.CharacterEnchantPopup, null, null, null);
		});


	}

	/// <summary>
	/// Raises the click make weapon event.
	/// </summary>
	public void onClickMakeWeapon()
	{
		SoundManager.instance.PlaySound (SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_main.ToString());

		SMUser.Instance.MoveMenu (() => {
			// FactoryUI's Start picks its visible content from this same scene value.
			SceneTransitionManager.Instance.Show (SceneTransitionManager.Scene.WeaponFactory, null, null, false);
		});
	}

	/// <summary>
	/// Raises the click inventory event.
	/// </summary>
	public void onClickInventory() {
		SoundManager.instance.PlaySound (SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_main.ToString());

		SMUser.Instance.MoveMenu (()=>{
			PopupUI.ShowPopup(PopupType.InventoryPopup, null, null, null);
		});
	}

	/// <summary>
	/// Raises the click character info event.
	/// </summary>
	public void onClickCharacterInfo() {
		SoundManager.instance.PlaySound (SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_main.ToString());

		SMUser.Instance.MoveMenu (() => {
			PopupUI.ShowPopup (PopupType.CharacterInfoPopup, null, null, null);
		});
	}

	/// <summary>
	/// Raises the click challenge event.
	/// </summary>
	public void onClickChallenge()
	{
		SoundManager.instance.PlaySound (SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_main.ToString());

		// The only handler here that skips MoveMenu and passes true as the last Show argument.
		SceneTransitionManager.Instance.Show(SceneTransitionManager.Scene.Challenge, null, null, true);
	}

	/// <summary>
	/// Raises the click awaken event.
	/// </summary>
	public void onClickAwaken() {
		SoundManager.instance.PlaySound (SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_main.ToString());

		SMUser.Instance.MoveMenu (()=>{
			// Shares the scene-value check in FactoryUI's Start, which activates its awaken object
			// for this scene.
			SceneTransitionManager.Instance.Show(SceneTransitionManager.Scene.Awaken, null, null, false);
		});
	}

	/// <summary>
	/// Raises the click shop event.
	/// </summary>
	public void onClickShop() {
		SoundManager.instance.PlaySound (SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_main.ToString());

		SMUser.Instance.MoveMenu (()=> {
			// The shop opens through SMUser with a null argument rather than through PopupUI.
			SMUser.Instance.ShowShopPopup(null);
		});
	}

	/// <summary>
	/// Raises the click collect event.
	/// </summary>
	public void onClickCollect() {
		SoundManager.instance.PlaySound (SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_main.ToString());

		SMUser.Instance.MoveMenu (()=>{
			PopupUI.ShowPopup (PopupType.CollectPopup, null, null, null);
			// The collect badge is refreshed with false right after the popup opens, inside the
			// same callback.
			BadgeManager.Instance.UpdateCollect(false);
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
	/// Raises the click roulette event.
	/// </summary>
	public void onClickRoulette() {
		SoundManager.instance.PlaySound (SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_main.ToString());

		SMUser.Instance.MoveMenu (()=>{
			PopupUI.ShowPopup (PopupType.RoulettePopup, null, null, null);
		});
	}

	/// <summary>
	/// Raises the click ranking event.
	/// </summary>
	public void onClickRanking() {
		SoundManager.instance.PlaySound (SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_main.ToString());

		// The cast to long drops any fractional part of DPS, e.g. 1234.9 submits 1234.
		SMUser.Instance.SubmitHighScore ((long)SMUser.Instance.EquipCharacter.DPS, (bool success) => {
			if(success) {
				// After a failed submit, nothing is shown.
				SMUser.Instance.ShowLeaderboard ();
			}
		});
	}
	#endregion

	/// <summary>
	/// The m_roulette free object.
	/// </summary>
	public GameObject m_rouletteFreeObject;

	/// <summary>
	/// The m_make weapon button trans.
	/// </summary>
	public Transform m_makeWeaponButtonTrans;
		
	// Use this for initialization
	void Start ()
	{
		// Runs one second after Start rather than immediately.
		Invoke ("OnChangeRouette", 1f);
	}
	
	// Update is called once per frame
	void Update () {
		// The device's back key asks before quitting (QuitPopup).
		if (Input.GetKeyDown(KeyCode.Escape)) {
			PopupUI.ShowPopup(PopupType.QuitPopup);
		}
	}

	/// <summary>
	/// Raises the change rouette event.
	/// </summary>
	public void OnChangeRouette() {
		if(m_rouletteFreeObject) {
			// The free marker follows RouletteManager's isFree flag, and the roulette badge is
			// refreshed each time this runs.
			m_rouletteFreeObject.SetActive (RouletteManager.Instance.isFree);
		}
		
		BadgeManager.Instance.UpdateRoulette ();
	}
}
