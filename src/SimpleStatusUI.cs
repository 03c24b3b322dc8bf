/*
 * Writes a unit's name, HP, attack, defence and skill text into optional labels, skipping any
 * label that is unset.
 */
using UnityEngine;

public class SimpleStatusUI : MonoBehaviour {
    public UILabel m_nameValueLabel;
    public UILabel m_hpValueLabel;
    public UILabel m_attackValueLabel;
    public UILabel m_defenceValueLabel;
    public UILabel m_skillValueLabel;

    public void Show( UnitData unitData ) {
        // Defence is always shown as 0 on this path, HP is cast to int before display, and
        // SkillName is looked up as a LangPack key.
        Show( unitData.name, (int)unitData.HP, unitData.Attack, 0, LangPack.Get(unitData.SkillName) );
    }

    public void Show( string name, int hp, int attack, int defence, string skill ) {
        if( m_nameValueLabel ) {
            m_nameValueLabel.text = name;
        }

        if( m_hpValueLabel ) {
            m_hpValueLabel.text = string.Format( "{0}", hp );
        }

        if( m_attackValueLabel ) {
            m_attackValueLabel.text = string.Format( "{0}", attack );
        }

        if ( m_defenceValueLabel ) {
            m_defenceValueLabel.text = string.Format( "{0}", defence );
        }

        if ( m_skillValueLabel ) {
            m_skillValueLabel.text = skill;
        }
    }
}
