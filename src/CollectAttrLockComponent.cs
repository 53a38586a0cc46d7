/*
 * Adds one locked "component_collect_lock" row to the given list with the attribute text; no
 * reference is kept.
 */
using UnityEngine;

public class CollectAttrLockComponent
{
    public CollectAttrLockComponent(CDynamicComponent parent, string attr)
    {
        CPanel panel = parent.AddItem("component_collect_lock");
        //***显示属性文本.
        CLabel lab_attr = panel.GetElementBase("(Label)attr") as CLabel;
        lab_attr.Text = attr;
    }
}	//end of class CollectAttrLockComponent
