/*
 * Shows one enchantable stat of the equipped character and lets the player buy its next level with
 * gold. Show sets the stat type and title, then Refresh reads the current enchant level for that
 * type. It looks up the next level's EnchantData and passes the level and price to SetLayout,
 * which updates the gauge, button and price label. onClickEnchant spends gold, applies and saves
 * the enchant, then refreshes this cell and the parent popup. When it cannot buy, it offers a gold
 * shop popup that refreshes the cell when that popup closes.
 */
using UnityEngine;

public class CharacterEnchantCell : MonoBehaviour {

	/// <summary>
	/// This cap is shared by every enchant cell: a level at or above 50 shows a full gauge and
	/// disables the button.
	/// </summary>
	public static int MAX_LEVEL = 50;

	public StatusType enchantType = StatusType.None;
	/// <summary>
	/// Set in SetLayout once the cap is reached and checked in onClickEnchant to block purchases.
	/// </summary>
	private bool isMax = false;

	public UILabel m_titleLabel;
	public UILabel m_priceLabel;
	public AlignTools m_priceAlignTools;
	public LevelGaugeUI m_levelGaugeUI;
	public CharacterEnchantPopup m_popup;
	public Spine.Unity.SkeletonAnimation m_effectSpine;
	public dhUIButton m_button;

	public void Show(StatusType type)
	{
		enchantType = type;

		if (m_titleLabel)
		{
			// The title is the localized string whose key is the enum name, such as Attack.
			m_titleLabel.text = LangPack.Get($"{enchantType}");
		}

		Refresh();
	}
	
	public void SetDepth(int depth)
	{
		Util.SetSpineDepth(m_effectSpine, depth);
	}

	public void Refresh()
	{
		// Each case reads the matching enchant level, fetches the data for level + 1 and updates
		// the layout only when that row exists. A type without a case, or a missing next row,
		// leaves the display as it was.
		switch (enchantType)
		{
			case StatusType.Attack:
			{
				int level = SMUser.Instance.EquipCharacter.AttackEnchant;
				EnchantData nextData = EnchantTable.GetData(level + 1);
				
				if (nextData)
				{
					SetLayout(	level,
					          	SMUser.Instance.EquipCharacter.Attack,
					          	nextData ? nextData.AttackIncrement : 0.0f,
					          	nextData.AttackPrice,
					          	nextData);
				}
			}
				break;
			case StatusType.AttackSpeed:
			{
				int level = SMUser.Instance.EquipCharacter.AttackSpeedEnchant;
				EnchantData nextData = EnchantTable.GetData(level + 1);
				
				if (nextData)
				{
					// The attack-speed value passed is the base data value minus the current
					// value, not the current value itself.
					SetLayout(	level,
					          	SMUser.Instance.EquipCharacter.Data.AttackSpeed - SMUser.Instance.EquipCharacter.AttackSpeed,
					          	nextData ? nextData.AttackSpeedIncrement : 0.0f,
					          	nextData.AttackSpeedPrice,
					          	nextData);
				}
			}
				break;
			case StatusType.Critical:
			{
				int level = SMUser.Instance.EquipCharacter.CriticalRateEnchant;
				EnchantData nextData = EnchantTable.GetData(level + 1);

				if (nextData)
				{
					SetLayout(	level,
					          	SMUser.Instance.EquipCharacter.CriticalRate,
					          	nextData ? nextData.CriticalRateIncrement : 0.0f,
					          	nextData.CriticalRatePrice,
					          	nextData);
				}
			}
				break;
			case StatusType.CriticalDamage:
			{
				int level = SMUser.Instance.EquipCharacter.CriticalDamageEnchant;
				EnchantData nextData = EnchantTable.GetData(level + 1);

                if (nextData)
				{
					SetLayout(	level,
					          	SMUser.Instance.EquipCharacter.CriticalDamage,
					          	nextData ? nextData.CriticalDamageIncrement : 0.0f,
					          	nextData.CriticalDamagePrice,
					          	nextData);
				}
			}
				break;
			case StatusType.Hp:
			{
				int level = SMUser.Instance.EquipCharacter.HPEnchant;
				EnchantData nextData = EnchantTable.GetData(level + 1);

				if (nextData)
				{
					SetLayout(	level,
					          	SMUser.Instance.EquipCharacter.HP ,
					          	nextData ? nextData.HpIncrement : 0.0f,
					          	nextData.HpPrice,
					          	nextData);
				}
			}
				break;
		}
	}

	/// <summary>
	/// Chooses between a full gauge and a level gauge from the enchant level: 50 or more calls Max,
	/// while 12 calls Show(12). It then enables the button only below the cap and realigns the
	/// price after setting its text.
	/// </summary>
	public void SetLayout(int enchant, float currentValue, float incrementValue, int price, bool isLock)
	{
		if (m_levelGaugeUI)
		{
			if (MAX_LEVEL <= enchant)
			{
				isMax = true;
				m_levelGaugeUI.Max();
			}
			else
			{
				m_levelGaugeUI.Show(enchant);
			}
		}

		if (m_button)
		{
			m_button.Enabled = !isMax;
		}
		
		if (m_priceLabel)
		{
			m_priceLabel.text = $"{price}";
		}
		if (m_priceAlignTools)
		{
			// Runs after the price text is set so that alignment uses the new text.
			m_priceAlignTools.SetAllign();
		}
	}
	/// <summary>
	/// Reactivates the spine object and reinitializes it so that the one-shot character animation
	/// plays from the start on each purchase.
	/// </summary>
	private void showEffect()
	{
		if (m_effectSpine)
		{
			m_effectSpine.gameObject.SetActive(true);
			m_effectSpine.Initialize(true);
			m_effectSpine.state.SetAnimation(0, "character", false);
		}
	}
	public void onClickEnchant()
	{
		// Short-circuits on isMax so no gold is spent at the cap. The price comes from the
		// character's GetEnchantPrice, not from the displayed nextData price. Any false result,
		// whether the cap or a failed UseGold, goes to the lack-of-gold branch.
		if (!isMax && Wealth.Instance.UseGold(SMUser.Instance.EquipCharacter.GetEnchantPrice(enchantType)))
		{
			SoundManager.instance.PlaySound(SoundManager.SoundType.effect, SoundManager.effectSoundName.use_item.ToString());
			
			// The enchant is applied and saved, then Refresh reads the new level before the effect
			// plays and the popup updates.
			SMUser.Instance.EquipCharacter.onEnchant(enchantType);
			
			SMUser.Instance.SaveCharacterData();

			Refresh();
			
			showEffect();
			
			if (m_popup)
			{
				m_popup.Refresh();
			}
		}
		else
		{
			Debug.Log("Lack Gold");
			SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "btn_fail");
			ShopInducePopupData data = new ShopInducePopupData("WARNING", LangPack.Get("LackGold"));
			
			// The confirm callback opens the gold tab of the shop. Its destroy callback refreshes
			// this cell, so gold bought there is shown, and then releases the shop popup.
			PopupUI.ShowPopup(PopupType.ShopInducePopup, data, () =>
			                  {
				ShopPopupData popupData = new ShopPopupData(ShopPopup.ShopTabMenu.Gold);
				
				var popup = SMUser.Instance.ShowShopPopup(popupData);
				
				popup.onDestoryCallback = () =>
				{
					Refresh();
					SMUser.Instance.DestoryShopPopup();
				};
			});
		}
	}
}
