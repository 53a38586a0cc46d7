/*
 * Drives one slot of the equip grid. It shows the item equipped at the position equal to the
 * slot's id, or a lock with the unlock level. On click it cycles the slot through the player's
 * unequipped items whose level fits the slot's grid type. InitData reads the avatar's equipped
 * list and the slot's static entry, then redraws the icon, name and lock state. OnClickIcon picks
 * the next candidate, asks WenshenManager to equip it, then calls InitData again. Holding the icon
 * opens a tip for the equipped item, and releasing it closes the tip.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WenshenComponent
{
    private CUITexture tex_icon;
    private CSprite spr_lock;
    private CLabel lab_name;
    private CLabel lab_lock;
    /// <summary>
    /// Slot id. It is matched against each equipped item's Pos and is also the key into the slot
    /// static table.
    /// </summary>
    private int m_id;
    private int m_level;
    /// <summary>
    /// Grid type as passed by the caller (0, 1 or 2); OnClickIcon uses it to decide which item
    /// levels this slot accepts.
    /// </summary>
    private int m_gridType = 0;
    private int m_selectIndex;
    /// <summary>
    /// Item currently equipped in this slot, or null; refreshed by every InitData call.
    /// </summary>
    private ItemData m_itemData;

    public WenshenComponent(CDynamicComponent parent, Vector3 position, float scale, string name, int id, byte level, byte gridType)
    {
        CPanel window = parent.AddItem(name);
        window.ElementObj.transform.localScale = Vector3.one * scale;
        window.ElementObj.transform.localPosition = position;
        tex_icon = window.GetElementBase("(Texture)small", true) as CUITexture;
        tex_icon.SetClickDelegate(new TextrueClickDelegate(OnClickIcon));
        tex_icon.SetDurationPressDelegate(new TextrueDurationPressDelegate(OnPressTexture));
        tex_icon.IntervalTime = 10000;
        tex_icon.PressTime = 0.2f;
        spr_lock = window.GetElementBase("(Sprite)lock", true) as CSprite;
        lab_name = window.GetElementBase("(Label)name", true) as CLabel;
        lab_lock = window.GetElementBase("(Label)lock", true) as CLabel;
        m_id = id;
        m_level = level;
        m_selectIndex = 0;
        m_gridType = gridType;
        // Runs only after all widgets are fetched and the fields are set, since it reads m_id and
        // m_level and writes to the labels and icon.
        InitData();
    }

    private void OnPressTexture(CUITexture source, bool pressed)
    {
        // The tip is passed m_itemData as it stands, which is null for an empty slot; releasing
        // the press closes the tip again.
        if (pressed)
        {
            SingletonObject<WenshenTipMediator>.GetInst().SetWenshenInfo(m_itemData);
        }
        else
        {
            SingletonObject<WenshenTipMediator>.GetInst().Close(null);
        }
    }

    private void InitData()
    {
        // Cleared first so that a slot with no matching entry ends up empty instead of keeping the
        // previous item.
        m_itemData = null;
        List<ItemData> wenshenData = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.WenshenData;
        // The first equipped item whose Pos equals this slot's id wins; later matches are ignored.
        for (int i = 0; i < wenshenData.Count; i++)
        {
            if (wenshenData[i].Pos == m_id)
            {
                m_itemData = wenshenData[i];
                break;
            }
        }

        WenshenContent wenshen = HolderManager.m_WenshenHolder.GetStaticInfo(m_id);
        if (wenshen != null)
        {
            // A slot opens once the level reaches its UnlockLevel. For example, UnlockLevel 20
            // with level 20 is unlocked, while level 19 shows the lock text.
            if (wenshen.UnlockLevel <= m_level)
            {
                spr_lock.SetActive(false);
                lab_lock.Text = string.Empty;
                tex_icon.SetActive(true);
                if (m_itemData != null)
                {
                    ItemContent itemContent = HolderManager.m_ItemHolder.GetStaticInfo(m_itemData.ItemID);
                    // If the item has no static entry, the icon and name keep whatever they showed
                    // before.
                    if (itemContent != null)
                    {                        
                        UITool.LoadIconTexture(tex_icon, itemContent.m_icon, eResType.ItemOrEquip, null);
                        // The name is followed by a level text inside a colour tag, which [22ff22]
                        // opens and [-] closes.
                        lab_name.Text = SingletonObject<WenshenManager>.GetInst().GetName(m_itemData) + "[22ff22] " + Common.GetTextS(7300003u, itemContent.Level) + "[-]";
                    }
                }
                else
                {
                    lab_name.Text = string.Empty;
                    // An unlocked but empty slot shows no icon texture and no name.
                    tex_icon.texture = null;
                }
            }
            else
            {
                spr_lock.SetActive(true);
                tex_icon.SetActive(false);
                lab_lock.Text = Common.GetTextS(7300002u, wenshen.UnlockLevel);
                lab_name.Text = string.Empty;
            }
        }
    }

    /// <summary>
    /// Each click moves the slot to the next candidate in a fixed order. After the last candidate
    /// it clears the slot, so repeated clicks cycle through the fitting items and back to empty.
    /// </summary>
    private void OnClickIcon(CUITexture texture)
    {        
        List<ItemData> itemData = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ItemData;
        List<ItemData> wenshenData = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.WenshenData;
        List<ItemData> canEquip = new List<ItemData>();
        bool isEquiped = false;
        for (int i = 0; i < itemData.Count; i++)
        {
            int id = itemData[i].ItemID;
            // Item IDs whose quotient by 10000000 is 3 are skipped; for example, 30000005 /
            // 10000000 = 3.
            if (id / 10000000 == 3)
            {
                continue;
            }
            ItemContent itemContent = HolderManager.m_ItemHolder.GetStaticInfo(id);
            // Only items whose static Sort is 12 are considered.
            if (itemContent != null && itemContent.Sort == 12)
            {
                isEquiped = false;
                // An item counts as equipped when any equipped entry in any slot shares its
                // ItemID, so every copy of that ItemID is left out.
                for (int j = 0; j < wenshenData.Count; j++)
                {
                    if (wenshenData[j].ItemID == id)
                    {
                        isEquiped = true;
                        break;
                    }
                }

                if (!isEquiped)
                {
                    // Grid type 0 accepts item levels 1 to 3, type 1 only level 4, and type 2 only
                    // level 5; any other grid type gets no candidates.
                    if (m_gridType == 0)
                    {
                        if (itemContent.Level == 1 || itemContent.Level == 2 || itemContent.Level == 3)
                        {
                            canEquip.Add(itemData[i]);
                        }
                    }
                    else if (m_gridType == 1)
                    {
                        if (itemContent.Level == 4)
                        {
                            canEquip.Add(itemData[i]);
                        }
                    }
                    else if (m_gridType == 2)
                    {
                        if (itemContent.Level == 5)
                        {
                            canEquip.Add(itemData[i]);
                        }
                    }
                }
            }
        }

        // Orders candidates by ItemID, then by gameDataStr, giving the fixed order that the loop
        // below walks through.
        canEquip.Sort((A, B) =>
        {            
            if (A.ItemID < B.ItemID)
            {
                return -1;
            }
            else if (B.ItemID < A.ItemID)
            {
                return 1;
            }
            return A.gameDataStr.CompareTo(B.gameDataStr);
        });

        isEquiped = false;
        // With an item equipped, the first candidate after it in that order is taken. For example,
        // with candidates 101 and 110 and 105 equipped, 110 is taken; with 110 equipped, none
        // qualifies. With nothing equipped, the first candidate is taken.
        for (int i = 0; i < canEquip.Count; i++)
        {
            if (m_itemData != null)
            {
                if (((canEquip[i].ItemID == m_itemData.ItemID && (canEquip[i].gameDataStr.CompareTo(m_itemData.gameDataStr) > 0))
                    || (canEquip[i].ItemID > m_itemData.ItemID)))
                {
                    SingletonObject<WenshenManager>.GetInst().EquipWenshen(canEquip[i], m_id);
                    SingletonObject<CMusicManager>.GetInst().CreateUISound(1182u);
                    // Redraws at once so the slot shows the newly equipped item.
                    InitData();
                    isEquiped = true;
                    break;
                }
            }
            else
            {
                SingletonObject<WenshenManager>.GetInst().EquipWenshen(canEquip[i], m_id);
                SingletonObject<CMusicManager>.GetInst().CreateUISound(1182u);
                InitData();
                isEquiped = true;
                break;
            }
        }

        // If no later candidate exists, or there are no candidates at all, the slot is emptied by
        // equipping null, so the next click starts again from the first candidate.
        if (!isEquiped)
        {
            SingletonObject<WenshenManager>.GetInst().EquipWenshen(null, m_id);
            SingletonObject<CMusicManager>.GetInst().CreateUISound(1182u);
            InitData();
        }

    }
}
