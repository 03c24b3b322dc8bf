using System.Linq;
using UnityEngine;
using Xunit;

// Inventory, quick slots, weapon and character enchant, awaken.
public class GearTests : GameTest
{
	static Weapon NewWeapon(int id)
	{
		return InventoryManager.Instance.AddWeapon(WeaponTable.GetData(id));
	}

	[Fact]
	public void InventoryListsEquipsAndDestroysWeapons()
	{
		FinishTutorial();
		Start("Lobby");
		SMUser.Instance.EquipCharacter.EquipWeapon(InventoryManager.Instance.GetDefaultWeapon());
		foreach (var w in InventoryManager.Instance.Weapons.Where(w => w.WeaponData.id != 1).ToList()) InventoryManager.Instance.DestroyWeapon(w);
		Weapon second = NewWeapon(2), third = NewWeapon(3);
		var weapons = InventoryManager.Instance.Weapons;

		string shown = Run("click LobbyUI.onClickInventory", "wait 1", "click InventoryWeaponCell" + weapons.IndexOf(second) + ".onClick", "click InventoryWeaponLayer.onClickEquip", "show");
		Assert.Same(second, SMUser.Instance.EquipCharacter.equipWeapon);
		Assert.Contains("weaponInfoUI/nameLabel: " + second.WeaponData.name, shown);

		Run("click InventoryWeaponCell" + weapons.IndexOf(third) + ".onClick", "click InventoryWeaponLayer.onClickDestroy");
		Assert.DoesNotContain(third, InventoryManager.Instance.Weapons);

		// The second tab lists materials and items with their counts.
		SMUser.Instance.GainReward(new RewardResult(RewardType.Material, 2, 0, 3));
		shown = Run("click menus.onClickButton 1", "wait 1", "show");
		Assert.Contains("InventoryMaterialLayer0/materialInfoUI/nameLabel: " + MaterialTable.GetData(InventoryManager.Instance.Materials.Values.First(m => m.Count > 0).Data.id).name, shown);
		Assert.Contains("InventoryMaterialCell", shown);
		Run("click menus.onClickButton 0", "wait 1");

		// The default weapon cannot be destroyed.
		Run("click InventoryWeaponCell" + weapons.IndexOf(InventoryManager.Instance.GetDefaultWeapon()) + ".onClick", "click InventoryWeaponLayer.onClickDestroy");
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

		Run("click LobbyUI.onClickInventory", "wait 1", "click QuickSlotCell1.onClick", "click InventoryWeaponCell" + cell + ".onClick");
		Assert.Same(weapon, QuickSlotManager.Instance.GetSlot(1));

		Run("click InventoryPopup.onClickCancel", "wait 1", "click QuickSlotCell1.onClick");
		Assert.Same(weapon, SMUser.Instance.EquipCharacter.equipWeapon);
	}

	[Fact]
	public void WeaponEnchantPaysAndFollowsTheTableRates()
	{
		FinishTutorial();
		Start("Lobby");
		Weapon weapon = NewWeapon(2);
		Give(RewardType.Gold, 0, 1000); Give(RewardType.Material, 1, 10); Give(RewardType.Item, 1, 10);
		long gold = Wealth.Instance.Gold;
		PopupUI.ShowPopup(PopupType.WeaponEnchantPopup, new WeaponEnchantPopupData(weapon, null));

		Run("click WeaponEnchantPopup.onClick", "wait 5");
		Assert.Equal(1, weapon.Enchant);
		Assert.True(Wealth.Instance.Gold < gold);

		// Level 2 never succeeds and its failure keeps the level.
		Run("click WeaponEnchantPopup.onClick", "wait 5");
		Assert.Equal(1, weapon.Enchant);
		Assert.Contains(weapon, InventoryManager.Instance.Weapons);

		Wealth.Instance.UseGold(Wealth.Instance.Gold);
		Assert.Equal(WeaponEnchantResult.LackWealth, weapon.onEnchant(0, 0));
	}

	[Fact]
	public void CharacterEnchantRaisesAttackAndDpsWithGold()
	{
		FinishTutorial();
		Start("Lobby");
		Give(RewardType.Gold, 0, 100);
		var character = SMUser.Instance.EquipCharacter;
		long attack = character.Attack, gold = Wealth.Instance.Gold;
		float dps = character.DPS;

		string shown = Run("click LobbyUI.onClickCharacterEnchant", "click CharacterEnchantCell0.onClickEnchant", "show");

		Assert.True(character.Attack > attack);
		Assert.True(character.DPS > dps);
		Assert.True(Wealth.Instance.Gold < gold);
		Assert.Contains("dpsValueLabel: " + (long)character.DPS, shown);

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
		Wealth.Instance.UseGold(Wealth.Instance.Gold);
		Run("wait 1", "click AwakeningUI.onClickAwaken");
		Assert.Equal(step, character.AwakenData.id);

		Give(RewardType.Gold, 0, 500); Give(RewardType.Material, 2, 1); Give(RewardType.Item, 1, 1);
		Run("click ShopInducePopup.onClickCancel", "click AwakeningUI.onClickAwaken", "wait 5");
		Assert.Equal(step + 1, SMUser.Instance.EquipCharacter.AwakenData.id);
		Assert.Equal(0, Wealth.Instance.Gold);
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
		Assert.Equal(UnitTable.GetData(1).BoxOpenMaterials.Length, info.m_cells.Count(c => c.gameObject.activeSelf));

		string shown = Run("click LobbyUI.onClickCharacterInfo", "click CharacterInfoPopup.onClickBuffList", "show");
		Assert.Contains(string.Format(LangPack.Get("BuffListCellCollect"), WeaponTable.GetData(1).name, WeaponTable.GetData(1).GetCollectBuffDesc()), shown);
	}
}
