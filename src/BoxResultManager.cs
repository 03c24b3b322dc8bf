/*
 * Flies reward icons from a box, or from a given point, to the HUD counter that matches the reward
 * type. Show picks the target ScaleObject by type, takes a hidden BoxResultObject from the pool
 * and hands it the start and target positions. If no object is hidden, a new one is made under
 * m_parent. Types with no target show nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoxResultManager : UI_Singleton<BoxResultManager>
{
    /// <summary>
    /// Indexed by (int)BoxType, so the array order must follow that enum.
    /// </summary>
    public Transform[] m_boxTransforms;
    public Transform m_parent;
    public ScaleObject m_goldScaleObject;
    public ScaleObject m_cachScaleObject;
    public ScaleObject m_towerTicketScaleObject;
    public ScaleObject m_inventoryScaleObject;
    public ScaleObject[] m_potionScaleObjects;
    
    
    public GameObject m_itemObject;

    /// <summary>
    /// The pool only grows; an object is reused once its status is Hide again.
    /// </summary>
    List<BoxResultObject> m_objects = new List<BoxResultObject>();

    public void Show(RewardType type, BoxType boxType, int id ,bool isJump = true)
    {
        Show(type, m_boxTransforms[(int)boxType].position, id,true);
    }

    public void Show(RewardType type, Vector3 startPosition, int id, bool isJump = true)
    {
        ScaleObject scaleObject = null;
        if(type == RewardType.Gold)
        {
            scaleObject = m_goldScaleObject;
        }
        else if (type == RewardType.Diamond)
        {
            scaleObject = m_cachScaleObject;
        }
        else if (type == RewardType.Potion)
        {
            // Potion ids count from 1: id 1 uses element 0.
            scaleObject = m_potionScaleObjects[id - 1];
        }
        else if (type == RewardType.Item)
        {
            // Items and materials share the inventory target.
            scaleObject = m_inventoryScaleObject;
        }
        else if (type == RewardType.Material)
        {
            scaleObject = m_inventoryScaleObject;
        }
        else if (type == RewardType.TowerTicket)
        {
            scaleObject = m_towerTicketScaleObject;
        }
        
        // A pooled object is fetched even when no target matched; it is shown only when both
        // exist.
        BoxResultObject obj = getCacheObject();

        if (obj && scaleObject)
        {
            obj.Show(type, startPosition, scaleObject.cacheTransform.position, id, scaleObject, isJump);
        }
    }

    BoxResultObject getCacheObject()
    {
        for (int i = 0; i < m_objects.Count; i++)
        {
            if (m_objects[i].status == BoxResultObject.Status.Hide)
            {
                return m_objects[i];
            }
        }

        // Only a successfully created object joins the pool; a null result is returned as is and
        // the caller skips it.
        BoxResultObject obj = Util.CreateObject<BoxResultObject>(m_parent, m_itemObject);
        if(obj)
        {
            m_objects.Add(obj);
        }
        return obj;
    }
}
