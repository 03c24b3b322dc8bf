/*
 * Shows either a required material or item with owned-versus-needed counts, or a gold cost,
 * switching between two child objects. The entity overload hides the cell for null data. When
 * asked, it looks up the owned count from the inventory or item manager and formats it with the
 * normal or the lack pattern. The gold overload shows only a colored amount. status records
 * whether the last call was a Show or Hide, and a click on a material opens weapon info for the
 * first entry its gain list returns.
 */
using UnityEngine;

public class MaterialCell : RHMonoBehaviour {

	public enum Status
	{
		Show = 0,
		Hide,
	}

	public GameObject m_goldObject;
	public GameObject m_materialObject;

	[Header("Material")]
	public UISprite m_bgSprite;
	public UISprite m_iconSprite;
	public UILabel m_nameLabel;
	public UILabel m_countLabel;

	[Header("Gold")]
	public UILabel m_goldLabel;

	/// <summary>
	/// Both patterns take the owned count first, then the required count. SetNormalString and
	/// SetLackString replace them, which affects later Show calls only.
	/// </summary>
	private string m_normalString = "[03f496]{0}[-] / {1}";
	private string m_lackString = "[ff0000]{0}[-] / {1}";

	[HideInInspector]
	public Status status = Status.Hide;

	private InventoryEntity m_data;

	public void Show(InventoryEntity data, int value, bool isShowCurrentValue = true)
	{
		m_data = data;

		cacheGameObject.SetActive(data);
		// Set to Show even when data is null and the cell was just hidden.
		status = Status.Show;

		if (m_goldObject)
		{
			m_goldObject.SetActive(false);
		}
		if (m_materialObject)
		{
			m_materialObject.SetActive(true);
		}

		if (data)
		{
			if (m_bgSprite)
			{
				m_bgSprite.color = data.BgColor;
			}
			
			if (m_iconSprite)
			{
				m_iconSprite.spriteName = data.IconFileName;
			}
			
			if (m_nameLabel)
			{
				m_nameLabel.text = data.name;
			}

			if (m_countLabel)
			{
				if (isShowCurrentValue)
				{
					// Entities that are neither MaterialData nor ItemData count as 0 owned, so any
					// positive requirement uses the lack pattern.
					int hasvalue = 0;
					
					if (data is MaterialData)
					{
						hasvalue = DH_Singleton<InventoryManager>.Instance.GetMaterialCount(data.id);
					}
					else if (data is ItemData)
					{
						hasvalue = DH_Singleton<ItemManager>.Instance.GetItemCount(data.id);
					}

					// Lack means strictly less: owning 3 of 5 uses the lack pattern, and owning 5
					// of 5 uses the normal one.
					m_countLabel.text = string.Format(hasvalue < value ? m_lackString : m_normalString, hasvalue, value);	
				}
				else
				{
					// Without the current value only the requirement is shown, for example "5".
					m_countLabel.text = $"{value}";
				}
			}
		}
	}

	public void Show(int gold, bool lack = false)
	{
		cacheGameObject.SetActive(true);
		status = Status.Show;

		if (m_goldObject)
		{
			m_goldObject.SetActive(true);
		}
		if (m_materialObject)
		{
			m_materialObject.SetActive(false);
		}
		if (m_goldLabel)
		{
			// Wraps the amount in a color tag chosen by the lack flag.
			m_goldLabel.text = string.Format(lack ? "[ff0000]{0}[-]" : "[ffffff]{0}[-]", gold);
		}
	}

	public void Hide()
	{
		cacheGameObject.SetActive(false);
		status = Status.Hide;
	}

	public void SetNormalString(string s)
	{
		m_normalString = s;
	}
	public void SetLackString(string s)
	{
		m_lackString = s;
	}

	public void onClick()
	{
		SoundManager.instance.PlayUISound(SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_main.ToString());
		Debug.Log("Onclick");
		MaterialData matData = m_data as MaterialData;

		if (matData)
		{
			// Only MaterialData clicks do anything; an empty result list opens no popup, and only
			// the first entry is used.
			var infos = WeaponTable.GetGainMaterial(matData.id);

			if (0 < infos.Count)
			{
				WeaponInfoPopupData popupData = new WeaponInfoPopupData(infos[0]);
				PopupUI.ShowPopup(PopupType.WeaponInfoPopup, popupData, null);
			}
		}
	}
}
