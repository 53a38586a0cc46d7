using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void MainMenuOpensAfterTheSplash()
    {
        GameObject go = new GameObject("ClientMain");
        go.AddComponent<ClientMain>();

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
    }
}
