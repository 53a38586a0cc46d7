/*
 * Adds one "component_collect_attr" row to the given list and shows the attribute text in it; no
 * reference is kept.
 */
using UnityEngine;

public class CollectAttrComponent
{
    public CollectAttrComponent(CDynamicComponent parent, string attr)
    {
        CPanel panel = parent.AddItem("component_collect_attr");
        //***显示属性文本.
        CLabel lab_attr = panel.GetElementBase("(Label)attr") as CLabel;
        lab_attr.Text = attr;
    }
}	//end of class CollectAttrComponent
