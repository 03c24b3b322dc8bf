/*
 * Shows a row of quick-slot cells bound to QuickSlotManager slots and handles taps in one of two
 * modes. In Select mode, a tap marks one cell, and SetSelectSlotWeapon stores a weapon into it. In
 * Equip mode, a tap equips that slot's weapon on the user's character. The row refreshes on every
 * slot change reported while it is enabled, and on the equip-weapon change message.
 */
using UnityEngine;

public class QuickSlotUI : MonoBehaviour {
    public QuickSlotCell[] m_cells;

    public enum Type { 
        Select,
        Equip
    }

    public Type type;

    QuickSlotCell m_selectCell;
    public QuickSlotCell SelectCell { get { return m_selectCell; } }

    /// <summary>
    /// Subscribing in OnEnable and unsubscribing in OnDisable keeps a disabled panel from receiving
    /// slot events.
    /// </summary>
    private void OnEnable() {
        QuickSlotManager.Instance.OnChangeSlot += Instance_OnChangeSlot;
    }

    private void OnDisable() {
        QuickSlotManager.Instance.OnChangeSlot -= Instance_OnChangeSlot;
    }

    private void Instance_OnChangeSlot() {
        Refresh();
    }

    
    //Equip-Unsel-Select-Save
    //change weapon(mono behaviour sendmessage)
    public void OnChangeEquipWeapon() {
        Refresh();
    }

    public void Refresh() {
        for ( int i = 0; i < m_cells.Length; i++ ) {
            if ( null != m_cells[i] ) {
                Weapon weapon = QuickSlotManager.Instance.GetSlot( m_cells[i].Index );
                m_cells[i].Show( weapon, type == Type.Equip );
            }
        }
    }



    //setting slot
    public void Select( QuickSlotCell cell ) {
        if ( Type.Select == type ) {
            m_selectCell = cell;

            for ( int i = 0; i < m_cells.Length; i++ ) {
                if ( m_cells[i] == cell ) {
                    m_cells[i].Select();
                } else {
                    m_cells[i].Unselect();
                }
            }
        }
        //change weapon
        else if( Type.Equip == type ) {
            if ( cell ) {
                Weapon selectWeapon = QuickSlotManager.Instance.GetSlot( cell.Index );

                // Equipping is skipped for an empty slot or for the weapon already equipped.
                if ( null != selectWeapon && SMUser.Instance.EquipCharacter.equipWeapon != selectWeapon ) {
                    SMUser.Instance.EquipCharacter.EquipWeapon( selectWeapon, true );
                }
            }
        }
    }

    public void SetSelectSlotWeapon( Weapon weapon ) {
        if ( null != weapon && SelectCell ) {
            QuickSlotManager.Instance.SetSlot( SelectCell.Index, weapon );

            //해제
            SelectCell.Unselect();
            // Clearing the selection means another weapon needs a new cell tap before it is
            // stored.
            m_selectCell = null;
        }
    }

}
