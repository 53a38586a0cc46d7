/*
 * Builds one row of an equipment attribute tooltip. It adds a "component_equip_tip" item to the
 * given dynamic component. It fills the item's key label with text fetched by id through
 * Common.GetText, and fills its value label with the number in a format chosen by attribute type.
 * It then places the row and grows the two layout counters. Callers build one instance per
 * attribute and pass the same offset and baseHeight variables by reference each time, so each row
 * lands directly below the previous one and baseHeight gathers the height of all rows.
 */
using UnityEngine;

public class EquipTipComponent
{
    /// <summary>
    /// Item created for this row by AddItem; its transform is moved so the row stacks under earlier
    /// rows.
    /// </summary>
    CPanel m_panel;
    /// <summary>
    /// Left-hand label with the attribute name; its height is one of the two used for the row
    /// height.
    /// </summary>
    CLabel m_attr_key;
    /// <summary>
    /// Right-hand label with the formatted value; it is measured for the row height along with the
    /// key label.
    /// </summary>
    CLabel m_attr_value;

    /// <summary>
    /// attrType picks both the name text and the number format, and value is the raw attribute
    /// amount. offset is where this row starts, measured downward in the parent's local units.
    /// baseHeight is a running total. Both are increased by this row's height before the
    /// constructor returns.
    /// </summary>
    public EquipTipComponent(CDynamicComponent equipTipComponent, eEquipAttr attrType, double value, ref int baseHeight, ref int offset)
    {
        // Each call adds a new item, so building twice for the same attribute shows two rows.
        m_panel = equipTipComponent.AddItem("component_equip_tip");
        // The labels are found by name inside the new item and cast with as. If an element is
        // missing or of another type, the field is null and the first Text assignment below
        // throws.
        m_attr_key = m_panel.GetElementBase("(Label)attr_key") as CLabel;
        m_attr_value = m_panel.GetElementBase("(Label)attr_value") as CLabel;

        // Three formats are used. Flat stats are truncated to an integer. Fractional stats are
        // multiplied by 100 and shown with at most one decimal plus a percent sign. The three
        // growth stats show the raw value with one decimal. An attribute with no case here gets no
        // text assigned to either label, yet the row is still placed and its height counted.
        switch (attrType)
        {
            case eEquipAttr.ATTR_STRENGTH:
                {
                    m_attr_key.Text = Common.GetText(2000048);
                    // The cast truncates toward zero instead of rounding, so 12.9 shows as "12"
                    // and -3.7 as "-3".
                    m_attr_value.Text = ((int)value).ToString();
                }
                break;
            case eEquipAttr.ATTR_AGILITY:
                {
                    m_attr_key.Text = Common.GetText(2000049);
                    m_attr_value.Text = ((int)value).ToString();
                }
                break;
            case eEquipAttr.ATTR_INTELLIGENCE:
                {
                    m_attr_key.Text = Common.GetText(2000050);
                    m_attr_value.Text = ((int)value).ToString();
                }
                break;
            case eEquipAttr.ATTR_MAXHP:
                {
                    m_attr_key.Text = Common.GetText(2000051);
                    m_attr_value.Text = ((int)value).ToString();
                }
                break;
            case eEquipAttr.ATTR_MAXMP:
                {
                    m_attr_key.Text = Common.GetText(2000052);
                    m_attr_value.Text = ((int)value).ToString();
                }
                break;
            case eEquipAttr.ATTR_ATTACK:
                {
                    m_attr_key.Text = Common.GetText(2000053);
                    m_attr_value.Text = ((int)value).ToString();
                }
                break;
            case eEquipAttr.ATTR_DEFENSE:
                {
                    m_attr_key.Text = Common.GetText(2000054);
                    m_attr_value.Text = ((int)value).ToString();
                }
                break;
            case eEquipAttr.ATTR_CRITRATE:
                {
                    m_attr_key.Text = Common.GetText(2000055);
                    // Example: 0.1234 becomes 12.34 and prints as "12.3%". 0.05 prints as "5%"
                    // because the optional "#" digit is dropped when it rounds to zero. The
                    // decimal separator follows the current culture.
                    m_attr_value.Text = (value * 100).ToString("0.#") + "%";
                }
                break;
            case eEquipAttr.ATTR_CRITHURT:
                {
                    m_attr_key.Text = Common.GetText(2000056);
                    m_attr_value.Text = (value * 100).ToString("0.#") + "%";
                }
                break;
            case eEquipAttr.ATTR_DODGERATE:
                {
                    m_attr_key.Text = Common.GetText(2000057);
                    m_attr_value.Text = (value * 100).ToString("0.#") + "%";
                }
                break;
            case eEquipAttr.ATTR_SPEED:
                {
                    m_attr_key.Text = Common.GetText(2000058);
                    m_attr_value.Text = (value * 100).ToString("0.#") + "%";
                }
                break;
            case eEquipAttr.ATTR_ATTACKSPEED:
                {
                    m_attr_key.Text = Common.GetText(2000059);
                    m_attr_value.Text = (value * 100).ToString("0.#") + "%";
                }
                break;
            case eEquipAttr.ATTR_HPRECOVER:
                {
                    m_attr_key.Text = Common.GetText(2000060);
                    // The flat recover amount is truncated like the other flat stats;
                    // ATTR_HPRECOVER_PERCENT further down shows the same name text with the
                    // percent format.
                    m_attr_value.Text = ((int)value).ToString();
                }
                break;
            case eEquipAttr.ATTR_MPRECOVER:
                {
                    m_attr_key.Text = Common.GetText(2000061);
                    m_attr_value.Text = ((int)value).ToString();
                }
                break;
            case eEquipAttr.ATTR_HURTREDUCE:
                {
                    m_attr_key.Text = Common.GetText(2000062);
                    m_attr_value.Text = (value * 100).ToString("0.#") + "%";
                }
                break;
            case eEquipAttr.ATTR_HURTADD:
                {
                    m_attr_key.Text = Common.GetText(2000063);
                    m_attr_value.Text = (value * 100).ToString("0.#") + "%";
                }
                break;
            case eEquipAttr.ATTR_DAMAGERETURN:
                {
                    m_attr_key.Text = Common.GetText(2000064);
                    m_attr_value.Text = (value * 100).ToString("0.#") + "%";
                }
                break;
            case eEquipAttr.ATTR_SUCKBLOOD:
                {
                    m_attr_key.Text = Common.GetText(2000065);
                    m_attr_value.Text = (value * 100).ToString("0.#") + "%";
                }
                break;
            case eEquipAttr.ATTR_CD_REDUCE:
                {
                    m_attr_key.Text = Common.GetText(2000066);
                    m_attr_value.Text = (value * 100).ToString("0.#") + "%";
                }
                break;
            case eEquipAttr.ATTR_LUCK:
                {
                    m_attr_key.Text = Common.GetText(2000067);
                    m_attr_value.Text = ((int)value).ToString();
                }
                break;
            case eEquipAttr.ATTR_GETGOLD:
                {
                    // The key is built from two separate texts joined by a space; ATTR_GETEXP
                    // below follows the same pattern with a different first text.
                    m_attr_key.Text = Common.GetText(1110105) + " " + Common.GetText(2500018);
                    m_attr_value.Text = (value * 100).ToString("0.#") + "%";
                }
                break;
            case eEquipAttr.ATTR_GETEXP:
                {
                    m_attr_key.Text = Common.GetText(2000076) + " " + Common.GetText(2500018);
                    m_attr_value.Text = (value * 100).ToString("0.#") + "%";
                }
                break;
            case eEquipAttr.ATTR_SKILLLEVEL:
                {
                    m_attr_key.Text = Common.GetText(1500007);
                    // The skill level shows as a whole number, so a fractional value loses its
                    // fraction.
                    m_attr_value.Text = ((int)value).ToString();
                }
                break;
            case eEquipAttr.ATTR_MAXHP_PERCENT:
                {
                    // Uses the same name text as ATTR_MAXHP, so the flat and percentage versions
                    // differ only in the "%" formatting of the value. The MP and recover
                    // percentages below reuse their flat counterparts' texts in the same way.
                    m_attr_key.Text = Common.GetText(2000051);
                    m_attr_value.Text = (value * 100).ToString("0.#") + "%";
                }
                break;
            case eEquipAttr.ATTR_MAXMP_PERCENT:
                {
                    m_attr_key.Text = Common.GetText(2000052);
                    m_attr_value.Text = (value * 100).ToString("0.#") + "%";
                }
                break;
            case eEquipAttr.ATTR_ATTACK_PERCENT:
                {
                    // Unlike the HP, MP and recover percentages, the attack, defence and the three
                    // stat percentages have name texts of their own instead of the flat stats'
                    // texts.
                    m_attr_key.Text = Common.GetText(1230505);
                    m_attr_value.Text = (value * 100).ToString("0.#") + "%";
                }
                break;
            case eEquipAttr.ATTR_DEFENCE_PERCENT:
                {
                    m_attr_key.Text = Common.GetText(1230506);
                    m_attr_value.Text = (value * 100).ToString("0.#") + "%";
                }
                break;
            case eEquipAttr.ATTR_STRENGTH_PERCENT:
                {
                    m_attr_key.Text = Common.GetText(1230501);
                    m_attr_value.Text = (value * 100).ToString("0.#") + "%";
                }
                break;
            case eEquipAttr.ATTR_AGILITY_PERCENT:
                {
                    m_attr_key.Text = Common.GetText(1230502);
                    m_attr_value.Text = (value * 100).ToString("0.#") + "%";
                }
                break;
            case eEquipAttr.ATTR_INTELLIGENCE_PERCENT:
                {
                    m_attr_key.Text = Common.GetText(1230503);
                    m_attr_value.Text = (value * 100).ToString("0.#") + "%";
                }
                break;
            case eEquipAttr.ATTR_HPRECOVER_PERCENT:
                {
                    m_attr_key.Text = Common.GetText(2000060);
                    m_attr_value.Text = (value * 100).ToString("0.#") + "%";
                }
                break;
            case eEquipAttr.ATTR_MPRECOVER_PERCENT:
                {
                    m_attr_key.Text = Common.GetText(2000061);
                    m_attr_value.Text = (value * 100).ToString("0.#") + "%";
                }
                break;
            case eEquipAttr.ATTR_RENZU_REDUCE:
                {
                    // The ten reduce cases from here on all use the percent format, each with its
                    // own text id, running in order from this one.
                    m_attr_key.Text = Common.GetText(2000106);
                    m_attr_value.Text = (value * 100).ToString("0.#") + "%";
                }
                break;
            case eEquipAttr.ATTR_JINGLING_REDUCE:
                {
                    m_attr_key.Text = Common.GetText(2000107);
                    m_attr_value.Text = (value * 100).ToString("0.#") + "%";
                }
                break;
            case eEquipAttr.ATTR_AIREN_REDUCE:
                {
                    m_attr_key.Text = Common.GetText(2000108);
                    m_attr_value.Text = (value * 100).ToString("0.#") + "%";
                }
                break;
            case eEquipAttr.ATTR_SHOUREN_REDUCE:
                {
                    m_attr_key.Text = Common.GetText(2000109);
                    m_attr_value.Text = (value * 100).ToString("0.#") + "%";
                }
                break;
            case eEquipAttr.ATTR_WANGLING_REDUCE:
                {
                    m_attr_key.Text = Common.GetText(2000110);
                    m_attr_value.Text = (value * 100).ToString("0.#") + "%";
                }
                break;
            case eEquipAttr.ATTR_CHONGZU_REDUCE:
                {
                    m_attr_key.Text = Common.GetText(2000111);
                    m_attr_value.Text = (value * 100).ToString("0.#") + "%";
                }
                break;
            case eEquipAttr.ATTR_EMO_REDUCE:
                {
                    m_attr_key.Text = Common.GetText(2000112);
                    m_attr_value.Text = (value * 100).ToString("0.#") + "%";
                }
                break;
            case eEquipAttr.ATTR_LONGZU_REDUCE:
                {
                    m_attr_key.Text = Common.GetText(2000113);
                    m_attr_value.Text = (value * 100).ToString("0.#") + "%";
                }
                break;
            case eEquipAttr.ATTR_BIANYI_REDUCE:
                {
                    m_attr_key.Text = Common.GetText(2000114);
                    m_attr_value.Text = (value * 100).ToString("0.#") + "%";
                }
                break;
            case eEquipAttr.ATTR_KUILEI_REDUCE:
                {
                    m_attr_key.Text = Common.GetText(2000115);
                    m_attr_value.Text = (value * 100).ToString("0.#") + "%";
                }
                break;
            case eEquipAttr.ATTR_RENZU_ADD:
                {
                    // Each add case uses the text id ten above the matching reduce case and the
                    // same percent format.
                    m_attr_key.Text = Common.GetText(2000116);
                    m_attr_value.Text = (value * 100).ToString("0.#") + "%";
                }
                break;
            case eEquipAttr.ATTR_JINGLING_ADD:
                {
                    m_attr_key.Text = Common.GetText(2000117);
                    m_attr_value.Text = (value * 100).ToString("0.#") + "%";
                }
                break;
            case eEquipAttr.ATTR_AIREN_ADD:
                {
                    m_attr_key.Text = Common.GetText(2000118);
                    m_attr_value.Text = (value * 100).ToString("0.#") + "%";
                }
                break;
            case eEquipAttr.ATTR_SHOUREN_ADD:
                {
                    m_attr_key.Text = Common.GetText(2000119);
                    m_attr_value.Text = (value * 100).ToString("0.#") + "%";
                }
                break;
            case eEquipAttr.ATTR_WANGLING_ADD:
                {
                    m_attr_key.Text = Common.GetText(2000120);
                    m_attr_value.Text = (value * 100).ToString("0.#") + "%";
                }
                break;
            case eEquipAttr.ATTR_CHONGZU_ADD:
                {
                    m_attr_key.Text = Common.GetText(2000121);
                    m_attr_value.Text = (value * 100).ToString("0.#") + "%";
                }
                break;
            case eEquipAttr.ATTR_EMO_ADD:
                {
                    m_attr_key.Text = Common.GetText(2000122);
                    m_attr_value.Text = (value * 100).ToString("0.#") + "%";
                }
                break;
            case eEquipAttr.ATTR_LONGZU_ADD:
                {
                    m_attr_key.Text = Common.GetText(2000123);
                    m_attr_value.Text = (value * 100).ToString("0.#") + "%";
                }
                break;
            case eEquipAttr.ATTR_BIANYI_ADD:
                {
                    m_attr_key.Text = Common.GetText(2000124);
                    m_attr_value.Text = (value * 100).ToString("0.#") + "%";
                }
                break;
            case eEquipAttr.ATTR_KUILEI_ADD:
                {
                    m_attr_key.Text = Common.GetText(2000125);
                    m_attr_value.Text = (value * 100).ToString("0.#") + "%";
                }
                break;
            case eEquipAttr.ATTR_PHYPLE_ALL_ADD:
                {
                    // Shown like the other fractional stats: 0.2 becomes "20%".
                    m_attr_key.Text = Common.GetText(2000139);
                    m_attr_value.Text = (value * 100).ToString("0.#") + "%";
                }
                break;
            case eEquipAttr.ATTR_BASE_STRENGTH_GROW:
                {
                    m_attr_key.Text = Common.GetText(2000140);
                    // No scaling and no percent sign here, so 1.26 prints as "1.3" and 2.0 as "2".
                    m_attr_value.Text = value.ToString("0.#");
                }
                break;
            case eEquipAttr.ATTR_BASE_AGILITY_GROW:
                {
                    m_attr_key.Text = Common.GetText(2000141);
                    m_attr_value.Text = value.ToString("0.#");
                }
                break;
            case eEquipAttr.ATTR_BASE_INTELLIGENCE_GROW:
                {
                    m_attr_key.Text = Common.GetText(2000142);
                    m_attr_value.Text = value.ToString("0.#");
                }
                break;
        }
        // The row's top is placed offset units below the parent's origin. It uses the value offset
        // had before this row's height is added.
        m_panel.ElementObj.transform.localPosition = new Vector3(0, -offset, 0);
        // The row height is the taller of the two labels plus 10 units of spacing, read only after
        // both texts are set. Example: key height 24 and value height 30 give 40. With offset 80
        // on entry, this row sits at y = -80 and the next row at y = -120.
        int currHeight = (m_attr_key.MyLabel.height > m_attr_value.MyLabel.height ? m_attr_key.MyLabel.height : m_attr_value.MyLabel.height) + 10;
        // offset only sets where the next row goes, while baseHeight is a separate total that may
        // start from a different value. Both grow by the same currHeight.
        offset += currHeight;
        baseHeight += currHeight;
    }
}
