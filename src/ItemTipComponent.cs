/*
 * Builds one row of an item-use tooltip from a "component_item_tip" item. The key and value labels
 * are switched on and filled by use type, and the third label is emptied. The row is placed at the
 * current offset, and offset and baseHeight then grow by its height. The value arrives as a string
 * and each case converts it in its own way.
 */
using UnityEngine;

public class ItemTipComponent
{
    CPanel m_panel;
    CLabel m_attr_key;
    CLabel m_attr_value;
    CLabel m_attr_alone;

    public ItemTipComponent(CDynamicComponent equipTipComponent, eItemUseType attrType, string value, ref int baseHeight, ref int offset)
    {
        m_panel = equipTipComponent.AddItem("component_item_tip");
        m_panel.ElementObj.transform.localPosition = Vector3.zero;
        m_attr_key = m_panel.GetElementBase("(Label)attr_key") as CLabel;
        m_attr_key.SetActive(true);
        m_attr_value = m_panel.GetElementBase("(Label)attr_value") as CLabel;
        m_attr_value.SetActive(true);
        m_attr_alone = m_panel.GetElementBase("(Label)attr_alone") as CLabel;
        // The third label is only emptied, not activated, and it plays no part in the row height,
        // which comes from the key and value labels alone.
        m_attr_alone.Text = string.Empty;

        switch (attrType)
        {
            case eItemUseType.AddHP:
                {
                    m_attr_key.Text = Common.GetText(1500005);
                    // The string is converted to a number and divided by 100 with no format
                    // string. "2500" shows as "25%" and "1234" as "12.34%".
                    m_attr_value.Text = ((float)MyConvert_Convert.ToSingle(value) / 100).ToString() + "%";
                }
                break;
            case eItemUseType.AddPower:
                {
                    m_attr_key.Text = Common.GetText(1500006);
                    m_attr_value.Text = ((float)MyConvert_Convert.ToSingle(value) / 100).ToString() + "%";
                }
                break;
            case eItemUseType.AddExp:
                {
                    m_attr_key.Text = Common.GetText(1500004);
                    // The value is converted to an integer and shown through Common.ShowNum
                    // instead of directly.
                    m_attr_value.Text = Common.ShowNum(MyConvert_Convert.ToInt32(value));
                }
                break;
            case eItemUseType.AddStrength:
                {
                    m_attr_key.Text = Common.GetText(1500001);
                    m_attr_value.Text = value.ToString();
                }
                break;
            case eItemUseType.AddAgility:
                {
                    m_attr_key.Text = Common.GetText(1500002);
                    m_attr_value.Text = value.ToString();
                }
                break;
            case eItemUseType.AddIntelligence:
                {
                    m_attr_key.Text = Common.GetText(1500003);
                    m_attr_value.Text = value.ToString();
                }
                break;
            case eItemUseType.ForgetSkill:
                {
                    m_attr_key.Text = Common.GetText(1500014);
                    // The value string is appended right after the fetched text with no separator.
                    m_attr_value.Text = Common.GetText(1500015) + value.ToString();
                }
                break;
            case eItemUseType.MaxLevel:
                {
                    m_attr_key.Text = Common.GetText(1500016);
                    m_attr_value.Text = value.ToString();
                }
                break;
            case eItemUseType.MaxSkillLevel:
                {
                    m_attr_key.Text = Common.GetText(1500017);
                    m_attr_value.Text = value.ToString();
                }
                break;
            default:
                // Use types not listed get empty key and value texts, yet the row is still placed
                // and its height added.
                m_attr_key.Text = string.Empty;
                m_attr_value.Text = string.Empty;
                break;
        }
        m_panel.ElementObj.transform.localPosition = new Vector3(0, -offset, 0);
        int currHeight = (m_attr_key.MyLabel.height > m_attr_value.MyLabel.height ? m_attr_key.MyLabel.height : m_attr_value.MyLabel.height) + 10;
        offset += currHeight;
        baseHeight += currHeight;
    }
}
