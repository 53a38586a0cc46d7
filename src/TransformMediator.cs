/*
 * Runs a three-into-one transform: the player fills slots 0 to 2 from the embedded
 * TransformBagPanel, slot 3 shows the result, and m_transferItemDict maps each filled slot to its
 * selection. CheckMaterial enables the compose button only when all three slots are filled and
 * gold covers the price. Composing asks TransformManager for a result and plays a success effect;
 * after that effect's duration a second effect reveals the new item in slot 3 and shows the
 * collected awards. With the multi checkbox on, Update keeps composing with the recorded item ids
 * once per frame until the manager reports failure or the player cancels.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TransformMediator : ResourceMediator
{
    public static TransformMediator GetInst() { return SingletonObject<TransformMediator>.GetInst(); }
    private TransformBagPanel m_jewelBagPanel;
    private CButton btn_back;
    private CButton btn_hecheng;
    private CLabel lab_price;
    private CButton btn_explain;
    private CCheckbox checkbox_multi;
    private CButton btn_record;
    /// <summary>
    /// Keys 0 to 2 are material slots and key 3 the displayed result; only SetItem adds or removes
    /// single entries, and Reuse clears them all.
    /// </summary>
    private Dictionary<int, TransformSelect> m_transferItemDict = new Dictionary<int, TransformSelect>();

    /// <summary>
    /// These three arrays share the slot numbers 0 to 3 used as dictionary keys.
    /// </summary>
    private CUITexture[] tex_jewel;

    private CSprite[] spr_center;
    private CSprite[] spr_quality;
    private ItemData m_newItemData;
    /// <summary>
    /// ItemIDs of the materials from the last compose click; multi mode repeats with these.
    /// </summary>
    private List<int> m_recordItemList = new List<int>();
    private bool m_bMultiing = false;
    private GameObject obj_multi;
    private CLabel lab_multi_tip;
    /// <summary>
    /// Awards from the current compose and its multi repeats, merged by item id.
    /// </summary>
    private List<TransformAward> m_getAwardItemList = new List<TransformAward>();
    private CProgressBar bar_process;
    private CButton btn_cancelMulti;
    private Timer m_multiTimer;

    public TransformMediator()
        : base("panel_ui_transform", true, true, false, "component_item", "component_item_sort")
    {

    }

    protected override void AddEvent()
    {
        base.AddEvent();

        m_jewelBagPanel = new TransformBagPanel();
        m_jewelBagPanel.Init(this, panel, false);

        btn_back = panel.GetElementBase("(Button)back") as CButton;
        btn_back.SetClickDelegate(OnClickBack);

        btn_hecheng = panel.GetElementBase("(Button)hecheng") as CButton;
        btn_hecheng.SetClickDelegate(OnClickHecheng);

        lab_price = panel.GetElementBase("(Label)price") as CLabel;

        btn_explain = panel.GetElementBase("(Button)explain") as CButton;
        btn_explain.SetClickDelegate(OnClickExplain);

        checkbox_multi = panel.GetElementBase("(Toggle)multi") as CCheckbox;

        tex_jewel = new CUITexture[4];
        spr_center = new CSprite[4];
        spr_quality = new CSprite[4];
        for (int i = 0; i < 4; i++)
        {
            // Each slot texture stores its slot number as a string Index, which the click and
            // press handlers parse back.
            tex_jewel[i] = panel.GetElementBase("(Texture)jewel" + (i + 1).ToString()) as CUITexture;
            tex_jewel[i].Index = i.ToString();
            tex_jewel[i].SetClickDelegate(OnClickJewel);
            tex_jewel[i].SetDurationPressDelegate(OnPressJewel);
            tex_jewel[i].IntervalTime = 10000;
            tex_jewel[i].PressTime = 0.2f;

            spr_center[i] = panel.GetElementBase("(Sprite)center" + (i + 1).ToString()) as CSprite;
            spr_center[i].Index = i.ToString();

            spr_quality[i] = panel.GetElementBase("(Sprite)quality" + (i + 1).ToString()) as CSprite;
        }

        btn_record = panel.GetElementBase("(Button)peifangrecord") as CButton;
        btn_record.SetClickDelegate(OnClickRecord);

        obj_multi = panel.FindChild("center/process");
        lab_multi_tip = panel.GetElementBase("(Label)multiprocess") as CLabel;
        bar_process = panel.GetElementBase("(ProgressBar)multi") as CProgressBar;
        btn_cancelMulti = panel.GetElementBase("(Button)cancelmulti") as CButton;
        btn_cancelMulti.SetClickDelegate(OnClickCancel);

        m_multiTimer = new Timer();
    }

    private void OnClickRecord(CButton button)
    {
        // The blur is turned off before the rule panel opens.
        SingletonObject<ImageEffectManager>.GetInst().CloseEffect(eImageEffect.FastBlur);

        SingletonObject<TransformRuleMediator>.GetInst().Open();
    }

    /// <summary>
    /// Holding a filled slot shows that item's tip; releasing closes all three tip panels,
    /// whichever one was shown.
    /// </summary>
    private void OnPressJewel(CUITexture source, bool pressed)
    {
        if (pressed)
        {
            int index = Convert.ToInt32(source.Index);
            if (m_transferItemDict.ContainsKey(index))
            {
                SingletonObject<ItemTipMediator>.GetInst().SetItemInfo(m_transferItemDict[index].data, true);
            }
        }
        else
        {
            SingletonObject<ItemTipMediator>.GetInst().Close();
            SingletonObject<ItemTipsLeftMediator>.GetInst().Close();
            SingletonObject<ItemTipsRightMediator>.GetInst().Close();
        }
    }

    private void OnClickExplain(CButton button = null)
    {
        SingletonObject<RuleMediator>.GetInst().SetRule(Common.GetText(5800004));
    }

    private void OnClickCancel(CButton button)
    {
        // Only stops further repeats; awards already produced stay in m_getAwardItemList.
        m_bMultiing = false;
        obj_multi.SetActive(false);
    }

    /// <summary>
    /// Collects the selections, records their item ids for multi mode and asks TransformManager for
    /// a result. Each ItemData gets its slot as Pos, and sorting by Pos makes materialList[i] the
    /// item from slot i.
    /// </summary>
    private void OnClickHecheng(CButton button = null)
    {
        List<ItemData> materialList = new List<ItemData>();
        m_recordItemList.Clear();
        foreach (KeyValuePair<int, TransformSelect> each in m_transferItemDict)
        {
            if (each.Value != null)
            {
                each.Value.data.Pos = each.Key;
                materialList.Add(each.Value.data);

                m_recordItemList.Add(each.Value.data.ItemID);
            }
        }
        materialList.Sort((ItemData a,ItemData b)=> 
        {
            return a.Pos.CompareTo(b.Pos);
        });

        m_getAwardItemList.Clear();

        int resultState = 0;
        m_newItemData = SingletonObject<TransformManager>.GetInst().TransferItem(materialList, ref resultState);
        // Codes 1 and 2 return without a message, 3 and 4 show a red tip, and only 0 with a
        // non-null item counts as success; after 3 or 4 the slots stay filled.
        if (resultState == 1)
        {
            return;
        }
        else if (resultState == 2)
        {
            return;
        }
        else if (resultState == 3)
        {
            SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(5800003), Color.red);
        }
        else if (resultState == 4)
        {
            SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(2920004), Color.red);
        }
        else if (resultState == 0 && m_newItemData != null)
        {
            // The three material slots are cleared, which unlocks their bag elements, each gets
            // the success particle, and the bag updates the consumed materials and the new item.
            // Indexing materialList 0 to 2 relies on CheckMaterial enabling the button only when
            // all three slots are filled.
            for (int i = 0; i < 3; i++)
            {
                SetItem(i, null);
                spr_center[i].ReleaceParticle(eObjectDestroyType.Memory);
                spr_center[i].CreateParticle(10002701, LoadSuccessEffectCompleted, spr_center[i]);
                m_jewelBagPanel.SetItem(materialList[i]);
            }
            m_jewelBagPanel.SetItem(m_newItemData);
            AddTransformAward(m_newItemData.ItemID, m_newItemData.Quality, 1);
            if (checkbox_multi.IsChecked)
            {
                m_bMultiing = true;
                obj_multi.SetActive(true);
            }

            // The reveal waits for the success effect's configured Time; without a positive Time,
            // SuccessEffectOver is not scheduled and slot 3 stays empty.
            UIEffectContent effectContent = HolderManager.m_UIEffectHolder.GetStaticInfo(10002701);
            if (effectContent != null && effectContent.Time > 0)
            {
                SingletonObject<UnityCallBackManager>.GetInst().AddCallBack(effectContent.Time, SuccessEffectOver);
            }

            SingletonObject<CMusicManager>.GetInst().CreateUISound(2954);

            // Run again now that the slots are empty, which disables the compose button.
            CheckMaterial();
        }
    }

    public override void Update()
    {
        base.Update();

        // One transfer per frame with the recorded ids; a success with a null item only updates
        // the bar, and a failure ends the mode.
        if (m_bMultiing)
        {
            lab_multi_tip.Text = Common.GetText(5800013);

            ItemData itemData = null;
            bool bSuccess = SingletonObject<TransformManager>.GetInst().MultiTransfer(m_recordItemList, ref itemData);
            if (bSuccess)
            {
                if (itemData != null)
                {
                    AddTransformAward(itemData.ItemID, itemData.Quality, 1);
                    m_jewelBagPanel.Refresh();
                }
            }
            else
            {
                m_bMultiing = false;
                obj_multi.SetActive(false);
            }

            // The bar alternates between full and empty on even and odd frames.
            if (Time.frameCount % 2 == 0)
                bar_process.SetValue(1.0f);
            else
                bar_process.SetValue(0);
        }
    }

    /// <summary>
    /// An existing entry with the same id adds num; a new entry starts at 1 and keeps the quality
    /// of its first occurrence.
    /// </summary>
    private void AddTransformAward(int itemID, byte quality, int num)
    {
        bool isExist = false;
        for (int i = 0, len = m_getAwardItemList.Count; i < len; i++)
        {
            if (m_getAwardItemList[i].itemID == itemID)
            {
                m_getAwardItemList[i].num += num;
                isExist = true;
            }
        }

        if (!isExist)
        {
            TransformAward transformAward = new TransformAward();
            transformAward.itemID = itemID;
            transformAward.quality = quality;
            transformAward.num = 1;
            m_getAwardItemList.Add(transformAward);
        }

    }

    /// <summary>
    /// Places the success particle on centre sprites 0 to 2 at half scale, one depth above the
    /// sprite, and turns each by its slot index: 57.6, 178.86 and 297.14 degrees, about 120 apart.
    /// </summary>
    private void LoadSuccessEffectCompleted(params object[] args)
    {
        CSprite sprite = args[0] as CSprite;
        if (sprite != null && sprite.EffectObj != null && sprite.EffectObj.EffectObj != null)
        {
            UIParticleRenderQuquq particleRenderQuquq = sprite.EffectObj.EffectObj.GetComponent<UIParticleRenderQuquq>();
            if (particleRenderQuquq == null)
                particleRenderQuquq = sprite.EffectObj.EffectObj.AddComponent<UIParticleRenderQuquq>();
            particleRenderQuquq.Depth = sprite.Depth + 1;

            sprite.EffectObj.EffectObj.transform.localPosition = Vector3.zero;
            sprite.EffectObj.EffectObj.transform.localScale = new Vector3(0.5f, 0.5f, 1f);

            string sIndex = sprite.Index;
            if (sIndex.Equals("0"))
            {
                sprite.EffectObj.EffectObj.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 57.6f));
            }
            else if (sIndex.Equals("1"))
            {
                sprite.EffectObj.EffectObj.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 178.86f));
            }
            else if (sIndex.Equals("2"))
            {
                sprite.EffectObj.EffectObj.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 297.14f));
            }
        }
    }

    /// <summary>
    /// Scheduled after the success effect; starts the compose particle on the result slot and plays
    /// a sound.
    /// </summary>
    private void SuccessEffectOver(params object[] args)
    {
        tex_jewel[3].ReleaceParticle(eObjectDestroyType.Memory);
        tex_jewel[3].CreateParticle(10001601, LoadComposeEffectCompleted, tex_jewel[3]);

        SingletonObject<CMusicManager>.GetInst().CreateUISound(1303);
    }

    /// <summary>
    /// Ignores args and works on the result slot directly. It shows m_newItemData in slot 3 with no
    /// bag element, so clearing that slot later unlocks nothing, then shows one award popup per
    /// merged entry.
    /// </summary>
    private void LoadComposeEffectCompleted(params object[] args)
    {
        CUITexture texture = tex_jewel[3];
        if (texture != null && texture.EffectObj != null && texture.EffectObj.EffectObj != null)
        {
            UIParticleRenderQuquq particleRenderQuquq = texture.EffectObj.EffectObj.GetComponent<UIParticleRenderQuquq>();
            if (particleRenderQuquq == null)
                particleRenderQuquq = texture.EffectObj.EffectObj.AddComponent<UIParticleRenderQuquq>();
            particleRenderQuquq.Depth = texture.Depth + 1;

            texture.EffectObj.EffectObj.transform.localPosition = new Vector3(-0.28f, -0.78f, 0);
            texture.EffectObj.EffectObj.transform.rotation = Quaternion.Euler(new Vector3(0, 0, -6.2f));
            texture.EffectObj.EffectObj.transform.localScale = new Vector3(1, 1, 1);
        }

        if (m_newItemData != null)
        {
            TransformSelect transformSelect = new TransformSelect();
            transformSelect.selectElement = null;
            transformSelect.data = m_newItemData;
            SetItem(3, transformSelect);
        }

        for (int i = 0, len = m_getAwardItemList.Count; i < len; i++)
        {
            SingletonObject<HUDAwardMediator>.GetInst().ShowAward(m_getAwardItemList[i].itemID, m_getAwardItemList[i].quality, m_getAwardItemList[i].num);
        }
    }

    /// <summary>
    /// Clicking a filled slot empties it and rechecks the button; clicking an empty one does
    /// nothing.
    /// </summary>
    private void OnClickJewel(CUITexture texture = null)
    {
        int index = Convert.ToInt32(texture.Index);
        if (m_transferItemDict.ContainsKey(index))
        {
            SetItem(index, null);
            CheckMaterial();
        }

    }

    protected override void ResetLabelLanguage()
    {
        base.ResetLabelLanguage();

        Common.SetStaticLabel(panel, "(Label)odds", 5800001);

        Common.SetStaticLabel(panel, "(Label)hecheng", 5800002);

        Common.SetStaticLabel(panel, "(Label)multi", 5800005);

        btn_record.Text = Common.GetText(5800006);
        btn_cancelMulti.Text = Common.GetText(5800014);
    }

    /// <summary>
    /// Leaving the transform panel reopens the home main panel.
    /// </summary>
    private void OnClickBack(CButton button = null)
    {
        Close();
        SingletonObject<HomeMainMediator>.GetInst().Open(null);
    }

    /// <summary>
    /// Blurs what the orthographic UI camera renders while this panel is open.
    /// </summary>
    public override void OpenEffect()
    {
        Camera camera = SingletonObject<UIManager>.GetInst().GetCamera(eUICameraType.OrthographicOne);
        if (null != camera)
        {
            SingletonObject<ImageEffectManager>.GetInst().CreateImageEffect(new ImageEffectParamFastBlur(camera), 8);
        }
    }

    /// <summary>
    /// Places a bag element into the first free material slot and clears the result slot. It
    /// refuses when all three slots are full, or when the same stack, matched by gameDataStr,
    /// already fills as many slots as its Num; e.g. a stack of 2 already in two slots is refused.
    /// The bag locks the element only when this returns true.
    /// </summary>
    public bool SetSelectItem(ItemElement element)
    {
        if (element == null || element.packItemInfo == null)
            return false;
        ItemData info = element.packItemInfo;

        int emptyPos = GetEmptyPos();
        if (emptyPos == -1)
        {
            return false;
        }

        if (info == null)
        {
            return false;
        }

        int selectNum = 0;
        foreach (KeyValuePair<int, TransformSelect> each in m_transferItemDict)
        {
            if (each.Value.data != null && each.Value.data.gameDataStr == element.packItemInfo.gameDataStr && each.Key != 3)
            {
                selectNum++;
            }
        }

        if (selectNum >= element.packItemInfo.Num)
        {
            return false;
        }

        TransformSelect transformSelect = new TransformSelect();
        transformSelect.selectElement = element;
        transformSelect.data = info;
        SetItem(emptyPos, transformSelect);
        SetItem(3, null);

        CheckMaterial();

        return true;
    }

    public void SetCancelItem(ItemElement element)
    {
        if (element == null || element.packItemInfo == null)
            return;

        // The break is required: SetItem removes the entry, and continuing to enumerate a modified
        // Dictionary throws InvalidOperationException.
        foreach (KeyValuePair<int, TransformSelect> each in m_transferItemDict)
        {
            if (each.Value.selectElement == element)
            {
                SetItem(each.Key, null);
                CheckMaterial();
                break;
            }
        }
    }

    /// <summary>
    /// For a selection, icon and quality frame come from the equipment table when ItemID / 10000000
    /// is 3 and from the item table when it is 4; other categories change no visuals. Passing null
    /// clears the icon, resets the frame to entry 0, unlocks the bag element and removes the entry.
    /// </summary>
    private void SetItem(int pos, TransformSelect select)
    {
        if (select != null && select.data != null)
        {
            int itemID = select.data.ItemID;
            if (itemID / 10000000 == 3)
            {
                EquipContent equipContent = HolderManager.m_EquipHolder.GetStaticInfo(itemID);
                if (equipContent != null)
                {
                    UITool.LoadIconTexture(tex_jewel[pos], equipContent.ModelLoader.Icon, eResType.ItemOrEquip);
                }

                // Quality 1 maps to frame index 0 and quality 3 to 2; 0 or below is clamped to 0.
                int qualityValue = select.data.Quality - 1;
                qualityValue = qualityValue < 0 ? 0 : qualityValue;
                spr_quality[pos].spriteName = DEFINE.TRANSFORM_QUALITY_FLOOR[qualityValue];
            }
            else if (itemID / 10000000 == 4)
            {
                ItemContent itemContent = HolderManager.m_ItemHolder.GetStaticInfo(itemID);
                if (itemContent != null)
                {
                    UITool.LoadIconTexture(tex_jewel[pos], itemContent.m_icon, eResType.ItemOrEquip);

                    int qualityValue = itemContent.Quality - 1;
                    qualityValue = qualityValue < 0 ? 0 : qualityValue;
                    spr_quality[pos].spriteName = DEFINE.TRANSFORM_QUALITY_FLOOR[qualityValue];
                }
            }

            // If pos already has an entry, it is kept and only the visuals change.
            if (!m_transferItemDict.ContainsKey(pos))
            {
                m_transferItemDict.Add(pos, select);
            }
        }
        else
        {
            tex_jewel[pos].texture = null;
            spr_quality[pos].spriteName = DEFINE.TRANSFORM_QUALITY_FLOOR[0];

            if (m_transferItemDict.ContainsKey(pos))
            {
                if (m_transferItemDict[pos].selectElement != null)
                {
                    m_transferItemDict[pos].selectElement.SetSetectLock(false);
                }

                m_transferItemDict.Remove(pos);
            }
        }
    }

    /// <summary>
    /// Searches only slots 0 to 2, so the result slot never counts as free; returns -1 when all
    /// three are filled.
    /// </summary>
    private int GetEmptyPos()
    {
        for (int i = 0; i < 3; i++)
        {
            if (!m_transferItemDict.ContainsKey(i))
            {
                return i;
            }
        }

        return -1;
    }

    protected override void UpdatePanel()
    {
        base.UpdatePanel();

        // Every open starts from empty slots, multi mode off and a rebuilt bag, before the button
        // state is checked.
        OpenEffect();
        Reuse();

        if (m_jewelBagPanel != null)
        {
            m_jewelBagPanel.UpdatePanel();
        }
        CheckMaterial();

        spr_center[3].CreateParticle(10001101, LoadFazhenCompleted);
    }

    /// <summary>
    /// Places the particle one depth below centre sprite 3, so the sprite draws over it, at five
    /// times scale.
    /// </summary>
    private void LoadFazhenCompleted(params object[] args)
    {
        CSprite sprite = spr_center[3];
        if (sprite != null && sprite.EffectObj != null && sprite.EffectObj.EffectObj != null)
        {
            UIParticleRenderQuquq particleRenderQuquq = sprite.EffectObj.EffectObj.GetComponent<UIParticleRenderQuquq>();
            if (particleRenderQuquq == null)
                particleRenderQuquq = sprite.EffectObj.EffectObj.AddComponent<UIParticleRenderQuquq>();
            particleRenderQuquq.Depth = sprite.Depth - 1;

            sprite.EffectObj.EffectObj.transform.localPosition = new Vector3(10.17f, 5.6f, 0);
            sprite.EffectObj.EffectObj.transform.rotation = Quaternion.Euler(new Vector3(0, 0, -6.2f));
            sprite.EffectObj.EffectObj.transform.localScale = new Vector3(5f, 5f, 1);
        }
    }

    /// <summary>
    /// The bag's Close clears every select lock, so Reuse can empty the dictionary without
    /// unlocking each element.
    /// </summary>
    public override void Close(CButton source = null)
    {
        base.Close(source);
        SingletonObject<ImageEffectManager>.GetInst().CloseEffect(eImageEffect.FastBlur);

        if (m_jewelBagPanel != null)
        {
            m_jewelBagPanel.Close();
        }

        Reuse();
    }

    /// <summary>
    /// The player's gold must reach the price and GetEmptyPos must find no free slot. A price the
    /// player can't afford is wrapped in a red colour tag; e.g. price 500 with 300 gold shows red
    /// and disables the button. Returns the same flag.
    /// </summary>
    public bool CheckMaterial()
    {
        bool bFlag = true;

        int price = SingletonObject<TransformManager>.GetInst().TransformGold();
        if (SingletonObject<AvatarDataManager>.GetInst().ForverData.Gold < price)
        {
            lab_price.Text = "[ff2222]" + price + "[-]";
            bFlag = false;
        }
        else
        {
            lab_price.Text = price.ToString();
        }

        if (GetEmptyPos() != -1)
        {
            bFlag = false;
        }

        btn_hecheng.SetGrayscale(!bFlag);
        btn_hecheng.EnabledEvent(bFlag);

        return bFlag;
    }

    /// <summary>
    /// Resets all four slots, the selections, the centre particle and multi mode; bag elements are
    /// not unlocked here.
    /// </summary>
    private void Reuse()
    {
        for (int i = 0; i < 4; i++)
        {
            tex_jewel[i].texture = null;
            spr_quality[i].spriteName = DEFINE.TRANSFORM_QUALITY_FLOOR[0];
        }
        m_transferItemDict.Clear();
        spr_center[3].ReleaceParticle(eObjectDestroyType.Memory);

        checkbox_multi.IsChecked = false;
        m_recordItemList.Clear();
        m_bMultiing = false;
        obj_multi.SetActive(false);
    }
}
