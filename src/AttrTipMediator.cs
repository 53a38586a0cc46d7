/*
 * Fills one attribute tooltip panel from an EnumAttr and an optional extra argument. SetAttrInfo
 * opens the panel and, inside the callback it hands to Open, writes a localized name and
 * description chosen by the attribute. AddEvent looks up the background sprite and both labels by
 * element path, and the callback writes into those fields and measures them. After the labels are
 * set, a non-empty argument is appended to the description through a formatted text entry. The
 * panel is then placed from the background sprite's width and height.
 */
using UnityEngine;


public class AttrTipMediator : BaseMediator
{
    /// <summary>
    /// Background sprite whose Width and Height are passed to Common.GetTipsPos to place the panel;
    /// nothing here resizes it, so placement uses the size the panel asset gives it.
    /// </summary>
    private CSprite spr_tipsBg = null;
    /// <summary>
    /// Receives the attribute's display name; stays null until AddEvent looks it up.
    /// </summary>
    private CLabel lab_name = null;
    /// <summary>
    /// Receives the description, which SetAttrInfo may extend with the optional argument after the
    /// switch.
    /// </summary>
    private CLabel lab_des = null;

    /// <summary>
    /// Binds the mediator to the panel_ui_attrtips panel asset through the base constructor; no
    /// elements are looked up yet.
    /// </summary>
    public AttrTipMediator() : base("panel_ui_attrtips") { }

    /// <summary>
    /// Calls the base first, then resolves the three elements by their typed path strings; an as
    /// cast leaves a field null if an element is missing or of another type, and SetAttrInfo
    /// dereferences all three.
    /// </summary>
    protected override void AddEvent()
    {
        base.AddEvent();
        spr_tipsBg = panel.GetElementBase("(Sprite)tipsbg") as CSprite;
        lab_name = panel.GetElementBase("(Label)name") as CLabel;
        lab_des = panel.GetElementBase("(Label)currdes") as CLabel;
    }

    /// <summary>
    /// arg defaults to the empty string, which skips the suffix step; any non-empty value is
    /// inserted into text entry 2800024 and appended to the description.
    /// </summary>
    public void SetAttrInfo(EnumAttr attrType, string arg = "")
    {
        // Every label write sits in the delegate handed to Open rather than in this method's own
        // body, and it works on the fields AddEvent resolved.
        Open(delegate ()
        {
            // Each case sets both labels from text ids through Common.GetText; an EnumAttr value
            // with no case leaves both labels holding whatever the previous call wrote, and the
            // suffix below is then appended to that older description.
            switch (attrType)
            {
                // The three base stats use name ids 2000048 to 2000050 paired with description ids
                // 2000016 to 2000018, so another base stat would extend both runs.
                case EnumAttr.ATTR_STRENGTH:
                    lab_name.Text = Common.GetText(2000048);
                    lab_des.Text = Common.GetText(2000016);
                    break;
                case EnumAttr.ATTR_AGILITY:
                    lab_name.Text = Common.GetText(2000049);
                    lab_des.Text = Common.GetText(2000017);
                    break;
                case EnumAttr.ATTR_INTELLIGENCE:
                    lab_name.Text = Common.GetText(2000050);
                    lab_des.Text = Common.GetText(2000018);
                    break;
                // From here to ATTR_LUCK the descriptions run from 2800001 in case order, except
                // ATTR_HITRATE, which uses 2800060; the name ids follow no matching order, for
                // example ATTR_HITRATE takes 2000127.
                case EnumAttr.ATTR_MAXHP:
                    lab_name.Text = Common.GetText(2000051);
                    lab_des.Text = Common.GetText(2800001);
                    break;
                case EnumAttr.ATTR_MAXMP:
                    lab_name.Text = Common.GetText(2000052);
                    lab_des.Text = Common.GetText(2800002);
                    break;
                case EnumAttr.ATTR_ATTACK:
                    lab_name.Text = Common.GetText(2000053);
                    lab_des.Text = Common.GetText(2800003);
                    break;
                case EnumAttr.ATTR_DEFENSE:
                    lab_name.Text = Common.GetText(2000054);
                    lab_des.Text = Common.GetText(2800004);
                    break;
                case EnumAttr.ATTR_HITRATE:
                    lab_name.Text = Common.GetText(2000127);
                    lab_des.Text = Common.GetText(2800060);
                    break;
                case EnumAttr.ATTR_DODGERATE:
                    lab_name.Text = Common.GetText(2000057);
                    lab_des.Text = Common.GetText(2800005);
                    break;
                case EnumAttr.ATTR_CRITRATE:
                    lab_name.Text = Common.GetText(2000055);
                    lab_des.Text = Common.GetText(2800006);
                    break;
                case EnumAttr.ATTR_SPEED:
                    lab_name.Text = Common.GetText(2000058);
                    lab_des.Text = Common.GetText(2800007);
                    break;
                case EnumAttr.ATTR_MPRECOVER_VALUE:
                    lab_name.Text = Common.GetText(2000061);
                    lab_des.Text = Common.GetText(2800008);
                    break;
                case EnumAttr.ATTR_CRITHURT:
                    lab_name.Text = Common.GetText(2000056);
                    lab_des.Text = Common.GetText(2800009);
                    break;
                case EnumAttr.ATTR_HURTREDUCE:
                    lab_name.Text = Common.GetText(2000062);
                    lab_des.Text = Common.GetText(2800010);
                    break;
                case EnumAttr.ATTR_HURTADD:
                    lab_name.Text = Common.GetText(2000063);
                    lab_des.Text = Common.GetText(2800011);
                    break;
                case EnumAttr.ATTR_SUCKBLOOD:
                    lab_name.Text = Common.GetText(2000065);
                    lab_des.Text = Common.GetText(2800012);
                    break;
                case EnumAttr.ATTR_DAMAGERETURN:
                    lab_name.Text = Common.GetText(2000064);
                    lab_des.Text = Common.GetText(2800013);
                    break;
                case EnumAttr.ATTR_CD_REDUCE:
                    lab_name.Text = Common.GetText(2000066);
                    lab_des.Text = Common.GetText(2800014);
                    break;
                case EnumAttr.ATTR_HPRECOVER_VALUE:
                    lab_name.Text = Common.GetText(2000060);
                    lab_des.Text = Common.GetText(2800015);
                    break;
                case EnumAttr.ATTR_ATTACKSPEED:
                    lab_name.Text = Common.GetText(2000059);
                    lab_des.Text = Common.GetText(2800016);
                    break;
                case EnumAttr.ATTR_LUCK:
                    lab_name.Text = Common.GetText(2000067);
                    lab_des.Text = Common.GetText(2800017);
                    break;
                // The gold and experience names are built by joining two text entries, each with
                // 2500018 as the second part, while their descriptions are single entries.
                case EnumAttr.ATTR_GETGOLD:
                    lab_name.Text = Common.GetText(1110105) + Common.GetText(2500018);
                    lab_des.Text = Common.GetText(2800018);
                    break;
                case EnumAttr.ATTR_GETEXP:
                    lab_name.Text = Common.GetText(2000076) + Common.GetText(2500018);
                    lab_des.Text = Common.GetText(2800019);
                    break;
                case EnumAttr.ATTR_EXTRA_LEVEL:
                    lab_name.Text = Common.GetText(2800022);
                    lab_des.Text = Common.GetText(2800020);
                    break;
                case EnumAttr.ATTR_EXTRA_SKILL_LEVEL:
                    lab_name.Text = Common.GetText(2800023);
                    lab_des.Text = Common.GetText(2800021);
                    break;
                case EnumAttr.ATTR_STRENGTH_USE_NUM: //力量装备使用
                    lab_name.Text = Common.GetText(2800025);
                    lab_des.Text = Common.GetText(2800028);
                    break;
                case EnumAttr.ATTR_AGILITY_USE_NUM: //敏捷装备额外使用
                    lab_name.Text = Common.GetText(2800026);
                    lab_des.Text = Common.GetText(2800029);
                    break;
                case EnumAttr.ATTR_INTELLIGENCE_USE_NUM://智力装备额外使用
                    lab_name.Text = Common.GetText(2800027);
                    lab_des.Text = Common.GetText(2800030);
                    break;
                // From here through ATTR_FOOD_BOOK_NUM the same id feeds both labels, so the name
                // and the description show identical text.
                case EnumAttr.ATTR_CHICKEN_STRENGTH://使用鸡腿增加最大力量
                    lab_name.Text = Common.GetText(2800031);
                    lab_des.Text = Common.GetText(2800031);
                    break;
                case EnumAttr.ATTR_CHICKEN_AGILITY://使用鸡腿增加最大敏捷
                    lab_name.Text = Common.GetText(2800032);
                    lab_des.Text = Common.GetText(2800032);
                    break;
                case EnumAttr.ATTR_CHICKEN_INTELLIGENCE://使用鸡腿增加最大智力
                    lab_name.Text = Common.GetText(2800033);
                    lab_des.Text = Common.GetText(2800033);
                    break;
                case EnumAttr.ATTR_DROGRAN_BLOOD://使用龙血增加最大生命
                    lab_name.Text = Common.GetText(2800034);
                    lab_des.Text = Common.GetText(2800034);
                    break;
                case EnumAttr.ATTR_LUCKY_FRUIT://使用幸运果增加最大幸运
                    lab_name.Text = Common.GetText(2800035);
                    lab_des.Text = Common.GetText(2800035);
                    break;
                case EnumAttr.ATTR_FOOD_ATTACK://使用食物增加攻击力
                    lab_name.Text = Common.GetText(2800055);
                    lab_des.Text = Common.GetText(2800055);
                    break;
                case EnumAttr.ATTR_FOOD_DEFENCE://使用食物增加防御力
                    lab_name.Text = Common.GetText(2800056);
                    lab_des.Text = Common.GetText(2800056);
                    break;
                case EnumAttr.ATTR_FOOD_HPRATE://使用食物增加生命回复
                    lab_name.Text = Common.GetText(2800057);
                    lab_des.Text = Common.GetText(2800057);
                    break;
                case EnumAttr.ATTR_FOOD_MPRATE://使用食物增加法力回复
                    lab_name.Text = Common.GetText(2800058);
                    lab_des.Text = Common.GetText(2800058);
                    break;
                case EnumAttr.ATTR_FOOD_BOOK_NUM://使用食物增加足力钥匙获得数量
                    lab_name.Text = Common.GetText(2800059);
                    lab_des.Text = Common.GetText(2800059);
                    break;
                // Name and description ids are paired but not in matching order: fix damage takes
                // name 2800041 with description 2800048, while fix damage reduce takes name
                // 2800042 with description 2800047.
                case EnumAttr.ATTR_ARMOR_THROUGH_PERCENT://增加穿透伤害百分比
                    lab_name.Text = Common.GetText(2800037);
                    lab_des.Text = Common.GetText(2800043);
                    break;
                case EnumAttr.ATTR_ARMOR_THROUGH_VALUE://增加穿透伤害数值
                    lab_name.Text = Common.GetText(2800038);
                    lab_des.Text = Common.GetText(2800044);
                    break;
                case EnumAttr.ATTR_PROJECTILE_DAMAGE_REDUCE://减少远程伤害百分比
                    lab_name.Text = Common.GetText(2800039);
                    lab_des.Text = Common.GetText(2800045);
                    break;
                case EnumAttr.ATTR_MELEE_DAMAGE_RESUCE://近战伤害减免
                    lab_name.Text = Common.GetText(2800040);
                    lab_des.Text = Common.GetText(2800046);
                    break;
                case EnumAttr.ATTR_FIX_DAMAGE_REDUCE://固定伤害减免
                    lab_name.Text = Common.GetText(2800042);
                    lab_des.Text = Common.GetText(2800047);
                    break;
                case EnumAttr.ATTR_FIX_DAMAGE://固定伤害
                    lab_name.Text = Common.GetText(2800041);
                    lab_des.Text = Common.GetText(2800048);
                    break;
                case EnumAttr.ATTR_DROP_NUM://掉落数量倍率（不包括金币）
                    lab_name.Text = Common.GetText(2800049);
                    lab_des.Text = Common.GetText(2800050);
                    break;
                case EnumAttr.ATTR_DROP_RATE://掉落率倍率（不包括金币）
                    lab_name.Text = Common.GetText(2800051);
                    lab_des.Text = Common.GetText(2800052);
                    break;
                case EnumAttr.ATTR_DROP_ITEM_RARE://掉落物品稀有度(不包括金币)
                    lab_name.Text = Common.GetText(2800053);
                    lab_des.Text = Common.GetText(2800054);
                    break;
            }
            // Runs after the switch so it extends the text just chosen; with arg "10" the
            // description becomes the chosen text, a comma, then entry 2800024 formatted with
            // "10". For handled attributes, a second call with the same argument does not stack
            // suffixes, because the switch rewrites lab_des first.
            if (!string.IsNullOrEmpty(arg))
            {
                lab_des.Text = lab_des.Text + "," + Common.GetTextS(2800024, arg);
            }

            // Placement comes last so it uses the final background size; the panel's local
            // position is taken from Common.GetTipsPos given the sprite's width and height.
            panel.ElementObj.transform.localPosition = Common.GetTipsPos(spr_tipsBg.Width, spr_tipsBg.Height);
        });
    }

}
