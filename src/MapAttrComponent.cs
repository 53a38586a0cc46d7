/// <summary>
/// Builds one row of a map buff tooltip. attrType is an id looked up in
/// HolderManager.m_MapBuffHolder, and the entry's ObjType, AttrType, BuffOrDebuff and AdditionType
/// decide which texts, color tags and value format appear. Most attributes give a key and value
/// built from a prefix, the attribute name and a suffix. A few put a single line in the third label
/// instead, and the drop attributes replace the prefix. Like the other tip rows, it sits at -offset
/// and advances offset and baseHeight by the taller label plus 10.
/// </summary>
public class MapAttrComponent
{
    CPanel m_panel;
    CLabel m_attr_key;
    CLabel m_attr_value;
    CLabel m_attr_alone;

    /// <summary>
    /// value is in hundredths for the percentage cases and is shown unscaled for the two drop-count
    /// cases.
    /// </summary>
    public MapAttrComponent(CDynamicComponent equipTipComponent, int attrType, double value, ref int baseHeight, ref int offset)
    {
        m_panel = equipTipComponent.AddItem("component_item_tip");
        m_attr_key = m_panel.GetElementBase("(Label)attr_key") as CLabel;
        m_attr_key.SetActive(true);
        m_attr_value = m_panel.GetElementBase("(Label)attr_value") as CLabel;
        m_attr_value.SetActive(true);
        m_attr_alone = m_panel.GetElementBase("(Label)attr_alone") as CLabel;
        m_attr_alone.SetActive(true);

        // All three labels start empty. An id with no entry, or an entry that matches no case,
        // still gives a blank row that is positioned and counted.
        m_attr_key.Text = string.Empty;
        m_attr_value.Text = string.Empty;
        m_attr_alone.Text = string.Empty;

        // A null result skips all text building and leaves the row blank.
        MapBuffContent content = HolderManager.m_MapBuffHolder.GetStaticInfo(attrType);
        if (content != null)
        {
            // ObjType 1, 2 and 3 each pick a prefix wrapped in the "[ff2222]" color tag and closed
            // with "[-]". Other ObjType values leave the key empty at this point.
            if (content.ObjType == 1)
            {
                m_attr_key.Text = "[ff2222]"+Common.GetText(2500008) + "[-]";
            }
            else if (content.ObjType == 2)
            {
                m_attr_key.Text = "[ff2222]"+Common.GetText(1000020) + "[-]";
            }
            else if (content.ObjType == 3)
            {
                m_attr_key.Text = "[ff2222]"+Common.GetText(2500005) + "[-]";
            }

            // Most cases append the attribute name and value to what the labels already hold, each
            // behind another "[ff2222]" tag. Percentages divide by 100, so a value of 1500 shows
            // as "15%" and 1250 as "12.5%".
            switch ((eMapAttr)content.AttrType)
            {
                case eMapAttr.MaxHp:
                    {
                        m_attr_key.Text += "[ff2222]"+Common.GetText(2000051);
                        m_attr_value.Text += "[ff2222]"+((value / 100).ToString("0.#") + "%[-]");
                    }
                    break;
                case eMapAttr.MaxMp:
                    {
                        m_attr_key.Text +="[ff2222]"+ Common.GetText(2000052);
                        m_attr_value.Text +="[ff2222]"+ ((value / 100).ToString("0.#") + "%[-]");
                    }
                    break;
                case eMapAttr.Attack:
                    {
                        m_attr_key.Text += "[ff2222]"+Common.GetText(2000053);
                        m_attr_value.Text +="[ff2222]"+ ((value / 100).ToString("0.#") + "%[-]");
                    }
                    break;
                case eMapAttr.Armor:
                    {
                        m_attr_key.Text += "[ff2222]"+Common.GetText(2000054);
                        m_attr_value.Text +="[ff2222]"+ ((value / 100).ToString("0.#") + "%[-]");
                    }
                    break;
                case eMapAttr.HitRate:
                    {
                        m_attr_key.Text += "[ff2222]"+ Common.GetText(2000127);
                        m_attr_value.Text +="[ff2222]"+ ((value / 100).ToString("0.#") + "%[-]");
                    }
                    break;
                case eMapAttr.DodgeRate:
                    {
                        m_attr_key.Text += "[ff2222]"+ Common.GetText(2000057);
                        m_attr_value.Text +="[ff2222]"+ ((value / 100).ToString("0.#") + "%[-]");
                    }
                    break;
                case eMapAttr.BingoRate:
                    {
                        m_attr_key.Text += "[ff2222]"+ Common.GetText(2000055);
                        m_attr_value.Text +="[ff2222]"+ ((value / 100).ToString("0.#") + "%[-]");
                    }
                    break;
                case eMapAttr.MoveSpeed:
                    {
                        m_attr_key.Text += "[ff2222]"+ Common.GetText(2000058);
                        m_attr_value.Text +="[ff2222]"+ ((value / 100).ToString("0.#") + "%[-]");
                    }
                    break;
                case eMapAttr.MpRecover:
                    {
                        m_attr_key.Text += "[ff2222]"+Common.GetText(2000061);
                        m_attr_value.Text +="[ff2222]"+ ((value / 100).ToString("0.#") + "%[-]");
                    }
                    break;
                case eMapAttr.BingoDamage:
                    {
                        m_attr_key.Text += "[ff2222]"+Common.GetText(2000056);
                        m_attr_value.Text +="[ff2222]"+ ((value / 100).ToString("0.#") + "%[-]");
                    }
                    break;
                case eMapAttr.DamageReduce:
                    {
                        m_attr_key.Text += "[ff2222]"+Common.GetText(2000062);
                        m_attr_value.Text +="[ff2222]"+ ((value / 100).ToString("0.#") + "%[-]");
                    }
                    break;
                case eMapAttr.DamageAdd:
                    {
                        m_attr_key.Text += "[ff2222]"+Common.GetText(2000063);
                        m_attr_value.Text +="[ff2222]"+ ((value / 100).ToString("0.#") + "%[-]");
                    }
                    break;
                case eMapAttr.SuckBlood:
                    {
                        m_attr_key.Text += "[ff2222]"+Common.GetText(2000065);
                        m_attr_value.Text +="[ff2222]"+ ((value / 100).ToString("0.#") + "%[-]");
                    }
                    break;
                case eMapAttr.DamageReflex:
                    {
                        m_attr_key.Text += "[ff2222]"+Common.GetText(2000064);
                        m_attr_value.Text +="[ff2222]"+ ((value / 100).ToString("0.#") + "%[-]");
                    }
                    break;
                case eMapAttr.CDReduce:
                    {
                        m_attr_key.Text += "[ff2222]"+Common.GetText(2000066);
                        m_attr_value.Text +="[ff2222]"+((value / 100).ToString("0.#") + "%[-]");
                    }
                    break;
                case eMapAttr.HpRecover:
                    {
                        m_attr_key.Text += "[ff2222]"+Common.GetText(2000060);
                        m_attr_value.Text +="[ff2222]"+ ((value / 100).ToString("0.#") + "%[-]");
                    }
                    break;
                case eMapAttr.AttackSpeed:
                    {
                        m_attr_key.Text += "[ff2222]"+Common.GetText(2000059);
                        m_attr_value.Text +="[ff2222]"+ ((value / 100).ToString("0.#") + "%[-]");
                    }
                    break;
                case eMapAttr.Luck:
                    {
                        m_attr_key.Text += "[ff2222]"+Common.GetText(2000067);
                        m_attr_value.Text +="[ff2222]"+ ((value / 100).ToString("0.#") + "%[-]");
                    }
                    break;
                case eMapAttr.SkillUpID:
                    {
                        // The skill-up entry is looked up by the first element of AttrArgs, so
                        // this attribute type needs AttrArgs to hold at least one element.
                        SkillUpContent skUpContent = HolderManager.m_SkillUpHolder.GetStaticInfo(content.AttrArgs[0]);
                        if (skUpContent != null)
                        {
                            // The prefix is rebuilt with the "[8cfaff]" tag in place of the one
                            // set above. With ObjType outside 1 to 3 the key is still empty, so
                            // only the description appears.
                            if (content.ObjType == 1)
                            {
                                m_attr_key.Text = "[8cfaff]" + Common.GetText(2500008) + "[-]";
                            }
                            else if (content.ObjType == 2)
                            {
                                m_attr_key.Text = "[8cfaff]" + Common.GetText(1000020) + "[-]";
                            }
                            else if (content.ObjType == 3)
                            {
                                m_attr_key.Text = "[8cfaff]" + Common.GetText(2500005) + "[-]";
                            }
                            // Prefix and description go to the third label as one line. Key and
                            // value are cleared right after, so the suffix step below is skipped.
                            // If no skill-up entry is found, all three labels stay empty.
                            m_attr_alone.Text = m_attr_key.Text + "[8cfaff]" + Common.GetText(skUpContent.Des) + "[-]";
                        }
                        m_attr_key.Text = string.Empty;
                        m_attr_value.Text = string.Empty;
                    }
                    break;
                case eMapAttr.DoubleBoss:
                    {
                        // A fixed text goes in the third label only, and clearing the key keeps
                        // the suffix step from running.
                        m_attr_alone.Text = "[8cfaff]" + Common.GetText(1000021) + "[-]";
                        m_attr_key.Text = string.Empty;
                        m_attr_value.Text = string.Empty;
                    }
                    break;
                case eMapAttr.DropItemRate:
                    {
                        // The drop cases assign with = instead of +=, so they drop the ObjType
                        // prefix set above and use the "[22ff22]" tag instead.
                        m_attr_key.Text = "[22ff22]" + Common.GetText(2500040);
                        m_attr_value.Text = "[22ff22]" + ((value / 100).ToString("0.#") + "%[-]");
                    }
                    break;
                case eMapAttr.DropItemNum:
                    {
                        m_attr_key.Text = "[22ff22]" + Common.GetText(1000022);
                        // The count prints as the raw double with no scaling or percent sign, so 3
                        // shows as "3" and 2.5 as "2.5".
                        m_attr_value.Text = "[22ff22]" + (value.ToString() + "[-]");
                    }
                    break;
                case eMapAttr.DropSoulRate:
                    {
                        m_attr_key.Text = "[22ff22]" + Common.GetText(1000023);
                        m_attr_value.Text = "[22ff22]" + ((value / 100).ToString("0.#") + "%[-]");
                    }
                    break;
                case eMapAttr.DropSoulNum:
                    {
                        m_attr_key.Text = "[22ff22]" + Common.GetText(1000024);
                        m_attr_value.Text = "[22ff22]" + (value.ToString() + "[-]");
                    }
                    break;
            }

            // A suffix is added only when the key has text. This leaves out the SkillUpID and
            // DoubleBoss rows and any entry that set nothing above.
            if (!string.IsNullOrEmpty(m_attr_key.Text))
            {
                // BuffOrDebuff 1 adds a suffix only for ObjType 4. BuffOrDebuff 2 chooses by
                // AdditionType 1 or 2 and then by whether ObjType is 3. Every other combination
                // leaves the key without a suffix.
                if (content.BuffOrDebuff == 1)
                {
                    if (content.ObjType == 4)
                    {
                        m_attr_key.Text += Common.GetText(1000025) + "[-]";
                    }
                }
                else if (content.BuffOrDebuff == 2)
                {
                    if (content.AdditionType == 1)
                    {
                        if (content.ObjType == 3)
                        {
                            m_attr_key.Text += Common.GetText(2500010) + "[-]";
                        }
                        else
                        {
                            m_attr_key.Text += Common.GetText(2500007) + "[-]";
                        }
                    }
                    else if (content.AdditionType == 2)
                    {
                        if (content.ObjType == 3)
                        {
                            m_attr_key.Text += Common.GetText(1000026) + "[-]";
                        }
                        else
                        {
                            m_attr_key.Text += Common.GetText(1000025) + "[-]";
                        }
                    }
                }
            }
        }
        // Placed at -offset like the other tip rows.
        m_panel.ElementObj.transform.localPosition = new UnityEngine.Vector3(0, -offset, 0);
        // The height ignores the third label, so rows that only fill it are measured from the
        // emptied key and value labels.
        int currHeight = (m_attr_key.MyLabel.height > m_attr_value.MyLabel.height ? m_attr_key.MyLabel.height : m_attr_value.MyLabel.height) + 10;
        offset += currHeight;
        baseHeight += currHeight;
    }
}
