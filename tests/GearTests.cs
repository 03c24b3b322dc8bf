/*
 * Exercises the weapon and character progression screens: the inventory, quick slots, weapon
 * enchant, character stat enchant, awaken steps, and the info and buff popups. Each test finishes
 * the tutorials and starts a scene. It seeds resources with Give or NewWeapon and records
 * baselines, then drives the host with click, wait and show commands. It asserts on singleton
 * state and on the printed label paths. Cell names are built from list indexes, so the tests read
 * a weapon's index from InventoryManager after adding it and before clicking its cell.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Inventory, quick slots, weapon and character enchant, awaken.
public class GearTests : GameTest
{
	/// <summary>
	/// Adds a weapon of the given table id to the inventory and returns the added instance, which
	/// the tests compare by reference with Assert.Same.
	/// </summary>
	static Weapon NewWeapon(int id)
	{
		return InventoryManager.Instance.AddWeapon(WeaponTable.GetData(id));
	}

	[Fact]
	public void InventoryListsEquipsAndDestroysWeapons()
	{
		FinishTutorial();
		Start("Lobby");
		// Equipping the default weapon first means neither new weapon starts out equipped, so the
		// equip and destroy checks below see a real change.
		SMUser.Instance.EquipCharacter.EquipWeapon(InventoryManager.Instance.GetDefaultWeapon());
		// ToList collects every weapon other than id 1 before DestroyWeapon starts changing the
		// inventory that the query reads.
		foreach (var w in InventoryManager.Instance.Weapons.Where(w => w.WeaponData.id != 1).ToList()) InventoryManager.Instance.DestroyWeapon(w);
		// Both weapons have the same table id, so the test tells them apart only by reference and
		// by their index in Weapons.
		Weapon second = NewWeapon(2), third = NewWeapon(2);
		var weapons = InventoryManager.Instance.Weapons;

		string shown = Run("click LobbyUI.onClickInventory", "wait 1", "click InventoryWeaponCell" + weapons.IndexOf(second) + ".onClick", "click InventoryWeaponLayer.onClickEquip", "show");
		Assert.Same(second, SMUser.Instance.EquipCharacter.equipWeapon);
		Assert.Contains("weaponInfoUI/nameLabel: " + second.WeaponData.name, shown);

		Run("click InventoryWeaponCell" + weapons.IndexOf(third) + ".onClick", "click InventoryWeaponLayer.onClickDestroy");
		Assert.DoesNotContain(third, InventoryManager.Instance.Weapons);
		// Only the equipped weapon's destruction equips the default one.
		Assert.Same(second, SMUser.Instance.EquipCharacter.equipWeapon);

		// The second tab lists materials and items with their counts.
		SMUser.Instance.GainReward(new RewardResult(RewardType.Material, 2, 0, 3));
		// Button 1 of menus switches to the second tab. The label under layer 0 is matched against
		// the name of the first material whose count is above zero.
		shown = Run("click menus.onClickButton 1", "wait 1", "show");
		Assert.Contains("InventoryMaterialLayer0/materialInfoUI/nameLabel: " + MaterialTable.GetData(InventoryManager.Instance.Materials.Values.First(m => m.Count > 0).Data.id).name, shown);
		Assert.Contains("InventoryMaterialCell", shown);
		Run("click menus.onClickButton 0", "wait 1");

		// The default weapon cannot be destroyed.
		Run("click InventoryWeaponCell" + weapons.IndexOf(InventoryManager.Instance.GetDefaultWeapon()) + ".onClick", "click InventoryWeaponLayer.onClickDestroy");
		// The destroy click on the default weapon's cell is expected to leave a default weapon in
		// place.
		Assert.NotNull(InventoryManager.Instance.GetDefaultWeapon());
	}

	[Fact]
	public void QuickSlotTakesTheTappedWeaponAndEquipsIt()
	{
		FinishTutorial();
		Start("Lobby");
		SMUser.Instance.EquipCharacter.EquipWeapon(InventoryManager.Instance.GetDefaultWeapon());
		Weapon weapon = NewWeapon(2);
		int cell = InventoryManager.Instance.Weapons.IndexOf(weapon);

		// WeaponCell splits the list index into a column and a row using
		// InventoryLayer.DEFAULT_COL. For example, index 7 with 5 columns gives
		// "InventoryWeaponCell2[1]". Tapping slot 1 and then that cell assigns the weapon to the
		// slot.
		Run("click LobbyUI.onClickInventory", "wait 1", "click QuickSlotCell1.onClick", "click " + WeaponCell(cell, InventoryLayer.DEFAULT_COL) + ".onClick");
		Assert.Same(weapon, QuickSlotManager.Instance.GetSlot(1));

		Run("click InventoryPopup.onClickCancel", "wait 1", "click QuickSlotCell1.onClick");
		// Once the inventory popup is closed, tapping the filled slot equips its weapon.
		Assert.Same(weapon, SMUser.Instance.EquipCharacter.equipWeapon);
	}

	[Fact]
	public void WeaponEnchantPaysAndFollowsTheTableRates()
	{
		FinishTutorial();
		Start("Lobby");
		Weapon weapon = NewWeapon(2);
		Give(RewardType.Gold, 0, 1000); Give(RewardType.Material, 1, 10); Give(RewardType.Item, 1, 10);
		// Gold is read after the grants, so the first attempt's cost shows up as a drop below this
		// value.
		long gold = Wealth.Instance.Gold;
		// The popup is opened directly, without inventory clicks, so the test starts with this
		// weapon already selected.
		PopupUI.ShowPopup(PopupType.WeaponEnchantPopup, new WeaponEnchantPopupData(weapon, null));

		Run("click WeaponEnchantPopup.onClick", "wait 5");
		Assert.Equal(1, weapon.Enchant);
		Assert.True(Wealth.Instance.Gold < gold);

		// Level 2 never succeeds and its failure keeps the level.
		Run("click WeaponEnchantPopup.onClick", "wait 5");
		Assert.Equal(1, weapon.Enchant);
		Assert.Contains(weapon, InventoryManager.Instance.Weapons);

		// A ticket makes it certain; once the ticket can't be paid, the next rate is the table's.
		Wealth.Instance.UseCash(Wealth.Instance.Cash);
		Give(RewardType.Diamond, 0, WeaponEnchantTable.GetData(2).EnchantTicketPrice);
		// With the ticket selected, the rate text is formatted with 100.
		Assert.Contains(string.Format(LangPack.Get("WeaponEnchantRateDesc"), 100), Run("click WeaponEnchantPopup.onClickEnchantTicket", "show"));
		string shown = Run("click WeaponEnchantPopup.onClick", "wait 5", "show");
		Assert.Equal(2, weapon.Enchant);
		Assert.Equal(0, Wealth.Instance.Cash);
		// After the ticket is spent, the rate text is formatted with 0.
		Assert.Contains(string.Format(LangPack.Get("WeaponEnchantRateDesc"), 0), shown);

		Wealth.Instance.UseGold(Wealth.Instance.Gold);
		// With gold gone as well, calling onEnchant directly with two zero arguments reports
		// LackWealth.
		Assert.Equal(WeaponEnchantResult.LackWealth, weapon.onEnchant(0, 0));
	}

	[Fact]
	public void CharacterEnchantRaisesAttackAndDpsWithGold()
	{
		FinishTutorial();
		Start("Lobby");
		var character = SMUser.Instance.EquipCharacter;
		int level = character.AttackEnchant;
		// The price sums AttackPrice over the four rows after the current level. For example, from
		// level 3 it adds rows 4, 5, 6 and 7. Give grants exactly that sum, so the gold check
		// below expects all of it spent.
		int price = Enumerable.Range(level + 1, 4).Sum(l => EnchantTable.GetData(l).AttackPrice);
		Give(RewardType.Gold, 0, price);
		long attack = character.Attack, gold = Wealth.Instance.Gold;
		float dps = character.DPS;

		// Each level adds its increment and costs its row's price.
		string shown = Run("click LobbyUI.onClickCharacterEnchant", "show", "click CharacterEnchantCell0.onClickEnchant", "click CharacterEnchantCell0.onClickEnchant",
			"click CharacterEnchantCell0.onClickEnchant", "click CharacterEnchantCell0.onClickEnchant", "show");

		Assert.Equal(level + 4, character.AttackEnchant);
		Assert.Equal(attack + 4, character.Attack);
		Assert.True(character.DPS > dps);
		Assert.Equal(gold - price, Wealth.Instance.Gold);
		// The DPS label uses "{0:0}", so a DPS of 12.6 prints as "13".
		Assert.Contains("dpsValueLabel: " + string.Format("{0:0}", character.DPS), shown);
		Assert.Contains("CharacterEnchantCell2/titleLabel: " + LangPack.Get("Critical"), shown);
		// CriticalRate is a fraction shown as a percent with at most two decimals, so 0.125 prints
		// as "12.5%".
		Assert.Contains("criticalRateValueLabel: " + string.Format("{0:0.##}%", character.CriticalRate * 100f), shown);
		Assert.True(character.CriticalRate < 1f);

		Wealth.Instance.UseGold(Wealth.Instance.Gold);
		Assert.Contains(LangPack.Get("LackGold"), Run("click CharacterEnchantCell0.onClickEnchant", "show"));
	}

	[Fact]
	public void AwakenSpendsTheRecipeAndRaisesTheStep()
	{
		FinishTutorial();
		Start("Awaken");
		var character = SMUser.Instance.EquipCharacter;
		int step = character.AwakenData.id;
		// With no gold, the first awaken click must leave the step unchanged.
		Wealth.Instance.UseGold(Wealth.Instance.Gold);
		Run("wait 1", "click AwakeningUI.onClickAwaken");
		Assert.Equal(step, character.AwakenData.id);

		Give(RewardType.Gold, 0, 500); Give(RewardType.Material, 2, 1); Give(RewardType.Item, 1, 1);
		// The popup that the failed attempt opened is cancelled first. Gold ending at 0 shows this
		// step cost exactly the 500 granted.
		Run("click ShopInducePopup.onClickCancel", "click AwakeningUI.onClickAwaken", "wait 5");
		Assert.Equal(step + 1, SMUser.Instance.EquipCharacter.AwakenData.id);
		Assert.Equal(0, Wealth.Instance.Gold);

		// The steps are listed, each once; a later one previews; at the last step no costs are left.
		Assert.Equal(AwakenTable.Datas.Count, Object.FindObjectsOfType<AwakenStepCell>().Length);
		string shown = Run("show");
		Assert.Contains("numberLabel: m", shown);
		Assert.Contains("materialsObject/MaterialCell0", shown);
		// Clicking cell Count - 1 previews the row whose id is Count, so a cell's index is its
		// step id minus one.
		Assert.Contains("selectSimpleCharacterUI/nameLabel: " + AwakenTable.GetData(AwakenTable.Datas.Count).name, Run("click AwakenStepCell[" + (AwakenTable.Datas.Count - 1) + "].onClick", "show"));
		// Each pass grants the same resources, selects the cell of the Next step and awakens,
		// until Next is 0. The loop ends only if every step can be paid from one grant.
		while (character.AwakenData.Next != 0)
		{
			Give(RewardType.Gold, 0, 500); Give(RewardType.Material, 2, 1); Give(RewardType.Item, 1, 1);
			Run("click AwakenStepCell[" + (character.AwakenData.Next - 1) + "].onClick", "click AwakeningUI.onClickAwaken", "wait 5");
		}
		shown = Run("show");
		Assert.Contains("buttonLabel: MAX", shown);
		Assert.DoesNotContain("MaterialCell", shown);
	}

	[Fact]
	public void WeaponInfoShowsWhereItsMaterialsDropAndBuffsAreListed()
	{
		FinishTutorial();
		Start("Lobby");
		SMUser.Instance.EquipCharacter.EquipWeapon(InventoryManager.Instance.GetDefaultWeapon());

		Run("click LobbyUI.onClickInventory", "wait 1", "click InventoryWeaponLayer.onClickInfo");
		// The first weapon's monster drops materials 1 and 2 from its boxes.
		var info = Object.FindObjectOfType<WeaponInfoPopup>();
		// One active material cell is expected for each entry in the first monster's
		// BoxOpenMaterials.
		Assert.Equal(UnitTable.GetData(1).BoxOpenMaterials.Length, info.m_cells.Count(c => c.gameObject.activeSelf));

		string shown = Run("click LobbyUI.onClickCharacterInfo", "click CharacterInfoPopup.onClickBuffList", "show");
		// The collect row pairs weapon 1's name with its formatted collect buff text.
		Assert.Contains(string.Format(LangPack.Get("BuffListCellCollect"), WeaponTable.GetData(1).name, WeaponTable.GetData(1).GetCollectBuffDesc()), shown);
		// The rows carry the skills' values.
		Assert.NotEqual(SkillTable.GetData(WeaponTable.GetData(1).CollectSkillID).descript, WeaponTable.GetData(1).GetCollectBuffDesc());
	}
}
