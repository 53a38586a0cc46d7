/*
 * Covers runes through the player info screen and the rune merchant. The first test gives the
 * three runes of word 1 with GM commands, fills the red, green and blue slots and activates the
 * word. It then checks the hero's word list, the spent runes, the larger bag and the record
 * screen. The second test pays for rune shop refreshes under a seeded random stream until a rune
 * arrives, then checks that the three offers share one quality.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class RuneTests
{
    [Fact]
    public void ThreeRunesInTheirSlotsMakeAWordThatTheRecordShows()
    {
        TestHarness.EnterHome();
        TestHarness.OpenGM();
        foreach (int rune in new[] { 45000301, 45000302, 45000303 })
            TestHarness.SendGM("/item " + rune + " 1");
        FuwenContent word = HolderManager.m_FuwenHolder.GetStaticInfo(1);
        string describe = SingletonObject<FuwenManager>.GetInst().GetFuwenDescribe(1);
        // The bag size is read before activation so that the word's EffectArg can be checked as
        // the increase.
        int bag = SingletonObject<ItemManager>.GetInst().GetMaxBagNum();
        TestHarness.Click("(Button)playerinfo");
        PlayerLoop.Step(10);
        TestHarness.Click("(Toggle)fuwen");
        PlayerLoop.Step(5);

        // The red, green and blue slots each take the rune of their colour.
        for (int slot = 0; slot < 3; slot++)
            TestHarness.Click("(Button)fuwen", slot);
        List<GameObject> slots = TestHarness.FindAllActive("(Button)fuwen");
        Assert.Equal(Common.GetText(HolderManager.m_ItemHolder.GetStaticInfo(word.RedItemID).Name), slots[0].GetComponentInChildren<UILabel>().text);
        Assert.Equal(Common.GetText(HolderManager.m_ItemHolder.GetStaticInfo(word.BlueItemID).Name), slots[2].GetComponentInChildren<UILabel>().text);
        Assert.Equal(describe, TestHarness.Text("(Label)fuwenattr"));
        TestHarness.Click("(Button)fuwenactive");

        Assert.Contains(1, TestHarness.Hero.FuwenList);
        // Activation uses up the runes, so none of the first rune remains.
        Assert.Equal(0, SingletonObject<ItemManager>.GetInst().GetItemNum(45000301));
        Assert.Equal(bag + word.EffectArg, SingletonObject<ItemManager>.GetInst().GetMaxBagNum());
        TestHarness.Click("(Button)fuwenrecord");
        PlayerLoop.Step(5);
        Assert.Contains(describe, TestHarness.FindAllActive("(Label)attr").ConvertAll(l => l.GetComponent<UILabel>().text));
    }

    [Fact]
    public void EachRuneShopRefreshTakesTheShownPriceAndThreeOfOneColourAreGiven()
    {
        TestHarness.EnterHome();
        ForverData forver = TestHarness.Forver;
        forver.Diamond = 5000;
        // The rune merchant's shop.
        TestHarness.Visit("1007", "panel_ui_fuwenshop");
        int price = SingletonObject<FuwenManager>.GetInst().GetRefreshCost();
        Assert.Equal(Common.GetTextS(5500001, price), TestHarness.Text("(Label)tip"));
        // A fixed seed makes the refresh draws the same on every run.
        UnityEngine.Random.InitState(7);

        List<byte> colours = new List<byte>();
        // Refreshes until the bag holds an item whose table Sort is 5, trying at most 60 times;
        // each refresh must take exactly the shown price.
        for (int i = 0; i < 60 && !TestHarness.Hero.ItemData.Exists(d => HolderManager.m_ItemHolder.GetStaticInfo(d.ItemID).Sort == 5); i++)
        {
            int diamond = forver.Diamond;
            TestHarness.Click("(Button)refresh");
            Assert.Equal(diamond - price, forver.Diamond);
            PlayerLoop.Step(20);
        }

        // Only a draw of one colour is given, each of its three runes.
        Assert.Equal(3, TestHarness.Hero.FuwenShopData.Count);
        foreach (ItemData offered in TestHarness.Hero.FuwenShopData)
        {
            colours.Add(HolderManager.m_ItemHolder.GetStaticInfo(offered.ItemID).Quality);
            Assert.True(SingletonObject<ItemManager>.GetInst().GetItemNum(offered.ItemID) > 0);
        }
        // Quality stands for the rune's colour, so every offer must match the first one.
        Assert.All(colours, c => Assert.Equal(colours[0], c));
    }
}
