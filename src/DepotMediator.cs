/*
 * Runs the depot screen. It owns the DepotBagPanel and ten DepotPage tabs, holds the current page
 * index that the panel reads through CurrPage, and blurs the background while open. UpdatePanel
 * resets to page 0, rebuilds the bag panel and loads that page. RefreshPage switches pages, and
 * RefreshPageState highlights and locks tabs from the player's DepotPage value.
 */
using UnityEngine;

/// <summary>
/// 仓库界面
/// </summary>
public class DepotMediator : ResourceMediator
{
    // 包裹节点
    private DepotBagPanel m_depotPanel;
    private CUITexture tex_bg;

    // 节点页
    private DepotPage[] m_depotPages;
    private CButton btn_back;
    private int m_nCurrPage;

    public DepotMediator()
        : base("panel_ui_depot", true, true, false, new string[] { "component_item", "component_item_sort" })
    {
    }

    protected override void AddEvent()
    {
        base.AddEvent();
        m_depotPanel = new DepotBagPanel();
        m_depotPanel.Init(this, panel, false);
        tex_bg = panel.GetElementBase("(Texture)texttipsbg") as CUITexture;

        // Ten tabs are created, bound to the page1 through page10 elements.
        m_depotPages = new DepotPage[10];
        for (int i = 0; i < 10; i++)
        {
            m_depotPages[i] = new DepotPage(i, panel, this);
        }
        btn_back = panel.GetElementBase("(Button)back") as CButton;
        btn_back.SetClickDelegate(OnClickBack);
        m_dragParent = panel.FindChild("center/drag").transform;
    }

    // 返回按钮
    void OnClickBack(CButton button = null)
    {
        Close();
        SingletonObject<HomeMainMediator>.GetInst().Open(null);
    }

    protected override void UpdatePanel()
    {
        base.UpdatePanel();
        // Each showing starts at page 0. RefreshPage is called without byClick, so the page loads
        // even though it equals m_nCurrPage.
        m_nCurrPage = 0;
        UITool.LoadIconTexture(tex_bg, "title_ration", eResType.Public);
        if (m_depotPanel != null)
        {
            m_depotPanel.UpdatePanel();
        }
        RefreshPage(m_nCurrPage);
        OpenEffect();
    }

    // 打开界面效果
    public override void OpenEffect()
    {
        Camera cam = SingletonObject<UIManager>.GetInst().GetCamera(eUICameraType.OrthographicOne);
        if (null != cam)
        {
            SingletonObject<ImageEffectManager>.GetInst().CreateImageEffect(new ImageEffectParamFastBlur(cam, 1, 3.0f, 0.25f, false, 0.0f, null, null), 8);
        }
    }

    protected override void ResetLabelLanguage()
    {
        base.ResetLabelLanguage();
        if (m_depotPanel != null)
        {
            m_depotPanel.ResetLabelLanguage();
        }
        Common.SetStaticLabel(panel, "(Label)depot", 2950003);
        Common.SetStaticLabel(panel, "(Label)depottips", 2950004);
    }

    public override void Close(CButton source = null)
    {
        base.Close(source);
        if (m_depotPanel != null)
        {
            m_depotPanel.Close();
        }
        SingletonObject<ImageEffectManager>.GetInst().CloseEffect(eImageEffect.FastBlur);
    }

    // 刷新当前页
    public void RefreshPage(int page, bool byClick = false)
    {
        // A click on the page already shown is ignored, while calls without byClick reload even
        // the same page.
        if (m_nCurrPage == page)
        {
            if (byClick)
            {
                return;
            }
        }

        // m_nCurrPage is updated before the panel refresh because DepotBagPanel.SetDepotItem reads
        // CurrPage to filter items.
        m_nCurrPage = page;
        if (m_depotPanel != null)
        {
            m_depotPanel.RefreshPage(page);
        }

        RefreshPageState();
    }

    // 刷新页状态
    public void RefreshPageState()
    {
        // 刷新选中和锁定状态
        int maxPage = SingletonObject<AvatarDataManager>.GetInst().ForverData.DepotPage;
        for (int i = 0; i < 10; i++)
        {
            if (m_nCurrPage == i)
            {
                m_depotPages[i].SetPageSprite(true);
            }
            else
            {
                m_depotPages[i].SetPageSprite(false);
            }

            if (i <= maxPage)
            {
                m_depotPages[i].SetLock(false);
            }
            else
            {
                m_depotPages[i].SetLock(true);
            }
        }
    }

    public DepotBagPanel DepotPanel
    {
        get
        {
            return m_depotPanel;
        }
    }

    public int CurrPage
    {
        get
        {
            return m_nCurrPage;
        }
    }
}
