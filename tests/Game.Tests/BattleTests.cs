using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class BattleTests
{
    /// <summary>Home → the challenge master (npc 1002) → his challenge screen → start: the camp level (1001) loads.</summary>
    static BattleScene EnterFromTheChallengeNpc()
    {
        TestHarness.Click("1002");
        for (int i = 0; i < 300 && TestHarness.FindActive("panel_ui_challenge") == null; i++)
            PlayerLoop.Step();
        TestHarness.Click("(Button)start");
        PlayerLoop.Step(30);
        Assert.Equal(eGameState.Battle, ClientMain.GetInst().GetCurrentState());
        Assert.NotNull(TestHarness.FindActive("panel_ui_battle"));
        return SingletonObject<BattleScene>.GetInst();
    }

    static bool StepUntil(string panel, int frames)
    {
        for (int i = 0; i < frames && TestHarness.FindActive(panel) == null; i++)
            PlayerLoop.Step();
        return TestHarness.FindActive(panel) != null;
    }

    [Fact]
    public void ChallengeNpcEnterAutoBattleWinsAgainAndExitBringsTheAwardsHome()
    {
        TestHarness.EnterHome();
        ForverData data = SingletonObject<AvatarDataManager>.GetInst().ForverData;
        int gold = data.Gold, diamond = data.Diamond;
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
        Assert.True(StepUntil("panel_ui_battleresult_win", 6000), "no win screen");
        Assert.True(scene.IsGameOver());
        Assert.Equal(scene.SceneContent.WinArg[1], SingletonObject<TriggerManager>.GetInst().byCurrWave);
        List<string> awards = new List<string>();
        foreach (UILabel label in TestHarness.FindActive("panel_ui_battleresult_win").GetComponentsInChildren<UILabel>())
        {
            if (label.name == "(Label)count")
                awards.Add(label.text);
        }
        Assert.Equal(new[] { "X500", "X10" }, awards);

        // Again: the level starts over, the avatar fights on from the pause the win left, and wins again.
        TestHarness.Click("(Button)again");
        Assert.True(StepUntil("panel_ui_battle", 300), "no second fight");
        Assert.False(avatar.IsNotCtrl());
        Assert.True(StepUntil("panel_ui_battleresult_win", 6000), "the second fight is not won");

        TestHarness.Click("(Button)exit");
        Assert.True(StepUntil("panel_ui_home", 300), "not home");
        Assert.Equal(eGameState.Home, ClientMain.GetInst().GetCurrentState());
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
        ForverData data = SingletonObject<AvatarDataManager>.GetInst().ForverData;
        Assert.Equal(10, data.Diamond);

        BattleScene scene = EnterFromTheChallengeNpc();
        Avatar avatar = SingletonObject<Avatar>.GetInst();

        // Left standing, the avatar falls to the monsters.
        Assert.True(StepUntil("panel_ui_battleresult_lose", 6000), "no lose screen");
        Assert.True(avatar.IsDead());
        Assert.True(scene.IsGameOver());
        Assert.NotNull(TestHarness.FindActive("(Button)relive"));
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
        ForverData data = SingletonObject<AvatarDataManager>.GetInst().ForverData;
        int gold = data.Gold;
        BattleScene scene = EnterFromTheChallengeNpc();

        // The protected camp falls: the scene's NpcDead lose condition ends the level.
        Monster camp = scene.ProtectNpc;
        Assert.Equal(camp.GetMaxHp() + " / " + camp.GetMaxHp(), TestHarness.Text("(Label)cityhp"));
        camp.AddHp(-500);
        Assert.Equal((camp.GetMaxHp() - 500) + " / " + camp.GetMaxHp(), TestHarness.Text("(Label)cityhp"));
        camp.AddHp(-camp.GetHp());
        Assert.Equal("0 / " + camp.GetMaxHp(), TestHarness.Text("(Label)cityhp"));
        Assert.True(scene.IsGameOver());
        Assert.True(StepUntil("panel_ui_battleresult_lose", 600), "no lose screen");
        Assert.Null(TestHarness.FindActive("(Button)relive"));

        TestHarness.Click("(Button)exit");
        Assert.True(StepUntil("panel_ui_home", 300), "not home");
        Assert.Equal(eGameState.Home, ClientMain.GetInst().GetCurrentState());
        Assert.Equal(gold, data.Gold);
        Assert.Equal(1, data.GetBattleData(1001).First);
    }
}
