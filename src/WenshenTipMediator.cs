/*
 * Opens a tip panel for one wenshen item and shows its attribute value after the player's level
 * bonus and the tier bonus from CountWenshenArg. AddEvent looks up the panel widgets.
 * SetWenshenInfo opens the panel, and its open callback does the rest. The callback reads the
 * level bonus from the exp table and chains CountWenshenArg from tier 5 down to tier 2. It picks
 * the tier result that matches the item's level and scales the item's attributes by both bonuses.
 * It then fills the extra-attribute rows for that tier, resizes the tip background to fit the rows
 * shown and positions the panel.
 */
using System.Collections.Generic;
using UnityEngine;

public class WenshenTipMediator : BaseMediator
{
    private CSprite spr_tipsBg;
    private CLabel lab_name;
    private CLabel lab_attr_key;
    private CLabel lab_attr_value;
    private CUITexture tex_icon;
    private CLabel lab_tip;
    private CLabel lab_total;


    /// <summary>
    /// Holds one row per extra attribute found for the item's tier; its row count feeds the
    /// background height.
    /// </summary>
    private CDynamicComponent m_otherAttrComponent;

    private ItemData m_data;

    /// <summary>
    /// Passes the panel name and the row template name; the template name is also used when
    /// building the extra-attribute rows.
    /// </summary>
    public WenshenTipMediator()
        : base("panel_ui_wenshentips", new string[] { "component_other_wenshen_attr" })
    { }

    /// <summary>
    /// The widget lookups live here, and the open callback in SetWenshenInfo reads these fields, so
    /// they must be set before that callback runs.
    /// </summary>
    protected override void AddEvent()
    {
        base.AddEvent();
        spr_tipsBg = panel.GetElementBase("(Sprite)tipsbg", true) as CSprite;
        lab_name = panel.GetElementBase("(Label)name", true) as CLabel;
        lab_attr_key = panel.GetElementBase("(Label)attr_key", true) as CLabel;
        lab_attr_value = panel.GetElementBase("(Label)attr_value", true) as CLabel;
        tex_icon = panel.GetElementBase("(Texture)icon", true) as CUITexture;
        lab_tip = panel.GetElementBase("(Label)tip", true) as CLabel;
        lab_total = panel.GetElementBase("(Label)total", true) as CLabel;
        m_otherAttrComponent = panel.GetElementBase("(DynamicComponent)othercomponent", true) as CDynamicComponent;
    }

    public void SetWenshenInfo(ItemData data)
    {
        // A null item opens nothing and leaves the panel as it was.
        if (data == null)
            return;
        // All the filling happens inside the callback passed to Open rather than directly in this
        // method.
        Open(delegate()
        {
            // The player's owned wenshen list and wenshen level are read once; both feed every
            // tier calculation below.
            List<ItemData> wenshenList = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.WenshenData;
            int level = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.WenshenLevel;
            Dictionary<int, WenshenExpContent> dic = HolderManager.m_WenshenExpHolder.GetDict();
            int extraPer = 0;
            double twoPer = 0;
            double threePer = 0;
            double fourPer = 0;
            double fivePer = 0;
            // Takes Attr from the first exp entry whose Level equals the player's wenshen level.
            // If none matches, extraPer stays 0, which also blanks the tip and total labels and
            // shortens the background below.
            foreach (var kvp in dic)
            {
                if (kvp.Value.Level == level)
                {
                    extraPer = kvp.Value.Attr;
                    break;
                }
            }
            // A new dictionary is built on each open, so extra attributes from an earlier item are
            // not carried over.
            Dictionary<int, List<OtherWenshenAttr>> otherAttrDic = new Dictionary<int, List<OtherWenshenAttr>>();
            // Each call receives the result of the tier above it as its last argument, from 5 down
            // to 2, and shares otherAttrDic by ref. That dictionary is later read by tier key, so
            // the order of these four calls matters.
            fivePer = SingletonObject<SkillManager>.GetInst().CountWenshenArg(ref otherAttrDic, wenshenList, 5, extraPer, 0);
            // For example, if the tier 5 call returns 0.05, that value is passed into this tier 4
            // call, and its result is passed into the tier 3 call, and so on down.
            fourPer = SingletonObject<SkillManager>.GetInst().CountWenshenArg(ref otherAttrDic, wenshenList, 4, extraPer, fivePer);
            threePer = SingletonObject<SkillManager>.GetInst().CountWenshenArg(ref otherAttrDic, wenshenList, 3, extraPer, fourPer);
            twoPer = SingletonObject<SkillManager>.GetInst().CountWenshenArg(ref otherAttrDic, wenshenList, 2, extraPer, threePer);

            double total = 0;
            ItemContent info = HolderManager.m_ItemHolder.GetStaticInfo(data.ItemID);
            if (info != null)
            {
                // Item level n uses the tier n + 1 result, so level 1 takes twoPer and level 4
                // takes fivePer. Any other level, or an item with no static entry, leaves total at
                // 0.
                if (info.Level == 1)
                {
                    total = twoPer;
                }
                else if (info.Level == 2)
                {
                    total = threePer;
                }
                else if (info.Level == 3)
                {
                    total = fourPer;
                }
                else if (info.Level == 4)
                {
                    total = fivePer;
                }
                // The icon and name are set only when the item has a static entry; otherwise they
                // keep their earlier content.
                UITool.LoadIconTexture(tex_icon, info.m_icon, eResType.ItemOrEquip);
                lab_name.Text = SingletonObject<WenshenManager>.GetInst().GetName(data);
            }
            // Each matching attribute writes to the same two labels, so when several match, the
            // last one in the item's order is what stays shown. A key with no case leaves the
            // labels as they were.
            for (int k = 0; k < data.ItemAttrCount; k++)
            {
                ItemAttr attr = data.GetItemAttr(k);
                // The tier bonus is a fraction, while extraPer is scaled by 10000. A value of 500
                // with total 0.1 and extraPer 2000 gives 500 × 1.1 × 1.2 = 660.
                double value = attr.Value * (1 + total) * (1 + extraPer / 10000f);
                switch ((eWenshenAttrType)attr.Key)
                {
                    // Each case picks a text ID for the key label and formats the scaled value.
                    // Both labels start with the same colour prefix, and the value text is closed
                    // with [-].
                    case eWenshenAttrType.WENSHEN_ATTACK_PERCENT:
                        lab_attr_key.Text = "[22ff22]" + Common.GetText(1230505);
                        // Percentage rows divide by 100 and show two decimals, so a scaled value
                        // of 660 is shown as 6.60%.
                        lab_attr_value.Text = "[22ff22]" + (value / 100).ToString("f2") + "%[-]";
                        break;
                    case eWenshenAttrType.WENSHEN_DEFENCE_PERCENT:
                        lab_attr_key.Text = "[22ff22]" + Common.GetText(1230506);
                        lab_attr_value.Text = "[22ff22]" + (value / 100).ToString("f2") + "%[-]";
                        break;
                    case eWenshenAttrType.WENSHEN_HP_PERCENT:
                        lab_attr_key.Text = "[22ff22]" + Common.GetText(2000051);
                        lab_attr_value.Text = "[22ff22]" + (value / 100).ToString("f2") + "%[-]";
                        break;
                    case eWenshenAttrType.WENSHEN_BINGODAMAGE_PERCENT:
                        lab_attr_key.Text = "[22ff22]" + Common.GetText(2000056);
                        lab_attr_value.Text = "[22ff22]" + (value / 100).ToString("f2") + "%[-]";
                        break;
                    case eWenshenAttrType.WENSHEN_HPRATE_PERCENT:
                        lab_attr_key.Text = "[22ff22]" + Common.GetText(2000060);
                        lab_attr_value.Text = "[22ff22]" + (value / 100).ToString("f2") + "%[-]";
                        break;
                    case eWenshenAttrType.WENSHEN_DAMAGE_PERCENT:
                        lab_attr_key.Text = "[22ff22]" + Common.GetText(2000063);
                        lab_attr_value.Text = "[22ff22]" + (value / 100).ToString("f2") + "%[-]";
                        break;
                    case eWenshenAttrType.WENSHEN_STRENGTH_PERCENT:
                        lab_attr_key.Text = "[22ff22]" + Common.GetText(1230501);
                        lab_attr_value.Text = "[22ff22]" + (value / 100).ToString("f2") + "%[-]";
                        break;
                    case eWenshenAttrType.WENSHEN_AGILITY_PERCENT:
                        lab_attr_key.Text = "[22ff22]" + Common.GetText(1230502);
                        lab_attr_value.Text = "[22ff22]" + (value / 100).ToString("f2") + "%[-]";
                        break;
                    case eWenshenAttrType.WENSHEN_INTELLIGENCE_PERCENT:
                        lab_attr_key.Text = "[22ff22]" + Common.GetText(1230503);
                        lab_attr_value.Text = "[22ff22]" + (value / 100).ToString("f2") + "%[-]";
                        break;
                    case eWenshenAttrType.WENSHEN_EMO:
                        lab_attr_key.Text = "[22ff22]" + Common.GetText(2000122);
                        lab_attr_value.Text = "[22ff22]" + (value / 100).ToString("f2") + "%[-]";
                        break;
                    case eWenshenAttrType.WENSHEN_SHENZU:
                        lab_attr_key.Text = "[22ff22]" + Common.GetText(2000175);
                        lab_attr_value.Text = "[22ff22]" + (value / 100).ToString("f2") + "%[-]";
                        break;
                    case eWenshenAttrType.WENSHEN_RENZU:
                        lab_attr_key.Text = "[22ff22]" + Common.GetText(2000116);
                        lab_attr_value.Text = "[22ff22]" + (value / 100).ToString("f2") + "%[-]";
                        break;
                    case eWenshenAttrType.WENSHEN_SHOUZU:
                        lab_attr_key.Text = "[22ff22]" + Common.GetText(2000119);
                        lab_attr_value.Text = "[22ff22]" + (value / 100).ToString("f2") + "%[-]";
                        break;
                    case eWenshenAttrType.WENSHEN_WANGLING:
                        lab_attr_key.Text = "[22ff22]" + Common.GetText(2000120);
                        lab_attr_value.Text = "[22ff22]" + (value / 100).ToString("f2") + "%[-]";
                        break;
                    case eWenshenAttrType.WENSHEN_BIANYI:
                        lab_attr_key.Text = "[22ff22]" + Common.GetText(2000124);
                        lab_attr_value.Text = "[22ff22]" + (value / 100).ToString("f2") + "%[-]";
                        break;
                    case eWenshenAttrType.WENSHEN_JINGLING:
                        lab_attr_key.Text = "[22ff22]" + Common.GetText(2000117);
                        lab_attr_value.Text = "[22ff22]" + (value / 100).ToString("f2") + "%[-]";
                        break;
                    case eWenshenAttrType.WENSHEN_AIREN:
                        lab_attr_key.Text = "[22ff22]" + Common.GetText(2000118);
                        lab_attr_value.Text = "[22ff22]" + (value / 100).ToString("f2") + "%[-]";
                        break;
                    case eWenshenAttrType.WENSHEN_CHONGZU:
                        lab_attr_key.Text = "[22ff22]" + Common.GetText(2000121);
                        lab_attr_value.Text = "[22ff22]" + (value / 100).ToString("f2") + "%[-]";
                        break;
                    case eWenshenAttrType.WENSHEN_KUILEI:
                        lab_attr_key.Text = "[22ff22]" + Common.GetText(2000125);
                        lab_attr_value.Text = "[22ff22]" + (value / 100).ToString("f2") + "%[-]";
                        break;
                    case eWenshenAttrType.WENSHEN_LONGZU:
                        lab_attr_key.Text = "[22ff22]" + Common.GetText(2000123);
                        lab_attr_value.Text = "[22ff22]" + (value / 100).ToString("f2") + "%[-]";
                        break;
                    case eWenshenAttrType.WENSHEN_FIXDAMAGE_REDUCE:
                        lab_attr_key.Text = "[22ff22]" + Common.GetText(2000176);
                        lab_attr_value.Text = "[22ff22]" + (value / 100).ToString("f2") + "%[-]";
                        break;
                    case eWenshenAttrType.WENSHEN_EXP:
                        lab_attr_key.Text = "[22ff22]" + Common.GetText(2500027);
                        lab_attr_value.Text = "[22ff22]" + (value / 100).ToString("f2") + "%[-]";
                        break;
                    case eWenshenAttrType.WENSHEN_ARMOR_THROUGN:
                        lab_attr_key.Text = "[22ff22]" + Common.GetText(2000178);
                        // This row and the WENSHEN_BOOK row show the scaled value truncated to an
                        // integer, with no division and no percent sign.
                        lab_attr_value.Text = "[22ff22]" + (int)value + "[-]";
                        break;
                    case eWenshenAttrType.WENSHEN_SUMMON_FIXDAMAGE_REDUCE:
                        lab_attr_key.Text = "[22ff22]" + Common.GetText(2000177);
                        lab_attr_value.Text = "[22ff22]" + (value / 100).ToString("f2") + "%[-]";
                        break;
                    case eWenshenAttrType.WENSHEN_SUMMON_ATTACK:
                        lab_attr_key.Text = "[22ff22]" + Common.GetText(2000179);
                        lab_attr_value.Text = "[22ff22]" + (value / 100).ToString("f2") + "%[-]";
                        break;
                    case eWenshenAttrType.WENSHEN_SUMMON_DEFENCE:
                        lab_attr_key.Text = "[22ff22]" + Common.GetText(2000180);
                        lab_attr_value.Text = "[22ff22]" + (value / 100).ToString("f2") + "%[-]";
                        break;
                    case eWenshenAttrType.WENSHEN_SUMMON_HP:
                        lab_attr_key.Text = "[22ff22]" + Common.GetText(2000181);
                        lab_attr_value.Text = "[22ff22]" + (value / 100).ToString("f2") + "%[-]";
                        break;
                    case eWenshenAttrType.WENSHEN_DOUBLE_1:
                        lab_attr_key.Text = "[22ff22]" + Common.GetText(2000182);
                        lab_attr_value.Text = "[22ff22]" + (value / 100).ToString("f2") + "%[-]";
                        break;
                    case eWenshenAttrType.WENSHEN_LUCK_PERCENT:
                        lab_attr_key.Text = "[22ff22]" + Common.GetText(2000186);
                        lab_attr_value.Text = "[22ff22]" + (value / 100).ToString("f2") + "%[-]";
                        break;
                    case eWenshenAttrType.WENSHEN_BOOK:
                        lab_attr_key.Text = "[22ff22]" + Common.GetText(2000136);
                        lab_attr_value.Text = "[22ff22]" + (int)value + "[-]";
                        break;
                    case eWenshenAttrType.WENSHEN_GROBAL_ATTACK:
                        lab_attr_key.Text = "[22ff22]" + Common.GetText(2000187);
                        lab_attr_value.Text = "[22ff22]" + (value / 100).ToString("f2") + "%[-]";
                        break;
                    case eWenshenAttrType.WENSHEN_GROBAL_DEFENCE:
                        lab_attr_key.Text = "[22ff22]" + Common.GetText(2000188);
                        lab_attr_value.Text = "[22ff22]" + (value / 100).ToString("f2") + "%[-]";
                        break;
                    case eWenshenAttrType.WENSHEN_GROBAL_BINGO:
                        lab_attr_key.Text = "[22ff22]" + Common.GetText(2000189);
                        lab_attr_value.Text = "[22ff22]" + (value / 100).ToString("f2") + "%[-]";
                        break;
                    case eWenshenAttrType.WENSHEN_DOUBLE_2:
                        lab_attr_key.Text = "[22ff22]" + Common.GetText(2000183);
                        lab_attr_value.Text = "[22ff22]" + (value / 100).ToString("f2") + "%[-]";
                        break;
                    case eWenshenAttrType.WENSHEN_MISS_LIMIT:
                        lab_attr_key.Text = "[22ff22]" + Common.GetText(2000128);
                        lab_attr_value.Text = "[22ff22]" + (value / 100).ToString("f2") + "%[-]";
                        break;
                    case eWenshenAttrType.WENSHEN_DAMAGE_REDUCE_LIMIT:
                        lab_attr_key.Text = "[22ff22]" + Common.GetText(2000130);
                        lab_attr_value.Text = "[22ff22]" + (value / 100).ToString("f2") + "%[-]";
                        break;
                    case eWenshenAttrType.WENSHEN_ATTACKSPEED_LIMIT:
                        lab_attr_key.Text = "[22ff22]" + Common.GetText(2000135);
                        lab_attr_value.Text = "[22ff22]" + (value / 100).ToString("f2") + "%[-]";
                        break;
                    case eWenshenAttrType.WENSHEN_SUCK_LIMIT:
                        lab_attr_key.Text = "[22ff22]" + Common.GetText(2000131);
                        lab_attr_value.Text = "[22ff22]" + (value / 100).ToString("f2") + "%[-]";
                        break;
                    case eWenshenAttrType.WENSHEN_DAMAGE_BACK_LIMIT:
                        lab_attr_key.Text = "[22ff22]" + Common.GetText(2000134);
                        lab_attr_value.Text = "[22ff22]" + (value / 100).ToString("f2") + "%[-]";
                        break;
                    case eWenshenAttrType.WENSHEN_BINGO_LIMIT:
                        lab_attr_key.Text = "[22ff22]" + Common.GetText(2000129);
                        lab_attr_value.Text = "[22ff22]" + (value / 100).ToString("f2") + "%[-]";
                        break;
                    case eWenshenAttrType.WENSHEN_BINGO_REDUCE:
                        lab_attr_key.Text = "[22ff22]" + Common.GetText(2000190);
                        lab_attr_value.Text = "[22ff22]" + (value / 100).ToString("f2") + "%[-]";
                        break;
                    case eWenshenAttrType.WENSHEN_DOUBLE_3:
                        lab_attr_key.Text = "[22ff22]" + Common.GetText(2000184);
                        lab_attr_value.Text = "[22ff22]" + (value / 100).ToString("f2") + "%[-]";
                        break;
                    case eWenshenAttrType.WENSHEN_FIXDAMAGE:
                        lab_attr_key.Text = "[22ff22]" + Common.GetText(2000191);
                        lab_attr_value.Text = "[22ff22]" + (value / 100).ToString("f2") + "%[-]";
                        break;
                    case eWenshenAttrType.WENSHEN_SUMMON_FIXDAMAGE:
                        lab_attr_key.Text = "[22ff22]" + Common.GetText(2000192);
                        lab_attr_value.Text = "[22ff22]" + (value / 100).ToString("f2") + "%[-]";
                        break;
                    case eWenshenAttrType.WENSHEN_DOUBLE_4:
                        lab_attr_key.Text = "[22ff22]" + Common.GetText(2000185);
                        lab_attr_value.Text = "[22ff22]" + (value / 100).ToString("f2") + "%[-]";
                        break;
                }

            }
            // With no level bonus both footer labels are blanked, and the background height below
            // drops its extra 80 units.
            if (extraPer == 0)
            {
                lab_tip.Text = string.Empty;
                lab_total.Text = string.Empty;
            }
            else
            {
                lab_tip.Text = Common.GetText(7300014);
                // extraPer is shown divided by 100, so 2000 reads as 20%.
                lab_total.Text = Common.GetTextS(7300011, extraPer / 100f + "%");
            }

            #region 隐藏属性
            // The list is cleared first so that rows from a previously shown item do not remain.
            m_otherAttrComponent.ClearItem();
            // The key is the item level plus one, matching the tier numbers passed to
            // CountWenshenArg. An item with no static entry, or a tier with no entries, gets no
            // extra rows.
            if (info != null && otherAttrDic.ContainsKey(info.Level + 1))
            {
                // One row is built per entry of that tier, passing its data and value to the row
                // template named in the constructor.
                foreach (var kvp in otherAttrDic[info.Level + 1])
                {
                    OtherWenshenAttrComponent component = new OtherWenshenAttrComponent(m_otherAttrComponent, "component_other_wenshen_attr", kvp.data, kvp.value);
                }
            }
            // Repositioning after the rows are built lays them out before the list count is read
            // for the height.
            m_otherAttrComponent.RepositionNow(true);
            #endregion

            // The height is a base of 240, plus 80 when the footer is shown, plus 20 per extra
            // row. With the footer on and 3 rows it is 240 + 80 + 60 = 380.
            spr_tipsBg.MySprite.height = 240 + (extraPer == 0 ? 0 : 80) + m_otherAttrComponent.GetList().Count * 20;
            // Placement uses the height just set, so it must come after the resize.
            panel.ElementObj.transform.localPosition = Common.GetTipsPos(spr_tipsBg.MySprite.width, spr_tipsBg.MySprite.height, 0);
        });
    }
}
