/*
 * Covers the screen while the game moves between scenes. Show(scene) covers it, loads the scene
 * and uncovers it; with a covered callback the callback runs instead of the load. Show(callback)
 * covers the screen for a change within the scene. Hide uncovers it and then calls back.
 * scene is the scene the game is in or moving to. The one instance survives scene loads.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneTransitionManager : SA.Common.Pattern.Singleton<SceneTransitionManager>
{
	public enum Scene { Lobby = 0, WeaponFactory, Awaken, Challenge, Prologue }

	const float TRANSITION_SEC = 0.5f;

	Scene? m_scene;

	public Scene scene
	{
		get
		{
			Scene active;
			if (null == m_scene && Enum.TryParse(SceneManager.GetActiveScene().name, out active)) return active;
			return m_scene ?? Scene.Prologue;
		}
	}

	public bool isShow { get; private set; }

	public void Show(Scene scene)
	{
		Show(scene, null, null, false);
	}

	/// <summary>
	/// coveredCallback replaces the scene load; finishedCallback runs once the screen is uncovered
	/// after a load. isChallenge marks a move into a tower battle.
	/// </summary>
	public void Show(Scene scene, Action coveredCallback, Action finishedCallback, bool isChallenge)
	{
		m_scene = scene;
		Show(() =>
		{
			if (null != coveredCallback)
			{
				coveredCallback();
				return;
			}
			SceneManager.LoadScene(scene.ToString());
			Hide(finishedCallback);
		});
	}

	public void Show(Action coveredCallback, bool wait = true)
	{
		isShow = true;
		StartCoroutine(after(TRANSITION_SEC, coveredCallback));
	}

	public void Hide(Action finishedCallback = null)
	{
		StartCoroutine(after(TRANSITION_SEC, () =>
		{
			isShow = false;
			if (null != finishedCallback) finishedCallback();
		}));
	}

	IEnumerator after(float seconds, Action action)
	{
		yield return new WaitForSeconds(seconds);
		if (null != action) action();
	}
}
