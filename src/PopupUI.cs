/*
 * Base of every popup. ShowPopup loads the popup named by its PopupType from Resources/Popup,
 * puts a copy on the popup root above the open ones (each popup's panel depth is LowDepth) and
 * hands it the data and the ok and cancel actions. The opening tween's end calls
 * finishedTweenWidth on popups that have it. onClickOk and onClickCancel close the popup and run
 * the matching action.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PopupUI : RHMonoBehaviour
{
	public const int DEPTH_STEP = 10;
	const int BASE_DEPTH = 100;

	static readonly List<PopupUI> s_popups = new List<PopupUI>();
	static GameObject s_root;

	public PopupType popupType { get; protected set; }
	public PopupData popupData { get; protected set; }
	public int LowDepth { get; protected set; }

	protected Action m_okAction;
	protected Action m_cancelAction;
	protected object m_param;

	/// <summary>Runs once when the popup is destroyed, however it was closed.</summary>
	public Action onDestoryCallback;

	/// <summary>The popups that are open, oldest first.</summary>
	public static List<PopupUI> OpenPopups
	{
		get { s_popups.RemoveAll(p => !p); return s_popups; }
	}

	public static PopupUI ShowPopup(PopupType popupType, PopupData popupData = null, Action okAction = null, Action cancelAction = null, object param = null)
	{
		GameObject prefab = Resources.Load<GameObject>("Popup/" + popupType);
		if (!prefab)
		{
			Debug.LogWarning("no popup " + popupType);
			return null;
		}
		if (!s_root)
			s_root = new GameObject("PopupRoot");
		PopupUI popup = Util.CreateObject<PopupUI>(s_root.transform, prefab);
		popup.gameObject.SetActive(true);
		popup.LowDepth = BASE_DEPTH + OpenPopups.Count * DEPTH_STEP;
		UIPanel panel = popup.GetComponent<UIPanel>();
		if (panel)
			panel.depth = popup.LowDepth;
		s_popups.Add(popup);
		popup.SetPopupInfo(popupType, popupData, okAction, cancelAction, param);
		popup.SendMessage("finishedTweenWidth", SendMessageOptions.DontRequireReceiver);
		return popup;
	}

	/// <summary>Closes every open popup, as a scene change does.</summary>
	public static void HideAll()
	{
		foreach (PopupUI popup in OpenPopups.ToArray())
			popup.HideUI();
	}

	public virtual void SetPopupInfo(PopupType popupType, PopupData popupData, Action okAction = null, Action cancelAction = null, object param = null)
	{
		this.popupType = popupType;
		this.popupData = popupData;
		m_okAction = okAction;
		m_cancelAction = cancelAction;
		m_param = param;
		Refresh();
	}

	public virtual void Refresh()
	{
	}

	public virtual void HideUI()
	{
		s_popups.Remove(this);
		Destroy(gameObject);
	}

	public virtual void onClickOk()
	{
		Action action = m_okAction;
		HideUI();
		if (action != null)
			action();
	}

	public virtual void onClickCancel()
	{
		Action action = m_cancelAction;
		HideUI();
		if (action != null)
			action();
	}

	protected virtual void OnDestroy()
	{
		s_popups.Remove(this);
		Action callback = onDestoryCallback;
		onDestoryCallback = null;
		if (callback != null)
			callback();
	}
}
