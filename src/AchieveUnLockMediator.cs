/*
 * Shows a popup for each unlocked achievement, one at a time in the order they were queued.
 * UnLockAchievement only queues an ID; opening the panel shows the queue head with a sound, its
 * name and two particle effects. The popup closes after m_closeTime seconds or on the first touch.
 * Close then drops the shown ID and reopens itself while more IDs are waiting.
 */
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;


public class AchieveUnLockMediator : BaseMediator
{
    private CSprite m_sprAchieveIcon;
    private CLabel m_labAchieveName;

    private CSprite _sprFrameBg;
    private CSprite _sprFrameBg2;
    private CUIEffectLoading m_effectLoad;

    private bool m_bIsClick = false;
    private bool m_isTouch;
    private float m_startTime;
    private float m_endTime;
    private Queue<uint> m_unlockllist = new Queue<uint>();
    private float m_closeTime = 2f;
    public AchieveUnLockMediator() : base("panel_ui_getnewachievement", null)
    {

    }

    protected override void AddEvent()
    {
        base.AddEvent();
        m_labAchieveName = panel.GetElementBase("(Label)achivename", true) as CLabel;
        _sprFrameBg = panel.GetElementBase("(Sprite)achiveicon1", true) as CSprite;
        _sprFrameBg2 = panel.GetElementBase("(Sprite)bg", true) as CSprite;
    }
    /// <summary>
    /// Peeks rather than dequeues, so the shown ID stays at the head until Close removes it. The
    /// timer starts here.
    /// </summary>
    protected override void UpdatePanel()
    {
        base.UpdatePanel();
        m_startTime = Time.time;
        if (m_unlockllist.Count > 0)
        {
            uint achieveid = m_unlockllist.Peek();
            SingletonObject<CMusicManager>.GetInst().CreateUISound(1081u);
            InitData(achieveid);
        }
    }
    public override void Update()
    {
        base.Update();
        // Auto-closes once 2 seconds have passed, unless a touch has already been registered.
        if (!m_bIsClick)
        {
            m_endTime = Time.time;
            if (m_endTime >= m_startTime + m_closeTime)
            {
                Close();
            }
        }
        // The first touch sets both flags, and the block below closes the popup in the same frame.
        if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began && !m_isTouch)
        {
            m_isTouch = true;
            m_bIsClick = true;

        }
        if (m_isTouch)
        {
            m_isTouch = !m_isTouch;
            Close();
        }
    }
    private void InitData(uint id)
    {
        AchieveContent temp = HolderManager.m_AchieveHolder.GetStaticInfo(id);
        if (temp != null)
        {
            // 名字
            m_labAchieveName.Text = Common.GetText(temp.Name);
            _sprFrameBg2.CreateParticle(10002301u, onCallBack, _sprFrameBg2);
            _sprFrameBg.CreateParticle(10002303u, OnLoad, _sprFrameBg);
        }
    }
    /// <summary>
    /// Places the particle renderer one depth below the label, and only once the label has a draw
    /// call.
    /// </summary>
    private void OnLoad(params object[] args)
    {
        CLabel label = args[0] as CLabel;
        if (label != null)
        {
            if (label.EffectObj != null && label.EffectObj.EffectObj != null)
            {
                UIParticleRenderQuquq p = label.EffectObj.EffectObj.GetComponent<UIParticleRenderQuquq>();
                if (p == null)
                {
                    p = label.EffectObj.EffectObj.AddComponent<UIParticleRenderQuquq>();
                }
                if (label.MyLabel.drawCall != null)
                {
                    p.Depth = label.Depth - 1;
                    p.enabled = true;
                }
            }
        }
    }

    /// <summary>
    /// Places the sprite's particle renderer one depth above the sprite and enables it.
    /// </summary>
    private void onCallBack(params object[] args)
    {
        CSprite label = args[0] as CSprite;
        if (label != null)
        {
            if (label.EffectObj != null && label.EffectObj.EffectObj != null)
            {
                UIParticleRenderQuquq p = label.EffectObj.EffectObj.GetComponent<UIParticleRenderQuquq>();
                if (p == null)
                {
                    p = label.EffectObj.EffectObj.AddComponent<UIParticleRenderQuquq>();
                }
                p.Depth = label.Depth + 1;
                p.enabled = true;
            }
        }
    }
    /// <summary>
    /// Only queues the ID; showing it depends on the panel being opened.
    /// </summary>
    public void UnLockAchievement(uint achieveid)
    {

        m_unlockllist.Enqueue(achieveid);
    }

    public override void Close(CButton source = null)
    {
        // Clears timing and touch state before closing, so the next popup starts its own 2-second
        // window.
        m_bIsClick = false;
        m_isTouch = false;
        m_startTime = 0;
        m_endTime = 0;
        base.Close(source);
        if (m_labAchieveName.EffectObj != null)
        {
            m_labAchieveName.ReleaceParticle(eObjectDestroyType.Memory);
        }
        if (_sprFrameBg.EffectObj != null)
        {
            _sprFrameBg.ReleaceParticle(eObjectDestroyType.Memory);
        }
        if (_sprFrameBg2.EffectObj != null)
        {
            _sprFrameBg2.ReleaceParticle(eObjectDestroyType.Memory);
        }
        // Removes the ID that was just shown; if another is waiting, the panel reopens and
        // UpdatePanel shows it.
        if (m_unlockllist.Count > 0)
        {
            m_unlockllist.Dequeue();
            if (m_unlockllist.Count > 0)
            {
                Open();
            }
        }
    }
}
