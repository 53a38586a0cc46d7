/*
 * Checks the game's daily cycle, gift codes, the help screen, level-up and offline screens by
 * driving the UI and reading the saved data afterwards. Tests that need server time start a
 * CloudService with a clock delegate and call AskTime to make the game read it. Writing
 * LastNetTime as the ticks of the day before makes the next AskTime roll a new day. Where a test
 * moves the clock across a Restart and Boot, the clock is a local changed through Interlocked.
 * That lets the server's delegate see the new time.
 */
using System;
using System.Collections.Generic;
using CloudServer;
using UnityEngine;
using Xunit;

public class DailyTests
{
    /// <summary>
    /// Server time in Unix seconds. Servers here are started with a delegate that returns it, and
    /// Today turns it into the game's day.
    /// </summary>
    const long Now = 1800000000;

    /// <summary>The day the game reads from the server's clock (its time zone is UTC+8).</summary>
    static DateTime Today
    {
        // This is the epoch plus Now seconds, moved eight hours ahead, with the time of day kept.
        // The roll test expects LastNetTime to hold exactly these ticks, so the game stores the
        // moment it read, not a midnight.
        get { return new DateTime(1970, 1, 1).AddSeconds(Now).AddHours(8); }
    }

    [Fact]
    public void ANewDayLetsTheHeroSignOnceAndRenewsTheDailyCounts()
    {
        // The server's clock stays at Now, so every AskTime in this test lands on the same day.
        using (CloudService server = TestHarness.StartServer(() => Now))
        {
            TestHarness.EnterHome();
            // The save's day moved back one day, before the first sign-in; yesterday's ads are used up.
            TestHarness.Forver.LastNetTime = Today.AddDays(-1).Ticks.ToString();
            TestHarness.Forver.SignInDay = 0;
            // HasSignIn 1 marks yesterday as signed. The award paid below shows that the roll
            // cleared it.
            TestHarness.Forver.HasSignIn = 1;
            TestHarness.Forver.LeftAdvertisingNum = 0;
            // Held by reference: the roll draws the daily missions again, and this one must be
            // gone.
            MissionData mission = TestHarness.Forver.MissionList[0];
            TestHarness.AskTime(server);

            Assert.Equal(1, TestHarness.Forver.SignInDay);
            Assert.Equal(CDNData.MaxAdvertisingNum, TestHarness.Forver.LeftAdvertisingNum);
            Assert.DoesNotContain(mission, TestHarness.Forver.MissionList);
            int gold = TestHarness.Forver.Gold;
            TestHarness.Click("(Button)sign");
            PlayerLoop.Step(10);
            // Text 5000002 with the day number padded by two spaces on each side.
            Assert.Equal(Common.GetTextS(5000002, "  1  "), TestHarness.Text("(Label)choiceequip"));
            TestHarness.Click("(Button)component_sign");
            // Signing day 1 pays element 1 of sign-in row 1's FirstAward in gold.
            Assert.Equal(gold + HolderManager.m_SignInHolder.GetStaticInfo(1).FirstAward[1], TestHarness.Forver.Gold);
            Assert.Equal(1, TestHarness.Forver.HasSignIn);

            // The same day again: the day stays signed.
            TestHarness.Click("(Button)back");
            // A second AskTime at the same server time finds no new day. The repeated sign click
            // pays nothing and SignInDay stays 1.
            TestHarness.AskTime(server);
            TestHarness.Click("(Button)sign");
            PlayerLoop.Step(10);
            TestHarness.Click("(Button)component_sign");
            Assert.Equal(1, TestHarness.Forver.SignInDay);
            Assert.Equal(gold + HolderManager.m_SignInHolder.GetStaticInfo(1).FirstAward[1], TestHarness.Forver.Gold);
        }
    }

    [Fact]
    public void TheDayRollsOnceAHeroIsInAndWrapsAfterTheLastSignInDay()
    {
        using (CloudService server = TestHarness.StartServer(() => Now))
        {
            // Boot stops at the menu with no hero, so AskTime leaves the day unset.
            TestHarness.Boot();
            TestHarness.AskTime(server);
            // No hero yet: the daily missions can't be drawn, so nothing rolls.
            Assert.Equal(0, TestHarness.Forver.SignInDay);
            Assert.True(string.IsNullOrEmpty(TestHarness.Forver.LastNetTime));

            // Entering with a hero rolls the day: SignInDay goes from 0 to 1 and the server moment
            // is stored.
            TestHarness.EnterFromMenu();
            Assert.Equal(1, TestHarness.Forver.SignInDay);
            Assert.Equal(Today.Ticks.ToString(), TestHarness.Forver.LastNetTime);

            // The last sign-in day equals the number of sign-in rows, cast to the byte the field
            // holds. One day later it wraps to 1 rather than going to count + 1.
            TestHarness.Forver.SignInDay = (byte)HolderManager.m_SignInHolder.GetDict().Count;
            TestHarness.Forver.LastNetTime = Today.AddDays(-1).Ticks.ToString();
            TestHarness.AskTime(server);
            Assert.Equal(1, TestHarness.Forver.SignInDay);
        }
    }

    [Fact]
    public void AHeroLeftHangingUpIsGreetedByTheOfflineScreenAfterARestart()
    {
        long clock = Now;
        // The read here and the later add both go through Interlocked, so the server's delegate
        // never sees a half-written 64-bit clock.
        using (CloudService server = TestHarness.StartServer(() => System.Threading.Interlocked.Read(ref clock)))
        {
            TestHarness.EnterHome();
            TestHarness.AskTime(server);
            TestHarness.Click("(Button)offline");
            PlayerLoop.Step(15);
            TestHarness.Click("(Button)begin");
            // Beginning the hang-up stores a nonzero OfflinePlayerID, which must outlive the
            // restart.
            Assert.NotEqual(0, TestHarness.Forver.OfflinePlayerID);

            // Three hours later the game restarts. Entering finds the hero still hanging up and
            // shows text 6300004 with 3 hours and 0 minutes, with no back button to leave.
            System.Threading.Interlocked.Add(ref clock, 3 * 3600);
            TestHarness.Restart();
            TestHarness.Boot();
            TestHarness.AskTime(server);
            TestHarness.EnterFromMenu();
            Assert.Equal(Common.GetTextS(6300004, 3, 0), TestHarness.Text("(Label)tip"));
            Assert.Null(TestHarness.FindActive("(Button)back"));
        }
    }

    /// <summary>The text of the newest tip floating on the tip panel.</summary>
    static string LastTip()
    {
        Transform tips = TestHarness.FindActive("SystemTextTips").transform;
        // The newest tip is the last child of SystemTextTips. At least one tip must be showing,
        // since childCount 0 would ask for child -1.
        return tips.GetChild(tips.childCount - 1).GetComponent<UILabel>().text;
    }

    [Fact]
    public void AGiftCodeRedeemsOnceAndAWrongCodeIsRefused()
    {
        TestHarness.EnterHome();
        // Gift code row 1. Its itemDict maps item ids to amounts, with 41900101 paid as gold and
        // ITEM_HP as potions.
        CDK cdk = CDNData.CDKDict[1];
        ItemManager items = SingletonObject<ItemManager>.GetInst();
        int gold = TestHarness.Forver.Gold;
        int potions = items.GetItemNum(DEFINE.ITEM_HP);
        TestHarness.Click("(Button)pause");
        PlayerLoop.Step(10);
        TestHarness.Click("(Button)cdk");

        TestHarness.Type("(Input)cdkey", cdk.code);
        TestHarness.Click("(Button)duihuan");
        // Each outcome has its own text: 9000058 for a redeemed code, 9000056 for the same code
        // again, 9000057 for an unknown one.
        Assert.Equal(Common.GetText(9000058), LastTip());
        Assert.Equal(gold + cdk.itemDict[41900101], TestHarness.Forver.Gold);
        Assert.Equal(potions + cdk.itemDict[DEFINE.ITEM_HP], items.GetItemNum(DEFINE.ITEM_HP));

        TestHarness.Type("(Input)cdkey", cdk.code);
        TestHarness.Click("(Button)duihuan");
        Assert.Equal(Common.GetText(9000056), LastTip());
        TestHarness.Type("(Input)cdkey", "NOSUCHCODE");
        TestHarness.Click("(Button)duihuan");
        Assert.Equal(Common.GetText(9000057), LastTip());
        // Neither refusal pays, so gold still shows only the one redemption.
        Assert.Equal(gold + cdk.itemDict[41900101], TestHarness.Forver.Gold);
    }

    [Fact]
    public void TheHelpScreenListsItsRowsAndShowsTheFirst()
    {
        TestHarness.Boot();
        TestHarness.Click("(Button)fanhui");
        TestHarness.Click("(Button)set");
        PlayerLoop.Step(10);
        TestHarness.Click("(Button)readme");
        PlayerLoop.Step(10);

        // Rows that want the forum stay out while it is closed.
        List<string> rows = new List<string>();
        // Expected names follow the dictionary's order, and the screen must list its labels in
        // that same order.
        foreach (GameHelpContent row in HolderManager.m_GameHelpHolder.GetDict().Values)
        {
            // ShowCondition 1 marks the rows that need the forum, which this test expects to be
            // closed.
            if (row.ShowCondition != 1)
                rows.Add(Common.GetText(row.Name));
        }
        // More than one row is required so the order check means something.
        Assert.True(rows.Count > 1);
        Assert.Equal(rows, TestHarness.FindAllActive("(Label)name").ConvertAll(l => l.GetComponent<UILabel>().text));
        Assert.Equal(Common.GetText(HolderManager.m_GameHelpHolder.GetStaticInfo(1).Content), TestHarness.Text("(Label)content"));
    }

    [Fact]
    public void ALevelGainedShowsTheLevelUpPanelWhichClosesItself()
    {
        TestHarness.EnterHome();
        TestHarness.OpenGM();
        TestHarness.SendGM("/lv 5");

        // Reaching level 5 opens the panel at once, with its number sprite named after the level.
        Assert.NotNull(TestHarness.FindActive("panel_ui_levelup"));
        Assert.Equal("number_level_5", TestHarness.FindActive("(Sprite)num1").GetComponent<UISprite>().spriteName);
        // After 15 frames the levelup object shows; 60 more frames and the panel has closed with
        // no click.
        PlayerLoop.Step(15);
        Assert.NotNull(TestHarness.FindActive("levelup"));
        PlayerLoop.Step(60);
        Assert.Null(TestHarness.FindActive("panel_ui_levelup"));
    }

    [Fact]
    public void ADayAwayRefillsTheTowerTicketsAndTheEndlessReset()
    {
        long clock = Now;
        using (CloudService server = TestHarness.StartServer(() => System.Threading.Interlocked.Read(ref clock)))
        {
            TestHarness.EnterHome();
            TestHarness.AskTime(server);
            TestHarness.Forver.TowerNum = 0;
            // Tickets are spent and the endless reset is marked used, so a refill shows up as 3
            // and 0.
            TestHarness.Forver.ResetForver = 1;
            // The timers are saved every 10 s, with the time they were saved.
            PlayerLoop.Step(330);

            // One day of server seconds passes across a restart. One frame after AskTime the
            // tickets are back to 3 and the reset is cleared.
            System.Threading.Interlocked.Add(ref clock, 86400);
            TestHarness.Restart();
            TestHarness.Boot();
            TestHarness.AskTime(server);
            PlayerLoop.Step();
            Assert.Equal(3, TestHarness.Forver.TowerNum);
            Assert.Equal(0, TestHarness.Forver.ResetForver);
        }
    }
}
