/*
 * Runs a timed search reveal for one random snow reward. UpdatePanel shows the search sprite,
 * clears the reward slot, arms the search timer with 2 and blanks the dialogue. Update polls that
 * timer, and once it expires it draws an item from SnowManager, builds it as a big-item view and
 * flies the reward slot in. When that fly-in ends, the slot becomes clickable, an NPC portrait
 * loads into the avatar texture, the reward's dialogue types out and the item is granted. A click
 * then flies the slot back out and closes the panel, and Close frees the NPC loader.
 */
using UnityEngine;

/// <summary>
/// 雪地小屋搜索
/// </summary>
public class SnowRoomSearchMediator : BaseMediator
{
    /// <summary>
    /// 同花像
    /// </summary>
    private CUITexture tex_avatar;

    /// <summary>
    /// 对白
    /// </summary>
    private CLabel lab_talk;

    /// <summary>
    /// 打字机
    /// </summary>
    private TypeWriteEffectExtend typeWriteEffect;

    /// <summary>
    /// 搜索
    /// </summary>
    private CSprite sprite_search;

    /// <summary>
    /// 奖励组件
    /// </summary>
    private CDynamicComponent m_awardComponent;

    /// <summary>
    /// NPC加载器
    /// </summary>
    private NpcLoading m_npcLoading;

    /// <summary>
    /// 搜索计时器
    /// </summary>
    private Timer m_pSearchTimer;

    /// <summary>
    /// 大奖预设
    /// </summary>
    private BigItemComponent m_bigItemComponent;

    /// <summary>
    /// 背景
    /// </summary>
    private CSprite spr_effectBg;

    /// <summary>
    /// 物品数据
    /// </summary>
    private ItemData m_itemData;

    /// <summary>
    /// 奖励ID
    /// </summary>
    private int m_awardID;

    /// <summary>
    /// 能否点击
    /// </summary>
    private bool m_bCanClick = false;

    /// <summary>
    /// The second argument names the same prefab that Update later passes to BigItemComponent.
    /// </summary>
    public SnowRoomSearchMediator()
        : base("panel_ui_snowroom_search", "component_bigitem")
    {
    }

    protected override void AddEvent()
    {
        base.AddEvent();

        tex_avatar = panel.GetElementBase("(Texture)avatar") as CUITexture;
        lab_talk = panel.GetElementBase("(Label)talk") as CLabel;
        // Each AddEvent call adds a new TypeWriteEffectExtend to the talk label, and
        // OnCenterFinished feeds it text through mText and mOffset.
        typeWriteEffect = lab_talk.ElementObj.gameObject.AddComponent<TypeWriteEffectExtend>();

        sprite_search = panel.GetElementBase("(Sprite)search") as CSprite;
        spr_effectBg = panel.GetElementBase("(Sprite)effectbg") as CSprite;

        m_awardComponent = panel.GetElementBase("(DynamicComponent)shop") as CDynamicComponent;
    }

    protected override void ResetLabelLanguage()
    {
        base.ResetLabelLanguage();
    }

    protected override void UpdatePanel()
    {
        base.UpdatePanel();

        sprite_search.SetActive(true);

        m_awardComponent.ClearItem();

        // The timer is created once and then reused; every UpdatePanel re-arms it, so reopening
        // the panel restarts the search.
        if(m_pSearchTimer == null)
        {
            m_pSearchTimer = new Timer();
        }

        m_pSearchTimer.SetTimer(2);

        lab_talk.Text = string.Empty;

        sprite_search.ReleaceParticle();
    }

    public override void Update()
    {
        base.Update();

        if (m_pSearchTimer != null && m_pSearchTimer.IsExpired(false))
        {
            m_pSearchTimer.Release();

            sprite_search.SetActive(false);
            // Clicks stay blocked while the reward flies in, and OnCenterFinished turns them back
            // on.
            m_bCanClick = false;

            SingletonObject<CMusicManager>.GetInst().CreateUISound((uint)eUISoundID.ReinLight);

            m_bigItemComponent = new BigItemComponent(this, m_awardComponent, "component_bigitem", ClickCallback);
            // The ID is reset before the ref call, so it holds 0 unless RandomItem writes it;
            // OnCenterFinished uses this ID to look up the dialogue.
            m_awardID = 0;
            m_itemData = SingletonObject<SnowManager>.GetInst().RandomItem(ref m_awardID);
            m_bigItemComponent.SetItemInfo(m_itemData, m_itemData.Num);

            m_bigItemComponent.CreateParticle(10002710);


            m_awardComponent.RepositionNow(true);

            // Moves the slot along z from 30000 to 0 over one second while x and y stay at 0 and
            // -48.88. The true flag makes the NGUI delegate one-shot, so OnCenterFinished runs
            // once per tween.
            TweenPosition tween = TweenPosition.Begin(m_awardComponent.ElementObj, 1f, new Vector3(0, -48.88f, 0));
            tween.from = new Vector3(0, -48.88f, 30000);
            tween.animationCurve = AnimationCurveTool.BaseCurve(AnimationCurveTool.CurveBaseType.SubCurve);
            tween.method = UITweener.Method.EaseOut;
            EventDelegate.Add(tween.onFinished, OnCenterFinished, true);
        }
    }

    /// <summary>
    /// 点击回调
    /// </summary>
    private void ClickCallback(CButton button)
    {
        // Clicks are ignored until the fly-in has finished and again after the first accepted
        // click, so only one fly-out can start.
        if(!m_bCanClick)
        {
            return;
        }

        m_bCanClick = false;

        // Reverses the fly-in, taking z from 0 back to 30000, and the panel closes when the tween
        // ends.
        TweenPosition tween = TweenPosition.Begin(m_awardComponent.ElementObj, 1f, new Vector3(0, -48.88f, 30000));
        tween.from = new Vector3(0, -48.88f, 0);
        tween.animationCurve = AnimationCurveTool.BaseCurve(AnimationCurveTool.CurveBaseType.SubCurve);
        tween.method = UITweener.Method.EaseOut;
        EventDelegate.Add(tween.onFinished, OnRestoreFinished, true);
    }

    /// <summary>
    /// 中心指示位置tween完毕
    /// </summary>
    private void OnCenterFinished()
    {
        m_bCanClick = true;

        // Loads the portrait with a fixed expression value from BattleExpression.
        CreatNpc((uint)BattleExpression.HeadNanalBarnsesChev);

        SnowAwardContent tmpContent = HolderManager.m_SnowAwardHolder.GetStaticInfo(m_awardID);
        // The dialogue, background particle, inventory add and HUD award all depend on the award
        // table having an entry for m_awardID. With no entry, the item is only displayed.
        if (null != tmpContent)
        {
            typeWriteEffect.mText = Common.GetText(tmpContent.talkID);
            typeWriteEffect.mOffset = 0;

            spr_effectBg.CreateParticle(10002709);

            // The drawn item is added to the inventory here, after the reveal, and not when Update
            // draws it.
            SingletonObject<ItemManager>.GetInst().AddItem(m_itemData);

            SingletonObject<HUDAwardMediator>.GetInst().ShowAward(m_itemData.ItemID, m_itemData.Quality, m_itemData.Num);
        }
    }

    /// <summary>
    /// 恢复tween完毕
    /// </summary>
    private void OnRestoreFinished()
    {
        Close();
    }

    #region npc

    /// <summary>
    /// 创建NPC
    /// </summary>
    /// <param name="npcid"></param>
    private void CreatNpc(uint npcid)
    {
        // Any earlier loader is released first, so this panel holds at most one NPC model.
        if (m_npcLoading != null)
        {
            m_npcLoading.Release();
            m_npcLoading = null;
        }

        if (m_npcLoading == null)
        {
            m_npcLoading = new NpcLoading(true);
        }

        m_npcLoading.Init();
        m_npcLoading.SetUITexture = tex_avatar;
        // The callback is set before CreatNpc is called on the loader, so OnLoadFinish is in place
        // whenever loading completes.
        m_npcLoading.loadComplete = OnLoadFinish;

        m_npcLoading.CameraTrans.localPosition = Vector3.zero;

        m_npcLoading.CreatNpc(npcid, 0);
        m_npcLoading.SetPosition(new Vector3(1000, 0, 0));

        m_npcLoading.GetCamera.depth = 35;
    }

    /// <summary>
    /// 加载完成
    /// </summary>
    private void OnLoadFinish()
    {
        // Runs after loading, because avatarObj is only touched from here; it sets the loaded
        // model's scale, position and rotation to constant values.
        m_npcLoading.avatarObj.transform.localScale = Vector3.one;
        m_npcLoading.avatarObj.transform.localPosition = new Vector3(-3.45f, -1.67f, 9);
        m_npcLoading.avatarObj.transform.localRotation = Quaternion.Euler(new Vector3(9.399995f, 146.8f, 0.049991f));
    }

    #endregion

    public override void Close(CButton source = null)
    {
        // After the base close, clears the avatar texture and releases the NPC loader. The search
        // timer is left as it is and is re-armed by the next UpdatePanel.
        base.Close(source);

        tex_avatar.ResetTexture();
        if (m_npcLoading != null)
        {
            m_npcLoading.Release();
            m_npcLoading = null;
        }
    }
}
