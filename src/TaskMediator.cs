/*
 * Drives a dialogue panel that shows a speaker's name, a type-written line of text and a 3D model
 * rendered into a UI texture, plus two stacked background textures for plot scenes. InitPanel is
 * the entry point for each line of dialogue. It clears the text, resolves the speaker's name from
 * the player, home NPC or monster tables, places name and model at the left or right edge, and
 * starts a model load through an AvatarLoading or NpcLoading. It then hands the text to the
 * type-writer and applies the layout for the dialogue type. At most one loader is held at a time,
 * and both are released on each InitPanel and on Close; PlotBgAlphaTo and AlphaTo fade the
 * backgrounds independently of the dialogue.
 */
using System;
using UnityEngine;

public class TaskMediator : BaseMediator
{


    public TaskMediator()
        : base("panel_ui_task", null)
    {
    }

    /// <summary>
    /// Dialogue label; its GameObject carries the TypeWriteEffectExtend that actually receives the
    /// text.
    /// </summary>
    private CLabel m_labDialogText;

    private CLabel m_labNpcName;

    /// <summary>
    /// 当前Npc的名字父节点对象
    /// </summary>
    private GameObject npcNameObj;

    /// <summary>
    /// 支持快进的物体
    /// </summary>
    private GameObject m_bottomObj;

    private CSprite m_sprNameBg;

    /// <summary>
    /// Npc 跳过提示文字的父节点
    /// </summary>
    private GameObject m_rightTipObj;

    private CSprite m_sprBottomBg;

    /// <summary>
    /// Primary plot background; PlotBgAlphaTo swaps images between this texture and m_cuiTexture2
    /// so one can fade out while the other fades in.
    /// </summary>
    private CUITexture m_cuiTexture;

    private CUITexture m_cuiTexture2;

    /// <summary>
    /// Tween helper taken from the panel; every background fade here goes through it, and its
    /// finish delegate decides which texture gets cleared.
    /// </summary>
    private UITweenControl<TweenAlpha> tweenAlphaControl;

    private TypeWriteEffectExtend typeWriteEffect;

    /// <summary>
    /// 玩家数据
    /// </summary>
    private CPlayer m_cPlayer;

    /// <summary>
    /// 对话index（每次执行对话计数，当关闭面板时清零）
    /// </summary>
    private int m_dialogIndex;

    private CButton _btnFull;

    /// <summary>
    /// Npc加载器
    /// </summary>
    private AvatarLoading m_avatarLoading;

    /// <summary>
    /// 其他人物加载器
    /// </summary>
    private NpcLoading m_npcLoading;

    /// <summary>
    /// 模型贴图
    /// </summary>
    private CUITexture m_avatarTexture;

    /// <summary>
    /// Side chosen by the latest InitPanel call; the load-complete callbacks, which run later, read
    /// it again to turn the model toward that side.
    /// </summary>
    eNpcNameType npcNameType;

    /// <summary>
    /// 是否第一次淡入淡出
    /// </summary>
    private bool isFristColorTo = true;

    /// <summary>
    /// Base local position of the player-model camera; only its x is scaled by screen width in
    /// CreatSelfAvatar.
    /// </summary>
    private Vector3 playerCameraPos = new Vector3(0.5f, 0.8f, 0.9178f);

    protected override void UpdatePanel()
    {
        base.UpdatePanel();
        // Re-fetched each time the panel is refreshed.
        m_cPlayer = SingletonObject<CPlayer>.GetInst();
    }

    protected override void AddEvent()
    {
        base.AddEvent();
        //支持快进的物体
        m_bottomObj = panel.ElementObj.transform.Find("bottom").gameObject;
        m_labDialogText = panel.GetElementBase("(Label)dialoguetext", true) as CLabel;

        // The component is reused if the label already has one and added otherwise, so later calls
        // can always write to typeWriteEffect.
        typeWriteEffect = m_labDialogText.ElementObj.gameObject.GetComponent<TypeWriteEffectExtend>();

        if (typeWriteEffect == null)
        {
           typeWriteEffect = m_labDialogText.ElementObj.gameObject.AddComponent<TypeWriteEffectExtend>();
        }


        // npcNameObj is only set when this label exists; the Left and Right cases of InitPanel
        // move it directly.
        m_labNpcName = panel.GetElementBase("(Label)npcname", true) as CLabel;
        if(m_labNpcName != null)
        {
            npcNameObj = m_labNpcName.ElementObj.transform.parent.gameObject;
        }

        //Npc 跳过提示文字的父节点Tip
        m_rightTipObj = m_bottomObj.transform.Find("tipobj").gameObject;

        //模型图片
        m_avatarTexture = panel.GetElementBase("(Texture)modle", true) as CUITexture;

        //背景
        m_cuiTexture = panel.GetElementBase("(Texture)plotbg", true) as CUITexture;
        m_cuiTexture2 = panel.GetElementBase("(Texture)plotbg2", true) as CUITexture;

        tweenAlphaControl = panel.GetTweenAlpha();

        m_sprNameBg = panel.GetElementBase("(Sprite)namedi", true) as CSprite;
        m_sprBottomBg = panel.GetElementBase("(Sprite)dibutextdi", true) as CSprite;

        _btnFull = panel.GetElementBase("(Button)fullscreen", true) as CButton;
        // The full-screen button only closes default dialogues; see OnFullScreen.
        _btnFull.SetClickDelegate(OnFullScreen, 0, true, false);
    }

    protected override void ResetLabelLanguage()
    {
        base.ResetLabelLanguage();
        // The tip label is filled from localized text entry 9000005.
        Common.SetStaticLabel(panel, "(Label)tip", 9000005);
    }

    /// <summary>
    /// Clicks are ignored while an in-game story runs. Otherwise the panel closes only when
    /// NpcUIManager flags a default dialogue, and that flag is cleared first; any other dialogue
    /// keeps the panel open.
    /// </summary>
    private void OnFullScreen(CButton source = null)
    {
        if (CBaseStory.IsInGameStory)
        {
            return;
        }
        if (SingletonObject<NpcUIManager>.GetInst().bShowDefaultDialog)
        {
            SingletonObject<NpcUIManager>.GetInst().bShowDefaultDialog = false;
            Close();
            return;
        }
    }

    /// <summary>
    /// Measures the screen in the local units of the bottom background's parent, so offsets
    /// computed from it line up with that panel. The AnchorCamera on the UICamera gives the
    /// full-screen scale in world units, which is converted to local scale and rounded up; e.g.
    /// 1279.2 × 719.6 becomes 1280 × 720. Without an AnchorCamera it logs an error and returns (1,
    /// 1).
    /// </summary>
    Vector2 GetScreenRealSize()
    {
        Vector2 realSizeV2 = Vector2.one;
        GameObject root = m_sprBottomBg.ElementObj.transform.root.gameObject;
        AnchorCamera mui = root.transform.Find("UICamera").GetComponent<AnchorCamera>();
        if (mui != null)
        {
            Vector3 realSize = mui.GetFullScreenScale();
            realSize = mui.WorldScaleToLoaclScale(m_sprBottomBg.ElementObj.transform.parent, realSize);
            int realW = Mathf.CeilToInt(realSize.x);
            int realH = Mathf.CeilToInt(realSize.y);
            realSizeV2 = new Vector2(realW, realH);
        }
        else
        {
            MyLog.LogError("Task Mdiator Can't Without AnchorCamera!Please Check Panel.xls!It's Can't Be Put in 3D UI.");
        }
        return realSizeV2;
    }

    /// <summary>
    /// 初始化状态
    /// </summary>
    /// <param name="npcid">配置id</param>
    /// <param name="diatext">对话</param>
    /// <param name="npcname">npc名字</param>
    public void InitPanel(int npcid, string diatext, string npcname = "", eDialogType type = eDialogType.Normal, eNpcNameType npcnameType = eNpcNameType.Left)
    {
        // Both the type-writer's text and the label are cleared first, so nothing of the previous
        // line remains while the new speaker is set up.
        typeWriteEffect.mText = string.Empty;
        m_labDialogText.Text = string.Empty;
        Vector2 realSize = GetScreenRealSize();
        npcNameType = npcnameType;
        // Any model from the previous line is released before a new one is requested.
        ReleaseAvatar();
        string curName = string.Empty;
        m_dialogIndex++;

        // Half the measured width is the distance from centre to edge: with a width of 1280,
        // lastPiexlW is 640 and the tip sits at x = 440, 200 units in from the right edge.
        float lastPiexlW = realSize.x / 2;
        m_rightTipObj.transform.localPosition = new Vector3(lastPiexlW - 200.0f, -34.6f, 0);
        //这个判断处理需要隐藏名称的时候不再需要频繁去配数据
        m_avatarTexture.MyTexture.width = Screen.width;
        switch (npcnameType)
        {
            // None shows a name but loads no model. npcid 0 gives no name; -1 uses the player's
            // name from the player table; any other id is tried among home NPCs and then in the
            // monster table, and the name stays empty if neither matches. Any non-zero id also
            // closes the home main panel.
            case eNpcNameType.None:

                if (npcid == 0)
                {
                    m_labNpcName.Text = string.Empty;
                }
                else
                {
                    SingletonObject<HomeMainMediator>.GetInst().Close();
                    if (npcid == -1)
                    {
                        int npcId = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.PlayerID;
                        PlayerContent player = HolderManager.m_PlayerHolder.GetStaticInfo(npcId);
                        if (player != null)
                        {
                            curName = Common.GetText(player.NpcName);
                        }
                    }
                    else
                    {
                        CHomeBaseNpc npc = SingletonObject<CHomeNpc>.GetInst().GetNpcTrans((uint)npcid);
                        if (npc != null)
                        {
                            curName = Common.GetText(npc.homeNpcLoader.Name);
                        }
                        else
                        {
                            MonsterContent monster = HolderManager.m_MonsterHolder.GetStaticInfo((uint)npcid);
                            if (monster != null)
                            {
                                curName = Common.GetText(monster.NpcName);
                            }
                        }
                    }

                    m_labNpcName.Text = curName;
                }
                break;

            // Left puts name and model 200 units in from the left edge, e.g. x = -440 when
            // lastPiexlW is 640.
            case eNpcNameType.Left:
                //初始化名称位置
                npcNameObj.transform.localPosition = new Vector3(-lastPiexlW + 200.0f, -4.88f, 0);
                //初始化模型位置
                m_avatarTexture.LocalPosition = new Vector3(-lastPiexlW + 200.0f, 480.58f, 0);
                // curName is still empty here; CreatAvatar resolves the name itself.
                CreatAvatar(npcid, curName, npcname, npcnameType);
                break;

            // Mirror of Left, 200 units in from the right edge.
            case eNpcNameType.Right:
                //初始化名称位置
                npcNameObj.transform.localPosition = new Vector3(lastPiexlW - 200.0f, -4.88f, 0);
                //初始化模型位置
                m_avatarTexture.LocalPosition = new Vector3(lastPiexlW - 200.0f, 480.58f, 0);
                CreatAvatar(npcid, curName, npcname, npcnameType);
                break;
        }

        // The text is kept for every type; SetUIActive only changes visibility, position, width
        // and font size of the label.
        SetDialogText(diatext);
        SetUIActive(type,realSize);
    }

    /// <summary>
    /// Resolves the speaker name the same way as the None case of InitPanel and starts a model
    /// load: the player's own avatar for -1, otherwise an NPC model by id. The incoming name is
    /// overwritten on a successful lookup and written to the label either way; InitPanel passes it
    /// empty, so a failed lookup leaves the label blank.
    /// </summary>
    void CreatAvatar(int npcid, string name, string npcname, eNpcNameType type = eNpcNameType.None)
    {
        SingletonObject<HomeMainMediator>.GetInst().Close();
        if (npcid == -1)
        {
            int npcId = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.PlayerID;
            PlayerContent player = HolderManager.m_PlayerHolder.GetStaticInfo(npcId);
            if (player != null)
            {
                name = Common.GetText(player.NpcName);
            }
            CreatSelfAvatar(type);
        }
        else
        {
            // npcid is cast to uint, and the same id is tried as a home NPC and then as a monster.
            CHomeBaseNpc npc = SingletonObject<CHomeNpc>.GetInst().GetNpcTrans((uint)npcid);
            if (npc != null)
            {
                name = Common.GetText(npc.homeNpcLoader.Name);
            }
            else
            {
                MonsterContent monster = HolderManager.m_MonsterHolder.GetStaticInfo((uint)npcid);
                if (monster != null)
                {
                    name = Common.GetText(monster.NpcName);
                }
            }
            CreatNpc((uint)npcid, type);
        }

        m_labNpcName.Text = name;
    }

    /// <summary>
    /// Normal shows the bottom bar and text at a width of 1024 times the UI scale. BlackDialog
    /// centres a 574-wide block: with screen.x 1280, x = 640 - 287 = 353. PlotWithoutDialog hides
    /// the bottom bar and backgrounds, and with them the text. PlotWithBg hides the bottom bar but
    /// shows text and both backgrounds. Each case uses font size 20; any other value changes
    /// nothing.
    /// </summary>
    void SetUIActive(eDialogType type,Vector2 screen)
    {
        switch (type)
        {
            case eDialogType.Normal:
                // Showing the bottom bar also re-activates the dialogue label.
                SetBottomActive(true);
                m_labDialogText.ElementObj.transform.localPosition = new Vector3(40, 175.01f, 0);
                m_labDialogText.MyLabel.width = (int)(1024 * SingletonObject<UIManager>.GetInst().GetUIScale());
                m_labDialogText.MyLabel.fontSize = 20;
                break;
            case eDialogType.BlackDialog:
                // Hiding the bottom bar also hides the label and releases any loaded model, so the
                // label is turned back on right after.
                SetBottomActive(false);
                SetDialogTextActive(true);
                SetPlotBgActive(false);
                m_labDialogText.MyLabel.width = 574;
                m_labDialogText.ElementObj.transform.localPosition = new Vector3(screen.x / 2 - m_labDialogText.MyLabel.width / 2f, 521.0f, 0);
                m_labDialogText.MyLabel.fontSize = 20;
                break;
            case eDialogType.PlotWithoutDialog:
                SetBottomActive(false);
                SetPlotBgActive(false);
                m_labDialogText.ElementObj.transform.localPosition = new Vector3(40, 175.01f, 0);
                m_labDialogText.MyLabel.width = (int)(1024 * SingletonObject<UIManager>.GetInst().GetUIScale());
                m_labDialogText.MyLabel.fontSize = 20;
                break;
            case eDialogType.PlotWithBg:
                SetBottomActive(false);
                SetDialogTextActive(true);
                SetPlotBgActive(true);
                m_labDialogText.ElementObj.transform.localPosition = new Vector3(152, 461, 0);
                m_labDialogText.MyLabel.width = 1013;
                m_labDialogText.MyLabel.fontSize = 20;
                break;
        }
    }

   

    /// <summary>
    /// 设置文字内容
    /// </summary>
    /// <param name="text"></param>
    public void SetDialogText(string text)
    {
       
        // The label itself is not written; the type-writer gets the whole text and its offset is
        // reset to 0.
        typeWriteEffect.mText = text;
        typeWriteEffect.mOffset = 0;
    }

    /// <summary>
    /// 设置底部UI状态
    /// </summary>
    /// <param name="isactive"></param>
    public void SetBottomActive(bool isactive)
    {
        if (m_bottomObj != null)
        {
            m_bottomObj.SetActive(isactive);
        }
        if(m_labDialogText != null)
        {
            m_labDialogText.SetActive(isactive);
        }
        // Hiding also releases any loaded model; the loader fields stay set, so ReleaseAvatar,
        // CreatNpc and CreatSelfAvatar call Release on them again later.
        if (!isactive)
        {
            if (m_avatarLoading != null)
            {
                m_avatarLoading.Release(eObjectDestroyType.Memory);
            }
            if (m_npcLoading != null)
            {
                m_npcLoading.Release(eObjectDestroyType.Memory);
            }
        }
    }

    /// <summary>
    /// 单独对话文字
    /// </summary>
    /// <param name="isactive"></param>
    public void SetDialogTextActive(bool isactive)
    {
        if(m_labDialogText != null)
        {
            m_labDialogText.SetActive(isactive);
        }
    }

    /// <summary>
    /// 设置剧情背景
    /// </summary>
    /// <param name="isactive"></param>
    public void SetPlotBgActive(bool isactive)
    {
        // Both background textures are toggled together.
        if(m_cuiTexture != null)
        {
            m_cuiTexture.SetActive(isactive);
        }
        if(m_cuiTexture2 != null)
        {
            m_cuiTexture2.SetActive(isactive);
        }
    }

    /// <summary>
    /// Exposes only the primary background; after a crossfade the visible image may be in
    /// m_cuiTexture2.
    /// </summary>
    public CUITexture plotBG
    {
        get { return m_cuiTexture; }
    }

    /// <summary>
    /// 淡入淡出背景图片
    /// </summary>
    /// <param name="texture"></param>
    /// <param name="time"></param>
    public void PlotBgAlphaTo(Texture2D texture,float time)
    {
        // The new image goes into the free slot: m_cuiTexture2 when m_cuiTexture already holds an
        // image, otherwise m_cuiTexture, which isSeveN records. A null texture takes the same
        // path, leaving that slot empty and turning the call into a fade-out.
        bool isSeveN = false;
        if (m_cuiTexture.texture != null)
        {
            isSeveN = false;
            m_cuiTexture2.texture = texture;
        }else
        {
            isSeveN = true;
            m_cuiTexture.texture = texture;
        }

        // With both slots filled this is a crossfade. The slot that just received the image fades
        // from alpha 0 to 1 while the other fades from 1 to 0, and the finish delegate clears the
        // texture of the slot that faded out, so the next call finds it free.
        if (m_cuiTexture.texture != null)
        {
            if (m_cuiTexture2.texture != null)
            {
                // Earlier delegates are dropped before new tweens, so a finish callback from a
                // previous fade is not left on this one.
                tweenAlphaControl.RemoveEventDelegate();
                tweenAlphaControl.SetFinishDelegate(null);
                if (isSeveN)
                {
                    tweenAlphaControl.Begin(m_cuiTexture2.ElementObj
                  , new Color(1.0f, 1.0f, 1.0f, 1.0f)
                  , new Color(1.0f, 1.0f, 1.0f, 0.0f)
                  , time, 0f, AnimationCurveTool.CurveBaseType.AddCurve);

                    tweenAlphaControl.Begin(m_cuiTexture.ElementObj
                   , new Color(1.0f, 1.0f, 1.0f, 0f)
                   , new Color(1.0f, 1.0f, 1.0f, 1.0f)
                   , time, 0f, AnimationCurveTool.CurveBaseType.AddCurve);
                    tweenAlphaControl.SetFinishDelegate(OnAlphaEnd2);
                }
                else
                {
                    tweenAlphaControl.Begin(m_cuiTexture.ElementObj
                    , new Color(1.0f, 1.0f, 1.0f, 1.0f)
                    , new Color(1.0f, 1.0f, 1.0f, 0.0f)
                    , time, 0f, AnimationCurveTool.CurveBaseType.AddCurve);

                    tweenAlphaControl.Begin(m_cuiTexture2.ElementObj
                   , new Color(1.0f, 1.0f, 1.0f, 0f)
                   , new Color(1.0f, 1.0f, 1.0f, 1.0f)
                   , time, 0f, AnimationCurveTool.CurveBaseType.AddCurve);
                    tweenAlphaControl.SetFinishDelegate(OnAlphaEnd);
                }
            }
            else
            {
                // Only m_cuiTexture is filled. The first such call fades it in and m_cuiTexture2
                // out, then clears m_cuiTexture2; after isFristColorTo turns false, each later
                // call here fades m_cuiTexture out and clears it on finish.
                tweenAlphaControl.RemoveEventDelegate();
                tweenAlphaControl.SetFinishDelegate(null);
                if (isFristColorTo)
                {
                    tweenAlphaControl.Begin(m_cuiTexture.ElementObj
                  , new Color(1.0f, 1.0f, 1.0f, 0.0f)
                  , new Color(1.0f, 1.0f, 1.0f, 1.0f)
                  , time, 0f, AnimationCurveTool.CurveBaseType.AddCurve);

                    tweenAlphaControl.Begin(m_cuiTexture2.ElementObj
                   , new Color(1.0f, 1.0f, 1.0f, 1.0f)
                   , new Color(1.0f, 1.0f, 1.0f, 0)
                   , time, 0f, AnimationCurveTool.CurveBaseType.AddCurve);
                    tweenAlphaControl.SetFinishDelegate(OnAlphaEnd2);

                    isFristColorTo = false;
                }
                else
                {
                    tweenAlphaControl.Begin(m_cuiTexture.ElementObj
                   , new Color(1.0f, 1.0f, 1.0f, 1.0f)
                   , new Color(1.0f, 1.0f, 1.0f, 0.0f)
                   , time, 0f, AnimationCurveTool.CurveBaseType.AddCurve);
                    tweenAlphaControl.SetFinishDelegate(OnAlphaEnd);
                }
            }
        }
        else
        {
            // Only m_cuiTexture2 is filled: it fades in and m_cuiTexture is forced fully
            // transparent; no finish delegate is changed here.
            if (m_cuiTexture2.texture != null)
            {
                tweenAlphaControl.Begin(m_cuiTexture2.ElementObj
                     , new Color(1.0f, 1.0f, 1.0f, 0f)
                     , new Color(1.0f, 1.0f, 1.0f, 1.0f)
                     , time, 0f, AnimationCurveTool.CurveBaseType.AddCurve);
                this.m_cuiTexture.MyTexture.color = new Color(1f, 1f, 1f, 0f);
            }
        }
    }

    /// <summary>
    /// Clearing the faded-out slot is what lets the next PlotBgAlphaTo pick it as the free slot.
    /// </summary>
    void OnAlphaEnd2()
    {
        m_cuiTexture2.texture = null;
    }

    void OnAlphaEnd()
    {
        m_cuiTexture.texture = null;
    }

    /// <summary>
    /// 根据时间来淡入淡出背景图片
    /// </summary>
    /// <param name="isAscending">是否增加</param>
    /// <param name="target">目标透明度</param>
    /// <param name="speed">每次变化的透明度</param>
    /// <returns></returns>
    public bool AlphaTo(bool isAscending, float target, float speed)
    {
        // Steps the primary background's alpha by speed per call and returns true only once alpha
        // has already reached target. From 0 with target 0.5 and speed 0.25, calls return false at
        // 0.25 and at 0.5, then true. The last step can overshoot: with target 0.6, alpha reaches
        // 0.75 first.
        if (isAscending)
        {
            if (m_cuiTexture.MyTexture.color.a >= target)
            {
                return true;
            }
            m_cuiTexture.MyTexture.color += new Color(0, 0, 0, speed);
        }
        else
        {
            if (m_cuiTexture.MyTexture.color.a <= target)
            {
                return true;
            }
            m_cuiTexture.MyTexture.color -= new Color(0, 0, 0, speed);
        }
        return false;
    }

    public enum DialogType
    {
        None = 0,
        HomeNpc = 1,
        Battle = 2,
    }

    /// <summary>
    /// Besides closing, resets the per-dialogue state: text, type-writer, dialogue counter and
    /// model.
    /// </summary>
    public override void Close(CButton source = null)
    {
        base.Close(source);

        m_labDialogText.Text = string.Empty;

        typeWriteEffect.mText = string.Empty;
        typeWriteEffect.mOffset = 0;
        m_dialogIndex = 0;

        // The home main panel is reopened only in the Home game state.
        if (ClientMain.GetInst().GetCurrentState() == eGameState.Home)
        {
            SingletonObject<HomeMainMediator>.GetInst().Open();
        }

        ReleaseAvatar();
        // Only y is reset to 176 and x is kept from the last layout; each of the four layouts in
        // SetUIActive sets the full position again.
        m_labDialogText.ElementObj.transform.localPosition = new Vector3(m_labDialogText.ElementObj.transform.localPosition.x, 176.0f, 0);
    }

    /// <summary>
    /// 释放模型
    /// </summary>
    void ReleaseAvatar()
    {
        // Both loaders are released and nulled, and the texture they rendered into is reset, so no
        // model from an earlier line stays visible.
        if (m_avatarLoading != null)
        {
            m_avatarLoading.Release(eObjectDestroyType.Memory);
            m_avatarLoading = null;
        }
        if (m_npcLoading != null)
        {
            m_npcLoading.Release(eObjectDestroyType.Memory);
            m_npcLoading = null;
        }
        if (m_avatarTexture != null)
        {
            m_avatarTexture.ResetTexture();
        }
    }

    /// <summary>
    /// 加载其他的npc
    /// </summary>
    /// <param name="npcid"></param>
    void CreatNpc(uint npcid, eNpcNameType type = eNpcNameType.None)
    {
        // Loaders of both kinds are released first, so a player model and an NPC model are never
        // held together.
        if (m_avatarLoading != null)
        {
            m_avatarLoading.Release(eObjectDestroyType.Memory);
            m_avatarLoading = null;
        }

        if (m_npcLoading != null)
        {
            m_npcLoading.Release(eObjectDestroyType.Memory);
            m_npcLoading = null;
        }

        if (m_npcLoading == null)
        {
            m_npcLoading = new NpcLoading(true, true);
        }

        // The new loader renders into m_avatarTexture and reports completion to OnLoadFinish; the
        // model is placed at x = 1000 in world space and its camera depth set to 19.
        m_npcLoading.Init();
        m_npcLoading.bSpinMouse = false;
        m_npcLoading.SetUITexture = m_avatarTexture;
        m_npcLoading.loadComplete = OnLoadFinish;
        m_npcLoading.CreatNpc(npcid, 0);
        m_npcLoading.SetPosition(new Vector3(1000, 0, 0));
        m_npcLoading.GetCamera.depth = 19.0f;
    }

    /// <summary>
    /// Runs when the NPC model finishes loading, possibly well after InitPanel, and reads
    /// npcNameType at that time; it returns if the loader was released meanwhile. Left turns the
    /// model to yaw 160 and Right to 190, each with its own offset; other sides, or a missing
    /// camera, only tilt it 5 degrees at yaw 180 and keep its position.
    /// </summary>
    private void OnLoadFinish()
    {
        if (this.m_npcLoading == null || null == this.m_npcLoading.avatarObj)
        {
            return;
        }

        if (this.npcNameType == eNpcNameType.Left && null != this.m_npcLoading.CameraTrans)
        {
            this.m_npcLoading.avatarObj.transform.localEulerAngles = new Vector3(0.0f, 160.0f, 0f);
            this.m_npcLoading.avatarObj.transform.localPosition = new Vector3(-0.06f, -0.83f, 4.71f);
        }
        else if (this.npcNameType == eNpcNameType.Right && null != this.m_npcLoading.CameraTrans)
        {
            this.m_npcLoading.avatarObj.transform.localEulerAngles = new Vector3(0.0f, 190.0f, 0f);
            this.m_npcLoading.avatarObj.transform.localPosition = new Vector3(0.79f, -2.96f, 4.71f);
        }
        else
        {
            this.m_npcLoading.avatarObj.transform.localEulerAngles = new Vector3(5f, 180.0f, 0f);
        }
    }

    /// <summary>
    /// 创建自己的模型
    /// </summary>
    void CreatSelfAvatar(eNpcNameType type = eNpcNameType.None)
    {
        // Loads the player's own model after releasing both loaders; CreatPartner gets the player
        // id plus an extra argument from GodRoadManager, and completion goes to
        // LoadAvatarCompleted.
        AvatarData gAvatarData = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData;
        if (m_avatarLoading != null)
        {
            m_avatarLoading.Release(eObjectDestroyType.Memory);
            m_avatarLoading = null;
        }

        if (m_npcLoading != null)
        {
            m_npcLoading.Release(eObjectDestroyType.Memory);
            m_npcLoading = null;
        }
        int id = gAvatarData.PlayerID;

        if (m_avatarLoading == null)
        {
            m_avatarLoading = new AvatarLoading(true, true);
        }

        m_avatarLoading.Init();
        m_avatarLoading.SetUITexture = m_avatarTexture;
        m_avatarLoading.bSpinMouse = false;
        m_avatarLoading.loadComplete = LoadAvatarCompleted;
        m_avatarLoading.CreatPartner(id, SingletonObject<GodRoadManager>.GetInst().GetExtraArg(eGodRoadExtraType.Relice));
        m_avatarLoading.SetPosition(new Vector3(1000, 0, 0));
        m_avatarLoading.GetCamera.depth = 19.0f;

        Vector3 lastPos = playerCameraPos;
        // Only x follows the screen width: at 2048 pixels, 0.5 × 2048 / 1024 = 1.0, while y and z
        // stay 0.8 and 0.9178.
        m_avatarLoading.CameraTrans.localPosition = new Vector3(lastPos.x * Screen.width / 1024.0f,lastPos.y,lastPos.z);
        // The viewport rect starts at x = -0.64, shifting the camera's view left by 0.64 of its
        // target's width.
        m_avatarLoading.GetCamera.rect = new Rect(-0.64f, 0f, 1, 1f);

    }

    /// <summary>
    /// Player-model counterpart of OnLoadFinish with the same angles; on the Right side the model
    /// sits at y -3.56 instead of -2.96.
    /// </summary>
    private void LoadAvatarCompleted()
    {
        if (m_avatarLoading == null)
        {
            return;
        }

        if (npcNameType == eNpcNameType.Left && null != m_avatarLoading.CameraTrans)
        {
            m_avatarLoading.avatarObj.transform.localEulerAngles = new Vector3(0.0f, 160.0f, 0f);
            m_avatarLoading.avatarObj.transform.localPosition = new Vector3(-0.06f, -0.83f, 4.71f);
        }
        else if (npcNameType == eNpcNameType.Right && null != m_avatarLoading.CameraTrans)
        {
            m_avatarLoading.avatarObj.transform.localEulerAngles = new Vector3(0.0f, 190.0f, 0f);
            m_avatarLoading.avatarObj.transform.localPosition = new Vector3(0.79f, -3.56f, 4.71f);
        }
        else
        {
            m_avatarLoading.avatarObj.transform.localEulerAngles = new Vector3(5f, 180.0f, 0f);
        }
    }

    /// <summary>
    /// Sizes the model texture to span from its parent's x to the left edge of the name background,
    /// which is that sprite's centre x minus half its scaled width. The pivot is Left while the
    /// width changes, then back to Center. Example: centre -300, width 200, scale 1 gives an edge
    /// of -400; with the parent at -100 the difference is -300, so the width becomes 300.
    /// </summary>
    void AdjustUiTexture()
    {
        m_avatarTexture.MyTexture.pivot = UIWidget.Pivot.Left;
        var namePos = m_sprNameBg.ElementObj.transform.localPosition;
        var nameSpc = m_sprNameBg.LocalScale.x * m_sprNameBg.MySprite.width;
        var newpos = new Vector3(namePos.x + (-nameSpc / 2), namePos.y, namePos.z);
        var texturePos = m_avatarTexture.ElementObj.transform.parent.transform.localPosition.x;
        var rwpd = newpos.x - texturePos;
        m_avatarTexture.MyTexture.width = Mathf.Abs(Mathf.RoundToInt(rwpd));
        m_avatarTexture.MyTexture.pivot = UIWidget.Pivot.Center;
    }

}
