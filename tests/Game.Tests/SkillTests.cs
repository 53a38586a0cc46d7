/*
 * Tests the hero's skills, which OfType sorts by the SkillType of each skill's SkillUp row: type 1
 * for active skills, type 2 for the talent and type 0 for passives learned at the skill shop. A
 * new hero starts with its table's active skill list and talent, and reaching level 4 shows three
 * skill points. The shop tests set the gold exactly, buy, refresh and auto-learn, and then reset
 * the passives from the player info screen.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SkillTests
{
    static List<SkillData> OfType(int type)
    {
        return TestHarness.Hero.SkillData.FindAll(s => HolderManager.m_SkillUpHolder.GetStaticInfo(s.SkillUpID).SkillType == type);
    }

    [Fact]
    public void ANewHeroHasItsActiveSkillsAndTalentAndASkillPointLearnsOne()
    {
        TestHarness.EnterHome();
        PlayerContent row = HolderManager.m_PlayerHolder.GetStaticInfo(TestHarness.Hero.PlayerID);
        // The active skills must come in the same order as the player row's SkillList.
        Assert.Equal(row.SkillList, OfType(1).ConvertAll(s => s.SkillUpID));
        Assert.Equal(row.Tianfu, Assert.Single(OfType(2)).SkillUpID);
        TestHarness.OpenGM();
        TestHarness.SendGM("/lv 4");

        TestHarness.Click("(Button)playerinfo");
        PlayerLoop.Step(10);
        TestHarness.Click("(Toggle)skills");
        PlayerLoop.Step(5);
        Assert.Equal(3, TestHarness.FindAllActive("(Button)zhudong").Count);
        Assert.Equal("X 3", TestHarness.Text("(Label)skillpoint"));
        // Spending one point raises the first active skill to level 1 and leaves two points.
        TestHarness.Click("(Button)addlevel", 0);

        Assert.Equal(1, OfType(1)[0].Level);
        Assert.Equal("LV 1", TestHarness.Text("(Label)zhudonglevel"));
        Assert.Equal("X 2", TestHarness.Text("(Label)skillpoint"));
    }

    [Fact]
    public void TheSkillShopTeachesAPassiveForGoldAndRefusesWithTooLittle()
    {
        TestHarness.EnterHome();
        TestHarness.Visit("1003", "panel_ui_skill");
        Assert.Equal(3, TestHarness.Hero.SkillShopData.Count);
        SkillData offered = TestHarness.Hero.SkillShopData.Find(s => s.Pos == 0);
        // The price grows with the square of the offered level, so level 3 costs 900 gold.
        int price = 100 * offered.Level * offered.Level;
        Assert.Equal(price.ToString(), TestHarness.Text("(Label)price"));

        // Adding the difference sets the gold to one below the price.
        SingletonObject<AvatarDataManager>.GetInst().AddGold(price - 1 - TestHarness.Forver.Gold);
        TestHarness.Click("(Button)buy", 0);
        PlayerLoop.Step(5);
        Assert.Empty(OfType(0));
        Assert.Equal(price - 1, TestHarness.Forver.Gold);
        // The refused buy opens a message box, which is closed before the next try.
        TestHarness.Click("(Button)msg_cancel");

        SingletonObject<AvatarDataManager>.GetInst().AddGold(1);
        TestHarness.Click("(Button)buy", 0);
        Assert.Equal(offered.SkillUpID, Assert.Single(OfType(0)).SkillUpID);
        // With exactly the price in hand, the buy leaves zero gold and removes the offer from the
        // shop data.
        Assert.Equal(0, TestHarness.Forver.Gold);
        Assert.Equal(2, TestHarness.Hero.SkillShopData.Count);
        // The slot it was sold from empties.
        Assert.Equal(2, TestHarness.FindAllActive("(Button)buy").Count);
    }

    [Fact]
    public void RefreshAndAutoLearnTakeGoldAndTheResetForgetsEveryPassive()
    {
        TestHarness.EnterHome();
        TestHarness.Visit("1003", "panel_ui_skill");
        // The seed is fixed so that the refresh and auto-learn draws repeat on every run.
        UnityEngine.Random.InitState(11);
        int gold = TestHarness.Forver.Gold;
        int refresh = SingletonObject<ItemManager>.GetInst().GetRefreshGold();
        TestHarness.Click("(Button)refresh");
        Assert.Equal(gold - refresh, TestHarness.Forver.Gold);
        Assert.Equal(3, TestHarness.Hero.SkillShopData.Count);

        // Auto-learn refreshes while the gold lasts and learns the offers it already knows.
        TestHarness.Click("(Button)buy", 0);
        SingletonObject<AvatarDataManager>.GetInst().AddGold(3000 - TestHarness.Forver.Gold);
        TestHarness.Click("(Button)autolearn");
        // 600 frames give auto-learn time to keep refreshing until the gold falls below one
        // refresh's cost.
        PlayerLoop.Step(600);
        Assert.Contains(OfType(0), s => s.Level > 1);
        Assert.True(TestHarness.Forver.Gold < SingletonObject<ItemManager>.GetInst().GetRefreshGold());
        PlayerLoop.Step(15);
        // The message box that ends auto-learn is closed before leaving the screen.
        TestHarness.Click("(Button)msg_cancel");

        TestHarness.Click("(Button)back");
        PlayerLoop.Step(5);
        TestHarness.Click("(Button)playerinfo");
        PlayerLoop.Step(10);
        TestHarness.Click("(Toggle)skills");
        PlayerLoop.Step(5);
        TestHarness.Click("(Button)resetbeidong");
        PlayerLoop.Step(15);
        TestHarness.Click("(Button)msg_ok");
        PlayerLoop.Step(5);
        // The reset removes only the passives; the three active skills and the talent remain.
        Assert.Empty(OfType(0));
        Assert.Equal(3, OfType(1).Count);
        Assert.Single(OfType(2));
    }
}
