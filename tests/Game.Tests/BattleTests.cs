using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class BattleTests
{
    /// <summary>Home → the challenge master (npc 1002) → his challenge screen → start: the camp level (1001) loads.</summary>
    static BattleScene EnterFromTheChallengeNpc()
    {
        TestHarness.Visit("1002", "panel_ui_challenge");
        TestHarness.Click("(Button)start");
        PlayerLoop.Step(30);
        Assert.Equal(eGameState.Battle, ClientMain.GetInst().GetCurrentState());
        Assert.NotNull(TestHarness.FindActive("panel_ui_battle"));
        return SingletonObject<BattleScene>.GetInst();
    }

    [Fact]
    public void ChallengeNpcEnterAutoBattleWinsAgainAndExitBringsTheAwardsHome()
    {
        TestHarness.EnterHome();
        ForverData data = TestHarness.Forver;
        int gold = data.Gold, diamond = data.Diamond;
        MissionData kills = data.MissionList.Find(m => m.MissionID == 3);
        Assert.Equal(0, kills.Process);
        Assert.Equal(1, data.GetBattleData(1001).First);
        Assert.Equal(1, data.GetBattleData(2001).Lock);

        BattleScene scene = EnterFromTheChallengeNpc();
        Avatar avatar = SingletonObject<Avatar>.GetInst();
        Assert.Equal(avatar.GetHp() + " / " + avatar.GetMaxHp(), TestHarness.Text("(Label)avatarhp"));
        Assert.NotNull(scene.ProtectNpc);
        for (int i = 0; i < 300 && scene.GetMonsterNum() == 0; i++)
            PlayerLoop.Step();
        Assert.True(scene.GetMonsterNum() > 0, "the level's trigger brought no monsters");

        // Auto-battle fights the waves out; the level's end shows the win screen with the first-pass awards.
        TestHarness.Click("(Button)auto");
        Assert.True(avatar.Trusteeship);
        Assert.True(TestHarness.StepUntil("panel_ui_battleresult_win", 6000), "no win screen");
        Assert.True(scene.IsGameOver());
        Assert.Equal(scene.SceneContent.WinArg[1], SingletonObject<TriggerManager>.GetInst().byCurrWave);
        Assert.Equal(new[] { "X500", "X10" }, TestHarness.FindAllActive("(Label)count").ConvertAll(l => l.GetComponent<UILabel>().text));
        // The third wave came from behind the camp, which took hits; each kill counted on the kill mission.
        Assert.True(scene.ProtectNpc.GetHp() < scene.ProtectNpc.GetMaxHp());
        Assert.Equal(SingletonObject<TriggerManager>.GetInst().KillMonsterNum(), kills.Process);

        // Again: the level starts over, the avatar fights on from the pause the win left, and wins again.
        TestHarness.Click("(Button)again");
        Assert.True(TestHarness.StepUntil("panel_ui_battle", 300), "no second fight");
        Assert.False(avatar.IsNotCtrl());
        Assert.True(TestHarness.StepUntil("panel_ui_battleresult_win", 6000), "the second fight is not won");

        TestHarness.Click("(Button)exit");
        Assert.True(TestHarness.StepUntil("panel_ui_home", 300), "not home");
        Assert.Equal(gold + 500, data.Gold);
        Assert.Equal(diamond + 10, data.Diamond);

        // Passed: no first-pass awards any more, the next try starts from the first wave, and the
        // tower that waits for it opens.
        Assert.Equal(0, data.GetBattleData(1001).First);
        Assert.Equal(0, data.GetBattleData(1001).Wave);
        Assert.Equal(0, data.GetBattleData(2001).Lock);
    }

    [Fact]
    public void AvatarKilledShowsTheLoseScreenAndReliveForDiamondsFightsOn()
    {
        TestHarness.EnterHome();
        TestHarness.OpenGM();
        TestHarness.SendGM("/diamond 10");
        ForverData data = TestHarness.Forver;
        Assert.Equal(10, data.Diamond);

        BattleScene scene = EnterFromTheChallengeNpc();
        Avatar avatar = SingletonObject<Avatar>.GetInst();

        // Left standing, the avatar falls to the monsters.
        Assert.True(TestHarness.StepUntil("panel_ui_battleresult_lose", 6000), "no lose screen");
        Assert.True(avatar.IsDead());
        Assert.True(scene.IsGameOver());
        Assert.Equal("10", TestHarness.Text("(Label)reliveprice"));

        // Relive takes the scene's price and the fight goes on.
        TestHarness.Click("(Button)relive");
        PlayerLoop.Step(5);
        Assert.Null(TestHarness.FindActive("panel_ui_battleresult_lose"));
        Assert.Equal(0, data.Diamond);
        Assert.False(avatar.IsDead());
        Assert.Equal(avatar.GetMaxHp(), avatar.GetHp());
        Assert.False(scene.IsGameOver());
        Assert.NotNull(TestHarness.FindActive("panel_ui_battle"));
    }

    [Fact]
    public void CampDestroyedLosesTheLevelAndExitGoesHomeWithoutAPass()
    {
        TestHarness.EnterHome();
        ForverData data = TestHarness.Forver;
        int gold = data.Gold;
        BattleScene scene = EnterFromTheChallengeNpc();

        // The protected camp falls: the scene's NpcDead lose condition ends the level.
        Monster camp = scene.ProtectNpc;
        camp.AddHp(-camp.GetHp());
        Assert.Equal("0 / " + camp.GetMaxHp(), TestHarness.Text("(Label)cityhp"));
        Assert.True(scene.IsGameOver());
        Assert.True(TestHarness.StepUntil("panel_ui_battleresult_lose", 600), "no lose screen");
        Assert.Null(TestHarness.FindActive("(Button)relive"));

        TestHarness.Click("(Button)exit");
        Assert.True(TestHarness.StepUntil("panel_ui_home", 300), "not home");
        Assert.Equal(gold, data.Gold);
        Assert.Equal(1, data.GetBattleData(1001).First);
    }

    [Fact]
    public void TheCampsHardModeOpensWithTheNormalWinAndIsChosenFromTheModeList()
    {
        TestHarness.EnterHome();
        // The normal pass as the win screen records it (the win's path is the first test's).
        TestHarness.Forver.SetChallengeSuccess(1001);

        // Hard from the camp's mode list: its own row and map, whose monsters come at a higher level.
        TestHarness.Visit("1002", "panel_ui_challenge");
        // The camp shows no tower buttons.
        Transform camp = TestHarness.FindActive("(PopupList)selectmode").transform.parent.parent;
        foreach (UIButton button in camp.GetComponentsInChildren<UIButton>())
            Assert.DoesNotContain(button.name, new[] { "(Button)last", "(Button)next", "(Button)forver_last", "(Button)forver_next", "(Button)resetforver" });
        TestHarness.Click("(PopupList)selectmode");
        TestHarness.Click("1");
        Assert.True(UICamera.Click(TestHarness.FindAllActive("(Button)start")[0]));
        Assert.True(TestHarness.StepUntil("panel_ui_battle", 300), "no fight");
        BattleScene scene = SingletonObject<BattleScene>.GetInst();
        Assert.Equal(1002, SingletonObject<AvatarDataManager>.GetInst().CurrChallengeID);
        Assert.Equal(10002, scene.SceneContent.Key);
        Assert.EndsWith(Common.GetText(1800003), TestHarness.Text("(Label)currmode"));
        for (int i = 0; i < 300 && scene.GetMonsterNum() == 0; i++)
            PlayerLoop.Step();
        foreach (CBaseNpc npc in scene.GetNpcDict().Values)
        {
            if (npc.NpcGroup == eNpcGroup.Evil)
                Assert.Equal(3, npc.Level);
        }
    }

    [Fact]
    public void TheEndlessTowersDifficultyAwardIsClaimedOnceItsDifficultyIsReached()
    {
        TestHarness.EnterHome("/unlock", "/difficulty 1");
        ForverData data = TestHarness.Forver;
        ItemManager items = SingletonObject<ItemManager>.GetInst();
        int hpPotions = items.GetItemNum(DEFINE.ITEM_HP), equips = items.GetShowItemList(eBagSort.Equip).Count;
        TestHarness.Visit("1002", "panel_ui_challenge");

        // The first award row asks for difficulty 1: claimed, its potion goes to the bag and the
        // next row (difficulty 2, an equipment) shows, not yet to be claimed.
        TestHarness.Click("(DynamicComponent2)difficultyawardlist", "(Button)component_award");
        Assert.Equal(hpPotions + 1, items.GetItemNum(DEFINE.ITEM_HP));
        Assert.Equal(2, data.CurrForverAwardID);
        PlayerLoop.Step();
        TestHarness.Click("(DynamicComponent2)difficultyawardlist", "(Button)component_award");
        Assert.Equal(equips, items.GetShowItemList(eBagSort.Equip).Count);
        Assert.Equal(2, data.CurrForverAwardID);
    }

    [Fact]
    public void AutoHuntRunsTheSlottedMapForARedDiamondAndStopsWhenNoMapIsLeft()
    {
        TestHarness.EnterHome("/item 46000001 1", "/item 46000002 1", "/reddiamond 5");
        // Snow's menu opens map trusteeship; the bag's map goes into a slot.
        TestHarness.Visit("1019", "panel_ui_snowmain");
        ForverData data = TestHarness.Forver;
        int gold = data.Gold;
        Assert.True(UICamera.Click(TestHarness.InRow("panel_ui_snowmain", "(Label)name", Common.GetText(8800014), "(Button)select")));
        Assert.True(TestHarness.StepUntil("panel_ui_maptrusteeship", 60), "no trusteeship screen");
        TestHarness.Click("(Toggle)item1");
        TestHarness.Click("(Button)getin");
        TestHarness.Click("(Toggle)item1");
        TestHarness.Click("(Button)getin");
        Assert.Equal(2, data.MapTrusteeshipList.Count);
        Assert.Equal("[22ff22]2[-]", TestHarness.Text("(Label)cost"));

        // Start: the map's dungeon (its challenge row) for one red diamond, fought on auto.
        TestHarness.Click("(Button)start");
        Assert.True(TestHarness.StepUntil("panel_ui_battle", 300), "no fight");
        Assert.Equal(4001, SingletonObject<AvatarDataManager>.GetInst().CurrChallengeID);
        Assert.Equal(eBattleType.PhypleMap, SingletonObject<BattleScene>.GetInst().BattleType);
        Assert.Equal(4, data.RedDiamond);
        Assert.Equal(46000002, Assert.Single(data.MapTrusteeshipList).ItemID);
        PlayerLoop.Step();
        Assert.True(SingletonObject<Avatar>.GetInst().Trusteeship);

        // Won once its goblins fall: the map's award, and with no map of the hero's level (1) left
        // (the level-5 one stays in its slot) the run stops on the win screen.
        Assert.True(TestHarness.StepUntil("panel_ui_battleresult_win", 6000), "no win screen");
        Assert.Equal(3, SingletonObject<TriggerManager>.GetInst().KillMonsterNum());
        Assert.Equal(gold + 300, data.Gold);
        PlayerLoop.Step(120);
        Assert.False(SingletonObject<MapTrusteeshipManager>.GetInst().IsTrusteeship);
        Assert.Equal(1, SingletonObject<MapTrusteeshipManager>.GetInst().TrusteeshipNum);
        Assert.NotNull(TestHarness.FindActive("panel_ui_battleresult_win"));
    }
}
