/*
 * Shows a gift pack whose shop ID OpenByShopID sets just before Open. Its granted items are split
 * into two lists. Items whose static ScriptID is 31 become hero entries, each with an avatar
 * created from ScriptArg read as a number; all others become CGiftItem rows. Paying runs
 * BuyCallback, if set, and closes the panel. Hero entries are kept in m_heroList so Release can
 * free their avatars.
 */
using System.Collections.Generic;
using System;

public class SpecialHeroGiftMediator : BaseGiftMediator
{
    private CDynamicComponent m_heroComponent;
    private CDynamicComponent m_itemComponent;
    /// <summary>
    /// Set by whoever opens the panel; it is invoked inside the Pay callback before Close.
    /// </summary>
    public Action BuyCallback;
    private List<HeroGiftComponent> m_heroList = new List<HeroGiftComponent>();
    public SpecialHeroGiftMediator()
        : base("panel_ui_specialherogift", 0, new string[] { "component_herogift", "component_giftitem", "component_battleresultitem" })
    {
    }

    protected override void AddEvent()
    {
        base.AddEvent();
        m_heroComponent = panel.GetElementBase("(DynamicComponent)mercenary", true) as CDynamicComponent;

        m_itemComponent = panel.GetElementBase("(DynamicComponent)item", true) as CDynamicComponent;
    }

    protected override void OnClickPay(CButton button)
    {
        SingletonObject<SDKManager>.GetInst().Pay(m_shopID, () =>
        {
            if (BuyCallback != null)
            {
                BuyCallback();
            }
            Close(null);
        });
    }

    public void OpenByShopID(int shopID)
    {
        // UpdatePanel reads m_shopID to fill the titles and lists, so it must be set before Open.
        m_shopID = shopID;
        Open();
    }

    protected override void UpdatePanel()
    {
        base.UpdatePanel();
        ShopContent content = HolderManager.m_ShopHolder.GetStaticInfo(m_shopID);
        if (content != null)
        {
            lab_title1.Text = Common.GetText(content.Name);
            lab_title2.Text = Common.GetText(content.Describe);
            lab_title3.Text = Common.GetTextS(4900032, Common.GetShopPrice(content));
        }
        InitData();
    }

    private void InitData()
    {
        // Both lists and the hero tracking are cleared first, so reopening with another shop ID
        // doesn't append to the old entries.
        m_heroList.Clear();
        m_heroComponent.ClearItem();
        m_itemComponent.ClearItem();
        ShopContent content = HolderManager.m_ShopHolder.GetStaticInfo(m_shopID);
        if (content != null)
        {
            for (int i = 0; i < content.GetItem.Count; i++)
            {
                // Only the first value of each item list is used as the item ID. Entries with no
                // static item are skipped entirely.
                ItemContent temp = HolderManager.m_ItemHolder.GetStaticInfo(content.GetItem[i].list[0]);
                if (temp != null)
                {
                    if (temp.ScriptID == 31)
                    {
                        HeroGiftComponent hero = new HeroGiftComponent(m_heroComponent, i);
                        // Convert.ToInt32 requires ScriptArg to be numeric text.
                        hero.CreateAvatar(Convert.ToInt32(temp.ScriptArg));
                        m_heroList.Add(hero);
                    }
                    else
                    {
                        CGiftItem item = new CGiftItem(m_itemComponent);
                        // Each gift row always shows a count of 1.
                        item.SetGiftItem(content.GetItem[i].list[0], 1);
                    }
                }
            }
            m_heroComponent.RepositionNow(true);
            m_itemComponent.RepositionNow(true);
        }
    }

    protected override void Release()
    {
        base.Release();
        // Each hero entry's own Release runs before the list and both grids are cleared.
        for (int i = 0; i < m_heroList.Count; i++)
        {
            m_heroList[i].Release();
        }
        m_heroList.Clear();
        m_heroComponent.ClearItem();
        m_itemComponent.ClearItem();
    }

}
