/*
 * Shows a gift-bag panel for one shop entry, bought through the platform SDK's payment call.
 * Setgift stores the shop ID and a success callback, then opens the panel; UpdatePanel attaches a
 * title particle and calls InitData, which fills the title, the priced buy button and an award
 * list from the static shop table. A successful payment closes the panel and then runs the stored
 * callback. Close releases the particle that UpdatePanel created, so each open creates it again.
 */
using UnityEngine;

/// <summary>
/// 礼包界面
/// </summary>
public class GiftBagMediator : BaseMediator
{
    /// <summary>
    /// 标题
    /// </summary>
    private CSprite spr_title;

    /// <summary>
    /// 关闭按钮
    /// </summary>
    private CButton btn_close;

    /// <summary>
    /// 购买按钮
    /// </summary>
    private CButton btn_buy;

    /// <summary>
    /// 内容标题
    /// </summary>
    private CLabel lab_title;

    /// <summary>
    /// 道具滚动组件
    /// </summary>
    private CDynamicComponent m_itemComponent;

    /// <summary>
    /// 当前礼包的商品ID
    /// </summary>
    private int m_shopID;

    /// <summary>
    /// 购买成功的回调函数
    /// </summary>
    public System.Action m_buySuccess;

    public GiftBagMediator()
        : base("panel_ui_giftbag", new string[] { "(Button)offline_award" })
    {

    }

    /// <summary>
    /// Runs the base setup first, then caches the widgets; every other method here uses them
    /// without null checks except OnLoad.
    /// </summary>
    protected override void AddEvent()
    {
        base.AddEvent();

        spr_title = panel.GetElementBase("(Sprite)frame_center", true) as CSprite;
        btn_close = panel.GetElementBase("(Button)Close", true) as CButton;
        btn_close.SetClickDelegate(OnClickClose);
        btn_buy = panel.GetElementBase("(Button)buy", true) as CButton;
        btn_buy.SetClickDelegate(OnClickBuy);
        lab_title = panel.GetElementBase("(Label)title", true) as CLabel;
        m_itemComponent = panel.GetElementBase("(DynamicComponent)itemaward", true) as CDynamicComponent;

    }

    private void OnClickClose(CButton button)
    {
        this.Close();
    }

    public override void Close(CButton source = null)
    {
        base.Close(source);
        // Pairs with CreateParticle in UpdatePanel, so the title particle exists only while the
        // panel is open.
        spr_title.ReleaceParticle(eObjectDestroyType.Memory);
    }

    private void OnClickBuy(CButton button)
    {
        // The lambda runs only when Pay invokes it. It closes the panel first and then calls the
        // caller's callback; a null callback is allowed and skipped.
        SingletonObject<SDKManager>.GetInst().Pay(m_shopID, () =>
        {
            this.Close();
            if (m_buySuccess != null)
            {
                m_buySuccess();
            }
        });
    }

    /// <summary>
    /// Both fields are set before Open, so the refresh that follows reads the new shop ID and
    /// InitData builds the matching contents.
    /// </summary>
    public void Setgift(int shopID, System.Action buySuccess)
    {
        m_shopID = shopID;
        m_buySuccess = buySuccess;
        Open();
    }
    protected override void UpdatePanel()
    {
        base.UpdatePanel();
        // OnLoad is passed as the load callback, with spr_title as its argument.
        spr_title.CreateParticle(10002801, OnLoad, spr_title);
        InitData();
    }

    /// <summary>
    /// 初始化界面数据
    /// </summary>
    private void InitData()
    {
        // When the ID has no static entry nothing below runs, so the title, button and award list
        // keep their earlier contents.
        ShopContent shopContent = HolderManager.m_ShopHolder.GetStaticInfo(m_shopID);
        if (shopContent != null)
        {
            lab_title.Text = Common.GetText(shopContent.Name);
            // Only Simplified Chinese gets the ¥ symbol; every other language gets $, each
            // followed by the price from Common.GetShopPrice.
            if (SingletonObject<CGameConfig>.GetInst().LanguageType == eLanguageType.SimpleChinese)
            {
                btn_buy.Text = Common.GetText(2000202) + "¥" + Common.GetShopPrice(shopContent);
            }
            else
            {
                btn_buy.Text = Common.GetText(2000202) + "$" + Common.GetShopPrice(shopContent);
            }
            // Cleared before rebuilding, so reopening the panel does not pile up award entries.
            m_itemComponent.ClearItem();
            int itemId = 0;
            for (int i = 0, len = shopContent.GetItem.Count; i < len; i++)
            {
                // The entry is not kept here; it receives the list component it belongs to.
                OfflineAward item = new OfflineAward(m_itemComponent, null, false);
                ItemData itemData = new ItemData(string.Empty);
                // Each GetItem element's list holds the item ID at index 0 and the count at index
                // 1, e.g. {40000001, 5} becomes ID 40000001 with Num 5.
                itemId = shopContent.GetItem[i].list[0];
                itemData.ItemID = itemId;
                itemData.Num = shopContent.GetItem[i].list[1];
                item.SetItemInfo(itemData);
            }
            // Lays out the list once, after all entries exist.
            m_itemComponent.RepositionNow(true);
        }
    }

    /// <summary>
    /// 标题特效加载完回调
    /// </summary>
    /// <param name="args"></param>
    private void OnLoad(params object[] args)
    {
        // Each level is checked because the particle loads separately from the sprite and may be
        // missing or released.
        if (spr_title != null)
            if (spr_title.EffectObj != null)
                if (spr_title.EffectObj.EffectObj != null)
                {
                    UIParticleRenderQuquq ue = spr_title.EffectObj.EffectObj.GetComponent<UIParticleRenderQuquq>();
                    // Reuses an existing component, so repeated loads never add a second one.
                    if (ue == null) ue = spr_title.EffectObj.EffectObj.AddComponent<UIParticleRenderQuquq>();
                    // The depth, one above the title sprite so the particle draws over it, is
                    // applied only when the sprite has a draw call.
                    if (spr_title.MySprite.drawCall != null)
                    {
                        ue.Depth = spr_title.Depth + 1;
                        ue.enabled = true;
                    }
                    // A fixed offset and scale are applied on every load.
                    spr_title.EffectObj.EffectObj.transform.localPosition = new Vector3(0, 123.84f, 0);
                    spr_title.EffectObj.EffectObj.transform.localScale = new Vector3(1.2f, 1.2f, 1);
                }
    }
}
