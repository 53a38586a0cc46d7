/*
 * Checks, from a fresh home, that ItemManager fills an item's pile to its limit before it starts a
 * new bag entry, and that the item's sort picks the tabs that list it. Count tallies entries, not
 * quantities, so it measures piles.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class BagSortTests
{
    const int Potion = DEFINE.ITEM_HP;  // item row: Sort 1, piles up to 99; a new hero holds one
    const int SpaceCoin = DEFINE.ITEM_SPACE_CURRENCY; // item row: Sort 9 (eItemType.Resource)

    static int Count(List<ItemData> list, int itemID)
    {
        int n = 0;
        foreach (ItemData data in list)
            if (data.ItemID == itemID) n++;
        return n;
    }

    [Fact]
    public void AddedItemsPileToTheirLimitAndTheirSortPicksTheBagTab()
    {
        TestHarness.EnterHome();
        ItemManager items = SingletonObject<ItemManager>.GetInst();
        List<ItemData> bag = TestHarness.Hero.ItemData;
        items.AddItem(Potion, 59);
        items.AddItem(Potion, 30);
        Assert.Equal(1, Count(bag, Potion));
        // With the hero's starting potion the pile holds 1 + 59 + 30 = 90. Ten more make 100, past
        // the limit of 99, so a second entry opens while the total reads 100.
        items.AddItem(Potion, 10);
        Assert.Equal(2, Count(bag, Potion));
        Assert.Equal(100, items.GetItemNum(Potion));

        items.AddItem(SpaceCoin, 5);
        Assert.Equal(1, Count(items.GetShowItemList(eBagSort.Sundries), SpaceCoin));
        Assert.Equal(1, Count(items.GetShowItemList(eBagSort.All), SpaceCoin));
        foreach (eBagSort sort in new[] { eBagSort.Jewel, eBagSort.Fuwen, eBagSort.Map, eBagSort.Wenshen, eBagSort.Equip })
            Assert.Equal(0, Count(items.GetShowItemList(sort), SpaceCoin));
        foreach (eBagSort sort in new[] { eBagSort.All, eBagSort.Sundries })
            Assert.Equal(0, Count(items.GetShowItemList(sort), Potion));
    }
}
