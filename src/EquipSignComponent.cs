/*
 * Shows an equipment reward in a sign-in cell and grants it when the cell is clicked in the
 * CanSign state. The constructor binds click and long-press handlers, then Init fills the name,
 * frame, background and icon from the equip table. A press opens the item tip and a release closes
 * three tip mediators. A click in CanSign creates the equipment, marks today as signed in the
 * saved data, moves the cell to Signed and refreshes the sprites.
 */
using System.Collections.Generic;
using UnityEngine;

public class EquipSignComponent : BaseSign
{
    private CLabel lab_name;
    private CButton btn_item;
    private CUITexture tex_icon;
    private CUITexture tex_bg;
    private CLabel lab_count;
    private CSprite spr_frame;

    public EquipSignComponent(CPanel panel, eSignInState state, byte byDay, List<int> itemList)
        : base(panel, state, byDay, itemList)
    {
        btn_item = panel.GetElementBase("(Button)sign", true) as CButton;
        btn_item.SetClickDelegate(OnClickSign);
        btn_item.SetDurationPressDelegate(OnAwardPress);
        btn_item.IntervalTime = 10000f;
        btn_item.PressTime = 0.2f;
        spr_frame = panel.GetElementBase("(Sprite)frame", true) as CSprite;
        lab_name = panel.GetElementBase("(Label)name", true) as CLabel;
        tex_icon = panel.GetElementBase("(Texture)icon", true) as CUITexture;
        tex_bg = panel.GetElementBase("(Texture)background", true) as CUITexture;
        lab_count = panel.GetElementBase("(Label)count", true) as CLabel;
        // Init runs last because it reads the widget fields looked up just above, including the
        // three set by the base constructor.
        Init();
    }

    protected override void Init()
    {
        base.Init();
        // Integer division keeps the leading group of the ID, e.g. 30000123 / 10000000 = 3. Only
        // IDs in that group are looked up in the equip table; any other ID leaves the reward
        // widgets as they are, and only the state is refreshed.
        if (m_itemList[0] / 10000000 == 3)
        {
            EquipContent info = HolderManager.m_EquipHolder.GetStaticInfo(m_itemList[0]);
            if (info != null)
            {
                lab_name.Text = Common.GetText(info.Name);
                // Index 1 is shifted down by one and clamped at zero before it indexes the frame
                // and background tables. A stored 3 gives index 2, and a stored 0 gives -1, which
                // is clamped to 0.
                int Quality = m_itemList[1] - 1;
                if (Quality < 0)
                    Quality = 0;
                UITool.LoadSprite(spr_frame, "atlas_ui_singlegame", DEFINE.ITEM_FRAME_NAME[(byte)Quality]);
                UITool.LoadIconTexture(tex_bg, DEFINE.EQUIP_QULITY_ITEM_ICON[Quality], eResType.Public);
                UITool.LoadIconTexture(tex_icon, info.ModelLoader.Icon, eResType.ItemOrEquip);

                lab_count.Text = "X 1";
            }
        }
        UpdateState();
    }

    private void OnAwardPress(CButton button, bool pressed)
    {
        if (pressed)
        {
            ItemData itemData = new ItemData(string.Empty);
            itemData.ItemID = m_itemList[0];
            itemData.Num = 1;
            itemData.Quality = (byte)m_itemList[1];
            SingletonObject<ItemTipMediator>.GetInst().SetItemInfo(itemData,true);
        }
        else
        {
            SingletonObject<ItemTipMediator>.GetInst().Close(null);
            SingletonObject<ItemTipsLeftMediator>.GetInst().Close(null);
            SingletonObject<ItemTipsRightMediator>.GetInst().Close(null);
        }
    }

    private void OnClickSign(CButton button)
    {
        switch (m_state)
        {
            case eSignInState.NotSign:
                {

                }
                break;
            case eSignInState.CanSign:
                {
                    if (m_itemList.Count >= 2)
                    {
                        if (m_itemList[0] / 10000000 == 3)
                        {
                            int uiLevel = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.Level;
                            // The rune bonus is scaled by 10000 and the result is truncated, so a
                            // bonus of 5000 gives (int)1.5 = 1 copy, while a bonus of 10000 gives
                            // 2 copies.
                            int num = (int)(1 * (1 + SingletonObject<FuwenManager>.GetInst().CheckFuwenEffect(eFuwenType.SignAwardAdd) / 10000f));
                            for (int k = 0; k < num; k++)
                            {
                                ItemData item = SingletonObject<ItemManager>.GetInst().CreateEquip((byte)m_itemList[1], m_itemList[0], uiLevel);
                                item.IsLocked = 1;
                                SingletonObject<HUDAwardMediator>.GetInst().ShowAward(item.ItemID, item.Quality,1);
                                SingletonObject<ItemManager>.GetInst().AddEquip(item);
                            }
                        }
                        // This is set whether or not the ID was in the equipment group, so a cell
                        // with any other ID still counts as signed and moves to Signed.
                        SingletonObject<AvatarDataManager>.GetInst().ForverData.HasSignIn = 1;
                        m_state = eSignInState.Signed;
                    }
                }
                break;
            case eSignInState.Signed:
                {
                }
                break;
        }
        UpdateState();
    }

    protected override void UpdateState()
    {
        base.UpdateState();
    }
}
