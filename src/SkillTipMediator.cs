/*
 * Fills and positions a skill tooltip panel. AddEvent looks up the panel's sprites, texture and
 * labels and keeps them in fields. Each SetSkillInfo overload hands Open a callback that writes
 * icon, name, type, cost and descriptions into those widgets, sizes the background to the lowest
 * visible description, and then places the panel from that size. The widgets persist between
 * calls, so every path sets the frame's visibility and the next-level rows' visibility explicitly
 * rather than relying on earlier state.
 */
using UnityEngine;
public class SkillTipMediator : BaseMediator
{
    CSprite spr_background;
    CSprite spr_skillBg;
    CUITexture tex_skillIcon;
    CLabel lab_skillName;
    CLabel lab_skillType;
    CLabel lab_currLevel;
    CLabel lab_currDes;
    CLabel lab_nextLevel;
    CLabel lab_nextDes;
    CLabel lab_currmp;
    CLabel lab_nextmp;
    /// <summary>
    /// Passes the panel name to the base class; widgets are looked up in AddEvent, not here.
    /// </summary>
    public SkillTipMediator()
        : base("panel_ui_skilltips", null)
    {
    }

    /// <summary>
    /// The base call runs first. The as-casts give null if a name is missing or its type differs,
    /// and the SetSkillInfo callbacks use these fields directly, so each name must exist in the
    /// panel with the matching widget type.
    /// </summary>
    protected override void AddEvent()
    {
        base.AddEvent();
        spr_background = panel.GetElementBase("(Sprite)tipsbg") as CSprite;
        spr_skillBg = panel.GetElementBase("(Sprite)skillbg") as CSprite;
        tex_skillIcon = panel.GetElementBase("(Texture)skillicon") as CUITexture;
        lab_skillName = panel.GetElementBase("(Label)name") as CLabel;
        lab_skillType = panel.GetElementBase("(Label)type") as CLabel;
        lab_currLevel = panel.GetElementBase("(Label)currlevel") as CLabel;
        lab_currDes = panel.GetElementBase("(Label)currdes") as CLabel;
        lab_nextLevel = panel.GetElementBase("(Label)nextlevel") as CLabel;
        lab_nextDes = panel.GetElementBase("(Label)nextdes") as CLabel;
        lab_currmp = panel.GetElementBase("(Label)currmp") as CLabel;
        lab_nextmp = panel.GetElementBase("(Label)nextmp") as CLabel;
    }

    /// <summary>
    /// Shows a leveled skill at nLevel. A content SkillType of 1 selects the framed-icon layout
    /// with a cost line; for other types the caller's skillType picks the icon style and type text.
    /// Null content returns without opening the panel.
    /// </summary>
    public void SetSkillInfo(SkillUpContent skillupContent, int nLevel, byte skillType)
    {
        if (skillupContent == null)
            return;

        this.Open(delegate
        {
            if (skillupContent.SkillType == 1)
            {
                tex_skillIcon.Size = new Vector2(70, 70);
                spr_skillBg.SetActive(true);
                spr_skillBg.spriteName = "frame_skill";
                UITool.LoadIconTexture(tex_skillIcon, skillupContent.SkillIcon, eResType.Skill);
                lab_skillType.Text = Common.GetText(2000080);
                // Current cost is CostValue[0] plus CostValue[1] for each level above the first,
                // so CostValue must hold at least two entries: {20, 5} at level 3 gives 20 + 5*2 =
                // 30. Cost types 1 and 2 show as blue Mp and 3 and 4 as red Hp; any other type
                // leaves the label as it was, and level 0 clears it.
                if (nLevel != 0)
                {
                    if (skillupContent.CostType == 2 || skillupContent.CostType == 1)
                    {
                        lab_currmp.Text = "Mp: " + (skillupContent.CostValue[0] + skillupContent.CostValue[1] * (nLevel - 1)).ToString();
                        lab_currmp.SetColor(new Color(0f, 0.67058825f, 1f));
                    }
                    else if (skillupContent.CostType == 4 || skillupContent.CostType == 3)
                    {
                        lab_currmp.Text = "Hp: " + (skillupContent.CostValue[0] + skillupContent.CostValue[1] * (nLevel - 1)).ToString();
                        lab_currmp.SetColor(new Color(1f, 0.13725491f, 0.13725491f));
                    }
                }
                else
                    lab_currmp.Text = string.Empty;
            }
            else
            {
                // skillType 1 gets a 70x70 item-style icon with the frame hidden; any other value
                // gets a 90x90 round shield icon on the big frame.
                if (skillType == 1)
                {
                    tex_skillIcon.Size = new Vector2(70, 70);
                    spr_skillBg.SetActive(false);
                    UITool.LoadIconTexture(tex_skillIcon, skillupContent.SkillIcon, eResType.ItemOrEquip);
                }
                else
                {
                    tex_skillIcon.Size = new Vector2(90, 90);
                    spr_skillBg.SetActive(true);
					spr_skillBg.spriteName = "btn_headfloor_big";
                    UITool.LoadShieldIcon(eResType.Skill, tex_skillIcon, skillupContent.SkillIcon, eShieldHeadIconType.Round);
                }
                // Types 1 and 2 share text 2000084, and every other value, 0 included, uses
                // 2000081; this layout never shows a cost.
                if (skillType == 1 || skillType == 2)
                {
                    lab_skillType.Text = Common.GetText(2000084);
                }
                else
                {
                    lab_skillType.Text = Common.GetText(2000081);
                }
                lab_currmp.Text = string.Empty;
            }
            // A skill whose top level is 1 shows the bare name; others append the level, as in
            // "Name Lv 3".
            if (skillupContent.SkillMostLevel == 1)
                lab_skillName.Text = Common.GetText(skillupContent.SkillName);
            else
                lab_skillName.Text = Common.GetText(skillupContent.SkillName) + " Lv " + nLevel;

            lab_currDes.Text = SingletonObject<SkillManager>.GetInst().GetSkillDesArgs(skillupContent, nLevel);
            // The bracketed note, opened with a color tag, is appended only if the first
            // add-attribute entry has more than one element.
            if (skillupContent.CostItemAddAttr.Count > 0 && skillupContent.CostItemAddAttr[0].list.Count > 1)
            {
                string addAttrString = "[22ffff](";
                for (int idx = 0; idx < skillupContent.CostItemAddAttr.Count; idx++)
                {
                    // Entries with fewer than four elements are skipped; element 0 is the item id
                    // looked up in the item table, and each found item adds text 2000085 plus its
                    // name.
                    if (skillupContent.CostItemAddAttr[idx].list.Count >= 4)
                    {
                        ItemContent item = HolderManager.m_ItemHolder.GetStaticInfo(skillupContent.CostItemAddAttr[idx].list[0]);
                        if (item != null)
                        {
                            addAttrString += Common.GetText(2000085) + Common.GetText(item.Name);
                            // For these three keys the matching ForverData total (CostGold,
                            // CostDiamond or CostRedDiamond) follows the name, formatted by
                            // ShowNum and ended by a comma; any other item adds only its name.
                            if (item.Key == 41900101L)
                            {
                                long HaveItem = System.Convert.ToInt64(SingletonObject<AvatarDataManager>.GetInst().ForverData.CostGold);
                                addAttrString += Common.ShowNum(HaveItem) + ",";
                            }
                            else if (item.Key == 41900102L)
                            {
                                long HaveItem = System.Convert.ToInt64(SingletonObject<AvatarDataManager>.GetInst().ForverData.CostDiamond);
                                addAttrString += Common.ShowNum(HaveItem) + ",";
                            }
                            else if (item.Key == 41900107L)
                            {
                                long HaveItem = System.Convert.ToInt64(SingletonObject<AvatarDataManager>.GetInst().ForverData.CostRedDiamond);
                                addAttrString += Common.ShowNum(HaveItem) + ",";
                            }
                        }
                    }
                }
                // Text 2000193 and the closing parenthesis end the note whether or not any item
                // matched.
                addAttrString += Common.GetText(2000193);
                addAttrString += ")";
                lab_currDes.Text += addAttrString;
            }
            // With a single level the next-level rows are hidden and cleared, and the background
            // ends 20 units below the current description: a y of -120 and a height of 60 give
            // 200.
            if (skillupContent.SkillMostLevel == 1)
            {
                lab_nextDes.SetActive(false);
                lab_nextLevel.SetActive(false);
                lab_currLevel.Text = string.Empty;
                lab_nextmp.Text = string.Empty;
                spr_background.MySprite.height = (int)Mathf.Abs(lab_currDes.ElementObj.transform.localPosition.y) + lab_currDes.MyLabel.height + 20;
            }
            else
            {
                // Shown again here because a single-level call or the SkillContent overload may
                // have hidden them.
                lab_nextDes.SetActive(true);
                lab_nextLevel.SetActive(true);
                lab_currLevel.Text = Common.GetText(2000082);
                lab_nextLevel.Text = Common.GetText(2000083);
                // The next level's description uses nLevel + 1, and its cost multiplies
                // CostValue[1] by nLevel, so {20, 5} at level 3 gives 35.
                lab_nextDes.Text = SingletonObject<SkillManager>.GetInst().GetSkillDesArgs(skillupContent, nLevel + 1);

                if (skillupContent.SkillType == 1)
                {
                    if (skillupContent.CostType == 2 || skillupContent.CostType == 1)
                    {
                        lab_nextmp.Text = "Mp: " + (skillupContent.CostValue[0] + skillupContent.CostValue[1] * (nLevel)).ToString();
                        lab_nextmp.SetColor(new Color(0f, 0.67058825f, 1f));
                    }
                    else if (skillupContent.CostType == 4 || skillupContent.CostType == 3)
                    {
                        lab_nextmp.Text = "Hp: " + (skillupContent.CostValue[0] + skillupContent.CostValue[1] * (nLevel)).ToString();
                        lab_nextmp.SetColor(new Color(1f, 0.13725491f, 0.13725491f));
                    }
                }
                else
                    lab_nextmp.Text = string.Empty;

                // Here the background reaches 20 units below the next-level description instead.
                spr_background.MySprite.height = (int)Mathf.Abs(lab_nextDes.ElementObj.transform.localPosition.y) + lab_nextDes.MyLabel.height + 20;
            }

            // Must follow the height update, since GetTipsPos takes the final background size.
            panel.ElementObj.transform.localPosition = Common.GetTipsPos(spr_background.MySprite.width, spr_background.MySprite.height);
        });
    }

    /// <summary>
    /// Shows a plain SkillContent with a framed 70x70 icon, its cooldown on the cost line and no
    /// next-level section; a null skill returns without opening the panel.
    /// </summary>
    public void SetSkillInfo(SkillContent skillContent)
    {
        if (skillContent == null)
            return;

        this.Open(delegate
        {
            tex_skillIcon.Size = new Vector2(70, 70);
            spr_skillBg.SetActive(true);
            spr_skillBg.spriteName = "frame_skill";
            UITool.LoadIconTexture(tex_skillIcon, skillContent.Icon, eResType.Skill);
            lab_skillType.Text = Common.GetText(2000080);

            // CD is concatenated as is, as in "CD:5"; the next cost line is cleared so text left
            // by an earlier leveled tip does not remain.
            lab_currmp.Text = "CD:" + skillContent.CD;
            lab_nextmp.Text = string.Empty;
            lab_skillName.Text = Common.GetText(skillContent.SkillName);
            lab_currDes.Text = Common.GetText(skillContent.Describe);
            lab_nextDes.SetActive(false);
            lab_nextLevel.SetActive(false);
            lab_currLevel.Text = Common.GetText(2000082);

            // Same sizing rule as the single-level case: the current description's offset, plus
            // its height, plus 20.
            spr_background.MySprite.height = (int)Mathf.Abs(lab_currDes.ElementObj.transform.localPosition.y) + lab_currDes.MyLabel.height + 20;

            panel.ElementObj.transform.localPosition = Common.GetTipsPos(spr_background.MySprite.width, spr_background.MySprite.height);
        });

    }
}
