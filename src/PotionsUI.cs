/*
 * Binds each button to the potion whose id is its index plus one, so button 0 shows potion 1, and
 * does this only once. It then refreshes every button on each potion change, replacing any earlier
 * OnChangePotion handler.
 */
using UnityEngine;

public class PotionsUI : MonoBehaviour {
    public PotionButtonUI[] m_buttons;
    bool isInit;
    public void Init() {
        if ( isInit == false ) {
            isInit = true;

            for ( int i = 0; i < m_buttons.Length; i++ ) {
                m_buttons[i].Init( PotionManager.Instance.GetPotion( i + 1 ) );
            }

            PotionManager.Instance.OnChangePotion = delegate( int id ) {
                for ( int i = 0; i < m_buttons.Length; i++ ) {
                    m_buttons[i].Refresh();
                }
            };
        }
    }
}
