// What the scene files would hold: each scene's root components, the entries of their lists and
// the tween callbacks that the editor wires. Everything else is filled in as a scene load does.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Host.Start installs Build as Engine.SceneLoader and Prefab as Resources.PrefabLoaded, so a scene
/// load or prefab load runs the matching builder here.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Both quick slot bars use this count: the lobby's equip bar and the inventory's select bar
	/// each get four cells, indexed 0 to 3.
	/// </summary>
	public const int QUICK_SLOTS = 4;

	/// <summary>
	/// Holds the roots of the scene being built. Build clears it, each Root call adds to it, and
	/// Build then wakes every root in it.
	/// </summary>
	static readonly List<GameObject> s_roots = new List<GameObject>();

	/// <summary>Builds the scene with its objects asleep, joins them, then wakes them, as a load does.</summary>
	public static void Build(string name)
	{
		// This only forgets the last scene's roots; it does not destroy them. It is cleared so
		// that the SetActive pass below wakes only this scene's objects.
		s_roots.Clear();
		switch (name)
		{
			case "Prologue": Prologue(); break;
			case "Lobby": Lobby(); break;
			// Both scene names build the same factory screen.
			case "WeaponFactory": case "Awaken": Factory(); break;
			case "Challenge": Challenge(); break;
			// With an unknown name the list stays empty, so nothing is woken and the scene has no
			// roots.
			default: Debug.LogError("no scene " + name); break;
		}
		// The roots are woken only after every builder above has set their fields and children.
		// That way each component sees its wiring when it wakes.
		foreach (var root in s_roots) root.SetActive(true);
	}

	static T Root<T>() where T : Component
	{
		// The object takes the component's class name. Host.Click matches on either the class name
		// or the object name, so both find it.
		var go = new GameObject(typeof(T).Name);
		// The object is made inactive before the component is added, so the component stays asleep
		// until Build wakes it.
		go.SetActive(false);
		s_roots.Add(go);
		return go.AddComponent<T>();
	}

	static T[] Children<T>(Transform parent, int count, Action<T, int> init = null) where T : Component
	{
		// The cast sends the call to the Component overload. Without it, this Transform overload
		// would call itself forever.
		return Children<T>((Component)parent, count, init);
	}

	static T[] Children<T>(Component parent, int count, Action<T, int> init = null) where T : Component
	{
		var list = new T[count];
		for (int i = 0; i < count; i++)
		{
			// Children are named after the type plus their index, such as UILabel0 or
			// ShopLayerUI0. Some callers rename them afterwards.
			var go = new GameObject(typeof(T).Name + i);
			go.transform.SetParent(parent.transform, false);
			// A new object already carries a Transform, so Children<Transform> reuses it instead
			// of adding a second one.
			list[i] = go.GetComponent<T>() ?? go.AddComponent<T>();
			// init runs after the child is parented and holds its component, with i counting from
			// 0.
			if (init != null) init(list[i], i);
		}
		return list;
	}

	/// <summary>A list's item template: an inactive object carrying its cell.</summary>
	static T Item<T>(GameObject template) where T : Component
	{
		// The template itself stays hidden. CUIListView.Refresh copies it and turns on only the
		// first count copies.
		template.SetActive(false);
		return template.GetComponent<T>() ?? template.AddComponent<T>();
	}

	/// <summary>A row prefab: not in the scene, its copies come out active.</summary>
	static void Row<T>(ScrollViewGrid grid) where T : Component
	{
		// The scene's own template object is thrown away. The grid is then pointed at the prefab
		// under "UI/" named after the cell type, such as UI/BuffListCell.
		UnityEngine.Object.Destroy(grid.scrollViewItem);
		grid.scrollViewItem = Resources.Load<GameObject>("UI/" + typeof(T).Name);
	}

	/// <summary>
	/// The T[] from Children is handed back as InventoryCell[] through array covariance. Storing a
	/// cell of another subclass into that array would throw ArrayTypeMismatchException.
	/// </summary>
	static InventoryCell[] Cells<T>(GameObject row, int count) where T : InventoryCell
	{
		return Children<T>(row.transform, count);
	}

	/// <summary>What the prefab files hold beyond their fields: list entries and item templates.</summary>
	public static void Prefab(string path, GameObject go)
	{
		// This check is separate from the switch below. Every prefab under SM/Effect/ gets a
		// SkillEffect, whatever its object name.
		if (path.StartsWith("SM/Effect/")) go.AddComponent<SkillEffect>();
		// Cases match on the loaded object's name, not on its path.
		switch (go.name)
		{
			case "TowerEnterPopup":
				var tower = go.GetComponent<TowerEnterPopup>();
				// One position is made for each TowerTable row.
				tower.m_towerPositions = Array.ConvertAll(Children<Transform>(tower, TowerTable.Datas.Count), t => t.transform);
				Item<dhUIButton>(tower.m_scrollViewGrid.scrollViewItem);
				// StageLevel has five members including None (-1). So 5 - 1 = 4 cells, indexed 0
				// to 3, which are Easy through Hell.
				tower.m_stageLevelCells = Children<ChoiceStageLevelCell>(tower, Enum.GetValues(typeof(StageLevel)).Length - 1, (c, i) => c.index = i);
				tower.m_validWeaponCells = Children<SimpleWeaponCell>(tower, 4);
				tower.m_gainMaterialCells = Children<SimpleMaterialCell>(tower, 4);
				break;
			case "CharacterEnchantPopup":
				var enchant = go.GetComponent<CharacterEnchantPopup>();
				// The casts give the five cells Attack, AttackSpeed, Critical, CriticalDamage and
				// Hp, which are StatusType values 0 to 4.
				enchant.m_cells = Children<CharacterEnchantCell>(enchant, 5, (c, i) => c.enchantType = (StatusType)i);
				break;
			case "InventoryPopup":
				var inventory = go.GetComponent<InventoryPopup>();
				var weaponLayer = Child<InventoryWeaponLayer>(inventory);
				QuickSlots(weaponLayer.m_quickSlotUI, QuickSlotUI.Type.Select);
				Item<InventoryRowCell>(weaponLayer.m_ListView.m_itemPrefab).m_cells = Cells<InventoryWeaponCell>(weaponLayer.m_ListView.m_itemPrefab, InventoryLayer.DEFAULT_COL);
				var materialLayer = Child<InventoryMaterialLayer>(inventory);
				Item<InventoryRowCell>(materialLayer.m_ListView.m_itemPrefab).m_cells = Cells<InventoryMaterialCell>(materialLayer.m_ListView.m_itemPrefab, InventoryLayer.DEFAULT_COL);
				// The material tab starts hidden, and only the weapon layer is left active.
				materialLayer.gameObject.SetActive(false);
				// This order follows InventoryLayerType: Weapon is 0 and Material is 1.
				inventory.m_layers = new InventoryLayer[] { weaponLayer, materialLayer };
				break;
			case "CollectPopup":
				var collect = go.GetComponent<CollectPopup>();
				var collectLayer = Child<CollectWeaponLayer>(collect);
				var template = collectLayer.m_ListView.m_itemPrefab;
				Item<CollectWeaponRowCell>(template).m_cells = Children<CollectWeaponCell>(template.transform, CollectLayer.DEFAULT_COL);
				collect.m_layers = new CollectLayer[] { collectLayer };
				break;
			case "AchievementPopup":
				var achievement = go.GetComponent<AchievementPopup>();
				// This order matches AchievementPopup: ShowTab(0) shows the cumulative layer and
				// ShowTab(1) the repeat layer.
				achievement.m_layers = new AchievementLayer[] { Child<AchievementCumulativeLayer>(achievement), Child<AchievementRepeatLayer>(achievement) };
				// Both layers use the cumulative cell type for their row template.
				foreach (var layer in achievement.m_layers) Item<AchievementCumulativeCell>(layer.m_ListView.m_itemPrefab);
				break;
			case "ShopPopup":
				var shop = go.GetComponent<ShopPopup>();
				// In the order of ShopPopup.ShopTabMenu.
				shop.m_layers = new[] { Shop<ShopItemCell>(shop, ShopData.Type.Item), Shop<ShopTowerCell>(shop, ShopData.Type.Tower),
					Shop<ShopGoldCell>(shop, ShopData.Type.Gold), Shop<ShopDiaCell>(shop, ShopData.Type.Diamond), Shop<ShopPackageCell>(shop, ShopData.Type.Package) };
				break;
			case "ShopTowerConfirmPopup":
				var confirm = go.GetComponent<ShopTowerConfirmPopup>();
				confirm.m_cellSprites = Children<UISprite>(confirm, 4);
				confirm.m_cellNames = Children<UILabel>(confirm, 4);
				break;
			case "TutoriaButtonGuidePopup":
				// The lobby's buttons it walks through: factory, tower, shop.
				var guide = go.GetComponent<TutoriaButtonGuidePopup>();
				// All three guide objects start hidden.
				guide.m_objects = Children<TutorialButtonObject>(guide, 3, (o, i) => o.gameObject.SetActive(false));
				break;
			case "AttendancePopup":
				var attendance = go.GetComponent<AttendancePopup>();
				attendance.m_cells = Children<AttendanceCell>(attendance, 7);
				break;
			case "ShopInfoPopup": case "NoadsInfoPopup":
				// Both popup names carry a ShopInfoPopup component with four cells.
				var offer = go.GetComponent<ShopInfoPopup>();
				offer.m_cells = Children<ShopInfoCell>(offer, 4);
				break;
			case "SettingPopup":
				// Its title is a fixed caption that follows the language.
				var title = Children<UILabel>(go.transform, 1)[0];
				// The new label would be called UILabel0. It is renamed to titleLabel.
				title.name = "titleLabel";
				title.gameObject.AddComponent<LangPackUI>().key = "Setting";
				break;
			case "HelpBookPopup":
				// Three help pages in each language, blank art.
				var book = go.GetComponent<HelpBookPopup>();
				book.m_textures = new Texture[] { new Texture2D(), new Texture2D(), new Texture2D() };
				book.m_textures_eng = new Texture[] { new Texture2D(), new Texture2D(), new Texture2D() };
				// Each help page gets one select object on the toggle button, three in all.
				book.m_toogleButtonB.m_selectObjects = Children<UISprite>(book.m_toogleButtonB, 3).Select(p => p.gameObject).ToArray();
				break;
			case "WeaponInfoPopup":
				var info = go.GetComponent<WeaponInfoPopup>();
				// Both cell sets start hidden.
				info.m_cells = Children<SimpleMaterialCell>(info, 4, (c, i) => c.gameObject.SetActive(false));
				info.m_towerCells = Children<SimpleMaterialCell>(info, 4, (c, i) => c.gameObject.SetActive(false));
				break;
			// These rows are copies that stay as they are made, so each template is a prefab.
			case "BuffListPopup": Row<BuffListCell>(go.GetComponent<BuffListPopup>().m_grid); break;
			case "OfflineRewardPopup": Row<OfflineRewardCell>(go.GetComponent<OfflineRewardPopup>().m_grid); break;
			case "PurchaseResultPopup": Row<PurchaseResultCell>(go.GetComponent<PurchaseResultPopup>().m_grid); break;
			case "WeaponEnchantPopup": Item<MaterialCell>(go.GetComponent<WeaponEnchantPopup>().m_listItemObject); break;
			case "WeaponFactoryPopup": Item<MaterialCell>(go.GetComponent<WeaponFactoryPopup>().m_listItemObject); break;
			case "GainEffectPopup": go.GetComponent<GainEffectPopup>().m_spine.skeletonDataAsset = GainEffect(); break;
			case "RoulettePopup":
				var roulette = go.GetComponent<RoulettePopup>();
				// One label is made for each entry in RouletteManager.Values.
				roulette.m_rouletteUI.m_labels = Children<UILabel>(roulette.m_rouletteUI, RouletteManager.Values.Length);
				break;
		}
	}

	/// <summary>The gain effect's skeleton: a blank placeholder whose one clip raises item_start,
	/// start and end.</summary>
	static Spine.Unity.SkeletonDataAsset GainEffect()
	{
		return Resources.Load<Spine.Unity.SkeletonDataAsset>("UI/gain_effect/skeleton_SkeletonData");
	}

	static T Child<T>(Component parent) where T : Component
	{
		return Children<T>(parent, 1)[0];
	}

	static ShopLayerUI Shop<T>(ShopPopup shop, ShopData.Type type) where T : AbstractShopCell
	{
		var layer = Child<ShopLayerUI>(shop);
		// The name becomes ShopLayer plus the type, such as ShopLayerGold. Click can reach the
		// layer by that object name.
		layer.name = "ShopLayer" + type;
		layer.type = type;
		// Every shop layer starts inactive.
		layer.gameObject.SetActive(false);
		Item<T>(layer.m_scrollViewGrid.scrollViewItem);
		return layer;
	}

	static void Prologue()
	{
		var ui = Root<PrologueUI>();
		ui.m_layers = Children<PrologueLayer>(ui, 3, (layer, i) =>
		{
			// Layer indexes run from 1 to 3, not from 0.
			layer.Index = i + 1;
			layer.m_tweenAlphas = new[] { layer.gameObject.AddComponent<TweenAlpha>() };
			layer.gameObject.SetActive(false);
		});
		// The height tween starts disabled. Only its one element gets the FinishedTweenHeight
		// callback on the next line.
		ui.m_lastTweenHeight = Children<TweenHeight>(ui, 1, (t, i) => t.enabled = false);
		ui.m_lastTweenHeight[0].AddOnFinished(ui.FinishedTweenHeight);
		// The logo starts hidden. When its fade finishes it calls FinishedLogoTweenAlpha.
		ui.m_logoTweenAlpha.gameObject.SetActive(false);
		ui.m_logoTweenAlpha.AddOnFinished(ui.FinishedLogoTweenAlpha);
	}

	static void Lobby()
	{
		// The player and the tables load before the lobby's screens count their rows.
		var user = SMUser.Instance;
		Root<LobbyUI>();
		var game = Root<GameLayer>();
		// One button is made for each potion row.
		game.potionUI.m_buttons = Children<PotionButtonUI>(game.potionUI, PotionTable.Datas.Count);
		QuickSlots(game.quickSlotUI, QuickSlotUI.Type.Equip);
		Item<TouchEffect>(game.m_touchEffectItemObject);
		Units(game.m_unitUI);
		Root<QuestUI>();
		var boxes = Root<ThumbnailBoxUI>();
		// Box ids are 1-based: cell 0 gets BoxID 1, and cell 2 gets BoxID 3.
		boxes.m_cells = Children<ThumbnailBoxCell>(boxes, BoxTable.Datas.Count, (c, i) => c.BoxID = i + 1);
		Root<BadgeManager>();
		var results = Root<BoxResultManager>();
		Item<BoxResultObject>(results.m_itemObject);
		// Enum.GetValues counts every BoxType member. Unlike the stage cells, nothing is
		// subtracted.
		results.m_boxTransforms = Array.ConvertAll(Children<UIWidget>(results, Enum.GetValues(typeof(BoxType)).Length), w => w.transform);
		results.m_potionScaleObjects = Children<ScaleObject>(results, PotionTable.Datas.Count);
		var decoration = Root<DecorationManager>();
		// The bird crosses the sky above the monster and is its own touch area.
		decoration.m_startTrans.position = new Vector3(-600, 300, 0);
		decoration.m_endTrans.position = new Vector3(600, 300, 0);
		// GameLayer finds the bird when tapped by this tag.
		decoration.m_birdObject.tag = "AdBird";
		// The collider is the bird's 100 by 100 touch area.
		decoration.m_birdObject.gameObject.AddComponent<Collider2D>().size = new Vector2(100, 100);
		// The bird stays hidden until DecorationObject.Play turns it on.
		decoration.m_birdObject.gameObject.SetActive(false);
		Item<DropEffectObject>(Root<DropEffectManager>().m_itemObject);
		// The lobby's gain effect uses the same placeholder skeleton as GainEffectPopup.
		Root<GainEffectManager>().m_spine.skeletonDataAsset = GainEffect();
		Root<dhUIDropDownMenuB>();
	}

	static void QuickSlots(QuickSlotUI slots, QuickSlotUI.Type type)
	{
		slots.type = type;
		slots.m_cells = Children<QuickSlotCell>(slots, QUICK_SLOTS, (c, i) => c.Index = i);
	}

	static void Units(UnitUI unit)
	{
		Item<DamageUI>(unit.m_damageUIItem);
		Bubble(unit.m_speechBubbleUI);
	}

	/// <summary>A speech bubble's typewriter types into the bubble's label.</summary>
	static void Bubble(SpeechBubbleUI bubble)
	{
		// Without this link the typewriter has no label to type into.
		bubble.m_typewriter.m_label = bubble.m_label;
	}

	static void Factory()
	{
		// The tables load before the awaken screen counts its steps.
		var user = SMUser.Instance;
		Root<BadgeManager>();
		var factory = Root<FactoryUI>();
		// The factory's two screens are added onto objects the FactoryUI already holds.
		var weapons = factory.m_weaponFactoryObject.AddComponent<WeaponFactoryUI>();
		Item<InventoryRowCell>(weapons.m_grid.scrollViewItem).m_cells = Cells<InventoryWeaponCell>(weapons.m_grid.scrollViewItem, WeaponFactoryUI.DEFAULT_COL);
		var awaken = factory.m_awakenObject.AddComponent<AwakeningUI>();
		// The step rows come from the UI/AwakenStepCell prefab.
		Row<AwakenStepCell>(awaken.m_stepGrid);
		// AddRange appends the four cells after any entries the list already has.
		awaken.m_materials.AddRange(Children<MaterialCell>(awaken.m_materialsObject.transform, 4));
	}

	static void Challenge()
	{
		Root<BadgeManager>();
		Item<DropEffectObject>(Root<DropEffectManager>().m_itemObject);
		var layer = Root<ChallengeLayer>();
		Units(layer.m_unitUI);
		Bubble(layer.m_characterUI.m_speechBubbleUI);
		// The enemy points lie a screen apart and the walk to the next one takes about a second.
		layer.m_fixedParallaxNode.Width = 600f;
		layer.m_fixedParallaxNode.Speed = 3000f;
		// A background layer a screen wide scrolls behind them.
		var background = Children<ParallaxNode>(layer.m_parallaxManager, 1)[0];
		background.Width = 1136f;
		background.Speed = 1000f;
	}
}
