using System;
using System.Collections.Generic;
using System.Threading;
using CloudServer;
using UnityEngine;
using Xunit;

public class FeatureTests
{
    static ForverData Forver
    {
        get { return SingletonObject<AvatarDataManager>.GetInst().ForverData; }
    }

    [Fact]
    public void AFinishedMissionIsClaimedOnTheMissionScreen()
    {
        TestHarness.EnterHome();
        MissionManager missions = SingletonObject<MissionManager>.GetInst();
        MissionData mission = Forver.MissionList[0];
        MissionContent content = HolderManager.m_MissionHolder.GetStaticInfo(mission.MissionID);
        // The game's events count progress until the mission is done.
        for (int i = 0; i < 100 && !missions.IsMissionCompleted(mission.MissionID); i++)
            missions.UpdateMission((eMissionType)content.CompleteCondition, content.CompleteArg[0]);
        Assert.True(missions.IsMissionCompleted(mission.MissionID));
        int gold = Forver.Gold + missions.GetMissionGold(mission);
        int keys = Forver.LotteryMoney + missions.GetMissionLotteryMoney(mission);
        int count = Forver.MissionList.Count;

        TestHarness.Click("(Button)mission");
        PlayerLoop.Step(10);
        // Only the finished mission offers its claim.
        TestHarness.Click("(Button)getaward");
        PlayerLoop.Step(10);

        Assert.Equal(gold, Forver.Gold);
        Assert.Equal(keys, Forver.LotteryMoney);
        // The last award that pops up shows the keys by their item row's icon.
        List<GameObject> icons = TestHarness.FindAllActive("(Texture)awardicon");
        Assert.Equal(HolderManager.m_ItemHolder.GetStaticInfo(41900105).m_icon, icons[icons.Count - 1].GetComponent<UITexture>().mainTexture.name);
        Assert.DoesNotContain(mission, Forver.MissionList);
        Assert.Equal(count, Forver.MissionList.Count);
        Assert.Equal(1, Forver.MissionNum);
        Assert.Null(TestHarness.FindActive("(Button)getaward"));
    }

    [Fact]
    public void ALevelAchievementPopsUpAndIsClaimedOnce()
    {
        TestHarness.EnterHome();
        AchieveContent content = HolderManager.m_AchieveHolder.GetStaticInfo(1);
        Assert.Equal((byte)eAchieveType.Level, content.UnLockCondition);
        TestHarness.OpenGM();
        TestHarness.SendGM("/lv " + content.UnLockArg);

        Assert.NotNull(TestHarness.FindActive("panel_ui_getnewachievement"));
        Assert.Equal(Common.GetText(content.Name), TestHarness.FindActive("(Label)achivename").GetComponent<UILabel>().text);
        PlayerLoop.Step(90);
        Assert.Null(TestHarness.FindActive("panel_ui_getnewachievement"));
        int diamond = Forver.Diamond;

        TestHarness.Click("(Button)achieve");
        PlayerLoop.Step(10);
        TestHarness.Click("(Button)getaward");
        PlayerLoop.Step(10);

        Assert.Equal(diamond + content.Award, Forver.Diamond);
        Assert.Null(TestHarness.FindActive("(Button)getaward"));
    }

    [Fact]
    public void ALotteryDrawTakesKeysAndPutsAWheelPrizeInTheBag()
    {
        TestHarness.EnterHome();
        TestHarness.OpenGM();
        TestHarness.SendGM("/lottery 100");
        // Snow's menu leads to the wheel.
        TestHarness.Click("1019");
        PlayerLoop.Step(60);
        Assert.True(UICamera.Click(TestHarness.InRow("panel_ui_snowmain", "(Label)name", Common.GetText(8800005), "(Button)select")));
        PlayerLoop.Step(10);
        Assert.NotNull(TestHarness.FindActive("panel_ui_lottery"));

        LotteryManager lottery = SingletonObject<LotteryManager>.GetInst();
        ItemManager items = SingletonObject<ItemManager>.GetInst();
        int price = lottery.GetPrice();
        Dictionary<int, int[]> wheel = new Dictionary<int, int[]>();
        foreach (ItemData item in Forver.LotteryList)
            wheel[item.Pos] = new int[] { item.ItemID, item.Num, items.GetItemNum(item.ItemID) };

        TestHarness.Click("(Button)Once");
        PlayerLoop.Step(150);

        Assert.Equal(100 - price, Forver.LotteryMoney);
        Assert.Equal(wheel.Count - 1, Forver.LotteryList.Count);
        foreach (ItemData item in Forver.LotteryList)
            wheel.Remove(item.Pos);
        KeyValuePair<int, int[]> won = Assert.Single(wheel);
        // The slots marked X2, X3, X5, X10 multiply their prize.
        Dictionary<int, int> ratio = new Dictionary<int, int> { { 1, 2 }, { 4, 3 }, { 7, 5 }, { 10, 10 } };
        int times = ratio.ContainsKey(won.Key) ? ratio[won.Key] : 1;
        Assert.Equal(won.Value[2] + won.Value[1] * times, items.GetItemNum(won.Value[0]));
        Assert.True(lottery.GetPrice() > price);
    }

    /// <summary>The god road's relic node hands out relic 1 (the GM box stays open).</summary>
    static void LearnTheRelicNode()
    {
        AvatarData avatar = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData;
        Dictionary<int, bool> road = avatar.GetGodRoadData();
        road[1024] = true;
        avatar.SaveGodRoadData(road);
        TestHarness.OpenGM();
        TestHarness.SendGM("/item 49000007 1");
        TestHarness.Click("(Button)godroad");
        PlayerLoop.Step(10);
        TestHarness.Click("(Button)1025");
        PlayerLoop.Step(15);
        TestHarness.Click("(Button)msg_ok");
        PlayerLoop.Step(5);
        TestHarness.Click("(Button)back");
        PlayerLoop.Step(10);
    }

    [Fact]
    public void FeedingGemsToARelicHoleSpendsThemAndRaisesItsLevel()
    {
        TestHarness.EnterHome();
        AvatarData avatar = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData;
        ItemManager items = SingletonObject<ItemManager>.GetInst();
        ReliceContent relice = HolderManager.m_ReliceHolder.GetStaticInfo(1);
        ReliceTechContent tech = HolderManager.m_ReliceTechHolder.GetStaticInfo(relice.nFirstTechID);
        LearnTheRelicNode();
        Assert.Equal(tech.Key, avatar.ReliceRedLevel);
        TestHarness.SendGM("/item " + relice.nFirstCostItem + " " + (tech.nNeedExp + 5));

        TestHarness.Click("(Button)shenqi");
        PlayerLoop.Step(30);
        Assert.NotNull(TestHarness.FindActive("panel_ui_relicsuplevel"));
        for (int i = 0; i < tech.nNeedExp; i++)
            TestHarness.Click("(Button)holeclick1");

        Assert.Equal(tech.nNextID, avatar.ReliceRedLevel);
        Assert.Equal(0, avatar.ReliceRedExp);
        Assert.Equal(5, items.GetItemNum(relice.nFirstCostItem));
        Assert.Equal(tech.nNextID % 100 + "/10", TestHarness.FindActive("(Label)progress1").GetComponent<UILabel>().text);
    }

    [Fact]
    public void HoldingEachRelicHoleClimbsItsTenLevelsAndTheFullSetComesInForce()
    {
        TestHarness.EnterHome();
        AvatarData avatar = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData;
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
            PlayerLoop.Step(240);
            UICamera.Press(button, false);
            PlayerLoop.Step();
            Assert.Equal("10/10", TestHarness.Text("(Label)progress" + hole));
        }

        ReliceTechContent last = HolderManager.m_ReliceTechHolder.GetStaticInfo(avatar.ReliceYellowLevel);
        Assert.Equal(0, last.nNextID);
        Assert.Equal(last.nNeedExp, avatar.ReliceYellowExp);
        Assert.True(relics.IsAllFull());
        Assert.Equal(relice.nFullArg, relics.GetExtraArg(eReliceFullType.SkillUpID));
        List<int> skills = new List<int>();
        SingletonObject<SkillManager>.GetInst().GetAllUnactiveSkill(ref skills);
        Assert.Contains(relice.nFullArg, skills);
    }

    [Fact]
    public void TheMerchantsStoryDialogueRunsToItsEndAndThenTheShopOpens()
    {
        TestHarness.EnterHome();
        AvatarData avatar = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData;
        MainStoryContent story = HolderManager.m_MainStoryHolder.GetStaticInfo(avatar.MainStoryID);
        Assert.Equal(1001, story.HomeNpcID);

        TestHarness.Click("1001");
        PlayerLoop.Step(60);
        Assert.True(CBaseStory.IsInGameStory);
        Assert.Null(TestHarness.FindActive("panel_ui_shop"));
        // Each tap shows the next line of the talk chain; the last one closes the dialogue.
        int lines = 0;
        for (int talk = story.Key; talk != 0; talk = HolderManager.m_TalkHolder.GetStaticInfo(talk).NextID)
        {
            Assert.Equal(Common.GetText(HolderManager.m_TalkHolder.GetStaticInfo(talk).Text), TestHarness.Text("(Label)dialoguetext"));
            lines++;
            TestHarness.Click("(Button)fullscreen");
            PlayerLoop.Step(30);
        }
        Assert.Equal(3, lines);
        Assert.False(CBaseStory.IsInGameStory);
        Assert.Null(TestHarness.FindActive("panel_ui_task"));
        Assert.Equal(story.NextStory, avatar.MainStoryID);

        // The step is done: the merchant now opens his shop.
        TestHarness.Click("1001");
        PlayerLoop.Step(60);
        Assert.NotNull(TestHarness.FindActive("panel_ui_shop"));
    }

    [Fact]
    public void TheOfflineScreenShowsTheTimeAwayAndGivesItsAward()
    {
        long clock = 1800000000;
        using (CloudService server = TestHarness.StartServer(() => Interlocked.Read(ref clock)))
        {
            TestHarness.EnterHome();
            TestHarness.AskTime(server);

            TestHarness.Click("(Button)offline");
            PlayerLoop.Step(15);
            TestHarness.Click("(Button)begin");
            AvatarData avatar = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData;
            Assert.Equal(avatar.PlayerID, Forver.OfflinePlayerID);

            // Two hours and five minutes away: the screen asks the time again and counts the award.
            Interlocked.Add(ref clock, (2 * 60 + 5) * 60);
            TestHarness.WaitFor(() => TestHarness.Text("(Label)tip") == Common.GetTextS(6300004, 2, 5));
            Assert.Equal(3, avatar.GetOffItemList().Count);
            OfflineContent content = HolderManager.m_OfflineHolder.GetStaticInfo(1);
            ItemManager items = SingletonObject<ItemManager>.GetInst();
            int gold = Forver.Gold;
            int drops = items.GetItemNum(content.DorpItem);

            TestHarness.Click("(Button)begin");
            PlayerLoop.Step(15);
            TestHarness.Click("(Button)msg_ok");

            Assert.Equal(gold + content.GoldArg * 125, Forver.Gold);
            Assert.Equal(drops + 2, items.GetItemNum(content.DorpItem));
            Assert.Equal(0, Forver.OfflinePlayerID);
            Assert.Empty(avatar.GetOffItemList());
        }
    }
}
