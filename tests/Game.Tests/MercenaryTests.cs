/*
 * Checks the mercenary flows: hiring from the tavern shop, sending one to fight, evolving a star
 * at the level cap, and promotion. Each test enters the home hub and sets up mercenaries with GM
 * commands or direct manager calls. It then taps the mercenary screens and checks the levels,
 * gold, items and lists those calls change. Gold is topped up by the exact computed prices, so the
 * asserts can expect precise remainders.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MercenaryTests
{
    [Fact]
    public void TheShopHiresAnOfferForItsPrice()
    {
        TestHarness.EnterHome();
        // Before the gift is bought the tavern keeper shows it; its back leads to his shop.
        TestHarness.Visit("1006", "panel_ui_mercenarygift");
        TestHarness.Click("(Button)back");
        PlayerLoop.Step(5);
        // A refresh draws three new offers for its gold.
        UnityEngine.Random.InitState(3);
        int refresh = SingletonObject<MercenaryManager>.GetInst().GetRefreshGold();
        int before = TestHarness.Forver.Gold;
        TestHarness.Click("(Button)refresh");
        Assert.Equal(before - refresh, TestHarness.Forver.Gold);
        Assert.Equal(3, TestHarness.Hero.MercenaryShopData.Count);
        // The offer in slot 0 is the one whose name shows in the name label and whose first buy
        // button is tapped.
        MercenaryData offer = TestHarness.Hero.MercenaryShopData.Find(d => d.Pos == 0);
        int price = SingletonObject<MercenaryManager>.GetInst().GetEmployPrice(offer);
        // The exact price is added so the hire can be afforded, and the remainder is predictable.
        SingletonObject<AvatarDataManager>.GetInst().AddGold(price);
        int gold = TestHarness.Forver.Gold;
        Assert.Equal(Common.GetText(HolderManager.m_MercenaryHolder.GetStaticInfo(offer.MercenaryID).Name), TestHarness.Text("(Label)name"));

        TestHarness.Click("(Button)buy", 0);

        // Assert.Same shows the hired mercenary is the same object that left the shop list.
        Assert.Same(offer, Assert.Single(TestHarness.Hero.MyMercenaryData));
        Assert.Equal(gold - price, TestHarness.Forver.Gold);
        Assert.DoesNotContain(offer, TestHarness.Hero.MercenaryShopData);
        // Two of the three offers remain, each with its own buy button.
        Assert.Equal(2, TestHarness.FindAllActive("(Button)buy").Count);
    }

    [Fact]
    public void AMercenaryIsSentToFightAndAtItsLevelCapEvolvesAStar()
    {
        TestHarness.EnterHome();
        MercenaryData hired = SingletonObject<MercenaryManager>.GetInst().CreateMercenary(60001, 0);
        SingletonObject<MercenaryManager>.GetInst().EmployMercenary(hired, false);
        MercenaryContent content = HolderManager.m_MercenaryHolder.GetStaticInfo(60001);
        TestHarness.Click("(Button)mercenary");
        PlayerLoop.Step(10);
        // A freshly hired mercenary is below its cap, so no evolve button shows.
        Assert.Null(TestHarness.FindActive("(Button)evolve"));
        TestHarness.Click("(Button)fight");
        Assert.Equal(hired.Pos, TestHarness.Hero.MercenaryFightPos);
        Assert.Same(hired, SingletonObject<MercenaryManager>.GetInst().GetCurrFightMercenary());
        // It follows the hero in town, its name over its head.
        PlayerLoop.Step(5);
        Assert.Contains(Common.GetText(content.Name), TestHarness.FindActive("panel_ui_mercenaryname").GetComponentInChildren<UILabel>().text);

        TestHarness.OpenGM();
        // The large amount of experience lifts the mercenary to its MaxLevel, which the assert
        // below checks.
        TestHarness.SendGM("/mercenaryexp 1000000");
        TestHarness.SendGM("/item " + content.Cost[0] + " " + content.Cost[1]);
        SingletonObject<AvatarDataManager>.GetInst().AddGold(100000);
        int gold = TestHarness.Forver.Gold;
        Assert.Equal(content.MaxLevel, hired.Level);
        // The screen is closed and reopened, so the evolve button appears once the mercenary is at
        // its cap.
        TestHarness.Click("(Button)back");
        PlayerLoop.Step(5);
        TestHarness.Click("(Button)mercenary");
        PlayerLoop.Step(10);
        TestHarness.Click("(Button)evolve");
        PlayerLoop.Step(15);
        TestHarness.Click("(Button)msg_ok");
        PlayerLoop.Step(5);

        // The evolve raises the level one past the cap, costs 100000 gold and uses all the cost
        // items.
        Assert.Equal(content.MaxLevel + 1, hired.Level);
        Assert.Equal(gold - 100000, TestHarness.Forver.Gold);
        Assert.Equal(0, SingletonObject<ItemManager>.GetInst().GetItemNum(content.Cost[0]));
        Assert.Null(TestHarness.FindActive("(Button)evolve"));
    }

    [Fact]
    public void AMercenarySentToFightGoesIntoTheSessionsFirstFight()
    {
        TestHarness.EnterHome();
        MercenaryData hired = SingletonObject<MercenaryManager>.GetInst().CreateMercenary(60001, 0);
        SingletonObject<MercenaryManager>.GetInst().EmployMercenary(hired, false);
        // The fight slot is set on the hero directly instead of through the screen.
        TestHarness.Hero.MercenaryFightPos = hired.Pos;
        TestHarness.OpenGM();
        TestHarness.SendGM("/challenge 1001");

        // StepUntil waits up to 300 frames for the battle panel. The message names the failure.
        Assert.True(TestHarness.StepUntil("panel_ui_battle", 300), "no fight");
        Assert.NotNull(SingletonObject<BattleScene>.GetInst().GetMercenary());
        // The newly created mercenary enters the fight at level 1.
        Assert.Equal("Lv.1", TestHarness.Text("(Label)mercenarylevel"));
    }

    [Fact]
    public void WithTheRuneWordAQualitySevenMercenaryReachesTwentyStarsAndIsOfferedPromotion()
    {
        // The GM commands are passed to EnterHome and run during entry.
        TestHarness.EnterHome("/bestmercenary 60006 910001", "/item 49000019 7", "/item 43000023 10");
        MercenaryManager manager = SingletonObject<MercenaryManager>.GetInst();
        TestHarness.Hero.FuwenList.Add(3);
        MercenaryData data = TestHarness.Hero.MyMercenaryData[0];
        // 19 stars and a full level: the 20th evolve is within the rune word's cap.
        data.Level = 599;
        // Experience of int.MaxValue fills the mercenary to the top of its current star.
        manager.AddMercenaryExp(data, int.MaxValue);
        // The gold added is the evolve price that GetEvolvePrice returns for this mercenary with
        // 30.
        SingletonObject<AvatarDataManager>.GetInst().AddGold(manager.GetEvolvePrice(data, 30));
        TestHarness.Click("(Button)mercenary");
        PlayerLoop.Step(10);
        TestHarness.Click("(Button)evolve");
        PlayerLoop.Step(15);
        TestHarness.Click("(Button)msg_ok");
        // The evolve moves the level from 599 to 601.
        Assert.Equal(601, data.Level);

        // The mercenary is filled to its new cap, so that promotion becomes available.
        manager.AddMercenaryExp(data, int.MaxValue);
        TestHarness.Click("(Button)back");
        PlayerLoop.Step(5);
        TestHarness.Click("(Button)mercenary");
        PlayerLoop.Step(10);
        TestHarness.Click("(Button)promotion");
        PlayerLoop.Step(15);
        TestHarness.Click("(Button)msg_ok");
        // Promotion uses all ten of the items granted at entry.
        Assert.Equal(0, SingletonObject<ItemManager>.GetInst().GetItemNum(43000023));
    }
}
