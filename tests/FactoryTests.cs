/*
 * Drives the weapon factory through the host's click commands and then checks the player's ledger.
 * The first test makes the make-weapon tutorial pending again and follows its guide popups from
 * the lobby into the factory. It then crafts and equips the weapon and compares gold, material 1
 * and the weapon count with values read just before the clicks. The second test empties gold,
 * tries to make a weapon, and expects a shortage message with materials and weapons unchanged.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FactoryTests : GameTest
{
	[Fact]
	public void CraftingPaysTheRecipeAndEquipsTheNewWeapon()
	{
		FinishTutorial();
		// Deleting the saved key for tutorial step 100 after FinishTutorial makes that step
		// pending again, so the lobby shows its pointer.
		PlayerPrefs.DeleteKey(Config.SAVE_TUTORIAL_KEY + 100);
		Start("Lobby");
		Give(RewardType.Gold, 0, 150); Give(RewardType.Item, 1, 1); Give(RewardType.Material, 1, 2);
		// The baselines are read after the Give calls, so the differences below count only what
		// crafting took.
		long gold = Wealth.Instance.Gold;
		int materials = InventoryManager.Instance.GetMaterialCount(1), weapons = InventoryManager.Instance.Weapons.Count;

		// Once a recipe can be paid, the tutorial points at the factory, then at its make button.
		Assert.Contains("textLabel: " + LangPack.Get("Tutorial_Text_100"), Run("show"));
		string shown = Run("click TutorialTouchGuidePopup.onClickFinger", "wait 2", "show");
		Assert.Equal("WeaponFactory", Engine.ActiveScene);
		Assert.Contains("textLabel: " + LangPack.Get("Tutorial_Text_101"), shown);
		Run("click TutorialTouchGuidePopup.onClickFinger", "click WeaponFactoryPopup.onClickMakeWeapon", "click MakeWeaponResultPopup.onClickEquip");
		Assert.True(TutorialManager.Instance.TutorialMakeWeaponComplete);

		// The recipe is expected to take exactly 100 gold and two of material 1, and the new
		// weapon's table id is 2.
		Assert.Equal(gold - 100, Wealth.Instance.Gold);
		Assert.Equal(materials - 2, InventoryManager.Instance.GetMaterialCount(1));
		Assert.Equal(weapons + 1, InventoryManager.Instance.Weapons.Count);
		Assert.Equal(2, SMUser.Instance.EquipCharacter.equipWeapon.WeaponData.id);

		Run("click FactoryUI.onClickBack", "wait 3");
		Assert.Equal("Lobby", Engine.ActiveScene);
	}

	[Fact]
	public void LackOfGoldIsReportedAndNothingIsSpent()
	{
		FinishTutorial();
		Start("WeaponFactory");
		Wealth.Instance.UseGold(Wealth.Instance.Gold);
		Give(RewardType.Material, 1, 2); Give(RewardType.Item, 1, 1);
		int materials = InventoryManager.Instance.GetMaterialCount(1), weapons = InventoryManager.Instance.Weapons.Count;

		string shown = Run("wait 1", "click WeaponFactoryUI.onClickMakeWeapon", "click WeaponFactoryPopup.onClickMakeWeapon", "show");

		Assert.Contains(LangPack.Get("LackMaterial"), shown);
		Assert.Equal(materials, InventoryManager.Instance.GetMaterialCount(1));
		Assert.Equal(weapons, InventoryManager.Instance.Weapons.Count);
	}
}
