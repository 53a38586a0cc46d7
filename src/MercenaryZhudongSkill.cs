/*
 * Shows one skill of the "zhudong" kind as an icon button. SetSkill stores the content and loads
 * its icon. Holding the button shows a SkillTipMediator tip for that content, and releasing closes
 * it. This slot has no click handler and no upgrade count.
 */
using UnityEngine;

public class MercenaryZhudongSkill
{
    private SkillContent m_skillContent;

    private CPanel m_panel;
    private CUITexture m_skillTexture;
    private CButton btn_skill;

    public MercenaryZhudongSkill(CDynamicComponent zhudongComponent)
    {
        m_panel = zhudongComponent.AddItem("component_mercenary_zhudong");
        m_skillTexture = m_panel.GetElementBase("(Texture)zhudong") as CUITexture;
        btn_skill = m_panel.GetElementBase("(Button)zhudong") as CButton;
        btn_skill.SetDurationPressDelegate(OnSkillPress);
        btn_skill.IntervalTime = 10000f;
        btn_skill.PressTime = 0.2f;
    }

    public void SetSkill(SkillContent content)
    {
        // A null content is ignored, so the previous skill and icon stay in place.
        if (content == null)
        {
            return;
        }

        m_skillContent = content;

        if (m_skillContent != null)
        {
            UITool.LoadIconTexture(m_skillTexture, m_skillContent.Icon, eResType.Skill);
        }
    }

    /// <summary>
    /// Clear removes only the texture; the stored content stays, so a later press still shows the
    /// last skill's tip.
    /// </summary>
    public void Clear()
    {
        m_skillTexture.texture = null;
    }
    private void OnSkillPress(CButton button, bool pressed)
    {
        if (pressed)
        {
            // If SetSkill has never received non-null content, the tip is given a null content.
            SingletonObject<SkillTipMediator>.GetInst().SetSkillInfo(m_skillContent);
        }
        else
        {
            SingletonObject<SkillTipMediator>.GetInst().Close();
        }
    }
}
