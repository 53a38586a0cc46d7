/*
 * Adds one gift row to a dynamic list and shows a single item in it. SetGiftItem replaces the
 * row's item slot with a BattleResultComponent built from a temporary ItemData, then sets the
 * description from the item's static entry. The old text stays if that entry is missing. Release
 * empties the item slot.
 */
using UnityEngine;

public class CGiftItem
{
    private CLabel lab_drscribe;
    private CDynamicComponent m_component;

    public CGiftItem(CDynamicComponent parent)
    {
        CPanel element = parent.AddItem("component_giftitem", true);
        lab_drscribe = element.GetElementBase("(Label)describe", true) as CLabel;
        m_component = element.GetElementBase("(DynamicComponent)battleresultitem", true) as CDynamicComponent;
    }

    public void SetGiftItem(int itemID, int num)
    {
        m_component.ClearItem();
        BattleResultComponent itemComponent = new BattleResultComponent(m_component);
        ItemData item = new ItemData(string.Empty);
        item.ItemID = itemID;
        item.Num = num;
        itemComponent.InitBattleResult(item, null);
        m_component.RepositionNow(true);
        ItemContent icontent = HolderManager.m_ItemHolder.GetStaticInfo(itemID);
        if (icontent != null)
        {
            lab_drscribe.Text = Common.GetText(icontent.DescribeID);
        }
    }

    public void Release()
    {
        m_component.ClearItem();
    }
}
