/*
 * Shows a bag that lists only items whose ItemID divided by 10000000 is 3, plus those giving 4
 * whose static info Sort is JEWEL. A selection is routed to HoleMediator by the same quotient: 3
 * goes to SetSelectItem, 4 goes to SetSelectJewel.
 */
using System.Collections.Generic;
using UnityEngine;

public class HoleBagPanel : BaseBag
{
    public HoleBagPanel()
    { 
    
    }

    public override void Init( BaseMediator parentMediator, CPanel panel, bool allowDrag)
    {
        base.Init( parentMediator, panel, allowDrag);
       

    }

    /// <summary>
    /// Double click is overridden to do nothing.
    /// </summary>
    public override void DoubleClick()
    {
    }

    public override void SelectItem()
    {
        base.SelectItem();

        // Runs after the base selection, and only when the selected element carries pack info.
        if(m_selectItemElement != null && m_selectItemElement.packItemInfo != null)
        {
            if(m_selectItemElement.itemID / 10000000u == 3u)
                SingletonObject<HoleMediator>.GetInst().SetSelectItem(m_selectItemElement.packItemInfo);
            else if(m_selectItemElement.itemID / 10000000u == 4u)
                SingletonObject<HoleMediator>.GetInst().SetSelectJewel(m_selectItemElement.packItemInfo);
        }
    }

    protected override List<ItemData> GetShowItemList(eBagSort sort )
    {
        // Builds a new list on each call; the sort argument is not used for filtering.
        List<ItemData> itemlist = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ItemData;

        List<ItemData> temp = new List<ItemData>();
        foreach(ItemData id in itemlist)
        {
            int itemid = id.ItemID;

            //筛选出装备
            if (itemid / 10000000 == 3)
            {
                temp.Add(id);
            }
            //筛选出符文
            else if (itemid / 10000000 == 4)
            {
                ItemContent icontent = HolderManager.m_ItemHolder.GetStaticInfo(itemid);
                if (icontent != null)
                {
                    if (icontent.Sort == (int)ItemType.JEWEL)
                        temp.Add(id);
                }
            }
        }
        return temp;
    }

    public override void UpdatePanel()
    {
        base.UpdatePanel();
        List<ItemData> itemlist = GetShowItemList(eBagSort.All);
        // Refreshes the bag from the filtered list each time the panel updates.
        InitItem(itemlist, true);
    }
}
