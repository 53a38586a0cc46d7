/*
 * Wraps an NGUI UIScrollBar, which a scroll view is given as its scroll bar.
 */
using UnityEngine;

public class CScrollBar : CElementBase
{
    private UIScrollBar uiScrollBar = null;

    public CScrollBar() { }

    public UIScrollBar MyScrollBar
    {
        get
        {
            if (null == uiScrollBar)
            {
                uiScrollBar = m_Obj.GetComponent<UIScrollBar>();
            }
            return uiScrollBar;
        }
    }
}
