//-----------------------
// 成就界面条件
//-----------------------
using UnityEngine;

/// <summary>
/// Shows one achievement row: its description, progress, rewards and a claim button. The
/// constructor adds the row to MissionMediator.MissionDynamic, and SetItemInfo or SetMissionInfo
/// fill it in. Claiming grants the rewards and removes the mission through MissionManager.
/// </summary>
public class MissionComponent
{
    #region 变量

    // 主界面
    private MissionMediator missionMediator;

    // 成就界面
    private CPanel missionPanel;

    // 领取按钮
    private CButton missionButton;

    // 成就内容
    private CLabel missionContent;

    // 任务进度
    private CLabel missionProgress;

    // 金币奖励
    private CLabel missionReward1;

    // 经验奖励
    private CLabel missionReward2;

    // 奖池金币奖励
    private CLabel missionReward3;

    // 奖品图片背景
    private CSprite spr_iconBg;

    // 相应任务信息
    private MissionData missionInfo;

    // 拷贝滚动条
    private UIDragScrollView dragScrollView;

    #endregion

    #region 函数

    /// <summary>
    /// 成就结构构造函数
    /// </summary>
    /// <param name="mediator">主界面</param>
    /// <param name="panel">挂载主界面成就面板上的成就条目面板</param>
    public MissionComponent(MissionMediator mediator, CPanel panel, MissionData stMission)
    {
        // The constructor does not call SetMissionInfo, so the labels stay as the prefab had them
        // until SetItemInfo or SetMissionInfo runs.
        missionMediator = mediator;
        missionInfo = stMission;

        // 任务条目
        missionPanel = missionMediator.MissionDynamic.AddItem("component_mission");

        // 领取按钮
        missionButton = missionPanel.GetElementBase("(Button)getaward") as CButton;
        missionButton.SetClickDelegate(OnMissionButton, 0, false);
        missionButton.Text = Common.GetText(3100000);

        // 任务内容
        missionContent = missionPanel.GetElementBase("(Label)missioncontent") as CLabel;
        missionContent.SetAlpha = 1f;

        // 进度
        missionProgress = missionPanel.GetElementBase("(Label)process") as CLabel;

        // 金币奖励
        missionReward1 = missionPanel.GetElementBase("(Label)awardnum1") as CLabel;

        // 经验奖励
        missionReward2 = missionPanel.GetElementBase("(Label)awardnum2") as CLabel;

        // 奖池金币奖励
        missionReward3 = missionPanel.GetElementBase("(Label)awardnum3") as CLabel;

        // 领取奖励
        Common.SetStaticLabel(missionPanel, "(Label)awawd", 2300002);

        // 奖品背景
        spr_iconBg = missionPanel.GetElementBase("(Sprite)iconbg") as CSprite;

        // The UIDragScrollView is read from the button's object and may be null;
        // SetDragScrollViewEnable checks for that.
        dragScrollView = missionButton.ElementObj.GetComponent<UIDragScrollView>();
    }

    /// <summary>
    /// 设置任务
    /// </summary>
    /// <param name="stMission">任务信息</param>
    public void SetItemInfo(MissionData stMission)
    {
        missionInfo = stMission;
        SetMissionInfo();
    }

    /// <summary>
    /// 设置任务信息
    /// </summary>
    public void SetMissionInfo()
    {
        // 任务信息判空
        if (missionInfo == null)
        {
            // A null mission or a missing table entry returns before any label is touched, so the
            // row keeps whatever it showed before.
            return;
        }

        MissionContent stContent = HolderManager.m_MissionHolder.GetStaticInfo(missionInfo.MissionID);

        // 任务静态表判空
        if (stContent == null)
        {
            return;
        }

        // 玩家等级
        int nPlayerLevel = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.Level;

        // 任务等级
        byte bQuality = missionInfo.Quality;

        // 奖励经验
        int nMissionExp = SingletonObject<MissionManager>.GetInst().GetMissionExp(missionInfo);

        // 奖励金币
        int nMissionGold = SingletonObject<MissionManager>.GetInst().GetMissionGold(missionInfo);

        // 奖池币奖励
        int nMissionLottery = SingletonObject<MissionManager>.GetInst().GetMissionLotteryMoney(missionInfo);

        // 显示奖励
        missionReward1.Text = nMissionGold.ToString();
        // The three reward values come from MissionManager for this mission and are shown as plain
        // integers.
        missionReward2.Text = nMissionExp.ToString();
        missionReward3.Text = nMissionLottery.ToString();

        // 根据任务等级设置背景
        switch ((eItemQuality)bQuality)
        {
            // Seven qualities each map to a background sprite; any other value leaves the previous
            // sprite in place.
            case eItemQuality.Normal:
                {
                    spr_iconBg.spriteName = "floor_blackblue";
                    break;
                }
            case eItemQuality.Green:
                {
                    spr_iconBg.spriteName = "floor_green";
                    break;
                }
            case eItemQuality.Blue:
                {
                    spr_iconBg.spriteName = "floor_mission_btanchline";
                    break;
                }
            case eItemQuality.Purple:
                {
                    spr_iconBg.spriteName = "floor_mission_achievement";
                    break;
                }
            case eItemQuality.Gold:
                {
                    spr_iconBg.spriteName = "floor_orange";
                    break;
                }
            case eItemQuality.DarkGold:
                {
                    spr_iconBg.spriteName = "floor_mission_orange";
                    break;
                }
            case eItemQuality.Red:
                {
                    spr_iconBg.spriteName = "floor_mission_mainline";
                    break;
                }
        }

        // 任务是否完成
        bool bCompelet = false;

        // 根据任务完成类型决定显示内容
        switch ((eMissionType)stContent.CompleteCondition)
        {
            // ClearMode and KillBoss have a fixed target of 1, and count as complete only when
            // Process is exactly 1.
            case eMissionType.ClearMode:
                {
                    {
                        // 显示进度
                        missionProgress.Text = missionInfo.Process + " / 1";

                        if (missionInfo.Process == 1)
                        {
                            bCompelet = true;
                        }
                    }

                    // CompleteArg[0] holds the challenge ID; if no challenge matches, the
                    // description text is left unchanged.
                    ChallengeContent stChallengeContent = HolderManager.m_ChallengeHolder.GetStaticInfo(stContent.CompleteArg[0]);

                    if (stChallengeContent != null)
                    {
                        switch ((eBattleType)stChallengeContent.BattleType)
                        {
                            case eBattleType.Protect:
                                string strMarkEasy = Common.GetText(1800002);
                                string strMarkHard = Common.GetText(1800003);
                                string strMarkCrazy = Common.GetText(1800004);

                                // For Protect, modes 1 to 3 add a difficulty word, and any other
                                // mode leaves the text unchanged. For Tower, the mode number
                                // itself is formatted into the suffix. Other battle types also
                                // leave the text unchanged.
                                if (stChallengeContent.Mode == 1)
                                {
                                    missionContent.Text = Common.GetTextS((uint)stContent.Describe, Common.GetText(stChallengeContent.Name) + " " + strMarkEasy);
                                }
                                else if (stChallengeContent.Mode == 2)
                                {
                                    missionContent.Text = Common.GetTextS((uint)stContent.Describe, Common.GetText(stChallengeContent.Name) + " " + strMarkHard);
                                }
                                else if (stChallengeContent.Mode == 3)
                                {
                                    missionContent.Text = Common.GetTextS((uint)stContent.Describe, Common.GetText(stChallengeContent.Name) + " " + strMarkCrazy);
                                }
                                break;
                            case eBattleType.Tower:
                                missionContent.Text = Common.GetTextS((uint)stContent.Describe, Common.GetText(stChallengeContent.Name) + " " + Common.GetTextS(1810004, stChallengeContent.Mode));
                                break;
                        }
                    }

                    break;
                }
            case eMissionType.KillBoss:
                {
                    {
                        // 显示进度
                        missionProgress.Text = missionInfo.Process + " / 1";

                        if (missionInfo.Process == 1)
                        {
                            bCompelet = true;
                        }
                    }

                    // CompleteArg[0] names the boss, and its NpcName is the only value passed to
                    // the description.
                    MonsterContent stMonsterContent = HolderManager.m_MonsterHolder.GetStaticInfo(stContent.CompleteArg[0]);

                    if (stMonsterContent != null)
                    {
                        missionContent.Text = Common.GetTextS((uint)stContent.Describe, Common.GetText(stMonsterContent.NpcName));
                    }

                    break;
                }
            case eMissionType.KillMonster:
                {
                    {
                        // 显示进度
                        missionProgress.Text = missionInfo.Process + " / " + (stContent.CompleteArg[1] * missionInfo.Quality).ToString(); ;

                        // The target is CompleteArg[1] times Quality. A count of 20 at quality 3
                        // shows "x / 60", and the mission completes once Process reaches 60 or
                        // more.
                        if (missionInfo.Process >= (stContent.CompleteArg[1] * missionInfo.Quality))
                        {
                            bCompelet = true;
                        }
                    }

                    MonsterContent stMonsterContent = HolderManager.m_MonsterHolder.GetStaticInfo(stContent.CompleteArg[0]);

                    if (stMonsterContent != null)
                    {
                        missionContent.Text = Common.GetTextS((uint)stContent.Describe, stContent.CompleteArg[1] * missionInfo.Quality, Common.GetText(stMonsterContent.NpcName));
                    }

                    break;
                }
            case eMissionType.Collect:
                {
                    {
                        // 显示进度
                        missionProgress.Text = missionInfo.Process + " / " + (stContent.CompleteArg[1] * missionInfo.Quality).ToString(); ;

                        if (missionInfo.Process >= (stContent.CompleteArg[1] * missionInfo.Quality))
                        {
                            bCompelet = true;
                        }
                    }

                    ItemContent itemContent = HolderManager.m_ItemHolder.GetStaticInfo(stContent.CompleteArg[0]);

                    if (itemContent != null)
                    {
                        // The arguments come in the order item name, then count, while KillMonster
                        // passes count, then name, so each Describe text must match its own order.
                        missionContent.Text = Common.GetTextS((uint)stContent.Describe, Common.GetText(itemContent.Name), stContent.CompleteArg[1] * missionInfo.Quality);
                    }

                    break;
                }
            default:
                {
                    {
                        // 显示进度
                        missionProgress.Text = missionInfo.Process + " / " + (stContent.CompleteArg[0] * missionInfo.Quality).ToString();

                        // Other mission types use CompleteArg[0] times Quality as the target, and
                        // pass the same number to the description.
                        if (missionInfo.Process >= (stContent.CompleteArg[0] * missionInfo.Quality))
                        {
                            bCompelet = true;
                        }
                    }

                    missionContent.Text = Common.GetTextS((uint)stContent.Describe, stContent.CompleteArg[0] * missionInfo.Quality);
                    break;
                }
        }

        // The claim button shows only when the mission is complete and not yet claimed. Progress
        // turns green when complete and red otherwise.
        if (bCompelet)
        {
            if (missionInfo.IsGetAward)
            {
                missionButton.SetActive(false);
            }
            else
            {
                missionButton.SetActive(true);
            }

            missionProgress.SetColor(Color.green);
        }
        else
        {
            missionButton.SetActive(false);

            missionProgress.SetColor(Color.red);
        }
    }

    /// <summary>
    /// Completion is not checked again here; the button is active only when SetMissionInfo found
    /// the mission complete and unclaimed.
    /// </summary>
    private void OnMissionButton(CButton button)
    {
        // 任务信息判空
        if (missionInfo == null)
        {
            return;
        }

        // IsGetAward is set to true below before any reward is granted, so a repeat click stops
        // here.
        if (missionInfo.IsGetAward)
        {
            return;
        }


        MissionContent stContent = HolderManager.m_MissionHolder.GetStaticInfo(missionInfo.MissionID);

        // 任务静态表判空
        if (stContent == null)
        {
            return;
        }

        // 已领取
        missionInfo.IsGetAward = true;

        // 玩家等级
        int nPlayerLevel = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.Level;

        // 任务等级
        byte bQuality = missionInfo.Quality;

        // 奖励经验
        int nMissionExp = SingletonObject<MissionManager>.GetInst().GetMissionExp(missionInfo);
        // Experience and gold go through AvatarDataManager, while the lottery amount is added
        // straight to ForverData and then shown through HUDAwardMediator.
        SingletonObject<AvatarDataManager>.GetInst().AddExp(nMissionExp, true);

        // 奖励金币
        int nMissionGold = SingletonObject<MissionManager>.GetInst().GetMissionGold(missionInfo);
        SingletonObject<AvatarDataManager>.GetInst().AddGold(nMissionGold, true);

        // 奖池币奖励
        int nMissionLottery = SingletonObject<MissionManager>.GetInst().GetMissionLotteryMoney(missionInfo);
        SingletonObject<AvatarDataManager>.GetInst().ForverData.LotteryMoney += nMissionLottery;
        SingletonObject<HUDAwardMediator>.GetInst().ShowAward(41900105, 0, nMissionLottery);

        // 领取奖励
        SingletonObject<MissionManager>.GetInst().RemoveMission(missionInfo);
        // Rewards are granted before RemoveMission, and the mediator updates only after the
        // mission has been removed.
        SingletonObject<MissionMediator>.GetInst().UpdateMissionAward();
    }

    /// <summary>
    /// 获得条目面板
    /// </summary>
    /// <returns></returns>
    public Transform GetTransform()
    {
        return missionPanel.ElementObj.transform;
    }

    /// <summary>
    /// 获得条目坐标
    /// </summary>
    /// <returns></returns>
    public Vector3 GetPosition()
    {
        // An unbuilt row returns the origin instead of reading a transform.
        if (missionPanel == null)
        {
            return Vector3.zero;
        }

        return missionPanel.ElementObj.transform.localPosition;
    }

    /// <summary>
    /// 设置拷贝滚动条
    /// </summary>
    /// <param name="benable"></param>
    public void SetDragScrollViewEnable(bool benable)
    {
        // When the button's object has no UIDragScrollView, this does nothing.
        if (dragScrollView != null)
        {
            dragScrollView.enabled = benable;
        }
    }

    #endregion
}
