/*
 * Drives one challenge panel. The constructor adds a "component_challenge" item to a parent
 * dynamic component, caches its labels, buttons and section containers, and wires the click,
 * selection and press handlers. SetChallengeInfo does the main redraw. It reads the static
 * ChallengeContent and the player's BattleData for one ID, then switches on BattleType 1, 2 or 3.
 * Those show the mode-select section, the tower section with the scene's win and lose conditions,
 * or the forver floor section, and a locked variant shows a notice naming the challenge that
 * unlocks it. Most handlers change state held on the AvatarDataManager singleton (floors, counts,
 * current IDs) and then call SetChallengeInfo, UpdateForverLevel or RefreshForverAward to redraw.
 * SetChallengeInfo must run first, because it alone sets m_nChallengeID and m_battleData, which
 * the handlers, Update and Close read.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChallengeComponent
{
    private CButton btn_explain;
    private CUITexture tex_titleBg;
    private CLabel lab_title;
    private CUITexture tex_bg;
    private CPopupList pop_selectMode;
    private CLabel lab_currMode;
    private CDynamicComponent m_awardComponent;
    private CLabel lab_award;
    private CButton btn_reset;
    private CButton btn_resetforver;
    private CButton btn_enter;
    private CLabel lab_process;
    private CLabel lab_lock;
    private CLabel lab_towerFloor;
    private CLabel lab_towerWinCondition;
    private CLabel lab_towerLoseCondition;
    private CLabel lab_forbidden;

    private CLabel lab_forverFloor;
    private CLabel lab_forverDifficulty;
    private CButton btn_last;
    private CButton btn_next;
    private CButton btn_forver_last;
    private CButton btn_forver_next;
    private CLabel lab_towerNum;

    /// <summary>
    /// Section containers. Each is the parent GameObject of one element found in the constructor,
    /// so toggling it shows or hides that whole group at once.
    /// </summary>
    private GameObject lockObj;
    private GameObject unlockObj;
    private GameObject firstObj;
    private GameObject shouhuObj;
    private GameObject towerObj;
    private GameObject forverObj;

    /// <summary>
    /// Battle data accepted by the last successful SetChallengeInfo. OnClickEnter and
    /// OnClickExplain return early while it is null.
    /// </summary>
    private BattleData m_battleData;
    /// <summary>
    /// ID of the challenge being shown. Tower stepping, both reset dialogs, Update and Close all
    /// work from this value.
    /// </summary>
    private int m_nChallengeID;
    private BaseMediator m_parentMediator;
    /// <summary>
    /// ChallengeAward items built into m_awardComponent. It is cleared together with that component
    /// before each rebuild, so entries never pile up across redraws.
    /// </summary>
    private List<ChallengeAward> awardList = new List<ChallengeAward>();

    private GameObject notOpenObj;
    private GameObject OpenObj;
    private CLabel lab_openCondition;
    private CLabel lab_resetTowerTime;
    private CLabel lab_resetForverTime;

    /// <summary>
    /// Panel created by the constructor. GetElementBase forwards lookups to it so owners can reach
    /// elements of this component.
    /// </summary>
    private CPanel m_panel;

    /// <summary>
    /// Holds the single difficulty award entry that RefreshForverAward rebuilds.
    /// </summary>
    private CDynamicComponent m_difficultyAwardComponent;
    private CLabel lab_difficultyAward;

    /// <summary>
    /// Builds the UI from the prefab item and caches every element. The prefab must contain each
    /// "(Type)name" element with the matching type: the as casts give null otherwise, and the
    /// delegate and property calls below would dereference that null.
    /// </summary>
    public ChallengeComponent(CDynamicComponent parent, BaseMediator parentMediator)
    {
        m_parentMediator = parentMediator;
        CPanel content = parent.AddItem("component_challenge", true);
        m_panel = content;
        btn_explain = content.GetElementBase("(Button)explain", true) as CButton;
        btn_explain.SetClickDelegate(OnClickExplain);
        tex_titleBg = content.GetElementBase("(Texture)titlebg", true) as CUITexture;
        lab_title = content.GetElementBase("(Label)title", true) as CLabel;
        tex_bg = content.GetElementBase("(Texture)bg", true) as CUITexture;
        pop_selectMode = content.GetElementBase("(PopupList)selectmode", true) as CPopupList;
        pop_selectMode.SetSelectionChange(OnSelectChange);
        lab_currMode = content.GetElementBase("(Label)mode", true) as CLabel;

        lab_towerFloor = content.GetElementBase("(Label)floor", true) as CLabel;
        lab_towerWinCondition = content.GetElementBase("(Label)wincondition", true) as CLabel;
        lab_towerLoseCondition = content.GetElementBase("(Label)losecondition", true) as CLabel;

        m_awardComponent = content.GetElementBase("(DynamicComponent2)awardlist", true) as CDynamicComponent;
        lab_award = content.GetElementBase("(Label)award", true) as CLabel;
        btn_reset = content.GetElementBase("(Button)reset", true) as CButton;
        btn_reset.SetClickDelegate(OnClickReset);
        btn_resetforver = content.GetElementBase("(Button)resetforver", true) as CButton;
        btn_resetforver.SetClickDelegate(OnClickResetForver);
        btn_enter = content.GetElementBase("(Button)start", true) as CButton;
        btn_enter.SetClickDelegate(OnClickEnter);
        lab_process = content.GetElementBase("(Label)process", true) as CLabel;
        lab_lock = content.GetElementBase("(Label)locked", true) as CLabel;
        btn_last = content.GetElementBase("(Button)last", true) as CButton;
        btn_last.SetClickDelegate(OnClickLast);
        btn_next = content.GetElementBase("(Button)next", true) as CButton;
        btn_next.SetClickDelegate(OnClickNext);

        lab_towerNum = content.GetElementBase("(Label)towernum", true) as CLabel;

        lab_forverFloor = content.GetElementBase("(Label)forver_floor", true) as CLabel;
        lab_forverDifficulty = content.GetElementBase("(Label)forver_difficulty", true) as CLabel;        

        lab_openCondition = content.GetElementBase("(Label)condition", true) as CLabel;
        lab_forbidden = content.GetElementBase("(Label)forbidden", true) as CLabel;

        lab_resetTowerTime = content.GetElementBase("(Label)resettowertime", true) as CLabel;
        lab_resetForverTime = content.GetElementBase("(Label)resetforvertime", true) as CLabel;

        m_difficultyAwardComponent = content.GetElementBase("(DynamicComponent2)difficultyawardlist", true) as CDynamicComponent;
        lab_difficultyAward = content.GetElementBase("(Label)award_difficulty", true) as CLabel;

        btn_forver_last = content.GetElementBase("(Button)forver_last", true) as CButton;
        btn_forver_last.SetClickDelegate(OnClickForverLast);
        // Both forver step buttons also get a duration-press delegate. Its handlers step only
        // while pressed is true, reusing the click handlers.
        btn_forver_last.SetDurationPressDelegate(OnPressForverLast);
        btn_forver_last.PressTime = 0.1f;
        btn_forver_last.IntervalTime = 0.02f;

        btn_forver_next = content.GetElementBase("(Button)forver_next", true) as CButton;
        btn_forver_next.SetClickDelegate(OnClickForverNext);
        btn_forver_next.SetDurationPressDelegate(OnPressForverNext);
        btn_forver_next.PressTime = 0.1f;
        btn_forver_next.IntervalTime = 0.02f;
        

        // These containers are found through each element's transform parent, so the prefab
        // hierarchy must keep these elements directly under their section objects.
        lockObj = lab_lock.ElementObj.transform.parent.gameObject;
        unlockObj = lab_process.ElementObj.transform.parent.gameObject;
        shouhuObj = pop_selectMode.ElementObj.transform.parent.gameObject;
        towerObj = lab_towerWinCondition.ElementObj.transform.parent.gameObject;
        forverObj = btn_resetforver.ElementObj.transform.parent.gameObject;

        notOpenObj = lab_openCondition.ElementObj.transform.parent.gameObject;
        OpenObj = btn_enter.ElementObj.transform.parent.gameObject;
    }

    /// <summary>
    /// Forwards protectMode unchanged to the popup. Its items, when built by SetChallengeInfo, are
    /// the three mode texts in the order that OnSelectChange maps to challenges 1001, 1002 and
    /// 1003.
    /// </summary>
    public void SetSelection(int protectMode)
    {
        pop_selectMode.SetSelection(protectMode);
    }

    /// <summary>
    /// Redraws the whole panel for one challenge ID. It returns before changing anything if the
    /// static content is missing, and returns again without drawing if the player's battle data is
    /// missing. Each BattleType branch shows its own section and hides the others. A final pass
    /// then greys out the title, background and explain button according to whether the not-open
    /// notice ended up visible.
    /// </summary>
    public void SetChallengeInfo(int nChallengeID)
    {
        ChallengeContent contentTemp = HolderManager.m_ChallengeHolder.GetStaticInfo(nChallengeID);
        if (contentTemp == null)
        {
            return;
        }
        m_nChallengeID = nChallengeID;
        BattleData data = SingletonObject<AvatarDataManager>.GetInst().ForverData.GetBattleData(nChallengeID);
        if (data == null)
        {
            return;
        }
        m_battleData = data;
        // The title background always uses the same public icon. The main background comes from
        // the challenge's own icon, which Close releases later.
        UITool.LoadIconTexture(tex_titleBg, "escort_title", eResType.Public);
        UITool.LoadIconTexture(tex_bg, contentTemp.icon, eResType.Public);
        lab_title.Text = Common.GetText(contentTemp.Name);
        btn_enter.Text = Common.GetText(1800010);

        // BattleType 1 is the mode-select challenge. It is never shown as not open; its lock state
        // is drawn inside the open section instead.
        if (contentTemp.BattleType == 1)
        {
            notOpenObj.SetActive(false);
            OpenObj.SetActive(true);

            // The three mode texts are built from the battle data of challenges 1001, 1002 and
            // 1003. When one of them has Lock == 1, text 1800005 is appended to that entry, so the
            // lock shows both in the current-mode label and in the popup list.
            string text_future = Common.GetText(1800002);
            string text_god = Common.GetText(1800003);
            string text_fiend = Common.GetText(1800004);
            BattleData protectbase = SingletonObject<AvatarDataManager>.GetInst().ForverData.GetBattleData(1001);
            if (protectbase != null && protectbase.Lock == 1)
            {
                text_future += Common.GetText(1800005);
            }
            BattleData protectsuper = SingletonObject<AvatarDataManager>.GetInst().ForverData.GetBattleData(1002);
            if (protectsuper != null && protectsuper.Lock == 1)
            {
                text_god += Common.GetText(1800005);
            }
            BattleData protectex = SingletonObject<AvatarDataManager>.GetInst().ForverData.GetBattleData(1003);
            if (protectex != null && protectex.Lock == 1)
            {
                text_fiend += Common.GetText(1800005);
            }
            // Mode selects which of the three texts names the current mode. Any other Mode value
            // leaves the label with its previous text.
            if (contentTemp.Mode == 1)
            {
                lab_currMode.Text = text_future;
            }
            else if (contentTemp.Mode == 2)
            {
                lab_currMode.Text = text_god;
            }
            else if (contentTemp.Mode == 3)
            {
                lab_currMode.Text = text_fiend;
            }

            // The order of this list matters. OnSelectChange maps index 0, 1 and 2 back to protect
            // modes 0 to 2 and challenges 1001 to 1003.
            List<string> strProtect = new List<string>();
            strProtect.Add(text_future);
            strProtect.Add(text_god);
            strProtect.Add(text_fiend);

            pop_selectMode.SetActive(true);
            pop_selectMode.SetText(strProtect);

            shouhuObj.SetActive(true);
            towerObj.SetActive(false);
            forverObj.SetActive(false);

            // The tower labels are cleared here because the tower branch, not this one, is the
            // only one that fills them.
            lab_towerFloor.Text = string.Empty;
            lab_towerWinCondition.Text = string.Empty;
            lab_towerLoseCondition.Text = string.Empty;

            // Locked mode: shows the lock message, greys the background, and hides the enter
            // button, the reset button and the award row.
            if (data.Lock == 1)
            {
                lockObj.SetActive(true);
                unlockObj.SetActive(false);
                lab_lock.Text = Common.GetText(1800013);

                tex_bg.SetGrayscale(true);

                btn_enter.SetActive(false);
                btn_reset.SetActive(false);
                lab_award.ElementObj.transform.parent.gameObject.SetActive(false);
            }
            else
            {
                lockObj.SetActive(false);
                unlockObj.SetActive(true);
                tex_bg.SetGrayscale(false);

                // Progress reads cleared waves against the maximum. For example, Wave 3 with
                // MaxWave 10 gives text 1800008 followed by "3 / 10".
                lab_process.Text = Common.GetText(1800008) + data.Wave.ToString() + " / " + contentTemp.MaxWave.ToString();
                btn_enter.SetActive(true);
                lab_award.ElementObj.transform.parent.gameObject.SetActive(true);
                // First-clear awards are listed only while First == 1. Each FirstAward entry
                // passes its list[0] and list[1] plus the BattleType to one ChallengeAward.
                if (data.First == 1)
                {
                    m_awardComponent.ClearItem();
                    awardList.Clear();
                    for (int i = 0, count = contentTemp.FirstAward.Count; i < count; i++)
                    {
                        ChallengeAward award = new ChallengeAward(m_awardComponent, null, null);
                        award.SetItemInfo(contentTemp.FirstAward[i].list[0], contentTemp.FirstAward[i].list[1], contentTemp.BattleType);
                        awardList.Add(award);
                    }
                    // Repositions after all items are added so the dynamic component lays them out
                    // together.
                    m_awardComponent.RepositionNow(true);
                    lab_award.Text = Common.GetText(1800009);
                }
                else
                {
                    lab_award.Text = string.Empty;
                    m_awardComponent.ClearItem();
                }

                // Reset is offered only past the first wave. Wave 0 or 1 hides it, and Wave 2
                // shows it.
                if (data.Wave > 1)
                {
                    btn_reset.SetActive(true);
                    btn_reset.Text = Common.GetText(1800011);
                }
                else
                {
                    btn_reset.SetActive(false);
                }
            }
        }
        else if (contentTemp.BattleType == 2)
        {
            // Tower lock is always read from challenge 2001, whatever floor ID was requested, so
            // the whole tower opens or stays closed as one unit.
            BattleData towerData = SingletonObject<AvatarDataManager>.GetInst().ForverData.GetBattleData(2001);
            if (towerData.Lock == 1)
            {
                notOpenObj.SetActive(true);
                OpenObj.SetActive(false);
                btn_enter.SetActive(false);

                // The unlock notice follows the UnlockArgs of challenge 2001 to the challenge that
                // opens the tower. A mode name is appended only when that challenge is BattleType
                // 1 with Mode 1, 2 or 3.
                ChallengeContent unlockContent = HolderManager.m_ChallengeHolder.GetStaticInfo(2001);
                if (unlockContent != null)
                {
                    ChallengeContent unlockTemp = HolderManager.m_ChallengeHolder.GetStaticInfo(unlockContent.UnlockArgs);
                    if (unlockTemp != null)
                    {
                        string strMode = string.Empty;
                        if (unlockTemp.BattleType == 1)
                        {
                            if (unlockTemp.Mode == 1)
                            {
                                strMode = Common.GetText(1800002);
                            }
                            else if (unlockTemp.Mode == 2)
                            {
                                strMode = Common.GetText(1800003);
                            }
                            else if (unlockTemp.Mode == 3)
                            {
                                strMode = Common.GetText(1800004);
                            }
                        }
                        lab_openCondition.Text = Common.GetTextS(1810015, Common.GetText(contentTemp.Name), Common.GetText(unlockTemp.Name) + strMode);
                    }
                }
            }
            else
            {
                notOpenObj.SetActive(false);
                OpenObj.SetActive(true);
                btn_enter.SetActive(true);

                pop_selectMode.SetActive(false);
                lab_award.ElementObj.transform.parent.gameObject.SetActive(true);

                lab_award.Text = Common.GetText(2300002);
                // The floor label formats the content's Mode value, so for tower challenges Mode
                // carries the floor number shown.
                lab_towerFloor.Text = Common.GetTextS(1810004, contentTemp.Mode);
                // Shows the remaining tower entries out of a fixed 3, using colour tags. A count
                // of zero or less is always printed as 0 in the other colour.
                if (SingletonObject<AvatarDataManager>.GetInst().ForverData.TowerNum > 0)
                {
                    lab_towerNum.Text = Common.GetText(1810009) + " [22ff22]" + SingletonObject<AvatarDataManager>.GetInst().ForverData.TowerNum.ToString() + "[-]/" + 3.ToString();
                }
                else
                {
                    lab_towerNum.Text = Common.GetText(1810009) + " [ff2222]0[-]/" + 3.ToString();
                }
                // Runs after m_nChallengeID has been assigned above, because the button bounds are
                // computed from it.
                SetTowerButtonState();

                shouhuObj.SetActive(false);
                towerObj.SetActive(true);
                forverObj.SetActive(false);

                // Unlike BattleType 1, tower awards are rebuilt on every call from FirstAward,
                // without checking First.
                m_awardComponent.ClearItem();
                awardList.Clear();
                for (int i = 0, count = contentTemp.FirstAward.Count; i < count; i++)
                {
                    ChallengeAward award = new ChallengeAward(m_awardComponent, null, null);
                    award.SetItemInfo(contentTemp.FirstAward[i].list[0], contentTemp.FirstAward[i].list[1], contentTemp.BattleType);
                    awardList.Add(award);
                }
                m_awardComponent.RepositionNow(true);

                // When the scene lookup fails, this call leaves the forbidden, win and lose labels
                // untouched, so they keep whatever they showed before.
                int mapID = contentTemp.MapID;
                SceneContent scene = HolderManager.m_SceneHolder.GetStaticInfo(mapID);
                if (scene != null)
                {
                    if (scene.ForbiddenSummon)
                    {
                        lab_forbidden.Text = Common.GetText(1810016);
                    }
                    else
                    {
                        lab_forbidden.Text = string.Empty;
                    }

                    // LoseConditions and LoseArgs are paired by index. Text 1810007 is inserted
                    // between entries but not after the last one. For example, [TimeLimit,
                    // AvatarDead] gives the header, the time text, the separator, then the death
                    // text.
                    List<byte> loses = scene.LoseConditions;
                    string lose = Common.GetText(1810006) + " : ";
                    for (int i = 0, count = loses.Count; i < count; i++)
                    {
                        switch ((eBattleLoseCondition)loses[i])
                        {
                            case eBattleLoseCondition.TimeLimit:
                                lose += Common.GetTextS(1830001, scene.LoseArgs[i]);
                                break;
                            case eBattleLoseCondition.BehitLimit:
                                lose += Common.GetTextS(1830002, scene.LoseArgs[i]);
                                break;
                            case eBattleLoseCondition.AvatarDead:
                                lose += Common.GetText(1830003);
                                break;
                            case eBattleLoseCondition.NpcDead:
                                // If the monster lookup fails, nothing is appended for this entry,
                                // but the separator after it is still added when it is not the
                                // last one.
                                MonsterContent m = HolderManager.m_MonsterHolder.GetStaticInfo(scene.LoseArgs[i]);
                                if (m != null)
                                {
                                    lose += Common.GetTextS(1830004, Common.GetText(m.NpcName));
                                }
                                break;
                            case eBattleLoseCondition.AvatarHp:
                                // The stored value is divided by 100 before the percent sign is
                                // added, so 5000 is shown as 50%.
                                lose += Common.GetTextS(1830005, (scene.LoseArgs[i] / 100).ToString() + "%");
                                break;
                            case eBattleLoseCondition.MonsterNum:
                                lose += Common.GetTextS(1830006, scene.LoseArgs[i]);
                                break;
                            case eBattleLoseCondition.KillInterval:
                                lose += Common.GetTextS(1830007, scene.LoseArgs[i]);
                                break;
                        }
                        if (i != count - 1)
                        {
                            lose += Common.GetText(1810007);
                        }
                    }
                    lab_towerLoseCondition.Text = lose;

                    // Only WinArg[0] is used. ProtectNpc, a failed monster lookup and any value
                    // not listed here leave the win label unchanged.
                    switch ((eBattleWinCondition)scene.WinCondition)
                    {
                        case eBattleWinCondition.Wave:
                            lab_towerWinCondition.Text = Common.GetText(1810005) + " : " + Common.GetTextS(1820002, scene.WinArg[0]);
                            break;
                        case eBattleWinCondition.AppointMonsterNum:
                            lab_towerWinCondition.Text = Common.GetText(1810005) + " : " + Common.GetTextS(1820003, scene.WinArg[0]);
                            break;
                        case eBattleWinCondition.ComboNum:
                            lab_towerWinCondition.Text = Common.GetText(1810005) + " : " + Common.GetTextS(1820005, scene.WinArg[0]);
                            break;
                        case eBattleWinCondition.KillNpc:
                            MonsterContent m = HolderManager.m_MonsterHolder.GetStaticInfo(scene.WinArg[0]);
                            if (m != null)
                            {
                                lab_towerWinCondition.Text = Common.GetText(1810005) + " : " + Common.GetTextS(1820001, Common.GetText(m.NpcName));
                            }
                            break;
                        case eBattleWinCondition.SurvivalTimeLimit:
                            lab_towerWinCondition.Text = Common.GetText(1810005) + " : " + Common.GetTextS(1820004, scene.WinArg[0]);
                            break;
                        case eBattleWinCondition.ProtectNpc:
                            break;
                        case eBattleWinCondition.KillAllMonster:
                            lab_towerWinCondition.Text = Common.GetText(1810005) + " : " + Common.GetText(1820006);
                            break;
                        case eBattleWinCondition.DamagePerHit:
                            lab_towerWinCondition.Text = Common.GetText(1810005) + " : " + Common.GetTextS(1820007, scene.WinArg[0]);
                            break;
                    }
                }
            }
        }
        else if (contentTemp.BattleType == 3)
        {
            // BattleType 3 is the forver challenge. Unlike the tower, its lock is read from this
            // challenge's own data, and its unlock notice follows this challenge's own UnlockArgs.
            if (data.Lock == 1)
            {
                notOpenObj.SetActive(true);
                OpenObj.SetActive(false);
                btn_enter.SetActive(false);

                ChallengeContent contentTemp2 = HolderManager.m_ChallengeHolder.GetStaticInfo(contentTemp.UnlockArgs);
                if (contentTemp2 != null)
                {
                    string strMode = string.Empty;
                    if (contentTemp2.BattleType == 1)
                    {
                        if (contentTemp2.Mode == 1)
                        {
                            strMode = Common.GetText(1800002);
                        }
                        else if (contentTemp2.Mode == 2)
                        {
                            strMode = Common.GetText(1800003);
                        }
                        else if (contentTemp2.Mode == 3)
                        {
                            strMode = Common.GetText(1800004);
                        }
                    }
                    lab_openCondition.Text = Common.GetTextS(1810015, Common.GetText(contentTemp.Name), Common.GetText(contentTemp2.Name) + strMode);
                }

                // The difficulty award row is hidden while the challenge is locked.
                // RefreshForverAward decides its visibility once the challenge is open.
                lab_difficultyAward.ElementObj.transform.parent.gameObject.SetActive(false);
            }
            else
            {
                notOpenObj.SetActive(false);
                OpenObj.SetActive(true);

                shouhuObj.SetActive(false);
                towerObj.SetActive(false);
                forverObj.SetActive(true);

                btn_enter.SetActive(true);
                btn_resetforver.SetActive(true);
                btn_resetforver.Text = Common.GetText(1810013);

                // The difficulty line appears only when ForverDifficulty is above zero. The same
                // condition gates the floor step buttons in UpdateForverLevel.
                int forverDifficulty = SingletonObject<AvatarDataManager>.GetInst().ForverData.ForverDifficulty;
                if (forverDifficulty > 0)
                {
                    lab_forverDifficulty.Text = "[ff2222]" + Common.GetText(2600008) + " " + forverDifficulty + "[-]";
                }
                else
                {
                    lab_forverDifficulty.Text = string.Empty;
                }

                pop_selectMode.SetActive(false);
                lab_award.ElementObj.transform.parent.gameObject.SetActive(false);

                // Draws the floor label and step buttons, then clears the regular award list,
                // which this mode does not use, before RefreshForverAward fills the difficulty
                // award row.
                UpdateForverLevel();
                

                m_awardComponent.ClearItem();

                RefreshForverAward();
            }
        }

        // Runs after every branch. It reads activeSelf of notOpenObj, which the tower and forver
        // branches have just set. The background stays grey for a locked BattleType 1 challenge,
        // so this pass repeats that branch's decision instead of undoing it.
        if (notOpenObj.activeSelf == true)
        {
            tex_titleBg.SetGrayscale(true);
            tex_bg.SetGrayscale(true);

            btn_explain.SetGrayscale(true);
            // While the not-open notice shows, the explain button is both greyed and made
            // unclickable, so OnClickExplain cannot fire.
            btn_explain.EnabledEvent(false);
        }
        else
        {
            tex_titleBg.SetGrayscale(false);
            tex_bg.SetGrayscale(contentTemp.BattleType == 1 && data.Lock == 1);

            btn_explain.SetGrayscale(false);
            btn_explain.EnabledEvent(true);
        }
    }

    /// <summary>
    /// Rebuilds the single difficulty award entry for the current award ID. The entry is marked as
    /// reached when the player's ForverDifficulty is at least the award's Difficulty.
    /// </summary>
    private void RefreshForverAward()
    {
        m_difficultyAwardComponent.ClearItem();
        int awardID = SingletonObject<AvatarDataManager>.GetInst().ForverData.CurrForverAwardID;
        // An award ID of 0 is treated as unset. The first key the holder's dictionary enumerates
        // is taken and stored back on the forver data, so later calls reuse it.
        if (awardID == 0)
        {
            foreach(var pair in HolderManager.m_ForverAwardHolder.GetDict())
            {
                awardID = pair.Key;
                SingletonObject<AvatarDataManager>.GetInst().ForverData.CurrForverAwardID = awardID;
                break;
            }
        }

        ForverAwardContent value = HolderManager.m_ForverAwardHolder.GetStaticInfo(awardID);
        if(value != null)
        {
            // A Difficulty of -1 hides the award row; no item is created for it.
            if(value.Difficulty == -1)
            {
                lab_difficultyAward.ElementObj.transform.parent.gameObject.SetActive(false);
            }
            else
            {
                lab_difficultyAward.ElementObj.transform.parent.gameObject.SetActive(true);

                // Clicking the entry calls ClickForverAwardCallback. The flag is true when the
                // difficulty is reached; for example, ForverDifficulty 5 against Difficulty 3
                // gives true, and against Difficulty 6 gives false.
                ForverDifficultyAwardComponent contentTemp = new ForverDifficultyAwardComponent(m_difficultyAwardComponent, ClickForverAwardCallback);
                int forverDifficulty = SingletonObject<AvatarDataManager>.GetInst().ForverData.ForverDifficulty;
                contentTemp.SetItemInfo(value.AwardItem[0], value.AwardItem[1], forverDifficulty >= value.Difficulty);
                m_difficultyAwardComponent.RepositionNow(true);
                lab_difficultyAward.Text = Common.GetTextS(1810022, value.Difficulty);
            }
        }
    }

    /// <summary>
    /// Advances the stored award ID to the current award's NextID and redraws. If NextID is 0, the
    /// next refresh falls back to the first dictionary key. If the current award is missing, the ID
    /// is kept and the row is simply redrawn.
    /// </summary>
    private void ClickForverAwardCallback()
    {
        int awardID = SingletonObject<AvatarDataManager>.GetInst().ForverData.CurrForverAwardID;
        ForverAwardContent value = HolderManager.m_ForverAwardHolder.GetStaticInfo(awardID);
        if(value != null)
        {
            SingletonObject<AvatarDataManager>.GetInst().ForverData.CurrForverAwardID = value.NextID;
        }
        RefreshForverAward();
    }

    /// <summary>
    /// Maps the chosen text back to its position in the popup items. Position 0, 1 or 2 sets
    /// protect mode 0, 1 or 2 and redraws challenge 1001, 1002 or 1003. A value matching no item
    /// changes nothing.
    /// </summary>
    private void OnSelectChange(CPopupList pPopupList, string value)
    {        
        List<string> strProtect = pop_selectMode.GetItem();
        if (value == strProtect[0])
        {
            SingletonObject<AvatarDataManager>.GetInst().CurrProtectMode = 0;
            SetChallengeInfo(1001);
        }
        else if (value == strProtect[1])
        {
            SingletonObject<AvatarDataManager>.GetInst().CurrProtectMode = 1;
            SetChallengeInfo(1002);
        }
        else if (value == strProtect[2])
        {
            SingletonObject<AvatarDataManager>.GetInst().CurrProtectMode = 2;
            SetChallengeInfo(1003);
        }
    }

    /// <summary>
    /// Hides "last" at or below ID 2001, and hides "next" once the ID reaches 2001 plus TowerFloor.
    /// For example, with TowerFloor 3, "next" shows for IDs 2001 to 2003 and is hidden at 2004.
    /// </summary>
    private void SetTowerButtonState()
    {
        if (m_nChallengeID <= 2001)
        {
            btn_last.SetActive(false);
        }
        else
        {
            btn_last.SetActive(true);
        }
        if (m_nChallengeID >= 2001 + SingletonObject<AvatarDataManager>.GetInst().ForverData.TowerFloor)
        {
            btn_next.SetActive(false);
        }
        else
        {
            btn_next.SetActive(true);
        }
    }

    /// <summary>
    /// Redraws the previous floor first, then lowers CurrTowerLevel. The level moves in step with
    /// the ID because the button is shown only above 2001.
    /// </summary>
    private void OnClickLast(CButton button)
    {
        SetChallengeInfo(m_nChallengeID - 1);
        SingletonObject<AvatarDataManager>.GetInst().CurrTowerLevel--;
    }

    /// <summary>
    /// Mirror of OnClickLast. It moves one ID up and raises CurrTowerLevel by one;
    /// SetTowerButtonState hides this button at the upper bound.
    /// </summary>
    private void OnClickNext(CButton button)
    {
        SetChallengeInfo(m_nChallengeID + 1);
        SingletonObject<AvatarDataManager>.GetInst().CurrTowerLevel++;
    }

    /// <summary>
    /// Asks for confirmation. On OK it sets the current challenge's Wave back to 0 and redraws,
    /// which also hides the reset button because Wave is no longer above 1.
    /// </summary>
    private void OnClickReset(CButton button)
    {
        SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.okCancelButton, Common.GetTextS(1810011), delegate(PopFrameMediator.ClickType mClickType)
        {
            if (mClickType == PopFrameMediator.ClickType.clickOk)
            {
                BattleData data = SingletonObject<AvatarDataManager>.GetInst().ForverData.GetBattleData(m_nChallengeID);
                if (data != null)
                {
                    data.Wave = 0;
                    SetChallengeInfo(m_nChallengeID);
                }
            }
        }, true);
        return;
    }

    /// <summary>
    /// Refuses with a tip when the forver floor is already 0. The allowed reset count is the rune
    /// effect plus one: with an effect of 1, two resets are allowed, ResetForver 1 shows 1
    /// remaining in the dialog, and ResetForver 2 is refused.
    /// </summary>
    private void OnClickResetForver(CButton button)
    {
        int forverFloor = SingletonObject<AvatarDataManager>.GetInst().ForverData.ForverFloor;
        if(forverFloor <= 0)
        {
            SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(1810019));
            return;
        }

        int curCount = SingletonObject<FuwenManager>.GetInst().CheckFuwenEffect(eFuwenType.ForverChallengeNum) + 1;
        byte resetCount = SingletonObject<AvatarDataManager>.GetInst().ForverData.ResetForver;
        if(resetCount >= curCount)
        {
            SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(1810020), Color.red);
            return;
        }

        SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.okCancelButton, Common.GetTextS(1810014, (curCount - resetCount)), delegate(PopFrameMediator.ClickType mClickType)
        {
            if (mClickType == PopFrameMediator.ClickType.clickOk)
            {
                // On OK it sets the floor to 0, counts the reset and redraws. The count check
                // above runs only once, before the dialog opens.
                SingletonObject<AvatarDataManager>.GetInst().ForverData.ForverFloor = 0;
                SingletonObject<AvatarDataManager>.GetInst().ForverData.ResetForver++;
                SetChallengeInfo(m_nChallengeID);
                SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(1810017));
            }
        }, true);
        return;
    }

    /// <summary>
    /// Needs a valid m_battleData and its static content. A tower challenge with no entries left
    /// opens a purchase dialog instead of entering; any other case starts the battle.
    /// </summary>
    private void OnClickEnter(CButton button)
    {
        if (m_battleData == null)
        {
            return;
        }
        ChallengeContent content = HolderManager.m_ChallengeHolder.GetStaticInfo(m_battleData.ChallengeID);
        if (content == null)
        {
            return;
        }
        if (content.BattleType == 2 && SingletonObject<AvatarDataManager>.GetInst().ForverData.TowerNum <= 0)
        {
            int price = SingletonObject<AvatarDataManager>.GetInst().GetTowerBuyPrice();
            // The purchase does not enter the battle. After buying, the player has to press enter
            // again, which then takes the else branch.
            SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.okCancelButton, Common.GetTextS(1810008, price), delegate(PopFrameMediator.ClickType mClickType)
            {
                // The count, the purchase tally and the diamond change happen only when OK is
                // chosen and CheckDiamond returns true for the negative price.
                if (mClickType == PopFrameMediator.ClickType.clickOk && SingletonObject<AvatarDataManager>.GetInst().CheckDiamond(-price, SingletonObject<ChallengeMediator>.GetInst()))
                {
                    SingletonObject<AvatarDataManager>.GetInst().ForverData.TowerNum++;
                    SingletonObject<AvatarDataManager>.GetInst().ForverData.TowerBuyNum++;
                    SingletonObject<AvatarDataManager>.GetInst().AddDiamond(-price);
                    SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(1810010), Color.green);
                    // Only the count label is rewritten here, not the whole panel; the text uses
                    // the same format as SetChallengeInfo.
                    lab_towerNum.Text = Common.GetText(1810009) + " [22ff22]" + SingletonObject<AvatarDataManager>.GetInst().ForverData.TowerNum.ToString() + "[-]/" + 3.ToString();
                }
            }, true);
            return;
        }
        else
        {
            // Saves the home position before the state jump from Home to Battle. The callback
            // passed to JumpTo enters the scene for this challenge's MapID. CurrChallengeID is
            // stored right after the JumpTo call returns.
            SingletonObject<HomeScene>.GetInst().RecordPlayerPosition();
            SingletonObject<CLoadingManager>.GetInst().JumpTo(eGameState.Home, eGameState.Battle, delegate()
            {
                SingletonObject<CBattleSceneLoading>.GetInst().EnterScene((uint)content.MapID, true);
            }, true, "0");
            SingletonObject<AvatarDataManager>.GetInst().CurrChallengeID = m_battleData.ChallengeID;
        }

    }

    /// <summary>
    /// Shows the rule text named by the challenge's ExplainID. It returns quietly when no battle
    /// data or static content is available.
    /// </summary>
    private void OnClickExplain(CButton button)
    {
        if (m_battleData == null)
        {
            return;
        }
        ChallengeContent content = HolderManager.m_ChallengeHolder.GetStaticInfo(m_battleData.ChallengeID);
        if (content == null)
        {
            return;
        }
        SingletonObject<RuleMediator>.GetInst().SetRule(Common.GetText(content.ExplainID));
    }

    /// <summary>
    /// Releases the current challenge's icon texture from the public resource set, looking up the
    /// content again by m_nChallengeID.
    /// </summary>
    public void Close()
    {
        ChallengeContent content = HolderManager.m_ChallengeHolder.GetStaticInfo(m_nChallengeID);
        if (content != null)
        {
            UITool.ReleaseTexture(content.icon, eResType.Public);
        }
    }

    /// <summary>
    /// Refreshes the reset countdown label for tower and forver challenges each time it is called.
    /// A label is cleared whenever the open section is not active in the hierarchy; other battle
    /// types are left alone.
    /// </summary>
    public void Update()
    {
        ChallengeContent content = HolderManager.m_ChallengeHolder.GetStaticInfo(m_nChallengeID);
        if (content == null)
        {
            return;
        }
        if (content.BattleType == 2)
        {
            if (OpenObj.activeInHierarchy)
            {
                // activeInHierarchy is false if OpenObj or any of its parents is inactive, so a
                // hidden panel also blanks the countdown.
                int left = SingletonObject<CTimerManager>.GetInst().GetTowerLeftTime();
                lab_resetTowerTime.Text = Common.GetText(1810018) + Common.TimeToString(left);
            }
            else
            {
                lab_resetTowerTime.Text = string.Empty;
            }
        }
        else if (content.BattleType == 3)
        {
            if (OpenObj.activeInHierarchy)
            {
                int left = SingletonObject<CTimerManager>.GetInst().GetForverLeftTime();
                // Same allowance as OnClickResetForver. For example, a rune effect of 1 and
                // ResetForver 0 gives "(2/2)", while ResetForver 2 gives "(0/2)" with the 0
                // coloured.
                int curCount = SingletonObject<FuwenManager>.GetInst().CheckFuwenEffect(eFuwenType.ForverChallengeNum) + 1;
                byte resetCount = SingletonObject<AvatarDataManager>.GetInst().ForverData.ResetForver;
                if (curCount - resetCount > 0)
                {
                    lab_resetForverTime.Text = Common.GetText(1810021) + Common.TimeToString(left) + "(" + (curCount - resetCount) + "/" + curCount + ")";
                }
                else
                {
                    lab_resetForverTime.Text = Common.GetText(1810021) + Common.TimeToString(left) + "([ff2222]" + (curCount - resetCount) + "[-]/" + curCount + ")";
                }
            }
            else
            {
                lab_resetForverTime.Text = string.Empty;
            }
        }
    }

    /// <summary>
    /// Lets the owner look up any element inside this component's panel by its "(Type)name" path.
    /// </summary>
    public CElementBase GetElementBase(string elementName)
    {
        return m_panel.GetElementBase(elementName, true);
    }

    /// <summary>
    /// Steps the forver floor down by 10, clamped at 0. For example, floor 5 becomes 0, and the
    /// label then shows 1 because it displays floor plus one.
    /// </summary>
    private void OnClickForverLast(CButton button)
    {
        int currFloor = SingletonObject<AvatarDataManager>.GetInst().ForverData.ForverFloor;
        currFloor -= 10;
        if (currFloor < 0)
        {
            currFloor = 0;
        }

        SingletonObject<AvatarDataManager>.GetInst().ForverData.ForverFloor = currFloor;
        UpdateForverLevel();
    }

    /// <summary>
    /// Steps the forver floor up by 10, clamped at 998. For example, floor 995 becomes 998, which
    /// the label shows as 999.
    /// </summary>
    private void OnClickForverNext(CButton button)
    {
        int currFloor = SingletonObject<AvatarDataManager>.GetInst().ForverData.ForverFloor;
        currFloor += 10;
        if(currFloor > 998)
        {
            currFloor = 998;
        }

        SingletonObject<AvatarDataManager>.GetInst().ForverData.ForverFloor = currFloor;
        UpdateForverLevel();
    }

    /// <summary>
    /// Fires one step per pressed callback and ignores releases. The click handler is passed a null
    /// button, which it never reads.
    /// </summary>
    private void OnPressForverLast(CButton button, bool pressed)
    {
        if(pressed)
        {
            OnClickForverLast(null);
        }
    }

    private void OnPressForverNext(CButton button, bool pressed)
    {
        if (pressed)
        {
            OnClickForverNext(null);
        }
    }

    /// <summary>
    /// The label shows the stored floor plus one, so the stored range 0 to 998 is displayed as 1 to
    /// 999. The step buttons appear only while ForverDifficulty is above zero, and each one is
    /// hidden at its own end of the range.
    /// </summary>
    private void UpdateForverLevel()
    {
        int currFloor = SingletonObject<AvatarDataManager>.GetInst().ForverData.ForverFloor;
        lab_forverFloor.Text = Common.GetTextS(1810012, currFloor + 1);

        int forverDifficulty = SingletonObject<AvatarDataManager>.GetInst().ForverData.ForverDifficulty;
        if(forverDifficulty > 0)
        {
            if(currFloor <= 0)
            {
                btn_forver_last.SetActive(false);
                btn_forver_next.SetActive(true);
            }
            else if(currFloor >= 998)
            {
                btn_forver_last.SetActive(true);
                btn_forver_next.SetActive(false);
            }
            else
            {
                btn_forver_last.SetActive(true);
                btn_forver_next.SetActive(true);
            }
        }
        else
        {
            btn_forver_last.SetActive(false);
            btn_forver_next.SetActive(false);
        }
    }
}
