/*
 * Shows the cumulative achievement tab. Show fetches the list from AchievementManager, sorts it
 * and keeps it for the list view, which asks for the count and fills each cell by index.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievementCumulativeLayer : AchievementLayer
{
    private List<Achievement> m_datas;

    public override void OnUpdateItem(int index, GameObject go)
    {
        AchievementCumulativeCell cell = go.GetComponent<AchievementCumulativeCell>();
        if (cell)
        {
            // Cells get one depth above the depth given to Show.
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

        List<Achievement> achievementDatas = DH_Singleton<AchievementManager>.Instance.GetAchievementList(AchievementTab.Once);
        // Achievements not yet all complete come before those that are, then lower status comes
        // first, then lower id. Example: two unfinished entries of equal status with ids 7 and 3
        // are listed as 3, 7.
        achievementDatas.Sort((xx, yy) =>
        {
            if (xx.isAllComplete && !yy.isAllComplete)
            {
                return 1;
            }
            else if (!xx.isAllComplete && yy.isAllComplete)
            {
                return -1;
            }
            //완료(업적) < 진행중 < 수령(완성)
            else if (xx.status != yy.status)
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
