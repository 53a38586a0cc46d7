/*
 * Runs the full-screen equip panel. It lays out slot components from the slot static table, shows
 * the level, experience bar and attribute bonus, and offers a confirmed bulk consume of the
 * player's unlocked items. AddEvent binds the widgets first. UpdatePanel then loads the background
 * textures, blurs the orthographic UI camera, builds the slots with InitData and snaps the bar
 * with RefreshExp(true). After a confirmed consume, the bar animates, the slots are rebuilt and a
 * particle plays on the bar until a timed callback releases it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class WenshenMediator : BaseMediator
{
    private CButton btn_back;
    private CUITexture tex_titlebg;
    private CUITexture tex_bg;
    private CLabel lab_level;
    private CLabel lab_tip;
    private CLabel lab_soul;
    private CLabel lab_maxSoul;
    private CSprite spr_exp;
    private CBarMovement barMovement;
    private CLabel lab_exp;
    private CButton btn_xianji;
    private CDynamicComponent m_wenshenComponent;

    /// <summary>
    /// Eight ring positions for GridType 1 slots, drawn at scale 1; any GridType 1 entries beyond
    /// the eighth get no position and are not shown.
    /// </summary>
    private Vector3[] m_smallPos = new Vector3[]
    {
        new Vector3(0, 242.36f, 0),
        new Vector3(194.5f, 196.4f, 0),
        new Vector3(262.18f, 0.6f, 0),
        new Vector3(194.48f, -196.3f, 0),
        new Vector3(0.4f, -243.76f, 0),
        new Vector3(-195.2f, -197.15f, 0),
        new Vector3(-262.61f, -0.3f, 0),
        new Vector3(-195.8f, 195.7f, 0)
    };

    /// <summary>
    /// Four positions for GridType 2 slots, drawn at scale 0.75.
    /// </summary>
    public Vector3[] m_middlePos = new Vector3[]
    {
        new Vector3(-107.2f, 102.09f, 0),
        new Vector3(107.4f, 102.09f, 0),
        new Vector3(-107.2001f, -102f, 0),
        new Vector3(106.7f, -101.9998f, 0)
    };

    /// <summary>
    /// A single centre position for the GridType 3 slot, drawn at scale 1.1.
    /// </summary>
    public Vector3[] m_bigPos = new Vector3[]
    {
        new Vector3(0, 0, 0)
    };

    /// <summary>
    /// Handle returned when the particle release is scheduled; reset to 0 once ReleaseEffect runs.
    /// </summary>
    private uint m_uiCallbackIndex = 0;

    /// <summary>
    /// The base class receives the panel name and the prefab name used for every slot item.
    /// </summary>
    public WenshenMediator()
        : base("panel_ui_wenshen", new string[] { "component_wenshen" })
    {
    }

    protected override void AddEvent()
    {
        base.AddEvent();
        btn_back = panel.GetElementBase("(Button)back", true) as CButton;
        btn_back.SetClickDelegate(new ClickDelegate(OnClickBack));
        tex_titlebg = panel.GetElementBase("(Texture)texttipsbg", true) as CUITexture;
        tex_bg = panel.GetElementBase("(Texture)bg", true) as CUITexture;
        lab_level = panel.GetElementBase("(Label)level", true) as CLabel;
        lab_tip = panel.GetElementBase("(Label)tip", true) as CLabel;
        spr_exp = panel.GetElementBase("(Sprite)exp", true) as CSprite;
        // The bar movement animates the experience sprite and reports progress through
        // OnLuckyProgress.
        barMovement = spr_exp.ElementObj.AddComponent<CBarMovement>();
        barMovement.movementCallback = OnLuckyProgress;        
        lab_exp = panel.GetElementBase("(Label)exp", true) as CLabel;

        btn_xianji = panel.GetElementBase("(Button)xianji", true) as CButton;
        btn_xianji.SetClickDelegate(new ClickDelegate(OnClickXianji));
        
        lab_soul = panel.GetElementBase("(Label)soul", true) as CLabel;
        lab_maxSoul = panel.GetElementBase("(Label)maxsoul", true) as CLabel;

        m_wenshenComponent = panel.GetElementBase("(DynamicComponent)wenshencomponent", true) as CDynamicComponent;
    }

    /// <summary>
    /// Only the fill fraction is applied; the level argument is ignored.
    /// </summary>
    private void OnLuckyProgress(int level, float value)
    {
        spr_exp.SetFillAmount(value);
    }

    /// <summary>
    /// Asks for confirmation. On OK, it consumes every item whose static Sort is 12, skipping IDs
    /// whose quotient by 10000000 is 3 and items with IsLocked equal to 1. Cancelling does nothing.
    /// </summary>
    private void OnClickXianji(CButton button)
    {
        SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.okCancelButton, Common.GetText(7300006), 
            delegate(PopFrameMediator.ClickType clickType)
            {
                if (clickType == PopFrameMediator.ClickType.clickOk)
                {
                    List<ItemData> itemData = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ItemData;
                    List<ItemData> canXianji = new List<ItemData>();
                    for (int i = 0; i < itemData.Count; i++)
                    {
                        int id = itemData[i].ItemID;
                        if (id / 10000000 == 3)
                        {
                            continue;
                        }
                        ItemContent itemContent = HolderManager.m_ItemHolder.GetStaticInfo(id);
                        if (itemContent != null && itemContent.Sort == 12)
                        {
                            if (itemData[i].IsLocked == 1)
                            {
                                continue;
                            }

                            canXianji.Add(itemData[i]);
                        }
                    }

                    // With nothing to consume, only a tip is shown; no request, refresh or effect
                    // happens.
                    if (canXianji.Count > 0)
                    {
                        SingletonObject<WenshenManager>.GetInst().Xianji(canXianji);
                        // Passing false lets the bar animate toward the new experience instead of
                        // jumping.
                        RefreshExp(false);
                        // Rebuilds the slots so their lock states and the soul text reflect the
                        // values read after the consume.
                        InitData();
                        SingletonObject<CMusicManager>.GetInst().CreateUISound(1081u);
                        this.spr_exp.CreateParticle(10003701, this.LoadEffectCompleted);
                        UIEffectContent effectContent = HolderManager.m_UIEffectHolder.GetStaticInfo(10003701);
                        // The particle is released after the effect's configured Time by
                        // ReleaseEffect; the returned handle is stored in m_uiCallbackIndex.
                        this.m_uiCallbackIndex = SingletonObject<UnityCallBackManager>.GetInst().AddCallBack(effectContent.Time, ReleaseEffect);
                    }
                    else
                    {
                        Common.ShowTip(7300010, Color.white);
                    }
                }
            });
    }

    private void ReleaseEffect(params object[] args)
    {
        this.spr_exp.ReleaceParticle(eObjectDestroyType.Memory);
        this.m_uiCallbackIndex = 0;
    }

    private void LoadEffectCompleted(params object[] args)
    {
        // Both the wrapper and its inner object are checked, since either may be absent when the
        // load callback runs.
        if (this.spr_exp.EffectObj != null && this.spr_exp.EffectObj.EffectObj != null)
        {
            this.spr_exp.EffectObj.EffectObj.transform.localPosition = new Vector3(151.43f, -29, 0f);
        }
    }

    protected override void ResetLabelLanguage()
    {
        // The button text is set here rather than in AddEvent, so it follows each language reset.
        base.ResetLabelLanguage();
        Common.SetStaticLabel(panel, "(Label)choiceequip", 7300001);
        btn_xianji.Text = Common.GetText(7300005);        
    }

    protected override void UpdatePanel()
    {
        base.UpdatePanel();
        UITool.LoadIconTexture(tex_titlebg, "title_ration", eResType.Public, null);
        UITool.LoadIconTexture(tex_bg, "dragonspirit_floor", eResType.Public, null);
        // Blurs the orthographic UI camera behind the panel; Close turns the blur off again.
        this.OpenEffect();

        // Slots are built before the bar is set; true makes the bar jump straight to the current
        // experience.
        InitData();
        RefreshExp(true);
    }

    private void RefreshExp(bool immediate)
    {
        int level = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.WenshenLevel;
        int exp = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.WenshenExp;
        int maxExp = SingletonObject<WenshenManager>.GetInst().GetMaxExp();
        barMovement.SetSimpleExp(maxExp, exp, immediate);
        lab_level.Text = level.ToString();
        int attr = SingletonObject<WenshenManager>.GetInst().WenshenAttr();
        // The bonus is stored in hundredths of a percent, so 250 is shown as 2.5%.
        lab_tip.Text = Common.GetTextS(7300004u, (attr/100f) + "%");
        // At level 50 or higher, the counter reads Max and the consume button is hidden.
        if (level >= 50)
        {
            lab_exp.Text = "Max";
            btn_xianji.SetActive(false);
        }
        else
        {
            lab_exp.Text = exp + " / " + maxExp;
            btn_xianji.SetActive(true);
        }
    }

    private void InitData()
    {
        int level = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.WenshenLevel;
        // Slot ids are grouped by GridType, and entries with any other GridType are not shown.
        // Within a group, ids follow the dictionary's enumeration order, which decides which id
        // lands on which position.
        Dictionary<int, WenshenContent> wenshenDict = HolderManager.m_WenshenHolder.GetDict();
        List<int> smallWenshen = new List<int>();
        List<int> middleWenshen = new List<int>();
        List<int> bigWenshen = new List<int>();
        foreach (KeyValuePair<int, WenshenContent> pair in wenshenDict)
        {
            if (pair.Value.GridType == 1)
            {
                smallWenshen.Add(pair.Key);
            }
            else if (pair.Value.GridType == 2)
            {
                middleWenshen.Add(pair.Key);
            }
            else if (pair.Value.GridType == 3)
            {
                bigWenshen.Add(pair.Key);
            }
        }

        // Existing slot items are removed before rebuilding so repeated calls do not stack
        // duplicates.
        m_wenshenComponent.ClearItem();
        for (int i = 0; i < m_smallPos.Length; i++)
        {
            if (i < smallWenshen.Count)
            {
                // GridType 1, 2 and 3 map to the component's grid types 0, 1 and 2. The level is
                // cast to byte, so values above 255 wrap around.
                WenshenComponent wenshenComponent = new WenshenComponent(this.m_wenshenComponent, m_smallPos[i], 1f, "component_wenshen", smallWenshen[i], (byte)level, 0);
            }
        }

        for (int i = 0; i < m_middlePos.Length; i++)
        {
            if (i < middleWenshen.Count)
            {
                WenshenComponent wenshenComponent = new WenshenComponent(this.m_wenshenComponent, m_middlePos[i], 0.75f, "component_wenshen", middleWenshen[i], (byte)level, 1);
            }
        }

        for (int i = 0; i < m_bigPos.Length; i++)
        {
            if (i < bigWenshen.Count)
            {
                WenshenComponent wenshenComponent = new WenshenComponent(this.m_wenshenComponent, m_bigPos[i], 1.1f, "component_wenshen", bigWenshen[i], (byte)level, 2);
            }
        }
        lab_soul.Text = Common.GetTextS(7300015u, SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.WenshenSoul);
        lab_maxSoul.Text = Common.GetText(7300016);
    }

    public override void OpenEffect()
    {
        Camera orthographicOneCamera = SingletonObject<UIManager>.GetInst().GetCamera(eUICameraType.OrthographicOne);
        // The blur is only created when the orthographic camera exists.
        if (null != orthographicOneCamera)
        {
            SingletonObject<ImageEffectManager>.GetInst().CreateImageEffect(new ImageEffectParamFastBlur(orthographicOneCamera, 1, 3f, 0.25f, false, 0f, null, null), 8);
        }
    }


    public override void Close(CButton source = null)
    {
        // Closes the base panel first, then removes the blur added by OpenEffect, releases the
        // floor texture loaded in UpdatePanel and drops the slot items.
        base.Close(source);
        SingletonObject<ImageEffectManager>.GetInst().CloseEffect(eImageEffect.FastBlur);
        UITool.ReleaseTexture("dragonspirit_floor", eResType.Public);
        m_wenshenComponent.ClearItem();
    }

    private void OnClickBack(CButton button = null)
    {
        // Leaving this panel also reopens the home panel.
        this.Close();
        SingletonObject<HomeMainMediator>.GetInst().Open();
    }
}
