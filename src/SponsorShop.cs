/*
 * Builds the sponsor shop screen. SponsorShopMediator owns one dynamic list and four tabs, and
 * each tab's state-change handler clears the list and refills it with one row per shop table entry
 * of a given ShopType. The diamond and red diamond tabs create DiamondShopComponent rows, the gift
 * tab creates GiftShopComponent rows marked sold out from the avatar's bought-gift list, and the
 * time gift tab creates TimeGiftComponent rows. Rows read name, price, icon and description from
 * the shop table when built and route purchases to SDKManager.Pay; a time gift row first checks
 * the owned count and confirms through a pop-up. Opening the screen adds a blur, pauses battle
 * when in battle state and loads a preview avatar, and Close undoes these.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// One purchasable gift row created inside the shop's dynamic list; it keeps only the shop id and a
/// sold-out flag, and SetState switches its visuals between the available and sold-out looks.
/// </summary>
public class GiftShopComponent
{
    private CButton btn_buy = null;
    private CLabel lab_name = null;
    private CLabel lab_price = null;
    private CUITexture tex_background = null;
    private CUITexture tex_icon = null;
    private CLabel lab_describe = null;
    private CSprite spr_suggest = null;
    private CLabel lab_soldout = null;
    private CButton btn_restore = null;

    /// <summary>
    /// Set only through SetState; OnClickBuy returns early while it is true.
    /// </summary>
    private bool m_soldout = false;
    private int m_ShopID = 0;

    /// <summary>
    /// Adds a row from the giftshop template, binds its elements and click handlers, then fills it
    /// from the shop table entry for shopID; soldout is applied last through SetState, after the
    /// text is filled.
    /// </summary>
    public GiftShopComponent(CDynamicComponent parent, int shopID, bool soldout)
    {
        CPanel Item = parent.AddItem("(component)giftshop");
        lab_name = Item.GetElementBase("(Label)rechargegiftbagname") as CLabel;
        lab_price = Item.GetElementBase("(Label)needpaid") as CLabel;
        tex_background = Item.GetElementBase("(Texture)background2") as CUITexture;
        tex_icon = Item.GetElementBase("(Texture)aboxofdiamond") as CUITexture;
        btn_buy = Item.GetElementBase("(Button)rechargegiftbag") as CButton;
        btn_buy.SetClickDelegate(OnClickBuy);
        btn_restore = Item.GetElementBase("(Button)restore") as CButton;
        btn_restore.SetClickDelegate(OnClcikRestore);
        btn_restore.Text = Common.GetText(9000099);
        lab_describe = Item.GetElementBase("(Label)describe") as CLabel;

        m_ShopID = shopID;

        UITool.LoadIconTexture(tex_background, "floor_card_background", eResType.Public);
        spr_suggest = Item.GetElementBase("(Sprite)suggest") as CSprite;
        lab_soldout = Item.GetElementBase("(Label)soldout") as CLabel;

        ShopContent content = HolderManager.m_ShopHolder.GetStaticInfo(m_ShopID);
        // A missing table entry leaves the template's default texts, but SetState still runs.
        if (content != null)
        {
            eDiamondShopType dsType = (eDiamondShopType)content.ItemType;
            // The icon texture is loaded only when the entry's ItemType casts to Gift; other types
            // keep the template's icon.
            if (dsType == eDiamondShopType.Gift)
            {
                UITool.LoadIconTexture(tex_icon, content.Icon, eResType.ItemOrEquip);
            }
            lab_name.Text = Common.GetText(content.Name);
            // The currency sign and the suggest sprite depend only on the configured language:
            // simplified Chinese gets ¥ and shows the sprite, every other language gets $ and
            // hides it; the number comes from Common.GetShopPrice either way.
            if (SingletonObject<CGameConfig>.GetInst().LanguageType == eLanguageType.SimpleChinese)
            {
                lab_price.Text = "¥" + Common.GetShopPrice(content).ToString();
                spr_suggest.SetActive(true);
            }
            else
            {
                lab_price.Text = "$" + Common.GetShopPrice(content).ToString();
                spr_suggest.SetActive(false);
            }
            lab_describe.Text = Common.GetText(content.Describe);
        }
        SetState(soldout);
    }

    private void OnClickBuy(CButton button = null)
    {
        if (m_soldout) return;
        // The sold-out state is not assumed from the purchase; the callback given to Setgift
        // rechecks the avatar's GiftShopList and greys the row only if the id is now listed there.
        SingletonObject<GiftBagMediator>.GetInst().Setgift(m_ShopID, delegate ()
        {
            List<int> list = SingletonObject<AvatarDataManager>.GetInst().ForverData.GiftShopList;
            if (list.Contains(m_ShopID))
            {
                SetState(true);
            }
        });
    }

    /// <summary>
    /// Calls Pay directly for this shop id and marks the row sold out when the callback runs,
    /// without the list check that OnClickBuy does.
    /// </summary>
    private void OnClcikRestore(CButton button = null)
    {
        SingletonObject<SDKManager>.GetInst().Pay(m_ShopID, delegate ()
        {
            SetState(true);
        });
    }

    /// <summary>
    /// Both branches hide btn_restore and show the price; the sold-out branch also reveals the
    /// parent of lab_soldout, sets its text, greys the icon and tints all three labels the same
    /// grey.
    /// </summary>
    public void SetState(bool soldout)
    {
        m_soldout = soldout;
        if (soldout)
        {
            lab_soldout.ElementObj.transform.parent.gameObject.SetActive(true);
            lab_soldout.Text = Common.GetText(2900016);
            tex_icon.SetGrayscale(true);
            lab_name.SetColor(new Color(0.43529412f, 0.43529412f, 0.43529412f));
            lab_describe.SetColor(new Color(0.43529412f, 0.43529412f, 0.43529412f));
            lab_price.SetColor(new Color(0.43529412f, 0.43529412f, 0.43529412f));
            spr_suggest.SetActive(false);
            btn_restore.SetActive(false);
            lab_price.SetActive(true);
        }
        else
        {
            lab_soldout.ElementObj.transform.parent.gameObject.SetActive(false);
            tex_icon.SetGrayscale(false);
            // Restores the available colours: name and description share one tint, the price gets
            // another.
            lab_name.SetColor(new Color(0.98039216f, 0.9019608f, 0.11764706f));
            lab_describe.SetColor(new Color(0.98039216f, 0.9019608f, 0.11764706f));
            lab_price.SetColor(new Color(0.11764706f, 1f, 0f));
            btn_restore.SetActive(false);
            lab_price.SetActive(true);
        }
    }
}

/// <summary>
/// A time gift row built from the timegift template; unlike GiftShopComponent it has no sold-out
/// state, and each click decides from the avatar's current time gift data whether a purchase is
/// offered.
/// </summary>
public class TimeGiftComponent
{
    private CButton btn_buy = null;
    private CLabel lab_name = null;
    private CLabel lab_price = null;
    private CUITexture tex_background = null;
    private CUITexture tex_icon = null;
    private CLabel lab_describe = null;
    private CSprite spr_suggest = null;
    private int m_ShopID = 0;

    public TimeGiftComponent(CDynamicComponent parent, int shopID)
    {
        CPanel Item = parent.AddItem("(component)timegift");
        lab_name = Item.GetElementBase("(Label)rechargegiftbagname") as CLabel;
        lab_price = Item.GetElementBase("(Label)needpaid") as CLabel;
        tex_background = Item.GetElementBase("(Texture)background2") as CUITexture;
        tex_icon = Item.GetElementBase("(Texture)aboxofdiamond") as CUITexture;
        btn_buy = Item.GetElementBase("(Button)rechargegiftbag") as CButton;
        btn_buy.SetClickDelegate(OnClickBuy);
        lab_describe = Item.GetElementBase("(Label)describe") as CLabel;

        m_ShopID = shopID;

        UITool.LoadIconTexture(tex_background, "floor_card_background", eResType.Public);
        spr_suggest = Item.GetElementBase("(Sprite)suggest") as CSprite;

        ShopContent content = HolderManager.m_ShopHolder.GetStaticInfo(m_ShopID);
        if (content != null)
        {
            eDiamondShopType dsType = (eDiamondShopType)content.ItemType;
            // The icon loads only for entries whose ItemType casts to TimeGift.
            if (dsType == eDiamondShopType.TimeGift)
            {
                UITool.LoadIconTexture(tex_icon, content.Icon, eResType.ItemOrEquip);
            }
            lab_name.Text = Common.GetText(content.Name);
            if (SingletonObject<CGameConfig>.GetInst().LanguageType == eLanguageType.SimpleChinese)
            {
                lab_price.Text = "¥" + Common.GetShopPrice(content).ToString();
                spr_suggest.SetActive(true);
            }
            else
            {
                lab_price.Text = "$" + Common.GetShopPrice(content);
                spr_suggest.SetActive(false);
            }
            lab_describe.Text = Common.GetText(content.Describe);
        }
    }

    /// <summary>
    /// Resolves the shop entry and takes its time gift id. If IsExistSameTimeGift reports that id,
    /// it shows a tip and stops. Otherwise it offers a purchase confirmation whose wording depends
    /// on how many of this gift the avatar already holds.
    /// </summary>
    private void OnClickBuy(CButton button = null)
    {
        ShopContent data = HolderManager.m_ShopHolder.GetStaticInfo(m_ShopID);
        if (data == null)
        {
            return;
        }

        // The time gift id is the first value of the entry's first GetItem list; an entry with an
        // empty GetItem or list would throw here.
        int timeGiftID = data.GetItem[0].list[0];

        if (SingletonObject<AvatarDataManager>.GetInst().ForverData.IsExistSameTimeGift(timeGiftID))
        {
            Common.ShowTip(1500166, Color.white);
            return;
        }

        TimeGiftContent giftContent = HolderManager.m_TimeGiftHolder.GetStaticInfo(timeGiftID);

        if (giftContent == null)
        {
            return;
        }

        TimeGiftData tgData = SingletonObject<AvatarDataManager>.GetInst().ForverData.GetTimeGiftData(timeGiftID);
        // A missing TimeGiftData counts as zero held.
        int num = (tgData != null ? tgData.Num : 0);
        string tip = string.Empty;
        // num 0 uses text 1500160 and num from 1 up to MaxNum - 1 uses 1500159, so with MaxNum 3 a
        // num of 2 still gets 1500159; at or above MaxNum the decision moves to the remaining
        // time. Both texts receive the shop name and the gift's Time.
        if (num < 1)
        {
            tip = Common.GetTextS(1500160u, new object[] { Common.GetText(data.Name), giftContent.Time });
            Buy(tip);
        }
        else if (num < giftContent.MaxNum)
        {
            tip = Common.GetTextS(1500159u, new object[] { Common.GetText(data.Name), giftContent.Time });
            Buy(tip);
        }
        else
        {
            // Only reached with num at or above MaxNum, which needs tgData non-null since a
            // missing record gives num 0; if MaxNum is 0 or less and tgData is null, nothing
            // happens.
            if (tgData != null)
            {
                // The threshold is 2 * 60 * 60 = 7200: a Time below it still offers the purchase
                // with text 1500161, while a Time of 7200 or more shows text 1500162 and stops
                // without a prompt.
                if(tgData.Time < 2 * 60 * 60)
                {
                    tip = Common.GetTextS(1500161u, new object[] { Common.GetText(data.Name), giftContent.Time });
                    Buy(tip);
                }
                else
                {
                    tip = Common.GetTextS(1500162u, new object[] { Common.GetText(data.Name) });
                    Common.ShowTip(tip, Color.white);
                }
            }
        }
    }

    /// <summary>
    /// Shows an OK/Cancel pop-up with the prepared tip; only clickOk starts Pay for this row's shop
    /// id, and the Pay callback just shows tip 2000204, leaving the row unchanged.
    /// </summary>
    private void Buy(string tip)
    {
        SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.okCancelButton, tip, delegate (PopFrameMediator.ClickType clickType)
        {
            if (clickType == PopFrameMediator.ClickType.clickOk)
            {
                SingletonObject<SDKManager>.GetInst().Pay(m_ShopID, delegate ()
                {
                    Common.ShowTip(2000204, Color.white);
                });
            }
        });
    }
}

/// <summary>
/// The shop screen itself; the four tab handlers share m_diamondComponent and m_rechargePanel, so
/// the list shows only the rows of the tab switched on last.
/// </summary>
public class SponsorShopMediator : ResourceMediator
{
    private CButton btn_back = null;
    private CTabButton tb_diamondShop = null;
    private CTabButton tb_redDiamondShop = null;
    private CTabButton tb_giftShop = null;
    private CTabButton tb_timeGift = null;
    private CDynamicComponent m_diamondComponent = null;
    private CSprite spr_allBg = null;
    private GameObject m_goRecharge = null;
    private UIPanel m_rechargePanel = null;
    private CUITexture tex_avatarIcon = null;

    private AvatarLoading avatarLoad = null;

    /// <summary>
    /// Passes the panel name, three flags handled by ResourceMediator, and the three component
    /// templates the rows are created from.
    /// </summary>
    public SponsorShopMediator() : base("panel_ui_sponsorshop", true, true, true, new string[] { "(component)diamondshop", "(component)giftshop", "(component)timegift" }) { }

    protected override void AddEvent()
    {
        base.AddEvent();

        btn_back = panel.GetElementBase("(Button)back") as CButton;
        btn_back.SetClickDelegate(OnClickBack);
        tb_diamondShop = panel.GetElementBase("(TabButton)diamondshop") as CTabButton;
        tb_diamondShop.SetStateChange(OnDiamondShopStateChange);
        tb_redDiamondShop = panel.GetElementBase("(TabButton)sponsorshop") as CTabButton;
        tb_redDiamondShop.SetStateChange(OnRedDiamondShopStateChange);
        tb_giftShop = panel.GetElementBase("(TabButton)gift") as CTabButton;
        tb_giftShop.SetStateChange(OnGiftShopStateChange);
        tb_timeGift = panel.GetElementBase("(TabButton)timegift") as CTabButton;
        tb_timeGift.SetStateChange(OnTimeGiftStateChange);
        m_diamondComponent = panel.GetElementBase("(DynamicComponent)diamond") as CDynamicComponent;
        spr_allBg = panel.GetElementBase("(Sprite)allbg") as CSprite;
        // The recharge child needs a UIPanel for its clip region; one is added when the asset has
        // none, so AdjustBgAndSoftClip and SetPanelClip have a panel to act on.
        m_goRecharge = panel.FindChild("main/recharge");
        m_rechargePanel = m_goRecharge.GetComponent<UIPanel>();
        if (m_rechargePanel == null)
        {
            m_rechargePanel = m_goRecharge.AddComponent<UIPanel>();
        }
        tex_avatarIcon = panel.GetElementBase("(Texture)avatar") as CUITexture;
        AdjustBgAndSoftClip(); //  适应屏幕做调整
    }

    /// <summary>
    /// Stretches the background and the clip region to the screen width and shifts the list left by
    /// half the width beyond 1024; with a 1280-wide screen the offset is 128, so the list sits at x
    /// = -128, and a screen narrower than 1024 gives a positive x.
    /// </summary>
    private void AdjustBgAndSoftClip()
    {
        Vector2 screen = SingletonObject<UIManager>.GetInst().GetScreenSize();
        spr_allBg.SetSpriteSize(new Vector2(screen.x, 460f));
        m_rechargePanel.baseClipRegion = new Vector4(0, -157.8f, screen.x, 455.8f);
        float offsetX = (screen.x - 1024f) / 2f;
        m_diamondComponent.LocalPosition = new Vector3(-offsetX, 0, 0);
    }

    /// <summary>
    /// Closes this screen and then opens the home main screen.
    /// </summary>
    private void OnClickBack(CButton button)
    {
        Close(null);
        SingletonObject<HomeMainMediator>.GetInst().Open();
    }

    /// <summary>
    /// Each tab is null-checked, so text updates are skipped for any tab AddEvent has not yet
    /// assigned.
    /// </summary>
    protected override void ResetLabelLanguage()
    {
        base.ResetLabelLanguage();
        if (tb_diamondShop != null)
        {
            tb_diamondShop.Text = Common.GetText(2900003);
        }
        if (tb_redDiamondShop != null)
        {
            tb_redDiamondShop.Text = Common.GetText(2900011);
        }
        if (tb_giftShop != null)
        {
            tb_giftShop.Text = Common.GetText(2900012);
        }
        if (tb_timeGift != null)
        {
            tb_timeGift.Text = Common.GetText(2900017);
        }
    }

    /// <summary>
    /// The four tab handlers follow one pattern: return when the mediator is closed, act only when
    /// the tab turns on, clear the list, reset the clip offset to zero, add a row per shop entry
    /// whose ShopType matches, and reposition. This one takes ShopType 3.
    /// </summary>
    private void OnDiamondShopStateChange(CTabButton tabButton, bool state)
    {
        if (mediatorState == eBaseMediatorState.Close)
        {
            return;
        }
        if (state)
        {
            m_diamondComponent.ClearItem();
            Common.SetPanelClip(m_rechargePanel, new Vector3(0f, 0f, 0f));
            Dictionary<int, ShopContent> list = HolderManager.m_ShopHolder.GetDict();
            foreach (KeyValuePair<int, ShopContent> entry in list)
            {
                if (entry.Value.ShopType == 3)
                {
                    DiamondShopComponent d = new DiamondShopComponent(m_diamondComponent, entry.Key, this);
                }
            }
            m_diamondComponent.RepositionNow();
        }
    }

    /// <summary>
    /// Same pattern as the diamond tab, for ShopType 4.
    /// </summary>
    private void OnRedDiamondShopStateChange(CTabButton tabButton, bool state)
    {
        if (mediatorState == eBaseMediatorState.Close)
        {
            return;
        }
        if (state)
        {
            m_diamondComponent.ClearItem();
            Common.SetPanelClip(m_rechargePanel, new Vector3(0f, 0f, 0f));
            Dictionary<int, ShopContent> list = HolderManager.m_ShopHolder.GetDict();
            foreach (KeyValuePair<int, ShopContent> entry in list)
            {
                if (entry.Value.ShopType == 4)
                {
                    DiamondShopComponent d = new DiamondShopComponent(m_diamondComponent, entry.Key, this);
                }
            }
            m_diamondComponent.RepositionNow();
        }
    }

    private void OnGiftShopStateChange(CTabButton tabButton, bool state)
    {
        if (mediatorState == eBaseMediatorState.Close)
        {
            return;
        }
        if (state)
        {
            m_diamondComponent.ClearItem();
            Common.SetPanelClip(m_rechargePanel, new Vector3(0f, 0f, 0f));
            Dictionary<int, ShopContent> list = HolderManager.m_ShopHolder.GetDict();
            List<int> giftboughtList = SingletonObject<AvatarDataManager>.GetInst().ForverData.GiftShopList;
            foreach (KeyValuePair<int, ShopContent> entry in list)
            {
                // Gift rows need ShopType 5 and a non-zero first AndroidPrice; the sold-out flag
                // is whether the key is in the avatar's GiftShopList at the time the tab turns on.
                if (entry.Value.ShopType == 5 && entry.Value.AndroidPrice[0] != 0)
                {
                    bool boused = giftboughtList.Contains(entry.Key);
                    // Constructing the row is enough, because its constructor adds itself to
                    // m_diamondComponent through AddItem, so d is not kept.
                    GiftShopComponent d = new GiftShopComponent(m_diamondComponent, entry.Key, boused);
                }
            }
            m_diamondComponent.RepositionNow();
        }
    }

    private void OnTimeGiftStateChange(CTabButton tabButton, bool state)
    {
        if (mediatorState == eBaseMediatorState.Close)
        {
            return;
        }
        if (state)
        {
            m_diamondComponent.ClearItem();
            Common.SetPanelClip(m_rechargePanel, new Vector3(0f, 0f, 0f));
            Dictionary<int, ShopContent> list = HolderManager.m_ShopHolder.GetDict();
            foreach (KeyValuePair<int, ShopContent> entry in list)
            {
                // Time gift rows need ShopType 6 and a non-zero first AndroidPrice; no owned state
                // is passed, since TimeGiftComponent checks it on click.
                if (entry.Value.ShopType == 6 && entry.Value.AndroidPrice[0] != 0)
                {
                    TimeGiftComponent d = new TimeGiftComponent(m_diamondComponent, entry.Key);
                }
            }
            m_diamondComponent.RepositionNow();
        }
    }

    /// <summary>
    /// Creates the blur, switches the diamond tab on, pauses avatar movement and the battle scene
    /// when the client is in the Battle state, and rebuilds the preview avatar for UI player 10117.
    /// </summary>
    protected override void UpdatePanel()
    {
        base.UpdatePanel();
        OpenEffect();
        tb_diamondShop.ToggleValue = true;

        if (SingletonBehaviour<ClientMain>.GetInst().GetCurrentState() == eGameState.Battle)
        {
            SingletonObject<Avatar>.GetInst().PauseAvatarMove(true);
            SingletonObject<BattleScene>.GetInst().Pause(true);
        }

        CreateAvatar(10117);
    }

    public override void OpenEffect()
    {
        // The blur is created only when UIManager returns an OrthographicOne camera.
        Camera camera = SingletonObject<UIManager>.GetInst().GetCamera(eUICameraType.OrthographicOne);
        if (null != camera)
        {
            ImageEffectParamFastBlur imageEffectParam = new ImageEffectParamFastBlur(camera, 1, 3f, 0.25f, false, 0f, null, null);
            SingletonObject<ImageEffectManager>.GetInst().CreateImageEffect(imageEffectParam, 8);
        }
    }

    /// <summary>
    /// Undoes UpdatePanel's steps: removes the blur, unpauses avatar movement and the battle scene
    /// when in Battle state, and releases the preview avatar; it also switches tb_timeGift on.
    /// </summary>
    public override void Close(CButton source = null)
    {
        base.Close(source);
        SingletonObject<ImageEffectManager>.GetInst().CloseEffect(eImageEffect.FastBlur, null, false);
        tb_timeGift.ToggleValue = true;
        if (SingletonBehaviour<ClientMain>.GetInst().GetCurrentState() == eGameState.Battle)
        {
            SingletonObject<Avatar>.GetInst().PauseAvatarMove(false);
            SingletonObject<BattleScene>.GetInst().Pause(false);
        }
        ReleaseAvatar();
    }

    /// <summary>
    /// Clears the rows from the shared list after the base release.
    /// </summary>
    protected override void Release()
    {
        base.Release();
        m_diamondComponent.ClearItem();
    }

    /// <summary>
    /// Any existing loader is released first, so the following null check always creates a fresh
    /// AvatarLoading; the load-complete callback is attached before CreatPartner starts loading,
    /// and the target texture, depth and culling mask are set afterwards.
    /// </summary>
    private void CreateAvatar(int uiPlayerID)
    {
        if (avatarLoad != null)
        {
            avatarLoad.Release();
            avatarLoad = null;
        }
        if (avatarLoad == null)
        {
            avatarLoad = new AvatarLoading();
        }
        avatarLoad.Init();
        avatarLoad.loadComplete = AvatarLoadComplete;
        avatarLoad.CameraTrans.localPosition = new Vector3(-0.9f, 0f, 2.02f);
        avatarLoad.CreatPartner(uiPlayerID, 0);
        avatarLoad.SetUITexture = tex_avatarIcon;
        avatarLoad.Depth = 18;
        avatarLoad.GetCamera.cullingMask = 133632;
    }

    /// <summary>
    /// Returns when the loader was released or has no object yet; otherwise sets the avatar's
    /// position and turns it to a fixed pose.
    /// </summary>
    private void AvatarLoadComplete()
    {
        if (avatarLoad == null || avatarLoad.avatarObj == null)
        {
            return;
        }
        avatarLoad.avatarObj.transform.localPosition = new Vector3(0, -0.77f, 5.34f);
        avatarLoad.avatarObj.transform.localRotation = Quaternion.Euler(new Vector3(0f, 201.06f, 0f));
    }

    /// <summary>
    /// Releasing and clearing the field makes a later AvatarLoadComplete callback return early.
    /// </summary>
    private void ReleaseAvatar()
    {
        if (avatarLoad != null)
        {
            avatarLoad.Release();
            avatarLoad = null;
        }
    }
}
