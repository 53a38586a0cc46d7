/*
 * Shows up to three tarot cards from the player's tarot data and lets them be reset for diamonds.
 * Init groups the data by TarotID, creates one TarotComponent per distinct ID and fills in opened
 * cards. Unopened cards get SetBackground, with true only for the first of them. Init then arms
 * m_openTimer, and when it expires, Update calls OnClickItem on every card that is not open;
 * Update also refreshes the reset countdown every frame. A reset requires every card to report
 * IsBackGround false and the player to have 50 diamonds, and then the set is rebuilt through
 * TarotManager.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
///  塔罗牌相关界面
/// </summary>
public class TarotMediator : ResourceMediator
{
    private CButton btn_back;

    private CUITexture tex_title;

    private CButton btn_reset;

    private CLabel lab_resetPrice;//重制所需钻石

    private CLabel lab_resetTime;//重置时间

    private CDynamicComponent m_dynamicComponent;

    private Timer m_openTimer;

    public TarotMediator()
        : base("panel_ui_tarot", false, true, false, "component_tarot", "component_tarot_attr")
	{
    }

    /// <summary>
    /// Init fills this list without clearing it; OnClickReset and Close empty it before the cards
    /// are rebuilt.
    /// </summary>
    private List<TarotComponent> m_tarotList = new List<TarotComponent>();

    protected override void AddEvent()
    {
        base.AddEvent();

        btn_back = panel.GetElementBase("(Button)back") as CButton;
        btn_back.SetClickDelegate(OnClickBack);

        tex_title = panel.GetElementBase("(Texture)texttipsbg") as CUITexture;

        btn_reset = panel.GetElementBase("(Button)refresh") as CButton;
        btn_reset.SetClickDelegate(OnClickReset);

        lab_resetPrice = panel.GetElementBase("(Label)price") as CLabel;
        lab_resetTime = panel.GetElementBase("(Label)tips") as CLabel;

        m_dynamicComponent = panel.GetElementBase("(DynamicComponent)tarotcomponent") as CDynamicComponent;

        m_openTimer = new Timer();
    }

    void OnClickBack(CButton btn)
    {
        Close();
        SingletonObject<HomeMainMediator>.GetInst().Open();
    }

    private bool IsAllOpen()
    {
        // Returns false as soon as one card's IsBackGround returns true; an empty list counts as
        // all open.
        for (int i = 0; i < m_tarotList.Count; i++)
        {
            if(m_tarotList[i].IsBackGround())
            {
                return false;
            }
        }

        return true;
    }

    void OnClickReset(CButton btn)
    {
        // Shows text 2500023 in red and stops if any card still reports IsBackGround.
        if(!IsAllOpen())
        {
            SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(2500023), Color.red);
            return;
        }

        // The price checked here, the amount deducted below and the price label all use 50.
        if(!SingletonObject<AvatarDataManager>.GetInst().CheckDiamond(-50, this))
        {
            return;
        }

        // The existing cards are closed and removed before new tarot data is requested.
        foreach (TarotComponent item in m_tarotList)
        {
            item.Close();
        }
        m_tarotList.Clear();
        m_dynamicComponent.ClearItem();

        // AddDiamond(-50) runs only when CreateTarot returns true; if it returns false, the cards
        // stay cleared and no diamonds are deducted.
        if (SingletonObject<TarotManager>.GetInst().CreateTarot(false))
        {
            SingletonObject<AvatarDataManager>.GetInst().AddDiamond(-50);

            Init();
        }        
    }

    protected override void UpdatePanel()
    {
        base.UpdatePanel();

        UITool.LoadIconTexture(tex_title, "title_ration", eResType.Public, null, false);

        if (null != lab_resetPrice)
        {
            lab_resetPrice.Text = 50.ToString();
        }

        Init();
        OpenEffect();
    }

    /// <summary>
    /// 大界面初始化
    /// </summary>
    public void Init()
    {
        List<TarotData> tarotList = SingletonObject<AvatarDataManager>.GetInst().ForverData.TarotData;

        List<int> tmpList = new List<int>();
        // Keeps each TarotID once, in order of first appearance; for example, IDs 4, 4, 7, 9 give
        // the list 4, 7, 9.
        foreach (TarotData item in tarotList)
        {
            if(!tmpList.Contains(item.TarotID))
            {
                tmpList.Add(item.TarotID);
            }
        }

        m_dynamicComponent.ClearItem();
        bool first = false;
        // Creates at most three cards; with fewer distinct IDs, an error is logged and the loop
        // stops early.
        for (int i = 0; i < 3; i++)
        {
            if (i >= tmpList.Count)
            {
                Debug.LogError("tarotMediator tmpList.count = " + tmpList.Count);
                break;
            }

            TarotComponent tmpTarot = new TarotComponent(this, m_dynamicComponent, i, tmpList[i], tarotList);
            m_tarotList.Add(tmpTarot);
            // Only the first data entry with the card's ID decides whether the card is opened.
            foreach (TarotData item in tarotList)
            {
                if (item.TarotID == tmpList[i])
                {
                    if (item.IsOpen == 1)
                    {
                        tmpTarot.SetTarotInfo();
                        tmpTarot.SetAttr();
                        tmpTarot.SetPosition();
                    }
                    else
                    {
                        // The first unopened card gets SetBackground(true), and any later unopened
                        // cards get false.
                        if (!first)
                        {
                            tmpTarot.SetBackground(true);
                            first = true;
                        }
                        else
                        {
                            tmpTarot.SetBackground(false);
                        }                        
                    }
                    break;
                }
            }            
        }

        // Arms the timer that Update reads before acting on cards that are not open.
        m_openTimer.SetTimer(0.1f);
    }

    /// <summary>
    /// 只修改属性加成信息（如点击了雷霆一击）
    /// </summary>
    public void UpdateMultiAttr()
    {
        foreach (TarotComponent item in m_tarotList)
        {
            item.UpdateMultiAttr();
        }
    }

    public void SetNextOpen(int index)
    {
        // Enables the card after the given one; for example, 0 enables card 1, while an index of 2
        // or more selects nothing.
        index += 1;

        for (int i = 0; i < 3; i++)
        {
            if(i == index)
            {
                m_tarotList[i].SetCanOpen(true);
                break;
            }
        }
    }

    public override void OpenEffect()
    {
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

        foreach (TarotComponent item in m_tarotList)
        {
            item.Close();
        }
        m_tarotList.Clear();
        m_dynamicComponent.ClearItem();

        // Removes the blur opened in OpenEffect.
        SingletonObject<ImageEffectManager>.GetInst().CloseEffect(eImageEffect.FastBlur);
    }


    /// <summary>
    /// 重设语言表
    /// </summary>
    protected override void ResetLabelLanguage()
    {
        base.ResetLabelLanguage();
        Common.SetStaticLabel(panel, "(Label)title", 2500001);
        Common.SetStaticLabel(panel, "(Label)refresh", 2500002);
    }

    public override void Update()
    {
        base.Update();

        if(null != lab_resetTime)
        {
            // The countdown label is rewritten every frame from the timer manager.
            int leftTime = SingletonObject<CTimerManager>.GetInst().GetTarotLeftTime();
            lab_resetTime.Text = Common.GetText(2500022) + Common.TimeToString(leftTime);
        }

        // When the timer reports expiry, OnClickItem(null) is called for each card whose IsOpen
        // returns false.
        if(null != m_openTimer && m_openTimer.IsExpired(true))
        {
            for (int i = 0; i < m_tarotList.Count; i++)
            {
                if(!m_tarotList[i].IsOpen())
                {
                    m_tarotList[i].OnClickItem(null);
                }
            }
        }
    }
}
