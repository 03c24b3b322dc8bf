/*
 * Shows the repeat achievement tab with the same cell type and list flow as the cumulative tab,
 * but sorts only by status and then by id.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievementRepeatLayer : AchievementLayer
{
    private List<Achievement> m_datas;

    public override void OnUpdateItem(int index, GameObject go)
    {
        // Uses AchievementCumulativeCell, so any change to that cell affects both tabs.
        AchievementCumulativeCell cell = go.GetComponent<AchievementCumulativeCell>();
        if (cell)
        {
            cell.Show(m_datas[index], depth + 1);
        }
    }

    public override int OnGetItemCount()
    {
        return m_datas != null ? m_datas.Count : 0;
    }

    public override void Show(int depth)
    {
        base.Show(depth);

        List<Achievement> achievementDatas = DH_Singleton<AchievementManager>.Instance.GetAchievementList(AchievementTab.Repeat);
        // Lower status comes first, then lower id, and entries equal in both compare as equal.
        // Example: with equal statuses, ids 12 and 4 are listed as 4, 12.
        achievementDatas.Sort((xx, yy) =>
        {
            //완료(업적) < 진행중 < 수령(완성)
            if (xx.status != yy.status)
            {
                return xx.status > yy.status ? 1 : -1;
            }
            //order by id asc
            else if (xx.Data.id > yy.Data.id)
            {
                return 1;
            }
            else if (xx.Data.id < yy.Data.id)
            {
                return -1;
            }
            return 0;
        });

        m_datas = achievementDatas;
    }
}
