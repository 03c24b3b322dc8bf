/*
 * Base for collection screens: it wires a recycling list view to the virtual item count and row
 * update methods, and shows or hides the layer by toggling its game object.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

// 모든 컬렉션 레이어 클래스는 CollectLayer 상속
public class CollectLayer : RHMonoBehaviour
{
    // 셀 행 개수.
    public static int DEFAULT_COL = 7;

    public CUIListView m_ListView;
    
    protected bool init = false;

    void Start()
    {
        // The callbacks are assigned before Init is called, so they are in place when the list
        // starts.
        m_ListView.OnUpdateItem = OnUpdateItem;
        m_ListView.OnGetItemCount = OnGetItemCount;
        m_ListView.Init();
    }

    public virtual void OnUpdateItem(int index, GameObject go)
    {
    }

    public virtual int OnGetItemCount()
    {
        return 0;
    }

    // 스크롤 뷰 갱신 호출하기
    public virtual void RefreshScrollView()
    {
        if (m_ListView != null)
        {
            m_ListView.Refresh();
        }
    }
    
    // 하위 UI 모두 갱신하기
    public virtual void Refresh()
    {
    }

    public virtual void Show()
    {
        cacheGameObject.SetActive(true);
    }

    public virtual void Hide()
    {
        cacheGameObject.SetActive(false);
    }
}
