/*
 * Builds one recipe row for a scrolling list. The constructor adds a "component_transform_peifang"
 * panel to the parent grid and finds its six child grids: three material slots and three result
 * slots. InitData then picks the transform entry at the given position. SetAttr empties all six
 * grids and fills each one through SetMaterial, which places ChallengeAward icons in it. Close
 * empties the six grids again, and the owning mediator calls it when the panel closes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TransformRuleComponent : CBaseComponent
{
    BaseMediator m_parentMediator;
    CDynamicComponent m_material1Component;
    CDynamicComponent m_material2Component;
    CDynamicComponent m_material3Component;
    CDynamicComponent m_getItem1Component;
    CDynamicComponent m_getItem2Component;
    CDynamicComponent m_getItem3Component;
    CUIScrollView m_scrollView;

    public TransformRuleComponent(BaseMediator parentMediator, CDynamicComponent parent, int index,CUIScrollView scrollView)
    {
        m_parentMediator = parentMediator;

        CPanel panel = parent.AddItem("component_transform_peifang");
        InitComponent(panel);
        m_scrollView = scrollView;
        m_material1Component = panel.GetElementBase("(DynamicComponent)item1") as CDynamicComponent;
        m_material2Component = panel.GetElementBase("(DynamicComponent)item2") as CDynamicComponent;
        m_material3Component = panel.GetElementBase("(DynamicComponent)item3") as CDynamicComponent;
        m_getItem1Component = panel.GetElementBase("(DynamicComponent)getitem1") as CDynamicComponent;
        m_getItem2Component = panel.GetElementBase("(DynamicComponent)getitem2") as CDynamicComponent;
        m_getItem3Component = panel.GetElementBase("(DynamicComponent)getitem3") as CDynamicComponent;

        // InitData has to run after the six grid fields are assigned, because SetAttr clears and
        // fills them.
        InitData(index);
    }

    public override void InitData(int index)
    {
        base.InitData(index);

        // The index is matched against the dictionary's enumeration order, not its keys: for index
        // 2, the third pair enumerated is used. If index is at or beyond dict.Count, SetAttr is
        // never called and the grids stay as built.
        Dictionary<int, TransformContent> dict = HolderManager.m_TransformHolder.GetDict();
        int i = 0;
        foreach (KeyValuePair<int, TransformContent> each in dict)
        {
            if (i == index)
            {
                SetAttr(each.Value);
            }
            i++;
        }

    }

    private void SetAttr(TransformContent content)
    {
        m_material1Component.ClearItem();
        m_material2Component.ClearItem();
        m_material3Component.ClearItem();
        m_getItem1Component.ClearItem();
        m_getItem2Component.ClearItem();
        m_getItem3Component.ClearItem();

        // Every slot passes 1 as arg, so single-id entries are shown with that value as
        // SetItemInfo's second argument.
        SetMaterial(content.Materials1, 1, m_material1Component);
        SetMaterial(content.Materials2, 1, m_material2Component);
        SetMaterial(content.Materials3, 1, m_material3Component);
        SetMaterial(content.GetLow, 1, m_getItem1Component);
        SetMaterial(content.GetNormal, 1, m_getItem2Component);
        SetMaterial(content.GetHigh, 1, m_getItem3Component);
    }

    /// <summary>
    /// The list must hold at least one entry, because list[0] throws on an empty list. With two or
    /// more entries, Random.Range's integer form excludes the upper bound, so for Count 3 it picks
    /// 0, 1 or 2. The first value of the chosen entry is used, and only this branch calls
    /// ShowQuestion. With a single entry, a first value of 3 shows the fixed id 31300101 with the
    /// entry's second value as the count argument, 0 adds nothing, and any other value is shown as
    /// an id with arg.
    /// </summary>
    private void SetMaterial(List<BaseIntContent> list, int arg, CDynamicComponent dynamicComponent)
    {
        if (list.Count > 1)
        {
            int index = UnityEngine.Random.Range(0, list.Count);

            ChallengeAward question = new ChallengeAward(dynamicComponent, null, m_scrollView);
            question.SetItemInfo(list[index].list[0], arg, 0);
            question.ShowQuestion();
        }
        else
        {
            if (list[0].list[0] == 3)
            {
                ChallengeAward question = new ChallengeAward(dynamicComponent, null, m_scrollView);
                question.SetItemInfo(31300101, list[0].list[1], 0);
            }
            else if (list[0].list[0] != 0)
            {
                ChallengeAward question = new ChallengeAward(dynamicComponent, null, m_scrollView);
                question.SetItemInfo(list[0].list[0], arg, 0);
            }
        }

        // Lays out whatever was added, and also lays out an emptied grid when the single entry was
        // 0.
        dynamicComponent.RepositionNow(true);
    }

    public void Close()
    {
        m_material1Component.ClearItem();
        m_material2Component.ClearItem();
        m_material3Component.ClearItem();
        m_getItem1Component.ClearItem();
        m_getItem2Component.ClearItem();
        m_getItem3Component.ClearItem();
    }
}
