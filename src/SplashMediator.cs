/*
 * Drives the startup splash panel as a chain of alpha tweens. UpdatePanel loads the background,
 * puts in the splash logo once it arrives and fades the logo in. Each tween's onFinished callback
 * starts the next step: logo fade-out, filling the title and notice texts, notice fade-in, then
 * notice fade-out. The last step closes the panel, which releases the textures, and reports
 * completion to ResourceManager. Logo sizing, notice position and tip texts depend on the SDK
 * type.
 */
using UnityEngine;

//启动闪屏
public class SplashMediator : BaseMediator
{
    const float TextBeginTweenTime = 1f;//逐渐变亮的时间
    const float TextEndTweenTime = 1f;//逐渐变暗的时间

    CUITexture tex_bg;
    CUITexture tex_obvelor;
    CLabel lab_title;
    CLabel lab_content;
    Texture m_logoTex = null;

    GameObject m_noticeObj;
    UIPanel m_noticePanel;

    public SplashMediator() : base("panel_ui_splash", null) { }

    protected override void AddEvent()//添加事件
    {
        // These element lookups are cached once. UpdatePanel and every tween callback use them
        // without null checks.
        tex_bg = panel.GetElementBase("(Texture)bg") as CUITexture;//背景。
        tex_obvelor = panel.GetElementBase("(Texture)obvelor") as CUITexture;//logo。
        lab_title = panel.GetElementBase("(Label)title") as CLabel;//标题。
        lab_content = panel.GetElementBase("(Label)content") as CLabel;//内容。
        m_noticeObj = panel.FindChild("center/notice");
        m_noticePanel = m_noticeObj.GetComponent<UIPanel>();
    }

    protected override void UpdatePanel()
    {
        base.UpdatePanel();

        // The logo is loaded and sized in the background-load callback, while the fade-in below
        // starts right away on the logo element.
        UITool.LoadIconTexture(tex_bg, "moyubg", eResType.Public, (object[] args) =>
        {
            m_logoTex = Resources.Load("splash", typeof(Texture)) as Texture;
            tex_obvelor.texture = m_logoTex;
            // For the listed SDK types the logo is scaled to the screen width. For all others it
            // keeps the texture's own pixel size.
            if(SDKManager.GetInst().SDKType == eSDKType.Sougou||
                SDKManager.GetInst().SDKType == eSDKType.M4399||
                SDKManager.GetInst().SDKType == eSDKType.qihu360||
                SDKManager.GetInst().SDKType == eSDKType.ChongChong ||
                SDKManager.GetInst().SDKType == eSDKType.X7sy ||
				SDKManager.GetInst().SDKType == eSDKType.Anzhi ||
				SDKManager.GetInst().SDKType == eSDKType.Baidu)
            {
                AdjuestBgSize(m_logoTex);
            }
            else
            {
                tex_obvelor.MyTexture.width = m_logoTex.width;
                tex_obvelor.MyTexture.height = m_logoTex.height;
            }

        }, false);
        lab_title.SetActive(false);
        lab_content.SetActive(true);

        // Alpha is zeroed first, so the tween goes from invisible to fully visible over
        // TextBeginTweenTime.
        tex_obvelor.SetAlpha(0f);
        TweenAlpha tween = TweenAlpha.Begin(tex_obvelor.ElementObj, TextBeginTweenTime, 1);
        tween.from = 0f;
        tween.method = UITweener.Method.EaseInOut;
        tween.animationCurve = AnimationCurveTool.BaseCurve(AnimationCurveTool.CurveBaseType.SubCurve);
        EventDelegate.Add(tween.onFinished, OnTweenBeginFinished);

        // The notice group is centred for two SDK types and raised by 73.73 units for all others.
        if (SDKManager.GetInst().SDKType == eSDKType.Google||
            SDKManager.GetInst().SDKType == eSDKType.Google2)
        {
            m_noticeObj.transform.localPosition = new Vector3(0, 0, 0);
        }
        else
        {
            m_noticeObj.transform.localPosition = new Vector3(0, 73.73f, 0);
        }
    }

    /// <summary>
    /// 调整背景大小
    /// </summary>
    void AdjuestBgSize(Texture texture)
    {
        float x = 0f;
        if(tex_obvelor != null)
        {
            //设置正常尺寸大小Origin Width, Origin Height
            tex_obvelor.MyTexture.MakePixelPerfect();

            // With a local screen width of 1280, x is 1.25, so a 512×256 logo becomes 1280 wide
            // and 1024/512*256*1.25 = 640 high. The width matches the screen and the aspect ratio
            // is kept.
            x = GetScreenSize().x / 1024f;
            int w = Mathf.RoundToInt(1024f * x);
            int h = Mathf.RoundToInt(1024 / (float)texture.width * texture.height * x);
            tex_obvelor.MyTexture.width = w;
            tex_obvelor.MyTexture.height = h;
        }
    }
    /// <summary>
    /// 获取屏幕大小
    /// </summary>
    /// <returns></returns>
    Vector2 GetScreenSize()
    {
        GameObject root = panel.ElementObj.transform.root.gameObject;
        Vector2 screenSize = Vector2.one;
        // The full-screen scale is converted into the panel's local space, so it is in the same
        // units as the widget size. Without an AnchorCamera the result stays at (1,1).
        AnchorCamera cam = root.transform.Find("UICamera").GetComponent<AnchorCamera>();
        if(cam != null)
        {
            Vector3 scale = cam.GetFullScreenScale();
            scale = cam.WorldScaleToLoaclScale(panel.ElementObj.transform, scale);
            screenSize = new Vector2(scale.x, scale.y);
        }
        return screenSize;
    }

    //释放。
    public override void Close(CButton source = null)
    {
        base.Close(source);
        // Textures are released after the base close.
        ReleaseTexture();
    }

    /// <summary>
    /// 释放资源
    /// </summary>
    void ReleaseTexture()
    {
        UITool.ReleaseTexture("moyubg", eResType.Public);
        tex_obvelor.texture = null;
        // The element's reference is cleared first, then the texture from Resources.Load is
        // unloaded.
        Resources.UnloadAsset(m_logoTex);
        m_logoTex = null;
    }

    private void OnTweenBeginFinished()//logo逐渐变亮后调用。
    {
        TweenAlpha tween2 = TweenAlpha.Begin(tex_obvelor.ElementObj, TextEndTweenTime, 0);
        tween2.from = 1f;
        // The delay equals TextBeginTweenTime, so the logo holds at full alpha for 1 second before
        // a 1-second fade-out.
        tween2.delay = TextBeginTweenTime;
        tween2.method = UITweener.Method.EaseInOut;
        tween2.animationCurve = AnimationCurveTool.BaseCurve(AnimationCurveTool.CurveBaseType.SubCurve);
        EventDelegate.Add(tween2.onFinished, OnTweenEndFinished);
    }

    private void OnTweenEndFinished()//logo逐渐变暗后调用。
    {
        lab_title.SetActive(true);
        lab_content.SetActive(true);
        // Title and content come from text IDs. The five tips then depend on the SDK type, and two
        // types get ID 0 for each tip.
        lab_title.Text = Common.GetText(3600001);
        lab_content.Text = Common.GetText(3600002);
        switch (SDKManager.GetInst().SDKType)
        {
            case eSDKType.Oppo:
            case eSDKType.Jinli:
            case eSDKType.vivo:
            case eSDKType.qihu360:
            case eSDKType.Meizu:
            case eSDKType.Huawei:
            case eSDKType.Xiaomi:
            case eSDKType.QQ:
            case eSDKType.M4399:
            case eSDKType.Sougou:
            case eSDKType.Ali:
            case eSDKType.Samsung:
            case eSDKType.Lianxiang:
            case eSDKType.Xiaomi_zhiqu:
				Common.SetStaticLabel(panel, "(Label)tip1", 9000070);
				Common.SetStaticLabel(panel, "(Label)tip2", 9000071);
				Common.SetStaticLabel(panel, "(Label)tip3", 9000072);
				Common.SetStaticLabel(panel, "(Label)tip4", 9000073);
				Common.SetStaticLabel(panel, "(Label)tip5", 9000074);
                break;
            case eSDKType.Google:
            case eSDKType.Google2:
                Common.SetStaticLabel(panel, "(Label)tip1", 0);
				Common.SetStaticLabel(panel, "(Label)tip2", 0);
				Common.SetStaticLabel(panel, "(Label)tip3", 0);
				Common.SetStaticLabel(panel, "(Label)tip4", 0);
				Common.SetStaticLabel(panel, "(Label)tip5", 0);
                break;
            default:
                Common.SetStaticLabel(panel, "(Label)tip1", 9000100);
				Common.SetStaticLabel(panel, "(Label)tip2", 9000101);
				Common.SetStaticLabel(panel, "(Label)tip3", 9000102);
				Common.SetStaticLabel(panel, "(Label)tip4", 9000103);
				Common.SetStaticLabel(panel, "(Label)tip5", 9000104);
                break;
        }

        // The notice starts invisible, waits 0.5 s, and fades in over 2 s. OnTextBeginFinished
        // then waits 0.5 s and fades it out over 1.2 s.
        m_noticePanel.alpha = 0;
        TweenAlpha tween1 = TweenAlpha.Begin(m_noticeObj, 2f, 1);
        tween1.from = 0f;
        tween1.delay = 0.5f;
        tween1.method = UITweener.Method.EaseInOut;
        tween1.animationCurve = AnimationCurveTool.BaseCurve(AnimationCurveTool.CurveBaseType.SubCurve);
        EventDelegate.Add(tween1.onFinished, OnTextBeginFinished);
    }

    private void OnTextBeginFinished()//文本逐渐变亮后调用。
    {
        TweenAlpha tween = TweenAlpha.Begin(m_noticeObj, 1.2f, 0);
        tween.from = 1f;
        tween.delay = 0.5f;
        tween.method = UITweener.Method.EaseInOut;
        tween.animationCurve = AnimationCurveTool.BaseCurve(AnimationCurveTool.CurveBaseType.SubCurve);
        EventDelegate.Add(tween.onFinished, OnTextEndFinished);
    }

    private void OnTextEndFinished()//文本逐渐变暗后调用。
    {
        // Counting 1 s logo fade-in, 1 s hold, 1 s fade-out, 2.5 s notice fade-in and 1.7 s
        // fade-out, this runs about 7.2 s after UpdatePanel.
        Close();
        ResourceManager.GetInst().SplashedCompleted();
    }
}
