/*
 * Builds one award slot inside a dynamic list and handles claiming it. The constructor adds a
 * panel and caches its icon, quality art, button and five star sprites. SetItemInfo fills the slot
 * from the static equip or item tables, chosen by the ID's category, and keeps a one-count
 * ItemData. It also turns the claim particle on or off from the claimable flag. Holding the button
 * shows a tip for the stored item, and releasing it closes the tip windows. A click does something
 * only after SetItemInfo has marked the slot claimable: it adds the item to ItemManager, shows the
 * award popup and then calls the caller's callback.
 */
using UnityEngine;
using System;
public class ForverDifficultyAwardComponent
{
    private CUITexture tex_icon;
    private CUITexture tex_qualityBg;
    private CSprite spr_quality;
    private CButton btn_award;
    private CLabel lab_state;
    private ItemData m_itemData;
    private CSprite[] spr_stars;
    private GameObject obj_star;
    private bool m_canGet;
    private Action m_clickCallback;
    public ForverDifficultyAwardComponent(CDynamicComponent parent, Action clickCallback)
    {
        m_clickCallback = clickCallback;
        CPanel component = parent.AddItem("component_difficulty_award");
        tex_icon = component.GetElementBase("(Texture)awardicon") as CUITexture;
        spr_quality = component.GetElementBase("(Sprite)awardbg") as CSprite;
        tex_qualityBg = component.GetElementBase("(Texture)qualitybg") as CUITexture;
        btn_award = component.GetElementBase("(Button)component_award") as CButton;
        btn_award.SetDurationPressDelegate(OnAwardPress);
        btn_award.SetClickDelegate(OnClickEvent);
        btn_award.IntervalTime = 10000f;
        btn_award.PressTime = 0.2f;
        spr_stars = new CSprite[5];
		for(int i = 0; i < 5; i++)
		{
			// Elements are named star1 to star5, so index i maps to star(i + 1).
			spr_stars[i] = component.GetElementBase("(Sprite)star" + (i + 1)) as CSprite;
		}
		// The stars' shared parent is toggled as one group for items that show no stars.
		obj_star = spr_stars[0].ElementObj.transform.parent.gameObject;
    }

    private void OnClickEvent(CButton button)
    {
        if (m_canGet)
        {
            if (m_itemData != null)
            {
                int itemid = m_itemData.ItemID;
                // The category is the ID divided by 10,000,000, for example 41000005 / 10000000 =
                // 4, which the item branch below matches.
                if (itemid / 10000000 == (int)eItemType.EquipItem)
                {
                    int level = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.Level;
                    // A new equip is created at the avatar's current level rather than adding
                    // m_itemData. The popup uses the created item's ID and quality.
                    ItemData itemdata = SingletonObject<ItemManager>.GetInst().CreateEquip(7, itemid, level, true, 0);
                    itemdata.IsLocked = 1;
                    SingletonObject<ItemManager>.GetInst().AddEquip(itemdata);
                    SingletonObject<HUDAwardMediator>.GetInst().ShowAward(itemdata.ItemID, itemdata.Quality, 1);
                }
                else if (itemid / 10000000 == 4)
                {
                    ItemData data = SingletonObject<ItemManager>.GetInst().AddItem(m_itemData);
                    // A null result shows no popup, but the callback below still runs.
                    if (data != null)
                    {
                        SingletonObject<HUDAwardMediator>.GetInst().ShowAward(data.ItemID, data.Quality, data.Num);
                    }
                }
            }
            // Runs whenever the slot is claimable, even if m_itemData is null or the ID is in
            // neither category.
            if (m_clickCallback != null)
            {
                m_clickCallback();
            }
        }
    }

    /// <summary>
    /// Called when the claim particle has loaded. It draws the effect one depth above the icon and
    /// shrinks it to 0.85.
    /// </summary>
    private void LoadEffectCompleted(params object[] args)
    {
        if (tex_icon != null && tex_icon.EffectObj != null && tex_icon.EffectObj.EffectObj != null)
        {
            UIParticleRenderQuquq renderQueue = tex_icon.EffectObj.EffectObj.GetComponent<UIParticleRenderQuquq>();
            // The component is added only if missing, so loading again reuses the existing one.
            if (renderQueue == null)
            {
                renderQueue = tex_icon.EffectObj.EffectObj.AddComponent<UIParticleRenderQuquq>();
            }
            renderQueue.Depth = tex_icon.Depth + 1;
            renderQueue.enabled = true;
            tex_icon.EffectObj.EffectObj.transform.localScale = new Vector3(0.85f, 0.85f, 1);
        }
    }
    public void SetItemInfo(int nItemID, int nArg, bool canGet)
    {
        if (nItemID / 10000000 == (int)eItemType.EquipItem)
        {
            EquipContent content = HolderManager.m_EquipHolder.GetStaticInfo(nItemID);
            if (content != null)
            {
                UITool.LoadIconTexture(tex_icon, content.ModelLoader.Icon, eResType.ItemOrEquip, null, true);
                // nArg is a 1-based quality, and the index is clamped at 0. For example, nArg 3
                // gives index 2, and nArg 0 gives index 0.
                spr_quality.spriteName = DEFINE.EQUIP_QULITY_ITEM_FROOL[(nArg - 1) < 0 ? 0 : nArg - 1];
                UITool.LoadIconTexture(tex_qualityBg, DEFINE.EQUIP_QULITY_ITEM_ICON[(nArg - 1) < 0 ? 0 : nArg - 1], eResType.Public, null, false);
                if (m_itemData == null)
                {
                    m_itemData = new ItemData("");
                }
                m_itemData.ItemID = nItemID;
                m_itemData.Num = 1;
                m_itemData.Quality = (byte)nArg;
                // The special skill is rolled again on every call, so repeated calls can store
                // different values.
                m_itemData.ExtraSkill2 = SingletonObject<ItemManager>.GetInst().RandomEquipSpecial(content.EquipSpecialID2);
                // Only equip type 7 shows stars: the first CrossStar of the five are shown. For
                // example, CrossStar 3 shows star1 to star3 and hides star4 and star5.
                if (content.EquipType == 7)
                {
                    obj_star.SetActive(true);
                    for (int i = 0; i < 5; i++)
                    {
                        if (i < content.CrossStar)
                        {
                            spr_stars[i].SetActive(true);
                        }
                        else
                        {
                            spr_stars[i].SetActive(false);
                        }
                    }
                }
                else
                {
                    obj_star.SetActive(false);
                }
            }
        }
        else if (nItemID / 10000000 == (int)eItemType.Item)
        {
            ItemContent content = HolderManager.m_ItemHolder.GetStaticInfo(nItemID);
            if (content != null)
            {
                UITool.LoadIconTexture(tex_icon, content.m_icon, eResType.ItemOrEquip, null, true);
                // Items take their quality from the static table, so nArg is not used in this
                // branch.
                int quality = content.Quality - 1;
                spr_quality.spriteName = DEFINE.EQUIP_QULITY_ITEM_FROOL[(quality) < 0 ? 0 : quality];
                UITool.LoadIconTexture(tex_qualityBg, DEFINE.EQUIP_QULITY_ITEM_ICON[(quality) < 0 ? 0 : quality], eResType.Public, null, false);
            }
            // The stored data is updated even if no static entry was found; only the icon and
            // quality art are skipped.
            if (m_itemData == null)
            {
                m_itemData = new ItemData("");
            }
            m_itemData.ItemID = nItemID;
            m_itemData.Num = 1;
            obj_star.SetActive(false);
        }
        // The particle marks a claimable award and is released once the slot is not claimable.
        if (canGet)
        {
            tex_icon.CreateParticle(10002706, LoadEffectCompleted, null);
        }
        else
        {
            tex_icon.ReleaceParticle(eObjectDestroyType.Memory);
        }
        // A click checks this flag, so an unclaimable slot ignores clicks.
        m_canGet = canGet;
    }

    private void OnAwardPress(CButton button, bool pressed)
    {
        if (pressed)
        {
            SingletonObject<ItemTipMediator>.GetInst().SetItemInfo(m_itemData, true, 0);
        }
        else
        {
            // Closes all three tip windows, since the tip shown on press may open in any of them.
            SingletonObject<ItemTipMediator>.GetInst().Close();
            SingletonObject<ItemTipsLeftMediator>.GetInst().Close();
            SingletonObject<ItemTipsRightMediator>.GetInst().Close();
        }
    }
}
