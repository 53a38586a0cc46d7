/*
 * Runs the home screen's purchase flows with the phone's billing swapped out. Unpaid buys go
 * through the default AndroidNative and must grant nothing, while PaidPhone answers each Pay call
 * at once with a result of "1". Each paid test sets AndroidNative.Current before clicking and
 * clears it in a finally block, so later tests get the unpaid phone again. The tests then read
 * ForverData and AvatarData for diamonds, pay totals, titles, timed gifts and mercenaries, and
 * take the expected numbers from the static tables through HolderManager.
 */
using CloudServer;
using UnityEngine;
using Xunit;

public class PaymentTests
{
    /// <summary>A phone whose billing takes every payment: only tests use it.</summary>
    class PaidPhone : AndroidPhone
    {
        /// <summary>
        /// Intercepts only the Pay method: it posts PayResult with "1" to the receiver and returns
        /// null, so the purchase completes with no real billing flow. Every other call goes to the
        /// base phone.
        /// </summary>
        public override object Call(string className, string methodName, object[] args)
        {
            if (methodName == "Pay")
            {
                UnitySendMessage(Receiver, "PayResult", "1");
                return null;
            }
            return base.Call(className, methodName, args);
        }
    }

    const int BigDiamondPack = 5002; // shop row 5002: 680 diamonds (ItemType 1)
    const int ExpCharm = 5008;       // shop row 5008: ShopType 6, the timed gift of exp (ItemType 15)

    [Fact]
    public void AnUnpaidBuyOnTheRechargeScreenGrantsNothingAndClosesTheWaitingPanel()
    {
        TestHarness.EnterHome();
        ForverData forver = TestHarness.Forver;
        int diamonds = forver.Diamond;
        int totalPay = forver.TotalPay;

        TestHarness.Click("(Button)pay");
        TestHarness.Click("(Button)rechargegiftbag");
        // The waiting panel appears as soon as the buy is pressed, and it must be gone after forty
        // frames pass with no payment.
        Assert.NotNull(TestHarness.FindActive("panel_ui_waiting"));
        PlayerLoop.Step(40);

        Assert.Equal(diamonds, forver.Diamond);
        Assert.Equal(totalPay, forver.TotalPay);
        // 0 is the state below the first recharge threshold, as the paid test below shows.
        Assert.Equal(0, forver.TotalPayState);
        Assert.Null(TestHarness.FindActive("panel_ui_waiting"));
    }

    [Fact]
    public void TheAdButtonReportsNoAd()
    {
        TestHarness.EnterHome();
        ForverData forver = TestHarness.Forver;
        int diamonds = forver.Diamond;
        int adsLeft = forver.LeftAdvertisingNum;

        TestHarness.Click("(Button)advertising");
        PlayerLoop.Step(15);
        TestHarness.Click("(Button)msg_ok");
        PlayerLoop.Step(35);

        // The HUD must show the game's no-ad text, and neither the diamonds nor the remaining ad
        // count may change.
        Assert.Equal("当前无广告可以播放", TestHarness.Text("HUDText0"));
        Assert.Equal(diamonds, forver.Diamond);
        Assert.Equal(adsLeft, forver.LeftAdvertisingNum);
    }

    [Fact]
    public void PaidTiersGiveATitleWornOverThePlayerThatPaysASalaryAtSnowsOnceAServerDay()
    {
        // The server clock is fixed at 1700000000 seconds, so the salary timestamp checked at the
        // end can be computed in the test.
        using (CloudService server = TestHarness.StartServer(() => 1700000000))
        {
            TestHarness.EnterHome();
            TestHarness.AskTime(server);
            ForverData forver = TestHarness.Forver;
            SponsorContent tier = HolderManager.m_SponsorHolder.GetStaticInfo(1002);
            int diamonds = forver.Diamond;

            TestHarness.Click("(Button)pay");
            // The row is found by its shown price: the currency sign followed by
            // Common.GetShopPrice of the pack's shop row.
            string price = "¥" + Common.GetShopPrice(HolderManager.m_ShopHolder.GetStaticInfo(BigDiamondPack));
            AndroidNative.Current = new PaidPhone();
            try
            {
                // Three packs of 680 pass the tier's 2000; the first recharge's award opens at 1000.
                for (int i = 0; i < 3; i++)
                {
                    Assert.True(UICamera.Click(TestHarness.InRow("panel_ui_recharge", "(Label)needpaid", price, "(Button)rechargegiftbag")));
                    PlayerLoop.Step(40);
                    // After the first pack TotalPay is 680, which is under 1000, so the state is
                    // 0. After the second it is 1360 and the state is 1, and the third pack keeps
                    // it at 1.
                    Assert.Equal(i == 0 ? 0 : 1, forver.TotalPayState);
                }
            }
            finally
            {
                // This is cleared in finally so that a failed assert cannot leave the paying phone
                // in place for other tests.
                AndroidNative.Current = null;
            }
            // 3 × 680 = 2040, added both to the diamonds and to TotalPay.
            Assert.Equal(diamonds + 2040, forver.Diamond);
            Assert.Equal(2040, forver.TotalPay);
            // The first recharge's award (the patron's proof) opens the tiers after it; this one is a title.
            TestHarness.Click("(Button)component_award");
            // Claiming the award moves the state from 1 to 2.
            Assert.Equal(2, forver.TotalPayState);
            TestHarness.Click("(Button)component_title");
            Assert.Equal(tier.AwardList[0], forver.TitleID);
            TestHarness.Click("(Button)back");
            PlayerLoop.Step(10);

            TitleContent title = HolderManager.m_TitleHolder.GetStaticInfo(forver.TitleID);
            GameObject worn = TestHarness.FindActive("panel_ui_titlename").transform.Find("(DynamicComponent)item").GetChild(0).gameObject;
            // The worn title is the first child of the title name panel's dynamic item, and its
            // texture must be the title row's Icon.
            Assert.Equal(title.Icon, worn.transform.Find("(Texture)title").GetComponent<UITexture>().mainTexture.name);
            // The hub shows the rare-drop rate the title adds (AwardRare in ten-thousandths).
            string rare = TestHarness.FindActive("(Button)rarerate").GetComponentInChildren<UILabel>().text;
            // The number is read from character 9 up to the percent sign. For AwardRare 250 it
            // must be 2.5, checked to four decimal places.
            Assert.Equal(title.AwardRare / 100.0, double.Parse(rare.Substring(9, rare.IndexOf('%') - 9)), 4);

            int red = forver.RedDiamond;
            TestHarness.Visit("1019", "panel_ui_snowmain");
            // Selecting the snow row labelled with text 6800005 pays the title's Award in red
            // diamonds.
            Assert.True(UICamera.Click(TestHarness.InRow("panel_ui_snowmain", "(Label)name", Common.GetText(6800005), "(Button)select")));
            PlayerLoop.Step();
            Assert.Equal(red + title.Award, forver.RedDiamond);
            // The salary time is stored as the tick count of the fixed server second plus eight
            // hours, counted from the Unix epoch.
            Assert.Equal(new System.DateTime(1970, 1, 1).AddSeconds(1700000000).AddHours(8).Ticks.ToString(), forver.LastSalaryTime);
            // After the payment the row's select button is gone, so the salary cannot be taken
            // again.
            Assert.Null(TestHarness.InRow("panel_ui_snowmain", "(Label)name", Common.GetText(6800005), "(Button)select"));
        }
    }

    [Fact]
    public void ATimedGiftsBuyWaitsForThePhoneAndItsBuffRunsOutOnItsTimer()
    {
        TestHarness.EnterHome();
        ForverData forver = TestHarness.Forver;
        ShopContent shop = HolderManager.m_ShopHolder.GetStaticInfo(ExpCharm);
        // The gift id is the first entry of the shop row's first item list. Buff[0] gives the buff
        // type and Buff[1] its value.
        TimeGiftContent gift = HolderManager.m_TimeGiftHolder.GetStaticInfo(shop.GetItem[0].list[0]);
        TimeGiftManager gifts = SingletonObject<TimeGiftManager>.GetInst();
        TestHarness.Click("(Button)diamondshop");
        PlayerLoop.Step(10);
        TestHarness.Click("(TabButton)timegift");
        GameObject buy = TestHarness.InRow("panel_ui_sponsorshop", "(Label)rechargegiftbagname", Common.GetText(shop.Name), "(Button)rechargegiftbag");

        AndroidNative.Current = new PaidPhone();
        try
        {
            Assert.True(UICamera.Click(buy));
            PlayerLoop.Step(10);
            // The buy asks for confirmation first; only after OK does the waiting panel show while
            // the phone answers.
            TestHarness.Click("(Button)msg_ok");
            Assert.NotNull(TestHarness.FindActive("panel_ui_waiting"));
            PlayerLoop.Step(40);
        }
        finally
        {
            AndroidNative.Current = null;
        }
        Assert.Single(forver.TimeGiftList);
        Assert.Equal(gift.Buff[1], gifts.GetTimeGiftArg((eTimeGiftType)gift.Buff[0]));
        // The hub shows the buff; a press on it tells what it is.
        TestHarness.Click("(Button)back");
        PlayerLoop.Step(10);
        GameObject icon = TestHarness.FindActive("component_timegift_buff").transform.Find("(Texture)icon").gameObject;
        // Holding a press on the buff icon opens the tip panel with the gift's name. The press is
        // released after the check.
        Assert.True(UICamera.Press(icon, true));
        PlayerLoop.Step(10);
        Assert.Equal(Common.GetText(gift.Name), TestHarness.TextIn("panel_ui_bufftips", "(Label)name"));
        UICamera.Press(icon, false);

        // The gift's hours pass (each frame two minutes).
        Time.timeScale = 3600f;
        try
        {
            // A gift lasting gift.Time hours needs gift.Time × 30 frames, and five more make sure
            // the timer has passed; a 2-hour gift runs 65 frames.
            PlayerLoop.Step(gift.Time * 30 + 5);
        }
        finally
        {
            // The time scale is restored in finally so that other tests run at normal speed.
            Time.timeScale = 1f;
        }
        Assert.Empty(forver.TimeGiftList);
        Assert.Equal(0, gifts.GetTimeGiftArg((eTimeGiftType)gift.Buff[0]));
        Assert.Null(TestHarness.FindActive("component_timegift_buff"));
    }

    [Fact]
    public void TheMercenaryGiftIsRefusedUnpaidAndPaidItsMercenaryJoinsAndTheShopOpens()
    {
        TestHarness.EnterHome();
        AvatarData hero = TestHarness.Hero;
        // The first item of shop row 4004 is the mercenary id the gift grants.
        int gift = HolderManager.m_ShopHolder.GetStaticInfo(4004).GetItem[0].list[0];
        TestHarness.Visit("1006", "panel_ui_mercenarygift");
        Assert.Equal(Common.GetText(HolderManager.m_MercenaryHolder.GetStaticInfo(gift).Name), TestHarness.Text("(Label)name"));
        TestHarness.Click("(Button)pay");
        PlayerLoop.Step(40);
        // This first pay runs on the default phone, so no mercenary joins.
        Assert.Empty(hero.MyMercenaryData);

        AndroidNative.Current = new PaidPhone();
        try
        {
            TestHarness.Click("(Button)pay");
            PlayerLoop.Step(40);
        }
        finally
        {
            AndroidNative.Current = null;
        }

        Assert.Equal(gift, Assert.Single(hero.MyMercenaryData).MercenaryID);
        // IsBuyMercenary becomes 1 and the game returns home; after that, a visit to merchant 1006
        // opens the mercenary shop instead of the gift.
        Assert.Equal(1, hero.IsBuyMercenary);
        Assert.NotNull(TestHarness.FindActive("panel_ui_home"));
        TestHarness.Visit("1006", "panel_ui_mercenaryshop");
    }
}
