/// <summary>
/// Builds one entry of the snow main menu and acts on its click. A nonzero ID shows that table
/// row's name and icon, and a click closes the parent menu and opens the panel the row points to.
/// ID 0 is the daily title salary: a click pays the title's award, stores the current network time
/// as the last payment and asks the parent to rebuild the menu.
/// </summary>
public class SnowMenuComponent
{
    CButton btn_menu;
    CSprite spr_icon;
    CLabel lab_name;
    private int m_snowID;
    private SnowMainMediator m_parentMediator;

    public SnowMenuComponent(SnowMainMediator parentMediator, CDynamicComponent parent, string name, int snowID)
    {
        m_parentMediator = parentMediator;
        CPanel panel = parent.AddItem(name);
        btn_menu = panel.GetElementBase("(Button)select") as CButton;
        btn_menu.SetClickDelegate(OnClickMenu);
        spr_icon = panel.GetElementBase("(Sprite)icon") as CSprite;
        lab_name = panel.GetElementBase("(Label)name") as CLabel;
        InitData(snowID);
    }

    void InitData(int snowID)
    {
        m_snowID = snowID;
        if(snowID == 0)
        {
            lab_name.Text = Common.GetText(6800005);
            spr_icon.spriteName = "item_dragondiamond1";
        }
        else
        {
            SnowMainContent content = HolderManager.m_SnowMainHolder.GetStaticInfo(snowID);
            if (content != null)
            {
                lab_name.Text = Common.GetText(content.Name);
                spr_icon.spriteName = content.Icon;
            }
        }
    }

    private void OnClickMenu(CButton button)
    {
        // The parent is closed before the target panel opens. If the table or panel lookups fail,
        // the player is left with no menu open.
        if (m_snowID != 0)
        {
            if (m_parentMediator != null)
            {
                m_parentMediator.Close();
            }

            SnowMainContent content = HolderManager.m_SnowMainHolder.GetStaticInfo(m_snowID);
            if (content != null)
            {
                PanelContent panelContent = HolderManager.m_PanelHolder.GetStaticInfo(content.UI);
                if (panelContent != null)
                {
                    BaseMediator mediator = SingletonObject<UIManager>.GetInst().GetMediator(panelContent.PanelName);
                    if (mediator != null)
                    {
                        mediator.Open();
                    }
                }
            }
        }
        else
        {
            int titleID = SingletonObject<AvatarDataManager>.GetInst().ForverData.TitleID;
            TitleContent content = HolderManager.m_TitleHolder.GetStaticInfo(titleID);
            if (content != null)
            {
                SingletonObject<AvatarDataManager>.GetInst().AddRedDiamond(content.Award, true);
            }
            // Saving the payment time before InitMenu means the rebuilt menu finds today's date
            // and drops the salary entry, so a second claim today isn't offered.
            SingletonObject<AvatarDataManager>.GetInst().ForverData.LastSalaryTime = SingletonBehaviour<ClientMain>.GetInst().NetTime.Ticks.ToString();
            m_parentMediator.InitMenu();
        }
    }
}
