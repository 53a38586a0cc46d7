/*
 * Checks the tarot screen and its refresh. The test sets the level to 5, opens and closes the
 * player info panel, and then opens the tarot. It waits 150 frames for the deal and turn-over to
 * finish. DealtCards reads the dealt cards from the shared save, keeping each TarotID once in
 * first-seen order. The test then checks the cards, their labels, the price taken by a refresh,
 * and that a second refresh is refused while any card is still closed.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class TarotTests
{
    static List<int> DealtCards()
    {
        List<int> cards = new List<int>();
        foreach (TarotData data in TestHarness.Forver.TarotData)
        {
            if (!cards.Contains(data.TarotID)) cards.Add(data.TarotID);
        }
        return cards;
    }

    [Fact]
    public void TheTarotDealsThreeCardsThatOpenAndARefreshTakesTheShownPrice()
    {
        TestHarness.EnterHome();
        TestHarness.OpenGM();
        TestHarness.SendGM("/lv 5");
        TestHarness.Click("(Button)playerinfo");
        PlayerLoop.Step(10);
        TestHarness.Click("(Button)back");
        PlayerLoop.Step(10);
        TestHarness.Click("(Button)tarot");
        PlayerLoop.Step(150);

        // Three cards of three groups are dealt, and they turn over one after another.
        List<int> cards = DealtCards();
        Assert.Equal(3, cards.Count);
        // Each card is mapped to its CardGroup and the groups go into a set; a count of 3 means no
        // two dealt cards share a group.
        Assert.Equal(3, new HashSet<int>(cards.ConvertAll(c => HolderManager.m_TarotHolder.GetStaticInfo(c).CardGroup)).Count);
        Assert.All(TestHarness.Forver.TarotData, d => Assert.Equal(1, d.IsOpen));
        List<string> names = TestHarness.FindAllActive("(Label)name").ConvertAll(l => l.GetComponent<UILabel>().text);
        // StartsWith lets a name label carry more text after the card's name.
        Assert.All(cards, c => Assert.Contains(names, n => n.StartsWith(Common.GetText(HolderManager.m_TarotHolder.GetStaticInfo(c).Name))));
        Assert.True(TestHarness.FindAllActive("(Label)attr").Count >= 3);

        // Starting from 100 diamonds makes the cost exact: a shown price of 20 must leave 80.
        TestHarness.Forver.Diamond = 100;
        int price = int.Parse(TestHarness.Text("(Label)price"));
        TestHarness.Click("(Button)refresh");
        Assert.Equal(100 - price, TestHarness.Forver.Diamond);
        // A paid refresh deals face-down cards, so every entry's IsOpen goes back to 0.
        Assert.All(TestHarness.Forver.TarotData, d => Assert.Equal(0, d.IsOpen));
        // Another refresh waits until every card is open.
        TestHarness.Click("(Button)refresh");
        // The balance is unchanged, so the second click charged nothing while the cards were
        // closed.
        Assert.Equal(100 - price, TestHarness.Forver.Diamond);
        PlayerLoop.Step(150);
        Assert.All(TestHarness.Forver.TarotData, d => Assert.Equal(1, d.IsOpen));
    }
}
