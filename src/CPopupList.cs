/*
 * Wraps an NGUI UIPopupList: SetText replaces its items, SetSelection picks an item by index,
 * GetItem returns the items, and its onChange events go to a single delegate, which receives this
 * wrapper and the selected value.
 */
using System.Collections.Generic;
using UnityEngine;

public class CPopupList : CElementBase
{
    public delegate void OnSelectionChange(CPopupList pPopupList, string value);
    private OnSelectionChange m_selectionChangeDelegate = null;

    private UIPopupList uiPopupList = null;

    public CPopupList() { }

    public void SetSelectionChange(OnSelectionChange onSelectionChange)
    {
        EventDelegate.Add(MyPopupList.onChange, OnTransit);
        m_selectionChangeDelegate = onSelectionChange;
    }

    void OnTransit()
    {
        if (m_selectionChangeDelegate != null)
        {
            m_selectionChangeDelegate(this, MyPopupList.value);
        }
    }

    public void SetText(List<string> items)
    {
        MyPopupList.items.Clear();
        MyPopupList.items.AddRange(items);
    }

    public void SetSelection(int index)
    {
        List<string> items = MyPopupList.items;
        if (index >= 0 && index < items.Count)
        {
            MyPopupList.value = items[index];
        }
    }

    public List<string> GetItem()
    {
        return MyPopupList.items;
    }

    public UIPopupList MyPopupList
    {
        get
        {
            if (null == uiPopupList)
            {
                uiPopupList = m_Obj.GetComponent<UIPopupList>();
            }
            return uiPopupList;
        }
    }
}
