/*
 * Lets the player fill three fuwen slots, one per type, and activate the combination they form.
 * FuwenPanel.Init(mediator, panel) builds three FuwenInlayComponent slots with types 1 to 3.
 * Clicking a slot asks FuwenManager for the next fuwen of that type, redraws the slot and calls
 * back into CheckActive. CheckActive sends the three slot IDs to FuwenManager, which returns a
 * status and, by ref, the ID to activate; status 0 enables the active button. A successful
 * activation clears all slots through the private Init and plays an effect and a sound. The public
 * Init must run before UpdatePanel, CheckActive or any click, since those use the elements it
 * looks up.
 */
using UnityEngine;
using System.Collections.Generic;

public class FuwenInlayComponent
{
    private CButton btn_fuwen;
    private CSprite spr_quality;
    private CSprite spr_fuwenBg;
    private CUITexture tex_fuwen;

    private FuwenPanel m_parentMediator;
    private byte m_fuwenType; // 1:红 2：绿 3: 蓝
    private int m_itemID; // 当前镶嵌的符文id

    /// <summary>
    /// Adds one component_fuwen_inlay panel to the parent. The button keeps the shown item ID in
    /// Index as a string, which OnPressFuwen reads.
    /// </summary>
    public FuwenInlayComponent(FuwenPanel parentMediator, CDynamicComponent parent, byte fuwenType)
    {
        this.m_fuwenType = fuwenType;
        m_parentMediator = parentMediator;
        CPanel panel = parent.AddItem("component_fuwen_inlay") as CPanel;
        btn_fuwen = panel.GetElementBase("(Button)fuwen") as CButton;
        btn_fuwen.SetClickDelegate(OnClickFuwen);
        btn_fuwen.SetDurationPressDelegate(OnPressFuwen);
        btn_fuwen.IntervalTime = 10000;
        btn_fuwen.PressTime = 0.2f;
        spr_quality = panel.GetElementBase("(Sprite)qualitybg") as CSprite;
        spr_fuwenBg = panel.GetElementBase("(Sprite)fuwenbg") as CSprite;
        tex_fuwen = panel.GetElementBase("(Texture)fuwen") as CUITexture;
    }

    public int ItemID
    {
        get
        {
            return m_itemID;
        }
    }

    /// <summary>
    /// Holding the button shows a tip for a throwaway ItemData with that ID and Num 1. An empty
    /// Index, which SetInfo sets when the slot is cleared, or an ID of 0 shows nothing. Releasing
    /// closes the main tip and both side tips.
    /// </summary>
    private void OnPressFuwen(CButton source, bool pressed)
    {
        if(pressed)
        {
            if(string.IsNullOrEmpty(source.Index))
                return;
            int itemid = MyConvert.Convert.ToInt32(source.Index);
            if (itemid != 0)
            {
                ItemData data = new ItemData(string.Empty);
                data.ItemID = itemid;
                data.Num = 1;
                SingletonObject<ItemTipMediator>.GetInst().SetItemInfo(data, true);
            }
        }
        else
        {
            SingletonObject<ItemTipMediator>.GetInst().Close();
            SingletonObject<ItemTipsLeftMediator>.GetInst().Close();
            SingletonObject<ItemTipsRightMediator>.GetInst().Close();
        }
    }

    /// <summary>
    /// Stores the ID even when the holder has no static info for it; in that case the name, Index
    /// and texture are cleared. For example, SetInfo(0) empties the slot and ItemID then returns 0.
    /// </summary>
    public void SetInfo(int itemID)
    {
        m_itemID = itemID;
        ItemContent content = HolderManager.m_ItemHolder.GetStaticInfo(itemID);
        if (content != null)
        {
            btn_fuwen.Text = Common.GetText(content.Name);
            btn_fuwen.Index = itemID.ToString();
            UITool.LoadIconTexture(tex_fuwen, content.m_icon, eResType.ItemOrEquip , null, false);            
        }
        else
        {
            btn_fuwen.Index = string.Empty;
            btn_fuwen.Text = string.Empty;
            tex_fuwen.texture = null;
        }
        // Background and frame sprites follow the slot type on every call. A type outside Red,
        // Green and Blue keeps the previous sprite names.
        switch (m_fuwenType)
        {
            case (byte)FuwenType.Red:
                spr_fuwenBg.spriteName = "red_di";
                spr_quality.spriteName = "red_fuwen";
                break;
            case (byte)FuwenType.Green:
                spr_fuwenBg.spriteName = "green_di";
                spr_quality.spriteName = "green_fuwen";
                break;
            case (byte)FuwenType.Blue:
                spr_fuwenBg.spriteName = "blue_di";
                spr_quality.spriteName = "blue_fuwen";
                break;

        }
    }

    /// <summary>
    /// Cycles the slot: GetNextFuwen receives the type and the current ID, and its result becomes
    /// the new content before the parent re-checks the combination.
    /// </summary>
    private void OnClickFuwen(CButton button)
    {
        int equipItem = SingletonObject<FuwenManager>.GetInst().GetNextFuwen(m_fuwenType,m_itemID);
        SetInfo(equipItem);
        m_parentMediator.CheckActive();
    }
}

public class FuwenPanel
{
    /// <summary>
    /// Three slots in type order: index 0 has type 1, index 1 type 2 and index 2 type 3.
    /// CheckActive and Init index 0 to 2 directly.
    /// </summary>
    private readonly List<FuwenInlayComponent> m_fuwenList = new List<FuwenInlayComponent>();
    private CPanel m_panel;
    private PlayerInfoMediator m_parentMediator;
    private CDynamicComponent m_fuwenComponent;
    private CLabel lab_attr;
    private CButton btn_active;
    private CButton btn_fuwen;
    /// <summary>
    /// ID set by FuwenManager.CheckActive. A value of 0 means there is nothing to activate, and
    /// OnClickActive then does nothing.
    /// </summary>
    private int m_nCurrFuwenID = 0;

    public FuwenPanel()
    {

    }

    public void Init(PlayerInfoMediator parentMediator ,CPanel panel)
    {
        this.m_panel = panel;
        m_parentMediator = parentMediator;
        m_fuwenComponent = panel.GetElementBase("(DynamicComponent)fuwencomponent") as CDynamicComponent;
        lab_attr = panel.GetElementBase("(Label)fuwenattr") as CLabel;
        btn_active = panel.GetElementBase("(Button)fuwenactive") as CButton;
        btn_active.SetClickDelegate(OnClickActive);
        btn_fuwen = panel.GetElementBase("(Button)fuwenrecord") as CButton;
        btn_fuwen.SetClickDelegate(OnClickRecord);
        // Slot types are i + 1, giving 1, 2 and 3, which SetInfo's switch compares against the
        // FuwenType values cast to byte.
        for (int i = 0; i < 3; ++i )
        {
            FuwenInlayComponent component =  new FuwenInlayComponent(this ,m_fuwenComponent, (byte)(i + 1));
            m_fuwenList.Add(component);
        }
        // Lays out the three new slots in the dynamic component at once.
        m_fuwenComponent.RepositionNow();

    }

    private void OnClickActive(CButton button)
    {
        if(m_nCurrFuwenID != 0)
        {
            // Only a true result resets the slots and plays feedback; a false result leaves the
            // panel unchanged.
            bool bRet = SingletonObject<FuwenManager>.GetInst().ActiveFuwen(m_nCurrFuwenID);
            if(bRet)
            {
                Init();
                btn_fuwen.CreateParticle(10002701, onLoadActiveEffect);
                SingletonObject<CMusicManager>.GetInst().CreateUISound(2954);
            }
        }
    }

    /// <summary>
    /// Grayscale is the inverse of Enabled, so a disabled button also looks disabled.
    /// </summary>
    private void EnableAvtiveBtn(bool enable)
    {
        btn_active.Enabled = enable;
        btn_active.SetGrayscale(!enable);
    }

    private void OnClickRecord(CButton button)
    {
        // Turns off the fast blur image effect before opening the record view.
        SingletonObject<ImageEffectManager>.GetInst().CloseEffect(eImageEffect.FastBlur);
        SingletonObject<FuwenMediator>.GetInst().Open();
    }

    public void ResetLabelLanguage()
    {
        Common.SetStaticLabel(m_panel, "(Label)fuwentitle", 5500004);
        btn_active.Text = Common.GetText(5500005);
        btn_fuwen.Text = Common.GetText(5500006);
    }

    /// <summary>
    /// Clears all three slots, shows the default hint in white NGUI colour tags, disables
    /// activation and drops the effects on both buttons.
    /// </summary>
    private void Init()
    {
        for (int i = 0; i < 3; ++i)
        {
            m_fuwenList[i].SetInfo(0);
        }
        lab_attr.Text = "[ffffff]" + Common.GetText(5500007) + "[-]";
        EnableAvtiveBtn(false);

        btn_active.ReleaceParticle(eObjectDestroyType.Memory);
        btn_fuwen.ReleaceParticle(eObjectDestroyType.Memory);
    }

    /// <summary>
    /// Status 0 adds an effect to the active button and shows the combination's description. Status
    /// -2 shows the white default hint and -1 a yellow hint; both disable the button and drop its
    /// effect. Any other status changes nothing except m_nCurrFuwenID.
    /// </summary>
    public void CheckActive()
    {
        List<int> itemIDList = new List<int>();
        for (int i = 0; i < 3; ++i)
        {
            itemIDList.Add(m_fuwenList[i].ItemID);
        }

         // Reset first, so the ID from an earlier check is not kept unless the manager sets a new
         // one by ref.
         m_nCurrFuwenID = 0;
        int nRet = SingletonObject<FuwenManager>.GetInst().CheckActive(itemIDList , ref m_nCurrFuwenID);
        if (nRet == 0)
        {
            btn_active.CreateParticle(10001201, OnLoadEffect);
            lab_attr.Text = SingletonObject<FuwenManager>.GetInst().GetFuwenDescribe(m_nCurrFuwenID);
            EnableAvtiveBtn(true);
        }
        else if (nRet == -2)
        {
            btn_active.ReleaceParticle(eObjectDestroyType.Memory);
            EnableAvtiveBtn(false);
            lab_attr.Text = "[ffffff]" + Common.GetText(5500007) +"[-]";
        }
        else if (nRet == -1)
        {
            btn_active.ReleaceParticle(eObjectDestroyType.Memory);
            EnableAvtiveBtn(false);
            lab_attr.Text = "[ffff22]" + Common.GetText(5500010) + "[-]";
        }
    }

    /// <summary>
    /// Stretches the loaded effect to 1.9 × 0.64 around the active button and puts its particles
    /// one depth above that button.
    /// </summary>
    private void OnLoadEffect(params object[] args)
    {
        if (btn_active.EffectObj != null && btn_active.EffectObj.EffectObj != null)
        {
            btn_active.EffectObj.EffectObj.transform.localPosition = new Vector3(0.2f, -0.26f, 0);
            btn_active.EffectObj.EffectObj.transform.localScale = new Vector3(1.9f, 0.64f, 1);
            UIParticleRenderQuquq particle = btn_active.EffectObj.EffectObj.GetComponent<UIParticleRenderQuquq>();
            if (particle == null)
                particle = btn_active.EffectObj.EffectObj.AddComponent<UIParticleRenderQuquq>();
            particle.Depth = btn_active.Depth + 1;
        }
    }

    /// <summary>
    /// Places the activation effect on the record button at a fixed offset with a 56.37° rotation;
    /// its particle depth is the active button's depth plus one.
    /// </summary>
    private void onLoadActiveEffect(params object[] args)
    {
        if (btn_fuwen.EffectObj != null && btn_fuwen.EffectObj.EffectObj != null)
        {
            btn_fuwen.EffectObj.EffectObj.transform.localPosition = new Vector3(7.5f,373.97f,0);
            btn_fuwen.EffectObj.EffectObj.transform.localRotation = Quaternion.Euler(0,0,56.37f);
            btn_fuwen.EffectObj.EffectObj.transform.localScale = new Vector3(1 , 1 , 1);
            UIParticleRenderQuquq particle = btn_fuwen.EffectObj.EffectObj.GetComponent<UIParticleRenderQuquq>();
            if (particle == null)
                particle = btn_fuwen.EffectObj.EffectObj.AddComponent<UIParticleRenderQuquq>();
            particle.Depth = btn_active.Depth + 1;
            btn_fuwen.EffectObj.PlayOverRelease();
        }
    }

    /// <summary>
    /// Public entry that resets the panel to its empty state through the private Init.
    /// </summary>
    public void UpdatePanel()
    {
        Init();
    }

    public void Close()
    {
        
    }
}
