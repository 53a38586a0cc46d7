/*
 * Builds one tarot card in a tarot layout and runs its animated life cycle. The constructor
 * creates a "component_tarot" item at x=1024. SetBackground shows the card back and slides the
 * card into its slot, and OnTweenFinished then enables clicks and starts a bobbing loop. A click
 * spins the card edge-on, marks its TarotData entries as opened and sets group multipliers.
 * OnRotationFinished then shows the face and spins the card back, and OnRotation2Finished builds
 * the attribute rows and calls the mediator. The TarotData list is passed in by reference, so
 * IsOpen and Multiple changes made here are visible to anyone holding that list;
 * TarotAttrComponent renders one attribute line from one TarotData.
 */
using UnityEngine;
using System.Collections.Generic;

public class TarotComponent
{
    /// <summary>
    /// Rows created by SetAttr, one per matching TarotData; only Close empties this list, and
    /// UpdateMultiAttr reads it to know whether the face is built.
    /// </summary>
    List<TarotAttrComponent> m_attrList = new List<TarotAttrComponent>();
    CLabel label_name = null;

    CUITexture tex_icon = null;
    CSprite spr_side = null;
    CButton btn_item = null;
    CDynamicComponent m_attrComponent = null;
    /// <summary>
    /// Matched against TarotData.TarotID; several list entries may share this ID, and each one
    /// gives its own attribute row.
    /// </summary>
    int m_nTarotID = -1;
    CLabel label_open = null;
    /// <summary>
    /// Slot number that drives layout and timing: x = m_index*310, slide delay m_index*0.2s, bob
    /// delay m_index*0.5s. For index 2 that is x=620, 0.4s and 1.0s.
    /// </summary>
    int m_index = -1;
    CPanel m_panel = null;
    /// <summary>
    /// Click gate: set true only when the slide-in tween finishes, and cleared as soon as a flip
    /// starts so that clicks during the flip are ignored.
    /// </summary>
    bool m_tweenPositionFinished = false;
    /// <summary>
    /// The caller's list, not a copy; OnClickItem writes IsOpen and Multiple into its entries.
    /// </summary>
    List<TarotData> m_tarotList = null;
    TarotMediator m_parentMediator = null;

    public TarotComponent(TarotMediator mediator, CDynamicComponent tarotComponent, int index, int nTarotID, List<TarotData> tarotList)
    {
        m_panel = tarotComponent.AddItem("component_tarot");
        // Starts at x=1024, the same point the slide-in tween in SetBackground starts from.
        m_panel.ElementObj.transform.localPosition = new Vector3(1024.0f, 0.0f, 0.0f);
        label_name = m_panel.GetElementBase("(Label)name") as CLabel;
        tex_icon = m_panel.GetElementBase("(Texture)cardbg") as CUITexture;
        spr_side = m_panel.GetElementBase("(Sprite)side") as CSprite;
        label_open = m_panel.GetElementBase("(Label)open") as CLabel;
        m_attrComponent = m_panel.GetElementBase("(DynamicComponent2)attrcomponent") as CDynamicComponent;

        btn_item = m_panel.GetElementBase("(Button)tarotitem") as CButton;
        btn_item.SetClickDelegate(OnClickItem);


        m_nTarotID = nTarotID;
        m_index = index;
        m_tarotList = tarotList;
        m_tweenPositionFinished = false;
        m_parentMediator = mediator;

    }

    /// <summary>
    /// Creates a TarotAttrComponent for every TarotData entry with this card's ID, then lays the
    /// rows out and applies the multiplier highlight. It does nothing if the prefab has no
    /// attribute container.
    /// </summary>
    public void SetAttr()
    {
        if (m_attrComponent == null)
        {
            return;
        }

        m_attrComponent.ClearItem();
        foreach (TarotData data in m_tarotList)
        {
            if (data.TarotID == m_nTarotID)
            {
                TarotAttrComponent component = new TarotAttrComponent(m_attrComponent, data);
                m_attrList.Add(component);
            }
        }
        // Positions the new rows immediately instead of waiting for the layout's own update.
        m_attrComponent.RepositionNow();

        UpdateMultiAttr();
    }

    /// <summary>
    /// Runs only once rows exist, meaning the face has been built. If any entry for this card has
    /// Multiple above 1, every row's text is rebuilt so that it shows the multiplied value, and a
    /// particle effect is attached to the icon.
    /// </summary>
    public void UpdateMultiAttr()
    {
        if (m_attrList.Count == 0)
        {
            return;
        }

        bool bMultiAttr = false;
        foreach (TarotData data in m_tarotList)
        {
            if (data.Multiple > 1 && data.TarotID == m_nTarotID)
            {
                bMultiAttr = true;
            }
        }

        if (bMultiAttr)
        {
            foreach (TarotAttrComponent attrcomponent in m_attrList)
            {
                attrcomponent.SetAttr();
            }

            // Any existing effect is released first, so repeated calls leave a single effect on
            // the icon.
            if(tex_icon.EffectObj != null && tex_icon.EffectObj.EffectObj != null)
                tex_icon.ReleaceParticle();

            tex_icon.CreateParticle(10002710, OnLoadEffect);
        }
    }

    /// <summary>
    /// Load callback for the particle: stretches the effect to the card's proportions and gives it
    /// a render depth one above the icon, adding the depth component if the effect lacks it.
    /// </summary>
    void OnLoadEffect(params object[] args)
    {
        if(tex_icon.EffectObj != null && tex_icon.EffectObj.EffectObj != null)
        {
            tex_icon.EffectObj.EffectObj.transform.localScale = new Vector3(0.98f, 1.21f, 0f);

            UIParticleRenderQuquq q = tex_icon.EffectObj.EffectObj.GetComponent<UIParticleRenderQuquq>();
            if (q == null) q = tex_icon.EffectObj.EffectObj.AddComponent<UIParticleRenderQuquq>();
            q.Depth = tex_icon.Depth + 1;
        }

    }

    /// <summary>
    /// Shows the card face. For groups below 100 the name gets a suffix, text 2500004 in red for
    /// inverted cards or 2500003 in green otherwise; groups of 100 and above show the plain name.
    /// It returns early, leaving the back showing, if there is no static info for the ID.
    /// </summary>
    public void SetTarotInfo()
    {
        TarotContent info = HolderManager.m_TarotHolder.GetStaticInfo(m_nTarotID);
        if (info == null)
        {
            return;
        }

        if(info.CardGroup < 100)
        {
            if (info.Isinvert == true)
            {
                label_name.Text = Common.GetText(info.Name) + "([ff2222]" + Common.GetText(2500004) + "[-])";

            }
            else
            {
                label_name.Text = Common.GetText(info.Name) + "([22ff22]" + Common.GetText(2500003) + "[-])";
            }
        }
        else
        {
            label_name.Text = Common.GetText(info.Name);
        }

        label_open.SetActive(false);
        // Showing the side sprite is what marks the card as face-up for IsBackGround.
        spr_side.SetActive(true);


        UITool.LoadIconTexture(tex_icon, info.Icon, eResType.Tarot);

        if (info.Isinvert == true)
        {
            // An inverted card's icon is mirrored vertically with a y scale of -1.
            tex_icon.ElementObj.transform.localScale = new Vector3(1, -1, 1);
        }
        else
        {
            tex_icon.ElementObj.transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Puts the card back to face-down: loads the back texture, hides the side sprite, clears the
    /// name and rows, sets the open prompt, then restarts the slide-in from x=1024.
    /// </summary>
    public void SetBackground(bool bOpen)
    {
        UITool.LoadIconTexture(tex_icon, "floor_card_back", eResType.Public);
        spr_side.SetActive(false);
        label_name.Text = string.Empty;

        if (m_attrComponent != null)
        {
            m_attrComponent.ClearItem();
        }


        SetCanOpen(bOpen);

        m_panel.ElementObj.transform.localPosition = new Vector3(1024.0f, 0.0f, 0.0f);
        // Undoes a y scale of -1 left by an inverted face shown earlier.
        tex_icon.ElementObj.transform.localScale = Vector3.one;

        // Example: index 3 waits 0.6s, then eases from x=1024 to x=930 over 0.6s.
        TweenPosition tweenposition = TweenPosition.Begin(m_panel.ElementObj, 0.6f, new Vector3(m_index * 310, 0.0f, 0.0f));
        tweenposition.from = new Vector3(1024.0f, 0.0f, 0.0f);
        tweenposition.delay = m_index * 0.2f;
        tweenposition.method = UITweener.Method.EaseIn;
        tweenposition.ignoreTimeScale = false;
        tweenposition.animationCurve = AnimationCurveTool.BaseCurve(AnimationCurveTool.CurveBaseType.SubCurve);
        // The slide finishing is the only place that enables clicks.
        EventDelegate.Add(tweenposition.onFinished, OnTweenFinished);

        TarotContent info = HolderManager.m_TarotHolder.GetStaticInfo(m_nTarotID);
        if (info != null)
        {
            // Loads the face icon ahead of the flip, so SetTarotInfo can show it later.
            UITool.PreloadIconTexture(info.Icon, eResType.Tarot);
        }
    }

    /// <summary>
    /// Places the card directly in its slot with no slide and starts bobbing. It does not set the
    /// click gate, so clicks stay blocked unless an earlier slide finished.
    /// </summary>
    public void SetPosition()
    {
        m_panel.ElementObj.transform.localPosition = new Vector3(m_index * 310, 0.0f, 0.0f);
        PingPong();
    }

    private void OnTweenFinished()
    {
        m_tweenPositionFinished = true;
        PingPong();
    }

    /// <summary>
    /// Bobs the card 8 units down and back, 2s per leg, in an endless ping-pong. The target is
    /// taken from the current position, so the card must already sit in its slot; staggering the
    /// delay by index keeps the cards out of phase.
    /// </summary>
    private void PingPong()
    {
        TweenPosition tweenposition = TweenPosition.Begin(m_panel.ElementObj, 2.0f, m_panel.ElementObj.transform.localPosition - Vector3.up * 8.0f);
        tweenposition.delay = m_index * 0.5f;
        tweenposition.method = UITweener.Method.EaseIn;
        tweenposition.animationCurve = AnimationCurveTool.BaseCurve(AnimationCurveTool.CurveBaseType.SubCurve);
        tweenposition.style = UITweener.Style.PingPong;
    }

    /// <summary>
    /// A flip starts only after the slide has finished and while the pulsing open prompt is
    /// visible, which SetCanOpen controls.
    /// </summary>
    public void OnClickItem(CButton button)
    {
        if (m_tweenPositionFinished == false)
        {
            return;
        }

        if (label_open.IsActive() == false)
        {
            return;
        }

        // First half of the flip, turning Y from 0 to 90 degrees over 0.3s; the face is swapped in
        // OnRotationFinished while the card is edge-on.
        TweenRotation rotation = TweenRotation.Begin(m_panel.ElementObj, 0.3f, Quaternion.Euler(new Vector3(0.0f, 90.0f, 0.0f)));
        rotation.from = Vector3.zero;
        rotation.method = UITweener.Method.Linear;
        EventDelegate.Add(rotation.onFinished, OnRotationFinished);

        m_tweenPositionFinished = false;

        //判读是不是阴阳双生,如果是那么检测有没有全部翻开然后其他的卡片翻转然后布阵完成
        TarotContent tarotcontent = HolderManager.m_TarotHolder.GetStaticInfo(m_nTarotID);
        if (tarotcontent == null)
        {
            return;
        }

        // opened_tarotList gathers every opened entry in this card's group, but only for groups of
        // 100 and above; opened_tarotInfo holds the distinct IDs among them.
        List<TarotData> opened_tarotList = new List<TarotData>();
        List<int> opened_tarotInfo = new List<int>();
        foreach (TarotData data in m_tarotList)
        {
            if (data.TarotID == m_nTarotID)
            {
                // Marking comes before the group filters, so every entry of the clicked card is
                // marked open even when its group is below 100 or its static info is missing.
                data.IsOpen = 1;
            }
            TarotContent cur_tarotcontent = HolderManager.m_TarotHolder.GetStaticInfo(data.TarotID);
            if(cur_tarotcontent == null)
            {
                continue;
            }
            if(cur_tarotcontent.CardGroup != tarotcontent.CardGroup)
            {
                continue;
            }
            if(cur_tarotcontent.CardGroup < 100)
            {
                continue;
            }
            if(data.IsOpen != 1)
            {
                continue;
            }
            opened_tarotList.Add(data);
            if(opened_tarotInfo.Contains(data.TarotID) == false)
            {
                opened_tarotInfo.Add(data.TarotID);
            }
        }

        // The multiplier follows the number of distinct opened IDs in the group: with 3 every
        // entry gets Multiple 3, with 2 every entry gets 2, and with 1 Multiple is left unchanged.
        // Example: group 101 where card A, which has two entries, and card B are open gives 2
        // distinct IDs, so all three entries get Multiple 2.
        foreach(TarotData data in opened_tarotList)
        {
            if (opened_tarotInfo.Count == 3)
            {
                data.Multiple = 3;
            }
            else if (opened_tarotInfo.Count == 2)
            {
                data.Multiple = 2;
            }
        }

        SingletonObject<AvatarDataManager>.GetInst().UpdateAvatarCard();
    }

    /// <summary>
    /// Runs at 90 degrees: SetTarotInfo swaps in the face while the card is edge-on, then the card
    /// turns from 90 back to 0 over 0.3s.
    /// </summary>
    private void OnRotationFinished()
    {
        TweenRotation rotation = TweenRotation.Begin(m_panel.ElementObj, 0.3f, Quaternion.Euler(new Vector3(0.0f, 0.0f, 0.0f)));
        rotation.from = new Vector3(0.0f, 90.0f, 0.0f);
        rotation.method = UITweener.Method.Linear;

        SetTarotInfo();

        EventDelegate.Add(rotation.onFinished, OnRotation2Finished);
    }

    /// <summary>
    /// After the flip: builds this card's rows, lets the mediator refresh the multiplier display
    /// using the Multiple values written in OnClickItem, then reports this index through
    /// SetNextOpen.
    /// </summary>
    private void OnRotation2Finished()
    {
        SetAttr();
        m_parentMediator.UpdateMultiAttr();
        m_parentMediator.SetNextOpen(m_index);
    }

    /// <summary>
    /// Shows or hides the open prompt. When shown, its alpha pulses between 1 and 0 each second,
    /// and its visibility is the second condition OnClickItem checks.
    /// </summary>
    public void SetCanOpen(bool bOpen)
    {
        if (bOpen == true)
        {
            label_open.SetActive(true);

            TweenAlpha alpha = TweenAlpha.Begin(label_open.ElementObj, 1.0f, 0.0f);
            alpha.from = 1.0f;
            alpha.method = UITweener.Method.Linear;
            alpha.style = UITweener.Style.PingPong;

        }
        else
        {
            label_open.SetActive(false);
        }
    }

    /// <summary>
    /// Reads IsOpen from the first entry with this card's ID and returns false if the list has no
    /// such entry.
    /// </summary>
    public bool IsOpen()
    {
        foreach(TarotData data in m_tarotList)
        {
            if(data.TarotID == m_nTarotID)
            {
                return (data.IsOpen == 1);
            }
        }
        return false;
    }

    public bool IsBackGround()
    {
        // Face-down is taken from the side sprite, which SetBackground hides and SetTarotInfo
        // shows.
        return !spr_side.IsActive();
    }

    /// <summary>
    /// Tears down the card's content: clears the rows, releases the face texture for this ID and
    /// releases the icon's effect object.
    /// </summary>
    public void Close()
    {
        if (m_attrComponent != null)
        {
            m_attrComponent.ClearItem();
        }
        m_attrList.Clear();

        TarotContent info = HolderManager.m_TarotHolder.GetStaticInfo(m_nTarotID);
        if (info != null)
        {
            UITool.ReleaseTexture(info.Icon, eResType.Tarot);
        }

        if(tex_icon.EffectObj != null)
        {
            tex_icon.EffectObj.Release();
        }
    }
}
/// <summary>
/// One attribute line under a card; the label starts at alpha 0 and fades in over 0.2s when it is
/// created.
/// </summary>
public class TarotAttrComponent
{
    CLabel lab_attr = null;
    TarotData m_data = null;

    public TarotAttrComponent(CDynamicComponent parentComponent, TarotData data)
    {
        CPanel panel = parentComponent.AddItem("component_tarot_attr");
        lab_attr = panel.GetElementBase("(Label)attr") as CLabel;
        lab_attr.SetAlpha = 0.0f;
        TweenAlpha.Begin(lab_attr.ElementObj, 0.2f, 1.0f);

        m_data = data;
        SetAttr();
    }

    /// <summary>
    /// Chooses the label text by casting TarotType to eTarotEffectType. Most cases join a prefix
    /// text with GetValueStr; MonsterPoison and MonsterAddHP show text only, and an unlisted type
    /// leaves the label text unchanged.
    /// </summary>
    public void SetAttr()
    {
        switch ((eTarotEffectType)m_data.TarotType)
        {
            case eTarotEffectType.GetGold:
                lab_attr.Text = Common.GetText(2500026) + GetValueStr(m_data);
                break;
            case eTarotEffectType.GetExp:
                lab_attr.Text = Common.GetText(2500027) + GetValueStr(m_data);
                break;
            case eTarotEffectType.Attack:
                lab_attr.Text = Common.GetText(2000053) + GetValueStr(m_data);
                break;
            case eTarotEffectType.Defence:
                lab_attr.Text = Common.GetText(2000054) + GetValueStr(m_data);
                break;
            case eTarotEffectType.Binggo:
                lab_attr.Text = Common.GetText(2000055) + GetValueStr(m_data);
                break;
            case eTarotEffectType.BinggoDamage:
                lab_attr.Text = Common.GetText(2000056) + GetValueStr(m_data);
                break;
            case eTarotEffectType.HurtReduce:
                lab_attr.Text = Common.GetText(2000062) + GetValueStr(m_data);
                break;
            case eTarotEffectType.HurtAdd:
                lab_attr.Text = Common.GetText(2000063) + GetValueStr(m_data);
                break;
            case eTarotEffectType.Dodge:
                lab_attr.Text = Common.GetText(2000057) + GetValueStr(m_data);
                break;
            case eTarotEffectType.HpRecover:
                lab_attr.Text = Common.GetText(2000060) + GetValueStr(m_data);
                break;
            case eTarotEffectType.MpRecover:
                lab_attr.Text = Common.GetText(2000061) + GetValueStr(m_data);
                break;
            case eTarotEffectType.SuckBlood:
                lab_attr.Text = Common.GetText(2000065) + GetValueStr(m_data);
                break;
            case eTarotEffectType.DamageReturn:
                lab_attr.Text = Common.GetText(2000064) + GetValueStr(m_data);
                break;
            case eTarotEffectType.CdReduce:
                lab_attr.Text = Common.GetText(2500029) + GetValueStr(m_data);
                break;
            case eTarotEffectType.Strength:
                lab_attr.Text = Common.GetText(2000048) + GetValueStr(m_data);
                break;
            case eTarotEffectType.Agility:
                lab_attr.Text = Common.GetText(2000049) + GetValueStr(m_data);
                break;
            case eTarotEffectType.Intelligence:
                lab_attr.Text = Common.GetText(2000050) + GetValueStr(m_data);
                break;
            case eTarotEffectType.Lucky:
                lab_attr.Text = Common.GetText(2000067) + GetValueStr(m_data);
                break;
            case eTarotEffectType.AttackSpeed:
                lab_attr.Text = Common.GetText(2000059) + GetValueStr(m_data);
                break;
            case eTarotEffectType.MoveSpeed:
                lab_attr.Text = Common.GetText(2000058) + GetValueStr(m_data);
                break;
            case eTarotEffectType.AddSkillLevel:
{
                // Unlike GetValueStr, this case picks its green + or red - from the sign of
                // TarotValue rather than the invert flag, and appends unit text 2500012. Example:
                // TarotValue -1, Multiple 2 and bonus 0.5 give (int)(-3.0) = -3, shown as red -
                // then 3.
                double fMultiValue = SingletonObject<AvatarDataManager>.GetInst().CurrCharacterCard.GetAttr(EnumAttr.ATTR_TAROT_UP);
                if (m_data.TarotValue > 0)
                {
                    lab_attr.Text = Common.GetText(1500007) + " [22ff22]" + Common.GetText(2500007) + "[-] " + Mathf.Abs((int)(m_data.TarotValue * m_data.Multiple * (1.0f + fMultiValue))).ToString() + Common.GetText(2500012);
                }
                else
                {
                    lab_attr.Text = Common.GetText(1500007) + " [ff2222]" + Common.GetText(2500010) + "[-] " + Mathf.Abs((int)(m_data.TarotValue * m_data.Multiple * (1.0f + fMultiValue))).ToString() + Common.GetText(2500012);
                }
                break;
}
            case eTarotEffectType.RefreshPrice:
                lab_attr.Text = Common.GetText(2500013) + GetValueStr(m_data);
                break;
            case eTarotEffectType.DropNum:
                // This case ignores the ATTR_TAROT_UP bonus; TarotValue 2 with Multiple 3 shows 6,
                // and zero takes the red branch.
                if (m_data.TarotValue > 0)
                {
                    lab_attr.Text = Common.GetText(2500014) + " [22ff22]" + Common.GetText(2500007) + "[-] " + (m_data.TarotValue * m_data.Multiple).ToString();
                }
                else
                {
                    lab_attr.Text = Common.GetText(2500014) + " [ff2222]" + Common.GetText(2500010) + "[-] " + Mathf.Abs(m_data.TarotValue * m_data.Multiple).ToString();
                }
                break;
            case eTarotEffectType.ItemDropRate:
                lab_attr.Text = Common.GetText(2500040) + GetValueStr(m_data);
                break;
            case eTarotEffectType.MonsterMoveSpeed:
                lab_attr.Text = Common.GetText(2500030) + GetValueStr(m_data);
                break;
            case eTarotEffectType.MonsterAttack:
                lab_attr.Text = Common.GetText(2500031) + GetValueStr(m_data);
                break;
            case eTarotEffectType.MonsterDefence:
                lab_attr.Text = Common.GetText(2500032) + GetValueStr(m_data);
                break;
            case eTarotEffectType.MonsterPoison:
                lab_attr.Text = Common.GetText(2500015);
                break;
            case eTarotEffectType.MonsterAddHP:
                lab_attr.Text = Common.GetText(2500024);
                break;
            case eTarotEffectType.MonsterHP:
                lab_attr.Text = Common.GetText(2500016) + GetValueStr(m_data);
                break;
            case eTarotEffectType.MonsterAttackSpeed:
                lab_attr.Text = Common.GetText(2500025) + GetValueStr(m_data);
                break;
            case eTarotEffectType.JewelOdds:
                lab_attr.Text = Common.GetText(2500033) + GetValueStr(m_data);
                break;
            case eTarotEffectType.EquipStrengthPrice:
                lab_attr.Text = Common.GetText(2500034) + GetValueStr(m_data);
                break;
            case eTarotEffectType.SkillLearnPrice:
                lab_attr.Text = Common.GetText(2500035) + GetValueStr(m_data);
                break;
            case eTarotEffectType.ShopItemPrice:
                lab_attr.Text = Common.GetText(2500036) + GetValueStr(m_data);
                break;
            case eTarotEffectType.SoldierPrice:
                lab_attr.Text = Common.GetText(2500037) + GetValueStr(m_data);
                break;
            case eTarotEffectType.LotteryPrice:
                lab_attr.Text = Common.GetText(2500038) + GetValueStr(m_data);
                break;
            case eTarotEffectType.SpaceEvent:    //2500041 时空事件
                lab_attr.Text = Common.GetText(2500041) + GetValueStr(m_data);
                break;
            case eTarotEffectType.TilianOdds:    //2500042 提炼概率
                 lab_attr.Text = Common.GetText(2500042) + GetValueStr(m_data);   
                 break;
            default:
                break;
        }
    }

    /// <summary>
    /// Formats a scaled value: nValue = (int)(TarotValue*Multiple*(1+bonus)), truncated toward
    /// zero. The colour comes from the card's invert flag, red when inverted and green otherwise,
    /// whatever the sign of the value. It returns an empty string when there is no static info.
    /// </summary>
    string GetValueStr(TarotData data)
    {
        TarotContent tarotcontent = HolderManager.m_TarotHolder.GetStaticInfo(data.TarotID);
        if (tarotcontent == null)
        {
            return string.Empty;
        }
        // The bonus is read from the current character card on every call, so the text reflects
        // the bonus at the time it is drawn.
        double fMultiValue = SingletonObject<AvatarDataManager>.GetInst().CurrCharacterCard.GetAttr(EnumAttr.ATTR_TAROT_UP);

        int nKey = data.TarotKey;   //百分比,绝对值,绝对值无+-
        int nValue = (int)(data.TarotValue * data.Multiple * (1.0f + fMultiValue));
        string str = string.Empty;

        string colorTag = string.Empty;

        if (tarotcontent.Isinvert == true)
        {
            colorTag = " [ff2222] ";
        }
        else
        {
            colorTag = " [22ff22] ";
        }
        // Keys 1 and 3 use increase or decrease words, and only key 1 adds %; key 2 uses +/- with
        // %. Any other key returns an empty string. Example: TarotValue 10, Multiple 2 and bonus
        // 0.25 give 25, so key 1 shows the increase word then 25%. A value of 0 falls into the
        // decrease or - branch because the test is > 0.
        if (nKey == 1)
        {
            if (nValue > 0)
            {
                str = colorTag + Common.GetText(2500018) + " [-] " + Mathf.Abs(nValue).ToString() + "%";    //2500018 增加
            }
            else
            {
                str = colorTag + Common.GetText(2500019) + " [-] " + Mathf.Abs(nValue).ToString() + "%";    //2500019 减少
            }
        }
        else if (nKey == 2)
        {
            if (nValue > 0)
            {
                str = colorTag + Common.GetText(2500007) + " [-] " + Mathf.Abs(nValue).ToString() + "%";   // 2500007 +
            }
            else
            {
                str = colorTag + Common.GetText(2500010) + " [-] " + Mathf.Abs(nValue).ToString() + "%";	    //2500010 -
            }
        }
        else if (nKey == 3)
        {
            if (nValue > 0)
            {
                str = colorTag + Common.GetText(2500018) + " [-] " + Mathf.Abs(nValue).ToString();  //2500018 增加
            }
            else
            {
                str = colorTag + Common.GetText(2500019) + " [-] " + Mathf.Abs(nValue).ToString();  //2500019减少
            }
        }

        return str;
    }	
}
