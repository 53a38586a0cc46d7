/*
 * Adds one attribute line to a collectible's detail list, showing the quality it needs and the
 * attribute text; a locked line is drawn in gray.
 */
using UnityEngine;

public class CollectInfoAttrComponent
{
    //******有锁的
    private CLabel lab_lock;
    private CLabel lab_attr;

    public CollectInfoAttrComponent(CDynamicComponent parent)
    {
        CPanel panel = parent.AddItem("component_collectinfo_attr");
        lab_lock = panel.GetElementBase("(Label)quality") as CLabel;
        lab_attr = panel.GetElementBase("(Label)attr") as CLabel;
    }

    public void SetInfo(int quality, string attr, bool locked)
    {
        if (locked == true)
        {
            // Locked lines are mid-gray and unlocked lines are white; both labels always change
            // together.
            lab_lock.SetColor(new Color(0.5f, 0.5f, 0.5f));
            lab_attr.SetColor(new Color(0.5f, 0.5f, 0.5f));
        }
        else
        {
            lab_lock.SetColor(Color.white);
            lab_attr.SetColor(Color.white);
        }
        string str = string.Empty;
        Color color = Common.GetQualityColor((byte)quality);

        // The quality name is wrapped in NGUI color markup, with [-] ending the color, and then
        // formatted into text 5200006.
        str = "[" + Common.GetColorString(color) + "]" + Common.GetColorName((byte)quality) + "[-]";
        lab_lock.Text = Common.GetTextS(5200006, str); 
        lab_attr.Text = attr;
    }
}
