/*
 * Shows a scrolling list of mission cards with a refresh button and a reward-progress tip, over a
 * blurred background. UpdatePanel tweens the panel in, turns on the blur and calls
 * CreateMissionList. CreateMissionList picks a start index and sets m_bCreatCard. Update then
 * builds one MissionComponent, and a 0.01 s callback advances currentIndex and sets the flag
 * again. This repeats until index MaxShowTargetNum - 1, when the scroll view is turned on and
 * handed the cards and the full mission list for recycling. Close and RefreshMission both clear
 * the cards and reset the creation state through ReSetDelayCreate.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MissionMediator:ResourceMediator
{
    private CButton btn_back;
    private CDynamicComponent missionDynamic;
    private CUITexture titleTexture;
    private CLabel lab_costDiamond;

    private CButton btn_refresh;
    private CLabel lab_tip;
    private CUITexture tex_box;
    private CButton btn_explain;

    private MissionScorllView scrollView;
    private UIPanel mUIPanel;

    // 当前创建的index
    int currentIndex = 0;
    int m_maxTargetCount = 0;   //最多可创建的战斗数量
    bool m_bCreatFinished = false;    //卡牌创建完毕
    bool m_bCreatCard = false;
    List<MissionComponent> missionComponents = new List<MissionComponent>();
    bool m_bAwollGet = false;

    /// <summary>
    /// Subtracted, together with 90, from twice the list's local y to get the spring target used in
    /// UpdatePanel and RefreshMission.
    /// </summary>
    float m_Spacing = 24;
    float m_delayTime = 0.01f;
    /// <summary>
    /// Handle returned by UnityCallBackManager.AddCallBack; nonzero means a delayed creation step
    /// may still be pending, so it is removed before a new one is scheduled and on close.
    /// </summary>
    uint m_targetCreatIndex = 0;  //创建卡牌的索引

    int m_maxMissionCount = 0;

    int m_centerIndex;
    int MaxShowNum = 6;

    /// <summary>
    /// Caps how many MissionComponent cards are built; the creation chain stops once currentIndex
    /// reaches MaxShowTargetNum - 1.
    /// </summary>
    public int MaxShowTargetNum = 6;
    List<MissionData> missionList = new List<MissionData>();

    public MissionMediator()
        : base("panel_ui_mission", false, true, false, new string[] { "component_mission" })
    {

    }

    protected override void UpdatePanel()
    {
        Vector3 enter = new Vector3(xPercentage * Screen.width, yPercentage * Screen.height); //中间
        // Tweens the panel to the screen point given by the percentages; OnMoveFinished unlocks
        // NGUI events when it ends.
        StartTweenAnim(panel.ElementObj, enter, Vector3.one, AnimationCurveTool.CurveBaseType.LinerCurve, true, OnMoveFinished);

        base.UpdatePanel();

        // Springs the scroll view to twice the list's absolute local y, minus 90 and m_Spacing, at
        // strength 50; the scroll view stays disabled until OnDelayCreatCallBack turns it on after
        // the last card.
        SpringPanel.Begin(scrollView.transform.gameObject, new Vector3(0, Mathf.Abs(missionDynamic.ElementObj.transform.localPosition.y * 2) - 90 - m_Spacing), 50);
        scrollView.enabled = false;
        UITool.LoadIconTexture(titleTexture, "title_ration", eResType.Public);

        CreateImageEffect();
        //重绘战斗任务
        CreateMissionList();

        // The shown cost of 50 matches the 50 diamonds that OnClickRefresh checks and deducts.
        lab_costDiamond.Text = 50.ToString();
        ItemContent template = HolderManager.m_ItemHolder.GetStaticInfo(43000018);
        if (template != null)
        {
            UITool.LoadIconTexture(tex_box, template.m_icon, eResType.ItemOrEquip, null, true);
        }

        UpdateMissionAward();
    }

    public void UpdateMissionAward()
    {
       
        // Formats text 3100003 with MissionNum followed by "/10", so 3 missions gives "3/10".
        lab_tip.Text = Common.GetTextS(3100003u, SingletonObject<AvatarDataManager>.GetInst().ForverData.MissionNum + "/10");
       
    }

    public void CreateImageEffect()
    {
        Camera camera = SingletonObject<UIManager>.GetInst().GetCamera(eUICameraType.OrthographicOne);
        // The blur is registered under the MISSION_PANEL id on the orthographic UI camera, and
        // OnCloseFinished removes it through CloseEffect(FastBlur).
        SingletonObject<ImageEffectManager>.GetInst().CreateImageEffect(new ImageEffectParamFastBlur(camera, 1, 3.0f, 0.25f), (int)eUIMediator.MISSION_PANEL);
    }

    void OnMoveFinished()
    {
        SingletonObject<UIManager>.GetInst().IsLockNGUIEvent(false);
    }

    protected override void AddEvent()
    {
        base.AddEvent();

        btn_back = panel.GetElementBase("(Button)back") as CButton;
        btn_back.SetClickDelegate(OnCloseButton, 0, false, false);

        missionDynamic = panel.GetElementBase("(DynamicComponent)missionlist") as CDynamicComponent;
        titleTexture = panel.GetElementBase("(Texture)texttipsbg") as CUITexture;


        lab_costDiamond = panel.GetElementBase("(Label)diamondnum") as CLabel;
     
        btn_refresh = panel.GetElementBase("(Button)refresh") as CButton;
        btn_refresh.SetClickDelegate(OnClickRefresh);

        btn_explain = panel.GetElementBase("(Button)explain") as CButton;
        btn_explain.SetClickDelegate(OnClickExplain);

        lab_tip = panel.GetElementBase("(Label)tip") as CLabel;
        tex_box = panel.GetElementBase("(Texture)box") as CUITexture;

        GameObject go = panel.GetUIPanel.root.gameObject;
        // Stays 0 when there is no AnchorCamera, which gives a clip height of -90 and puts the
        // grid at y 90 below.
        float uiScale = 0.0f;
        AnchorCamera anchorCamera = go.transform.Find("UICamera").GetComponent<AnchorCamera>();
        if (anchorCamera != null)
        {
            Vector3 fullScreenSale = anchorCamera.GetFullScreenScale();
            // Converts the full-screen scale into the local space of the panel's parent, so y is
            // the screen height in the same units as the clip region.
            fullScreenSale = anchorCamera.WorldScaleToLoaclScale(panel.GetUIPanel.transform.parent, fullScreenSale);
            uiScale = fullScreenSale.y;
        }

        scrollView = missionDynamic.ElementObj.transform.parent.GetComponent<MissionScorllView>();
        // The setup below runs only when the component is first added; a MissionScorllView that
        // already exists keeps its earlier settings.
        if (scrollView == null)
        {
            scrollView = missionDynamic.ElementObj.transform.parent.gameObject.AddComponent<MissionScorllView>();
            scrollView.movement = UIScrollView.Movement.Vertical;
            scrollView.disableDragIfFits = true;
            scrollView.showScrollBars = UIScrollView.ShowCondition.Always;
            scrollView.DynamicComponent = missionDynamic.ElementObj.transform;
            mUIPanel = scrollView.transform.GetComponent<UIPanel>();
            // The clip region is the full height minus 90, and the grid is moved down by half the
            // height plus 90 so the first card starts near the top of the clipped area.
            mUIPanel.baseClipRegion = new Vector4(0, 0, 3000, uiScale - 90);
            mUIPanel.clipOffset = new Vector2(0, -44);
            mUIPanel.clipSoftness = new Vector2(4, 10);
            missionDynamic.CDynamicUIGrid.transform.localPosition = new Vector3(0, -uiScale / 2 + 90, 0);
        }

        //当要拖动的功能按钮挂载在面板上，不能响应面板的拖动，所以要添加这个功能
        Transform dragTouchTransform = panel.ElementObj.transform.Find("center/dragtouch");
        if (dragTouchTransform != null)
        {
            UIDragScrollView dragScrollView = dragTouchTransform.GetComponent<UIDragScrollView>();
            if (dragScrollView != null)
            {
                dragScrollView.scrollView = scrollView;
            }
        }
    }


    protected override void ResetLabelLanguage()
    {
        base.ResetLabelLanguage();
        Common.SetStaticLabel(panel, "(Label)title", 3100001);      //任务列表

        if (btn_refresh != null)
        {
            btn_refresh.Text = Common.GetText(2000203);            //刷新任务
        }


    }


    void OnClickRefresh(CButton button)
    {
        // Diamonds are deducted and the daily missions are regenerated only when CheckDiamond
        // accepts the -50 change.
        if (SingletonObject<AvatarDataManager>.GetInst().CheckDiamond(-50,this))
        {
            SingletonObject<AvatarDataManager>.GetInst().AddDiamond(-50);
            SingletonObject<MissionManager>.GetInst().RefreshMissionEveryday();
        }
    }

    void OnClickExplain(CButton button)
    {
        SingletonObject<RuleMediator>.GetInst().SetRule(Common.GetText(3100002));
    }

    public void RefreshMission()
    {
        // Unlocks events and clears the old cards and creation state first, so the new build
        // starts at index 0; unlike UpdatePanel, it leaves the title, blur and tip untouched.
        OnMoveFinished();
        missionDynamic.ClearItem();
        missionComponents.Clear();
        ReSetDelayCreate();

        Vector3 enter = new Vector3(xPercentage * Screen.width, yPercentage * Screen.height); //中间
        StartTweenAnim(panel.ElementObj, enter, Vector3.one, AnimationCurveTool.CurveBaseType.LinerCurve, true, OnMoveFinished);

        base.UpdatePanel();

        SpringPanel.Begin(scrollView.transform.gameObject, new Vector3(0, Mathf.Abs(missionDynamic.ElementObj.transform.localPosition.y * 2) - 90 - m_Spacing), 50);
        scrollView.enabled = false;

        CreateMissionList();
    }


    public void CreateMissionList()
    {          
      
        Dictionary<int, MissionContent> temp = HolderManager.m_MissionHolder.GetDict();
        m_maxMissionCount = temp.Count;
        missionList = SingletonObject<AvatarDataManager>.GetInst().ForverData.MissionList;
        m_centerIndex = 0;
        int offset = 0;
        // The window start is m_centerIndex - MaxShowNum + min(reviseNum, 3) + 1; for example,
        // center 10 of 20 gives 10 - 6 + 3 + 1 = 8, a window of 8..13. Here m_centerIndex is 0, so
        // the test fails and offset stays 0.
        if (m_centerIndex >= MaxShowNum - 1)
        {
            int reviseNum = m_maxMissionCount - 1 - m_centerIndex;
            if (reviseNum >= 3)
            {
                offset = m_centerIndex - (MaxShowNum - 3) + 1;
            }
            else if(reviseNum >= 2)
            {
                offset = m_centerIndex - (MaxShowNum - 2) + 1;
            }
            else if(reviseNum >= 1)
            {
                offset = m_centerIndex - (MaxShowNum - 1) + 1;
            }
            else
            {
                offset = m_centerIndex - MaxShowNum + 1;
            }
        }
        else
        {
            offset = 0;
        }

        List<int> list = new List<int>();
        int endIndex = offset + MaxShowNum;

        for (int i = offset; i < endIndex; i++)
        {
            list.Add(i);
        }


        currentIndex = offset;                //开始创建的下标
        // When there are more missions than MaxShowNum, the count is cut to the window end.
        if (m_maxMissionCount > MaxShowNum)
        {
            m_maxMissionCount = endIndex;
        }

        // Arms Update to build the first card on its next call.
        m_bCreatCard = true;
    }

    public void ReSetDelayCreate()
    {
        m_bCreatCard = false;
        currentIndex = 0;
        m_maxTargetCount = 0;
        m_maxMissionCount = 0;
        m_bAwollGet = false;
        // Drag is turned off on any remaining cards until the creation chain finishes.
        SetDragScrollViewEnable(m_bAwollGet);
    }

    /// <summary>
    /// 按钮的开启或关闭
    /// </summary>
    /// <param name="benable"></param>
    public void SetDragScrollViewEnable(bool benable)
    {
        if (missionComponents != null)
        {
            for (int i = 0, imax = missionComponents.Count; i < imax; ++i)
            {
                missionComponents[i].SetDragScrollViewEnable(benable);
            }
        }
    }

    public override void Update()
    {
        base.Update();

        if (m_bCreatCard)
        {
            // The flag is cleared at once so that only one card is built per callback cycle.
            m_bCreatCard = false;
            MissionComponent item = null;
            // Both limits apply; with fewer missions than MaxShowTargetNum, later steps create
            // nothing.
            if (currentIndex < MaxShowTargetNum && currentIndex < missionList.Count)
            {
                item = new MissionComponent(this, panel, missionList[currentIndex]);
                item.SetMissionInfo();
                missionComponents.Add(item);
            }

            if (item != null)
            {
                // Rows are 145 units apart, the same step MissionScorllView.mItemWidth uses to
                // turn a y position back into a data index.
                item.GetTransform().localPosition = new Vector3(0, -145 * currentIndex, 0);
            }

            if (m_targetCreatIndex != 0)
            {
                SingletonObject<UnityCallBackManager>.GetInst().RemoveCallBack(m_targetCreatIndex);
            }

            // Schedules the next step after m_delayTime (0.01 s), first dropping any pending one
            // so only one chain runs.
            m_targetCreatIndex = SingletonObject<UnityCallBackManager>.GetInst().AddCallBack(m_delayTime, OnDelayCreatCallBack);
        }
    }

    void OnDelayCreatCallBack(params object[] args)
    {
        // Ends the chain at index 5 even when fewer cards exist, because empty steps still advance
        // currentIndex.
        if (currentIndex == MaxShowTargetNum - 1)
        {
            if (m_targetCreatIndex != 0)
            {
                SingletonObject<UnityCallBackManager>.GetInst().RemoveCallBack(m_targetCreatIndex);
            }
            m_bCreatFinished = true;
            scrollView.enabled = true;
            m_bAwollGet = true;
            SetDragScrollViewEnable(m_bAwollGet);
            // The scroll view receives the built cards and the whole mission list, so it can
            // rebind cards to later missions as they scroll.
            scrollView.Init(missionComponents, missionList);
        }
        else
        {
            currentIndex++;
            m_bCreatCard = true;
        }
        // Lays the grid out again after each step.
        missionDynamic.RepositionNow(true, false);
    }

    /// <summary>
    /// 关闭
    /// </summary>
    /// <param name="source"></param>
    public override void Close(CButton source = null)
    {
        OnCloseFinished();
    }

    private void OnCloseFinished()
    {
        OnMoveFinished();
        // Cancels a pending creation step so it cannot run after the cards are cleared.
        if (m_targetCreatIndex != 0)
        {
            SingletonObject<UnityCallBackManager>.GetInst().RemoveCallBack(m_targetCreatIndex);
        }
        SingletonObject<ImageEffectManager>.GetInst().CloseEffect(eImageEffect.FastBlur);
        missionDynamic.ClearItem();
        missionComponents.Clear();

        // The base close runs before the creation state is reset.
        base.Close(null);
        ReSetDelayCreate();

    }

    public CDynamicComponent MissionDynamic
    {
        get
        {
            return missionDynamic;
        }
    }

    /// <summary>
    /// 動畫創建完成，修改粒子特效深度
    /// </summary>
    /// <param name="args"></param>
    private void onCreatFinish(params object[] args)
    {
        // Expects a CSprite as the first argument; anything else makes the method do nothing.
        CSprite spr = args[0] as CSprite;
        if (spr != null && spr.EffectObj != null && spr.EffectObj.EffectObj != null)
        {
            UIParticleRenderQuquq particel = spr.EffectObj.EffectObj.GetComponent<UIParticleRenderQuquq>();
            if (particel == null)
            {
                particel = spr.EffectObj.EffectObj.AddComponent<UIParticleRenderQuquq>();
            }
            // One depth above the sprite, so the particle effect draws over it.
            particel.Depth = spr.Depth + 1;
        }
    }

    /// <summary>
    /// 返回
    /// </summary>
    /// <param name="button"></param>
    void OnCloseButton(CButton button)
    {
        if (button == null)
            return;

        this.Close();
        // Flips the finished flag instead of clearing it, then opens the home screen.
        m_bCreatFinished = !m_bCreatFinished;
        SingletonObject<HomeMainMediator>.GetInst().Open();
    }
}
