/*
 * Hero gift panel built on BaseGiftMediator with shop ID 4002. UpdatePanel fills the three title
 * labels, the third with the shop price. InitData then creates a HeroGiftComponent for each shop
 * item whose ScriptID is 31, passing its ScriptArg as the player ID. Pay goes through
 * SDKManager.Pay, and its callback runs BuyCallback and then closes. Release frees every avatar
 * and clears the items.
 */
using System.Collections.Generic;
using UnityEngine;

public class HeroGiftMediator : BaseGiftMediator
{
    private CDynamicComponent m_component;
    /// <summary>
    /// Optional hook set by the caller; it runs inside the payment callback, before Close.
    /// </summary>
    public System.Action BuyCallback;

    private List<HeroGiftComponent> m_heroList = new List<HeroGiftComponent>();

    public HeroGiftMediator()
        :base("panel_ui_herogift", 4002, new string[] { BaseMediator.ComponentFirstName + "herogift" })
    {

    }

    protected override void AddEvent()
    {
        base.AddEvent();

        m_component = panel.GetElementBase(ElementName.DynamicComponent + "mercenary") as CDynamicComponent;
    }

    protected override void OnClickPay(CButton button)
    {
        SingletonObject<SDKManager>.GetInst().Pay(m_shopID, () =>
        {
            if (null != BuyCallback)
            {
                BuyCallback();
            }
            Close();
        });
    }

    protected override void UpdatePanel()
    {
        base.UpdatePanel();

        ShopContent shopContent = HolderManager.m_ShopHolder.GetStaticInfo(m_shopID);
        if (null != shopContent)
        {
            lab_title1.Text = Common.GetText(4900020);
            lab_title2.Text = Common.GetText(4900021);
            lab_title3.Text = Common.GetTextS(4900022, Common.GetShopPrice(shopContent));
        }

        InitData();
    }

    private void InitData()
    {
        // Both the list and the items are cleared, since UpdatePanel runs on each open.
        m_heroList.Clear();
        m_component.ClearItem();
        ShopContent shopContent = HolderManager.m_ShopHolder.GetStaticInfo(m_shopID);
        if (null != shopContent)
        {
            for (int i = 0; i < shopContent.GetItem.Count; ++i)
            {
                // Only the first ID in each shop entry's list is checked.
                ItemContent itemContent = HolderManager.m_ItemHolder.GetStaticInfo(shopContent.GetItem[i].list[0]);
                if (null != itemContent && itemContent.ScriptID == 31)
                {
                    // i is the shop entry's position, not a hero count, so a non-hero entry at
                    // position 0 leaves the first hero with placement index 1.
                    HeroGiftComponent component = new HeroGiftComponent(m_component, i);
                    component.CreateAvatar(MyConvert.Convert.ToInt32(itemContent.ScriptArg));
                    m_heroList.Add(component);
                }
            }
            m_component.RepositionNow(true);
        }
    }

    protected override void Release()
    {
        base.Release();

        // Avatars are released before the items are cleared.
        for (int i = 0; i < m_heroList.Count; ++i)
        {
            m_heroList[i].Release();
        }
        m_heroList.Clear();
        m_component.ClearItem();
    }
}
