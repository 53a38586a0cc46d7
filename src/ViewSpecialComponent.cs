/*
 * Builds one panel for a skill-up entry in a vertically stacked list. It fills the panel's labels
 * from the skill-up static table, then advances the caller's running height and offset so the next
 * panel sits below this one.
 */
using UnityEngine;

public class ViewSpecialComponent
{
    private CLabel lab_caneat;
    private CLabel lab_name;
    private CLabel lab_content;

    public ViewSpecialComponent(CDynamicComponent parent, string name, int skillupID, ref int height, ref int offsetHeight)
    {
        CPanel panel = parent.AddItem(name);
        // Panels stack downward, so the caller's running offset becomes a negative Y position.
        panel.ElementObj.transform.localPosition = new Vector3(0, -offsetHeight);
        lab_caneat = panel.GetElementBase("(Label)caneat", true) as CLabel;
        lab_name = panel.GetElementBase("(Label)title", true) as CLabel;
        lab_content = panel.GetElementBase("(Label)content", true) as CLabel;

        SkillUpContent skillUp = HolderManager.m_SkillUpHolder.GetStaticInfo(skillupID);
        if (skillUp != null)
        {
            if (skillUp.CanEat)
            {
                lab_caneat.Text = Common.GetText(7000002);
            }
            else
            {
                lab_caneat.Text = string.Empty;
            }

            lab_name.Text = Common.GetText(skillUp.SkillName);

            lab_content.Text = SingletonObject<SkillManager>.GetInst().GetSkillDesArgs(skillUp, 1);            
            // Both counters grow by the two label heights plus 30; with heights 24 and 60 that is
            // 114. If the entry is missing, neither counter grows, so the next panel lands at the
            // same offset.
            height += (lab_name.MyLabel.height + lab_content.MyLabel.height + 30);
            offsetHeight += (lab_name.MyLabel.height + lab_content.MyLabel.height + 30);
        }
    }
}
