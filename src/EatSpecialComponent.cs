/*
 * Stacks skill-upgrade description panels vertically in a dynamic component, using an offsetHeight
 * that callers pass by reference from one panel to the next.
 */
using UnityEngine;

public class EatSpecialComponent
{
    private CLabel lab_name;
    private CLabel lab_content;

    public EatSpecialComponent(CDynamicComponent parent, string name, int skillupID, ref int offsetHeight)
    {
        CPanel panel = parent.AddItem(name, true);
        // The panel is placed at -offsetHeight, and afterwards offsetHeight grows by the title
        // height plus the content height plus 40. Starting from 0 with heights 30 and 60, the next
        // panel goes at 130. A missing SkillUpContent leaves the offset unchanged.
        panel.ElementObj.transform.localPosition = new Vector3(0, -offsetHeight, 0);
        lab_name = panel.GetElementBase("(Label)title") as CLabel;
        lab_content = panel.GetElementBase("(Label)content") as CLabel;
        SkillUpContent skillUpContent = HolderManager.m_SkillUpHolder.GetStaticInfo(skillupID);
        if (skillUpContent != null)
        {
            lab_name.Text = Common.GetText(skillUpContent.SkillName);
            lab_content.Text = SingletonObject<SkillManager>.GetInst().GetSkillDesArgs(skillUpContent, 1);
            offsetHeight += lab_name.MyLabel.height + lab_content.MyLabel.height + 40;
        }
    }
}
