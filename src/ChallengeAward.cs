/*
 * Builds one reward slot inside a dynamic list and fills it from an item id whose leading digit
 * picks the equipment or the item table. SetItemInfo fills the icon, the quality frame and the
 * count, and keeps an ItemData that OnAwardPress later passes to the item tip mediator. Holding
 * the slot opens that tip, and letting go closes three tip mediators. When a scroll view is given,
 * dragging on the slot scrolls that view.
 */
using UnityEngine;

public class ChallengeAward
{
    private CUITexture tex_icon;
    private CUITexture tex_qualityBg;
    private CLabel lab_num;
    private CSprite spr_quality;
    private CSprite spr_question;
    private CButton btn_award;

    private ItemData m_itemData;

    //********构造
    public ChallengeAward(CDynamicComponent parent, ClickDelegate OnClickEvent = null, UIScrollView scrollView = null)
    {
        // The item is added under the name "(Button)component_award", which is one of the
        // component names ChallengeMediator registers with its base class.
        CPanel panel = parent.AddItem("(Button)component_award");
        tex_icon = panel.GetElementBase("(Texture)awardicon") as CUITexture;
        lab_num = panel.GetElementBase("(Label)awardnum") as CLabel;
        spr_quality = panel.GetElementBase("(Sprite)awardbg") as CSprite;
        tex_qualityBg = panel.GetElementBase("(Texture)qualitybg") as CUITexture;
        spr_question = panel.GetElementBase("(Sprite)question") as CSprite;
        btn_award = panel.GetElementBase("(Button)component_award") as CButton;
        // The press delegate drives the tooltip; the click delegate is the caller's handler and
        // may be null.
        btn_award.SetDurationPressDelegate(OnAwardPress);
        btn_award.SetClickDelegate(OnClickEvent, 0, false);
        btn_award.IntervalTime = 10000.0f;
        btn_award.PressTime = 0.2f;

        // A UIDragScrollView is reused if the button object already has one, so repeated
        // construction on the same object never adds a second.
        if (scrollView != null)
        {
            UIDragScrollView dragScrollView = btn_award.ElementObj.GetComponent<UIDragScrollView>();
            if (null == dragScrollView)
            {
                dragScrollView = btn_award.ElementObj.AddComponent<UIDragScrollView>();
            }
            dragScrollView.scrollView = scrollView;
        }

    }
    //******设置道具信息
    public void SetItemInfo(int nItemID, int nArg, int BattleType = 0)
    {
        // Bonus in ten-thousandths, applied only for battle type 2; other types keep 0, so the
        // count is unchanged.
        int nAdd = 0;
        if (BattleType == 2)
        {
            nAdd = SingletonObject<FuwenManager>.GetInst().CheckFuwenEffect(eFuwenType.TowerItemNum);
        }

        // The leading digit of an eight-digit id picks the table: 30001234 / 10000000 = 3 goes to
        // the equipment table, 4 goes to the item table, and any other range leaves the slot
        // untouched.
        int nType = nItemID / 10000000;
        if (nType == 3)
        {
            EquipContent equipContent = HolderManager.m_EquipHolder.GetStaticInfo(nItemID);
            if (equipContent != null)
            {
                //********读取资源
                UITool.LoadIconTexture(tex_icon, equipContent.ModelLoader.Icon, eResType.ItemOrEquip);
                lab_num.Text = string.Empty;
                // For equipment, nArg is the quality; index nArg - 1 is clamped at 0, so quality 0
                // and quality 1 both use the first frame.
                spr_quality.spriteName = DEFINE.EQUIP_QULITY_ITEM_FROOL[nArg - 1 < 0 ? 0 : nArg - 1];
                UITool.LoadIconTexture(tex_qualityBg, DEFINE.EQUIP_QULITY_ITEM_ICON[nArg - 1 < 0 ? 0 : nArg - 1], eResType.Public);

                if (m_itemData == null)
                {
                    m_itemData = new ItemData(string.Empty);
                }
                m_itemData.ItemID = nItemID;
                // Equipment always counts as one piece, and its count label is cleared.
                m_itemData.Num = 1;
                m_itemData.Quality = (byte)nArg;
            }
            spr_question.SetActive(true);
        }
        else if (nType == 4)
        {
            ItemContent itemContent = HolderManager.m_ItemHolder.GetStaticInfo(nItemID);
            if (itemContent != null)
            {
                //********读取资源
                UITool.LoadIconTexture(tex_icon, itemContent.m_icon, eResType.ItemOrEquip);
                // Items take their quality from the table instead, with the same clamp at index 0.
                int nIndex = itemContent.Quality - 1;
                spr_quality.spriteName = DEFINE.EQUIP_QULITY_ITEM_FROOL[nIndex < 0 ? 0 : nIndex];
                UITool.LoadIconTexture(tex_qualityBg, DEFINE.EQUIP_QULITY_ITEM_ICON[nIndex < 0 ? 0 : nIndex], eResType.Public);
            }
            if (m_itemData == null)
            {
                m_itemData = new ItemData(string.Empty);
            }
            m_itemData.ItemID = nItemID;
            // Here nArg is the base count scaled by the bonus and rounded up: nArg 3 with nAdd
            // 5000 gives 3 * 1.5 = 4.5, shown as 5.
            m_itemData.Num = Mathf.CeilToInt(nArg * (1 + nAdd / 10000f));
            lab_num.Text = m_itemData.Num.ToString();
            spr_question.SetActive(false);
        }
    }

    //******显示问号
    public void ShowQuestion()
    {
        spr_question.SetActive(true);
    }
    //*****长按道具
    private void OnAwardPress(CButton button, bool pressed)
    {
        // Pressed shows the tip for the current m_itemData, which stays null until SetItemInfo has
        // handled a type 3 or type 4 id.
        if (pressed)
        {
            SingletonObject<ItemTipMediator>.GetInst().SetItemInfo(m_itemData, true);
        }
        else
        {
            //******关闭所有弹窗
            SingletonObject<ItemTipMediator>.GetInst().Close(null);
            SingletonObject<ItemTipsLeftMediator>.GetInst().Close(null);
            SingletonObject<ItemTipsRightMediator>.GetInst().Close(null);
        
        }
    }
}
