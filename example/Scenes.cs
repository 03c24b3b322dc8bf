// What the scene files would hold: each scene's root components, the entries of their lists and
// the tween callbacks that the editor wires. Everything else is filled in as a scene load does.
using System;
using UnityEngine;

public static class Scenes
{
	public const int QUICK_SLOTS = 4;

	public static void Build(string name)
	{
		switch (name)
		{
			case "Prologue": Prologue(); break;
			case "Lobby": Lobby(); break;
			case "WeaponFactory": case "Awaken": Factory(); break;
			case "Challenge": Challenge(); break;
			default: Debug.LogError("no scene " + name); break;
		}
	}

	static T Root<T>() where T : Component
	{
		return new GameObject(typeof(T).Name).AddComponent<T>();
	}

	static T[] Children<T>(Component parent, int count, Action<T, int> init = null) where T : Component
	{
		var list = new T[count];
		for (int i = 0; i < count; i++)
		{
			var go = new GameObject(typeof(T).Name + i);
			go.transform.SetParent(parent.transform, false);
			list[i] = go.AddComponent<T>();
			if (init != null) init(list[i], i);
		}
		return list;
	}

	static void Prologue()
	{
		var ui = Root<PrologueUI>();
		ui.m_layers = Children<PrologueLayer>(ui, 3, (layer, i) =>
		{
			layer.Index = i + 1;
			layer.m_tweenAlphas = new[] { layer.gameObject.AddComponent<TweenAlpha>() };
			layer.gameObject.SetActive(false);
		});
		ui.m_lastTweenHeight = Children<TweenHeight>(ui, 1, (t, i) => t.enabled = false);
		ui.m_lastTweenHeight[0].AddOnFinished(ui.FinishedTweenHeight);
		ui.m_logoTweenAlpha.gameObject.SetActive(false);
		ui.m_logoTweenAlpha.AddOnFinished(ui.FinishedLogoTweenAlpha);
	}

	static void Lobby()
	{
		var user = SMUser.Instance;
		Root<LobbyUI>();
		var game = Root<GameLayer>();
		game.potionUI.m_buttons = Children<PotionButtonUI>(game.potionUI, PotionTable.Datas.Count);
		game.quickSlotUI.m_cells = Children<QuickSlotCell>(game.quickSlotUI, QUICK_SLOTS, (c, i) => { c.Index = i; c.m_quickSlotUI = game.quickSlotUI; });
		Root<QuestUI>();
		var boxes = Root<ThumbnailBoxUI>();
		boxes.m_cells = Children<ThumbnailBoxCell>(boxes, BoxTable.Datas.Count, (c, i) => c.BoxID = i + 1);
		Root<BadgeManager>();
		Root<BoxResultManager>();
		Root<DecorationManager>();
		Root<DropEffectManager>();
		Root<GainEffectManager>();
		Root<FactoryUI>();
	}

	static void Factory()
	{
		Root<FactoryUI>();
	}

	static void Challenge()
	{
		var layer = Root<ChallengeLayer>();
		layer.m_lobbyUI.m_challengeLayer = layer;
	}
}
