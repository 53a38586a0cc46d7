/*
 * Shows queued pop-up messages one at a time in a single shared message-box panel. Callers queue
 * PopInfo entries through SetPopFrameText or SetCallBack. UpdatePanel lays out the entry at the
 * head of the queue in one of three layouts, then plays a scale-in tween, and clicks are ignored
 * until that tween ends. Each button handler dequeues the head, runs its callbacks and closes the
 * panel. Close opens the panel again while entries remain, so queued messages follow one another.
 * SetIcon turns placeholder tokens in the text into gaps of spaces and places an item-icon sprite
 * over each gap.
 */
using System.Collections.Generic;
using UnityEngine;

public class PopFrameMediator : BaseMediator
{
    /// <summary>
    /// All callers reach one shared instance, so every caller shares the same message queue.
    /// </summary>
    public static PopFrameMediator GetInst() { return SingletonObject<PopFrameMediator>.GetInst(); }
    #region 属性

    #region 界面属性
    /// <summary>
    /// Holds the children of "box", keyed by GameObject name and filled in AddEvent.
    /// setPopFrameShow hides all of them, then shows the "msg" or "tip" entry. Dictionary.Add
    /// throws if two children share a name.
    /// </summary>
    Dictionary<string, GameObject> mMessageObj = new Dictionary<string, GameObject>();

    CButton msgCancel;
    CButton msgOk;
    CButton tipCancel;
    CButton tipOk;

    CButton m_cbClose;

    CLabel msgText;

    CLabel tipText;
    CLabel tipTitle;

    CSprite mItemIcon1;
    CSprite mItemIcon2;
    CSprite mItemIcon3;

    GameObject mObjBox;

    #endregion

    /// <summary>
    /// One queued request. SetPopFrameText fills mText, mType and mBtnCallBack, and leaves
    /// mCallBack null. SetCallBack fills only mCallBack, with null text and type None.
    /// </summary>
    public class PopInfo
    {
        public string mText ;

        public PopFrameType mType ;
        public PopFrameCallBack mCallBack;
        public ButtonClickCallBack mBtnCallBack;
    }

    /// <summary>
    /// Set to the queue head on every UpdatePanel and never cleared. After the panel closes,
    /// CurrentPopFrameType still reports the last type shown.
    /// </summary>
    PopInfo m_currPopInfo = null;

    /// <summary>
    /// The head is the message on screen. UpdatePanel only peeks at it, and only the three click
    /// handlers dequeue it.
    /// </summary>
    Queue<PopInfo> mPopList = new Queue<PopInfo>();

    UITweenControl<TweenScale> tweenControl;

    /// <summary>
    /// False from UpdatePanel until the tween's OnComplete. Any click during the scale-in animation
    /// is dropped by the handlers.
    /// </summary>
    bool m_bCanClick = false;

   
    /// <summary>
    /// Decides whether the Close button cancels once the tween ends. It holds the value from the
    /// latest SetPopFrameText call rather than a per-entry value, so a newer request changes it for
    /// the message already showing.
    /// </summary>
    bool m_bCanFullCancel = true;

    /// <summary>
    /// Set by ResetLabelLanguage. SetIcon uses it both to replace icon tokens and as the separator
    /// it splits on, so both uses must see the same value.
    /// </summary>
    string StringSpace;//字符串间的空格；

    /// <summary>
    /// Value passed to mBtnCallBack: clickOk from either OK button, clickCancel from the cancel
    /// button, None from the Close button.
    /// </summary>
    public enum ClickType
    {
        None,
        clickOk,
        clickCancel,
    }
    #endregion


    public PopFrameMediator()
        : base("panel_ui_messagebox", null)
    {
    }

    private static readonly string[] Item_Icon_Name = new string[] { "resource_diamond1", "resource_gold1", "item_dragondiamond1" };


    #region 获取界面

    /// <summary>
    /// Looks up every widget of the panel once, and fills mMessageObj from the children of "box".
    /// </summary>
    protected override void AddEvent()
    {
        
        msgCancel = panel.GetElementBase("(Button)msg_cancel", true) as CButton;
        msgOk = panel.GetElementBase("(Button)msg_ok", true) as CButton;
        tipOk = panel.GetElementBase("(Button)tip_ok",true)as CButton;
        msgText = panel.GetElementBase("(Label)msg_text", true) as CLabel;
        tipText = panel.GetElementBase("(Label)tip_text",true)as CLabel;
        tipTitle = panel.GetElementBase("(Label)tip_title", true) as CLabel;

        m_cbClose = panel.GetElementBase("(Button)Close", true) as CButton;
        // The Close button starts with no click handler. OnComplete assigns one only after the
        // tween ends.
        m_cbClose.SetClickDelegate(null, 0u, true, false);

        mItemIcon1 = panel.GetElementBase("(Sprite)itemicon1", true) as CSprite;
        // With a top-left pivot, the positions SetIcon computes refer to the icon's top-left
        // corner. The same applies to the other two icons.
        mItemIcon1.MySprite.pivot = UIWidget.Pivot.TopLeft;

        mItemIcon2 = panel.GetElementBase("(Sprite)itemicon2", true) as CSprite;
        mItemIcon2.MySprite.pivot = UIWidget.Pivot.TopLeft;

        mItemIcon3 = panel.GetElementBase("(Sprite)itemicon3", true) as CSprite;
        mItemIcon3.MySprite.pivot = UIWidget.Pivot.TopLeft;

        // "box" is the container the tween scales. Its children are the per-type layouts.
        mObjBox = panel.ElementObj.transform.Find("box").gameObject;

        if (tweenControl == null)
        {
            tweenControl = panel.GetTweenScale();
        }

        msgCancel.SetClickDelegate(CancelBtnOnClick);
        msgOk.SetClickDelegate(OkBtnOnClick);
        // The tips layout shares the OK handler, so closing a tip also dequeues the entry and
        // reports clickOk.
        tipOk.SetClickDelegate(OkBtnOnClick);


        Transform boxTransform = mObjBox.transform;
        for (int i = 0, length = boxTransform.childCount; i < length; i++)
        {
            mMessageObj.Add(boxTransform.GetChild(i).name, boxTransform.GetChild(i).gameObject);
        }
        
    }
    //中英文切换时将弹出通知按钮文本一同切换
    protected override void ResetLabelLanguage()
    {
        // Button captions come from localized text ids, so they change when the language changes.
        base.ResetLabelLanguage();

        if (msgCancel != null)
        {
            msgCancel.Text = Common.GetText(9000001);
        }
        if (msgOk != null)
        {
            msgOk.Text = Common.GetText(9000000);
        }
        if (tipOk != null)
        {
            tipOk.Text = Common.GetText(9000000);
        }

        // English uses nine spaces and other languages seven. SetIcon offsets each icon by
        // StringSpace.Length / 2 × fontSize / 3: with fontSize 24, nine spaces give 4.5 × 8 = 36
        // and seven give 28.
        if (SingletonObject<CGameConfig>.GetInst().LanguageType == eLanguageType.English)
        {
            StringSpace = "         "; //9个空格
        }
        else 
        {
            StringSpace = "       "; //7个空格
        }
        
    }
    protected override void UpdatePanel()
    {
        base.UpdatePanel();

        // Runs when the panel opens, and again from SetPopFrameText while it is already open. Each
        // run redraws the current head and restarts the intro tween.
        if (IsOpen)
        {
            // Disables the Close button for the length of the tween.
            m_cbClose.SetClickDelegate(null);

            // Starts the box at zero scale so the tween grows it from nothing.
            mObjBox.transform.localScale = Vector3.zero;

            if (mPopList.Count > 0)
            {
                // Uses Peek, not Dequeue: the entry stays queued until a button handler takes it,
                // so a second UpdatePanel redraws the same message.
                PopInfo popInfo = mPopList.Peek();
                m_currPopInfo = popInfo;
                setPopFrameShow(popInfo.mType, popInfo.mText);
            }
            else
            {
                // With an empty queue it logs and returns before the tween, so the box stays at
                // zero scale and m_bCanClick is not reset.
                MyLog.LogError("Error : mPopList count is 0");
                return;
            }

            tweenControl.AddTweener(mObjBox);
            // Clears any earlier finish delegate and event delegates, so a previous tween cannot
            // call OnComplete for this one.
            tweenControl.SetFinishDelegate(null);
            tweenControl.RemoveEventDelegate();

            // The scale climbs from 0 to 1 by key 0.2, then eases back to 0.9 by key 0.35.
            AnimationCurve curve = new AnimationCurve(new Keyframe[]{
                            new Keyframe(0f,0f),
                            new Keyframe(0.2f,1f),
                            new Keyframe(0.35f,0.9f)});

            // Scales the box from zero to one over 0.3 with no delay, playing once, shaped by the
            // curve above.
            tweenControl.Begin(mObjBox, Vector3.zero, Vector3.one, 0.3f, 0f, AnimationCurveTool.CurveBaseType.ConstantCurve, UITweener.Method.EaseIn, UITweener.Style.Once, 0, curve);
            tweenControl.SetFinishDelegate(OnComplete);

            m_bCanClick = false;

            // Showing a message always closes the loading-circle panel.
            SingletonObject<LoadingCircleMediator>.GetInst().Close(null);
        }
    }

    /// <summary>
    /// Tween-finished handler. It unblocks clicks and gives the Close button the cancel handler
    /// only when m_bCanFullCancel is true.
    /// </summary>
    void OnComplete()
    {
        tweenControl.SetFinishDelegate(null);
        tweenControl.RemoveEventDelegate();

        m_bCanClick = true;

        if (m_bCanFullCancel)
        {
            m_cbClose.SetClickDelegate(CancelCloseBtnOnClick);
        }
        else
        {
            m_cbClose.SetClickDelegate(null);
        }

        // Only buttons active in the current layout have their events switched off and back on.
        if (msgCancel.IsActive())
        {
            msgCancel.EnabledEvent(false);
            msgCancel.EnabledEvent(true);
        }

        if (msgCancel.IsActive())
        {
            msgCancel.EnabledEvent(false);
            msgCancel.EnabledEvent(true);
        }

        if (msgOk.IsActive())
        {
            msgOk.EnabledEvent(false);
            msgOk.EnabledEvent(true);
        }

        if (tipOk.IsActive())
        {
            tipOk.EnabledEvent(false);
            tipOk.EnabledEvent(true);
        }
    }

    public override void Close(CButton source = null)
    {
        // Closes first, then opens again if entries remain, so the next head is shown without any
        // caller having to ask.
        base.Close(source);

        if (mPopList.Count > 0)
        {
            Open();
        }
    }

    #endregion


    /// <summary>
    /// The OK handler, shared by both OK buttons. It runs mCallBack first, then mBtnCallBack with
    /// clickOk. Both callbacks run before Close, while the panel is still open.
    /// </summary>
    void OkBtnOnClick(CButton source)
    {
        if (!m_bCanClick)
        {
            return;
        }

        if (mPopList.Count > 0)
        {
            PopInfo popInfo = mPopList.Dequeue();
            if (popInfo.mCallBack != null)
            {
                popInfo.mCallBack();
            }

            if (popInfo.mBtnCallBack != null)
            {
                popInfo.mBtnCallBack(ClickType.clickOk);
            }
        }

        Close();
    }

    /// <summary>
    /// Cancel runs only mBtnCallBack, with clickCancel; an entry's mCallBack is skipped on this
    /// path.
    /// </summary>
    void CancelBtnOnClick(CButton source)
    {
        if (!m_bCanClick)
        {
            return;
        }

        if (mPopList.Count > 0)
        {
            PopInfo popInfo = mPopList.Dequeue();
            if (popInfo.mBtnCallBack != null)
            {
                popInfo.mBtnCallBack(ClickType.clickCancel);
            }
        }

        Close();
    }
    /// <summary>
    /// Handler for the Close button, set only when m_bCanFullCancel was true at tween end. It
    /// reports None to mBtnCallBack.
    /// </summary>
    void CancelCloseBtnOnClick(CButton source)
    {
        if (!m_bCanClick)
        {
            return;
        }

        if (mPopList.Count > 0)
        {
            PopInfo popInfo = mPopList.Dequeue();
            if (popInfo.mBtnCallBack != null)
            {
                popInfo.mBtnCallBack(ClickType.None);
            }
        }

        Close();
    }

    /// <summary>
    /// Returns None until the first message has been shown.
    /// </summary>
    public PopFrameType CurrentPopFrameType
    {
        get
        {
            if (m_currPopInfo != null)
            {
                return m_currPopInfo.mType;
            }
            else
            {
                return PopFrameType.None;
            }
        }
    }

    /// <summary>
    /// Hides every layout, then activates and sizes the one for the given type. Types not listed,
    /// such as None from SetCallBack, leave everything hidden.
    /// </summary>
    void setPopFrameShow(PopFrameType type, string popText)
    {
        foreach (var item in mMessageObj)
        {
            item.Value.SetActive(false);
        }

        // NGUIText holds static measuring state, so the scale is reset here and the size fields
        // are set before each CalculatePrintedSize call.
        NGUIText.fontScale = 1;
        switch (type)
        {
            case PopFrameType.singleOkButton:
                {
                    mMessageObj["msg"].SetActive(true);

                    msgCancel.SetActive(false);

                    mItemIcon1.SetActive(false);
                    mItemIcon2.SetActive(false);
                    mItemIcon3.SetActive(false);

                    // With no cancel button in this layout, OK is centred at x 0.
                    msgOk.LocalPosition = new Vector3(0, -90, 0);

                    if (popText != null)
                    {
                        msgText.Text = popText;
                        msgText.MyLabel.overflowMethod = UILabel.Overflow.ResizeFreely;
                        NGUIText.rectWidth = 400;
                        NGUIText.rectHeight = 24;
                        NGUIText.finalSize = Mathf.RoundToInt(msgText.MyLabel.fontSize / NGUIText.pixelDensity);
                        NGUIText.finalSpacingX = msgText.MyLabel.spacingX;
                        NGUIText.finalLineHeight = msgText.MyLabel.fontSize + msgText.MyLabel.spacingY;

                        // The printed size plus 10 px of padding becomes the label size. Example:
                        // printed 380×48 gives a 390×58 label; 58 is over 30, so the pivot is
                        // top-left at x = −195, centring the block.
                        Vector2 size = NGUIText.CalculatePrintedSize(popText) + new Vector2(10f, 10f);
                        msgText.MyLabel.width = (int)size.x;
                        msgText.MyLabel.height = (int)size.y;
                        // A padded height of 30 or less keeps a centred pivot at (0, 32).
                        if (size.y > 30)
                        {
                            msgText.MyLabel.pivot = UIWidget.Pivot.TopLeft;
                            msgText.LocalPosition = new Vector3(-size.x / 2, 32, 0);
                        }
                        else
                        {
                            msgText.MyLabel.pivot = UIWidget.Pivot.Center;
                            msgText.LocalPosition = new Vector3(0, 32, 0);
                        }
                    }

                    break;
                }
            case PopFrameType.okCancelButton:
                {
                    mMessageObj["msg"].SetActive(true);

                    msgCancel.SetActive(true);
                    msgOk.SetActive(true);

                    mItemIcon1.SetActive(false);
                    mItemIcon2.SetActive(false);
                    mItemIcon3.SetActive(false);

                    // The two buttons sit symmetrically at x ±115.
                    msgCancel.LocalPosition = new Vector3(-115, -90, 0);
                    msgOk.LocalPosition = new Vector3(115, -90, 0);
                    if (popText != null)
                    {
                        msgText.Text = popText;
                        msgText.MyLabel.overflowMethod = UILabel.Overflow.ResizeFreely;
                        NGUIText.rectWidth = 400;
                        NGUIText.rectHeight = 24;
                        NGUIText.finalSize = Mathf.RoundToInt(msgText.MyLabel.fontSize / NGUIText.pixelDensity);
                        NGUIText.finalSpacingX = msgText.MyLabel.spacingX;
                        NGUIText.finalLineHeight = msgText.MyLabel.fontSize + msgText.MyLabel.spacingY;

                        Vector2 size = NGUIText.CalculatePrintedSize(popText) + new Vector2(10f, 10f);
                        msgText.MyLabel.width = (int)size.x;
                        msgText.MyLabel.height = (int)size.y;
                        if (size.y > 30)
                        {
                            msgText.MyLabel.pivot = UIWidget.Pivot.TopLeft;
                            msgText.LocalPosition = new Vector3(-size.x / 2, 32, 0);
                        }
                        else
                        {
                            msgText.MyLabel.pivot = UIWidget.Pivot.Center;
                            msgText.LocalPosition = new Vector3(0, 32, 0);
                        }
                        // Runs after the label is sized and placed, because icon positions are
                        // worked out from msgText.LocalPosition.
                        SetIcon(popText);
                    }
                    break;
                }
                
            // The text is split on '$'. "Title$Body" gives title "Title" and body "Body". Any
            // other count of parts puts arr[0] in the body with an empty title, so "A$B$C" shows
            // only "A".
            case PopFrameType.tips:
                {
                    mMessageObj["tip"].SetActive(true);

                    tipOk.SetActive(true);

                   
                    tipOk.LocalPosition = new Vector3(0, -90, 0);

                    if (popText != null)
                    {
                        tipText.MyLabel.overflowMethod = UILabel.Overflow.ResizeFreely;
                        tipTitle.MyLabel.overflowMethod = UILabel.Overflow.ResizeFreely;

                        char[] separator = new char[] { '$' };
                        string[] arr = popText.Split(separator);
                        if (arr.Length == 2)
                        {
                            tipTitle.Text = arr[0];
                            tipText.Text = arr[1];

                            NGUIText.rectWidth = 400;
                            NGUIText.rectHeight = 24;
                            // Font size is divided by a fixed 0.8 rather than by pixelDensity:
                            // fontSize 20 measures at 25.
                            NGUIText.finalSize = Mathf.RoundToInt(tipText.MyLabel.fontSize / 0.8f);
                            NGUIText.finalSpacingX = tipText.MyLabel.spacingX;
                            NGUIText.finalLineHeight = tipText.MyLabel.fontSize + tipText.MyLabel.spacingY;

                            Vector2 size = NGUIText.CalculatePrintedSize(arr[1]) + new Vector2(10f, 10f);
                            tipText.MyLabel.width = (int)size.x;
                            tipText.MyLabel.height = (int)size.y;
                            if (size.y > 30)
                            {
                                // Multi-line tips use a left pivot at y 0 and are shifted left by
                                // half their width.
                                tipText.MyLabel.pivot = UIWidget.Pivot.Left;
                                tipText.LocalPosition = new Vector3(-size.x/2, 0, 0);
                            }
                            else
                            {
                                tipText.MyLabel.pivot = UIWidget.Pivot.Center;
                                tipText.LocalPosition = Vector3.zero;
                            }

                        }
                        else
                        {
                            tipTitle.Text = string.Empty;
                            tipText.Text = arr[0];

                            NGUIText.rectWidth = 400;
                            NGUIText.rectHeight = 24;
                            NGUIText.finalSize = Mathf.RoundToInt(tipText.MyLabel.fontSize / 0.8f);
                            NGUIText.finalSpacingX = tipText.MyLabel.spacingX;
                            NGUIText.finalLineHeight = tipText.MyLabel.fontSize + tipText.MyLabel.spacingY;

                            Vector2 size = NGUIText.CalculatePrintedSize(arr[0]) + new Vector2(10f, 10f);
                            tipText.MyLabel.width = (int)size.x;
                            tipText.MyLabel.height = (int)size.y;
                            if (size.y > 30)
                            {
                                tipText.MyLabel.pivot = UIWidget.Pivot.Left;
                                tipText.LocalPosition = new Vector3(-size.x / 2, 0, 0);
                            }
                            else
                            {
                                tipText.MyLabel.pivot = UIWidget.Pivot.Center;
                                tipText.LocalPosition = Vector3.zero;
                            }
                        }

                    }
                    break;
                }
            default:
                break;
        }

    }

    /// <summary>
    /// Ignores null or empty text, and ignores text equal to any queued entry's text, including the
    /// one on screen, since the head stays queued while shown.
    /// </summary>
    public void SetPopFrameText(PopFrameType frameType, string text, ButtonClickCallBack callBack = null,bool itemCancel = true)
	{
		if (string.IsNullOrEmpty(text))
		{
			return;
		}
  
		foreach (PopInfo item in mPopList)
		{
			if (text == item.mText)
			{
				return;
			}
		}

        // Overwrites the shared full-cancel flag even while an earlier message is still showing.
        m_bCanFullCancel = itemCancel;

		PopInfo popInfo = new PopInfo();
		popInfo.mCallBack = null;
		popInfo.mBtnCallBack = callBack;
		popInfo.mText = text;
		popInfo.mType = frameType;
		mPopList.Enqueue(popInfo);

        // When already open, UpdatePanel redraws the current head and restarts its tween. The new
        // entry waits its turn in the queue.
        if (!IsOpen)
        {
            Open();
        }
        else
        {
            UpdatePanel();
        }
	}

    // 设置物品图标
    void SetIcon(string text)
    {
        // Only the first token type found (%p, then %g, then %r) is used, and every occurrence of
        // it becomes StringSpace. Text without a token leaves all icons hidden.
        text = text.Trim();
        byte itemtype;//1.钻石 2.资源 3.道具;
        if (text.Contains("%p"))
        { 
            itemtype = 1;
            text = text.Replace("%p", StringSpace);
        }
		else if (text.Contains("%g"))
        { 
            itemtype =2;
            text = text.Replace("%g",StringSpace);
       }
		else if (text.Contains("%r"))
        { 
            itemtype =3;
            text = text.Replace("%r",StringSpace);
       }
		else
		{
			return;
		}
        string[] whitespace = new string[]{StringSpace};
        // Splitting on StringSpace leaves one more part than there were tokens. More than three
        // parts skips the loop, and the label stays empty after the next line.
        string[] arr = text.Split(whitespace,System.StringSplitOptions.None);
        // CalculateEndPosition reads NGUIText's static spacing and the size fields set in
        // setPopFrameShow.
        NGUIText.spacingX = msgText.MyLabel.spacingX;
        NGUIText.spacingY = msgText.MyLabel.spacingY;
        msgText.Text = string.Empty;
        if (arr != null && arr.Length <= 3)
        { 
            text = string.Empty;
            // Rebuilds the label one part at a time. After each part except the last, it measures
            // where the printed text ends and drops the icon into the space gap that follows.
            for(int i = 0,length = arr.Length;i!=length;++i)
            {
                text+=arr[i];
                msgText.Text = text;
                if(i!=arr.Length-1)
                {
                    if(itemtype == 1)//钻石
                    {
                        text+=StringSpace;
                        Vector2 v2 = NGUIText.CalculateEndPosition(msgText.MyLabel.processedText);
                        mItemIcon1.SetActive(true);
                        mItemIcon1.MakePixelPerfect();
                        // Example: label at (−100, 32), end position (60, 12), fontSize 24, nine
                        // spaces, icon width 40. Then x = −100 + 60 + 36 − 20 = −24 and y = 32 −
                        // 12 + 4 = 24.
                        mItemIcon1.LocalPosition = new Vector3(msgText.LocalPosition.x + v2.x + StringSpace.Length / 2f * msgText.MyLabel.fontSize / 3f - mItemIcon1.MySprite.width / 2, msgText.LocalPosition.y - v2.y + 4, 0f);
                    }
                    else if(itemtype == 2)//资源
                    {
                        text+=StringSpace;
                        Vector2 v2 = NGUIText.CalculateEndPosition(msgText.MyLabel.processedText);
                        mItemIcon2.SetActive(true);
                        mItemIcon2.MakePixelPerfect();
                        mItemIcon2.LocalPosition = new Vector3(msgText.LocalPosition.x + v2.x + StringSpace.Length / 2f * msgText.MyLabel.fontSize / 3f - mItemIcon1.MySprite.width / 2, msgText.LocalPosition.y - v2.y + 4, 0f);

                    }
                    else if(itemtype == 3)//道具
                    {
                        text+=StringSpace;
                        Vector2 v2 = NGUIText.CalculateEndPosition(msgText.MyLabel.processedText);
                        mItemIcon3.SetActive(true);
                        mItemIcon3.MakePixelPerfect();
                        mItemIcon3.LocalPosition = new Vector3(msgText.LocalPosition.x+v2.x +StringSpace.Length/2f*msgText.MyLabel.fontSize/3f - mItemIcon1.MySprite.width/2,msgText.LocalPosition.y-v2.y+4,0f);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Queues a text-less entry of type None without opening or updating the panel. Its mCallBack
    /// runs only from OkBtnOnClick while it is the head. Its null text never matches
    /// SetPopFrameText's duplicate check.
    /// </summary>
    public void SetCallBack( PopFrameCallBack callBack = null)
    {
        PopInfo popInfo = new PopInfo();
        popInfo.mCallBack = callBack;
        popInfo.mBtnCallBack = null;
        popInfo.mText = null;
        popInfo.mType = PopFrameType.None;
        mPopList.Enqueue(popInfo);
    }
}
