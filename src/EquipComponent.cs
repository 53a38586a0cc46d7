/*
 * Draws an equipment or item slot and can animate it from a world position up to the top-left of
 * the screen. SetEquipInfo first undoes any grayscale, alpha, scale, tween and particle state left
 * by earlier calls or animations. It then fills the slot. Empty data shows a placeholder chosen by
 * equip type. An ID whose quotient by 10000000 is 3 goes through the equip holder, with jewel
 * socket, level and special marker. A quotient of 4 goes through the item holder and shows a
 * count. Rise starts a 0.6 s tween from the NPC's screen point, OnRiseFinished chains a 2 s tween
 * to the corner with a fade, and OnPickFinished then removes the panel from its parent.
 * GetUIPosition converts world points into UI coordinates for these tweens.
 */
using System;
using UnityEngine;

public class EquipComponent : BaseEquipComponent
{
    /// <summary>
    /// Jewel icon shown for a socketed jewel; spr_hole marks an empty socket.
    /// </summary>
    private CUITexture tex_jewel;
    private CSprite spr_hole;

    private BoxCollider m_boxCollider;
    /// <summary>
    /// Holds the latest position tween from Rise or OnRiseFinished. uiDropTweenAlpha likewise keeps
    /// only the last of the three fade tweens.
    /// </summary>
    private TweenPosition uiDropTweenPositoin;
    private TweenAlpha uiDropTweenAlpha;
    /// <summary>
    /// Marker shown when IsSpecial is 1 or 2.
    /// </summary>
    private CSprite spr_isMax;

    public EquipComponent(BaseMediator parentMediator, CDynamicComponent parentComponent, eEquipType equipType, eEquipPos equipPos)
        : base(parentMediator, parentComponent, equipType, equipPos, "(Button)equipcomponent")
    {
        tex_jewel = _panel.GetElementBase("(Texture)jewel") as CUITexture;
        spr_hole = _panel.GetElementBase("(Sprite)hole") as CSprite;
        m_boxCollider = btn_equip.ElementObj.GetComponent<BoxCollider>();
        spr_isMax = _panel.GetElementBase("(Sprite)animation") as CSprite;
    }

    public override void SetEquipInfo(ItemData data)
    {
        m_itemData = data;
        // Grayscale is cleared before the branches, because only the quotient-3 branch sets it
        // again from IsUnusualEquip.
        if (spr_quality != null) spr_quality.SetGrayscale(false);
        if (tex_icon != null) tex_icon.SetGrayscale(false);
        if (tex_quality_bg != null) tex_quality_bg.SetGrayscale(false);
        if (spr_defaultBg != null) spr_defaultBg.SetGrayscale(false);
        btn_equip.ReleaceParticle(eObjectDestroyType.Memory);
        // Alpha tweens started by OnRiseFinished are stopped and alpha is restored to 1. The
        // button scale, which Rise shrinks to 0.6, is put back to one. Together these make the
        // next draw start at full size and opacity.
        spr_quality.SetAlpha(1);
        TweenAlpha tweenAlpha = spr_quality.ElementObj.GetComponent<TweenAlpha>();
        if (tweenAlpha != null)
            tweenAlpha.enabled = false;
        tex_icon.SetAlpha(1);
        tweenAlpha = tex_icon.ElementObj.GetComponent<TweenAlpha>();
        if (tweenAlpha != null)
            tweenAlpha.enabled = false;
        tex_quality_bg.SetAlpha(1);
        tweenAlpha = tex_quality_bg.ElementObj.GetComponent<TweenAlpha>();
        if (tweenAlpha != null)
            tweenAlpha.enabled = false;
        btn_equip.ElementObj.transform.localScale = Vector3.one;

        // Position and scale tweens on the panel are turned off. The scale tween's from and to are
        // both set to one, so re-enabling it would leave the scale unchanged.
        TweenPosition tweenPosition = _panel.ElementObj.GetComponent<TweenPosition>();
        if (tweenPosition != null)
            tweenPosition.enabled = false;
        TweenScale tweenScale = _panel.ElementObj.GetComponent<TweenScale>();
        if (tweenScale != null)
        {
            tweenScale.from = Vector3.one;
            tweenScale.to = Vector3.one;
            tweenScale.enabled = false;
        }
        // Empty slot: the first quality floor entry, a type-specific placeholder, and no icon,
        // jewel, socket, marker or level text.
        if (data == null)
        {
            if (spr_quality != null)
            {
                spr_quality.SetActive(true);
                UITool.LoadSprite(spr_quality, "atlas_ui_singlegame", DEFINE.EQUIP_QULITY_ITEM_FROOL[0]);
            }
            if (tex_icon != null)
            {
                tex_icon.SetActive(false);
            }
            if (tex_quality_bg != null)
            {
                tex_quality_bg.SetActive(false);
            }
            if (spr_defaultBg != null)
            {
                spr_defaultBg.SetActive(true);
                // Head, Foot, Ring and Necklace show an opaque 71×74 placeholder. Hallows shows
                // its placeholder at half alpha, and HolidayEquip uses half alpha at 60×71. Other
                // types keep whatever sprite, alpha and size the background last had.
                switch (m_equipType)
                {
                    case eEquipType.Head:
                        UITool.LoadSprite(spr_defaultBg, "atlas_ui_singlegame", "floor_noitem_helm");
                        spr_defaultBg.SetAlpha(1);
                        spr_defaultBg.SetWidthHeight(71, 74);
                        break;
                    case eEquipType.Foot:
                        UITool.LoadSprite(spr_defaultBg, "atlas_ui_singlegame", "floor_noitem_shoe");
                        spr_defaultBg.SetAlpha(1);
                        spr_defaultBg.SetWidthHeight(71, 74);
                        break;
                    case eEquipType.Ring:
                        UITool.LoadSprite(spr_defaultBg, "atlas_ui_singlegame", "floor_noitem_ring");
                        spr_defaultBg.SetAlpha(1);
                        spr_defaultBg.SetWidthHeight(71, 74);
                        break;
                    case eEquipType.Necklace:
                        UITool.LoadSprite(spr_defaultBg, "atlas_ui_singlegame", "floor_noitem_necklace");
                        spr_defaultBg.SetAlpha(1);
                        spr_defaultBg.SetWidthHeight(71, 74);
                        break;
                    case eEquipType.Hallows:
                        UITool.LoadSprite(spr_defaultBg, "atlas_ui_singlegame", "stamp_daofeng");
                        spr_defaultBg.SetAlpha(0.5f);
                        spr_defaultBg.SetWidthHeight(71, 74);
                        break;
                    case eEquipType.HolidayEquip:
                        UITool.LoadSprite(spr_defaultBg, "atlas_ui_singlegame", "equip_lingdang");
                        spr_defaultBg.SetAlpha(0.5f);
                        spr_defaultBg.SetWidthHeight(60, 71);
                        break;
                }
            }
            if (spr_quality != null)
            {
                UITool.LoadSprite(spr_quality, "atlas_ui_singlegame", DEFINE.EQUIP_QULITY_ITEM_FROOL[0]);
            }
            if (lab_equipLevel != null)
            {
                lab_equipLevel.Text = string.Empty;
            }
            tex_jewel.SetActive(false);
            spr_hole.SetActive(false);
            spr_isMax.SetActive(false);
        }
        else
        {
            // The ID divided by 10000000 selects the source: 30000123 gives 3 and is read as
            // equipment, while 40000123 gives 4 and is read as a plain item. Any other quotient
            // changes nothing beyond the resets above.
            if (data.ItemID / 10000000 == 3)
            {
                EquipContent equip = HolderManager.m_EquipHolder.GetStaticInfo(data.ItemID);
                // Unknown equipment returns here with the reset state applied but the slot
                // contents not redrawn.
                if (equip == null)
                    return;
                // A non-zero HasHole means a socket. A known jewel shows its icon, JewelID 0 shows
                // the empty socket, and a non-zero JewelID with no static info leaves both
                // elements as they were. No socket hides both.
                if (data.HasHole != 0)
                {
                    int jewelID = data.JewelID;
                    if (jewelID != 0)
                    {
                        ItemContent jewel = HolderManager.m_ItemHolder.GetStaticInfo(jewelID);
                        if (jewel != null)
                        {
                            tex_jewel.SetActive(true);
                            spr_hole.SetActive(false);
                            UITool.LoadIconTexture(tex_jewel, jewel.m_icon, eResType.ItemOrEquip);
                        }
                    }
                    else
                    {
                        tex_jewel.SetActive(false);
                        spr_hole.SetActive(true);
                    }
                }
                else
                {
                    tex_jewel.SetActive(false);
                    spr_hole.SetActive(false);
                }
                if (spr_quality != null)
                {
                    spr_quality.SetActive(true);
                }
                if (tex_icon != null)
                {
                    tex_icon.SetActive(true);
                }
                if (tex_quality_bg != null)
                {
                    tex_quality_bg.SetActive(true);
                }
                if (spr_defaultBg != null)
                {
                    spr_defaultBg.SetActive(false);
                }
                if (spr_quality != null)
                {
                    // Quality is one-based and clamped below at index 0. A Quality past the table
                    // end skips the load and keeps the previous sprite: with a 5-entry table,
                    // Quality 5 uses index 4 and Quality 6 is skipped. The quality-icon lookup
                    // below follows the same rule.
                    if (data.Quality - 1 < DEFINE.EQUIP_QULITY_ITEM_FROOL.Length)
                    {
                        UITool.LoadSprite(spr_quality, "atlas_ui_singlegame", DEFINE.EQUIP_QULITY_ITEM_FROOL[(data.Quality - 1 < 0) ? 0 : (data.Quality - 1)]);
                    }
                }
                UITool.LoadIconTexture(tex_icon, equip.ModelLoader.Icon, eResType.ItemOrEquip);
                if (tex_quality_bg != null)
                {
                    if (data.Quality - 1 < DEFINE.EQUIP_QULITY_ITEM_ICON.Length)
                    {
                        UITool.LoadIconTexture(tex_quality_bg, DEFINE.EQUIP_QULITY_ITEM_ICON[(data.Quality - 1 < 0) ? 0 : (data.Quality - 1)], eResType.Public);
                    }
                }
                if (lab_equipLevel != null)
                {
                    // Equipment shows its level; for example, EquipLevel 12 gives "Lv. 12".
                    lab_equipLevel.Text = "Lv. " + data.EquipLevel.ToString();
                }
                // Equipment that ItemManager reports as unusual is drawn in grayscale across all
                // four elements.
                bool isUnusualEquip = SingletonObject<ItemManager>.GetInst().IsUnusualEquip(data);
                spr_quality.SetGrayscale(isUnusualEquip);
                tex_icon.SetGrayscale(isUnusualEquip);
                tex_quality_bg.SetGrayscale(isUnusualEquip);
                spr_defaultBg.SetGrayscale(isUnusualEquip);
                if (data.IsSpecial == 1 || data.IsSpecial == 2)
                {
                    spr_isMax.SetActive(true);
                }
                else
                {
                    spr_isMax.SetActive(false);
                }
            }
            else if (data.ItemID / 10000000 == 4)
            {
                // Plain items take quality and icon from the item holder rather than from
                // ItemData.Quality. They show no socket or marker and put the stack count in the
                // level label.
                ItemContent itemStaticInfo = HolderManager.m_ItemHolder.GetStaticInfo(data.ItemID);
                if (itemStaticInfo == null)
                    return;
                tex_jewel.SetActive(false);
                spr_hole.SetActive(false);

                if (spr_quality != null)
                {
                    spr_quality.SetActive(true);
                }
                if (tex_icon != null)
                {
                    tex_icon.SetActive(true);
                }
                if (tex_quality_bg != null)
                {
                    tex_quality_bg.SetActive(true);
                }
                if (spr_defaultBg != null)
                {
                    spr_defaultBg.SetActive(false);
                }
                if (spr_quality != null)
                {
                    if (itemStaticInfo.Quality - 1 < DEFINE.EQUIP_QULITY_ITEM_FROOL.Length)
                    {
                        UITool.LoadSprite(spr_quality, "atlas_ui_singlegame", DEFINE.EQUIP_QULITY_ITEM_FROOL[(itemStaticInfo.Quality - 1 < 0) ? 0 : (itemStaticInfo.Quality - 1)]);
                    }
                }
                UITool.LoadIconTexture(tex_icon, itemStaticInfo.m_icon, eResType.ItemOrEquip);
                if (tex_quality_bg != null)
                {
                    if (itemStaticInfo.Quality - 1 < DEFINE.EQUIP_QULITY_ITEM_ICON.Length)
                    {
                        UITool.LoadIconTexture(tex_quality_bg, DEFINE.EQUIP_QULITY_ITEM_ICON[(itemStaticInfo.Quality - 1 < 0) ? 0 : (itemStaticInfo.Quality - 1)], eResType.Public);
                    }
                }
                if (lab_equipLevel != null)
                {
                    lab_equipLevel.Text = data.Num.ToString();
                }
                spr_isMax.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Starts the drop animation. The target is Common.GetRayPosition of the avatar position,
    /// npcPosition and 3, plus a random 0 to 1 offset on x and z. The panel tweens there from the
    /// NPC's screen point in 0.6 s while the button is scaled to 0.6.
    /// </summary>
    public void Rise(Vector3 npcPosition)
    {
        Vector3 point = Common.GetRayPosition(SingletonObject<Avatar>.GetInst().GetObject().Position, npcPosition ,3 );
        Vector3 targetPosition = point + new Vector3(UnityEngine.Random.Range(0.0f, 1.0f), 0, UnityEngine.Random.Range(0.0f, 1.0f));
        Vector3 uiTargetPos = GetUIPosition(targetPosition);
        btn_equip.ElementObj.transform.localScale = new Vector3(0.6f, 0.6f, 0f);
        uiDropTweenPositoin = TweenPosition.Begin(this.PanelObj, 0.6f, uiTargetPos);
        uiDropTweenPositoin.from = GetUIPosition(npcPosition);
        uiDropTweenPositoin.animationCurve = AnimationCurveTool.BaseCurve(AnimationCurveTool.CurveBaseType.SubCurve);
        uiDropTweenPositoin.method = UITweener.Method.EaseOut;
        // The final true adds the callback as one-shot, so OnRiseFinished runs once for this
        // tween.
        EventDelegate.Add(uiDropTweenPositoin.onFinished, OnRiseFinished, true);
    }

    /// <summary>
    /// Sends the panel to the top-left corner over 2 s. The three fades wait 1 s and then last 1 s,
    /// so they reach alpha 0 as the move ends, and OnPickFinished follows.
    /// </summary>
    private void OnRiseFinished()
    {
        // Screen point (0, Screen.height) is the top-left corner. Against the 768-high reference
        // it always maps to y = 384; on 1920×1080 the rate is 1.40625, so x = -960 / 1.40625 ≈
        // -682.7.
        Vector3 pickPosition = new Vector3(0, Screen.height, 0);
        float rate = ((float)Screen.height / 768f);
        float targetX = (pickPosition.x - (Screen.width / 2f)) / rate;
        float targetY = (pickPosition.y - (Screen.height / 2f)) / rate;
        uiDropTweenPositoin = TweenPosition.Begin(this.PanelObj, 2f, new Vector3(targetX, targetY, 0));
        uiDropTweenPositoin.animationCurve = AnimationCurveTool.BaseCurve(AnimationCurveTool.CurveBaseType.AddCurve);
        uiDropTweenPositoin.method = UITweener.Method.EaseIn;
        EventDelegate.Add(uiDropTweenPositoin.onFinished, OnPickFinished, true);
        uiDropTweenAlpha = TweenAlpha.Begin(spr_quality.ElementObj, 1, 0);
        uiDropTweenAlpha.delay = 1;
        uiDropTweenAlpha.method = UITweener.Method.Linear;
        uiDropTweenAlpha = TweenAlpha.Begin(tex_icon.ElementObj, 1, 0);
        uiDropTweenAlpha.delay = 1;
        uiDropTweenAlpha.method = UITweener.Method.Linear;
        uiDropTweenAlpha = TweenAlpha.Begin(tex_quality_bg.ElementObj, 1, 0);
        uiDropTweenAlpha.delay = 1;
        uiDropTweenAlpha.method = UITweener.Method.Linear;
    }

    private void OnPickFinished()
    {
        m_parentComponent.RemoveItem(this._panel);
    }

    /// <summary>
    /// Converts a world point to UI units: screen pixels relative to the screen centre, divided by
    /// Screen.height / 768. On 1920×1080 the rate is 1.40625, so the screen centre gives (0, 0) and
    /// pixel (1920, 1080) gives about (682.7, 384).
    /// </summary>
    private Vector3 GetUIPosition(Vector3 worldPosition)
    {
        Vector3 pos = SingletonObject<CCamera>.GetInst().GetCamera().WorldToScreenPoint(worldPosition);
        float rate = ((float)Screen.height / 768f);
        float targetX = (pos.x - (Screen.width / 2f)) / rate;
        float targetY = (pos.y - (Screen.height / 2f)) / rate;
        return new Vector3(targetX, targetY, 0);
    }
}
