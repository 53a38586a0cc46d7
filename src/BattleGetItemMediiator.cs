/*
 * Shows battle pickup notices one at a time: each queued item slides in from the right, holds in
 * the centre for half a second, then slides out to the left before the next queued item is shown.
 * AddItemList queues entries and starts playback only while the panel is closed.
 * PlayAnimationCurve takes the head of the queue and opens the panel with the notice text. Update
 * then runs a state machine whose tween callbacks move it from Enter to Wait, Center, Leave, Wait
 * again and finally Close, where it either plays the next entry or closes the panel.
 */
using System.Collections.Generic;
using UnityEngine;

public class BattleGetItemMediiator : BaseMediator
{
    /// <summary>
    /// Wait does nothing; the state stays there while a tween runs, and the tween's finish callback
    /// moves it on.
    /// </summary>
    private enum State
    {
        Init,
        Wait,
        Enter,
        Center,
        Leave,
        Close,
    }
    private CLabel pickText = null;
    private CSprite backgroundSprite = null;
    private TweenPosition m_tweenposition;
    private GameObject m_GOFloorFrame;

    private State mState = State.Init;

    private List<BattleGetItem> getItemList = new List<BattleGetItem>();
    private Timer m_timer = new Timer();

    public BattleGetItemMediiator():base("panel_ui_battlepickinformation", null)
    {
        
    }

    protected override void AddEvent()
    {
        base.AddEvent();
        pickText = panel.GetElementBase("(Label)pick", true) as CLabel;
        backgroundSprite = panel.GetElementBase("(Sprite)pickinfoframe", true) as CSprite;

        m_GOFloorFrame = panel.ElementObj;
    }

    protected override void ResetLabelLanguage()
    {
        base.ResetLabelLanguage();
    }

    /// <summary>
    /// Empty, so calls to Open show nothing; the panel opens only through base.Open inside
    /// PlayAnimationCurve.
    /// </summary>
    public override void Open(LoadUICallback callback)
    {
    }

    public void AddItemList(int itemID, byte byQuality , int num)
    {
        // The ID divided by 10000000 gives the category, e.g. 40000123 gives 4; category 4 items
        // whose static Sort is 1 are dropped without being queued.
        int type = itemID / 10000000;
        if (type == 4)
        {
            ItemContent itemData = HolderManager.m_ItemHolder.GetStaticInfo(itemID);
            if (null != itemData && 1 == itemData.Sort)
            {
                return;
            }
        }
        BattleGetItem data = new BattleGetItem();
        data.itemID = itemID;
        data.quality = byQuality;
        data.num = num;

        getItemList.Add(data);

        // While a notice is playing, the entry just waits in the queue; the Close state in Update
        // picks it up when the current notice has left.
        if (!IsOpen)
        {
            PlayAnimationCurve();
        }

    }

    private void PlayAnimationCurve()
    {
        if (getItemList == null || getItemList.Count < 1)
        {
            return;
        }
        mState = State.Init;
        BattleGetItem lastDrop = null;
        if (getItemList != null && getItemList.Count > 0)
        {
            lastDrop = getItemList[0] as BattleGetItem;
        }
        // The entry is removed before its static info is looked up, so if the lookup fails it is
        // discarded and the method returns without opening the panel.
        getItemList.Remove(lastDrop);

        uint type = (uint)lastDrop.itemID / 10000000;
        string name = string.Empty;
        // Categories other than 3 and 4 keep an empty name but are still shown.
        if (type == 3)
        {
            EquipContent equipCont = HolderManager.m_EquipHolder.GetStaticInfo((uint)lastDrop.itemID);
            if (null == equipCont)
            {
                return;
            }
            name = Common.GetText(equipCont.Name);
        }
        else if (type == 4)
        {
            ItemContent itemCont = HolderManager.m_ItemHolder.GetStaticInfo((uint)lastDrop.itemID);
            if (null == itemCont)
            {
                return;
            }
            name = Common.GetText(itemCont.Name);
        }

        base.Open(
            delegate ()
            {
                // Runs once the panel has opened; setting Enter here makes the next Update start
                // the slide-in.
                Reset();
                Color itemColor = Common.GetQualityColor(lastDrop.quality);
                	pickText.Text = Common.GetText(2000021)+"  ["+Common.GetColorString(itemColor)+"]" + name + "[-]" + "  X" + lastDrop.num.ToString();
                mState = State.Enter;
            }
            );
    }
    private void Reset()
    {
        pickText.Text = string.Empty;
    }

    private void OnCenterFinished()
    {
        mState = State.Center;
        m_timer.SetTimer(0.5f);
    }
    private void OnLeaveFinished()
    {
        mState = State.Close;
    }

    /// <summary>
    /// 清除所有数据
    /// </summary>
    public void ReleaseAll()
    {
        // Only the queue is emptied; a notice already on screen plays to the end, and the Close
        // state then closes the panel because nothing is left.
        getItemList.Clear();
    }

    public override void Update()
    {
        base.Update();
        switch (mState)
        {
            case State.Init:
                break;
            case State.Enter:
                {
                    // Scales screen pixels by 768 over screen height; e.g. at 1920x1080 the factor
                    // is about 0.711, so the start x is about 683 plus half the frame sprite's
                    // width, just past the right edge.
                    var tempScale = 768f / Screen.height;
                    m_tweenposition = TweenPosition.Begin(m_GOFloorFrame, 0.5f, Vector3.zero);
                    m_tweenposition.from = new Vector3(Screen.width * 0.5f * tempScale + backgroundSprite.MySprite.width * 0.5f, 0, 0);
                    m_tweenposition.animationCurve = AnimationCurveTool.BaseCurve(AnimationCurveTool.CurveBaseType.SubCurve);
                    m_tweenposition.method = UITweener.Method.EaseOut;
                    // Added as one-shot so the callback fires once for this tween; until then the
                    // state sits in Wait.
                    EventDelegate.Add(m_tweenposition.onFinished, OnCenterFinished, true);

                    mState = State.Wait;
                    break;
                }
            case State.Center:
                {
                    //延迟后播放退出
                    if (m_timer.IsExpired())
                    {
                        mState = State.Leave;
                    }
                    break;
                }
            case State.Leave:
                {
                    var tempScale = 768f / Screen.height;
                    // Mirror of Enter: moves from the centre to the same distance past the left
                    // edge.
                    m_tweenposition = TweenPosition.Begin(m_GOFloorFrame, 0.5f,new Vector3(-Screen.width * 0.5f * tempScale - backgroundSprite.MySprite.width * 0.5f, 0, 0));
                    m_tweenposition.from = Vector3.zero;
                    m_tweenposition.animationCurve = AnimationCurveTool.BaseCurve(AnimationCurveTool.CurveBaseType.AddCurve);
                    m_tweenposition.method = UITweener.Method.EaseIn;
                    EventDelegate.Add(m_tweenposition.onFinished, OnLeaveFinished, true);

                    mState = State.Wait;
                    break;
                }
            case State.Close:
                {
                    // Chaining here keeps notices strictly one after another without closing the
                    // panel in between.
                    if (getItemList.Count > 0)
                    {
                        PlayAnimationCurve();
                    }
                    else
                    {
                        Close();
                    }

                    break;
                }

        }
    }
}
