/*
 * Shows one mercenary skill slot of the "beidong" kind as an icon button, and lets the player
 * upgrade that skill for GreenSoul-quality mercenaries. The constructor adds the panel item and
 * wires the press and click handlers. SetSkillData then fills the frame sprite, the icon, the
 * particle and the "up" marker from a SkillUpContent and the mercenary's UnActiveUpDict. Holding
 * the button opens a SkillTipMediator tip scaled by the stored upgrade count, and releasing closes
 * it. Clicking gets a success rate from MercenaryManager, asks for confirmation, tries the upgrade
 * and reports the result. SetSkillData must run before any press or click, because both handlers
 * read the data it stores.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class MercenaryBeidongSkill
{
    private CPanel m_panel;
    private CUITexture m_skillTexture;
    private CButton btn_skill;
    private SkillUpContent m_skillUpContent;
    private CSprite spr_up;

    private MercenaryData m_mercenaryData;

    public MercenaryBeidongSkill(CDynamicComponent beidongComponent)
    {
        m_panel = beidongComponent.AddItem("component_mercenary_beidong");
        m_skillTexture = m_panel.GetElementBase("(Texture)beidong") as CUITexture;
        btn_skill = m_panel.GetElementBase("(Button)beidong") as CButton;
        btn_skill.SetDurationPressDelegate(OnSkillPress);
        btn_skill.IntervalTime = 10000f;
        btn_skill.PressTime = 0.2f;
        btn_skill.SetClickDelegate(OnClickSkill, 0, false);
        spr_up = m_panel.GetElementBase("(Sprite)up") as CSprite;
    }

    /// <summary>
    /// Returns the content stored by the last SetSkillData call, which is null until the first
    /// call.
    /// </summary>
    public SkillUpContent SkillContent
    {
        get
        {
            return m_skillUpContent;
        }
    }

    /// <summary>
    /// Drops only the icon texture and material; the frame sprite, the particle and the "up" marker
    /// stay as the last SetSkillData left them.
    /// </summary>
    public void Clear()
    {
        m_skillTexture.texture = null;
        m_skillTexture.Material = null;
    }

    public void SetSkillData(MercenaryData data, SkillUpContent content)
    {
        m_skillUpContent = content;
        m_mercenaryData = data;

        //设置按钮贴图
        {
            // The last decimal digit of the content key picks the frame: a key of 10023 gives 3
            // and "btn_headfloor3". Digits 0 and 4 to 9 leave the sprite from the previous call in
            // place.
            int subkey = m_skillUpContent.Key % 10;

            if (subkey == 1)
            {
                btn_skill.MySprite.spriteName = "btn_headfloor_big";
            }
            else if (subkey == 2)
            {
                btn_skill.MySprite.spriteName = "btn_headfloor2";
            }
            else if (subkey == 3)
            {
                btn_skill.MySprite.spriteName = "btn_headfloor3";
            }
        }

        UITool.LoadShieldIcon(eResType.Skill, m_skillTexture, m_skillUpContent.SkillIcon, eShieldHeadIconType.Round);

        #region

        // If the mercenary has no static entry, none of the branches below run, so the particle
        // and the marker keep their earlier state.
        MercenaryContent mercenaryContent = HolderManager.m_MercenaryHolder.GetStaticInfo(data.MercenaryID);

        if (mercenaryContent != null)
        {
            if (mercenaryContent.Quality == ((byte)eItemQuality.GreenSoul))
            {
                Dictionary<int, int> dict = data.UnActiveUpDict;

                if (dict.ContainsKey(content.Key))
                {
                    // Releases the old particle before a new one is created, so a reused slot does
                    // not stack effects.
                    btn_skill.ReleaceParticle(eObjectDestroyType.Memory);

                    int num = dict[content.Key];

                    int particleID = 0;

                    // Counts 1 to 6 each pick their own particle and show the marker; any other
                    // count, such as 0 or 7, uses 10005007 and hides the marker. A count of 3, for
                    // example, gives 10005003.
                    if (num == 1)
                    {
                        particleID = 10005001;
                        spr_up.SetActive(true);
                    }
                    else if (num == 2)
                    {
                        particleID = 10005002;
                        spr_up.SetActive(true);
                    }
                    else if (num == 3)
                    {
                        particleID = 10005003;
                        spr_up.SetActive(true);
                    }
                    else if (num == 4)
                    {
                        particleID = 10005004;
                        spr_up.SetActive(true);
                    }
                    else if (num == 5)
                    {
                        particleID = 10005005;
                        spr_up.SetActive(true);
                    }
                    else if (num == 6)
                    {
                        particleID = 10005006;
                        spr_up.SetActive(true);
                    }
                    else
                    {
                        particleID = 10005007;
                        spr_up.SetActive(false);
                    }

                    btn_skill.CreateParticle(((uint)(particleID)), null);
                }
                else
                {
                    // A GreenSoul mercenary with no entry for this key gets no particle but a
                    // visible marker.
                    btn_skill.ReleaceParticle(eObjectDestroyType.Memory);
                    spr_up.SetActive(true);
                }
            }
            else
            {
                spr_up.SetActive(false);
                btn_skill.ReleaceParticle(eObjectDestroyType.Memory);
            }
        }
        #endregion
    }

    private void OnSkillPress(CButton button, bool pressed)
    {
        if (pressed)
        {
            Dictionary<int, int> dict = m_mercenaryData.UnActiveUpDict;

            if (dict.ContainsKey(m_skillUpContent.Key))
            {
                // The tip gets 2 raised to the stored count, truncated to int: a count of 3 gives
                // 8, and a missing entry gives 1.
                SingletonObject<SkillTipMediator>.GetInst().SetSkillInfo(m_skillUpContent, (int)Mathf.Pow(2, dict[m_skillUpContent.Key]), 0);
            }
            else
            {
                SingletonObject<SkillTipMediator>.GetInst().SetSkillInfo(m_skillUpContent, 1, 0);
            }
        }
        else
        {
            SingletonObject<SkillTipMediator>.GetInst().Close();
        }
    }

    private void OnClickSkill(CButton button)
    {
        // Clicks do nothing unless the mercenary resolves to GreenSoul quality, the same gate that
        // SetSkillData uses.
        MercenaryContent mercenaryContent = HolderManager.m_MercenaryHolder.GetStaticInfo(m_mercenaryData.MercenaryID);

        if (mercenaryContent != null && mercenaryContent.Quality == ((byte)eItemQuality.GreenSoul))
        {
            int odds = SingletonObject<MercenaryManager>.GetInst().UpUnactiveSkillSuccessRate(m_mercenaryData, m_skillUpContent.Key);

            if (odds == 0)
            {
                Common.ShowTip(3800031, Color.white);
            }
            else
            {
                // The rate is divided by 100 for display, so odds of 2550 show as "25.5%". The
                // upgrade runs only when the popup reports its OK button.
                SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.okCancelButton,
                    Common.GetTextS(3800027, 100, (odds / 100f + "%")), delegate(PopFrameMediator.ClickType clickType)
                    {
                        if (clickType == PopFrameMediator.ClickType.clickOk)
                        {
                            // A result of -1 or -2 shows a red tip. A result of 0 shows a green
                            // tip and has MercenaryMediator reload its skill data. Any other value
                            // shows nothing.
                            int res = SingletonObject<MercenaryManager>.GetInst().UpUnactiveSkill(m_mercenaryData, m_skillUpContent.Key);

                            if (res == -1)
                            {
                                Common.ShowTip(3800029, Color.red);
                            }
                            else if (res == -2)
                            {
                                Common.ShowTip(3800030, Color.red);
                            }
                            else if (res == 0)
                            {
                                Common.ShowTip(3800028, Color.green);

                                SingletonObject<MercenaryMediator>.GetInst().UpdateSkillData();
                            }
                        }
                    });
            }
        }
    }
}
