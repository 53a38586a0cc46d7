/*
 * Shows one equipment slot: the item's icon, plus either an empty-socket sprite or the icon of the
 * jewel set in it, and a tip while the icon is held. SetItem drives all of that from itemData,
 * which OnItemPress later reads. The background texture carries the effects: CreateParticle and
 * CreateTilianParticle start different effects whose load callbacks place them, and SetItem clears
 * any effect each time the slot changes.
 */
using System;
using UnityEngine;

public class HoleComponent 
{
    CUITexture tex_bg;

    CUITexture tex_item;

    CUITexture tex_jewel;

    CSprite spr_hole;

    /// <summary>
    /// scale multiplies the slot's local scale on every axis. The position is reset to the parent's
    /// origin so each added slot starts at the same spot.
    /// </summary>
    public HoleComponent(CDynamicComponent parent, TextrueClickDelegate OnClickItem, float scale = 1)
    {
        CPanel item = parent.AddItem("component_holeitem", true);
        item.ElementObj.transform.localPosition = Vector3.zero;
        item.ElementObj.transform.localScale = Vector3.one * scale;
        tex_bg = item.GetElementBase("(Texture)griditem") as CUITexture;
        UITool.LoadIconTexture(tex_bg, "floor_partnermelee_countdown", eResType.Public, null, false);
        tex_item = item.GetElementBase("(Texture)currItem") as CUITexture;
        tex_item.SetClickDelegate(OnClickItem);
        tex_item.SetDurationPressDelegate(OnItemPress);
        tex_item.IntervalTime = 10000.0f;
        tex_item.PressTime = 0.2f;
        tex_jewel = item.GetElementBase("(Texture)jewel") as CUITexture;
        spr_hole = item.GetElementBase("(Sprite)hole") as CSprite;
        // The socket sprite stays hidden until SetItem finds an empty socket.
        spr_hole.SetActive(false);
    }

    public ItemData itemData
    {
        get;
        set;
    }

    void OnItemPress(CUITexture texture, bool pressed)
    {
        if (pressed)
        {
            // With no item set, a press shows nothing, but the release branch still closes all
            // three tip views.
            if (itemData != null)
            {
                SingletonObject<ItemTipMediator>.GetInst().SetItemInfo(itemData, true, 0);
            }
        }
        else
        {
            SingletonObject<ItemTipMediator>.GetInst().Close(null);
            SingletonObject<ItemTipsLeftMediator>.GetInst().Close(null);
            SingletonObject<ItemTipsRightMediator>.GetInst().Close(null);
        }
    }

    public void SetItem(ItemData data)
    {
        itemData = data;
        tex_bg.ReleaceParticle(eObjectDestroyType.Memory);
        if (data == null)
        {
            tex_item.texture = null;
            spr_hole.SetActive(false);
            tex_jewel.SetActive(false);
        }
        else
        {    
            // If the equip info is missing, nothing below runs, so the icon, socket and jewel from
            // the previous item stay on screen while itemData already holds the new item.
            EquipContent content = HolderManager.m_EquipHolder.GetStaticInfo(data.ItemID);
            if (content != null)
            {
                UITool.LoadIconTexture(tex_item, content.ModelLoader.Icon, eResType.ItemOrEquip, null, true);
                // Only HasHole == 1 counts as socketed; any other value hides both the socket and
                // the jewel.
                if (data.HasHole == 1)
                {
                    int jewelID = data.JewelID;
                    if (jewelID != 0)
                    {
                        ItemContent itemContent = HolderManager.m_ItemHolder.GetStaticInfo(jewelID);
                        // When the jewel ID has no item info, the socket is still hidden and
                        // tex_jewel keeps whatever visibility it had before.
                        if (itemContent != null)
                        {
                            tex_jewel.SetActive(true);
                            UITool.LoadIconTexture(tex_jewel, itemContent.m_icon, eResType.ItemOrEquip, null, true);
                        }
                        spr_hole.SetActive(false);
                    }
                    else
                    {
                        spr_hole.SetActive(true);
                        tex_jewel.SetActive(false);
                    }
                }
                else
                {
                    spr_hole.SetActive(false);
                    tex_jewel.SetActive(false);
                }
            }
        }
    }

    public void CreateParticle()
    {
        tex_bg.CreateParticle(10000703, LoadCallback, new object[0]);
    }

    void LoadCallback(params object[] args)
    {
        if (tex_bg.EffectObj != null && tex_bg.EffectObj.EffectObj != null)
        {
            tex_bg.EffectObj.EffectObj.transform.localPosition = new Vector3(4.21f, -1.1f, 0.0f);

            // Hides one child of this effect's prefab if that path exists; a missing child is
            // ignored.
            Transform trans = tex_bg.EffectObj.EffectObj.transform.Find("xinguanqia_jingying/3_2");
            if (trans != null)
            {
                trans.gameObject.SetActive(false);
            }
        }
    }

    public void CreateTilianParticle()
    {
        tex_bg.CreateParticle(10002701, onLoadActiveEffect, new object[0]);
    }
    void onLoadActiveEffect(params object[] args)
    {
        if (tex_bg.EffectObj != null && tex_bg.EffectObj.EffectObj != null)
        {
            tex_bg.EffectObj.EffectObj.transform.localPosition = new Vector3(33.9f, 33.0f, 0.0f);
            tex_bg.EffectObj.EffectObj.transform.localRotation = Quaternion.Euler(0f, 0f, 334.69f);
            tex_bg.EffectObj.EffectObj.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            UIParticleRenderQuquq ui = tex_bg.EffectObj.EffectObj.GetComponent<UIParticleRenderQuquq>();
            if (ui == null)
            {
                ui = tex_bg.EffectObj.EffectObj.AddComponent<UIParticleRenderQuquq>();
            }
            // Sets the depth one above the background so the effect draws over the slot. The
            // component is added only when the prefab lacks it.
            ui.Depth = tex_bg.Depth + 1;
            tex_bg.EffectObj.PlayOverRelease();
        }
    }
}
