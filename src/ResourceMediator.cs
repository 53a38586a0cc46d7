/*
 * Mediator base for panels with a resource bar, where gold, diamond and red diamond each appear
 * only when their constructor flag is set. AddEvent finds the button for each shown resource,
 * wires its click to open the recharge panel and attaches a scrolling number to its label.
 * UpdatePanel reads the current amounts from the avatar data and scrolls each label to them.
 */
using UnityEngine;

/// <summary>
/// 资源条中介，负责与View的交互行为
/// </summary>
public class ResourceMediator: BaseMediator
{
    protected CButton btn_gold;
    protected CButton btn_diamond;
    protected CButton btn_redDiamond;
    protected UIScrollNumber GoldCoinUiScroll;
    protected UIScrollNumber DiamondUiScroll;
    protected UIScrollNumber RedDiamondUiScroll;

    bool m_showGold;
    bool m_showDiamond;
    bool m_showRedDiamond;

    public ResourceMediator(string name, bool ShowGold, bool ShowDiamond, bool ShowRedDiamond, params string[] components)
        : base(name, components)
    {
        m_showGold = ShowGold;
        m_showDiamond = ShowDiamond;
        m_showRedDiamond = ShowRedDiamond;
    }


    protected override void AddEvent()
    {
        base.AddEvent();

        // The element name is fixed; the cast yields null if the element is missing or not a
        // CButton, and the next line then throws.
        if (m_showGold)
        {
            btn_gold = panel.GetElementBase("(Button)goldresouce") as CButton;
            btn_gold.SetClickDelegate(OnClickGold);
            // The UIScrollNumber goes on the label's GameObject and is kept for SetGold; the text
            // shows 0 until UpdatePanel runs.
            GoldCoinUiScroll = btn_gold.MyLabel.gameObject.AddComponent<UIScrollNumber>();
            btn_gold.Text = "0";
        }

        if (m_showDiamond)
        {
            btn_diamond = panel.GetElementBase("(Button)diamondresouce") as CButton;
            btn_diamond.SetClickDelegate(OnClickDiamond);
            DiamondUiScroll = btn_diamond.MyLabel.gameObject.AddComponent<UIScrollNumber>();
            btn_diamond.Text = "0";
        }

        if (m_showRedDiamond)
        {
            btn_redDiamond = panel.GetElementBase("(Button)reddiamondresouce") as CButton;
            btn_redDiamond.SetClickDelegate(OnClickRedDiamond);
            RedDiamondUiScroll = btn_redDiamond.MyLabel.gameObject.AddComponent<UIScrollNumber>();
            btn_redDiamond.Text = "0";
        }
    }

    /// <summary>
    /// These three setters need the matching show flag, since otherwise the button field is null
    /// and they throw.
    /// </summary>
    protected void SetGoldEnable(bool bEnable)
    {
        btn_gold.Enabled = bEnable;
        btn_gold.SetGrayscale(!bEnable);
    }
    protected void SetDiamondEnable(bool bEnable)
    {
        btn_diamond.Enabled = bEnable;
        btn_diamond.SetGrayscale(!bEnable);
    }
    protected void SetRedDiamondEnable(bool bEnable)
    {
        btn_redDiamond.Enabled = bEnable;
        btn_redDiamond.SetGrayscale(!bEnable);
    }
    /// <summary>
    /// All three clicks open the same recharge mediator with this one as the opener; subclasses can
    /// override each.
    /// </summary>
    protected virtual void OnClickGold(CButton button)
    {
        RechargeMediator.GetInst().OpenFromMediator(this);
    }

    protected virtual void OnClickDiamond(CButton button)
    {
        RechargeMediator.GetInst().OpenFromMediator(this);
    }

    protected virtual void OnClickRedDiamond(CButton button)
    {
        RechargeMediator.GetInst().OpenFromMediator(this);
    }

    /// <summary>
    /// A resource that is not shown has no scroll component, so its setter does nothing.
    /// </summary>
    public override void SetGold(int goldNum)
    {
        if (GoldCoinUiScroll != null)
        {
            GoldCoinUiScroll.StartScroll(goldNum);
        }
    }
    public override void SetDiamond(int diamondNum)
    {
        if (DiamondUiScroll != null)
        {
            DiamondUiScroll.StartScroll(diamondNum);
           
        }
    }

    public override void SetRedDiamond(int num)
    {
        if (RedDiamondUiScroll != null)
        {
            RedDiamondUiScroll.StartScroll(num);
        }
    }

    protected override void UpdatePanel()
    {
        base.UpdatePanel();
        // Each shown amount is read from ForverData again on every update.
        if (m_showGold)
        {
            int gold = AvatarDataManager.GetInst().ForverData.Gold;
            SetGold(gold);
        }

        if (m_showDiamond)
        {
            int diamond = AvatarDataManager.GetInst().ForverData.Diamond;
            SetDiamond(diamond);
        }

        if (m_showRedDiamond)
        {
            int num = AvatarDataManager.GetInst().ForverData.RedDiamond;
            SetRedDiamond(num);
        }
    }
}
