/*
 * Base for gift-purchase panels. AddEvent binds the back and pay buttons, two textures and three
 * title labels on the panel; UpdatePanel then starts a blur, loads two public textures and
 * rebuilds the pay button's particle effect and text. Back closes the panel, and pay does nothing
 * here, so subclasses override OnClickPay. Close stops the FastBlur effect that OpenEffect
 * started, and Release frees the same two texture names that UpdatePanel loaded, so the names in
 * both methods have to stay in step.
 */
using UnityEngine;

public class BaseGiftMediator : BaseMediator
{
    protected CButton btn_back;
    protected CButton btn_pay;
    protected CUITexture tex_title;
    protected CUITexture tex_avatar;
    protected CLabel lab_title1;
    protected CLabel lab_title2;
    protected CLabel lab_title3;

    /// <summary>
    /// Shop ID passed in by the subclass constructor and kept for subclasses, which use it for
    /// payment and shop-table lookups.
    /// </summary>
    protected int m_shopID;

    public BaseGiftMediator(string name, int shopID, string[] components = null)
        :base(name, components)
    {
        m_shopID = shopID;
    }

    protected override void AddEvent()
    {
        base.AddEvent();

        // Elements are fetched with an `as` cast, so the panel must hold each named element of the
        // right type; a missing one gives null and the SetClickDelegate that follows throws.
        btn_back = panel.GetElementBase(ElementName.Button + "back") as CButton;
        btn_back.SetClickDelegate(OnClickBack);

        tex_title = panel.GetElementBase(ElementName.Texture + "gifttitle") as CUITexture;
        tex_avatar = panel.GetElementBase(ElementName.Texture + "bg") as CUITexture;

        btn_pay = panel.GetElementBase(ElementName.Button + "pay") as CButton;
        btn_pay.SetClickDelegate(OnClickPay);

        lab_title1 = panel.GetElementBase(ElementName.Label + "title1") as CLabel;
        lab_title2 = panel.GetElementBase(ElementName.Label + "title2") as CLabel;
        lab_title3 = panel.GetElementBase(ElementName.Label + "title3") as CLabel;
    }

    protected virtual void OnClickBack(CButton button)
    {
        Close();
    }

    /// <summary>
    /// Empty on purpose at this level; a subclass that sells something overrides it.
    /// </summary>
    protected virtual void OnClickPay(CButton button)
    { }

    protected override void UpdatePanel()
    {
        base.UpdatePanel();

        OpenEffect();

        UITool.LoadIconTexture(tex_title, "floor_firstgift", eResType.Public);
        UITool.LoadIconTexture(tex_avatar, "icon_copy_nvshen", eResType.Public);

        // Any particle from an earlier UpdatePanel is released first, so each open leaves a single
        // effect on the pay button.
        btn_pay.ReleaceParticle(eObjectDestroyType.Memory);
        btn_pay.CreateParticle(10001201u, LoadEffectCompleted, null);
        btn_pay.Text = Common.GetText(4900019);
    }

    private void LoadEffectCompleted(params object[] args)
    {
        // The particle loads asynchronously, so the button or its effect object may already be
        // gone when this runs; every link of the chain is checked.
        if (btn_pay != null && btn_pay.EffectObj != null && btn_pay.EffectObj.EffectObj != null)
        {
            UIParticleRenderQuquq uiObjRender = btn_pay.EffectObj.EffectObj.GetComponent<UIParticleRenderQuquq>();
            if (uiObjRender == null)
            {
                uiObjRender = btn_pay.EffectObj.EffectObj.AddComponent<UIParticleRenderQuquq>();
            }
            // The render component is added only if missing, placed one depth below the pay
            // button, and the effect is stretched to 1.76 by 0.71.
            uiObjRender.Depth = btn_pay.Depth - 1;
            uiObjRender.enabled = true;
            btn_pay.EffectObj.EffectObj.transform.localScale = new Vector3(1.76f, 0.71f, 1);
        }
    }
    /// <summary>
    /// 打开窗口特效
    /// </summary>
    public override void OpenEffect()
    {
        Camera camera = SingletonObject<UIManager>.GetInst().GetCamera(eUICameraType.PerspectiveOne);
        if (null != camera)
        {
            // Blur is applied only when the perspective UI camera exists; without it the panel
            // opens with no blur.
            SingletonObject<ImageEffectManager>.GetInst().CreateImageEffect(new ImageEffectParamFastBlur(camera, 1, 3, 0.25f, false), 19);
        }
    }

    /// <summary>
    /// 关闭窗口特效
    /// </summary>
    public override void Close(CButton source = null)
    {
        base.Close(source);
        // The blur is closed by effect type, not by the instance OpenEffect created.
        SingletonObject<ImageEffectManager>.GetInst().CloseEffect(eImageEffect.FastBlur);
    }

    protected override void Release()
    {
        base.Release();
        // These names must match the LoadIconTexture calls in UpdatePanel.
        UITool.ReleaseTexture("floor_firstgift", eResType.Public);
        UITool.ReleaseTexture("icon_copy_nvshen", eResType.Public);
    }
}
