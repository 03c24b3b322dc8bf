/*
 * Runs the tutorial steps of the Tutorial table. Steps below 10 are the lobby tutorial and steps
 * 10 to 99 the tower tutorial, played in table order as one chain; the step reached is saved
 * under its row's SaveID, so a restart resumes there. Steps 100 and 101 lead to making a weapon,
 * and 200 and 201 to entering the tower; each of those two is shown once and saved as complete.
 */
using System;
using UnityEngine;
using LORDELIX.UI;

public class TutorialManager : DH_Singleton<TutorialManager>
{
	public const int TOWER_FIRST_ID = 10;
	public const int SIDE_FIRST_ID = 100;
	const int MAKE_WEAPON_ID = 100;
	const int MAKE_WEAPON_BUTTON_ID = 101;
	const int TOWER_MOVE_ID = 200;
	const int TOWER_MOVE_AUTO_ID = 201;

	/// <summary>Target of the finger for a step whose button lies outside the popup's own list.</summary>
	public static Transform ExtraTransform;
	/// <summary>Action of step 201, set together with ExtraTransform.</summary>
	public static Action ExtraCallback;

	/// <summary>Runs once when the shown part (lobby or tower) of the chain ends.</summary>
	public Action finishedCallback;
	public bool isShowTowerMoveTutorialPopup;

	int m_currentId = -1;

	/// <summary>The current chain step; 0 once the chain is done.</summary>
	int CurrentId
	{
		get
		{
			if (m_currentId < 0)
			{
				m_currentId = PlayerPrefs.GetInt(Config.SAVE_TUTORIAL_KEY, -1);
				if (m_currentId < 0)
					m_currentId = TutorialTable.Datas.Count > 0 ? TutorialTable.Datas[0].id : 0;
			}
			return m_currentId;
		}
	}

	public TutorialData tutorialData { get { return TutorialTable.GetData(CurrentId); } }

	public bool isLobbyTutorial { get { return 0 < CurrentId && CurrentId < TOWER_FIRST_ID; } }

	public bool isTowerTutorial { get { return TOWER_FIRST_ID <= CurrentId && CurrentId < SIDE_FIRST_ID; } }

	public bool TutorialMakeWeaponComplete { get { return PlayerPrefs.GetInt(Config.SAVE_TUTORIAL_KEY + MAKE_WEAPON_ID, 0) == 1; } }

	public bool TutorialTowerMoveComplete { get { return PlayerPrefs.GetInt(Config.SAVE_TUTORIAL_KEY + TOWER_MOVE_ID, 0) == 1; } }

	public void ShowTutorialGuidePopup()
	{
		ShowStep(tutorialData);
	}

	void ShowStep(TutorialData data)
	{
		if (data == null)
			return;

		// A button tutorial walks through the screen's buttons in its own popup, then moves on.
		if (data.type == TutorialData.Type.ButtonTutorial)
		{
			HidePopup();
			PopupUI.ShowPopup(PopupType.TutoriaButtonGuidePopup, new TutoriaButtonGuidePopupData(Next));
			return;
		}

		TutorialTouchGuidePopup popup = openPopup();
		if (popup)
			popup.SetTutorial(data);
		else
			PopupUI.ShowPopup(PopupType.TutorialTouchGuidePopup, new TutorialTouchGuidePopupData(data));
	}

	TutorialTouchGuidePopup openPopup()
	{
		foreach (PopupUI popup in PopupUI.OpenPopups)
		{
			if (popup is TutorialTouchGuidePopup)
				return (TutorialTouchGuidePopup)popup;
		}
		return null;
	}

	/// <summary>
	/// Moves the chain to the next row. Within the same part the next step shows at once; at the
	/// end of a part the popup closes and finishedCallback runs.
	/// </summary>
	public void Next()
	{
		int index = TutorialTable.Datas.IndexOf(tutorialData);
		TutorialData next = (0 <= index && index + 1 < TutorialTable.Datas.Count) ? TutorialTable.Datas[index + 1] : null;
		bool wasLobby = isLobbyTutorial;

		m_currentId = (next != null && next.id < SIDE_FIRST_ID) ? next.id : 0;
		PlayerPrefs.SetInt(Config.SAVE_TUTORIAL_KEY, tutorialData != null ? tutorialData.SaveID : 0);
		PlayerPrefs.Save();

		if (m_currentId != 0 && wasLobby == isLobbyTutorial)
		{
			ShowTutorialGuidePopup();
			return;
		}

		HidePopup();
		Action callback = finishedCallback;
		finishedCallback = null;
		if (callback != null)
			callback();
	}

	public void HidePopup()
	{
		TutorialTouchGuidePopup popup = openPopup();
		if (popup)
			popup.HideUI();
	}

	/// <summary>
	/// Once the chain's lobby part is over and a recipe can be paid for, points at the factory
	/// (step 100) or, inside it, at the make button (step 101).
	/// </summary>
	public void CheckMakeWeaponTutorial()
	{
		// The finger points at a lobby or workshop button, so elsewhere there is nothing to show.
		if (isLobbyTutorial || TutorialMakeWeaponComplete || (!UI_Singleton<LobbyUI>.Instance && !UI_Singleton<WeaponFactoryUI>.Instance))
			return;

		for (int i = 0; i < RecipeTable.Datas.Count; i++)
		{
			if (InventoryManager.Instance.CheckMaterialWithRecipe(RecipeTable.Datas[i], false))
			{
				ShowStep(TutorialTable.GetData(UI_Singleton<WeaponFactoryUI>.Instance ? MAKE_WEAPON_BUTTON_ID : MAKE_WEAPON_ID));
				return;
			}
		}
	}

	public void CompleteMakeWeaponTutorial()
	{
		PlayerPrefs.SetInt(Config.SAVE_TUTORIAL_KEY + MAKE_WEAPON_ID, 1);
		PlayerPrefs.Save();
		HidePopup();
	}

	/// <summary>After the lobby tutorial, points once at the tower button (step 200).</summary>
	public void CheckTowerMoveTutorial()
	{
		if (isLobbyTutorial || TutorialTowerMoveComplete)
			return;

		isShowTowerMoveTutorialPopup = true;
		ShowStep(TutorialTable.GetData(TOWER_MOVE_ID));
	}

	public void CompleteTowerMoveTutorial()
	{
		isShowTowerMoveTutorialPopup = false;
		PlayerPrefs.SetInt(Config.SAVE_TUTORIAL_KEY + TOWER_MOVE_ID, 1);
		PlayerPrefs.Save();
	}

	public void ShowTowerMoveAutoTutorialPopup()
	{
		ShowStep(TutorialTable.GetData(TOWER_MOVE_AUTO_ID));
	}
}
