/*
 * Drives a 12-slot lottery wheel. AddEvent binds each slot's button, highlight sprite, count label
 * and icon, and InitAwardList fills them from the saved LotteryList by each item's Pos. The draw
 * button checks keys against the price, falling back to diamonds, then takes a result from
 * LotteryManager.Doit. OnStartClick locks UI events and spins the arrow so it stops on the drawn
 * slot; a 4.5 second callback then runs TweenComplete, which unlocks events, grants the award and
 * refreshes the slots. Update reads the arrow angle every frame to light the slot under it.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
public class LotteryMediator : ResourceMediator
{
    /// <summary>
    /// Added onto lab_lottery's object in AddEvent; SetLotteryCoin drives it and skips when it is
    /// still null.
    /// </summary>
    UIScrollNumber lotteryUiScroll;            //钥匙数量
    CLabel lab_lottery;                        //金币数量

    CButton btn_back;                          //返回按钮
    CLabel[] _ratio_labels = new CLabel[4];    //4个倍率文本
    CLabel _ratio1;                            //倍率1
    CLabel _ratio4;                            //倍率4
    CLabel _ratio7;                            //倍率7
    CLabel _ratio10;                           //倍率10

    CLabel _onceCost_label;                    //花费金币
    CButton _lotteryOnce_button;               //单次抽奖按钮

    CUITexture tex_bg;                                //背景图片
    CSprite spr_money;                                //金币 钥匙工具图标
    CLabel lab_resetTime;                             //重置 时间

    Transform _arraw;                                 //箭头

    /// <summary>
    /// Set by OnStartClick and read when TweenComplete fires; a null result from Doit aborts the
    /// draw before any spin starts.
    /// </summary>
    ItemData m_currPickData;                          //当前摇出来的数据

    //动画
    List<CSprite> _awardEffect = new List<CSprite>(); //奖励动画列表
    /// <summary>
    /// Maps each flashing sprite to the id returned by UnityCallBackManager.AddCallBack, so a
    /// pending flash end can be cancelled. Dictionary.Add throws on a duplicate sprite, so entries
    /// must be cleared before PlayEffect adds them again.
    /// </summary>
    Dictionary<CSprite, uint> _effectCallBackID = new Dictionary<CSprite, uint>();

    public LotteryMediator() :
        base("panel_ui_lottery", false, true, false, null)
    {

    }

    protected override void AddEvent()
    {
        base.AddEvent();

        lab_lottery = panel.GetElementBase("(Label)luckvalue") as CLabel;
        lab_lottery.Text = "0";
        lotteryUiScroll = lab_lottery.ElementObj.AddComponent<UIScrollNumber>();   //给钥匙数添加滚动计数

        tex_bg = panel.GetElementBase("(Texture)texttipsbg") as CUITexture;
        btn_back = panel.GetElementBase("(Button)back") as CButton;
        btn_back.SetClickDelegate(OnClickButton);

        spr_money = panel.GetElementBase("(Sprite)diamondOnce_icon") as CSprite;

        // The four labels sit at 45, 135, 225 and 315 degrees and get fixed multiplier texts; the
        // same four elements are fetched again into _ratio_labels below.
        _ratio1 = panel.GetElementBase("(Label)ratio-45") as CLabel;
        _ratio1.Text = "X 2";
        _ratio4 = panel.GetElementBase("(Label)ratio-135") as CLabel;
        _ratio4.Text = "X 3";
        _ratio7 = panel.GetElementBase("(Label)ratio-225") as CLabel;
        _ratio7.Text = "X 5";
        _ratio10 = panel.GetElementBase("(Label)ratio-315") as CLabel;
        _ratio10.Text = "X 10";

        _onceCost_label = panel.GetElementBase("(Label)lottery_one_cost") as CLabel;
        _lotteryOnce_button = panel.GetElementBase("(Button)Once") as CButton;
        _lotteryOnce_button.SetClickDelegate(OnStartClick);

        lab_resetTime = panel.GetElementBase("(Label)rule") as CLabel;

        for (int i = 0, imax = _ratio_labels.Length; i < imax; i++)
        {
            // Names come from 45 + i * 90, giving ratio-45, ratio-135, ratio-225 and ratio-315 for
            // i = 0..3.
            _ratio_labels[i] = panel.GetElementBase("(Label)ratio-" + (45 + i * 90)) as CLabel;
        }

        _arraw = panel.GetElementBase("(Sprite)arraw").ElementObj.transform;

        //加入道具按钮、效果、数量、图标注册
        for (int i = 0; i < 12; i++)
        {
            // Every per-slot array is indexed by wheel slot 0..11, the same numbering
            // InitAwardList matches against ItemData.Pos.
            _lotterItemButton[i] = panel.GetElementBase("(Button)" + i + "lotteryItemInfo") as CButton;
            // Press timing is set before the duration-press delegate is bound; OnShowTipPress
            // handles both the pressed and released states.
            _lotterItemButton[i].PressTime = 0.2f;
            _lotterItemButton[i].IntervalTime = 10000000;
            _lotterItemButton[i].SetDurationPressDelegate(OnShowTipPress);             //注册 检查道具函数，不释放

            _itemEffectBgs[i] = panel.GetElementBase("(Sprite)item_effect_bg" + i) as CSprite;
            _itemNumLabels[i] = panel.GetElementBase("(Label)item_num" + i) as CLabel;
            _itemTextureIcon[i] = panel.GetElementBase("(Texture)texture_icon_" + i) as CUITexture;
        }
    }
    /// <summary>
    /// Per-slot element arrays of 12 entries, allocated at declaration so AddEvent can fill them.
    /// </summary>
    CButton[] _lotterItemButton = new CButton[12];
    CSprite[] _itemEffectBgs = new CSprite[12];
    CLabel[] _itemNumLabels = new CLabel[12];
    CUITexture[] _itemTextureIcon = new CUITexture[12];

    void OnShowTipPress(CButton button, bool pressed)
    {

        // Index holds the item's position in LotteryList, written by InitAwardList, not the slot
        // number.
        int i = MyConvert_Convert.ToInt32(button.Index);               //道具在列表中的下标

        List<ItemData> list = SingletonObject<AvatarDataManager>.GetInst().ForverData.LotteryList;
        // The list may have shrunk since Index was written, so an out-of-range index does nothing.
        if (i >= list.Count)                                       //列表没有数据的情况
        {
            return;
        }

        if (pressed)
        {

            if (list[i] != null)
            {
                SingletonObject<ItemTipMediator>.GetInst().SetItemInfo(list[i], true, 0);
            }
        }
        else
        {
            // Release closes all three tip mediators unconditionally.
            SingletonObject<ItemTipMediator>.GetInst().Close(null);
            SingletonObject<ItemTipsLeftMediator>.GetInst().Close(null);
            SingletonObject<ItemTipsRightMediator>.GetInst().Close(null);                                     //松开 关闭指示
        }


    }

    protected override void ResetLabelLanguage()
    {
        base.ResetLabelLanguage();

        Common.SetStaticLabel(panel, "(Label)title", 1090011);
        Common.SetStaticLabel(panel, "(Label)lottery_one_cxt", 3400001);
    }

    /// <summary>
    /// Animates the key counter to num through the UIScrollNumber added in AddEvent; before
    /// AddEvent has run the call does nothing.
    /// </summary>
    void SetLotteryCoin(int num)                      //钥匙数理滚动
    {
        if (lotteryUiScroll != null)
        {
            lotteryUiScroll.StartScroll(num);
        }
    }

    void OnClickButton(CButton button)                //关闭抽奖
    {
        // Close also removes the blur and releases the UI event lock before the home screen opens.
        Close();
        SingletonObject<HomeMainMediator>.GetInst().Open();
    }

    void OnStartClick(CButton button)                  //开始抽奖
    {
        // When keys fall short of the price, CheckDiamond is called with -50, matching the 50 that
        // InitAwardList shows in that case; a false result aborts before Doit.
        if (SingletonObject<AvatarDataManager>.GetInst().ForverData.LotteryMoney < SingletonObject<LotteryManager>.GetInst().GetPrice())           //计算价格是否足够抽奖
        {
            if (!SingletonObject<AvatarDataManager>.GetInst().CheckDiamond(-50, this, true))           //计算钻石是否足够购买
            {
                return;
            }
        }

        m_currPickData = SingletonObject<LotteryManager>.GetInst().Doit();
        if (m_currPickData == null)
            return;

        SetLotteryCoin(SingletonObject<AvatarDataManager>.GetInst().ForverData.LotteryMoney);      //刷新现有数机的钥匙数

        CleanAllLoopEffect();                                              //清空特效
        CleanAwardEffect();

        SingletonObject<UIManager>.GetInst().IsLockNGUIEvent(true);   //动画期间锁绵 UI 事件
        // Slot numbers run opposite to the arrow angle, so the target is measured as 12 - Pos;
        // Update maps the angle back with the mirror formula.
        int tempIndex = 12 - m_currPickData.Pos;

        // The target is 3240 degrees (nine full turns) plus tempIndex * 30, minus 15 to land
        // mid-slot. Example, Pos = 3: tempIndex = 9 and z = 3240 + 270 - 15 = 3495, which is 255
        // after % 360; Update then gives 12 - ceil(255 / 30) = 12 - 9 = 3, the drawn slot.
        iTween.RotateTo(_arraw.gameObject, iTween.Hash("z", 3240f + tempIndex * 30f - 15f, "time", (float)4.0, "easetype", iTween.EaseType.easeInExpo));                            //转盘动画


        // Fires half a second after the 4 second spin ends, so the arrow has settled before events
        // unlock and the award is granted.
        SingletonObject<UnityCallBackManager>.GetInst().AddCallBack(4.5f, TweenComplete);    //添加回调

    }

    /// <summary>
    /// Order: start flashes, unlock events, show the award popup, call deleteKey on the picked
    /// data, add the item, then rebuild the slots and cost display. m_currPickData is not cleared
    /// afterwards.
    /// </summary>
    private void TweenComplete(params object[] args)
    {
        //轮盘停止转动后..播放相应的奖励动画

        PlayEffect();                  //播放动画

        //解开UI事件锁
        SingletonObject<UIManager>.GetInst().IsLockNGUIEvent(false);

        if (m_currPickData != null)
        {
            //弹出奖励界面
            SingletonObject<HUDAwardMediator>.GetInst().ShowAward(m_currPickData.ItemID, m_currPickData.Quality, m_currPickData.Num);

            m_currPickData.deleteKey();     //删除所有抽出来的物品信息

            SingletonObject<ItemManager>.GetInst().AddItem(m_currPickData.ItemID, m_currPickData.Num, string.Empty, false);
        }
        InitAwardList();                    //刷新显示
    }
    public override void Update()
    {
        base.Update();

        //动画中  计算当前箭头指向的区域
        int itemIndex = 12 - Mathf.CeilToInt(_arraw.localEulerAngles.z % 360 / 30);                     //计算箭头指向的区域   角度/30    向上取整 (+1)

        for (int i = 0; i < 12; i++)
        {
            // The states differ only when the arrow has just entered or left slot i, so one
            // boundary crossing plays the sound twice: once for the slot left and once for the
            // slot entered.
            if ((itemIndex == i) != _itemEffectBgs[i].IsActive())                                 //箭头进出区域时播放音效
            {
                SingletonObject<CMusicManager>.GetInst().CreateUISound(1182);                        //这个区域的音效
            }
            _itemEffectBgs[i].SetActive(itemIndex == i);                                                        //箭头指向的区域激活背景
            _itemEffectBgs[i].SetAlpha(itemIndex == i ? 1 : 0);                                                 //箭头指向的区域激活透明值
        }
        //动画播放完了之后 箭头区域会有一个高亮显示，直到状态的改变

        //刷新重置时间
        if (lab_resetTime != null)
        {
            // Rebuilt every frame from CTimerManager's remaining lottery time, prefixed by text
            // 3400002.
            int time = SingletonObject<CTimerManager>.GetInst().GetLotteryLeftTime();
            lab_resetTime.Text = Common.GetText(3400002) + Common.TimeToString(time);
        }
    }

    protected override void UpdatePanel()
    {
        base.UpdatePanel();

        InitAwardList();           //初始化道具

        OpenEffect();

        // CleanAllLoopEffect hides every background; the next Update relights the slot under the
        // arrow.
        CleanAllLoopEffect();               //如果正在闪烁，则关闭..
        //关闭特效

        CleanAwardEffect();

        UITool.LoadIconTexture(tex_bg, "title_ration", eResType.Public);
    }

    #region  初始化抽奖界面的道具显示
    public void InitAwardList()
    {
        List<ItemData> items = SingletonObject<AvatarDataManager>.GetInst().ForverData.LotteryList;    //需要显示的道具列表
        for (int i = 0; i < 12; i++)                         //道具槽计数12
        {
            // isNotHas becomes true when any entry has this Pos, whether or not the entry could be
            // displayed.
            bool isNotHas = false;
            for (int j = 0; j < items.Count; j++)                             //开始遍历 需要显示的道具列表的物品
            {
                if (items[j].Pos == i)                                        //物品的位置与显示位置相等的话
                {
                    // A matching entry without static info still counts as present, so its slot
                    // keeps whatever it showed before instead of being hidden. If several entries
                    // share a Pos, the last one with static info wins.
                    ItemContent itemContent = HolderManager.m_ItemHolder.GetStaticInfo(items[j].ItemID); //看看这个道具是否存在
                    if (itemContent != null)                                         //存在的话显示相应的道具列表之后的数据
                    {

                        _lotterItemButton[i].SetActive(true);
                        // Stored as a string and parsed back in OnShowTipPress to find the item
                        // for its tip.
                        _lotterItemButton[i].Index = j.ToString(); //记录道具在列表中的下标
                        UITool.LoadIconTexture(_itemTextureIcon[i], itemContent.m_icon, eResType.ItemOrEquip, null, true);
                        _itemNumLabels[i].Text = "X " + items[j].Num;
                    }

                    isNotHas = true;
                }
            }
            if (!isNotHas)                                                            //没有道具的话隐藏按钮
            {
                _lotterItemButton[i].SetActive(false);
            }
        }
        //更新一下花费钥匙的显示
        int price = SingletonObject<LotteryManager>.GetInst().GetPrice();

        // With enough keys the key icon and the real price are shown; otherwise the diamond icon
        // and a fixed 50, the same amount OnStartClick passes to CheckDiamond.
        if (SingletonObject<AvatarDataManager>.GetInst().ForverData.LotteryMoney >= price)                 //物品足够
        {
            //钥匙锁图标用
            spr_money.spriteName = "resource_qualifying";
            _onceCost_label.Text = price.ToString();

        }
        else                                                                         //消耗钻石抽奖
        {
            spr_money.spriteName = "resource_diamond1";                             //如果钥匙不行了就显示钻石图片
            price = 50;
            _onceCost_label.Text = price.ToString();
        }

        //刷新玩家拥有的钥匙数，滚动）
        SetLotteryCoin(SingletonObject<AvatarDataManager>.GetInst().ForverData.LotteryMoney);
    }
    #endregion

    //打开界面
    public override void OpenEffect()
    {
        Camera cer = SingletonObject<UIManager>.GetInst().GetCamera(eUICameraType.OrthographicOne);       //摄像机
        // The blur is added only when the orthographic UI camera exists; Close removes it by
        // effect type.
        if (null != cer)
        {
            SingletonObject<ImageEffectManager>.GetInst().CreateImageEffect(new ImageEffectParamFastBlur(cer, 1, 3, 0.25f), eImageEffectLayer.UI);        //3 是强度
        }
    }

    public override void Close(CButton source = null)                              //关闭界面, 为了返回事件的
    {
        // The base close runs first; then the blur from OpenEffect is removed and the event lock
        // from OnStartClick is lifted, so a close before TweenComplete does not leave input
        // locked.
        base.Close(source);


        SingletonObject<ImageEffectManager>.GetInst().CloseEffect(eImageEffect.FastBlur);

        SingletonObject<UIManager>.GetInst().IsLockNGUIEvent(false);                                    //其实那个动画播放会锁 事件的， 结束那里解了就行了
    }

    #region 动画效果

    void CleanAllLoopEffect()                                             //这个..  关闭滚动的, 全部显示为透明,往后压
    {
        TweenAlpha[] alphas = null;
        foreach (CSprite sp in _itemEffectBgs)
        {
            // DestroyImmediate removes the tweens within this frame, so none can raise the alpha
            // again after it is set to 0 below.
            alphas = sp.MySprite.gameObject.GetComponents<TweenAlpha>();
            if (alphas != null && alphas.Length > 0)
            {
                foreach (var al in alphas)
                {
                    UnityEngine.Object.DestroyImmediate(al);
                }
            }
            sp.SetAlpha(0);                                                    //透明
            sp.SetActive(false);                                               //背景关掉
        }
    }


    /// <summary>
    /// 播放横竖闪烁动画
    /// </summary>
    void PlayEffect()
    {
        TweenAlpha ta = null;
        TweenAlpha[] tas = null;
        foreach (var spr in _awardEffect)                        //显示绿色背景闪烁，2秒后恢复
        {
            spr.SetActive(true);
            tas = spr.ElementObj.GetComponents<TweenAlpha>();     //这个绿色背景有闪烁的效果 ， 执行这个方法前面有清除一次， 直接移除了
            foreach (var _ta in tas)
            {
                UnityEngine.Object.DestroyImmediate(_ta);
            }
            // Because the old tweens were destroyed immediately, GetComponent returns null here
            // and a fresh TweenAlpha is added.
            ta = spr.ElementObj.GetComponent<TweenAlpha>();
            if (ta == null)
                ta = spr.ElementObj.AddComponent<TweenAlpha>();

            // Ping-pongs alpha between 0 and 1 every 0.2 seconds along a two-key curve from (0,0)
            // to (1,1).
            ta.from = 0;
            ta.to = 1;
            ta.duration = 0.2F;
            ta.style = UITweener.Style.PingPong;
            Keyframe[] kf = new Keyframe[2] { new Keyframe(0, 0, 0, 1), new Keyframe(1, 1, 1, 0) };
            ta.animationCurve = new AnimationCurve(kf);
            ta.Play(true);

            // After 2 seconds ComponentFlashOfLight receives spr and stops its flash. OnStartClick
            // calls CleanAwardEffect before the spin, which empties the map so this Add finds no
            // duplicate key.
            _effectCallBackID.Add(spr, SingletonObject<UnityCallBackManager>.GetInst().AddCallBack(2, ComponentFlashOfLight, spr));
        }
    }

    /// <summary>
    /// 清除奖励动画
    /// </summary>
    private void CleanAwardEffect()
    {
        TweenAlpha[] tas = null;
        foreach (var spr in _awardEffect)
        {
            // Pending flash-end callbacks are cancelled first, then each sprite is reactivated and
            // stripped of its tweens, leaving its alpha wherever the tween stopped; both
            // collections are emptied afterwards.
            if (_effectCallBackID.ContainsKey(spr))
            {
                SingletonObject<UnityCallBackManager>.GetInst().RemoveCallBack(_effectCallBackID[spr]);
            }

            spr.SetActive(true);
            tas = spr.ElementObj.GetComponents<TweenAlpha>();
            foreach (var ta in tas)
            {
                UnityEngine.Object.DestroyImmediate(ta);
            }
        }

        _awardEffect.Clear();
        _effectCallBackID.Clear();
    }


    private void ComponentFlashOfLight(params object[] args)
    {
        if (args == null || args.Length == 0)
            return;
        //组件闪光效果
        CSprite spr = args[0] as CSprite;
        if (spr != null)
        {
            // The entry is dropped and its id passed to RemoveCallBack; the sprite is then left
            // fully opaque and taken out of _awardEffect.
            if (_effectCallBackID.ContainsKey(spr))
            {
                SingletonObject<UnityCallBackManager>.GetInst().RemoveCallBack(_effectCallBackID[spr]);
                _effectCallBackID.Remove(spr);
            }

            TweenAlpha[] tas = spr.ElementObj.GetComponents<TweenAlpha>();
            foreach (var ta in tas)
            {
                UnityEngine.Object.DestroyImmediate(ta);
            }
            spr.SetAlpha(1);

            _awardEffect.Remove(spr);

        }
    }

    #endregion
}
