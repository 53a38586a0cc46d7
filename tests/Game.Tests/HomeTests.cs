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
        AvatarData avatar = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData;
        Assert.Equal(avatar.Level.ToString(), TestHarness.FindActive("(Label)level").GetComponent<UILabel>().text);
        // The town's npcs stand where their rows put them.
        Assert.NotNull(SingletonObject<CHomeNpc>.GetInst().GetNpcTrans(1019));
        Assert.NotNull(TestHarness.FindActive("1019"));
    }

    [Fact]
    public void TownNpcOpensItsMenuAndTheMenuOpensTheShop()
    {
        TestHarness.EnterHome();

        // A tap on the npc walks the player there; on arrival its menu opens.
        TestHarness.Click("1019");
        PlayerLoop.Step(60);
        Assert.NotNull(TestHarness.FindActive("panel_ui_snowmain"));

        TestHarness.Click("(Button)select");
        PlayerLoop.Step(10);
        Assert.NotNull(TestHarness.FindActive("panel_ui_shop"));
    }

    [Fact]
    public void PauseExitReturnsToTheMainMenu()
    {
        TestHarness.EnterHome();

        TestHarness.Click("(Button)pause");
        PlayerLoop.Step(10);
        Assert.NotNull(TestHarness.FindActive("panel_ui_pause"));

        TestHarness.Click("(Button)09exit");
        PlayerLoop.Step(10);
        Assert.Equal(eGameState.Login, ClientMain.GetInst().GetCurrentState());
        Assert.NotNull(TestHarness.FindActive("(Button)begin"));
    }
}
