/*
 * Bag view embedded in the transform panel. It builds seven sort tabs, lists items per tab through
 * ItemManager, and turns item clicks into slot selections on TransformMediator. Selection state is
 * kept in each ItemElement's select lock, which Close clears for all elements at once.
 */
using System.Collections.Generic;
using UnityEngine;

public class TransformBagPanel : BaseBag
{
    private CDynamicComponent m_itemSortComponent;

    private List<BagSortComponent> m_bagSortList = new List<BagSortComponent>();

    public override void Init(BaseMediator parentMediator, CPanel panel, bool allowDrag)
    {
        base.Init(parentMediator, panel, allowDrag);
        m_itemSortComponent = panel.GetElementBase("(DynamicComponent)tabcomponent", true) as CDynamicComponent;
    }

    public override void DoubleClick()
    {

    }

    public override void SelectItem()
    {
        // Locked items and items with a jewel set are refused with a tip. An element that is
        // already select-locked is unlocked and taken out of its slot. Otherwise it is offered to
        // the mediator and locked only if accepted and ItemID / 10000000 is 3: 30001234 gives 3
        // and is locked, while 40001234 gives 4 and stays unlocked.
        base.SelectItem();
        if (m_selectItemElement != null && m_selectItemElement.packItemInfo != null)
        {
            if(m_selectItemElement.packItemInfo.IsLocked == 1)
            {
                Common.ShowTip(5800015,Color.white);
                return;
            }

            if(m_selectItemElement.packItemInfo.JewelID != 0)
            {
                Common.ShowTip(5800016, Color.white);
                return;
            }

            if (m_selectItemElement.IsSelectLock())
            {
                m_selectItemElement.SetSetectLock(false);
                SingletonObject<TransformMediator>.GetInst().SetCancelItem(m_selectItemElement);
            }
            else if(SingletonObject<TransformMediator>.GetInst().SetSelectItem(m_selectItemElement)&&m_selectItemElement.packItemInfo != null
                    && m_selectItemElement.packItemInfo.ItemID / 10000000 == 3)
            {
                m_selectItemElement.SetSetectLock(true);
            }
        }
    }

    protected override List<ItemData> GetShowItemList(eBagSort sort)
    {
        return SingletonObject<ItemManager>.GetInst().GetShowItemList(sort);
    }

    public override void UpdatePanel()
    {
        base.UpdatePanel();

        m_itemSortComponent.ClearItem();
        m_bagSortList.Clear();

        // Tabs are built for eBagSort values 0 to 6, and the first is switched on after layout.
        for (int i = 0; i < 7; i++)
        {
            BagSortComponent tempSortComponent = new BagSortComponent(m_itemSortComponent, "component_item_sort",
                (eBagSort)i, TabSortCallback);

            m_bagSortList.Add(tempSortComponent);
        }
        m_itemSortComponent.RepositionNow(true);

        if (m_bagSortList.Count > 0)
        {
            m_bagSortList[0].ToggleValue = true;
        }

    }

    void TabSortCallback(eBagSort sort)
    {
        m_currSort = sort;
        List<ItemData> itemList = GetShowItemList(sort);
        InitItem(itemList, true);
    }

    //关闭界面
    public override void Close()
    {
        for (int i = 0; i < m_bagSortList.Count; i++)
        {
            m_bagSortList[i].Close();
        }
        m_bagSortList.Clear();

        m_itemSortComponent.ClearItem();
        base.Close();
        //清除lock标记
        ItemElement.ClearSelectLock();
    }
}
