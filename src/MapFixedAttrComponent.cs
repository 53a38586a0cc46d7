/// <summary>
/// Adds a tooltip row that shows only the description of the skill-up entry for skillUpID. The
/// description goes in the third label with a "[ffffff]" color tag, and key and value are emptied.
/// An unknown id leaves the third label's text unassigned.
/// </summary>
public class MapFixedAttrComponent
{
    CPanel m_panel;
    CLabel m_attr_key;
    CLabel m_attr_value;
    CLabel m_attr_alone;

    public MapFixedAttrComponent(CDynamicComponent equipTipComponent, int skillUpID, ref int baseHeight, ref int offset)
    {
        m_panel = equipTipComponent.AddItem("component_item_tip");
        m_attr_key = m_panel.GetElementBase("(Label)attr_key") as CLabel;
        m_attr_value = m_panel.GetElementBase("(Label)attr_value") as CLabel;
        m_attr_alone = m_panel.GetElementBase("(Label)attr_alone") as CLabel;
        m_attr_key.Text = string.Empty;
        m_attr_value.Text = string.Empty;

        SkillUpContent content = HolderManager.m_SkillUpHolder.GetStaticInfo(skillUpID);
        if (content != null)
        {
            m_attr_alone.Text = "[ffffff]" + Common.GetText(content.Des) + "[-]";
        }

        m_panel.ElementObj.transform.localPosition = new UnityEngine.Vector3(0, -offset, 0);
        // The spacing here is 30 units instead of 10, with the height still taken from the emptied
        // key and value labels.
        int currHeight = (m_attr_key.MyLabel.height > m_attr_value.MyLabel.height ? m_attr_key.MyLabel.height : m_attr_value.MyLabel.height) + 30;
        offset += currHeight;
        baseHeight += currHeight;
    }
}
