/*
 * Drives the exploration screen. On update, it loads the background, opens a blur and builds one
 * TanxianComponent per exploration entry in the player's data. Selecting a row calls SetData,
 * which fills in the target, description, first-clear rewards and remaining tries. The start
 * button sends the selected data to TanxianManager.EnterBattle. Close removes the blur, and
 * Release clears both item lists.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 探险主界面
/// </summary>
public class TanxianMediator : BaseMediator
{
    /// <summary>
    /// 返回
    /// </summary>
    private CButton btn_back;

    /// <summary>
    /// 主界面背景
    /// </summary>
    private CUITexture tex_bg;

    /// <summary>
    /// 探险关口组件
    /// </summary>
    private CDynamicComponent m_titleComponent;

    /// <summary>
    /// 奖励组件
    /// </summary>
    private CDynamicComponent m_awardComponent;

    /// <summary>
    /// 探险目标
    /// </summary>
    private CLabel lab_target;

    /// <summary>
    /// 探险描述
    /// </summary>
    private CLabel lab_describe;

    /// <summary>
    /// 剩余次数
    /// </summary>
    private CLabel lab_times;

    /// <summary>
    /// 开始探险
    /// </summary>
    private CButton btn_start;

    /// <summary>
    /// 当前选中的探险
    /// </summary>
    private int m_selectIndex = 0;

    /// <summary>
    /// 当前探险data
    /// </summary>
    private TanxianData m_currData;

    /// <summary>
    /// 滑动界面
    /// </summary>
    private UIScrollView m_scrollView;


    /// <summary>
    /// Holds the rows built by InitData; the list is cleared and rebuilt on each panel update.
    /// </summary>
    private List<TanxianComponent> m_tanxianList = new List<TanxianComponent>();

    /// <summary>
    /// "component_tanxian_select" is the prefab that each TanxianComponent adds to the list.
    /// </summary>
    public TanxianMediator() : base("panel_ui_tanxian", "component_tanxian_select", "(Button)component_award")
    {
    }


    /// <summary>
    /// 当前选择的列表里的第几个
    /// </summary>
    public int SelectIndex
    {
        // Written by a row when it becomes checked.
        set
        {
            m_selectIndex = value;
        }
    }

    protected override void AddEvent()
    {
        base.AddEvent();

        btn_back = panel.GetElementBase("(Button)back") as CButton;
        btn_back.SetClickDelegate(OnClickBack);

        tex_bg = panel.GetElementBase("(Texture)texttipsbg") as CUITexture;
        m_titleComponent = panel.GetElementBase("(DynamicComponent)tanxiancomponent") as CDynamicComponent;
        m_awardComponent = panel.GetElementBase("(DynamicComponent)awardcomponent") as CDynamicComponent;
        lab_target = panel.GetElementBase("(Label)target") as CLabel;
        lab_describe = panel.GetElementBase("(Label)describe") as CLabel;
        lab_times = panel.GetElementBase("(Label)lefttime") as CLabel;
        btn_start = panel.GetElementBase("(Button)start") as CButton;
        btn_start.SetClickDelegate(OnClickStart);

        // The scroll view is taken from the list's parent object and given to every row for drag
        // scrolling.
        m_scrollView = m_titleComponent.ElementObj.transform.parent.GetComponent<UIScrollView>();
    }

    protected override void ResetLabelLanguage()
    {
        base.ResetLabelLanguage();

        Common.SetStaticLabel(panel, "(Label)tanxianlist", 4800002);
        Common.SetStaticLabel(panel, "(Label)choiceequip", 4800001);
        Common.SetStaticLabel(panel, "(Label)award", 2300002);

        // btn_start is only assigned in AddEvent, so it is checked before use.
        if(btn_start != null)
        {
            btn_start.Text = Common.GetText(1800010);
        }
    }

    /// <summary>
    /// 点击返回
    /// </summary>
    /// <param name="button"></param>
    private void OnClickBack(CButton button)
    {
        // Opens the home screen after this panel closes.
        Close();
        SingletonObject<HomeMainMediator>.GetInst().Open();
    }

    /// <summary>
    /// 点击开始探险
    /// </summary>
    /// <param name="button"></param>
    private void OnClickStart(CButton button)
    {
        // Nothing happens until a row has supplied data through SetData.
        if(m_currData != null)
        {
            SingletonObject<TanxianManager>.GetInst().EnterBattle(m_currData);
        }
    }

    protected override void UpdatePanel()
    {
        base.UpdatePanel();

        UITool.LoadIconTexture(tex_bg, "title_ration", eResType.Public, null, false);

        OpenEffect();

        InitData();
    }

    /// <summary>
    /// 设置探险列表界面
    /// </summary>
    private void InitData()
    {
        List<TanxianData> tmpList = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.TanxianData;

        m_titleComponent.ClearItem();
        m_tanxianList.Clear();
        // Each row gets its position in the list as its index and 0 as the selected index, so the
        // first row starts checked. An empty list produces no rows and no data.
        for (int i = 0, length = tmpList.Count; i < length; i++)
        {
            TanxianComponent component = new TanxianComponent(m_titleComponent, m_scrollView, tmpList[i], i, 0);
            m_tanxianList.Add(component);
        }
        m_titleComponent.RepositionNow(true);
    }

    public override void OpenEffect()
    {
        // The blur is attached only when the OrthographicOne camera exists; Close removes it by
        // type.
        Camera m_FastBlurCamera = SingletonObject<UIManager>.GetInst().GetCamera(eUICameraType.OrthographicOne);
        if (null != m_FastBlurCamera)
        {
            ImageEffectParamFastBlur param = new ImageEffectParamFastBlur(m_FastBlurCamera, 1, 3, 0.25f);
            SingletonObject<ImageEffectManager>.GetInst().CreateImageEffect(param, 8);
        }
    }
    public override void Close(CButton source = null)
    {
        base.Close(source);

        SingletonObject<ImageEffectManager>.GetInst().CloseEffect(eImageEffect.FastBlur);
    }

    /// <summary>
    /// 设置当前选中的探险信息
    /// </summary>
    public void SetData(TanxianData data)
    {
        // The data is stored before the null check, so a null clears the selection and makes the
        // start button do nothing.
        m_currData = data;
        if(data == null)
        {
            return;
        }

        TanxianContent tmpContent = HolderManager.m_TanxianHolder.GetStaticInfo(data.TanxianID);
        // A missing table entry returns early and leaves the previous target, description and
        // tries labels on screen. A missing challenge entry does the same, but only after the
        // reward list has been cleared.
        if(tmpContent == null)
        {
            return;
        }

        lab_target.Text = Common.GetText(tmpContent.Target);

        lab_describe.Text = Common.GetText(tmpContent.Describe);

        m_awardComponent.ClearItem();
        ChallengeContent challengeContent = HolderManager.m_ChallengeHolder.GetStaticInfo(tmpContent.ChallengeID);
        if (challengeContent == null)
        {
            return;
        }
        for (int i = 0, length = challengeContent.FirstAward.Count;i < length;i++)
        {
            // Each FirstAward entry passes its first two values to SetItemInfo, and entries whose
            // first value is 0 are skipped.
            if (challengeContent.FirstAward[i].list[0]!=0)
            {
                ChallengeAward item = new ChallengeAward(m_awardComponent);
                item.SetItemInfo(challengeContent.FirstAward[i].list[0], challengeContent.FirstAward[i].list[1]);
            }
        }

        m_awardComponent.RepositionNow(true);

        int times = data.Times;
        // More than one try left is shown in green markup, and one or none in red.
        if (times > 1)
        {
            lab_times.Text = Common.GetTextS(4800003, "[22ff22] " + times + " [-]");
        }
        else
        {
            lab_times.Text = Common.GetTextS(4800003, "[ff2222] " + times + " [-]");
        }
    }

    protected override void Release()
    {
        base.Release();

        // Both dynamic lists are emptied when the panel is released.
        m_titleComponent.ClearItem();
        m_awardComponent.ClearItem();
    }
}
