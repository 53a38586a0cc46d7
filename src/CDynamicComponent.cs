/*
 * Tracks the item panels it takes from ComponentFactory's pool under its element, and gives them
 * back one at a time or all at once. An optional UIGrid on the element lays the items out. SubGrid
 * tweens the items after a given index by an offset.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class CDynamicComponent : CElementBase
{

    private UIGrid uiGrid;
    private List<CPanel> m_list = new List<CPanel>();
    private UITweenControl<TweenPosition> tweenPos = new UITweenControl<TweenPosition>();
    public CDynamicComponent()
    {

    }
    /// <summary>
    /// Looks up the UIGrid on first access and caches it. While none is found, the lookup and the
    /// log repeat on every access.
    /// </summary>
    public UIGrid CDynamicUIGrid
    {
        get
        {
            if (ElementObj != null && uiGrid == null)
            {
                uiGrid = ElementObj.GetComponent<UIGrid>();
            }
            if (null == uiGrid)
                MyLog.Log("the ui grid is null null");

            return uiGrid;
        }
    }

    public override void Init()
    {
    }
    /// <summary>
    /// 加载
    /// </summary>
    /// <param name="itemName"></param>
    /// <param name="bShow"></param>
    /// <returns></returns>
    public CPanel AddItem(string itemName, bool bShow = true)
    {
        // The panel is pooled by item name under ElementObj and stays in m_list until RemoveItem
        // or ClearItem returns it.
        CPanel panel = SingletonObject<ComponentFactory>.GetInst().GetMemoryPanel(itemName, ElementObj);
        panel.SetActive(bShow);
        m_list.Add(panel);

        return panel;
    }

    public void RemoveItem(CPanel panel)
    {
        ComponentFactory factory = SingletonObject<ComponentFactory>.GetInst();
        // Removes only the first matching entry and stops, so the cached max is never read after
        // the list shrinks. A panel that is not tracked is ignored. A tracked panel goes back to
        // the pool only if it still has a game object.
        for (int i = 0, max = m_list.Count; i < max; i++)
        {
            if (m_list[i] == panel)
            {
                m_list.Remove(panel);
                if (panel.ElementObj != null)
                {
                    panel.ReleaseAllParticle(eObjectDestroyType.Memory);

                    factory.RemoveMemoryPanel(panel);
                }
                break;
            }
        }
    }

    public void Update()
    {

    }
    public void ClearItem()
    {
        ComponentFactory factory = SingletonObject<ComponentFactory>.GetInst();
        for (int i = 0, max = m_list.Count; i < max; i++)
        {
            m_list[i].ReleaseAllParticle(eObjectDestroyType.Memory);

            // Index is blanked before each panel returns to the pool.
            m_list[i].Index = string.Empty;

            factory.RemoveMemoryPanel(m_list[i]);
        }
        m_list.Clear();
    }
    public void RepositionNow(bool instant = true)
    {
        if (CDynamicUIGrid != null)
        {
            CDynamicUIGrid.repositionNow = instant;
            CDynamicUIGrid.Reposition();
        }
    }
    public void RepositionNow(bool reposition, bool issorted)
    {
        if (CDynamicUIGrid != null)
        {
            CDynamicUIGrid.repositionNow = reposition;
            CDynamicUIGrid.Reposition();
            CDynamicUIGrid.sorted = issorted;
        }
    }
    public void SubGrid(int index, UnityEngine.Vector3 offset, float tweenTime)
    {
        if (m_list == null)
        {
            MyLog.LogError("the list is null");
            return;
        }

        // The grid is laid out first, so offsets apply to freshly positioned items. Items up to
        // and including index stay put; for index 2, entries 3 onward tween from their current
        // position to that position plus offset.
        RepositionNow(true);
        for (int i = 0; i < m_list.Count; i++)
        {
            if (i > index)
            {
                Vector3 endPos = m_list[i].LocalPosition + offset;
                tweenPos.Begin(m_list[i].ElementObj, m_list[i].LocalPosition, endPos, tweenTime, 0.0f);
            }
        }
    }

    /// <summary>
    /// Returns the tracked list itself, not a copy, so edits by callers change what RemoveItem and
    /// ClearItem see.
    /// </summary>
    public List<CPanel> GetList()
    {
        if (m_list != null)
        {
            return m_list;
        }
        MyLog.LogError("dynamic panel list is null ,pleace check code .");
        return null;
    }
}
