/*
 * Checks the home hub's screens, npcs, sounds and saved settings through taps and player-loop
 * steps. Most tests enter the hub and tap named UI objects. Then they compare the game state,
 * labels or saved config with what the tables and earlier steps predict. The restart tests tap a
 * setting, restart the game, enter again and read it back. These show which choices persist
 * between sessions.
 */
using UnityEngine;
using Xunit;

public class HomeTests
{
    [Fact]
    public void EnterFromHeroSelectShowsTheHomeHub()
    {
        TestHarness.EnterHome();

        Assert.Equal(eGameState.Home, ClientMain.GetInst().GetCurrentState());
        Assert.NotNull(TestHarness.FindActive("panel_ui_home"));
        Assert.NotNull(TestHarness.FindActive("(Button)pause"));
        // The hub's level label shows the hero's saved level as plain text.
        Assert.Equal(TestHarness.Hero.Level.ToString(), TestHarness.Text("(Label)level"));
        // The town's npcs stand where their rows put them.
        Assert.NotNull(SingletonObject<CHomeNpc>.GetInst().GetNpcTrans(1019));
        Assert.NotNull(TestHarness.FindActive("1019"));
    }

    [Fact]
    public void ATappedButtonPlaysItsClickSound()
    {
        TestHarness.EnterHome();
        TestHarness.Click("(Button)sign");

        // The tap must have set the clip named by audio row 1041 on one of the UI sound sources.
        // The names are compared without the path or file extension.
        string clip = System.IO.Path.GetFileNameWithoutExtension(HolderManager.m_AudioHolder.GetStaticInfo(1041).Path);
        Assert.Contains(TestHarness.FindActive("UISoundSource").GetComponents<AudioSource>(), source => source.clip != null && source.clip.name == clip);
    }

    [Fact]
    public void PauseExitReturnsToTheMainMenu()
    {
        TestHarness.EnterHome();

        TestHarness.Click("(Button)pause");
        PlayerLoop.Step(10);
        Assert.NotNull(TestHarness.FindActive("panel_ui_pause"));

        // The exit button leaves the hub, puts the game back in the Login state and shows the
        // begin button.
        TestHarness.Click("(Button)09exit");
        PlayerLoop.Step(10);
        Assert.Equal(eGameState.Login, ClientMain.GetInst().GetCurrentState());
        Assert.NotNull(TestHarness.FindActive("(Button)begin"));
    }

    [Fact]
    public void NewSaveRunsTheGuideOnce()
    {
        // EnterHome(true) starts from a new save, so the guide runs.
        TestHarness.EnterHome(true);
        ForverData data = TestHarness.Forver;
        GuideManager guide = SingletonObject<GuideManager>.GetInst();

        // The guide walks the new player to the trial master, whose screen opens, and points at the camp's start.
        Assert.True(guide.IsGuide);
        Assert.NotNull(TestHarness.FindActive("panel_ui_challenge"));
        Assert.Equal(Common.GetText(8800102), TestHarness.Text("(Label)info"));
        TestHarness.Click("(Button)start");
        Assert.False(guide.IsGuide);
        // Tapping start ends the guide and records it as finished in the save.
        Assert.Equal(1, data.IsGuideFished);
        Assert.Null(TestHarness.FindActive("panel_ui_forceguide"));

        // Back home from the fight, the guide does not come again.
        PlayerLoop.Step(30);
        TestHarness.Click("(Button)pause");
        TestHarness.Click("(Button)09exit");
        // WaitFor steps the loop until the hub's panel is back, and only then checks that the
        // guide stayed off.
        TestHarness.WaitFor(() => TestHarness.FindActive("panel_ui_home") != null);
        Assert.False(guide.IsGuide);
    }

    [Fact]
    public void SecretAndSpaceMerchantsComeWithTheirShopTimeAndGoWhenItRunsOut()
    {
        TestHarness.EnterHome();
        CHomeNpc town = SingletonObject<CHomeNpc>.GetInst();
        // Neither merchant stands in town before its shop time has started.
        Assert.Null(town.GetNpcTrans(1009));
        Assert.Null(town.GetNpcTrans(1010));

        // As the merchant's call does: the secret shop's time starts and the town is built again.
        SingletonObject<ItemManager>.GetInst().RefreshSecretShop(true);
        SingletonObject<SpaceShopManager>.GetInst().RefreshSpaceShop();
        town.ReleaseHomeNpc(eObjectDestroyType.Memory);
        // Npcs are read from the shop state only when the town is built, so the town is released
        // and built again.
        town.CreateHomeNpc();
        Assert.NotNull(town.GetNpcTrans(1009));
        Assert.NotNull(town.GetNpcTrans(1010));

        // With one second left, 60 frames let the secret shop's time run out. Only npc 1009
        // leaves.
        SingletonObject<CTimerManager>.GetInst().SerSecretShopLeftTime(1);
        PlayerLoop.Step(60);
        Assert.Null(town.GetNpcTrans(1009));
        Assert.NotNull(town.GetNpcTrans(1010));
        SingletonObject<CTimerManager>.GetInst().SetSpaceShopLeftTime(1);
        PlayerLoop.Step(60);
        Assert.Null(town.GetNpcTrans(1010));
        // The ordinary npc 1004 stays after both merchants have gone.
        Assert.NotNull(town.GetNpcTrans(1004));
    }

    [Fact]
    public void MusicAndSoundSwitchedOffStayOffAfterARestart()
    {
        TestHarness.EnterHome();
        TestHarness.Click("(Button)pause");
        PlayerLoop.Step(10);
        TestHarness.Click("(TabButton)01music");
        TestHarness.Click("(TabButton)02musicXX");

        TestHarness.Restart();
        TestHarness.EnterHome();
        TestHarness.Click("(Button)pause");
        PlayerLoop.Step(10);
        // Each label joins its name text with the same state text, 2000034, for both switched-off
        // settings.
        Assert.Equal(Common.GetText(2000031) + Common.GetText(2000034), TestHarness.Text("(Label)music"));
        Assert.Equal(Common.GetText(2000032) + Common.GetText(2000034), TestHarness.Text("(Label)sound"));
        // The pause tap played no click sound.
        Assert.DoesNotContain(TestHarness.FindActive("UISoundSource").GetComponents<AudioSource>(), source => source.clip != null);
    }

    [Fact]
    public void ATappedNpcIsMarkedWhileTheHeroWalksThere()
    {
        TestHarness.EnterHome();
        TestHarness.Click("1004");
        PlayerLoop.Step(5);

        // The marker's row lasts without end (LastTime -1); it still loads under the npc.
        GameObject marker = TestHarness.FindActive("npc_select");
        Assert.NotNull(marker);
        // The marker is expected at the npc's x position, compared to 3 decimal places.
        Assert.Equal(TestHarness.FindActive("1004").transform.position.x, marker.transform.position.x, 3);
    }

    [Fact]
    public void AutoSellQualitiesTickedStayTickedAfterARestart()
    {
        TestHarness.EnterHome();
        TestHarness.Click("(Button)pause");
        PlayerLoop.Step(10);
        TestHarness.Click("(Button)battlesetting");
        TestHarness.Click("(Toggle)red");
        TestHarness.Click("(Toggle)fruit");
        // Ticking the two toggles sets bits 64 and 128. Masking ignores any other quality bits
        // already set.
        Assert.Equal(64 | 128, CGameConfig.GetInst().AutoSellQuality & (64 | 128));

        TestHarness.Restart();
        TestHarness.EnterHome();
        TestHarness.Click("(Button)pause");
        PlayerLoop.Step(10);
        TestHarness.Click("(Button)battlesetting");
        Assert.True(TestHarness.FindActive("(Toggle)red").GetComponent<UIToggle>().value);
        Assert.True(TestHarness.FindActive("(Toggle)fruit").GetComponent<UIToggle>().value);
    }
}
