/*
 * Drives the story dialogue through the test harness and the game's talk tables. Each test enters
 * the home town, visits a town npc by id and reads the dialogue label. TapThrough follows talk
 * rows through their NextID links and returns how many lines it saw. Tests then check that the
 * hero's MainStoryID moves to NextStory and that the right screen comes back: the shop, the home
 * panel or a battle.
 */
using UnityEngine;
using Xunit;

public class StoryTests
{
    /// <summary>Taps through the dialogue from its first talk row, checking each line; the lines shown.</summary>
    static int TapThrough(int talk)
    {
        int lines = 0;
        // The walk stops on a NextID of 0, so a chain of three linked rows ending in 0 returns 3.
        for (; talk != 0; talk = HolderManager.m_TalkHolder.GetStaticInfo(talk).NextID)
        {
            // The in-game story flag must hold for every row shown and be off once the chain is
            // done.
            Assert.True(CBaseStory.IsInGameStory);
            Assert.Equal(Common.GetText(HolderManager.m_TalkHolder.GetStaticInfo(talk).Text), TestHarness.Text("(Label)dialoguetext"));
            lines++;
            // The fullscreen button advances the dialogue, and the 30 frames let the next line
            // type out before its text is compared.
            TestHarness.Click("(Button)fullscreen");
            PlayerLoop.Step(30);
        }
        Assert.False(CBaseStory.IsInGameStory);
        return lines;
    }

    [Fact]
    public void TheMerchantsSecondStepWaitsForTheClearedTrialThenSendsTheHeroBack()
    {
        TestHarness.EnterHome();
        AvatarData avatar = TestHarness.Hero;
        TestHarness.OpenGM();
        // The GM command makes 1002 the current main story step, so the merchant's second step is
        // the one tested.
        TestHarness.SendGM("/mainstory 1002");
        MainStoryContent story = HolderManager.m_MainStoryHolder.GetStaticInfo(1002);

        // The trial only seen, not cleared: the merchant keeps to his shop.
        TestHarness.Forver.GetBattleData(story.Arg[0]);
        TestHarness.Visit("1001", "panel_ui_shop");
        Assert.Equal(1002, avatar.MainStoryID);
        TestHarness.Click("(Button)back");

        // Once the trial counts as cleared, the same visit opens the task panel instead of the
        // shop.
        TestHarness.Forver.SetChallengeSuccess(story.Arg[0]);
        TestHarness.Visit("1001", "panel_ui_task");
        PlayerLoop.Step(30); // the line types out
        // story.Key is the first talk row of the step, and the step's dialogue is three lines
        // long.
        Assert.Equal(3, TapThrough(story.Key));
        Assert.Equal(story.NextStory, avatar.MainStoryID);
        // Its script sends the hero into the trial again.
        PlayerLoop.Step(60);
        Assert.Equal(eGameState.Battle, ClientMain.GetInst().GetCurrentState());
        Assert.Equal(story.Arg[0], SingletonObject<AvatarDataManager>.GetInst().CurrChallengeID);
    }

    [Fact]
    public void AVillagerTellsOneOfItsOwnStoriesThenTheTownComesBack()
    {
        TestHarness.EnterHome();
        HomeNPCContent villager = HolderManager.m_HomeNPCHolder.GetStaticInfo(1030);

        TestHarness.Visit("1030", "panel_ui_task");
        PlayerLoop.Step(30);
        // The villager may open with either of its first two StroyIDs. The shown line is matched
        // against the first one's text, and anything else is taken as the second.
        int first = TestHarness.Text("(Label)dialoguetext") == Common.GetText(HolderManager.m_TalkHolder.GetStaticInfo(villager.StroyIDs[0]).Text)
            ? villager.StroyIDs[0] : villager.StroyIDs[1];
        Assert.Equal(2, TapThrough(first));
        // After the last line the task panel is closed and the home panel is active again.
        Assert.Null(TestHarness.FindActive("panel_ui_task"));
        Assert.NotNull(TestHarness.FindActive("panel_ui_home"));
    }

    [Fact]
    public void TheMerchantsStoryDialogueRunsToItsEndAndThenTheShopOpens()
    {
        TestHarness.EnterHome();
        MainStoryContent story = HolderManager.m_MainStoryHolder.GetStaticInfo(TestHarness.Hero.MainStoryID);
        Assert.Equal(1001, story.HomeNpcID);

        TestHarness.Visit("1001", "panel_ui_task");
        PlayerLoop.Step(30); // the line types out
        // While the story dialogue runs, the shop panel stays closed.
        Assert.Null(TestHarness.FindActive("panel_ui_shop"));
        Assert.Equal(3, TapThrough(story.Key));
        Assert.Null(TestHarness.FindActive("panel_ui_task"));
        Assert.Equal(story.NextStory, TestHarness.Hero.MainStoryID);

        // The step is done: the merchant now opens his shop.
        TestHarness.Visit("1001", "panel_ui_shop");
    }

    [Fact]
    public void ALineThatEndsInAColourTagTypesOutWhole()
    {
        TestHarness.EnterHome();
        TestHarness.Visit("1001", "panel_ui_task");
        // The line ends in the closing tag [-], and the label must end up holding the whole
        // string, tags included.
        const string line = "Look at my [ffd700]wares[-]";
        SingletonObject<TaskMediator>.GetInst().SetDialogText(line);
        PlayerLoop.Step(30); // the line types out
        Assert.Equal(line, TestHarness.Text("(Label)dialoguetext"));
    }
}
