/*
 * Drives home-hub features through taps and checks the saved hero data they change. Each test
 * enters the home hub and grants items, gold or currencies through GM commands or manager calls.
 * It then taps named UI objects and steps the player loop so the screens can react. Expected
 * values come from the static tables (HolderManager holders), so the asserts follow table edits.
 * Several tests wait on a screen with a bounded frame loop so that a stalled flow fails rather
 * than hangs.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class HomeFeatureTests
{
    const int FateBook = 49000301; // item row: ScriptID 12 (eItemUseType.FateBook)
    const int GoldBag = 5403;      // shop row: ShopType 4, a bag of gold for 10 red diamonds

    [Fact]
    public void ASacrificeLevelsTheTattoosUpAndATattooGoesIntoAnOpenSlot()
    {
        TestHarness.EnterHome();
        TestHarness.OpenGM();
        // These two items are the sacrifice. The check further down expects both to be fully
        // consumed.
        TestHarness.SendGM("/item 47000001 1");
        TestHarness.SendGM("/item 47000003 1");
        // The hub's button shows from level 15 on.
        SingletonObject<WenshenMediator>.GetInst().Open();
        PlayerLoop.Step(5);

        // The sacrifice asks for confirmation, so msg_ok must be tapped before the level changes.
        TestHarness.Click("(Button)xianji");
        PlayerLoop.Step(10);
        TestHarness.Click("(Button)msg_ok");
        PlayerLoop.Step(5);
        Assert.True(TestHarness.Hero.WenshenLevel >= 2);
        // The hub's level label must match the saved level after the sacrifice.
        Assert.Equal(TestHarness.Hero.WenshenLevel.ToString(), TestHarness.Text("(Label)level"));
        Assert.Equal(0, SingletonObject<ItemManager>.GetInst().GetItemNum(47000001) + SingletonObject<ItemManager>.GetInst().GetItemNum(47000003));

        // A small slot the level opened takes a tattoo of level 1 to 3 from the bag.
        TestHarness.SendGM("/item 47000002 1");
        // The tattoo granted just above is the only one in the bag, so this tap equips it.
        TestHarness.Click("(Texture)small");
        ItemData worn = Assert.Single(TestHarness.Hero.WenshenData);
        Assert.Equal(47000002, worn.ItemID);
        // The slot the tattoo landed in must be one the current level has already unlocked.
        Assert.True(HolderManager.m_WenshenHolder.GetStaticInfo(worn.Pos).UnlockLevel <= TestHarness.Hero.WenshenLevel);
        Assert.Equal(0, SingletonObject<ItemManager>.GetInst().GetItemNum(47000002));
    }

    [Fact]
    public void CardsRaiseAMonstersCollectionQualityAndItsInfoOpens()
    {
        TestHarness.EnterHome();
        CollectContent goblin = HolderManager.m_CollectHolder.GetStaticInfo(1);
        string name = Common.GetText(HolderManager.m_MonsterHolder.GetStaticInfo(goblin.MonsterID).NpcName);
        // The card count that Normal quality needs depends on whether the monster is a boss.
        int need = SingletonObject<CollectManager>.GetInst().GetNeedNum(eItemQuality.Normal, goblin.IsBoss);
        TestHarness.OpenGM();
        // One card more than needed, so exactly one should remain after the upgrade.
        TestHarness.SendGM("/item " + goblin.ItemID + " " + (need + 1));

        TestHarness.Click("(Button)collect");
        PlayerLoop.Step(60);
        // InRow finds the collection row whose name label reads the goblin's name, then returns
        // that row's add button.
        Assert.True(UICamera.Click(TestHarness.InRow("panel_ui_collect", "(Label)name", name, "(Button)add")));
        PlayerLoop.Step();

        Assert.Equal((int)eItemQuality.Normal, TestHarness.Hero.GetCollectData(1).Quality);
        Assert.Equal(1, SingletonObject<ItemManager>.GetInst().GetItemNum(goblin.ItemID));
        // At Normal quality the row's attribute label shows the first string built from the row's
        // WhiteAttr.
        Assert.Equal(Common.GetTechStr(goblin.WhiteAttr)[0], TestHarness.InRow("panel_ui_collect", "(Label)name", name, "(Label)attr").GetComponent<UILabel>().text);

        Assert.True(UICamera.Click(TestHarness.InRow("panel_ui_collect", "(Label)name", name, "(Button)click")));
        PlayerLoop.Step(5);
        Assert.NotNull(TestHarness.FindActive("panel_ui_collectinfo"));
        Assert.Equal(name, TestHarness.TextIn("panel_ui_collectinfo", "(Label)name"));
        Assert.Equal(Common.GetPhyleString((ePhyleType)goblin.Race), TestHarness.TextIn("panel_ui_collectinfo", "(Label)race"));
    }

    [Fact]
    public void AFateBookStartsAnExplorationWhoseBattleEndsWithItsAward()
    {
        TestHarness.EnterHome();
        TestHarness.OpenGM();
        TestHarness.SendGM("/item " + FateBook + " 10");

        // The bag's use button reads the book: a random event, some of them an exploration.
        TestHarness.Click("(Button)playerinfo");
        PlayerLoop.Step(10);
        string icon = HolderManager.m_ItemHolder.GetStaticInfo(FateBook).m_icon;
        // The bag slot is found by its icon texture. Its numeric suffix names the toggle that
        // selects it.
        foreach (UITexture slot in TestHarness.FindActive("panel_ui_playerinfo").GetComponentsInChildren<UITexture>())
        {
            if (slot.name.StartsWith("(Texture)itemicon") && slot.mainTexture != null && slot.mainTexture.name == icon)
                TestHarness.Click("(Toggle)item" + slot.name.Substring("(Texture)itemicon".Length));
        }
        // Using the book draws a random event. It is retried up to ten times until an exploration
        // appears.
        for (int i = 0; i < 10 && TestHarness.Hero.TanxianData.Count == 0; i++)
        {
            TestHarness.Click("(Button)use");
            PlayerLoop.Step(35);
        }
        TanxianData exploration = Assert.Single(TestHarness.Hero.TanxianData);
        TanxianContent content = HolderManager.m_TanxianHolder.GetStaticInfo(exploration.TanxianID);
        ChallengeContent challenge = HolderManager.m_ChallengeHolder.GetStaticInfo(content.ChallengeID);
        // Only a Challenge battle is expected, because the later steps check the battle state and
        // battle type.
        Assert.Equal((int)eBattleType.Challenge, challenge.BattleType);
        TestHarness.Click("(Button)back");
        PlayerLoop.Step(10);

        // The hub's button shows from level 10 on.
        SingletonObject<TanxianMediator>.GetInst().Open();
        PlayerLoop.Step(5);
        Assert.Equal(Common.GetText(content.Target), TestHarness.Text("(Label)target"));
        // Each award entry holds an item id in list[0] and a count in list[1]. This is the second
        // entry.
        BaseIntContent item = challenge.FirstAward[1];
        int owned = SingletonObject<ItemManager>.GetInst().GetItemNum(item.list[0]);
        TestHarness.Click("(Button)start");
        PlayerLoop.Step(200);
        Assert.Equal(eGameState.Battle, ClientMain.GetInst().GetCurrentState());
        Assert.Equal(eBattleType.Challenge, SingletonObject<BattleScene>.GetInst().BattleType);
        TestHarness.Click("(Button)auto");
        // An auto fight may take many frames. The cap of 4000 keeps a stalled battle from hanging
        // the test.
        for (int i = 0; i < 4000 && TestHarness.FindActive("panel_ui_battleresult_win") == null; i++)
            PlayerLoop.Step();

        Assert.NotNull(TestHarness.FindActive("panel_ui_battleresult_win"));
        Assert.Empty(TestHarness.Hero.TanxianData);
        // The win screen lists the exploration's award, and it is handed out.
        Assert.Equal(challenge.FirstAward.ConvertAll(a => "X" + a.list[1]), TestHarness.FindAllActive("(Label)count").ConvertAll(l => l.GetComponent<UILabel>().text));
        // Its item award comes on top of any card the fight dropped.
        Assert.True(SingletonObject<ItemManager>.GetInst().GetItemNum(item.list[0]) >= owned + item.list[1]);
    }

    [Fact]
    public void AWinOnTheLastAttemptOfStackedExplorationsUsesOneCopyPerClear()
    {
        TestHarness.EnterHome();
        // Three copies of exploration 1 stacked; two of the first copy's attempts are gone.
        TanxianManager manager = SingletonObject<TanxianManager>.GetInst();
        // Three adds of the same exploration stack into one entry, which Assert.Single confirms.
        for (int i = 0; i < 3; i++)
            manager.AddTanxianData(1);
        TanxianData exploration = Assert.Single(TestHarness.Hero.TanxianData);
        // Times set to 1 leaves only the final attempt, so this win is the last try on the current
        // copy.
        exploration.Times = 1;

        SingletonObject<TanxianMediator>.GetInst().Open();
        PlayerLoop.Step(5);
        TestHarness.Click("(Button)start");
        PlayerLoop.Step(200);
        TestHarness.Click("(Button)auto");
        Assert.True(TestHarness.StepUntil("panel_ui_battleresult_win", 4000));
        // After the first win the stacked count (Multi) reads 1.
        Assert.Equal(1, exploration.Multi);

        // With copies left the win screen fights the exploration again; that clear uses the next copy.
        for (int i = 0; i < 300 && TestHarness.FindActive("panel_ui_battleresult_win") != null; i++)
            PlayerLoop.Step();
        Assert.True(TestHarness.StepUntil("panel_ui_battleresult_win", 4000));
        // The second clear takes the stack count from 1 to 0.
        Assert.Equal(0, exploration.Multi);
    }

    [Fact]
    public void ASearchOfSnowsRoomCostsFriendshipAndGivesAnAwardWithSnowsLine()
    {
        TestHarness.EnterHome();
        TestHarness.OpenGM();
        // 100 friendship is granted, and the search must spend all of it.
        TestHarness.SendGM("/friendship 100");
        TestHarness.Visit("1019", "panel_ui_snowmain");
        TestHarness.Click("(Button)home");
        PlayerLoop.Step(5);
        TestHarness.Click("(Button)search");
        PlayerLoop.Step(150);

        Assert.Equal(0, TestHarness.Forver.Friendship);
        string talk = TestHarness.Text("(Label)talk");
        SnowAwardContent award = null;
        // The award row is found by matching its talk text against the shown line. If several rows
        // match, the last one is kept.
        foreach (SnowAwardContent row in HolderManager.m_SnowAwardHolder.GetDict().Values)
        {
            if (Common.GetText(row.talkID) == talk)
                award = row;
        }
        Assert.NotNull(award);
        Assert.Contains(TestHarness.Hero.ItemData, item => item.ItemID == award.AwardList[0]);

        // A tap on the award closes the search; the backs lead through Snow's menu to the town, which still takes taps.
        TestHarness.Click("(Button)shopitem");
        PlayerLoop.Step(60);
        TestHarness.Click("panel_ui_snowroom", "(Button)back");
        TestHarness.Click("panel_ui_snowmain", "(Button)back");
        // Reaching the depot npc shows that the town still handles taps after the screens close.
        TestHarness.Visit("1004", "panel_ui_depot");
    }

    [Fact]
    public void TheRedDiamondTabListsItsGoodsAndABuyNeedsEnoughRedDiamonds()
    {
        TestHarness.EnterHome();
        ForverData forver = TestHarness.Forver;
        int goods = 0;
        // The tab's expected entries are the shop rows of ShopType 4, counted straight from the
        // table.
        foreach (ShopContent row in HolderManager.m_ShopHolder.GetDict().Values)
        {
            if (row.ShopType == 4)
                goods++;
        }
        TestHarness.Click("(Button)diamondshop");
        PlayerLoop.Step(10);
        TestHarness.Click("(TabButton)sponsorshop");
        PlayerLoop.Step(5);
        // The tab must show one button for each counted row.
        Assert.Equal(goods, TestHarness.FindActive("(DynamicComponent)diamond").GetComponentsInChildren<UIButton>().Length);

        // With no red diamonds the bag of gold is refused.
        GameObject buy = TestHarness.InRow("panel_ui_sponsorshop", "(Label)rechargegiftbagname", Common.GetText(HolderManager.m_ShopHolder.GetStaticInfo(GoldBag).Name), "(Button)rechargegiftbag");
        int gold = forver.Gold;
        Assert.True(UICamera.Click(buy));
        PlayerLoop.Step(10);
        TestHarness.Click("(Button)msg_ok");
        PlayerLoop.Step(10);
        // The confirmed purchase is refused with message 2920012, and the cancel below leaves gold
        // unchanged.
        Assert.Equal(Common.GetText(2920012), TestHarness.Text("(Label)msg_text"));
        TestHarness.Click("(Button)msg_cancel");
        Assert.Equal(gold, forver.Gold);

        TestHarness.OpenGM();
        TestHarness.SendGM("/reddiamond 30");
        Assert.True(UICamera.Click(buy));
        PlayerLoop.Step(10);
        TestHarness.Click("(Button)msg_ok");
        PlayerLoop.Step(5);
        // The 30 granted minus the bag's price of 10 leaves 20.
        Assert.Equal(20, forver.RedDiamond);
        Assert.True(forver.Gold > gold);
    }

    [Fact]
    public void ACrystalBuyRaisesMaxHpAndThePriceAndTooLittleGoldIsRefused()
    {
        TestHarness.EnterHome();
        // Gold is set to exactly the first level's price, so the buy leaves 0.
        TestHarness.Forver.Gold = 25;
        AvatarDataManager manager = SingletonObject<AvatarDataManager>.GetInst();
        double hp = manager.CurrCharacterCard.GetAttr(EnumAttr.ATTR_MAXHP);
        TestHarness.Click("(Button)crystals");
        PlayerLoop.Step(10);

        // The first row (Max HP): a level for 25 gold gives the hero half its 200; the next costs 100.
        TestHarness.Click("(Button)buy");
        Assert.Equal(1, TestHarness.Forver.ProtectHpLevel);
        Assert.Equal(0, TestHarness.Forver.Gold);
        // The comparison is made to 3 decimal places, because the attribute is a double.
        Assert.Equal(hp + 100, manager.CurrCharacterCard.GetAttr(EnumAttr.ATTR_MAXHP), 3);
        // The price label wraps the next price, 100, in colour markup.
        Assert.Equal("[ff2222]100[-]", TestHarness.Text("(Label)price"));

        TestHarness.Click("(Button)buy");
        PlayerLoop.Step(10);
        // With 0 gold the next buy shows message 2920001, and the level stays at 1.
        Assert.Equal(Common.GetText(2920001), TestHarness.Text("(Label)msg_text"));
        Assert.Equal(1, TestHarness.Forver.ProtectHpLevel);
    }
}
