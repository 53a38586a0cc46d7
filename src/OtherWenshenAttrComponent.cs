/*
 * Adds a named row to a dynamic list and, when the item and its static info both exist, fills the
 * row's label with localized text naming the item and showing value as a percentage.
 */
using UnityEngine;

public class OtherWenshenAttrComponent {
    public OtherWenshenAttrComponent(CDynamicComponent parent, string name, ItemData itemData, double value)
    {
        CPanel panel = parent.AddItem(name);
        CLabel levelLabel = panel.GetElementBase("(Label)levelarg") as CLabel;

        if (itemData != null)
        {
            ItemContent itemContent = HolderManager.m_ItemHolder.GetStaticInfo(itemData.ItemID);
            if (itemContent != null)
            {
                string name2 = SingletonObject<WenshenManager>.GetInst().GetName(itemData);
                // Positive and negative values use different text ids, and a negative value is
                // negated first, so -0.125 shows as 12.50%; zero takes the second branch and shows
                // 0.00%.
                if (value > 0) {
                    levelLabel.Text = Common.GetTextS(7300012, name2, (value * 100).ToString("f2") + "%");
                }
                else {
                    levelLabel.Text = Common.GetTextS(7300013, name2, ((-value) * 100).ToString("f2") + "%");
                }
            }
        }
        
    }
}
