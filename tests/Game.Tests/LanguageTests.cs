using UnityEngine;
using Xunit;

public class LanguageTests
{
    /// <summary>The settings screen's language toggle: the confirm box, then the main menu.</summary>
    static void ChooseLanguage(string toggle)
    {
        TestHarness.Click("(Button)set");
        PlayerLoop.Step(30);
        TestHarness.Click(toggle);
        PlayerLoop.Step(10);
        Assert.False(string.IsNullOrEmpty(TestHarness.Text("(Label)msg_text")));
        TestHarness.Click("(Button)msg_ok");
        PlayerLoop.Step(60);
        // The settings screen closes with the change: the menu shows at once.
        Assert.Null(TestHarness.FindActive("panel_ui_pause"));
    }

    [Fact]
    public void SettingsScreenSwitchesTheMenuToEnglishAndBackAfterAsking()
    {
        new GameObject("ClientMain").AddComponent<ClientMain>();
        PlayerLoop.Step(300);
        Assert.Equal("选择你的英雄，踏上冒险之旅。", TestHarness.Text("(Label)info"));

        ChooseLanguage("(Toggle)english");
        Assert.Equal(eLanguageType.English, CGameConfig.GetInst().LanguageType);
        Assert.Equal("Choose your hero and set out on the adventure.", TestHarness.Text("(Label)info"));

        ChooseLanguage("(Toggle)chinese");
        Assert.Equal("选择你的英雄，踏上冒险之旅。", TestHarness.Text("(Label)info"));
    }
}
