/*
 * Builds one attribute row inside an item tip's dynamic list and stacks it below the rows added
 * before it. The constructor adds a row, activates and clears its three labels, and then maps
 * attrType through eWenshenAttrType to a localized key text and a value text, both tinted with the
 * same color tag. Most types treat value as hundredths of a percent, while two show a plain
 * integer. The caller threads offset and baseHeight through successive constructions by reference,
 * and each row advances both by its own height.
 */
using UnityEngine;

public class WenshenAttrComponent
{
    /// <summary>
    /// The row panel and the three labels found in it; they are kept in fields but used only during
    /// construction.
    /// </summary>
    CPanel m_panel;
    CLabel m_attr_key;
    CLabel m_attr_value;
    CLabel m_attr_alone;

    /// <summary>
    /// offset is the distance below the list top where this row goes, and baseHeight is the running
    /// total height; both come in by reference and leave increased by this row's height.
    /// </summary>
    public WenshenAttrComponent(CDynamicComponent equipTipComponent, int attrType, double value, ref int baseHeight, ref int offset)
    {
        // Each call adds a new row from the component_item_tip layout.
        m_panel = equipTipComponent.AddItem("component_item_tip");
        m_attr_key = m_panel.GetElementBase("(Label)attr_key") as CLabel;
        m_attr_key.SetActive(true);
        m_attr_value = m_panel.GetElementBase("(Label)attr_value") as CLabel;
        m_attr_value.SetActive(true);
        m_attr_alone = m_panel.GetElementBase("(Label)attr_alone") as CLabel;
        m_attr_alone.SetActive(true);

        // Cleared first, so a type with no matching case leaves an empty row that still advances
        // offset.
        m_attr_key.Text = string.Empty;
        m_attr_value.Text = string.Empty;
        m_attr_alone.Text = string.Empty;

        // attrType is cast without a range check; a number with no case below leaves both texts
        // empty.
        eWenshenAttrType type = (eWenshenAttrType)attrType;
        switch (type)
        {
            // value is in hundredths of a percent, so 1250 becomes 12.5 and prints "12.5%"; the
            // "0.#" format keeps at most one decimal and drops a zero decimal, so 1200 prints
            // "12%" and 1234 prints "12.3%".
            case eWenshenAttrType.WENSHEN_ATTACK_PERCENT:
                m_attr_key.Text = "[22ff22]" + Common.GetText((uint)1230505);
                m_attr_value.Text = "[22ff22]" + (value*0.01).ToString("0.#") + "%[-]";
                break;

            // Same scaling; negative values keep their sign, so -250 prints "-2.5%".
            case eWenshenAttrType.WENSHEN_DEFENCE_PERCENT:
                m_attr_key.Text = "[22ff22]" + Common.GetText((uint)1230506);
                m_attr_value.Text = "[22ff22]" + (value * 0.01).ToString("0.#") + "%[-]";
                break;

			// From here on the cases use text ids from the 2000000 range, unlike the 1230500 range
			// used by attack, defence and the three stat cases, while the value formatting stays
			// the same.
			case eWenshenAttrType.WENSHEN_HP_PERCENT:
				m_attr_key.Text = "[22ff22]" + Common.GetText((uint)2000051);
				m_attr_value.Text = "[22ff22]" + (value * 0.01).ToString("0.#") + "%[-]";
				break;
				
			// Rounding to one decimal means 1299 shows as "13%", and a raw value of 4 shows as
			// "0%".
			case eWenshenAttrType.WENSHEN_BINGODAMAGE_PERCENT:
				m_attr_key.Text = "[22ff22]" + Common.GetText((uint)2000056);
				m_attr_value.Text = "[22ff22]" + (value * 0.01).ToString("0.#") + "%[-]";
				break;
				
			case eWenshenAttrType.WENSHEN_HPRATE_PERCENT:
				m_attr_key.Text = "[22ff22]" + Common.GetText((uint)2000060);
				m_attr_value.Text = "[22ff22]" + (value * 0.01).ToString("0.#") + "%[-]";
				break;
				
			case eWenshenAttrType.WENSHEN_DAMAGE_PERCENT:
				m_attr_key.Text = "[22ff22]" + Common.GetText((uint)2000063);
				m_attr_value.Text = "[22ff22]" + (value * 0.01).ToString("0.#") + "%[-]";
				break;

            case eWenshenAttrType.WENSHEN_STRENGTH_PERCENT:
                m_attr_key.Text = "[22ff22]" + Common.GetText((uint)1230501);
                m_attr_value.Text = "[22ff22]" + (value * 0.01).ToString("0.#") + "%[-]";
                break;

            case eWenshenAttrType.WENSHEN_AGILITY_PERCENT:
                m_attr_key.Text = "[22ff22]" + Common.GetText((uint)1230502);
                m_attr_value.Text = "[22ff22]" + (value * 0.01).ToString("0.#") + "%[-]";
                break;

            case eWenshenAttrType.WENSHEN_INTELLIGENCE_PERCENT:
                m_attr_key.Text = "[22ff22]" + Common.GetText((uint)1230503);
                m_attr_value.Text = "[22ff22]" + (value * 0.01).ToString("0.#") + "%[-]";
                break;
				
			// This case and those through WENSHEN_LONGZU differ only in text id and keep the
			// percent formatting.
			case eWenshenAttrType.WENSHEN_EMO:
				m_attr_key.Text = "[22ff22]" + Common.GetText((uint)2000122);
				m_attr_value.Text = "[22ff22]" + (value * 0.01).ToString("0.#") + "%[-]";
				break;
				
			case eWenshenAttrType.WENSHEN_SHENZU:
				m_attr_key.Text = "[22ff22]" + Common.GetText((uint)2000175);
				m_attr_value.Text = "[22ff22]" + (value * 0.01).ToString("0.#") + "%[-]";
				break;
				
			case eWenshenAttrType.WENSHEN_RENZU:
				m_attr_key.Text = "[22ff22]" + Common.GetText((uint)2000116);
				m_attr_value.Text = "[22ff22]" + (value * 0.01).ToString("0.#") + "%[-]";
				break;
				
			case eWenshenAttrType.WENSHEN_SHOUZU:
				m_attr_key.Text = "[22ff22]" + Common.GetText((uint)2000119);
				m_attr_value.Text = "[22ff22]" + (value * 0.01).ToString("0.#") + "%[-]";
				break;
				
			case eWenshenAttrType.WENSHEN_WANGLING:
				m_attr_key.Text = "[22ff22]" + Common.GetText((uint)2000120);
				m_attr_value.Text = "[22ff22]" + (value * 0.01).ToString("0.#") + "%[-]";
				break;
				
			case eWenshenAttrType.WENSHEN_BIANYI:
				m_attr_key.Text = "[22ff22]" + Common.GetText((uint)2000124);
				m_attr_value.Text = "[22ff22]" + (value * 0.01).ToString("0.#") + "%[-]";
				break;
				
			case eWenshenAttrType.WENSHEN_JINGLING:
				m_attr_key.Text = "[22ff22]" + Common.GetText((uint)2000117);
				m_attr_value.Text = "[22ff22]" + (value * 0.01).ToString("0.#") + "%[-]";
				break;
				
			case eWenshenAttrType.WENSHEN_AIREN:
				m_attr_key.Text = "[22ff22]" + Common.GetText((uint)2000118);
				m_attr_value.Text = "[22ff22]" + (value * 0.01).ToString("0.#") + "%[-]";
				break;
				
			case eWenshenAttrType.WENSHEN_CHONGZU:
				m_attr_key.Text = "[22ff22]" + Common.GetText((uint)2000121);
				m_attr_value.Text = "[22ff22]" + (value * 0.01).ToString("0.#") + "%[-]";
				break;
				
			case eWenshenAttrType.WENSHEN_KUILEI:
				m_attr_key.Text = "[22ff22]" + Common.GetText((uint)2000125);
				m_attr_value.Text = "[22ff22]" + (value * 0.01).ToString("0.#") + "%[-]";
				break;
				
			case eWenshenAttrType.WENSHEN_LONGZU:
				m_attr_key.Text = "[22ff22]" + Common.GetText((uint)2000123);
				m_attr_value.Text = "[22ff22]" + (value * 0.01).ToString("0.#") + "%[-]";
				break;

            // Case order does not follow text id order; a new type can go anywhere in the switch,
            // since a duplicated case label would not compile.
            case eWenshenAttrType.WENSHEN_FIXDAMAGE_REDUCE:
                m_attr_key.Text = "[22ff22]" + Common.GetText((uint)2000176);
                m_attr_value.Text = "[22ff22]" + (value * 0.01).ToString("0.#") + "%[-]";
                break;
				
			// Uses text id 2500027, the only one here from that range, with the usual percent
			// formatting.
			case eWenshenAttrType.WENSHEN_EXP:
				m_attr_key.Text = "[22ff22]" + Common.GetText((uint)2500027);
				m_attr_value.Text = "[22ff22]" + (value * 0.01).ToString("0.#") + "%[-]";
				break;
				
			// Shown as a whole number with no percent sign: the cast truncates toward zero, so
			// 37.9 prints "37" and -2.5 prints "-2".
			case eWenshenAttrType.WENSHEN_ARMOR_THROUGN:
				m_attr_key.Text = "[22ff22]" + Common.GetText((uint)2000178);
				m_attr_value.Text = "[22ff22]" + ((int)value).ToString() + "[-]";
				break;
				
			// The summon cases through WENSHEN_SUMMON_HP go back to percent formatting.
			case eWenshenAttrType.WENSHEN_SUMMON_FIXDAMAGE_REDUCE:
				m_attr_key.Text = "[22ff22]" + Common.GetText((uint)2000177);
				m_attr_value.Text = "[22ff22]" + (value * 0.01).ToString("0.#") + "%[-]";
				break;
				
			case eWenshenAttrType.WENSHEN_SUMMON_ATTACK:
				m_attr_key.Text = "[22ff22]" + Common.GetText((uint)2000179);
				m_attr_value.Text = "[22ff22]" + (value * 0.01).ToString("0.#") + "%[-]";
				break;
				
			case eWenshenAttrType.WENSHEN_SUMMON_DEFENCE:
				m_attr_key.Text = "[22ff22]" + Common.GetText((uint)2000180);
				m_attr_value.Text = "[22ff22]" + (value * 0.01).ToString("0.#") + "%[-]";
				break;
				
			case eWenshenAttrType.WENSHEN_SUMMON_HP:
				m_attr_key.Text = "[22ff22]" + Common.GetText((uint)2000181);
				m_attr_value.Text = "[22ff22]" + (value * 0.01).ToString("0.#") + "%[-]";
				break;
				
			// The four DOUBLE cases use consecutive ids 2000182 to 2000185 but sit apart in the
			// switch.
			case eWenshenAttrType.WENSHEN_DOUBLE_1:
				m_attr_key.Text = "[22ff22]" + Common.GetText((uint)2000182);
				m_attr_value.Text = "[22ff22]" + (value * 0.01).ToString("0.#") + "%[-]";
				break;
				
			case eWenshenAttrType.WENSHEN_LUCK_PERCENT:
				m_attr_key.Text = "[22ff22]" + Common.GetText((uint)2000186);
				m_attr_value.Text = "[22ff22]" + (value * 0.01).ToString("0.#") + "%[-]";
				break;
				
			// Like ARMOR_THROUGN, this shows the truncated integer without a percent sign; these
			// two are the only such cases.
			case eWenshenAttrType.WENSHEN_BOOK:
				m_attr_key.Text = "[22ff22]" + Common.GetText((uint)2000136);
				m_attr_value.Text = "[22ff22]" + ((int)value).ToString() + "[-]";
				break;

			case eWenshenAttrType.WENSHEN_GROBAL_ATTACK:
				m_attr_key.Text = "[22ff22]" + Common.GetText((uint)2000187);
				m_attr_value.Text = "[22ff22]" + (value * 0.01).ToString("0.#") + "%[-]";
				break;
				
			case eWenshenAttrType.WENSHEN_GROBAL_DEFENCE:
				m_attr_key.Text = "[22ff22]" + Common.GetText((uint)2000188);
				m_attr_value.Text = "[22ff22]" + (value * 0.01).ToString("0.#") + "%[-]";
				break;
				
			case eWenshenAttrType.WENSHEN_GROBAL_BINGO:
				m_attr_key.Text = "[22ff22]" + Common.GetText((uint)2000189);
				m_attr_value.Text = "[22ff22]" + (value * 0.01).ToString("0.#") + "%[-]";
				break;

			case eWenshenAttrType.WENSHEN_DOUBLE_2:
				m_attr_key.Text = "[22ff22]" + Common.GetText((uint)2000183);
				m_attr_value.Text = "[22ff22]" + (value * 0.01).ToString("0.#") + "%[-]";
				break;
				
			// The limit cases use the same hundredths scaling, so a limit of 5000 displays as
			// "50%".
			case eWenshenAttrType.WENSHEN_MISS_LIMIT:
				m_attr_key.Text = "[22ff22]" + Common.GetText((uint)2000128);
				m_attr_value.Text = "[22ff22]" + (value * 0.01).ToString("0.#") + "%[-]";
				break;
				
			case eWenshenAttrType.WENSHEN_DAMAGE_REDUCE_LIMIT:
				m_attr_key.Text = "[22ff22]" + Common.GetText((uint)2000130);
				m_attr_value.Text = "[22ff22]" + (value * 0.01).ToString("0.#") + "%[-]";
				break;
				
			case eWenshenAttrType.WENSHEN_ATTACKSPEED_LIMIT:
				m_attr_key.Text = "[22ff22]" + Common.GetText((uint)2000135);
				m_attr_value.Text = "[22ff22]" + (value * 0.01).ToString("0.#") + "%[-]";
				break;
				
			case eWenshenAttrType.WENSHEN_SUCK_LIMIT:
				m_attr_key.Text = "[22ff22]" + Common.GetText((uint)2000131);
				m_attr_value.Text = "[22ff22]" + (value * 0.01).ToString("0.#") + "%[-]";
				break;
				
			case eWenshenAttrType.WENSHEN_DAMAGE_BACK_LIMIT:
				m_attr_key.Text = "[22ff22]" + Common.GetText((uint)2000134);
				m_attr_value.Text = "[22ff22]" + (value * 0.01).ToString("0.#") + "%[-]";
				break;
				
			case eWenshenAttrType.WENSHEN_BINGO_LIMIT:
				m_attr_key.Text = "[22ff22]" + Common.GetText((uint)2000129);
				m_attr_value.Text = "[22ff22]" + (value * 0.01).ToString("0.#") + "%[-]";
				break;

			case eWenshenAttrType.WENSHEN_BINGO_REDUCE:
				m_attr_key.Text = "[22ff22]" + Common.GetText((uint)2000190);
				m_attr_value.Text = "[22ff22]" + (value * 0.01).ToString("0.#") + "%[-]";
				break;

			case eWenshenAttrType.WENSHEN_DOUBLE_3:
				m_attr_key.Text = "[22ff22]" + Common.GetText((uint)2000184);
				m_attr_value.Text = "[22ff22]" + (value * 0.01).ToString("0.#") + "%[-]";
				break;
				
			case eWenshenAttrType.WENSHEN_FIXDAMAGE:
				m_attr_key.Text = "[22ff22]" + Common.GetText((uint)2000191);
				m_attr_value.Text = "[22ff22]" + (value * 0.01).ToString("0.#") + "%[-]";
				break;
				
			case eWenshenAttrType.WENSHEN_SUMMON_FIXDAMAGE:
				m_attr_key.Text = "[22ff22]" + Common.GetText((uint)2000192);
				m_attr_value.Text = "[22ff22]" + (value * 0.01).ToString("0.#") + "%[-]";
				break;

			case eWenshenAttrType.WENSHEN_DOUBLE_4:
				m_attr_key.Text = "[22ff22]" + Common.GetText((uint)2000185);
				m_attr_value.Text = "[22ff22]" + (value * 0.01).ToString("0.#") + "%[-]";
				break;
        }

        // The row is placed offset units below the list origin, using offset as it was before this
        // row is counted.
        m_panel.ElementObj.transform.localPosition = new Vector3(0, -offset, 0);

        // Row height is the taller of the key and value labels plus 10, read after the texts are
        // set: heights 24 and 30 give 40, so with offset 0 this row sits at y 0 and the next at y
        // -40.
        int height = (m_attr_key.MyLabel.height > m_attr_value.MyLabel.height ? m_attr_key.MyLabel.height : m_attr_value.MyLabel.height) + 10;
        // Both totals grow by the same amount: offset places the next row built with the same
        // variable, and baseHeight accumulates the overall height.
        offset += height;
        baseHeight += height;
    }
}
