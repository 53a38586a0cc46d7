/*
 * Fills a tip panel for one road entry looked up by ID. It shows the entry's icon, its name, and
 * its description with highlighted arguments. It lists the prerequisite entries, each colored by
 * whether it is active, and shows an optional item cost. Finally it places the panel according to
 * its background size. AddEvent assigns every element field, and the callback passed to Open in
 * SetRoadInfo writes to all of them, so the callback depends on AddEvent having run first.
 */
using System;
using UnityEngine;
//天路Tips
public class GodRoadTipMediator : BaseMediator
{
    /// <summary>
    /// Background sprite; its pixel width and height feed the final panel position.
    /// </summary>
    CSprite spr_tipsBg = null;
    CSprite spr_icon = null;
    CLabel lab_name = null;
    CLabel lab_describe = null;
    CLabel lab_condition = null;
    CLabel lab_costNum = null;
    CUITexture tex_costItem = null;
    CLabel lab_cost = null;


    public GodRoadTipMediator()
        : base("panel_ui_godroadtips", null)
    {
  
    }
    #region 事件
    protected override void AddEvent()
    {
        base.AddEvent();
        // Each lookup casts with as, so an element of the wrong type leaves its field null and the
        // matching assignment in SetRoadInfo fails.
        spr_tipsBg = panel.GetElementBase("(Sprite)tipsbg", true) as CSprite;
        spr_icon = panel.GetElementBase("(Sprite)icon", true) as CSprite;
        lab_name = panel.GetElementBase("(Label)name", true) as CLabel;
        lab_describe = panel.GetElementBase("(Label)describe", true) as CLabel;
        lab_condition = panel.GetElementBase("(Label)condition", true) as CLabel;
        lab_costNum = panel.GetElementBase("(Label)costcum", true) as CLabel;
        tex_costItem = panel.GetElementBase("(Texture)costicon", true) as CUITexture;
        lab_cost = panel.GetElementBase("(Label)cost", true) as CLabel;
    }
    #endregion

    #region 接口
    public void SetRoadInfo(int uiRoadID)
    {
        Open(() =>
        {
            // An ID with no table row makes the callback return before any element is touched, so
            // the panel keeps its previous contents.
            GodRoadContent roadTable = HolderManager.m_GodRoadHolder.GetStaticInfo(uiRoadID);
            if (roadTable == null)
            {
                return;
            }
            GodRoadManager godroadManager = SingletonObject<GodRoadManager>.GetInst();

            // An Icon of "0" selects a fixed fallback sprite drawn at 76x85; any other value is
            // used directly as the sprite name at 105x105.
            if (roadTable.Icon.Equals("0"))
            {
                spr_icon.spriteName = "btn_dragonspirit1";
                spr_icon.SetWidthHeight(76, 85);
            }
            else
            {
                spr_icon.spriteName = roadTable.Icon;
                spr_icon.SetWidthHeight(105, 105);
            }
            lab_name.Text = Common.GetText(roadTable.Name);
            //说明
            string[] describeArgs = new string[roadTable.DescribeArgs.Count];
            for (int i = 0, length = roadTable.DescribeArgs.Count; i < length; i++)
            {
                describeArgs[i] = "[22ff22] " + roadTable.DescribeArgs[i] + " [-]";
            }
            lab_describe.Text = Common.GetTextS((uint)roadTable.Describe, describeArgs);
            //条件
            string sCondition = Common.GetText(4200001) + ":  ";
            string sConType = string.Empty;
            // Each condition group picks its joining word: one text when the group lists more than
            // one ID, another for a single ID. After the loop sConType holds only the last group's
            // choice.
            for (int i = 0, max = roadTable.Conditions.Count; i < max; i++)
            {
                if (roadTable.Conditions[i].list.Count > 1)
                {
                    sConType = Common.GetText(1810007);
                }
                else
                {
                    sConType = Common.GetText(4200003);
                }
                for (int k = 0, maxo = roadTable.Conditions[i].list.Count; k < maxo; k++)
                {
                    // IDs with no table row are skipped and add nothing to the string.
                    GodRoadContent content = HolderManager.m_GodRoadHolder.GetStaticInfo(roadTable.Conditions[i].list[k]);
                    if (content == null)
                    {
                        continue;
                    }
                    // Active prerequisites get the [22ff22] tag, inactive ones [ff2222]; every
                    // entry is closed with [-] and followed by the joining word.
                    if (godroadManager.IsRoadActive(roadTable.Conditions[i].list[k]))
                    {
                        sCondition += "[22ff22] " + Common.GetText(content.Name);
                    }
                    else
                    {
                        sCondition += "[ff2222] " + Common.GetText(content.Name);
                    }
                    sCondition += " [-] " + sConType + " ";
                }
            }
            // Cutting at the last occurrence of the joining word drops the separator after the
            // final entry. For example, with A active and B inactive in one group, "...[22ff22] A
            // [-] X [ff2222] B [-] X " becomes "...[22ff22] A [-] X [ff2222] B [-] ". If the word
            // is not found, or no group set it, text 4200004 is appended instead.
            if (!string.IsNullOrEmpty(sConType))
            {
                int last = sCondition.LastIndexOf(sConType);
                if (last != -1)
                {
                    sCondition = sCondition.Substring(0, last);
                }
                else
                {
                    sCondition += Common.GetText(4200004);
                }
            }
            else
            {
                sCondition += Common.GetText(4200004);
            }
            lab_condition.Text = sCondition;
            //需要消耗度厄精华瓶
            if (roadTable.CostItemNUm > 0)
            {
                // A positive CostItemNUm shows the caption, the count as "X n" and the icon of
                // item 49000007; zero or negative blanks all three so values from an earlier entry
                // do not remain.
                lab_cost.Text = Common.GetText(4200002);
                lab_costNum.Text = "X " + roadTable.CostItemNUm.ToString();
                ItemContent item = HolderManager.m_ItemHolder.GetStaticInfo(49000007);
                if (item != null)
                {
                    UITool.LoadIconTexture(tex_costItem, item.m_icon, eResType.ItemOrEquip, null, true);
                }
            }
            else
            {
                lab_cost.Text = string.Empty;
                lab_costNum.Text = string.Empty;
                tex_costItem.texture = null;
            }
            // The position comes from the background sprite's pixel size once all content has been
            // set.
            panel.ElementObj.transform.localPosition = Common.GetTipsPos(spr_tipsBg.MySprite.width, spr_tipsBg.MySprite.height);
        });
    }
    #endregion
}
