/*
 * Runs the game from its entry point. The first test adds ClientMain to a new object and steps the
 * loop. The splash shows at 30 frames, and by 300 frames the game is in the Login state with the
 * loading panel, the menu buttons and the system notice showing. The second test boots to the menu
 * and tries to unlock hero 10102, first with one diamond too few and then with exactly its price.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void MainMenuOpensAfterTheSplash()
    {
        new GameObject("ClientMain").AddComponent<ClientMain>();

        PlayerLoop.Step(30);
        Assert.NotNull(TestHarness.FindActive("panel_ui_splash"));
        Assert.Null(TestHarness.FindActive("(Button)begin"));

        PlayerLoop.Step(270);
        Assert.Equal(eGameState.Login, ClientMain.GetInst().GetCurrentState());
        Assert.Null(TestHarness.FindActive("panel_ui_splash"));
        Assert.NotNull(TestHarness.FindActive("panel_ui_loading"));
        Assert.NotNull(TestHarness.FindActive("(Button)begin"));
        Assert.NotNull(TestHarness.FindActive("(Button)set"));
        Assert.NotNull(TestHarness.FindActive("(Button)clound"));
        // The system notice shows over it until closed.
        Assert.Equal(CDNData.Notice.Replace("@", "\n"), TestHarness.Text("(Label)content"));
        TestHarness.Click("(Button)fanhui");
        Assert.Null(TestHarness.FindActive("panel_ui_systemnotice"));
    }

    [Fact]
    public void HeroSelectRefusesTooFewDiamondsThenUnlocksTheNextHeroForItsPrice()
    {
        TestHarness.Boot();
        TestHarness.Click("(Button)begin");
        PlayerLoop.Step(30);
        TestHarness.Click("(Button)next");
        int price = HolderManager.m_PlayerHolder.GetStaticInfo(10102).UnLockArg;
        Assert.Equal(price.ToString(), TestHarness.Text("(Label)costnum"));

        TestHarness.Forver.Diamond = price - 1;
        TestHarness.Click("(Button)lock");
        PlayerLoop.Step(10);
        TestHarness.Click("(Button)msg_ok");
        PlayerLoop.Step(10);
        Assert.Equal(Common.GetText(2920002), TestHarness.Text("(Label)msg_text"));
        TestHarness.Click("(Button)msg_cancel");
        // Cancelling leaves the hero locked, so no OK button for choosing it appears.
        Assert.Null(TestHarness.FindActive("(Button)ok"));

        TestHarness.Forver.Diamond = price;
        TestHarness.Click("(Button)lock");
        PlayerLoop.Step(10);
        TestHarness.Click("(Button)msg_ok");
        // The unlock takes the whole price, leaving zero diamonds.
        Assert.Equal(0, TestHarness.Forver.Diamond);
        TestHarness.Click("(Button)ok");
        PlayerLoop.Step(30);
        Assert.Equal(10102, TestHarness.Hero.PlayerID);
    }
}
