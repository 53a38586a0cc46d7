/*
 * Queues newly opened system IDs and plays one announcement per ID. SetOpen appends an ID and
 * opens the panel if it is not already open. UpdatePanel and Update take the head of m_openList
 * whenever m_bCompleted is true and call StartTween, which hides the matching home button, fills
 * the icon and text from the open table and scales the content in. OnScaleFinished fades the text
 * and background, and when there is both an icon and a home button, it flies the icon to that
 * button's position. OnAlphaCompleted or OnPositionCompleted then removes the ID, shows the button
 * again and sets m_bCompleted, so Update starts the next entry or closes the panel once the queue
 * is empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 新系统开启界面
/// </summary>
public class SystemOpenMediator : BaseMediator
{
    /// <summary>
    /// 图标
    /// </summary>
    private CSprite spr_icon;

    /// <summary>
    /// 文字1
    /// </summary>
    private CLabel lab_name1;

    /// <summary>
    /// 文字2
    /// </summary>
    private CLabel lab_name2;

    /// <summary>
    /// 背景粒子
    /// </summary>
    private CSprite spr_bg;

    /// <summary>
    /// 当前id
    /// </summary>
    private int m_currID;

    /// <summary>
    /// 当前界面元素位置
    /// </summary>
    private CElementBase m_currElementBase;

    /// <summary>
    /// 表现是否结束
    /// </summary>
    private bool m_bCompleted;

    /// <summary>
    /// tween
    /// </summary>
    private GameObject tweenObj;

    /// <summary>
    /// 新系统开启列表
    /// </summary>
    private List<int> m_openList = new List<int>();

    public SystemOpenMediator()
        : base("panel_ui_systemopen", null)
    {
    }

    protected override void AddEvent()
    {
        base.AddEvent();

        spr_icon = panel.GetElementBase("(Sprite)icon") as CSprite;
        lab_name1 = panel.GetElementBase("(Label)open1") as CLabel;
        lab_name2 = panel.GetElementBase("(Label)open2") as CLabel;
        spr_bg = panel.GetElementBase("(Sprite)background") as CSprite;

        tweenObj = panel.FindChild("center/tween");
    }

    /// <summary>
    /// 刷新列表
    /// </summary>
    /// <param name="openID"></param>
    public void SetOpen(int openID)
    {
        // Duplicate IDs are kept, and each completion removes only the first match, so a repeated
        // ID is announced once per SetOpen call.
        m_openList.Add(openID);

        if(!IsOpen)
        {
            Open();
        }
    }

    protected override void UpdatePanel()
    {
        base.UpdatePanel();

        // Marks the panel idle before starting; StartTween clears the flag again, so Update does
        // not restart the same entry.
        m_bCompleted = true;

        if (m_openList.Count > 0)
        {
            m_currID = m_openList[0];

            StartTween(m_currID);
        }
    }


    public override void Update()
    {
        base.Update();

        // Polled every frame. A new announcement starts only after the previous one's completion
        // handler has set m_bCompleted, and an empty queue closes the panel.
        if(m_openList.Count > 0)
        {
            if(m_bCompleted)
            {
                m_currID = m_openList[0];

                StartTween(m_currID);
            }
        }
        else
        {
            Close();
        }
    }

    private void StartTween(int openID)
    {
        m_bCompleted = false;

        lab_name1.SetAlpha = 1;
        lab_name2.SetAlpha = 1;
        spr_bg.SetAlpha(1);
        spr_icon.SetAlpha(1);

        // Cleared so that the completion handlers do not re-show a button from an earlier entry
        // when this entry has none.
        m_currElementBase = null;

        spr_bg.ReleaceParticle();
        // spr_bg is passed as the callback argument, and LoadEffectCompleted reads it back from
        // args[0].
        spr_bg.CreateParticle(10003803, LoadEffectCompleted, spr_bg);

        SingletonObject<CMusicManager>.GetInst().CreateUISound((uint)eUISoundID.OpenNewSystem);

        OpenContent content = HolderManager.m_OpenHolder.GetStaticInfo(m_currID);
        if(content != null)
        {
            // 关闭对应按钮
            if (!content.HomeButton.Equals("0"))
            {
                // A HomeButton of "0" means there is no button; otherwise the button is hidden
                // until the announcement completes.
                m_currElementBase = SingletonObject<HomeMainMediator>.GetInst().GetButton(content.HomeButton);
                if (m_currElementBase != null)
                {
                    m_currElementBase.SetActive(false);
                }
            }

            // An Icon of "0" means text only: the icon is hidden and the text goes to lab_name2,
            // while otherwise the text goes to lab_name1. Both strings wrap the name in an NGUI
            // color tag closed by [-] and append text 9000012.
            if (content.Icon.Equals("0"))
            {
                spr_icon.SetActive(false);

                lab_name2.Text = "[22ff22]" + Common.GetText(content.Name) + "[-] " + Common.GetText(9000012);
                lab_name1.Text = string.Empty;
            }
            else
            {
                spr_icon.SetActive(true);

                // Size is applied only when it holds at least two values, read as width then
                // height.
                if(content.Size.Count >= 2)
                {
                    spr_icon.SetSpriteSize(new Vector2(content.Size[0], content.Size[1]));
                }

                spr_icon.spriteName = content.Icon;
                // The icon is parented under tweenObj so it scales with the text; OnScaleFinished
                // moves it back under the panel before any move tween.
                spr_icon.ElementObj.transform.parent = tweenObj.transform;
                spr_icon.ElementObj.transform.localPosition = new Vector3(-102.94f, -4.84f, 0);
                spr_icon.ElementObj.transform.localScale = Vector3.one;

                lab_name1.Text = "[22ff22]" + Common.GetText(content.Name) + "[-] " + Common.GetText(9000012);
                lab_name2.Text = string.Empty;
            }
        }

        // Scales the content from 1.5 down to 1 over half a second, after which OnScaleFinished
        // starts the fades.
        TweenScale scale = TweenScale.Begin(tweenObj, 0.5f, Vector3.one);
        scale.from = 1.5f * Vector3.one;
        scale.animationCurve = AnimationCurveTool.BaseCurve(AnimationCurveTool.CurveBaseType.SubCurve);
        scale.method = UITweener.Method.EaseOut;
        EventDelegate.Add(scale.onFinished, OnScaleFinished);
    }

    /// <summary>
    /// 粒子创建完毕
    /// </summary>
    private void LoadEffectCompleted(params object[] args)
    {
        // args[0] is the sprite given to CreateParticle in StartTween. The renderer component is
        // reused or added, then given a depth one above the sprite's.
        CSprite spr = args[0] as CSprite;
        if (spr != null)
        {
            if (spr.EffectObj != null && spr.EffectObj.EffectObj != null)
            {
                UIParticleRenderQuquq render = spr.EffectObj.EffectObj.GetComponent<UIParticleRenderQuquq>();
                if (null == render)
                {
                    render = spr.EffectObj.EffectObj.AddComponent<UIParticleRenderQuquq>();
                }

                render.Depth = spr.Depth + 1;
                render.enabled = true;
            }
        }
    }

    /// <summary>
    /// 放大倍tween完成
    /// </summary>
    private void OnScaleFinished()
    {
        // All three elements fade from 1 to 0 over two seconds; the icon is not faded here.
        TweenAlpha alpha1 = TweenAlpha.Begin(lab_name1.ElementObj, 2f, 0);
        alpha1.from = 1.0f;
        alpha1.method = UITweener.Method.Linear;

        TweenAlpha alpha2 = TweenAlpha.Begin(lab_name2.ElementObj, 2f, 0);
        alpha2.from = 1.0f;
        alpha2.method = UITweener.Method.Linear;

        TweenAlpha alpha4 = TweenAlpha.Begin(spr_bg.ElementObj, 2f, 0);
        alpha4.from = 1.0f;
        alpha4.method = UITweener.Method.Linear;

        OpenContent content = HolderManager.m_OpenHolder.GetStaticInfo(m_currID);
        if (content != null)
        {
            // Without an icon, the end of the background fade finishes the entry. With an icon but
            // no home button the same applies, and with a home button the icon's move finishes it
            // instead.
            if (content.Icon.Equals("0"))
            {
                EventDelegate.Add(alpha4.onFinished, OnAlphaCompleted);
            }
            else
            {
                spr_icon.ElementObj.transform.parent = panel.ElementObj.transform;
                if (m_currElementBase == null)
                {
                    EventDelegate.Add(alpha4.onFinished, OnAlphaCompleted);
                }
                if (m_currElementBase != null)
                {
                    // Finds the UI camera by its hierarchy path; CalculatePosition turns its
                    // screen projection into the icon's target.
                    GameObject obj = GameObject.Find("UIRoot(2D)(1)/UICamera");
                    if (obj != null)
                    {
                        Camera mCamera = obj.GetComponent<Camera>();
                        if (mCamera != null)
                        {
                            Vector3 pos = CalculatePosition(mCamera, m_currElementBase);
                            TweenPosition move = TweenPosition.Begin(spr_icon.ElementObj, 2f, pos);
                            move.animationCurve = AnimationCurveTool.BaseCurve(AnimationCurveTool.CurveBaseType.AddCurve);
                            move.method = UITweener.Method.EaseIn;
                            EventDelegate.Add(move.onFinished, OnPositionCompleted);
                        }
                    }
                }                
            }
        }
    }

    /// <summary>
    /// 计算UI移动位置
    /// </summary>
    /// <param name="mCamera"></param>
    /// <param name="mElement"></param>
    private Vector3 CalculatePosition(Camera mCamera, CElementBase mElement)
    {
        // Maps the element's world position to a 1024x768 layout centered at 0. For example, on a
        // 2048x1536 screen a button at pixel (1536, 1152) gives dx = dy = 0.75, a view point of
        // (768, 576) and an offset of (256, 192).
        Vector3 vPos = mCamera.WorldToScreenPoint(mElement.ElementObj.transform.position);
        float dx = vPos.x / Screen.width;
        float dy = vPos.y / Screen.height;

        Vector3 viewPoint = new Vector2(dx * 1024, dy * 768);

        float x = viewPoint.x - 512;
        float y = viewPoint.y - 384;

        // Only x is divided by the UI scale and multiplied by Screen.width / 1024, while y is
        // returned as computed. With the example above and a scale of 2, x = 256 / 2 * 2 = 256,
        // giving (256, 192, 0).
        float fScale = SingletonObject<UIManager>.GetInst().GetUIScale();
        x = x / fScale * (Screen.width / 1024.0f);

        return new Vector3(x, y, 0);
    }

    /// <summary>
    /// 透明度tween完成
    /// </summary>
    private void OnAlphaCompleted()
    {
        // Removes only the first occurrence of the current ID, and setting m_bCompleted lets
        // Update start the next queued entry.
        m_bCompleted = true;
        m_openList.Remove(m_currID);

        if (m_currElementBase != null)
        {
            m_currElementBase.SetActive(true);
        }
    }

    /// <summary>
    /// 移动tween完成
    /// </summary>
    private void OnPositionCompleted()
    {
        // Ends the entry the same way as OnAlphaCompleted, reached when the icon has flown to its
        // home button.
        m_bCompleted = true;
        m_openList.Remove(m_currID);

        if (m_currElementBase != null)
        {
            m_currElementBase.SetActive(true);
        }
    }
}
