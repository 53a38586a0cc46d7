/*
 * Builds the sponsor panel: RechargeMediator opens it, pauses battle while it is shown, and fills
 * its tab list with shop entries filtered by ItemType. InitData picks a sponsor entry from the
 * persisted ForverData and builds either an item award or a TitleItemComponent. When that title is
 * claimed, the click handler advances SponsorID and calls InitData again to rebuild the award
 * area. WaitingMediator shows a waiting panel that Escape closes. GemComponent flies an icon along
 * a Bezier curve, then plays an explosion for a timed span. Callers must call Init before Update,
 * and Release once Update returns true.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//==============================================
/// <summary>
/// 单个充值档次可领取物品
/// </summary>
public class TitleItemComponent
{
    private CButton btn_title;
    private CUITexture tex_title;//充值档次
    private CUITexture tex_titleBg;
    private CLabel lab_state;
    /// <summary>
    /// Written by SetState; OnClickTitle acts only when it is GetAward.
    /// </summary>
    private eTotalRechargeType m_state;
    /// <summary>
    /// Stored by SetTitleInfo even when no config exists for it; OnClickTitle then finds no content
    /// and does nothing.
    /// </summary>
    private int m_titleID;
    /// <summary>
    /// Created only by SetNpc, so SetPos has no effect until SetNpc has run.
    /// </summary>
    private NpcNameUpdatePos m_npcPos;
    private CPanel m_panel;

    /// <summary>
    /// Adds one "component_title_item" to the parent list. isAward switches the button's
    /// BoxCollider, so with false no click can reach OnClickTitle.
    /// </summary>
    public TitleItemComponent(CDynamicComponent parent,bool isAward)
    {
        m_panel = parent.AddItem("component_title_item");
        SetScale(1.0f);

        btn_title = m_panel.GetElementBase("(Button)component_title") as CButton;
        btn_title.SetClickDelegate(OnClickTitle);
        BoxCollider box = btn_title.ElementObj.GetComponent<BoxCollider>();
        if (isAward == true)
        {
            box.enabled = true;
        }
        else
        {
            box.enabled = false;
        }

        tex_title = m_panel.GetElementBase("(Texture)title") as CUITexture;
        tex_titleBg = m_panel.GetElementBase("(Texture)titlebg") as CUITexture;
        lab_state = m_panel.GetElementBase("(Label)state") as CLabel;
        // The label stays empty until SetState is called.
        lab_state.Text = string.Empty;
    }
    public void SetScale(float scale)
    {
        // Uniform scale; the constructor resets it to 1.
        m_panel.ElementObj.transform.localScale = Vector3.one * scale;
    }

    /// <summary>
    /// Claims the title only in GetAward state and only when its config exists. It increments
    /// SponsorID, equips the title via TitleID, rebuilds the award area through InitData (which
    /// discards this component), and refreshes the name shown over the player.
    /// </summary>
    void OnClickTitle(CButton button)
    {
        if (m_state == eTotalRechargeType.GetAward)
        {
            TitleContent temp = HolderManager.m_TitleHolder.GetStaticInfo(m_titleID);
            if (null != temp)
            {
                AvatarForeverData data = SingletonObject<AvatarDataManager>.GetInst().ForverData;
                // The increment must come before InitData. With TotalPayState 2, SponsorID goes
                // from 1002 to 1003 and InitData then loads entry 1003. In any other state
                // InitData overwrites it with 1001.
                data.SponsorID++;

                Common.ShowTip(4900058, Color.green);
                SingletonObject<AvatarDataManager>.GetInst().ForverData.TitleID = m_titleID;
                SingletonObject<RechargeMediator>.GetInst().InitData();
                SingletonObject<TitleNameMediator>.GetInst().SetName(SingletonObject<CPlayer>.GetInst().gameObject);
            }
        }
    }
    /// <summary>
    /// 设置状态 0未领取/已领取 1可领取
    /// </summary>
    public void SetState(eTotalRechargeType state)
    {
        m_state = state;
        switch (m_state)
        {
            case eTotalRechargeType.None:
            case eTotalRechargeType.Finished:
                {
                    // Removes a particle that an earlier GetAward state may have left on the
                    // title.
                    tex_title.ReleaceParticle(eObjectDestroyType.Memory);
                    lab_state.Text = "[ffffff]" + Common.GetText(5700016) + "[-]";
                }
                break;
            case eTotalRechargeType.GetAward:
                {
                    tex_title.CreateParticle(10002706, LoadCanAwardEffectCompleted);//可领取成就特效
                    lab_state.Text = "[22ff22]" + Common.GetText(2921011) + "[-]";
                }
                break;
        }
    }
    /// <summary>
    /// Loads the title icon. A BgIcon of "0" clears the background texture instead of loading one.
    /// A nonzero EffectID adds a particle to the background, which LoadEffectCompleted then sets
    /// up.
    /// </summary>
    public void SetTitleInfo(int nTitleID)
    {
        m_titleID = nTitleID;

        TitleContent tempContent = HolderManager.m_TitleHolder.GetStaticInfo(nTitleID);
        if (tempContent == null)
        {
            return;
        }
        UITool.LoadIconTexture(tex_title, tempContent.Icon, eResType.Title, null);
        if (tempContent.BgIcon.Equals("0"))
        {
            tex_titleBg.texture = null;
        }
        else
        {
            UITool.LoadIconTexture(tex_titleBg, tempContent.BgIcon, eResType.Title, null);
        }
        if (tempContent.EffectID != 0)
        {
            tex_titleBg.CreateParticle((uint)tempContent.EffectID, LoadEffectCompleted);
        }
    }
    /// <summary>
    /// 可领取称号成就特效处理回调
    /// </summary>
    void LoadCanAwardEffectCompleted(params object[] args)
    {
        // The effect may not be loaded, so each link of the chain is checked. The render-queue
        // component is reused or added, its depth is set one above the texture so the particle
        // draws over it, and the effect is stretched to the fixed scale.
        if (tex_title != null && tex_title.EffectObj != null && tex_title.EffectObj.EffectObj != null)
        {
            UIParticleRenderQuquq tempPaticle = tex_title.EffectObj.EffectObj.GetComponent<UIParticleRenderQuquq>();
            if (tempPaticle == null)
                tempPaticle = tex_title.EffectObj.EffectObj.AddComponent<UIParticleRenderQuquq>();

            tempPaticle.Depth = tex_title.Depth + 1;
            tempPaticle.enabled = true;

            tex_title.EffectObj.EffectObj.transform.localScale = new Vector3(2.74f, 1.38f, 1);
        }
    }
    /// <summary>
    /// 称号特效处理回调
    /// </summary>
    void LoadEffectCompleted(params object[] args)
    {
        // Same setup as the title effect, but on the background, at unit scale and pushed down by
        // a fixed offset.
        if (tex_titleBg != null && tex_titleBg.EffectObj != null && tex_titleBg.EffectObj.EffectObj != null)
        {
            UIParticleRenderQuquq tempPaticle = tex_titleBg.EffectObj.EffectObj.GetComponent<UIParticleRenderQuquq>();
            if (tempPaticle == null)
                tempPaticle = tex_titleBg.EffectObj.EffectObj.AddComponent<UIParticleRenderQuquq>();

            tempPaticle.Depth = tex_titleBg.Depth + 1;
            tempPaticle.enabled = true;

            tex_titleBg.EffectObj.EffectObj.transform.localScale = Vector3.one;
            tex_titleBg.EffectObj.EffectObj.transform.localPosition = new Vector3(0f, -194.16f, 0);
        }
    }
    /// <summary>
    /// Uses o's world position at call time; later moves need SetPos. Height is the
    /// CharacterController height plus 0.5 (1.8 gives 2.3), or 2 when o has no controller.
    /// </summary>
    public void SetNpc(GameObject o)
    {
        Vector3 post = o.transform.position;

        m_npcPos = m_panel.ElementObj.GetComponent<NpcNameUpdatePos>();
        if (m_npcPos == null)
        {
            m_npcPos = m_panel.ElementObj.AddComponent<NpcNameUpdatePos>();
        }
        CharacterController cc = o.GetComponent<CharacterController>();
        if (cc != null)
        {
            m_npcPos.npcHightFix = cc.height + 0.5f;
        }
        else
        {
            m_npcPos.npcHightFix = 2f;
        }
        m_npcPos.npcPos = post;
        m_npcPos.panel = m_panel;
        m_npcPos.bSaveFrist = true;
        m_npcPos.worldCamera = SingletonObject<CCamera>.GetInst().GetCamera();
    }
    /// <summary>
    /// Updates the tracked position only after SetNpc has created the tracker.
    /// </summary>
    public void SetPos(Vector3 pos)
    {
        if (m_npcPos != null)
        {
            m_npcPos.npcPos = pos;
        }
    }
}
//================================
public class RechargeMediator : ResourceMediator
{
    public static RechargeMediator GetInst() { return SingletonObject<RechargeMediator>.GetInst(); }
    CButton btn_back;
    CUITexture tex_titleBg;
    CTabButton tb_diamond;
    CTabButton tb_red;
    CDynamicComponent m_diamondComponent;
    /// <summary>
    /// The mediator closed by OpenFromMediator; OnClickBack reopens it when m_closeFromMediator is
    /// set.
    /// </summary>
    BaseMediator m_fromMediator;
    bool m_closeFromMediator;
    CSprite spr_allBg;
    GameObject m_goRecharge;
    UIPanel m_rechargePanel;
    CLabel lab_totalPay;//充值总人数文字描述
    RechargeItemComponent m_itemComponent;
    TitleItemComponent m_titleComponent;
    CDynamicComponent m_awardParent;//奖励物品parent
    CButton btn_viewDetail;//查看详情 的按钮
    /// <summary>
    /// Passes the panel name and the component prefabs this panel instantiates, including those
    /// used by the award and tab lists.
    /// </summary>
    public RechargeMediator()
        : base("panel_ui_recharge", true, true, true, new[] { "(component)diamondbuy", "(component)diamondshop", "(component)redbuy", "component_recharge_item", "component_title_item" })
    {
    }
    /// <summary>
    /// Binds all controls, hides the detail button and switches off the gold, diamond and red
    /// displays. AdjustBgAndSoftClip must come last because it uses spr_allBg, m_rechargePanel and
    /// m_diamondComponent.
    /// </summary>
    protected override void AddEvent()
    {
        base.AddEvent();

        btn_back = panel.GetElementBase("(Button)back") as CButton;
        btn_back.SetClickDelegate(OnClickBack);
        tex_titleBg = panel.GetElementBase("(Texture)gifttitle") as CUITexture;
        tb_diamond = panel.GetElementBase("(TabButton)recharge") as CTabButton;
        tb_diamond.SetStateChange(OnDiamondStateChange);
        tb_red = panel.GetElementBase("(TabButton)recharge2") as CTabButton;
        tb_red.SetStateChange(OnRedStateChange);
        m_diamondComponent = panel.GetElementBase("(DynamicComponent)diamond") as CDynamicComponent;
        spr_allBg = panel.GetElementBase("(Sprite)allbg") as CSprite;
        m_goRecharge = panel.FindChild("main/recharge");
        // A UIPanel is added when missing, so baseClipRegion and SetPanelClip always have a panel
        // to work on.
        m_rechargePanel = m_goRecharge.GetComponent<UIPanel>();
        if (m_rechargePanel == null)
            m_rechargePanel = m_goRecharge.AddComponent<UIPanel>();

        lab_totalPay = panel.GetElementBase("(Label)totalpay") as CLabel;
        m_awardParent = panel.GetElementBase("(DynamicComponent)item") as CDynamicComponent;
        btn_viewDetail = panel.GetElementBase("(Button)view") as CButton;
        btn_viewDetail.SetClickDelegate(OnClickViewDetail);
        btn_viewDetail.SetActive(false);
        SetGoldEnable(false);
        SetDiamondEnable(false);
        SetRedDiamondEnable(false);
        AdjustBgAndSoftClip();
    }
    /// <summary>
    /// 充值档次软遮罩
    /// </summary>
    void AdjustBgAndSoftClip()
    {
        // Background and clip region take the full screen width at fixed heights. dis is half the
        // width beyond 1024: on a 1280-wide screen dis is 128, so the list moves 128 to the left.
        Vector2 size = SingletonObject<UIManager>.GetInst().GetScreenSize();
        spr_allBg.SetSpriteSize(new Vector2(size.x, 460.0f)); //非18:9全面屏横向适配
        m_rechargePanel.baseClipRegion = new Vector4(0, -157.8f, size.x, 455.8f);
        
        float dis = ((size.x - 1024.0f) / 2.0f);
        m_diamondComponent.LocalPosition = new Vector3(-dis, 0, 0);
    }
    /// <summary>
    /// Always clears the stored caller, but reopens it only if OpenFromMediator had closed it.
    /// </summary>
    void OnClickBack(CButton button)
    {
        Close();
        if (m_fromMediator != null && m_closeFromMediator)
        {
            // 继续打开
            m_fromMediator.Open();
        }
        m_fromMediator = null;
    }
    void OnClickViewDetail(CButton button)
    {
     
    }
    protected override void ResetLabelLanguage()
    {
        base.ResetLabelLanguage();
        // Each caption is set only for a control that has already been bound.
        if (tb_diamond != null)
        {
            tb_diamond.Text = Common.GetText(2900002);
        }
        if (tb_red != null)
        {
            tb_red.Text = Common.GetText(2900009);
        }
		if( btn_viewDetail != null )
		{
			btn_viewDetail.Text = Common.GetText(2900018);
		}
    }

    /// <summary>
    /// Loads the header art, starts the blur and selects the diamond tab. In battle it pauses
    /// avatar movement and the scene, which Close undoes. InitData then builds the award area.
    /// </summary>
    protected override void UpdatePanel()
    {
        base.UpdatePanel();

        UITool.LoadIconTexture(tex_titleBg, "floor_huodong", eResType.Public, null, false);
        OpenEffect();
        tb_diamond.ToggleValue = true;

        if (ClientMain.GetInst().GetCurrentState() == eGameState.Battle)
        {
            SingletonObject<Avatar>.GetInst().PauseAvatarMove(true);
            SingletonObject<BattleScene>.GetInst().Pause(true);
        }
        InitData();
    }
    /// <summary>
    /// 更新充值档次奖励数据
    /// </summary>
    public void InitData()
    {
        // Dropping the old components and items lets repeated calls, such as the one from
        // OnClickTitle, rebuild cleanly.
        m_itemComponent = null;
        m_titleComponent = null;
        m_awardParent.ClearItem();
        byte state = SingletonObject<AvatarDataManager>.GetInst().ForverData.TotalPayState;
        int payNum = SingletonObject<AvatarDataManager>.GetInst().ForverData.TotalPay;
        int advNum = SingletonObject<AvatarDataManager>.GetInst().ForverData.TotalAdvertisingSponsor;
        int sponsorID = 0;
        if (state == 2) //继续赞助
        {
            sponsorID = SingletonObject<AvatarDataManager>.GetInst().ForverData.SponsorID;
            if (sponsorID == 0)
                sponsorID = 1002;
        }
        else//第一次赞助
            sponsorID = 1001;

        SingletonObject<AvatarDataManager>.GetInst().ForverData.SponsorID = sponsorID;
        SponsorContent tempContent = HolderManager.m_SponsorHolder.GetStaticInfo(sponsorID);
        if (tempContent != null)
        {
            Common.SetStaticLabel(panel, "(Label)title1", tempContent.Title1);
            Common.SetStaticLabel(panel, "(Label)title2", tempContent.Title2);

            if (tempContent.AwardType == 2) //物品
            {
                m_itemComponent = new RechargeItemComponent(m_awardParent);
                // For this award ID the state byte is used directly (0 None, 1 GetAward, anything
                // else Finished) instead of the payment count.
                if (tempContent.AwardList[0] == 41900108)// 仙灵之证 特殊物品需要区分
                {
                    if (state == 0)
                        m_itemComponent.SetState(eTotalRechargeType.None);
                    else if (state == 1)
                        m_itemComponent.SetState(eTotalRechargeType.GetAward);
                    else
                        m_itemComponent.SetState(eTotalRechargeType.Finished);
                }
                else
                {
                    // Paid and ad sponsors are summed: 3 + 2 against a SponsorNum of 5 gives
                    // GetAward.
                    if (payNum + advNum >= tempContent.SponsorNum)
                    {
                        m_itemComponent.SetState(eTotalRechargeType.GetAward);
                    }
                    else
                    {
                        m_itemComponent.SetState(eTotalRechargeType.None);
                    }
                }
                m_itemComponent.SetItemInfo(tempContent.AwardList[0], (int)tempContent.AwardList[1]);
            }
            else if (tempContent.AwardType == 3) //称号
            {
                m_titleComponent = new TitleItemComponent(m_awardParent, true);
                if (payNum + advNum >= tempContent.SponsorNum)
                {
                    m_titleComponent.SetState(eTotalRechargeType.GetAward);
                }
                else
                {
                    m_titleComponent.SetState(eTotalRechargeType.None);
                }
                m_titleComponent.SetTitleInfo((int)tempContent.AwardList[0]);
            }
            m_awardParent.RepositionNow();

            tex_titleBg.SetActive(true);
        }
        else
        {
            tex_titleBg.SetActive(false);
        }
        // When an item ad can be played, or ad sponsors already exist, the combined total and the
        // ad count are shown; otherwise only the paid count is shown.
        if (SingletonObject<SDKManager>.GetInst().IsCanPlayItemAd() || advNum > 0)
        {
            lab_totalPay.Text = Common.GetTextS(4900034, payNum + advNum, advNum);
        }
        else
        {
            lab_totalPay.Text = Common.GetTextS(4900011, payNum);
        }
    }
    public override void OpenEffect()
    {
        // The blur is created only if the perspective UI camera exists; Close removes it by type.
        Camera camera = SingletonObject<UIManager>.GetInst().GetCamera(eUICameraType.PerspectiveOne);
        if (null != camera)
        {
            SingletonObject<ImageEffectManager>.GetInst().CreateImageEffect(
                new ImageEffectParamFastBlur(camera, 1, 3, 0.25f), 19);
        }
    }
    public override void Close(CButton source = null)
    {
        base.Close(source);
        SingletonObject<ImageEffectManager>.GetInst().CloseEffect(eImageEffect.FastBlur);
        // The red tab is switched on during close; both tab handlers return without building
        // entries while mediatorState is Close.
        tb_red.ToggleValue = true;

        if (ClientMain.GetInst().GetCurrentState() == eGameState.Battle)
        {
            SingletonObject<Avatar>.GetInst().PauseAvatarMove(false);
            SingletonObject<BattleScene>.GetInst().Pause(false);
        }
    }
    protected override void Release()
    {
        base.Release();
        // Both dynamic lists are emptied when the panel's resources go.
        m_diamondComponent.ClearItem();
        m_awardParent.ClearItem();
    }

    /// <summary>
    /// When the tab turns on, the list is rebuilt from shop entries with ItemType 1 and the clip
    /// offset is reset to the origin. Entries follow dictionary order, and each component attaches
    /// itself to m_diamondComponent, so the local variable is not needed.
    /// </summary>
    void OnDiamondStateChange(CTabButton tabButton, bool state)
    {
        if (mediatorState == eBaseMediatorState.Close)
            return;

        if (state == true)
        {
            m_diamondComponent.ClearItem();
            Common.SetPanelClip(m_rechargePanel, new Vector3(0.0f, 0.0f, 0.0f));
            Dictionary<int, ShopContent> shopList = HolderManager.m_ShopHolder.GetDict();
            foreach (KeyValuePair<int, ShopContent> item in shopList)
            {
                if (item.Value.ItemType == 1)
                {
                    RechargeComponent tempRecharge = new RechargeComponent(m_diamondComponent, item.Key);
                }
            }
            m_diamondComponent.RepositionNow();
        }
    }
    /// <summary>
    /// Same as the diamond tab but for ItemType 11 with Recharge2Component. Both tabs share
    /// m_diamondComponent, so switching tabs replaces the list.
    /// </summary>
    void OnRedStateChange(CTabButton tabButton, bool state)
    {
        if (mediatorState == eBaseMediatorState.Close)
            return;

        if (state == true)
        {
            m_diamondComponent.ClearItem();
            Common.SetPanelClip(m_rechargePanel, new Vector3(0.0f, 0.0f, 0.0f));
            Dictionary<int, ShopContent> shopList = HolderManager.m_ShopHolder.GetDict();
            foreach (KeyValuePair<int, ShopContent> item in shopList)
            {
                if (item.Value.ItemType == 11)
                {
                    Recharge2Component tempRecharge = new Recharge2Component(m_diamondComponent, item.Key);
                }
            }
            m_diamondComponent.RepositionNow();
        }
    }

    /// <summary>
    /// Empty overrides, so clicking gold or diamond on this panel does nothing.
    /// </summary>
    protected override void OnClickGold(CButton button)
    {
    }
    protected override void OnClickDiamond(CButton button)
    {
    }
    /// <summary>
    /// With closeFromMediator true the caller closes now and OnClickBack reopens it; with false the
    /// caller stays open and is not reopened.
    /// </summary>
    public void OpenFromMediator(BaseMediator bm, bool closeFromMediator = true)
    {
        m_fromMediator = bm;
        m_closeFromMediator = closeFromMediator;
        if (m_fromMediator != null && closeFromMediator)
        {
            m_fromMediator.Close();
        }
        Open();
    }
}
//==============================================
public class WaitingMediator : BaseMediator
{
    public WaitingMediator()
        : base("panel_ui_waiting", null)
    {}
    protected override void ResetLabelLanguage()
    {
        base.ResetLabelLanguage();
        Common.SetStaticLabel(panel, "(Label)info", 9000013);
    }

    /// <summary>
    /// GetKey is true on every frame the key is held, so Close may be called on more than one
    /// frame.
    /// </summary>
    public override void Update()
    {
        base.Update();
        if (Input.GetKey(KeyCode.Escape))
        {
            Close();
        }
    }
}

public class GemComponent
{
    private enum State
    {
        fly,
        bomb,
        Release,
    }

    public enum Type
    {
        red,
        green,
        yellow
    };

    private CDynamicComponent mCDynamicComponent;
    private CPanel mPanel;


    private Bezier mBezier = null;
    private Timer mTimer = new Timer();
    private float mIndex = 0;
    /// <summary>
    /// Shared by all gems and added to each step along the curve.
    /// </summary>
    public static float mSpeed = 0;
    private CSound mSound;
    private State mState;
    private Transform gemTran;
    /// <summary>
    /// Shared explosion length, 0.41 until the first constructor replaces it with the configured
    /// Time. After that the lookup is skipped unless that Time is also 0.41.
    /// </summary>
    private static float mTime = 0.41f;

    /// <summary>
    /// Places the gem at the icon's world position. A fresh prefab with no children gets a copy of
    /// the icon as its child. A reused one reactivates its child (hidden during bomb) and takes the
    /// icon's texture. It then creates the flight sound and trail particle.
    /// </summary>
    public GemComponent(CDynamicComponent mComponent, CUITexture mIcon)
    {
        mCDynamicComponent = mComponent;
        mPanel = mComponent.AddItem("component_gem");
        mPanel.ElementObj.transform.position = mIcon.ElementObj.transform.position;
        if (mPanel.ElementObj.transform.childCount == 0)
        {
            NGUITools.AddChild(mPanel.ElementObj, mIcon.ElementObj);
            gemTran = mPanel.ElementObj.transform.GetChild(0);
        }
        else
        {
            gemTran = mPanel.ElementObj.transform.GetChild(0);
            if (null == gemTran)
            {
                MyLog.LogError("Error : null reference");
                return;
            }
            gemTran.gameObject.SetActive(true);
            UITexture texture = mPanel.ElementObj.GetComponentInChildren<UITexture>();
            if (texture != null)
                texture.mainTexture = mIcon.texture;
        }
        mSound = SingletonObject<CMusicManager>.GetInst().CreateUISound(1181);
        mPanel.CreateParticle(10001704, null);
        if (mTime != 0.41f)
            return;
        //获取元素爆炸声音的时间
        UIEffectContent cont = HolderManager.m_UIEffectHolder.GetStaticInfo(10001703);
        if (cont != null)
            mTime = cont.Time;
    }
    /// <summary>
    /// 初始化元素贝兹曲线
    /// </summary>
    public void Init(Type mType)
    {
        Vector3 mOffset1 = LocalPosition;
        Vector3 tempOffset = new Vector3(5, -300, 0);
        mIndex = 0;
        if (mBezier == null)
            mBezier = new Bezier();
        switch (mType)
        {
            case Type.yellow:
                mBezier.Init(mOffset1, mOffset1 + new Vector3(250, -100, 0), tempOffset + new Vector3(-150, 200, 0), tempOffset);
                break;
            case Type.green:
                mBezier.Init(mOffset1, mOffset1 + new Vector3(300, -100, 0), tempOffset + new Vector3(-150, 200, 0), tempOffset);
                break;
            case Type.red:
                mBezier.Init(mOffset1, mOffset1 + new Vector3(130, -100, 0), tempOffset + new Vector3(-150, 200, 0), tempOffset);
                break;
        }
    }

    Vector3 LocalPosition
    {
        get { return mPanel.ElementObj.transform.localPosition; }
        set { mPanel.ElementObj.transform.localPosition = value; }
    }

    /// <summary>
    /// Stops the effects, removes the panel and nulls it, so later calls do nothing.
    /// </summary>
    public void Release()
    {
        if(mPanel != null)
        {
            mPanel.ReleaceParticle();
            if (mSound != null)
            {
                mSound.Stop();
            }

            mCDynamicComponent.RemoveItem(mPanel);

            mPanel = null;
            mCDynamicComponent = null;
        }
    }

    /// <summary>
    /// Returns true only when the gem is ready for Release. In fly state, each call moves it and
    /// adds 0.05 plus mSpeed to mIndex, about 20 calls at mSpeed 0. At 1 or more it switches to the
    /// explosion particle, hides the gem and starts the mTime timer. Once the timer expires the
    /// state becomes Release.
    /// </summary>
    public bool Update()
    {
        switch (mState)
        {
            case State.fly:
                {
                    // The point is evaluated before the increment, so the curve is sampled only at
                    // values below 1.
                    Vector3 position = mBezier.GetPointAtTime(mIndex);
                    LocalPosition = position;
                    mIndex += 0.05f + mSpeed;
                    if (mIndex >= 1)
                    {
                        mState = State.bomb;
                        mPanel.ReleaceParticle();
                        mPanel.CreateParticle(10001703, null);
                        mTimer.SetTimer(mTime);
                        gemTran.gameObject.SetActive(false);
                    }
                }
                return false;
          case State.bomb:
                {
                    if (mTimer.IsExpired())
                    {
                        mState = State.Release;
                    }
                }
                return false;
          case State.Release:
                return true;
        }
        return true;
    }
}
