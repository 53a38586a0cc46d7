/*
 * Builds one monster block: a panel placed at y = -height, the monster's name and boss marker,
 * then one ViewSpecialComponent per listed skill, with each step growing the shared height
 * counter.
 */
using System.Collections.Generic;
using UnityEngine;

public class ViewSpecialNameComponent
{
    private CLabel lab_title;
    private CSprite spr_isBoss;

    private CDynamicComponent m_specialComponent;

    public ViewSpecialNameComponent(CDynamicComponent parent, string name, int monsterID, Dictionary<int,int> skillDict, ref int height)
    {
        CPanel panel = parent.AddItem(name);
        // The height is negated so that later blocks sit lower: with height 50, the block goes to
        // y = -50.
        panel.ElementObj.transform.localPosition = new Vector3(0, -height, 0);

        lab_title = panel.GetElementBase("(Label)title") as CLabel;
        spr_isBoss = panel.GetElementBase("(Sprite)isboss") as CSprite;
        m_specialComponent = panel.GetElementBase("(DynamicComponent2)m_specialcomponent") as CDynamicComponent;

        MonsterContent content = HolderManager.m_MonsterHolder.GetStaticInfo(monsterID);
        if (content != null)
        {
            lab_title.Text = Common.GetText(content.NpcName);
            spr_isBoss.SetActive(content.IsBoss);
        }

        // Advances even when content is null. With a sprite 40 high, height goes from 0 to 50.
        height += spr_isBoss.MySprite.height + 10;

        //添加属性
        m_specialComponent.ClearItem();
        int row = 0;
        foreach (KeyValuePair<int, int> each in skillDict)
        {
            // These two skill IDs are skipped and get no row.
            if (each.Key == 7500001 || each.Key == 7500005)
                continue;

            // ViewSpecialComponent receives height and row by reference and advances them itself.
            ViewSpecialComponent specialComponent = new ViewSpecialComponent(m_specialComponent, "component_specialview", each.Key, ref height, ref row);
        }
    }

    public void Close()
    {
        m_specialComponent.ClearItem();
    }
}
