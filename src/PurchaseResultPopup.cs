/*
 * Shows what a purchase granted. The data's result list is sorted by ascending ID, and one row per
 * result is created from the grid template. The width tween's target grows with the row count
 * before the tween plays. The inner layer becomes active after the tween ends, through
 * finishedTweenWidth and showLayer.
 */
using UnityEngine;
using System.Collections.Generic;

public class PurchaseResultPopupData : PopupData
{
    public List<PurchaseResult> Datas;

    public PurchaseResultPopupData( List<PurchaseResult> datas)
    {
        Datas = datas;
    }
}

public class PurchaseResultPopup : PopupUI
{
    public ScrollViewGrid m_grid;
    public GameObject m_layer;
    public TweenWidth m_tweenWidth;

    public override void SetPopupInfo(PopupType popupType, PopupData popupData, System.Action okAction = null, System.Action cancelAction = null, System.Object param = null)
    {
		SoundManager.instance.PlaySound(SoundManager.SoundType.effect,"shop_result",false);
        PurchaseResultPopupData data = popupData as PurchaseResultPopupData;
        if(data)
        {
            // Sorting happens in place, so the caller's list is reordered too.
            data.Datas.Sort((xx, yy) =>
                {
                    // Equal IDs compare as 0, and List.Sort is not stable, so results that share
                    // an ID may change their relative order.
                    if (xx.ID > yy.ID) return 1;
                    else if (xx.ID < yy.ID) return -1;
                    return 0;
                });

            for(int i = 0 ; i < data.Datas.Count ; ++i)
            {
                PurchaseResultCell cell = createPurchaseResultCell();
                if (cell)
                {
                    cell.Show( data.Datas[i] );
                }
            }

            if (m_tweenWidth)
            {
                // The width is 680 for up to three rows, plus 150 for each row beyond that; 5
                // results give 680 + 2 × 150 = 980, and Max keeps fewer rows from shrinking it
                // below 680.
                m_tweenWidth.to = 680 + Mathf.Max(0, (data.Datas.Count - 3) * 150);
                m_tweenWidth.PlayForward();
            }
        }

        base.SetPopupInfo(popupType, popupData, okAction, cancelAction, param);
    }

    /// <summary>
    /// Returns null when the grid or its template is missing or the copy has no PurchaseResultCell;
    /// the caller skips such rows.
    /// </summary>
    private PurchaseResultCell createPurchaseResultCell()
    {
        if (m_grid && m_grid.scrollViewItem)
        {
            GameObject obj = GameObject.Instantiate(m_grid.scrollViewItem) as GameObject;
            PurchaseResultCell cell = obj.GetComponent<PurchaseResultCell>();
            if (cell)
            {
                cell.cacheTransform.parent = m_grid.cacheTransform;

                cell.cacheTransform.localScale = Vector3.one;
                return cell;
            }
            
        }

        return null;
    }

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
}
