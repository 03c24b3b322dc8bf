/*
 * Lists what the player earned while away. The data carries the hours away, a gold amount and a
 * dictionary of reward counts keyed by an offline-reward ID. SetPopupInfo writes the hours into
 * the description, adds a gold row first and then one row per dictionary entry. Each key is
 * resolved to a reward type and ID through OfflineRewardInfoTable. The inner layer is revealed by
 * showLayer once the opening width tween finishes.
 */
using UnityEngine;
using System.Collections.Generic;

public class OfflineRewardPopupData : PopupData
{
    public int hour;
    public int gold;
    public Dictionary<int, int> offlineReward;

    public OfflineRewardPopupData(int hour, int gold, Dictionary<int, int> offlineReward)
    {
        this.hour = hour;
        this.gold = gold;
        this.offlineReward = offlineReward;
    }
}

public class OfflineRewardPopup : PopupUI 
{
    public GameObject m_layer;
    public ScrollViewGrid m_grid;
    public UILabel m_descLabel;

    public void finishedTweenWidth()
    {
        Invoke("showLayer", 0f);
    }

    private void showLayer()
    {
        if (m_layer)
        {
            m_layer.SetActive(true);
        }
    }

    public override void SetPopupInfo(PopupType popupType, PopupData popupData, System.Action okAction = null, System.Action cancelAction = null, System.Object param = null)
    {
        OfflineRewardPopupData data = popupData as OfflineRewardPopupData;
        if ( data )
        {
            if (m_descLabel)
            {
                m_descLabel.text = string.Format(LangPack.Get("OfflineRewardTime"), data.hour);
            }

            // The gold row always comes first, even when the gold amount is zero.
            getOfflineRewardCell().Show(RewardType.Gold, 0, data.gold);

            // Rows follow the dictionary's enumeration order, which Dictionary does not guarantee
            // to be sorted by key.
            foreach (var cell in data.offlineReward)
            {
                getOfflineRewardCell().Show(
                    OfflineRewardInfoTable.GetRewardType(cell.Key),
                    OfflineRewardInfoTable.GetRewardId(cell.Key),
                    cell.Value );
            }
        }


        base.SetPopupInfo(popupType, popupData, okAction, cancelAction, param);
    }

    /// <summary>
    /// Builds a row from the grid's template and parents it under the grid at unit scale; returns
    /// null when the template or the OfflineRewardCell component is missing.
    /// </summary>
    private OfflineRewardCell getOfflineRewardCell()
    {
        if(m_grid && m_grid.scrollViewItem)
        {
            GameObject obj = GameObject.Instantiate(m_grid.scrollViewItem) as GameObject;

            if ( obj )
            {
                OfflineRewardCell cell = obj.GetComponent<OfflineRewardCell>();
                if (cell)
                {
                    cell.cacheTransform.parent = m_grid.cacheTransform;
                    cell.cacheTransform.localScale = Vector3.one;
                    return cell;
                }
            }
        }

        return null;
    }
}
