/*
 * Exercises the equipment screens through the UI: splitting, feeding and evolving the weapon, item
 * tips, set bonuses, reforging, drilling, inlaying, fusing gems and transforming. Each test seeds
 * gold and items by GM commands passed to EnterHome, or by ItemManager directly. It then records
 * gold, item counts or Max HP before clicking and compares them after. OpenBag opens the hero
 * screen that holds the bag. Blacksmith visits NPC "1005" and picks one of its strengthening
 * entries by title text. Items and MaxHp fetch their singletons on every read, so each value is
 * current when it is compared.
 */
using UnityEngine;
using Xunit;

public class EquipmentTests
{
    /// <summary>
    /// Item ids used both as GM command arguments and for bag lookups.
    /// </summary>
    const int IronHelm = 31100001, IronBoots = 31101001; // the Iron Guard set's pieces, level 1
    const int Ore = 44000001, WeaponSoul = 43230001, Drill = 44000031, Book = 44000032, Ruby = 44000007;

    static ItemManager Items
    {
        get { return SingletonObject<ItemManager>.GetInst(); }
    }

    static double MaxHp
    {
        // The current character card's Max HP attribute, a double, so comparisons use three
        // decimal places.
        get { return SingletonObject<AvatarDataManager>.GetInst().CurrCharacterCard.GetAttr(EnumAttr.ATTR_MAXHP); }
    }

    static void OpenBag()
    {
        TestHarness.Click("(Button)playerinfo");
        PlayerLoop.Step(10);
    }

    /// <summary>The blacksmith's strengthening screen, then its entry of that title.</summary>
    static void Blacksmith(int title)
    {
        // Visit waits for panel_ui_equipstrength, and the click picks the row whose title label
        // matches. Click's result is asserted so a row that isn't there fails here, not in a later
        // step.
        TestHarness.Visit("1005", "panel_ui_equipstrength");
        Assert.True(UICamera.Click(TestHarness.InRow("panel_ui_equipstrength", "(Label)title", Common.GetText(title), "(Texture)bg")));
        // Ten frames let the chosen entry's screen open before the next click.
        PlayerLoop.Step(10);
    }

    [Fact]
    public void SplitTurnsTheChosenQualityIntoTheRowsMaterial()
    {
        TestHarness.EnterHome("/equip " + IronHelm + " 1"); // a red (quality 7) helm
        ItemData helm = Items.FindItem(IronHelm);
        // The helm's row: SplitItem[0] is the material an item of it splits into, and SplitItem[1]
        // is how many.
        XilianContent row = Items.GetXilianContent(helm);
        Assert.Equal(Ore, row.SplitItem[0]);
        OpenBag();

        TestHarness.Click("(Button)multisplit");
        PlayerLoop.Step(5);
        // Only the red toggle is chosen, so only red (quality 7) items like this helm are split.
        TestHarness.Click("(Toggle)red");
        TestHarness.Click("panel_ui_multisell", "(Button)sell"); // the bag has a (Button)sell too

        Assert.Null(Items.FindItem(IronHelm));
        // The bag held no ore before, so its count equals SplitItem[1] exactly.
        Assert.Equal(row.SplitItem[1], Items.GetItemNum(Ore));
    }

    [Fact]
    public void UsingTheLastWeaponSoulRefreshesTheBagCountAndFeedsTheWeaponThatThenEvolves()
    {
        TestHarness.EnterHome("/item " + WeaponSoul + " 1");
        OpenBag();
        // The count label is text 2950008 followed by owned / cap. One soul shows "1 / 100".
        Assert.Equal(Common.GetText(2950008) + "1 / 100", TestHarness.Text("(Label)itemnum"));

        TestHarness.Click("(Toggle)item1");
        TestHarness.Click("(Button)use");
        Assert.Equal(Common.GetText(2950008) + "0 / 100", TestHarness.Text("(Label)itemnum"));
        // The one soul gave 100 weapon exp and the label refreshed to 0 at once.
        Assert.Equal(100, TestHarness.Hero.WeaponExp);

        // The green tier asks for its challenge and five ore; evolving adds its Max HP +50.
        TestHarness.SendGM("/weaponchallenge");
        TestHarness.SendGM("/item " + Ore + " 5");
        TestHarness.Click("(Toggle)weapon");
        PlayerLoop.Step(5);
        Assert.Contains(Common.GetText(9523101), TestHarness.Text("(Label)weaponname"));
        // The attribute view shows the green tier's attributes, in green, beside the current ones.
        TestHarness.Click("(Button)switchweapon");
        UILabel[] next = TestHarness.FindActive("weapon_next_attr_view").GetComponentsInChildren<UILabel>();
        Assert.Equal(2, next.Length);
        // The second label is the green tier's, coloured with the NGUI colour code [22ff22] and
        // naming its +50.
        Assert.StartsWith("[22ff22]", next[1].text);
        Assert.Contains("+50", next[1].text);
        TestHarness.Click("(Button)switchweapon");
        double hp = MaxHp;
        TestHarness.Click("(Button)evolve");

        Assert.Equal((byte)eItemQuality.Green, TestHarness.Hero.WeaponQuality);
        Assert.Equal(0, Items.GetItemNum(Ore));
        Assert.Equal(0, TestHarness.Hero.WeaponExp);
        // Evolving spends all ore, resets weapon exp to 0 and raises Max HP by the green tier's
        // 50.
        Assert.Equal(hp + 50, MaxHp, 3);
    }

    [Fact]
    public void ALongPressOnABagItemShowsItsTipWithItsSetAndNoUnusualMark()
    {
        TestHarness.EnterHome("/equip " + IronHelm + " 1");
        OpenBag();
        GameObject item = TestHarness.FindActive("(Toggle)item1");

        // Press(true) with no release is the long press. The tip panel opens within ten frames,
        // and the press is released at the end.
        Assert.True(UICamera.Press(item, true));
        PlayerLoop.Step(10);
        Assert.StartsWith(Common.GetText(HolderManager.m_EquipHolder.GetStaticInfo(IronHelm).Name), TestHarness.TextIn("panel_ui_itemtips", "(Label)name"));
        // "(1/4)" says one of the set's four pieces is owned.
        Assert.Contains("(1/4)", TestHarness.TextIn("panel_ui_itemtips", "(Label)suitname"));
        Assert.Null(TestHarness.FindActive("(Label)unenable"));
        UICamera.Press(item, false);
    }

    [Fact]
    public void TheSecondPieceOfASetAddsTheSetBonus()
    {
        TestHarness.EnterHome();
        // Defence-only pieces without an extra skill: only the set touches Max HP.
        foreach (int id in new[] { IronHelm, IronBoots })
        {
            // Defence is the only attribute, and ExtraSkill2 is cleared. Any Max HP change must
            // then come from the set bonus.
            ItemData piece = Items.CreateSpecifiedEquip(id, 1, 1, 0, new[] { (byte)eEquipAttr.ATTR_DEFENSE });
            piece.ExtraSkill2 = 0;
            Items.AddEquip(piece);
        }
        OpenBag();
        double hp = MaxHp;

        TestHarness.Click("(Toggle)item1");
        TestHarness.Click("(Button)use");
        // One worn piece adds no Max HP, so the bonus needs two.
        Assert.Equal(hp, MaxHp, 3);
        TestHarness.Click("(Toggle)item2");
        TestHarness.Click("(Button)use");

        Assert.Equal(2, TestHarness.Hero.EquipData.Count);
        // Both pieces are worn, and the set adds 50 Max HP.
        Assert.Equal(hp + 50, MaxHp, 3);
    }

    [Fact]
    public void ReforgeOfAnAttributeSpendsTheRowsOreAndItsPrice()
    {
        TestHarness.EnterHome("/gold 10000", "/equip " + IronHelm + " 1", "/item " + Ore + " 10");
        ItemData helm = Items.FindItem(IronHelm);
        // The ore the reforge needs is element 1 of the row's first NeedItem list. The price is
        // read before clicking, from the helm as it stands.
        int need = Items.GetXilianContent(helm).NeedItem[0].list[1];
        int price = Items.GetChongzhuPrice(helm);
        int gold = TestHarness.Forver.Gold;
        Blacksmith(LanguageManager.TEXT_3500003);

        TestHarness.Click("(Toggle)item1");
        TestHarness.Click("(Toggle)attr");
        TestHarness.Click("(Button)xilian");

        // ChongzhuNum counts reforges, so one reforge makes it 1.
        Assert.Equal(1, helm.ChongzhuNum);
        Assert.Equal(10 - need, Items.GetItemNum(Ore));
        Assert.Equal(gold - price, TestHarness.Forver.Gold);
    }

    [Fact]
    public void ADrilledSocketTakesAGemAndThreeGemsFuseForTheBooksAndPrice()
    {
        TestHarness.EnterHome("/gold 200000", "/equip " + IronHelm + " 1", "/item " + Drill + " 1", "/item " + Ruby + " 4", "/item " + Book + " 3");
        ItemData helm = Items.FindItem(IronHelm);
        int gold = TestHarness.Forver.Gold;
        Blacksmith(LanguageManager.TEXT_3500004);

        TestHarness.Click("(Toggle)item1");
        TestHarness.Click("(Button)hole");
        // Drilling sets HasHole to 1, uses the one drill and charges GetHolePrice.
        Assert.Equal(1, helm.HasHole);
        Assert.Equal(0, Items.GetItemNum(Drill));
        Assert.Equal(gold - Items.GetHolePrice(helm), TestHarness.Forver.Gold);

        gold = TestHarness.Forver.Gold;
        TestHarness.Click("(Toggle)inlay");
        PlayerLoop.Step(10); // the tab starts with nothing chosen: the helm is chosen again, not double clicked
        TestHarness.Click("(Toggle)item1");
        TestHarness.Click("(Toggle)item2");
        TestHarness.Click("(Button)hole");
        // The chosen ruby goes into the socket, leaving three of the four.
        Assert.Equal(Ruby, helm.JewelID);
        Assert.Equal(3, Items.GetItemNum(Ruby));
        Assert.Equal(gold - Items.GetInlayPrice(helm), TestHarness.Forver.Gold);
        TestHarness.Click("(Button)back"); // to the strengthening screen

        // Fusing: a book and the price for each gem put in, as the price label shows.
        gold = TestHarness.Forver.Gold;
        // The fusing price is read per gem while the rubies are still in the bag. Three gems cost
        // three times this amount.
        int price = Items.GetHechengPrice(Items.FindItem(Ruby));
        Assert.True(UICamera.Click(TestHarness.InRow("panel_ui_equipstrength", "(Label)title", Common.GetText(LanguageManager.TEXT_3500005), "(Texture)bg")));
        PlayerLoop.Step(10);
        for (int i = 0; i < 3; i++)
        {
            TestHarness.Click("(Toggle)item1");
            PlayerLoop.Step(10); // apart, or the bag takes it for a double click
        }
        // Seeding Unity's random makes the 23% fusing draw come out the same every run.
        UnityEngine.Random.InitState(9); // three gems fuse at 23%: this draw succeeds
        TestHarness.Click("(Button)hecheng");

        Assert.Equal(0, Items.GetItemNum(Book));
        Assert.Equal(0, Items.GetItemNum(Ruby));
        Assert.Equal(gold - price * 3, TestHarness.Forver.Gold);
        // Three rubies and three books are spent, and one gem of the next id, Ruby + 1, is made.
        Assert.Equal(1, Items.GetItemNum(Ruby + 1));
    }

    [Fact]
    public void AHelmChosenOnTheDrillTabTakesNoGemOnTheInlayTab()
    {
        TestHarness.EnterHome("/gold 200000", "/equip " + IronHelm + " 1", "/item " + Ruby + " 1");
        ItemData helm = Items.FindItem(IronHelm);
        Blacksmith(LanguageManager.TEXT_3500004);

        // The helm is chosen on the drill tab without being drilled. The inlay tab then keeps it
        // chosen.
        TestHarness.Click("(Toggle)item1"); // the helm, not drilled
        TestHarness.Click("(Toggle)inlay");
        PlayerLoop.Step(10);
        TestHarness.Click("(Toggle)item2"); // the ruby

        // With no socket, the hole button takes no click, and neither the helm nor the ruby
        // changes.
        Assert.False(UICamera.Click(TestHarness.FindActive("(Button)hole")));
        Assert.Equal(0, helm.JewelID);
        Assert.Equal(1, Items.GetItemNum(Ruby));
    }

    [Fact]
    public void ThreeBlueCopiesTransformIntoOneOfABetterQuality()
    {
        TestHarness.EnterHome("/gold 100000");
        for (int i = 0; i < 3; i++)
            Items.AddEquip(Items.CreateEquip((byte)eItemQuality.Blue, IronHelm, 1));
        int gold = TestHarness.Forver.Gold;
        TestHarness.Visit("1008", "panel_ui_transform");

        TestHarness.Click("(Toggle)item1");
        TestHarness.Click("(Toggle)item2");
        TestHarness.Click("(Toggle)item3");
        TestHarness.Click("(Button)hecheng");

        // The copies are gone: one equip remains, of a quality from Purple to DarkGold. Gold falls
        // by TransformGold.
        ItemData made = Items.FindItem(IronHelm);
        Assert.Single(Items.GetShowItemList(eBagSort.Equip));
        Assert.InRange(made.Quality, (byte)eItemQuality.Purple, (byte)eItemQuality.DarkGold);
        Assert.Equal(gold - SingletonObject<TransformManager>.GetInst().TransformGold(), TestHarness.Forver.Gold);
    }
}
