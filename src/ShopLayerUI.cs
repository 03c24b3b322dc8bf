/*
 * Lists one shop category in a scroll grid. Refresh hides the existing cells, reads the category's
 * ShopData from ShopTable, sorts it by Index, shows each entry in a cell instantiated from the
 * grid's item prefab, and then repositions the grid. Load stores the owning popup and sets the
 * panel depth before the first Refresh. Show and Hide toggle the layer, and Show reapplies the
 * depth.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopLayerUI : RHMonoBehaviour {
    public ShopData.Type type = ShopData.Type.None;

    public ScrollViewGrid m_scrollViewGrid;
    public UIScrollView m_scrollView;

    List<AbstractShopCell> m_cells = new List<AbstractShopCell>();

    ShopPopup m_popup;

    public void Load( ShopPopup popup, int depth ) {
        m_popup = popup;

        if ( m_scrollView && m_scrollView.panel ) {
            // sortingOrder and depth get the same value, so the panel draws at the order the popup
            // assigns.
            m_scrollView.panel.sortingOrder = depth;
            m_scrollView.panel.depth = depth;
        }

        Refresh();
    }

    public void Refresh() {
        for ( int i = 0; i < m_cells.Count; i++ ) {
            m_cells[i].Hide();
        }

        List<ShopData> list = ShopTable.GetData( type );

        //index order
        list.Sort( ( ShopData xx, ShopData yy ) => {
            if ( xx.Index > yy.Index ) {
                return 1;
            }

            if ( xx.Index < yy.Index ) {
                return -1;
            }

            return 0;
        } );

        for ( int i = 0; i < list.Count; i++ ) {
            // Every entry gets a freshly instantiated cell. Hidden cells from earlier calls stay
            // in m_cells and still receive RefreshAllCells.
            AbstractShopCell cell = GetCacheAbstractShopCell();

            if ( cell ) {
                cell.Show( m_popup, list[i], this );
            }
        }

        if ( m_scrollViewGrid ) {
            m_scrollViewGrid.reposition();
        }
    }

    public void RefreshAllCells() {
        for ( int i = 0; i < m_cells.Count; i++ ) {
            m_cells[i].Refresh();
        }
    }

    public AbstractShopCell GetCacheAbstractShopCell() {
        //ScrollViewGrid libs 참조
        if ( m_scrollViewGrid && m_scrollViewGrid.scrollViewItem ) {
            GameObject obj = GameObject.Instantiate( m_scrollViewGrid.scrollViewItem ) as GameObject;

            obj.transform.parent = m_scrollViewGrid.transform;
            obj.transform.localScale = Vector3.one;

            // A prefab without an AbstractShopCell is still instantiated but not tracked, and the
            // null result makes Refresh skip it.
            AbstractShopCell shopCell = obj.GetComponent<AbstractShopCell>();
            if ( shopCell ) {
                m_cells.Add( shopCell );
            }

            return shopCell;
        }

        return null;
    }

    public void Show( int depth ) {
        cacheGameObject.SetActive( true );

        if ( m_scrollView && m_scrollView.panel ) {
            m_scrollView.panel.sortingOrder = depth;
            m_scrollView.panel.depth = depth;
        }
    }

    public void Hide() {
        cacheGameObject.SetActive( false );
    }

}
