/*
 * Provides a dialog for selling or dismantling, in one action, every inventory item of the ticked
 * qualities. OpenType sets the mode (Sell or Split) and a completion callback, then opens the
 * panel. Each checkbox adds its quality to m_qualityList or removes it through CheckQualityList.
 * OnClickDo filters the avatar's items by that list and by exclusion rules. It then sells the
 * matches for gold or passes them to MultiSplit, refreshes any open panels that show the
 * inventory, and calls the callback.
 */
using System;
using System.Collections.Generic;

public class MultiEventMediator : BaseMediator
{
    // 组件
    CCheckbox cb_normal;

    CCheckbox cb_green;

    CCheckbox cb_blue;

    CCheckbox cb_purple;

    CCheckbox cb_gold;

    CCheckbox cb_drakgold;

    CCheckbox cb_red;

    CCheckbox cb_cyan;

    CLabel lab_normal;

    CLabel lab_green;

    CLabel lab_blue;

    CLabel lab_purple;

    CLabel lab_gold;

    CLabel lab_darkgold;

    CLabel lab_red;

    CLabel lab_cyan;

    CButton btn_cancel;

    CButton btn_sell;


    private eMultiEventType m_eventType;
    private UIGrid m_grid;
    private Action m_callback;

    // 清洗的品质列表
    List<int> m_qualityList = new List<int>();
    /// <summary>
    /// A scratch list filled on each click and cleared before and after use.
    /// </summary>
    List<ItemData> m_deleteList = new List<ItemData>();

    public MultiEventMediator() : base("panel_ui_multisell", null)
    {
        
    }

    protected override void AddEvent()
    {
        base.AddEvent();
        cb_normal = panel.GetElementBase("(Toggle)normal", true) as CCheckbox;
        cb_normal.SetStateChange(OnNormalStateChange);
        lab_normal = panel.GetElementBase("(Label)normal", true) as CLabel;
		// Each label is tinted with the colour of its own quality.
		lab_normal.SetColor(Common.GetQualityColor((byte)RARE_TYPE.NORMAL));
        cb_green = panel.GetElementBase("(Toggle)green", true) as CCheckbox;
        cb_green.SetStateChange(OnGreenStateChange);
        lab_green = panel.GetElementBase("(Label)green", true) as CLabel;
		lab_green.SetColor(Common.GetQualityColor((byte)RARE_TYPE.GREEN));
        cb_blue = panel.GetElementBase("(Toggle)blue", true) as CCheckbox;
        cb_blue.SetStateChange(OnBlueStateChange);
        lab_blue = panel.GetElementBase("(Label)blue", true) as CLabel;
		lab_blue.SetColor(Common.GetQualityColor((byte)RARE_TYPE.BLUE));
        cb_purple = panel.GetElementBase("(Toggle)purple", true) as CCheckbox;
        cb_purple.SetStateChange(OnPurpleStateChange);
        lab_purple = panel.GetElementBase("(Label)purple", true) as CLabel;
		lab_purple.SetColor(Common.GetQualityColor((byte)RARE_TYPE.PURPLE));
        cb_gold = panel.GetElementBase("(Toggle)gold", true) as CCheckbox;
        cb_gold.SetStateChange(OnGoldStateChange);
        lab_gold = panel.GetElementBase("(Label)gold", true) as CLabel;
		lab_gold.SetColor(Common.GetQualityColor((byte)RARE_TYPE.GOLD));
        cb_drakgold = panel.GetElementBase("(Toggle)darkgold", true) as CCheckbox;
        cb_drakgold.SetStateChange(OnDarkGoldStateChange);
        lab_darkgold = panel.GetElementBase("(Label)darkgold", true) as CLabel;
		lab_darkgold.SetColor(Common.GetQualityColor((byte)RARE_TYPE.DARKGOLD));
        cb_red = panel.GetElementBase("(Toggle)red", true) as CCheckbox;
        cb_red.SetStateChange(OnRedStateChange);
        lab_red = panel.GetElementBase("(Label)red", true) as CLabel;
		lab_red.SetColor(Common.GetQualityColor((byte)RARE_TYPE.RED));
        cb_cyan = panel.GetElementBase("(Toggle)cyan", true) as CCheckbox;
        cb_cyan.SetStateChange(OnCyanStateChange);
        lab_cyan = panel.GetElementBase("(Label)cyan", true) as CLabel;
		lab_cyan.SetColor(Common.GetQualityColor((byte)RARE_TYPE.CYAN));
        btn_cancel = panel.GetElementBase("(Button)cancel", true) as CButton;
        btn_cancel.SetClickDelegate(OnClickCancel);
        btn_sell = panel.GetElementBase("(Button)sell", true) as CButton;
        btn_sell.SetClickDelegate(OnClickDo);
        m_grid = panel.FindChild("grid").GetComponent<UIGrid>();
    }

    protected override void ResetLabelLanguage()
    {
        base.ResetLabelLanguage();
        lab_normal.Text = Common.GetText(2700002);
        lab_green.Text = Common.GetText(2700003);
        lab_blue.Text = Common.GetText(2700004);
        lab_purple.Text = Common.GetText(2700005);
        lab_gold.Text = Common.GetText(2700006);
        lab_darkgold.Text = Common.GetText(2700007);
        lab_red.Text = Common.GetText(2700008);
        lab_cyan.Text = Common.GetText(2700009);
        btn_cancel.Text = Common.GetText(9000001);
    }

    protected override void UpdatePanel()
    {
        base.UpdatePanel();
        if (m_eventType == eMultiEventType.Sell)
        {
            // The action button text depends on the mode set by OpenType.
            btn_sell.Text = Common.GetText(2700001);
        }
        else if (m_eventType == eMultiEventType.Split)
        {
            btn_sell.Text = Common.GetText(3500009);
        }

        m_grid.Reposition();
    }

    /// <summary>
    /// Use this rather than Open, so that the mode and callback are set before UpdatePanel reads
    /// them.
    /// </summary>
    public void OpenType(eMultiEventType type, Action callback)
    {
        m_eventType = type;
        m_callback = callback;
        Open();
    }

    /// <summary>
    /// Adds the quality only if it is absent and removes it only if present, so the list never
    /// holds duplicates; selections persist until unticked.
    /// </summary>
    private void CheckQualityList(bool state, byte qyality)
    {
        if (state)
        {
            if (!m_qualityList.Contains(qyality))
            {
                m_qualityList.Add(qyality);
            }
        }
        else
        {
            if (m_qualityList.Contains(qyality))
            {
                m_qualityList.Remove(qyality);
            }
        }
    }

    private void OnNormalStateChange(CCheckbox checkbox, bool state)
    {
        CheckQualityList(state, (byte)RARE_TYPE.NORMAL);
    }

    private void OnGreenStateChange(CCheckbox checkbox, bool state)
    {
        CheckQualityList(state,(byte)RARE_TYPE.GREEN);
    }

    private void OnBlueStateChange(CCheckbox checkbox, bool state)
    {
        CheckQualityList(state,(byte)RARE_TYPE.BLUE);
    }

    private void OnPurpleStateChange(CCheckbox checkbox, bool state)
    {
        CheckQualityList(state,(byte)RARE_TYPE.PURPLE);
    }

    private void OnGoldStateChange(CCheckbox checkbox, bool state)
    {
        CheckQualityList(state,(byte)RARE_TYPE.GOLD);
    }

    private void OnDarkGoldStateChange(CCheckbox checkbox, bool state)
    {
        CheckQualityList(state,(byte)RARE_TYPE.DARKGOLD);
    }

    private void OnRedStateChange(CCheckbox checkbox, bool state)
    {
        CheckQualityList(state,(byte)RARE_TYPE.RED);
    }

    private void OnCyanStateChange(CCheckbox checkbox, bool state)
    {
        CheckQualityList(state,(byte)RARE_TYPE.CYAN);
    }

    private void OnClickCancel(CButton button)
    {
        Close();
    }

    private void OnClickDo(CButton button)
    {
        if (m_eventType == eMultiEventType.Sell)
        {
            List<ItemData> data = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ItemData;
            m_deleteList.Clear();
            foreach (ItemData item in data)
            {
                // Integer division skips every ItemID from 40000000 to 49999999.
                if (item.ItemID / 10000000 == 4)
                {
                    continue;
                }

                // Items with a JewelID set are left out, and so are locked items below.
                if (item.JewelID != 0)
                {
                    continue;
                }

                if (item.IsLocked == (int)eLockState.LOCK)
                {
                    continue;
                }



                if (m_qualityList.Contains(item.Quality))
                {
                    m_deleteList.Add(item);
                }
            }

            long allCoin = 0;
            foreach (var item in m_deleteList)
            {
                // Sums the gold value returned for selling each item's full stack.
                allCoin += SingletonObject<ItemManager>.GetInst().SellItem(item, item.Num, false);

            }

            // The inventory is saved once after all sales, and the total gold, even 0, is then
            // added in a single call.
            SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.SaveItem();

            SingletonObject<AvatarDataManager>.GetInst().AddGold(allCoin, true, false);
            if (m_deleteList.Count > 0)
            {
                // The bag is refreshed only when at least one item was sold.
                SingletonObject<PlayerInfoMediator>.GetInst().MyBagPanel.Refresh();
            }
            m_deleteList.Clear();
        }
        else if (m_eventType == eMultiEventType.Split)
        {
            List<ItemData> data = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ItemData;
            m_deleteList.Clear();
            foreach (ItemData item in data)
            {
                if (item.ItemID / 10000000 == 4)
                {
                    continue;
                }

                if (item.JewelID != 0)
                {
                    continue;
                }

                if (item.IsLocked == (int)eLockState.LOCK)
                {
                    continue;
                }

                if (m_qualityList.Contains(item.Quality))
                {
                    m_deleteList.Add(item);
                }
            }

            // Dismantles every matched item in one call; the open panels below are refreshed only
            // if something matched.
            SingletonObject<ItemManager>.GetInst().MultiSplit(m_deleteList);
            
            if (m_deleteList.Count > 0)
            {
                if (SingletonObject<EquipRemakeMediator>.GetInst().IsOpen)
                {
                    SingletonObject<EquipRemakeMediator>.GetInst().BlackSmithPanel.UpdatePanel();
                    SingletonObject<EquipRemakeMediator>.GetInst().CheckMaterialEnough();
                }
                

                if (SingletonObject<PlayerInfoMediator>.GetInst().IsOpen)
                {
                    SingletonObject<PlayerInfoMediator>.GetInst().MyBagPanel.Refresh();
                }
                
            }
            m_deleteList.Clear();
        }


        // The callback runs after either mode, and the dialog stays open.
        if (m_callback != null)
        {
            m_callback();
        }
    }
}
