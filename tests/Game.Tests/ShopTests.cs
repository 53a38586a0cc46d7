/*
 * Exercises the town's shops: the depot, the general shop, the secret shop and the rift merchant's
 * space shop. Each test enters home with GM commands that give it the goods or currency it needs,
 * then fills or refreshes the shop data. Where needed, it rebuilds the town NPCs before visiting
 * the merchant. The checks compare the currency lost with the price that ItemManager or the table
 * reports, and check the item gained.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ShopTests
{
    const int IronHelm = 31100001, StarCoin = DEFINE.ITEM_SPACE_CURRENCY;

    static ItemManager Items
    {
        get { return SingletonObject<ItemManager>.GetInst(); }
    }

    /// <summary>As a merchant's call does: the town is built again with the merchants whose shop time runs.</summary>
    static void RebuildTown()
    {
        // Release must come before CreateHomeNpc. The pair runs after a shop refresh and before
        // the merchant is visited.
        SingletonObject<CHomeNpc>.GetInst().ReleaseHomeNpc(eObjectDestroyType.Memory);
        SingletonObject<CHomeNpc>.GetInst().CreateHomeNpc();
    }

    static ItemData Slot(List<ItemData> shop, int pos)
    {
        // Returns null when no offer sits at that position, as happens after a sale.
        return shop.Find(data => data.Pos == pos);
    }

    [Fact]
    public void AnItemGoesIntoTheDepotAndComesOutAgainAndAPageIsBoughtWithDiamonds()
    {
        TestHarness.EnterHome("/equip " + IronHelm + " 1", "/diamond 300");
        ItemData helm = Items.FindItem(IronHelm);
        TestHarness.Visit("1004", "panel_ui_depot");

        TestHarness.Click("(Toggle)item1");
        TestHarness.Click("(Button)getin");
        // Moving the item in puts the same helm object into DepotList and takes it out of the bag.
        Assert.Contains(helm, TestHarness.Forver.DepotList);
        Assert.Null(Items.FindItem(IronHelm));

        // The depot's rows offer the way out.
        TestHarness.Click("(DynamicComponent)depot", "(Toggle)item1");
        // With a depot row selected, the bag's get-in button is hidden.
        Assert.Null(TestHarness.FindActive("(Button)getin"));
        TestHarness.Click("(Button)getout");
        Assert.Empty(TestHarness.Forver.DepotList);
        Assert.NotNull(Items.FindItem(IronHelm));

        int price = Items.GetDepotPagePrice();
        TestHarness.Click("(Button)page2");
        PlayerLoop.Step(10);
        TestHarness.Click("(Button)msg_ok");
        Assert.Equal(300 - price, TestHarness.Forver.Diamond);
        // Buying page two sets DepotPage to 1 and lowers the diamonds from 300 by the page price.
        Assert.Equal(1, TestHarness.Forver.DepotPage);
    }

    [Fact]
    public void TheGeneralShopSellsAnEquipmentSlotForItsPrice()
    {
        TestHarness.EnterHome();
        // The shop draws an equipment or an item for each slot: redraw until slot 0 holds equipment.
        for (int i = 0; i < 100 && (Slot(TestHarness.Hero.ShopData, 0) == null || Slot(TestHarness.Hero.ShopData, 0).ItemID / 10000000 != 3); i++)
            Items.RefreshShop();
        ItemData equip = Slot(TestHarness.Hero.ShopData, 0);
        Assert.NotEqual(2, equip.IsSpecial); // a drawn piece, not one forced to its best attributes
        EquipContent row = HolderManager.m_EquipHolder.GetStaticInfo(equip.ItemID);
        int price = Items.BuyPrice(equip);
        Assert.True(price > 0);
        int gold = TestHarness.Forver.Gold;
        TestHarness.Visit("1019", "panel_ui_snowmain");
        TestHarness.Click("(Button)select");
        PlayerLoop.Step(10);
        Assert.Equal(Common.GetText(row.Name), TestHarness.Text("(Label)name"));
        Assert.Equal(price.ToString(), TestHarness.Text("(Label)price"));
        int offers = TestHarness.FindAllActive("(Button)buy").Count;

        TestHarness.Click("(Button)buy");

        Assert.Equal(gold - price, TestHarness.Forver.Gold);
        Assert.Contains(equip, TestHarness.Hero.ItemData);
        Assert.Null(Slot(TestHarness.Hero.ShopData, 0));
        // The sold slot shows no offer: its buy is gone with it.
        Assert.Equal(offers - 1, TestHarness.FindAllActive("(Button)buy").Count);
    }

    [Fact]
    public void TheSecretShopSellsItsRowForDiamonds()
    {
        TestHarness.EnterHome("/diamond 1000");
        Items.RefreshSecretShop();
        RebuildTown();
        SecretShopData slot = TestHarness.Hero.SecretShopData.Find(data => data.ShopItemData.Pos == 0);
        int price = Items.GetSecretPrice(HolderManager.m_SecretShopHolder.GetStaticInfo(slot.ShopID));
        // The owned count is read before buying so that the gain can be checked against the slot's
        // Num.
        int id = slot.ShopItemData.ItemID, num = slot.ShopItemData.Num, owned = Items.GetItemNum(id);
        TestHarness.Visit("1009", "panel_ui_secretshop");

        TestHarness.Click("(Button)buy");

        Assert.Equal(1000 - price, TestHarness.Forver.Diamond);
        Assert.Equal(owned + num, Items.GetItemNum(id));
        // The sold slot offers nothing more: its buy is gone with its offer.
        Assert.Equal(2, TestHarness.FindAllActive("(Button)buy").Count);
    }

    [Fact]
    public void TheRiftMerchantSellsItsEquipmentForStarCoins()
    {
        TestHarness.EnterHome("/item " + StarCoin + " 100");
        SingletonObject<SpaceShopManager>.GetInst().RefreshSpaceShop();
        RebuildTown();
        SpaceShopData slot = TestHarness.Hero.SpaceShopData.Find(data => data.ShopItemData.Pos == 0);
        SpaceShopContent row = HolderManager.m_SpaceShopHolder.GetStaticInfo(slot.ShopID);
        TestHarness.Visit("1010", "panel_ui_spaceshop");

        TestHarness.Click("(Button)buy");

        // The equipment is paid for in star coin items, so 100 minus EquipPrice must remain.
        Assert.Equal(100 - row.EquipPrice, Items.GetItemNum(StarCoin));
        Assert.NotNull(Items.FindItem(row.EquipID));
    }
}
