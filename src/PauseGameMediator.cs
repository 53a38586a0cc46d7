/*
 * Runs the pause panel, which has three pages. The main page holds music, sound, language, help
 * and exit; the battle-settings page holds auto battle, fly words, summon, reconnect, auto sell or
 * split, AutoSellWenshen and a quality filter; the CDK page redeems codes. AddEvent finds every
 * control once and binds its callback. UpdatePanel pauses a running battle and opens the main page
 * through ChangeToState, which shows one page object, hides the other two and copies the stored
 * settings into its controls. The callbacks write each change straight back to CGameConfig,
 * CMusicManager or the avatar's persistent data, and Close resumes the battle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// All fields are filled in AddEvent, and the handlers below need it to have run first. Apart from
/// the panel check in the music and sound callbacks and existBtn in ChangeToState, none of them
/// checks a control for null. m_state is assigned only in ChangeToState.
/// </summary>
public class PauseGameMediator : BaseMediator
{
    #region 游戏设置
    /// <summary>
    /// 音乐设置
	/// </summary>
	private CTabButton musicBtn;
	/// <summary>
	/// 音乐开关
	/// </summary>
	private CLabel musicLabel;
	/// <summary>
	/// 音效设置
	/// </summary>
	private CTabButton soundBtn;
	/// <summary>
	/// 音效开关
	/// </summary>
	private CLabel soundLabel;
	/// <summary>
	/// 退出游戏
	/// </summary>
	private CButton existBtn;
    /// <summary>
    /// 帮助按钮
    /// </summary>
    private CButton helpBtn;
	/// <summary>
	/// 关闭按钮
	/// </summary>
	private CButton closeBtn;
    /// <summary>
    /// 战斗设置
    /// </summary>
    private CButton settingBtn;

    /// <summary>
    /// 简体中文单选框
    /// </summary>
    private CCheckbox cb_chinese;
    /// <summary>
    /// 英语单选框
    /// </summary>
    private CCheckbox cb_english;
    /// <summary>
    /// 高亮简体中文
    /// </summary>
    private CLabel lab_activateChinese;
    /// <summary>
    /// 未激活简体中文
    /// </summary>
    private CLabel lab_deactivateChinese;
    /// <summary>
    /// 高亮英语
    /// </summary>
    private CLabel lab_activateEnglish;
    /// <summary>
    /// 未激活英语
    /// </summary>
    private CLabel lab_deactivateEnglish;

    /// <summary>
    /// 主界面
    /// </summary>
    private GameObject m_gameSettingObj;

    /// <summary>
    /// 战斗设置界面
    /// </summary>
    private GameObject m_battleSettingObj;

    /// <summary>
    /// CDK界面
    /// </summary>
    private GameObject m_cdkObj;
    #endregion

    /// <summary>
    /// 当前页面
    /// </summary>
    private ePauseGameState m_state;
    /// <summary>
    /// 返回按钮
    /// </summary>
    private CButton backBtn;

    /// <summary>
    /// Opens the CDK page. ChangeToState shows this button only while the game state is Battle or
    /// Home.
    /// </summary>
    private CButton btn_cdk;

    #region 战斗设置
    /// <summary>
    /// 自动战斗
    /// </summary>
    private CCheckbox checkBox_autoSkill;

    /// <summary>
    /// 显示战斗飘字
    /// </summary>
    private CCheckbox checkBox_showFlyword;

    /// <summary>
    /// 禁止召唤
    /// </summary>
    private CCheckbox checkBox_forbidSummon;

    /// <summary>
    /// 断线续战
    /// </summary>
    private CCheckbox checkbox_failContinue;

    /// <summary>
    /// 自动回收文身
    /// </summary>
    private CCheckbox checkbox_autosellWenshen;

    /// <summary>
    /// 选择稀有度列表
    /// </summary>
    private CPopupList pop_selectMode;

    /// <summary>
    /// 自动出售副本装备
    /// </summary>
    private CCheckbox checkBox_autoSell;

    /// <summary>
    /// 自动分解副本装备
    /// </summary>
    private CCheckbox checkbox_autoSplit;

    /// <summary>
    /// Each quality checkbox holds one bit of CGameConfig.AutoSellQuality as its Index string: 1,
    /// 2, 4 and so on up to 128, set in AddEvent. Because OnQualityStateChange reads the bit back
    /// from Index, all eight boxes share that one handler.
    /// </summary>
    private CCheckbox cb_normal;

    private CCheckbox cb_green;

    private CCheckbox cb_blue;

    private CCheckbox cb_purple;

    private CCheckbox cb_gold;

    private CCheckbox cb_drakgold;

    private CCheckbox cb_red;

    private CCheckbox cb_fruit;

    /// <summary>
    /// These labels are coloured by the ordinal quality 1 to 8 through Common.GetQualityColor. The
    /// matching checkboxes use the power-of-two bit instead, so blue has colour 3 but bit 4.
    /// </summary>
    private CLabel lab_normal;

    private CLabel lab_green;

    private CLabel lab_blue;

    private CLabel lab_purple;

    private CLabel lab_gold;

    private CLabel lab_darkgold;

    private CLabel lab_red;

    private CLabel lab_fruit;
    #endregion

    #region CDK
    /// <summary>
    /// Holds the typed code. It is emptied when the CDK page opens and after a successful
    /// redemption.
    /// </summary>
    private CInput input_cdk;

    private CButton btn_exchange;
    #endregion

    #region 构造函数
    /// <summary>
    /// Passes the panel resource name "panel_ui_pause" to the base. No control exists yet; they are
    /// bound later in AddEvent.
    /// </summary>
    public PauseGameMediator()
        : base("panel_ui_pause", null)
	{
	}
	#endregion

	#region 获取事件控件
	/// <summary>
	/// Binds each control by its element name and attaches its callback. Every lookup goes through
	/// an as cast, so the panel must contain each named element with the expected control type. If
	/// one is missing or has the wrong type, the field stays null and the call on the next line
	/// throws.
	/// </summary>
	protected override void AddEvent()
	{
        base.AddEvent();

        //游戏设置
		musicBtn = panel.GetElementBase("(TabButton)01music", true) as CTabButton;
        musicBtn.SetStateChange(OnMusicStateChange);

        //游戏音乐开关设置
		musicLabel = panel.GetElementBase("(Label)music", true) as CLabel;

        //游戏音效设置
		soundBtn = panel.GetElementBase("(TabButton)02musicXX", true) as CTabButton;
        soundBtn.SetStateChange(OnSoundStateChange);

        //游戏音效开关设置
		soundLabel = panel.GetElementBase("(Label)sound", true) as CLabel;

        //退出游戏
        existBtn = panel.GetElementBase("(Button)09exit", true) as CButton;
		existBtn.SetClickDelegate(OnExitClick);

        //帮助设置
        helpBtn = panel.GetElementBase("(Button)readme", true) as CButton;
        helpBtn.SetClickDelegate(OnClickHelp);

        //沉浸式背景
		closeBtn = panel.GetElementBase("(Button)screenClick", true) as CButton;
		closeBtn.SetClickDelegate(OnCloseClick);

        //CDK
        btn_cdk = panel.GetElementBase("(Button)cdk", true) as CButton;
        btn_cdk.SetClickDelegate(OnClickCDK);


        //简体中文单选框
        cb_chinese = panel.GetElementBase("(Toggle)chinese", true) as CCheckbox;
        cb_chinese.SetClickDelegate(OnChineseClick);

        cb_english = panel.GetElementBase("(Toggle)english", true) as CCheckbox;
        cb_english.SetClickDelegate(OnEnglishClick);

        lab_activateChinese = panel.GetElementBase("(Label)activatechinese", true) as CLabel;
        // The four language labels get fixed strings rather than Common.GetText. Each language
        // name therefore reads the same in every active language, and ResetLabelLanguage never
        // overwrites them.
        lab_activateChinese.Text = "简体中文";

        lab_deactivateChinese = panel.GetElementBase("(Label)deactivatechinese", true) as CLabel;
        lab_deactivateChinese.Text = "简体中文";

        lab_activateEnglish = panel.GetElementBase("(Label)activateenglish", true) as CLabel;
        lab_activateEnglish.Text = "English";

        lab_deactivateEnglish = panel.GetElementBase("(Label)deactivateenglish", true) as CLabel;
        lab_deactivateEnglish.Text = "English";

        //战斗设置
        settingBtn = panel.GetElementBase("(Button)battlesetting", true) as CButton;
        settingBtn.SetClickDelegate(OnClickSetting);

        //游戏设置主界面
        m_gameSettingObj = panel.FindChild("gamesetting");
        //战斗设置界面
        m_battleSettingObj = panel.FindChild("battlesetting");
        //CDK界面
        m_cdkObj = panel.FindChild("cdk");

        //自动战斗
        checkBox_autoSkill = panel.GetElementBase("(Toggle)autoskill", true) as CCheckbox;
        checkBox_autoSkill.SetStateChange(OnAutoStateChange);

        //显示战斗飘字
        checkBox_showFlyword = panel.GetElementBase("(Toggle)showflyword", true) as CCheckbox;
        checkBox_showFlyword.SetStateChange(OnShowFlyWordChange);

        //禁止召唤
        checkBox_forbidSummon = panel.GetElementBase("(Toggle)alllowsummon", true) as CCheckbox;
        checkBox_forbidSummon.SetStateChange(OnForbidSummon);
        // This box has two callbacks. The state callback stores the setting; the click callback
        // only shows a tip, and only during battle.
        checkBox_forbidSummon.SetClickDelegate(OnClickForbid);

        //断线续战
        checkbox_failContinue = panel.GetElementBase("(Toggle)autocontinue", true) as CCheckbox;
        checkbox_failContinue.SetStateChange(OnFailContinueChange);

        //自动出售装备
        checkBox_autoSell = panel.GetElementBase("(Toggle)autosell", true) as CCheckbox;
        // Sell and split share the toggle group eToggleGroup.AutoSellOrSplit. The single stored
        // AutoSell byte holds the choice for both: 1 for sell, 2 for split.
        checkBox_autoSell.SetStateChange(OnAutoSellChange, eToggleGroup.AutoSellOrSplit);

        //自动分解装备
        checkbox_autoSplit = panel.GetElementBase("(Toggle)autosplit", true) as CCheckbox;
        checkbox_autoSplit.SetStateChange(OnAutoSplitChange, eToggleGroup.AutoSellOrSplit);

        //自动回收文身
        checkbox_autosellWenshen = panel.GetElementBase("(Toggle)autosellwenshen", true) as CCheckbox;
        checkbox_autosellWenshen.SetStateChange(OnAutoSellWenshen);

        //选择需要回收的稀有度
        pop_selectMode = panel.GetElementBase("(PopupList)selectmode", true) as CPopupList;
        // Choosing a mode in this popup also writes AutoSellWenshen and ticks the recycling box;
        // see OnSelectChange.
        pop_selectMode.SetSelectionChange(OnSelectChange);

        //普通属性
        cb_normal = panel.GetElementBase("(Toggle)normal", true) as CCheckbox;
        // Index is a string, so the bit value is stored as text and parsed back with
        // MyConvert_Convert.ToInt32 in OnQualityStateChange.
        cb_normal.Index = 1.ToString();
        cb_normal.SetStateChange(OnQualityStateChange);

        lab_normal = panel.GetElementBase("(Label)normal", true) as CLabel;
        lab_normal.SetColor(Common.GetQualityColor(1));

        //罕见属性
        cb_green = panel.GetElementBase("(Toggle)green", true) as CCheckbox;
        cb_green.Index = 2.ToString();
        cb_green.SetStateChange(OnQualityStateChange);

        lab_green = panel.GetElementBase("(Label)green", true) as CLabel;
        lab_green.SetColor(Common.GetQualityColor(2));

        //稀有属性
        cb_blue = panel.GetElementBase("(Toggle)blue", true) as CCheckbox;
        // The value jumps from 2 to 4 because each quality gets its own power-of-two bit. This is
        // not the ordinal quality used for the label colour below.
        cb_blue.Index = 4.ToString();
        cb_blue.SetStateChange(OnQualityStateChange);

        lab_blue = panel.GetElementBase("(Label)blue", true) as CLabel;
        lab_blue.SetColor(Common.GetQualityColor(3));

        //史诗属性
        cb_purple = panel.GetElementBase("(Toggle)purple", true) as CCheckbox;
        cb_purple.Index = 8.ToString();
        cb_purple.SetStateChange(OnQualityStateChange);

        lab_purple = panel.GetElementBase("(Label)purple", true) as CLabel;
        lab_purple.SetColor(Common.GetQualityColor(4));

        //传说属性
        cb_gold = panel.GetElementBase("(Toggle)gold", true) as CCheckbox;
        cb_gold.Index = 16.ToString();
        cb_gold.SetStateChange(OnQualityStateChange);

        lab_gold = panel.GetElementBase("(Label)gold", true) as CLabel;
        lab_gold.SetColor(Common.GetQualityColor(5));

        //神话属性
        cb_drakgold = panel.GetElementBase("(Toggle)darkgold", true) as CCheckbox;
        cb_drakgold.Index = 32.ToString();
        cb_drakgold.SetStateChange(OnQualityStateChange);

        lab_darkgold = panel.GetElementBase("(Label)darkgold", true) as CLabel;
        lab_darkgold.SetColor(Common.GetQualityColor(6));

        //传世属性
        cb_red = panel.GetElementBase("(Toggle)red", true) as CCheckbox;
        cb_red.Index = 64.ToString();
        cb_red.SetStateChange(OnQualityStateChange);

        lab_red = panel.GetElementBase("(Label)red", true) as CLabel;
        lab_red.SetColor(Common.GetQualityColor(7));

        //至圣属性
        cb_fruit = panel.GetElementBase("(Toggle)fruit", true) as CCheckbox;
        cb_fruit.Index = 128.ToString();
        cb_fruit.SetStateChange(OnQualityStateChange);

        lab_fruit = panel.GetElementBase("(Label)fruit", true) as CLabel;
        lab_fruit.SetColor(Common.GetQualityColor(8));

        //回退
        backBtn = panel.GetElementBase("(Button)back", true) as CButton;
        // The back button is shown only on the battle-settings and CDK pages, as set in
        // ChangeToState.
        backBtn.SetClickDelegate(OnClickBack);

        //兑换
        btn_exchange = panel.GetElementBase("(Button)duihuan", true) as CButton;
        btn_exchange.SetClickDelegate(OnClickExchange);
        
        //CDK
        input_cdk = panel.GetElementBase("(Input)cdkey", true) as CInput;

    }
    /// <summary>
    /// 重置文本
    /// </summary>
    protected override void ResetLabelLanguage()
    {
        // Sets every translated caption from a Common.GetText ID, after the base has done its own.
        // The language-name labels set in AddEvent are left untouched.
        base.ResetLabelLanguage();

        settingBtn.Text = Common.GetText(9000044);

        Common.SetStaticLabel(panel, "(Label)autoskill", 9000009);              //自动战斗
        Common.SetStaticLabel(panel, "(Label)showflyword", 9000017);            //战斗飘字
        Common.SetStaticLabel(panel, "(Label)alllowsummon", 9000028);           //禁止召唤
        Common.SetStaticLabel(panel, "(Label)autocontinue", 9000043);              //断线续战

        Common.SetStaticLabel(panel, "(Label)autosell", 9000045);               //自动出售副本装备
        Common.SetStaticLabel(panel, "(Label)autosplit", 9000046);              //自动分解副本装备

        Common.SetStaticLabel(panel, "(Label)cdktip", 9000053);                 //CDK兑换码

        //装备品质
        lab_normal.Text = Common.GetText(2700002);           //普通属性
        lab_green.Text = Common.GetText(2700003);             //罕见属性
        lab_blue.Text = Common.GetText(2700004);            //稀有属性
        lab_purple.Text = Common.GetText(2700005);             //史诗属性
        lab_gold.Text = Common.GetText(2700006);          //传说属性
        lab_darkgold.Text = Common.GetText(2700007);        //神话属性
        lab_red.Text = Common.GetText(2700008);            //传世属性
        lab_fruit.Text = Common.GetText(2700009);          //至圣属性

        //兑换码兑换
        btn_exchange.Text = Common.GetText(9000054);

        //帮助
        helpBtn.Text = Common.GetText(7100000);

        Common.SetStaticLabel(panel, "(Label)autosellwenshen", 9000135);        //自动回收文身
    }
    #endregion

    #region 控件回调
    /// <summary>
    /// 简体中文
    /// </summary>
    private void OnChineseClick(CCheckbox checkbox)
    {
        // Both language checkboxes go through ChangeLanguage, which ignores a click on the
        // language already active.
        ChangeLanguage(eLanguageType.SimpleChinese);
    }

    /// <summary>
    /// 英语
    /// </summary>
    private void OnEnglishClick(CCheckbox checkbox)
    {
        ChangeLanguage(eLanguageType.English);
    }

    /// <summary>
    /// 点击战斗设置
    /// </summary>
    private void OnClickSetting(CButton button)
    {
        // Opens the battle-settings page; ChangeToState reloads the stored values into its
        // controls.
        ChangeToState(ePauseGameState.BattleSetting);
    }


    /// <summary>
    /// 点击CDK
    /// </summary>
    private void OnClickCDK(CButton button)
    {
        // Opens the CDK page; ChangeToState empties the input box.
        ChangeToState(ePauseGameState.CDK);
    }
    #endregion

    /// <summary>
    /// 切换语言
    /// </summary>
    private void ChangeLanguage(eLanguageType type)
    {
        // Picking the active language returns at once, so ticking the current box again never
        // opens the confirm popup.
        if (type == CGameConfig.GetInst().LanguageType)
        {
            return;
        }

        // A language change restarts the flow. On OK the new language is stored, the current Home
        // or Battle scene is released and the game state returns to Login. On any other answer the
        // opposite checkbox is ticked, which restores the visible choice. For example, picking
        // English while Chinese is active and then cancelling re-checks cb_chinese.
        SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.okCancelButton, Common.GetText(2000030), delegate (PopFrameMediator.ClickType clickType)
        {
            if (clickType == PopFrameMediator.ClickType.clickOk)
            {
                CGameConfig.GetInst().ChangeLanguage(type);
                if (ClientMain.GetInst().GetCurrentState() == eGameState.Home)
                {
                    HomeScene.GetInst().Release();
                }
                else if (ClientMain.GetInst().GetCurrentState() == eGameState.Battle)
                {
                    BattleScene.GetInst().Release();
                }
                ClientMain.GetInst().SetGameState(eGameState.Login);
            }
            else
            {
                if (type == eLanguageType.English)
                {
                    cb_chinese.IsChecked = true;
                }
                else if (type == eLanguageType.SimpleChinese)
                {
                    cb_english.IsChecked = true;
                }
            }
        });
    }

    #region 事件回调
    /// <summary>
    /// 音乐开关Button的状态回调
    /// </summary>
    private void OnMusicStateChange(CTabButton tabButton, bool state)
    {
        // Turning music on also calls panel.InitSound when the panel exists; turning it off only
        // stores the state. Either way SetMusiclabel then updates the caption.
        if (state)
		{
			SingletonObject<CMusicManager>.GetInst().SetMusicState(true);
            if (panel != null)
            {
                panel.InitSound();
            }
        }
		else
		{
			SingletonObject<CMusicManager>.GetInst().SetMusicState(false);
        }
        SetMusiclabel(state);
    }

    /// <summary>
    /// 音效开关Button的状态回调
    /// </summary>
    private void OnSoundStateChange(CTabButton tabButton, bool state)
    {
        // Follows the same pattern as music. On stores the state and reinitialises panel sound,
        // off only stores the state, and the caption is updated in both cases.
        if (state)
		{
			SingletonObject<CMusicManager>.GetInst().SetSoundState(true);
            if( panel != null )
            {
                panel.InitSound();
            }
        }
		else
		{
			SingletonObject<CMusicManager>.GetInst().SetSoundState(false);
		}
        SetSoundlabel(state);
    }

    /// <summary>
    /// 退出按钮的回调
    /// </summary>
    private void OnExitClick(CButton button)
    {
        // Closes the panel first. In battle, Close already resumes movement and the battle scene
        // before any scene is released below.
        Close(null);

        // From battle the player goes back to the home scene. From home the scene is released and
        // the game returns to Login. In any other game state the panel just closes.
        if (ClientMain.GetInst().GetCurrentState() == eGameState.Battle)
        {
            // 沙盘界面退出
            if (AvatarDataManager.GetInst().CurrChallengeID == 5001)
            {
                SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.okCancelButton, Common.GetText(9000034), delegate (PopFrameMediator.ClickType clickType)
                {
                    if (clickType == PopFrameMediator.ClickType.clickOk)
                    {
                        BattleScene.GetInst().Release();

                        // 加载主城场景
                        CLoadingManager.GetInst().JumpTo(eGameState.Battle, eGameState.Home, delegate ()
                        {
                            CHomeLoading.GetInst().EnterScene(1000u, true);
                        });
                    }
                });
            }
            else
            {
                // Any other battle is released at once. The home scene is then loaded through
                // CLoadingManager.JumpTo and the map trusteeship flag is cleared.
                BattleScene.GetInst().Release();

                // 加载主城场景
                 CLoadingManager.GetInst().JumpTo(eGameState.Battle, eGameState.Home, delegate ()
                {
                    CHomeLoading.GetInst().EnterScene(1000u, true);
                });

                MapTrusteeshipManager.GetInst().IsTrusteeship = false;
            }
        }
        else if (ClientMain.GetInst().GetCurrentState() == eGameState.Home)
        {
            HomeScene.GetInst().Release();
            ClientMain.GetInst().SetGameState(eGameState.Login);
        }
    }

    /// <summary>
    /// 点击帮助
    /// </summary>
    private void OnClickHelp(CButton button)
    {
        SingletonObject<GameHelpMediator>.GetInst().Open();
    }

    /// <summary>
    /// 点击关闭按钮回调
    /// </summary>
    private void OnCloseClick(CButton button)
    {
        // The background click closes the panel only from the main page. On the battle-settings or
        // CDK page it does nothing, so the back button must be used first.
        if (m_state == ePauseGameState.Main)
        {
            if (ClientMain.GetInst().GetCurrentState() == eGameState.Battle)
            {
                Avatar.GetInst().PauseAvatarMove(false);
                BattleScene.GetInst().Pause(false);
            }
            Close();
        }
    }

    /// <summary>
    /// 自动战斗
    /// </summary>
    private void OnAutoStateChange(CCheckbox checkbox, bool state)
    {
        // Auto battle is saved as 1 or 0 in the avatar's persistent data. During battle the
        // avatar's AI is also switched at once through ChangeAI.
        if (state)
        {
            AvatarDataManager.GetInst().ForverData.AutoSkill = 1;
        }
        else
        {
            AvatarDataManager.GetInst().ForverData.AutoSkill = 0;
        }

        if (ClientMain.GetInst().GetCurrentState() == eGameState.Battle)
        {
            Avatar.GetInst().ChangeAI(state);
        }
    }

    /// <summary>
    /// 显示战斗飘字
    /// </summary>
    private void OnShowFlyWordChange(CCheckbox checkbox, bool state)
    {
        // The fly-word, forbid-summon and fail-continue settings are plain booleans, copied
        // straight into CGameConfig.
        CGameConfig.GetInst().ShowFlyWord = state;
    }

    private void OnForbidSummon(CCheckbox checkbox, bool state)
    {
        CGameConfig.GetInst().ForbidSummon = state;
    }

    /// <summary>
    /// 禁止召唤提示
    /// </summary>
    private void OnClickForbid(CCheckbox checkbox)
    {
        if (ClientMain.GetInst().GetCurrentState() == eGameState.Battle)
        {
            SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.singleOkButton, Common.GetText(9000029), null);
        }
    }

    /// <summary>
    /// 自动出售回调
    /// </summary>
    private void OnAutoSellChange(CCheckbox checkbox, bool state)
    {
        // Only a checked state writes AutoSell: 1 here, 2 in OnAutoSplitChange. An unchecked state
        // writes nothing.
        if (state)
        {
            CGameConfig.GetInst().AutoSell = 1;
        }
    }

    /// <summary>
    /// 自动分解回调
    /// </summary>
    private void OnAutoSplitChange(CCheckbox checkbox, bool state)
    {
        if (state)
        {
            CGameConfig.GetInst().AutoSell = 2;
        }
    }

    /// <summary>
    /// 断线续战
    /// </summary>
    private void OnFailContinueChange(CCheckbox checkbox, bool state)
    {
        CGameConfig.GetInst().FailContinue = state;
    }

    /// <summary>
    /// 自动回收文身
    /// </summary>
    private void OnAutoSellWenshen(CCheckbox checkbox, bool state)
    {
        // When the box is checked, the mode comes from comparing the popup's current text with the
        // three translated mode names: 1 for the first, 2 for the second, 3 for the third. Text
        // matching none of them leaves AutoSellWenshen unchanged. Unchecking stores 0, which
        // ChangeToState reads as off.
        if (state)
        {

            string upName = Common.GetText(7300017);                //向上回收文身
            string eqName = Common.GetText(7300018);                //回收同级文身
            string downName = Common.GetText(7300019);              //向下回收文身

            if (pop_selectMode.MyPopupList.value == upName)
            {
                CGameConfig.GetInst().AutoSellWenshen = 1;
            }
            else if (pop_selectMode.MyPopupList.value == eqName)
            {
                CGameConfig.GetInst().AutoSellWenshen = 2;
            }
            else if (pop_selectMode.MyPopupList.value == downName)
            {
                CGameConfig.GetInst().AutoSellWenshen = 3;
            }
        }
        else
        {
            CGameConfig.GetInst().AutoSellWenshen = 0;
        }
    }

    /// <summary>
    /// Matches the chosen text to its position in the popup items, so index 0, 1 or 2 becomes
    /// AutoSellWenshen 1, 2 or 3. ChangeToState builds the list in that same order. Items 0 to 2
    /// are read without a count check, so the list must already hold three entries. Choosing any
    /// mode then ticks the recycling checkbox.
    /// </summary>
    private void OnSelectChange(CPopupList pPopupList, string value)
    {
        List<string> lSelectItem = pop_selectMode.GetItem();
        if (value == lSelectItem[0])
        {
            CGameConfig.GetInst().AutoSellWenshen = 1;
        }
        else if (value == lSelectItem[1])
        {
            CGameConfig.GetInst().AutoSellWenshen = 2;
        }
        else if (value == lSelectItem[2])
        {
            CGameConfig.GetInst().AutoSellWenshen = 3;
        }
        checkbox_autosellWenshen.IsChecked = true;
    }


    /// <summary>
    /// 稀有度回调
    /// </summary>
    private void OnQualityStateChange(CCheckbox checkbox, bool state)
    {
        // Sets or clears this checkbox's bit in the stored mask and leaves the other bits alone.
        // Example: AutoSellQuality 5 means normal and blue. Ticking purple (Index "8") gives 5 | 8
        // = 13, and unticking blue then gives 13 & ~4 = 9.
        int quality = MyConvert_Convert.ToInt32(checkbox.Index);
        int autoSellQuality = CGameConfig.GetInst().AutoSellQuality;

        if (state)
        {
            autoSellQuality |= quality;
        }
        else
        {
            autoSellQuality &= ~quality;
        }

        CGameConfig.GetInst().AutoSellQuality = autoSellQuality;
    }
    #endregion

    #region 界面实现
    /// <summary>
    /// 点击回退
    /// </summary>
    private void OnClickBack(CButton button)
    {
        // Back returns from either sub-page to the main page. On the main page the button is
        // hidden and this case never runs.
        switch (m_state)
        {
            case ePauseGameState.BattleSetting:
            case ePauseGameState.CDK:
                ChangeToState(ePauseGameState.Main);
                break;
        }
    }


    #region CDK
    
    /// <summary>
    /// Redeems a typed code against CDNData.CDKDict. The checks run in this order: empty input,
    /// empty table, no code equal to the input, and code id already in the avatar's CDKList. Each
    /// failed check shows its own tip and stops. On success the id goes through AddGift before any
    /// reward, a green tip shows, the input is cleared, and then every entry of the code's item
    /// table is granted.
    /// </summary>
    private void OnClickExchange(CButton button)
    {
        if (string.IsNullOrEmpty(input_cdk.Text))
        {
            SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(9000055), Color.white);
            return;
        }

        CDK cdk = null;

        Dictionary<int, CDK> cdkDict = CDNData.CDKDict;
        if (cdkDict.Count <= 0)
        {
            SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(9000121), Color.white);
            return;
        }
        else
        {
            // Scans the whole table and stops at the first entry whose code equals the input. The
            // dictionary key plays no part in the match.
            foreach (KeyValuePair<int, CDK> kvp in cdkDict)
            {
                if (kvp.Value.code.Equals(input_cdk.Text))
                {
                    cdk = kvp.Value;
                    break;
                }
            }
        }

        if (cdk == null)
        {
            SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(9000057), Color.white);
            return;
        }

        List<int> cdkList = SingletonObject<AvatarDataManager>.GetInst().ForverData.CDKList;
        if (cdkList.Contains(cdk.id))
        {
            SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(9000056), Color.white);
            return;
        }

        SingletonObject<AvatarDataManager>.GetInst().ForverData.AddGift(cdk.id, true);
        
        SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(9000058), Color.green);

        input_cdk.Text = string.Empty;

        // Each entry maps an item ID to a count. The three exact IDs are tested before the range
        // checks, because they would otherwise land in the item branch: 41900101 / 10000000 is 4.
        // Other IDs whose integer quotient by 10000000 is 3 are equipment and 4 are items; any
        // other ID grants nothing.
        foreach (KeyValuePair<int, int> kvp in cdk.itemDict)
        {
            int itemID = kvp.Key;
            int num = kvp.Value;
            //金币
            if (itemID == 41900101)
            {
                ItemData item = new ItemData(string.Empty);
                item.ItemID = itemID;
                item.Num = num;
                SingletonObject<AvatarDataManager>.GetInst().AddGold(num, true, false);
            }
            //钻石
            else if (itemID == 41900102)
            {
                ItemData item = new ItemData(string.Empty);
                item.ItemID = itemID;
                item.Num = num;
                SingletonObject<AvatarDataManager>.GetInst().AddDiamond(num, true);
            }
            //经验
            else if (itemID == 41900104)
            {
                ItemData item = new ItemData(string.Empty);
                item.ItemID = itemID;
                item.Num = num;
                SingletonObject<AvatarDataManager>.GetInst().AddExp(num, true);
            }
            //装备
            else if (itemID / 10000000 == 3)
            {
                // For equipment the count is cast to byte, which keeps only its low 8 bits, and
                // passed as CreateEquip's first argument along with the avatar's current level.
                // The award popup shows the new item's quality and a count of 1.
                ItemData item = SingletonObject<ItemManager>.GetInst().CreateEquip((byte)num, itemID, SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.Level, false, 0, null, true);
                SingletonObject<HUDAwardMediator>.GetInst().ShowAward(item.ItemID, item.Quality, 1);
                SingletonObject<ItemManager>.GetInst().AddEquip(item);
            }
            //道具
            else if (itemID / 10000000 == 4)
            {
                ItemData item = new ItemData(string.Empty);
                item.ItemID = itemID;
                item.Num = num;
                // Items show the award with quality 0 and the full count, then go into the
                // inventory through AddItem.
                SingletonObject<HUDAwardMediator>.GetInst().ShowAward(itemID, 0, num);
                SingletonObject<ItemManager>.GetInst().AddItem(itemID, num);
            }
        }
    }
    #endregion
    #endregion

    #region 功能实现
    /// <summary>
    /// 打开界面
    /// </summary>
    public void Open(bool bShowExit)
	{
        // The callback given to the base Open decides whether the exit button is visible.
        // ChangeToState sets its caption according to the game state.
        Open(delegate ()
		{
            if (bShowExit)
            {
                existBtn.SetActive(true);
            }
            else
            {
                existBtn.SetActive(false);
            }
        });
	}
	#endregion
	/// <summary>
    /// 初始化界面UI
    /// </summary>
	protected override void UpdatePanel()
	{
        // In battle this pauses avatar movement and the battle scene; Close and the background
        // click undo the pause. In every game state the panel then starts on the main page.
        base.UpdatePanel();
        if (ClientMain.GetInst().GetCurrentState() == eGameState.Battle)
        {
            Avatar.GetInst().PauseAvatarMove(true);
            BattleScene.GetInst().Pause(true);
        }

        ChangeToState(ePauseGameState.Main);
    }

    /// <summary>
    /// 切换状态
    /// </summary>
    private void ChangeToState(ePauseGameState state)
    {
        // The page is stored before the switch, so OnCloseClick and OnClickBack see the page now
        // shown. Each case shows its own page object and hides the other two.
        m_state = state;
        switch (m_state)
        {
            case ePauseGameState.Main:
                m_gameSettingObj.SetActive(true);
                m_battleSettingObj.SetActive(false);
                m_cdkObj.SetActive(false);

                // The main page hides the back button, so the background click is its way to
                // close.
                backBtn.SetActive(false);

                //游戏设置
                musicBtn.ToggleValue = SingletonObject<CMusicManager>.GetInst().GetMusicState();
                soundBtn.ToggleValue = SingletonObject<CMusicManager>.GetInst().GetSoundState();

                // The captions follow the toggle values just read back from CMusicManager, so text
                // and toggles match the stored state.
                SetMusiclabel(musicBtn.ToggleValue);
                SetSoundlabel(soundBtn.ToggleValue);

                // The exit caption differs between battle and home. In any other state it keeps
                // its previous text.
                if (existBtn != null)
                {
                    if (ClientMain.GetInst().GetCurrentState() == eGameState.Battle)
                    {
                        existBtn.Text = Common.GetText(2000036);
                    }
                    else if (ClientMain.GetInst().GetCurrentState() == eGameState.Home)
                    {
                        existBtn.Text = Common.GetText(2000035);
                    }
                }

                //CDK
                if (ClientMain.GetInst().GetCurrentState() == eGameState.Battle)
                {
                    // The CDK button is shown in Battle and Home and hidden in every other game
                    // state.
                    btn_cdk.SetActive(true);
                }
                else if (ClientMain.GetInst().GetCurrentState() == eGameState.Home)
                {
                    btn_cdk.SetActive(true);
                }
                else
                {
                    btn_cdk.SetActive(false);
                }

                //语言
                if (CGameConfig.GetInst().LanguageType == eLanguageType.SimpleChinese)
                {
                    // Ticks the box of the active language. Any language other than SimpleChinese
                    // takes the else branch and shows as English.
                    cb_chinese.IsChecked = true;
                }
                else
                {
                    cb_english.IsChecked = true;
                }
                break;
            // Every battle-settings control is reloaded from CGameConfig or the avatar's
            // persistent data. This includes the eight quality boxes, read from the same
            // AutoSellQuality bits that OnQualityStateChange writes.
            case ePauseGameState.BattleSetting:
                m_gameSettingObj.SetActive(false);
                m_battleSettingObj.SetActive(true);
                m_cdkObj.SetActive(false);

                // The sub-pages show the back button. It is the only way back, since the
                // background click is ignored away from the main page.
                backBtn.SetActive(true);
                //自动战斗
                checkBox_autoSkill.IsChecked = (AvatarDataManager.GetInst().ForverData.AutoSkill == 1);

                //战斗飘字
                checkBox_showFlyword.IsChecked = CGameConfig.GetInst().ShowFlyWord;

                //召唤
                checkBox_forbidSummon.IsChecked = CGameConfig.GetInst().ForbidSummon;

                //断线续战
                checkbox_failContinue.IsChecked = CGameConfig.GetInst().FailContinue;

                //自动回收文身
                string upName = Common.GetText(7300017);              //向上回收文身
                // The list order set here (7300017, 7300018, 7300019) fixes the mapping from index
                // to value used by OnSelectChange and by the rareness check below.
                string eqName = Common.GetText(7300018);              //回收同级文身
                string downName = Common.GetText(7300019);            //向下回收文身

                List<string> list = new List<string>();
                list.Add(upName);
                list.Add(eqName);
                list.Add(downName);

                pop_selectMode.SetActive(true);
                pop_selectMode.SetText(list);

                // Values 1 to 3 select popup entry 0 to 2 and tick the box. Any other value, 0
                // included, unticks it and leaves the popup on its current selection.
                byte rareness = CGameConfig.GetInst().AutoSellWenshen;
                if (rareness == 1)
                {
                    pop_selectMode.SetSelection(0);
                    checkbox_autosellWenshen.IsChecked = true;
                }
                else if (rareness == 2)
                {
                    pop_selectMode.SetSelection(1);
                    checkbox_autosellWenshen.IsChecked = true;
                }
                else if (rareness == 3)
                {
                    pop_selectMode.SetSelection(2);
                    checkbox_autosellWenshen.IsChecked = true;
                }
                else
                {
                    checkbox_autosellWenshen.IsChecked = false;
                }
                

                // The split box is hidden unless OpenManager.IsOpen(1002) is true. The AutoSell
                // check below still sets its ticked state when it is hidden.
                if (OpenManager.GetInst().IsOpen(1002))
                {
                    checkbox_autoSplit.SetActive(true);
                }
                else
                {
                    checkbox_autoSplit.SetActive(false);
                }


                //自动出售装备
                byte autoSell = CGameConfig.GetInst().AutoSell;
                // AutoSell 1 ticks sell and 2 ticks split. Any other value unticks both.
                if (autoSell == 1)
                {
                    checkBox_autoSell.IsChecked = true;
                }
                else if (autoSell == 2)
                {
                    checkbox_autoSplit.IsChecked = true;
                }
                else
                {
                    checkBox_autoSell.IsChecked = false;
                    checkbox_autoSplit.IsChecked = false;
                }

                //属性
                int autoSellQuality = CGameConfig.GetInst().AutoSellQuality;
                //普通属性
                cb_normal.IsChecked = ((autoSellQuality & 1) == 1) ? true : false;
                //罕见属性
                cb_green.IsChecked = ((autoSellQuality & 2) == 2) ? true : false;
                //稀有属性
                cb_blue.IsChecked = ((autoSellQuality & 4) == 4) ? true : false;
                //史诗属性
                cb_purple.IsChecked = ((autoSellQuality & 8) == 8) ? true : false;
                //传说属性
                cb_gold.IsChecked = ((autoSellQuality & 16) == 16);
                //神话属性
                cb_drakgold.IsChecked = ((autoSellQuality & 32) == 32);
                //传世属性
                cb_red.IsChecked = ((autoSellQuality & 64) == 64);
                //至圣属性
                cb_fruit.IsChecked = ((autoSellQuality & 128) == 128);
                break;
            case ePauseGameState.CDK:
                m_gameSettingObj.SetActive(false);
                m_battleSettingObj.SetActive(false);
                m_cdkObj.SetActive(true);

                backBtn.SetActive(true);

                // The input is emptied each time the CDK page opens, so any text typed before
                // leaving is lost.
                input_cdk.Text = string.Empty;

                break;

        }
    }

    /// <summary>
    /// After the base close, in battle this resumes avatar movement and the battle scene, reversing
    /// the pause from UpdatePanel. OnExitClick calls this before it releases the battle.
    /// </summary>
    public override void Close(CButton source = null)
    {
        base.Close(source);
        if (ClientMain.GetInst().GetCurrentState() == eGameState.Battle)
        {
            Avatar.GetInst().PauseAvatarMove(false);
            BattleScene.GetInst().Pause(false);
        }
    }

    /// <summary>
    /// Builds the caption from the music prefix text plus a shared suffix: 2000033 when on, 2000034
    /// when off. SetSoundlabel uses the same two suffixes.
    /// </summary>
    private void SetMusiclabel(bool bOn)
    {
        if (bOn)
        {
            musicLabel.Text = (Common.GetText(2000031) + Common.GetText(2000033));
        }
        else
        {
            musicLabel.Text = (Common.GetText(2000031) + Common.GetText(2000034));
        }
    }

	/// <summary>
	/// Works like SetMusiclabel, but starts from the sound prefix text 2000032.
	/// </summary>
	private void SetSoundlabel(bool bOn)
    {
        if (bOn)
        {
            soundLabel.Text = (Common.GetText(2000032) + Common.GetText(2000033));
        }
        else
        {
            soundLabel.Text = (Common.GetText(2000032)+ Common.GetText(2000034));
        }
    }
}
