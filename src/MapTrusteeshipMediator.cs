/*
 * Screen for moving items into a trusteeship depot and starting trusteeship. AddEvent creates a
 * MapTrusteeshipPanel over the same panel and hands it CostChange, which the panel calls after
 * depot changes to recolor the total cost. UpdatePanel refreshes the bag list, rebuilds the depot
 * grid through RefreshPage and starts the blur that Close removes.
 */
using UnityEngine;

public class MapTrusteeshipMediator : ResourceMediator
{
    public static MapTrusteeshipMediator GetInst() { return SingletonObject<MapTrusteeshipMediator>.GetInst(); }
    MapTrusteeshipPanel m_mapPanel;

    CUITexture tex_bg;
    CButton btn_back;
    CButton btn_start;
    CLabel lab_cost;

    public MapTrusteeshipMediator() :
        base("panel_ui_maptrusteeship", true, true, false, new string[] { "component_item" })
    {

    }

    protected override void AddEvent()
    {
        base.AddEvent();

        m_mapPanel = new MapTrusteeshipPanel();
        m_mapPanel.Init(this, panel, false);
        // The panel calls this after placing or removing depot items, so the cost label follows
        // the depot contents.
        m_mapPanel.m_costChange = CostChange;

        tex_bg = panel.GetElementBase("(Texture)texttipsbg") as CUITexture;
        btn_back = panel.GetElementBase("(Button)back") as CButton;
        btn_back.SetClickDelegate(OnClickBack);

        
        m_dragParent = panel.FindChild("center/drag").transform;

        btn_start = panel.GetElementBase("(Button)start") as CButton;
        btn_start.SetClickDelegate(OnClickStart);

        lab_cost = panel.GetElementBase("(Label)cost") as CLabel;
    }

    void OnClickBack(CButton button = null)
    {
        Close();
        // Back returns to the SnowMainMediator screen after closing.
        SingletonObject<SnowMainMediator>.GetInst().Open();
    }

    void OnClickStart(CButton button)
    {
        // The flag is set before StartTrusteeship and ContinueTrusteeship run. A
        // ContinueTrusteeship result of -1 or -2 shows its own tip; any other value shows nothing.
        SingletonObject<MapTrusteeshipManager>.GetInst().IsTrusteeship = true;

        SingletonObject<MapTrusteeshipManager>.GetInst().StartTrusteeship();
        int ret = SingletonObject<MapTrusteeshipManager>.GetInst().ContinueTrusteeship();
        if (ret == -1)
        {
            Common.ShowTip(6900006, Color.white);
        }
        else if (ret == -2)
        {
            Common.ShowTip(6900007, Color.white);
        }
    }

    protected override void UpdatePanel()
    {
        base.UpdatePanel();

        UITool.LoadIconTexture(tex_bg, "title_ration", eResType.Public);

        if (m_mapPanel != null)
        {
            m_mapPanel.UpdatePanel();
        }
        RefreshPage();
        OpenEffect();
    }

    public override void OpenEffect()
    {
        Camera cer = SingletonObject<UIManager>.GetInst().GetCamera(eUICameraType.OrthographicOne);
        if (null != cer)
        {
            SingletonObject<ImageEffectManager>.GetInst().CreateImageEffect(new ImageEffectParamFastBlur(cer, 1, 3, 0.25f), eImageEffectLayer.UI);
        }
    }

    protected override void ResetLabelLanguage()
    {
        base.ResetLabelLanguage();

        if (m_mapPanel != null)
        {
            m_mapPanel.ResetLabelLanguage();
        }

        Common.SetStaticLabel(panel, "(Label)depot", 6800004);
        Common.SetStaticLabel(panel, "(Label)depottips", 6900001);
        Common.SetStaticLabel(panel, "(Label)costtips", 6900003);

        if (btn_start != null)
        {
            btn_start.Text = Common.GetText(6900002);
        }
    }
    public override void Close(CButton source = null)
    {
        base.Close(source);

        if (m_mapPanel != null)
        {
            // Closing the inner panel also clears its depot rows, alongside the base close and the
            // blur removal.
            m_mapPanel.Close();
        }
        SingletonObject<ImageEffectManager>.GetInst().CloseEffect(eImageEffect.FastBlur);
    }

    public void RefreshPage()
    {
        // Lets other code rebuild the depot grid without a full UpdatePanel; it does nothing
        // before AddEvent has created the panel.
        if (m_mapPanel != null)
        {
            m_mapPanel.RefreshPage();
        }
    }

    public void CostChange()
    {
        int cost = SingletonObject<MapTrusteeshipManager>.GetInst().GetTotalCost();
        // The cost shows green when it fits within RedDiamond and red otherwise, using NGUI color
        // markup closed by [-]. An equal balance counts as affordable: a cost of 30 with 30
        // RedDiamond shows green.
        if (cost <= SingletonObject<AvatarDataManager>.GetInst().ForverData.RedDiamond)
        {
            lab_cost.Text = "[22ff22]" + cost + "[-]";
        }
        else
        {
            lab_cost.Text = "[ff2222]" + cost + "[-]";
        }
    }

    #region properties

    public MapTrusteeshipPanel MapPanel
    {
        get
        {
            return m_mapPanel;
        }
    }

    #endregion
}
