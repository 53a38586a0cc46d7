/*
 * Drives features reached from the home town through the UI: claiming missions and achievements,
 * the lottery wheel, feeding relic holes, the offline hang-up award and the god road. Tests record
 * gold, keys, diamonds or item counts first and compare them after the clicks, usually with
 * PlayerLoop.Step between clicks so panels can open. LearnTheRelicNode is shared by both relic
 * tests. It marks god-road node 1024 as learned in the saved road data and gives the road item. It
 * then activates node 1025 through the UI, which hands out relic 1, and leaves the GM box open for
 * the caller's SendGM calls. The offline test moves a local clock through Interlocked while the
 * server reads it.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using CloudServer;
using UnityEngine;
using Xunit;

public class FeatureTests
{
    [Fact]
    public void AFinishedMissionIsClaimedOnTheMissionScreen()
    {
        TestHarness.EnterHome();
        MissionManager missions = SingletonObject<MissionManager>.GetInst();
        MissionData mission = TestHarness.Forver.MissionList[0];
        MissionContent content = HolderManager.m_MissionHolder.GetStaticInfo(mission.MissionID);
        // The game's events count progress until the mission is done.
        for (int i = 0; i < 100 && !missions.IsMissionCompleted(mission.MissionID); i++)
            missions.UpdateMission((eMissionType)content.CompleteCondition, content.CompleteArg[0]);
        Assert.True(missions.IsMissionCompleted(mission.MissionID));
        // Expected totals are taken before the claim, as current amounts plus the mission's gold
        // and key award.
        int gold = TestHarness.Forver.Gold + missions.GetMissionGold(mission);
        int keys = TestHarness.Forver.LotteryMoney + missions.GetMissionLotteryMoney(mission);
        int count = TestHarness.Forver.MissionList.Count;

        TestHarness.Click("(Button)mission");
        PlayerLoop.Step(10);
        // Only the finished mission offers its claim.
        TestHarness.Click("(Button)getaward");
        PlayerLoop.Step(10);

        Assert.Equal(gold, TestHarness.Forver.Gold);
        Assert.Equal(keys, TestHarness.Forver.LotteryMoney);
        // The last award that pops up shows the keys by their item row's icon.
        List<GameObject> icons = TestHarness.FindAllActive("(Texture)awardicon");
        // The last award icon is matched by texture name against item 41900105's icon.
        Assert.Equal(HolderManager.m_ItemHolder.GetStaticInfo(41900105).m_icon, icons[icons.Count - 1].GetComponent<UITexture>().mainTexture.name);
        Assert.DoesNotContain(mission, TestHarness.Forver.MissionList);
        // The claimed mission is replaced, so the list keeps its size while MissionNum counts one
        // claim.
        Assert.Equal(count, TestHarness.Forver.MissionList.Count);
        Assert.Equal(1, TestHarness.Forver.MissionNum);
        Assert.Null(TestHarness.FindActive("(Button)getaward"));
    }

    [Fact]
    public void AMissionRowShowsItsGoldAndExperienceEachInItsOwnLabel()
    {
        TestHarness.EnterHome();
        MissionManager missions = SingletonObject<MissionManager>.GetInst();
        MissionData mission = TestHarness.Forver.MissionList[0];

        TestHarness.Click("(Button)mission");
        PlayerLoop.Step(10);

        // Gold and experience each sit in their own label, awardnum1 and awardnum2.
        Assert.Equal(missions.GetMissionGold(mission).ToString(), TestHarness.Text("(Label)awardnum1"));
        Assert.Equal(missions.GetMissionExp(mission).ToString(), TestHarness.Text("(Label)awardnum2"));
    }

    [Fact]
    public void ALevelAchievementPopsUpAndIsClaimedOnce()
    {
        TestHarness.EnterHome();
        AchieveContent content = HolderManager.m_AchieveHolder.GetStaticInfo(1);
        TestHarness.OpenGM();
        // Levelling to achievement 1's UnLockArg unlocks it and opens its popup at once.
        TestHarness.SendGM("/lv " + content.UnLockArg);

        Assert.NotNull(TestHarness.FindActive("panel_ui_getnewachievement"));
        Assert.Equal(Common.GetText(content.Name), TestHarness.Text("(Label)achivename"));
        // After 90 frames the popup has closed by itself.
        PlayerLoop.Step(90);
        Assert.Null(TestHarness.FindActive("panel_ui_getnewachievement"));
        int diamond = TestHarness.Forver.Diamond;

        TestHarness.Click("(Button)achieve");
        PlayerLoop.Step(10);
        TestHarness.Click("(Button)getaward");
        PlayerLoop.Step(10);

        // Claiming pays the row's Award in diamonds once, and the claim button is then gone.
        Assert.Equal(diamond + content.Award, TestHarness.Forver.Diamond);
        Assert.Null(TestHarness.FindActive("(Button)getaward"));
    }

    [Fact]
    public void ALotteryDrawTakesKeysAndPutsAWheelPrizeInTheBag()
    {
        TestHarness.EnterHome();
        TestHarness.OpenGM();
        // The GM command leaves 100 keys, which the price check below starts from.
        TestHarness.SendGM("/lottery 100");
        // Snow's menu leads to the wheel.
        TestHarness.Visit("1019", "panel_ui_snowmain");
        // On Snow's menu, the row named by text 8800005 leads to the lottery.
        Assert.True(UICamera.Click(TestHarness.InRow("panel_ui_snowmain", "(Label)name", Common.GetText(8800005), "(Button)select")));
        PlayerLoop.Step(10);
        Assert.NotNull(TestHarness.FindActive("panel_ui_lottery"));

        LotteryManager lottery = SingletonObject<LotteryManager>.GetInst();
        ItemManager items = SingletonObject<ItemManager>.GetInst();
        int price = lottery.GetPrice();
        Dictionary<int, int[]> wheel = new Dictionary<int, int[]>();
        foreach (ItemData item in TestHarness.Forver.LotteryList)
            wheel[item.Pos] = new int[] { item.ItemID, item.Num, items.GetItemNum(item.ItemID) };

        TestHarness.Click("(Button)Once");
        // 150 frames let the wheel stop and the prize land.
        PlayerLoop.Step(150);

        Assert.Equal(100 - price, TestHarness.Forver.LotteryMoney);
        // The won slot leaves the wheel. Removing every remaining position leaves exactly the won
        // one.
        Assert.Equal(wheel.Count - 1, TestHarness.Forver.LotteryList.Count);
        foreach (ItemData item in TestHarness.Forver.LotteryList)
            wheel.Remove(item.Pos);
        KeyValuePair<int, int[]> won = Assert.Single(wheel);
        // The slots marked X2, X3, X5, X10 multiply their prize.
        Dictionary<int, int> ratio = new Dictionary<int, int> { { 1, 2 }, { 4, 3 }, { 7, 5 }, { 10, 10 } };
        int times = ratio.ContainsKey(won.Key) ? ratio[won.Key] : 1;
        // Example: a prize in position 4 with Num 2 adds 2 × 3 = 6 to the bag's count.
        Assert.Equal(won.Value[2] + won.Value[1] * times, items.GetItemNum(won.Value[0]));
        // Each draw raises the next price.
        Assert.True(lottery.GetPrice() > price);
    }

    /// <summary>The god road's relic node hands out relic 1 (the GM box stays open).</summary>
    static void LearnTheRelicNode()
    {
        AvatarData avatar = TestHarness.Hero;
        Dictionary<int, bool> road = avatar.GetGodRoadData();
        // Node 1024 is written as learned straight into the saved road data, so 1025 can be taken
        // next.
        road[1024] = true;
        avatar.SaveGodRoadData(road);
        TestHarness.OpenGM();
        TestHarness.SendGM("/item 49000007 1");
        TestHarness.Click("(Button)godroad");
        PlayerLoop.Step(10);
        TestHarness.Click("(Button)1025");
        PlayerLoop.Step(15);
        // msg_ok confirms the activation, and back returns to the home town.
        TestHarness.Click("(Button)msg_ok");
        PlayerLoop.Step(5);
        TestHarness.Click("(Button)back");
        PlayerLoop.Step(10);
    }

    [Fact]
    public void FeedingGemsToARelicHoleSpendsThemAndRaisesItsLevel()
    {
        TestHarness.EnterHome();
        AvatarData avatar = TestHarness.Hero;
        ItemManager items = SingletonObject<ItemManager>.GetInst();
        ReliceContent relice = HolderManager.m_ReliceHolder.GetStaticInfo(1);
        ReliceTechContent tech = HolderManager.m_ReliceTechHolder.GetStaticInfo(relice.nFirstTechID);
        LearnTheRelicNode();
        // The relic starts at its first tech level, whose nNeedExp is the gems one level needs.
        Assert.Equal(tech.Key, avatar.ReliceRedLevel);
        // Five gems more than one level needs, so five must remain afterwards.
        TestHarness.SendGM("/item " + relice.nFirstCostItem + " " + (tech.nNeedExp + 5));

        TestHarness.Click("(Button)shenqi");
        PlayerLoop.Step(30);
        Assert.NotNull(TestHarness.FindActive("panel_ui_relicsuplevel"));
        for (int i = 0; i < tech.nNeedExp; i++)
            TestHarness.Click("(Button)holeclick1");

        Assert.Equal(tech.nNextID, avatar.ReliceRedLevel);
        Assert.Equal(0, avatar.ReliceRedExp);
        Assert.Equal(5, items.GetItemNum(relice.nFirstCostItem));
        // The level within the relic is the last two digits of the tech id. If nNextID were 102,
        // the label would read "2/10".
        Assert.Equal(tech.nNextID % 100 + "/10", TestHarness.Text("(Label)progress1"));
    }

    [Fact]
    public void HoldingEachRelicHoleClimbsItsTenLevelsAndTheFullSetComesInForce()
    {
        TestHarness.EnterHome();
        AvatarData avatar = TestHarness.Hero;
        ReliceContent relice = HolderManager.m_ReliceHolder.GetStaticInfo(1);
        LearnTheRelicNode();
        foreach (int gem in new[] { relice.nFirstCostItem, relice.nSecondCostItem, relice.nThirdCostItem })
            TestHarness.SendGM("/item " + gem + " 999");
        ReliceManager relics = SingletonObject<ReliceManager>.GetInst();
        Assert.Equal(0, relics.GetExtraArg(eReliceFullType.SkillUpID));

        TestHarness.Click("(Button)shenqi");
        PlayerLoop.Step(30);
        // A held press feeds faster and faster; each hole climbs to its tenth level.
        for (int hole = 1; hole <= 3; hole++)
        {
            GameObject button = TestHarness.FindActive("(Button)holeclick" + hole);
            Assert.True(UICamera.Press(button, true));
            // A press held for 240 frames keeps feeding, faster as it goes. The hole should reach
            // its tenth level by the release.
            PlayerLoop.Step(240);
            UICamera.Press(button, false);
            PlayerLoop.Step();
            Assert.Equal("10/10", TestHarness.Text("(Label)progress" + hole));
        }

        ReliceTechContent last = HolderManager.m_ReliceTechHolder.GetStaticInfo(avatar.ReliceYellowLevel);
        Assert.Equal(0, last.nNextID);
        // The last tech has no next level (nNextID 0), and its exp stays full at nNeedExp.
        Assert.Equal(last.nNeedExp, avatar.ReliceYellowExp);
        Assert.True(relics.IsAllFull());
        // With all three holes full, the relic's nFullArg counts as the SkillUpID extra arg and
        // appears among the passive skills.
        Assert.Equal(relice.nFullArg, relics.GetExtraArg(eReliceFullType.SkillUpID));
        List<int> skills = new List<int>();
        SingletonObject<SkillManager>.GetInst().GetAllUnactiveSkill(ref skills);
        Assert.Contains(relice.nFullArg, skills);
    }

    [Fact]
    public void TheOfflineScreenShowsTheTimeAwayAndGivesItsAward()
    {
        // The same server second as the other files' Now, held in a local so the test can move it.
        long clock = 1800000000;
        using (CloudService server = TestHarness.StartServer(() => Interlocked.Read(ref clock)))
        {
            TestHarness.EnterHome();
            TestHarness.AskTime(server);

            TestHarness.Click("(Button)offline");
            PlayerLoop.Step(15);
            TestHarness.Click("(Button)begin");
            AvatarData avatar = TestHarness.Hero;
            Assert.Equal(avatar.PlayerID, TestHarness.Forver.OfflinePlayerID);

            // Two hours and five minutes away: the screen asks the time again and counts the award.
            Interlocked.Add(ref clock, (2 * 60 + 5) * 60);
            TestHarness.WaitFor(() => TestHarness.Text("(Label)tip") == Common.GetTextS(6300004, 2, 5));
            // The offline list holds three award entries for this time away.
            Assert.Equal(3, avatar.GetOffItemList().Count);
            OfflineContent content = HolderManager.m_OfflineHolder.GetStaticInfo(1);
            ItemManager items = SingletonObject<ItemManager>.GetInst();
            int gold = TestHarness.Forver.Gold;
            int drops = items.GetItemNum(content.DorpItem);

            TestHarness.Click("(Button)begin");
            PlayerLoop.Step(15);
            TestHarness.Click("(Button)msg_ok");

            // Gold pays GoldArg per minute away: 125 minutes here. The drop item adds 2.
            Assert.Equal(gold + content.GoldArg * 125, TestHarness.Forver.Gold);
            Assert.Equal(drops + 2, items.GetItemNum(content.DorpItem));
            // Claiming ends the hang-up: OfflinePlayerID returns to 0 and the award list empties.
            Assert.Equal(0, TestHarness.Forver.OfflinePlayerID);
            Assert.Empty(avatar.GetOffItemList());
        }
    }

    [Fact]
    public void TheGodRoadRefusesANodeBeforeItsPrerequisiteAndForgetsOneForDiamonds()
    {
        TestHarness.EnterHome("/item 49000007 1", "/diamond 20");
        ItemManager items = SingletonObject<ItemManager>.GetInst();
        GodRoadManager road = SingletonObject<GodRoadManager>.GetInst();
        TestHarness.Click("(Button)godroad");
        PlayerLoop.Step(10);

        // 1003 waits for 1002: a tip, nothing asked.
        TestHarness.Click("(Button)1003");
        PlayerLoop.Step(5);
        // Clicking 1003 before 1002 only floats text 4200012 with 1003's name, and no confirmation
        // box opens.
        Assert.Equal(Common.GetTextS(4200012, Common.GetText(HolderManager.m_GodRoadHolder.GetStaticInfo(1003).Name)), TestHarness.Text("HUDText0"));
        Assert.Null(TestHarness.FindActive("panel_ui_messagebox"));
        TestHarness.Click("(Button)1002");
        PlayerLoop.Step(10);
        TestHarness.Click("(Button)msg_ok");
        PlayerLoop.Step(10);
        // Activating 1002 uses up the road item.
        Assert.True(road.IsRoadActive(1002));
        Assert.Equal(0, items.GetItemNum(DEFINE.GOD_ROAD_ITEM_ID));

        // Forgetting a first-rank node costs 20 diamonds and gives its item back.
        TestHarness.Click("(Button)1002");
        PlayerLoop.Step(10);
        TestHarness.Click("(Button)msg_ok");
        // Forgetting 1002 takes all 20 diamonds and returns one road item.
        Assert.False(road.IsRoadActive(1002));
        Assert.Equal(0, TestHarness.Forver.Diamond);
        Assert.Equal(1, items.GetItemNum(DEFINE.GOD_ROAD_ITEM_ID));
    }
}
