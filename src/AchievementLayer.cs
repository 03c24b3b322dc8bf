/*
 * Base for the achievement tabs. It wires the list view to virtual count and fill methods that
 * subclasses override, and it sets the scroll panel's depth and sorting order when shown.
 */
using UnityEngine;

public class AchievementLayer : RHMonoBehaviour
{
    public CUIListView m_ListView;
    public UIPanel m_scrollPanel;

    protected int depth { get; set; }
    protected bool init = false;

    private void Start()
    {
        // Binding the list view to the virtual methods lets a subclass's overrides serve the list
        // without changing this wiring.
        m_ListView.OnUpdateItem = this.OnUpdateItem;
        m_ListView.OnGetItemCount = this.OnGetItemCount;
        m_ListView.Init();
    }

    public virtual void OnUpdateItem(int index, GameObject go)
    {

    }

    public virtual int OnGetItemCount()
    {
        return 0;
    }

    /// <summary>
    /// Show does not call this, so it must be called to redraw the cells after the data changes.
    /// </summary>
    public virtual void RefreshScrollView()
    {
        if (m_ListView != null)
        {
            m_ListView.Refresh();
        }
    }

    public virtual void Show(int depth)
    {
        this.depth = depth;
        cacheGameObject.SetActive(true);

        if (null != m_scrollPanel)
        {
            m_scrollPanel.depth = depth;
            m_scrollPanel.sortingOrder = depth;
        }
    }


    public virtual void Hide()
    {
        cacheGameObject.SetActive(false);
    }
}
