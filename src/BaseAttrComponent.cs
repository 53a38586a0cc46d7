/*
 * Adds one weapon attribute row to a dynamic list and sets its label to the given text.
 */
using UnityEngine;

public class BaseAttrComponent
{
	private CLabel lab_attr;

	public BaseAttrComponent(CDynamicComponent parent, string text)
	{
		CPanel cPanel = parent.AddItem("component_weapon_attr", true);
		this.lab_attr = (cPanel.GetElementBase("(Label)weaponattr", true) as CLabel);
		this.lab_attr.Text = text;
	}
}
