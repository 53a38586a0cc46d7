/*
 * Builds a suit section inside a parent dynamic component and fills it for one suit. The section
 * holds a title with owned and total counts, up to six part names tinted by ownership, and up to
 * four bonus lines for suits sharing the same SuitType. Each bonus line is tinted by whether
 * enough pieces are owned. SetSuitInfo stacks rows downward: it sets each row's y to -heightOffset
 * and advances the caller's ref heightOffset by the row height plus 5, then adds 10 at the end, so
 * the caller can place further sections below. SetPosition moves the whole section.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
//装备套装TIPS
public class SuitTipComponent
{
    CLabel lab_suitName = null;
    CLabel[] lab_suitParts = null;
    CLabel[] lab_suitAttrs = null;
    CPanel m_panel = null;

    /// <summary>
    /// Label counts are fixed at six part labels (suitpart1..suitpart6) and four bonus labels
    /// (suitattr1..suitattr4); SetSuitInfo loops over exactly these bounds.
    /// </summary>
    public SuitTipComponent(CDynamicComponent parent)
    {
        m_panel = parent.AddItem("component_suit_tips", true);
        lab_suitName = m_panel.GetElementBase("(Label)suitname", true) as CLabel;
        lab_suitParts = new CLabel[6];
        for (int i = 0; i < 6; i++)
        {
            lab_suitParts[i] = m_panel.GetElementBase("(Label)suitpart" + (i + 1).ToString(), true) as CLabel;
        }
        lab_suitAttrs = new CLabel[4];
        for (int i = 0; i < 4; i++)
        {
            lab_suitAttrs[i] = m_panel.GetElementBase("(Label)suitattr" + (i + 1).ToString(), true) as CLabel;
        }
    }
    public void SetPosition(Vector3 position)
    {
        m_panel.ElementObj.transform.localPosition = position;
    }
    //设置当前套装信息
    public void SetSuitInfo(int suitID, List<int> ownList, ref int heightOffset)
    {
        SuitContent contentTemp = HolderManager.m_SuitHolder.GetStaticInfo(suitID);
        // An unknown suit ID returns before any label changes or heightOffset advances.
        if (contentTemp == null)
        {
            return;
        }
        // The owned figure is ownList.Count and the total is the length of this suit's EquipList.
        lab_suitName.Text = Common.GetText(contentTemp.SuitName) + " " + Common.GetText(1000018) + "(" + ownList.Count.ToString() + "/" + contentTemp.EquipList.Count + ")";
        lab_suitName.ElementObj.transform.localPosition = new Vector3(lab_suitName.ElementObj.transform.localPosition.x, -heightOffset, lab_suitName.ElementObj.transform.localPosition.z);
        heightOffset += lab_suitName.MyLabel.height + 5;

        int heightMaxTemp = 0;
        // Parts are laid out two per row, and the row advances by the taller label of the pair
        // plus 5. For example, heights 20 and 24 at i=0 and i=1 add 29. Slots beyond EquipList are
        // blanked and keep their old position.
        for (int i = 0; i < 6; i++)
        {
            if (i >= contentTemp.EquipList.Count)
            {
                lab_suitParts[i].Text = string.Empty;
                continue;
            }
            EquipContent equipContent = HolderManager.m_EquipHolder.GetStaticInfo(contentTemp.EquipList[i]);
            if (equipContent != null)
            {
                lab_suitParts[i].Text = Common.GetText(equipContent.Name);
            }
            // Owned parts are drawn green (34, 255, 34 out of 255), missing ones mid grey.
            if (ownList.Contains(contentTemp.EquipList[i]) == false)
            {
                lab_suitParts[i].SetColor(new Color(0.5f, 0.5f, 0.5f));
            }
            else
            {
                lab_suitParts[i].SetColor(new Color(34f / 255f, 1, 34f / 255f));
            }
            lab_suitParts[i].ElementObj.transform.localPosition = new Vector3(lab_suitParts[i].ElementObj.transform.localPosition.x, -heightOffset, lab_suitParts[i].ElementObj.transform.localPosition.z);
            if (lab_suitParts[i].MyLabel.height > heightMaxTemp)//获取一组中较大的高度保证不会相互覆盖
            {
                heightMaxTemp = lab_suitParts[i].MyLabel.height;
            }
            if (i % 2 == 1)//因为两个为一组所以只需要每两个重新高度
            {
                heightOffset += heightMaxTemp + 5;//在i为奇数的后一个加上最大的高度和五个像素的差
                heightMaxTemp = 0;//归零激活非顶对齐参数
            }
        }
        // With an odd count the last part sits alone and the loop never adds its height, so it is
        // added here. For example, with three parts the pair is added at i=1, and at i=3 the loop
        // continues before adding, so the third part is added here.
        if (contentTemp.EquipList.Count % 2 != 0)//为防止最后一个未加高度
        {
            heightOffset += heightMaxTemp + 5;
        }

        // All four bonus labels are cleared first so slots not reached for this suit type show
        // nothing.
        for (int i = 0; i < lab_suitAttrs.Length; i++)
        {
            lab_suitAttrs[i].Text = string.Empty;
        }
        // Every suit in the table with the same SuitType produces one bonus line, in dictionary
        // enumeration order; index counts every match, but only the first four get a label.
        int reduceNum = SingletonObject<ItemManager>.GetInst().EquipSuitReduce();
        Dictionary<int, SuitContent> dictTemp = HolderManager.m_SuitHolder.GetDict();
        int index = 0;
        using (var item = dictTemp.GetEnumerator())
        {
            SuitContent suitContent;
            while (item.MoveNext())
            {
                suitContent = item.Current.Value;
                if (suitContent.SuitType == contentTemp.SuitType)
                {
                    if (index < lab_suitAttrs.Length)
                    {
                        int conNum = 0;
                        for (int i = 0; i < suitContent.EquipList.Count; i++)
                        {
                            if (ownList.Contains(suitContent.EquipList[i]))
                            {
                                conNum++;
                            }
                        }
                        // The requirement is NeedNum minus EquipSuitReduce, never below 2; for
                        // example, NeedNum 4 with a reduction of 3 gives 1, which is raised to 2.
                        // It is compared with conNum, the number of that suit's pieces found in
                        // ownList.
                        int needNum = suitContent.NeedNum;
                        needNum = needNum - reduceNum;
                        if (needNum < 2)
                        {
                            needNum = 2;
                        }
                        if (conNum >= needNum)
                        {
                            lab_suitAttrs[index].SetColor(new Color(34f / 255f, 1, 34f / 255f));
                        }
                        else
                        {
                            lab_suitAttrs[index].SetColor(new Color(0.5f, 0.5f, 0.5f));
                        }
                        lab_suitAttrs[index].Text = "(" + needNum.ToString() + Common.GetText(1000019) + ")" + Common.GetText(suitContent.DescribeID);
                        lab_suitAttrs[index].ElementObj.transform.localPosition = new Vector3(lab_suitAttrs[index].ElementObj.transform.localPosition.x, -heightOffset, lab_suitAttrs[index].ElementObj.transform.localPosition.z);

                        heightOffset += lab_suitAttrs[index].MyLabel.height + 5;
                    }
                    index++;
                }
            }
        }
        // Extra 10 pixel gap after the section, before whatever the caller places next.
        heightOffset += 10;
    }
}
