/*
 * One row in a scrolling list of fuwen entries. The constructor adds a "fuwen_record" item to the
 * parent component, binds three icon slots with press-and-hold tips and drag forwarding, the
 * attribute label and the clear button, and only then calls InitData. InitData picks the row's
 * entry from the fuwen table, and SetAttr shows either the known view, with three item icons and a
 * description, or the unknown view. Pressing an icon opens an item tip from the ID stored in the
 * texture's Index, and releasing closes all three tip panels. Clear asks for confirmation with the
 * cost and, on success, shows the three returned items and resets the row.
 */
using System.Collections.Generic;
using UnityEngine;

public class FuwenComponent : CBaseComponent
{
    private GameObject m_knowObj;
    private GameObject m_unknowObj;

    //符文组件
    private CUITexture tex_red;
    private CUITexture tex_green;
    private CUITexture tex_blue;
    private CLabel lab_attr;       //已掌握符文属性
    private CButton btn_clear;     //清除符文

    /// <summary>
    /// Zero means this row holds no mastered fuwen; SetAttr writes it and the clear dialog reads
    /// it.
    /// </summary>
    private int m_fuwenID;

    private BaseMediator m_parentMediator;

    public FuwenComponent(BaseMediator parentMediator, CDynamicComponent parent, int index, CUIScrollView scrollView)
    {
        m_parentMediator = parentMediator;
        CPanel panel = parent.AddItem(BaseMediator.ComponentFirstName + "fuwen_record", true);
        InitComponent(panel);

        m_knowObj = panel.FindChild("know");
        m_unknowObj = panel.FindChild("unknow");

        tex_red = panel.GetElementBase(ElementName.Texture + "red") as CUITexture;
        tex_red.SetDurationPressDelegate(OnPressFuwen);
        tex_red.IntervalTime = 10000f;
        tex_red.PressTime = 0.2f;
        // UIDragScrollView passes drags that start on the icon to the scroll view, so the list
        // still scrolls when a finger lands on an icon; it is added only when the prefab lacks
        // one.
        UIDragScrollView drag = tex_red.ElementObj.GetComponent<UIDragScrollView>();
        if (null == drag)
        {
            drag = tex_red.ElementObj.AddComponent<UIDragScrollView>();
        }
        drag.scrollView = scrollView;

        tex_green = panel.GetElementBase(ElementName.Texture + "green") as CUITexture;
        tex_green.SetDurationPressDelegate(OnPressFuwen);
        tex_green.IntervalTime = 10000f;
        tex_green.PressTime = 0.2f;
        drag = tex_green.ElementObj.GetComponent<UIDragScrollView>();
        if (null == drag)
        {
            drag = tex_green.ElementObj.AddComponent<UIDragScrollView>();
        }
        drag.scrollView = scrollView;

        tex_blue = panel.GetElementBase(ElementName.Texture + "blue") as CUITexture;
        tex_blue.SetDurationPressDelegate(OnPressFuwen);
        tex_blue.IntervalTime = 10000f;
        tex_blue.PressTime = 0.2f;
        drag = tex_blue.ElementObj.GetComponent<UIDragScrollView>();
        if (null == drag)
        {
            drag = tex_blue.ElementObj.AddComponent<UIDragScrollView>();
        }
        drag.scrollView = scrollView;

        lab_attr = panel.GetElementBase(ElementName.Label + "attr") as CLabel; ;

        btn_clear = panel.GetElementBase(ElementName.Button + "clear") as CButton;
        btn_clear.SetClickDelegate(OnClickClear);

        // Runs last because SetAttr touches the views and controls bound above.
        InitData(index);
    }

    public override void InitData(int index)
    {
        base.InitData(index);
        Dictionary<int, FuwenContent> fuwenDict = HolderManager.m_FuwenHolder.GetDict();
        List<int> list = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.FuwenList;
        // realIndex counts dictionary entries in enumeration order until it reaches index, so
        // index 2 picks the third pair; if index is past the end nothing is set and the row keeps
        // its prefab state.
        int realIndex = 0;
        foreach (KeyValuePair<int, FuwenContent> pair in fuwenDict)
        {
            if (realIndex == index)
            {
                // The entry counts as mastered only if its key is in the avatar's FuwenList;
                // otherwise the row shows the unknown view.
                if (list.Contains(pair.Key))
                {
                    SetAttr(pair.Key);
                }
                else
                {
                    SetAttr(0);
                }
                break;
            }
            realIndex++;
        }
    }

    private void OnPressFuwen(CUITexture source, bool pressed)
    {
        if (pressed)
        {
            // Index stays empty until SetItem fills it, so pressing an unfilled slot shows no tip.
            if (string.IsNullOrEmpty(source.Index)) { return; }
            int itemID = MyConvert.Convert.ToInt32(source.Index);
            if (itemID != 0)
            {
                ItemData itemdata = new ItemData(string.Empty);
                itemdata.ItemID = itemID;
                itemdata.Num = 1;

                SingletonObject<ItemTipMediator>.GetInst().SetItemInfo(itemdata, true, 0);
            }
        }
        else
        {
            // Release closes all three tip mediators, whichever of them ended up open.
            SingletonObject<ItemTipMediator>.GetInst().Close(null);
            SingletonObject<ItemTipsLeftMediator>.GetInst().Close(null);
            SingletonObject<ItemTipsRightMediator>.GetInst().Close(null);
        }
    }

    //已经掌握符文
    public void SetAttr(int fuwenID)
    {
        m_fuwenID = fuwenID;
        // Zero hides the known view and the clear button, so a cleared or unmastered row cannot be
        // cleared again.
        if (fuwenID == 0)
        {
            m_knowObj.SetActive(false);
            m_unknowObj.SetActive(true);
            btn_clear.SetActive(false);
        }
        else
        {
            m_knowObj.SetActive(true);
            m_unknowObj.SetActive(false);
            btn_clear.SetActive(true);
            FuwenContent content = HolderManager.m_FuwenHolder.GetStaticInfo(fuwenID);
            // If the table lacks the ID, the known view is shown but the icons and label keep what
            // an earlier call put there.
            if (content != null)
            {
                //符文碎片
                SetItem(tex_red, content.RedItemID);
                SetItem(tex_green, content.GreenItemID);
                SetItem(tex_blue, content.BlueItemID);

                lab_attr.Text = SingletonObject<FuwenManager>.GetInst().GetFuwenDescribe(fuwenID);
            }
        }
    }

    private void SetItem(CUITexture tex, int itemID)
    {
        ItemContent content = HolderManager.m_ItemHolder.GetStaticInfo(itemID);
        if (content != null)
        {
            UITool.LoadIconTexture(tex, content.m_icon, eResType.ItemOrEquip, null);
            // The item ID is kept as a string in Index and parsed back by OnPressFuwen.
            tex.Index = itemID.ToString();
        }
    }

    private void OnClickClear(CButton button)
    {
        // The cost is read before the dialog opens and formatted into text 5500008.
        int cost = SingletonObject<FuwenManager>.GetInst().GetClearCost(m_fuwenID);
        //提示信息
        SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.okCancelButton, Common.GetTextS(5500008, cost),
            delegate(PopFrameMediator.ClickType clickType)
            {
                if (clickType == PopFrameMediator.ClickType.clickOk)
                {
                    // The delegate reads m_fuwenID when OK is pressed; 0 means success, -1 shows
                    // the red tip 5500009, and any other result changes nothing.
                    int ret = SingletonObject<FuwenManager>.GetInst().ClearFuwen(m_fuwenID);
                    if (ret == 0)
                    {
                        FuwenContent content = HolderManager.m_FuwenHolder.GetStaticInfo(m_fuwenID);
                        if (content != null)
                        {
                            //清除成功后，获得返还的碎片信息
                            SingletonObject<HUDAwardMediator>.GetInst().ShowAward(content.BlueItemID, 1, 1);
                            SingletonObject<HUDAwardMediator>.GetInst().ShowAward(content.RedItemID, 1, 1);
                            SingletonObject<HUDAwardMediator>.GetInst().ShowAward(content.GreenItemID, 1, 1);
                        }
                        // Resets to the unknown view after the returned items are shown.
                        SetAttr(0);
                    }
                    else if (ret == -1)
                    {
                        SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(5500009), Color.red);
                    }
                }
            }
        );
    }
}
