/*
 * Shows one reward cell in a recharge reward list. SetItemInfo fills the icon, quality frame,
 * count and the held ItemData. SetState sets whether the reward can be claimed, along with its
 * label and particle effect. A click in the claimable state grants the item, updates avatar data
 * and asks RechargeMediator to InitData. Holding the cell shows the item tip, and releasing it
 * closes all three tip panels.
 */
using System;
using UnityEngine;

public class RechargeItemComponent
{
    private CUITexture tex_icon;
    private CUITexture tex_qualityBg;

    private CSprite spr_quality;

    private CButton btn_award;

    private CLabel lab_state;

    /// <summary>
    /// Filled by SetItemInfo; stays null when the id matches neither branch there. GetAward and the
    /// item tip both read it.
    /// </summary>
    private ItemData m_itemData;

    /// <summary>
    /// Set only by SetState. OnClickEvent grants the reward only while it is GetAward.
    /// </summary>
    private eTotalRechargeType m_state;

    private CLabel lab_num;

    public RechargeItemComponent(CDynamicComponent parent)
    {
        CPanel element = parent.AddItem("component_recharge_item", true);
        tex_icon = element.GetElementBase("(Texture)awardicon") as CUITexture;
        spr_quality = element.GetElementBase("(Sprite)awardbg") as CSprite;
        tex_qualityBg = element.GetElementBase("(Texture)qualitybg") as CUITexture;
        btn_award = element.GetElementBase("(Button)component_award") as CButton;
        // A held press goes to OnAwardPress and a plain click to OnClickEvent.
        btn_award.SetDurationPressDelegate(OnAwardPress);
        btn_award.SetClickDelegate(OnClickEvent);
        btn_award.IntervalTime = 10000;
        btn_award.PressTime = 0.2f;
        lab_num = element.GetElementBase("(Label)awardnum") as CLabel;
        lab_state = element.GetElementBase("(Label)giftstate") as CLabel;
    }

    //点击领取按钮
    private void OnClickEvent(CButton button)
    {
        // During role selection, a click only shows a tip and never grants a reward.
        if (SingletonBehaviour<ClientMain>.GetInst().GetCurrentState() == eGameState.ChooseRole)
        {
            Common.ShowTip(4900015, Color.white);
            return;
        }
        switch (m_state)
        {
            case eTotalRechargeType.None:
            case eTotalRechargeType.Finished:
                break;
            case eTotalRechargeType.GetAward:
                // Grants first, then calls InitData on RechargeMediator.
                GetAward();
                SingletonObject<RechargeMediator>.GetInst().InitData();
                break;
            default:
                break;
        }
    }

    //将奖励入库
    private void GetAward()
    {
        // Does nothing without item data, for example when SetItemInfo got an unknown id prefix.
        if (m_itemData == null)
        {
            return;
        }
        int id = m_itemData.ItemID;
        int num = m_itemData.Num;
        // Shows the award HUD, then adds the item to the inventory.
        SingletonObject<HUDAwardMediator>.GetInst().ShowAward(id, 0, num);

        SingletonObject<ItemManager>.GetInst().AddItem(id,num,string.Empty,false);

        // One specific item id sets the pay state and sponsor id to fixed values; every other
        // reward increments the sponsor id by one.
        if (id == 41900108)
        {
            //发总充奖励时要把赞助状态修改
            SingletonObject<AvatarDataManager>.GetInst().ForverData.TotalPayState = 2;
            SingletonObject<AvatarDataManager>.GetInst().ForverData.SponsorID = 1002;
           
        }
        else
        {
            SingletonObject<AvatarDataManager>.GetInst().ForverData.SponsorID++;
        }
    }

    //设置状态
    public void SetState(eTotalRechargeType state)
    {
        m_state = state;
        switch (m_state)
        {
            case eTotalRechargeType.None:
            case eTotalRechargeType.Finished:
                // Unclaimable states remove the particle and show the white status text; the
                // claimable state creates it and shows the green text.
                tex_icon.ReleaceParticle(eObjectDestroyType.Memory);
                lab_state.Text = "[ffffff]" + Common.GetText(5700016) + "[-]";
                break;
            case eTotalRechargeType.GetAward:
                tex_icon.CreateParticle(10002706,LoadEffectCompleted);
                lab_state.Text = "[22ff22]" + Common.GetText(2921011) + "[-]";
                break;
            default:
                break;
        }
    }

    private void LoadEffectCompleted(params object[] args)
    {
        // Runs when the particle finishes loading. It gets or adds the render component, puts its
        // depth one above the icon, and enlarges the effect to 1.13.
        if (tex_icon != null && tex_icon.EffectObj != null && tex_icon.EffectObj.EffectObj != null)
        {
            UIParticleRenderQuquq uiParticle = tex_icon.EffectObj.EffectObj.GetComponent<UIParticleRenderQuquq>();
            if (uiParticle == null)
            {
                uiParticle = tex_icon.EffectObj.EffectObj.AddComponent<UIParticleRenderQuquq>();
            }
            uiParticle.Depth = tex_icon.Depth + 1;
            uiParticle.enabled = true;

            tex_icon.EffectObj.EffectObj.transform.localScale = new Vector3(1.13f,1.13f,1);
        }
    }

    //设置物品信息
    public void SetItemInfo(int nItemID, int nArg)
    {
        // The id's category comes from integer division by 10,000,000: 31234567 gives 3
        // (equipment) and 41234567 gives 4 (item). Other ids change nothing.
        if (nItemID / 10000000 == 3)//设置装备
        {
            EquipContent staticInfo = HolderManager.m_EquipHolder.GetStaticInfo(nItemID);
            if (staticInfo != null)
            {
                UITool.LoadIconTexture(tex_icon, staticInfo.ModelLoader.Icon, eResType.ItemOrEquip, null, true);
                // For equipment, nArg is the quality, clamped at the bottom: nArg 0 or 1 uses
                // index 0, and nArg 3 uses index 2.
                spr_quality.spriteName = DEFINE.EQUIP_QULITY_ITEM_FROOL[nArg - 1 < 0 ? 0 : nArg - 1];
                UITool.LoadIconTexture(tex_qualityBg, DEFINE.EQUIP_QULITY_ITEM_ICON[nArg - 1 < 0 ? 0 : nArg - 1]);
                if (m_itemData == null)
                {
                    m_itemData = new ItemData(string.Empty);
                }
                m_itemData.ItemID = nItemID;
                // Equipment always counts as one, and its count label is blank.
                m_itemData.Num = 1;
                m_itemData.Quality = (byte)nArg;
                lab_num.Text = string.Empty;
            }
        }
        else if (nItemID / 10000000 == 4)//设置物品
        {
            ItemContent staticInfo = HolderManager.m_ItemHolder.GetStaticInfo(nItemID);
            if (staticInfo != null)
            {
                UITool.LoadIconTexture(tex_icon, staticInfo.m_icon, eResType.ItemOrEquip, null, true);
                // For items, quality comes from static data and nArg is the count, shown as "X5"
                // for 5.
                int itemQulity = staticInfo.Quality - 1;
                spr_quality.spriteName = DEFINE.EQUIP_QULITY_ITEM_FROOL[itemQulity < 0 ? 0 : itemQulity];
                UITool.LoadIconTexture(tex_qualityBg, DEFINE.EQUIP_QULITY_ITEM_ICON[itemQulity < 0 ? 0 : itemQulity]);
                lab_num.Text = "X" + nArg;
            }
            // Unlike the equipment branch, item data is set even when the static entry is missing.
            if (m_itemData == null)
            {
                m_itemData = new ItemData(string.Empty);
            }
            m_itemData.ItemID = nItemID;
            m_itemData.Num = nArg;
        }
    }

    private void OnAwardPress(CButton button, bool pressed)
    {
        // Pressing shows the tip for m_itemData; releasing closes the main tip and both side tips.
        if (pressed)
        {
            SingletonObject<ItemTipMediator>.GetInst().SetItemInfo(m_itemData);
        }

        else
        {
            SingletonObject<ItemTipMediator>.GetInst().Close();

            SingletonObject<ItemTipsLeftMediator>.GetInst().Close();

            SingletonObject<ItemTipsRightMediator>.GetInst().Close();
        }
    }
}
