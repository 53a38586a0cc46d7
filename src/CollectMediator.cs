/*
 * Drives the collection list screen. Init builds one race tab for each CollectLockContent, checks
 * the first tab, and sums the player's collection bonuses in CheckTotal. Checking a tab
 * (onStateChange) clears the card grid and only counts that race's entries. Update then creates
 * one card every 0.1 seconds until that count is reached, tracking the cards in m_collectDict by
 * collection ID. UpdatePanel loads the background, applies the blur and reruns Init each time the
 * screen is shown, and Release tears down cards and tabs. CollectTitleComponent is a single race
 * tab with name, icon, lock and red-point state.
 */
using System.Collections.Generic;
using UnityEngine;
using System;



/// <summary>
/// 图鉴界面
/// </summary>
public class CollectMediator : ResourceMediator
{
    // 返回按键
    private CButton btn_back;
    private CUITexture tex_bg;
    // 种族索引
    private CDynamicComponent m_raceComponent;
    // 图鉴
    private CDynamicComponent m_collectComponent;
    // 总属性文本
    private CLabel lab_attr;
    // 图鉴属性
    private CDynamicComponent m_totalComponent;
    // 合计属性
    private CLabel lab_total;
    // 种族scrollview
    private UIScrollView m_titleScrollView;
    // 图鉴scrolllview
    private UIScrollView m_collectScrollview;
    
    /// <summary>
    /// creatTime, createCount, isComponent and maxCount hold the staggered card-build state:
    /// onStateChange resets them and sets isComponent, and Update advances them.
    /// </summary>
    private float creatTime = 0;
    private int createCount = 0;
    private bool isComponent = false;
    private int maxCount = 0;

    /// <summary>
    /// Cards built for the selected race, keyed by collection ID; Update uses the key to skip
    /// entries that already have a card.
    /// </summary>
    private Dictionary<int, CollectComponent> m_collectDict = new Dictionary<int, CollectComponent>();
    /// <summary>
    /// Race tabs in creation order, searched by CheckRedPoint and reset in Release.
    /// </summary>
    private List<CollectTitleComponent> m_titleList = new List<CollectTitleComponent>();

    // 图鉴类型
    private byte m_byPhypleType;

    public CollectMediator()
        : base("panel_ui_collect", true, false, false, new string[] { "component_collect_attr", "component_collect_unlock", "component_collect_lock", "component_collect", "component_collect_select" })
    {
    }

    protected override void AddEvent()
    {
        base.AddEvent();
        btn_back = panel.GetElementBase("(Button)back") as CButton;
        btn_back.SetClickDelegate(OnClickClose);
        tex_bg = panel.GetElementBase("(Texture)texttipsbg") as CUITexture;
        m_raceComponent = panel.GetElementBase("(DynamicComponent)racecomponent") as CDynamicComponent;
        m_collectComponent = panel.GetElementBase("(DynamicComponent)collectcomonent") as CDynamicComponent;
        lab_attr = panel.GetElementBase("(Label)total") as CLabel;
        m_totalComponent = panel.GetElementBase("(DynamicComponent)collecttotalattrs") as CDynamicComponent;
        lab_total = panel.GetElementBase("(Label)total") as CLabel;
        // The scroll views are the parents of the dynamic components' element objects. Tabs use
        // m_titleScrollView for dragging, and Update resets m_collectScrollview after each card.
        m_titleScrollView = m_raceComponent.ElementObj.transform.parent.GetComponent<UIScrollView>();
        m_collectScrollview = m_collectComponent.ElementObj.transform.parent.GetComponent<UIScrollView>();
    }

    protected override void ResetLabelLanguage()
    {
        base.ResetLabelLanguage();
        Common.SetStaticLabel(panel, "(Label)race", 3800009);
        Common.SetStaticLabel(panel, "(Label)choiceequip", 5200003);
    }

    protected override void UpdatePanel()
    {
        base.UpdatePanel();
        UITool.LoadIconTexture(tex_bg, "title_ration", eResType.Public);
        OpenEffect();
        // Init runs on every UpdatePanel, so tabs and totals are rebuilt from current data each
        // time the screen is shown.
        Init();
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

    public void CloseEffect()
    {
        // Removes the FastBlur effect without closing the panel.
        SingletonObject<ImageEffectManager>.GetInst().CloseEffect(eImageEffect.FastBlur);
    }

    /// <summary>
    /// 初始化
    /// </summary>
    private void Init()
    {
        // Both grids and the tab list are cleared before rebuilding, so repeated Init calls do not
        // duplicate tabs.
        m_collectComponent.ClearItem();
        m_raceComponent.ClearItem();
        m_titleList.Clear();

        int i = 0;
        Dictionary<int, CollectLockContent> dict = HolderManager.m_CollectLockHolder.GetDict();
        foreach (KeyValuePair<int, CollectLockContent> data in dict)
        {
            // Each tab's checkbox Index holds its race, which onStateChange reads back.
            CollectTitleComponent component = new CollectTitleComponent(m_raceComponent, m_titleScrollView, data.Value.Race, onStateChange);
            component.SetPhyple(data.Value);
            component.SetLock(false);
            m_titleList.Add(component);
            // optionCanBeNone false keeps the toggle group from ending up with no tab checked, and
            // checking the first tab gives a selected race from the start.
            component.optionCanBeNone = false;
            if (i == 0)
            {
                component.IsChecked = true;
            }
            i++;
        }
        m_raceComponent.RepositionNow();

        CheckTotal();
    }

    /// <summary>
    /// Rebuilds the total-bonus list. For each owned collection entry, only the attribute of its
    /// current quality tier is added to tmpDict, so an entry at Blue contributes BlueAttr alone and
    /// not White and Green as well.
    /// </summary>
    public void CheckTotal()
    {
        m_totalComponent.ClearItem();

        List<CollectData> collectList = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.CollectData;
        CollectData data;
        CollectContent content;
        Dictionary<int, double> tmpDict = new Dictionary<int, double>();

        for (int i = 0, icnt = collectList.Count; i < icnt; i++)
        {
            data = collectList[i];
            int itemQuality = data.Quality;
            content = HolderManager.m_CollectHolder.GetStaticInfo(data.CollectID);
            // Owned entries whose ID has no static content are skipped.
            if(content != null)
            {
                switch ((eItemQuality)itemQuality)
                {
                    // Null and Cyan add nothing, and DarkGold reads the entry's OrangeAttr.
                    case eItemQuality.Null:
                        break;
                    case eItemQuality.Normal:
                        SingletonObject<SkillManager>.GetInst().InsertTechAttr(ref tmpDict, content.WhiteAttr, 1);
                        break;
                    case eItemQuality.Green:
                        SingletonObject<SkillManager>.GetInst().InsertTechAttr(ref tmpDict, content.GreenAttr, 1);
                        break;
                    case eItemQuality.Blue:
                        SingletonObject<SkillManager>.GetInst().InsertTechAttr(ref tmpDict, content.BlueAttr, 1);
                        break;
                    case eItemQuality.Purple:
                        SingletonObject<SkillManager>.GetInst().InsertTechAttr(ref tmpDict, content.PurpleAttr, 1);
                        break;
                    case eItemQuality.Gold:
                        SingletonObject<SkillManager>.GetInst().InsertTechAttr(ref tmpDict, content.GoldAttr, 1);
                        break;
                    case eItemQuality.DarkGold:
                        SingletonObject<SkillManager>.GetInst().InsertTechAttr(ref tmpDict, content.OrangeAttr, 1);
                        break;
                    case eItemQuality.Cyan:
                        break;
                    case eItemQuality.Red:
                        SingletonObject<SkillManager>.GetInst().InsertTechAttr(ref tmpDict, content.RedAttr, 1);
                        break;
                    default:
                        break;
                }
            }
        }

        foreach (KeyValuePair<int, double> data2 in tmpDict)
        {
            // Values are divided by 100 and shown with at most one decimal: a summed 250 reads +
            // 2.5% and 300 reads + 3%.
            string strAttr = Common.GetAttrString((eTechAttr)data2.Key) + " + " + (data2.Value / 100).ToString("0.#") + "%";
            // The constructor adds the row to m_totalComponent; the local variable is not used
            // after that.
            CollectAttrComponent com = new CollectAttrComponent(m_totalComponent, strAttr);
        }
        m_totalComponent.RepositionNow();
        // The heading text appears only when at least one bonus exists, and is blanked otherwise.
        if (tmpDict.Count > 0)
        {
            lab_total.Text = Common.GetText(5200015);
        }
        else
        {
            lab_total.Text = string.Empty;
        }
    }

    void onStateChange(CCheckbox checkBox, bool state)
    {
        // Only the check event matters; the event for the tab being unchecked is ignored.
        if (state)
        {
            // Index was set from the race byte as a string, so converting it back gives the race
            // to show.
            m_byPhypleType = MyConvert_Convert.ToByte(checkBox.Index);

            // 清空
            m_collectComponent.ClearItem();
            creatTime = 0;
            createCount = 0;
            maxCount = 0;
            // Resetting the counters and setting isComponent hands card creation over to Update.
            isComponent = true;
            foreach (KeyValuePair<int, CollectComponent> data in m_collectDict)
            {
                // Old cards are released before the dictionary is cleared so the previous race's
                // components are not left behind.
                data.Value.Release();
            }
            m_collectDict.Clear();

            // 组建图鉴
            Dictionary<int, CollectContent> dict = HolderManager.m_CollectHolder.GetDict();
            // Only matching entries are counted here; the cards themselves are built later, one
            // per tick.
            foreach (KeyValuePair<int, CollectContent> data in dict)
            {
                if (data.Value.Race == m_byPhypleType)
                {
                    maxCount++;
                }
            }
        }
    }

    public override void Update()
    {
        base.Update();

        if (isComponent)
        {
            // Frame time accumulates, and a card is built each time at least 0.1 seconds have
            // passed. For a race with 12 entries, the grid fills in about 1.2 seconds plus one
            // final tick that ends the build.
            creatTime += Time.deltaTime;

            if (creatTime >= 0.1f)
            {
                // Once createCount reaches maxCount, the build stops and the back button is
                // enabled and un-grayed. A race with no entries stops on the first tick.
                if (createCount >= maxCount)
                {
                    isComponent = false;
                    btn_back.EnabledEvent(true);
                    btn_back.SetGrayscale(false);
                    return;
                }

                creatTime = 0;
                Dictionary<int, CollectContent> dict = HolderManager.m_CollectHolder.GetDict();
                foreach (KeyValuePair<int, CollectContent> data in dict)
                {
                    // Takes the first entry of the selected race that is not yet in m_collectDict,
                    // so each tick adds at most one card and never a duplicate.
                    if (data.Value.Race == m_byPhypleType && !m_collectDict.ContainsKey(data.Key))
                    {
                        CollectComponent com = new CollectComponent(m_collectComponent);
                        com.SetInfo(data.Key, true);
                        m_collectDict.Add(data.Key, com);
                        // Layout and scroll position are refreshed after every card so the grid
                        // stays ordered while it grows.
                        m_collectComponent.RepositionNow();
                        m_collectScrollview.ResetPosition();

                        createCount++;
                        break;
                    }
                }
            }
        }
    }

    // 关闭按钮事件
    private void OnClickClose(CButton button = null)
    {
        Close();
        // Leaving this screen reopens the home screen.
        SingletonObject<HomeMainMediator>.GetInst().Open(null);    
    }

    public override void Close(CButton source = null)
    {
        // Passes null to the base Close whatever the source button was, then removes the blur.
        base.Close(null);
        SingletonObject<ImageEffectManager>.GetInst().CloseEffect(eImageEffect.FastBlur);
    }

    // 释放资源
    protected override void Release()
    {
        base.Release();
        // Clears cards, tabs and totals. Each tab gets optionCanBeNone true before being
        // unchecked, because an NGUI toggle group that may not be empty will not let its last
        // checked toggle turn off.
        m_collectScrollview.ResetPosition();
        m_collectComponent.ClearItem();
        m_totalComponent.ClearItem();
        m_raceComponent.ClearItem();
        foreach (KeyValuePair<int, CollectComponent> data in m_collectDict)
        {
            data.Value.Release();
        }
        m_collectDict.Clear();
        for (int i = 0; i < m_titleList.Count; i++)
        {
            m_titleList[i].optionCanBeNone = true;
            m_titleList[i].IsChecked = false;
        }
        m_titleList.Clear();
    }

    /// <summary>
    /// Refreshes the red point of the first tab whose race equals byRace; if no tab matches,
    /// nothing happens.
    /// </summary>
    public void CheckRedPoint(byte byRace)
    {
        for (int i = 0; i < m_titleList.Count; i++)
        {
            if (m_titleList[i].PhyleType == byRace)
            {
                m_titleList[i].CheckRedPoint();
                break;
            }
        }
    }
}

/// <summary>
/// 种族标题
/// </summary>
public class CollectTitleComponent
{
    // 状态按钮
    private CCheckbox checkbox_select;
    // 种族名称
    private CLabel lab_name;
    // 锁标志
    private CSprite spr_lock;
    // 种族标志
    private CUITexture tex_phyple;
    // 小红点
    private CSprite spr_redpoint;
    // 索引
    private byte m_PhyleType = 0;
    /// <summary>
    /// Kept so CheckRedPoint can hide the red point on a locked tab.
    /// </summary>
    private bool m_bLock = false;

    public CollectTitleComponent(CDynamicComponent parent, UIScrollView scrollview, byte phyleType, OnCheckBoxStateChange onStateChange)
    {
        // Each tab is a new component_collect_select item, and its checkbox joins the
        // CollectSelect toggle group, so checking one tab unchecks the others.
        CPanel panel = parent.AddItem("component_collect_select", true);
        m_PhyleType = phyleType;
        checkbox_select = panel.GetElementBase("(Toggle)select") as CCheckbox;
        checkbox_select.SetStateChange(onStateChange, eToggleGroup.CollectSelect);
        checkbox_select.MyCheckBox.optionCanBeNone = false;
        // The race is stored as a string Index for onStateChange to read back.
        checkbox_select.Index = phyleType.ToString();
        lab_name = panel.GetElementBase("(Label)name") as CLabel;
        spr_lock = panel.GetElementBase("(Sprite)lock") as CSprite;
        tex_phyple = panel.GetElementBase("(Texture)phyle") as CUITexture;

        // A UIDragScrollView is added when the checkbox has none, so dragging on a tab scrolls the
        // race list.
        UIDragScrollView drag = checkbox_select.ElementObj.transform.GetComponent<UIDragScrollView>();
        if (null == drag)
        {
            drag = checkbox_select.ElementObj.AddComponent<UIDragScrollView>();
        }
        drag.scrollView = scrollview;
        spr_redpoint = panel.GetElementBase("(Sprite)redpoint") as CSprite;
    }

    public byte PhyleType
    {
        get
        {
            return m_PhyleType;
        }
    }

    public void SetPhyple(CollectLockContent content)
    {
        lab_name.Text = Common.GetPhyleString((ePhyleType)content.Race);
        UITool.LoadIconTexture(tex_phyple, content.PhypleSign, eResType.ItemOrEquip);
    }

    public bool IsChecked
    {
        set
        {
            checkbox_select.IsChecked = value;
        }
    }

    public bool optionCanBeNone
    {
        set
        {
            checkbox_select.MyCheckBox.optionCanBeNone = value;
        }
    }

    /// <summary>
    /// Locking shows the lock sprite's parent object and turns off the checkbox collider so the tab
    /// cannot be clicked. Either way, the red point is rechecked afterwards.
    /// </summary>
    public void SetLock(bool locked)
    {
        m_bLock = locked;
        if (locked)
        {
            spr_lock.ElementObj.transform.parent.gameObject.SetActive(true);
            checkbox_select.EnalbeCollider = false;
        }
        else
        {
            spr_lock.ElementObj.transform.parent.gameObject.SetActive(false);
            checkbox_select.EnalbeCollider = true;
        }

        CheckRedPoint();
    }

    /// <summary>
    /// A locked tab never shows the red point; otherwise CollectManager decides for this tab's
    /// race.
    /// </summary>
    public void CheckRedPoint()
    {
        if (m_bLock)
        {
            spr_redpoint.SetActive(false);
        }
        else
        {
            spr_redpoint.SetActive(SingletonObject<CollectManager>.GetInst().ShowRedPoint(m_PhyleType));
        }
    }
}
