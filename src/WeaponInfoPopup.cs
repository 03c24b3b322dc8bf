/*
 * Shows a weapon's details and where its materials can be found. SetPopupInfo shows the weapon,
 * looks up the unit named by AppearMonster and fills m_cells with that unit's box-opening
 * materials. It then looks up the weapon's tower and fills m_towerCells from its Hell-level
 * monster and then its boss. Each fill stops when its fixed array is full, and materials not found
 * in MaterialTable take no cell.
 */
using System;

/// <summary>
/// Carries the weapon data whose details and material sources are shown.
/// </summary>
public class WeaponInfoPopupData : PopupData
{
    public WeaponData Data;

    public WeaponInfoPopupData(WeaponData data)
    {
        Data = data;
    }
}

public class WeaponInfoPopup : PopupUI
{
    public WeaponInfoUI m_weaponInfoUI;
    public TrainingDollInfoUI m_trainingDollInfoUI;

    public SimpleMaterialCell[] m_cells;

    public SimpleMaterialCell[] m_towerCells;

    /// <summary>
    /// Next free slot in m_cells. It is reset to 0 before the unit's materials are shown.
    /// </summary>
    int cellIndex;
    int m_towerCellIndex;

    public override void SetPopupInfo(PopupType popupType, PopupData popupData, Action okAction = null, Action cancelAction = null, object param = null)
    {
        WeaponInfoPopupData data = popupData as WeaponInfoPopupData;
        if (data)
        {
            if (m_weaponInfoUI)
            {
                m_weaponInfoUI.Show(data.Data);
            }

            // Looked up before the null check, so the training doll UI receives the unit even when
            // the lookup fails.
            UnitData unitData = UnitTable.GetData(data.Data.AppearMonster);
            if (m_trainingDollInfoUI)
            {
                m_trainingDollInfoUI.Show(unitData, LowDepth + 1);
            }

            cellIndex = 0;
            if (unitData)
            {
                showMaterialCell(unitData);
            }

            //tower
            TowerData towerData = TowerTable.GetData(data.Data.TowerID);
            if (towerData)
            {
                // The monster and the boss share m_towerCellIndex, so the boss's materials go into
                // the slots after the monster's.
                UnitData monsterData = towerData.GetMonster(StageLevel.Hell);

                if (monsterData)
                {
                    showTowerMaterialCell(monsterData);
                }

                UnitData bossData = towerData.GetBoss(StageLevel.Hell);

                if (bossData)
                {
                    showTowerMaterialCell(bossData);
                }
            }
        }

        base.SetPopupInfo(popupType, popupData, okAction, cancelAction, param);
    }

    void showMaterialCell(UnitData unitData)
    {
        if (unitData.BoxOpenMaterials != null)
        {
            for (int i = 0; i < unitData.BoxOpenMaterials.Length; ++i)
            {
                // Stops once every cell is used, e.g. with 3 cells the fourth found material is
                // not shown.
                if (m_cells.Length <= cellIndex)
                {
                    break;
                }

                MaterialData materialData = MaterialTable.GetData(unitData.BoxOpenMaterials[i]);

                // A material ID missing from the table is skipped without using up a cell.
                if (materialData)
                {
                    m_cells[cellIndex].Show(materialData, UnityEngine.Vector3.one);
                    ++cellIndex;
                }
            }
        }
    }

    void showTowerMaterialCell(UnitData unitData)
    {
        if(unitData.BoxOpenMaterials != null)
        {
            for(int i = 0; i < unitData.BoxOpenMaterials.Length; ++i)
            {
                // Same limit as for m_cells, but counted across every tower unit shown.
                if (m_towerCells.Length <= m_towerCellIndex)
                    break;

                MaterialData materialData = MaterialTable.GetData(unitData.BoxOpenMaterials[i]);

                if(materialData)
                {
                    m_towerCells[m_towerCellIndex].Show(materialData, UnityEngine.Vector3.one);
                    ++m_towerCellIndex;
                }
            }
        }
    }
}
