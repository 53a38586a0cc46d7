using UnityEngine;
using Xunit;

public class PaymentTests
{
    /// <summary>A phone whose billing takes every payment: only tests use it.</summary>
    class PaidPhone : AndroidPhone
    {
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

    [Fact]
    public void AnUnpaidBuyOnTheRechargeScreenGrantsNothingAndClosesTheWaitingPanel()
    {
        TestHarness.EnterHome();
        ForverData forver = SingletonObject<AvatarDataManager>.GetInst().ForverData;
        int diamonds = forver.Diamond;
        int totalPay = forver.TotalPay;

        TestHarness.Click("(Button)pay");
        TestHarness.Click("(Button)rechargegiftbag");
        Assert.NotNull(TestHarness.FindActive("panel_ui_waiting"));
        PlayerLoop.Step(40);

        Assert.Equal(diamonds, forver.Diamond);
        Assert.Equal(totalPay, forver.TotalPay);
        Assert.Equal(0, forver.TotalPayState);
        Assert.Null(TestHarness.FindActive("panel_ui_waiting"));
    }

    [Fact]
    public void PaidPaymentsGrantTheShopRowAndTheFirstRechargeAtAThousand()
    {
        TestHarness.EnterHome();
        ForverData forver = SingletonObject<AvatarDataManager>.GetInst().ForverData;
        int diamonds = forver.Diamond;
        int totalPay = forver.TotalPay;
        int called = 0;

        AndroidNative.Current = new PaidPhone();
        try
        {
            SingletonObject<SDKManager>.GetInst().Pay(BigDiamondPack, () => called++);
            PlayerLoop.Step(40);
            Assert.Equal(0, forver.TotalPayState);
            SingletonObject<SDKManager>.GetInst().Pay(BigDiamondPack, () => called++);
            PlayerLoop.Step(40);
        }
        finally
        {
            AndroidNative.Current = null;
        }

        Assert.Equal(2, called);
        Assert.Equal(diamonds + 1360, forver.Diamond);
        Assert.Equal(totalPay + 1360, forver.TotalPay);
        Assert.Equal(1, forver.TotalPayState);
        Assert.Null(TestHarness.FindActive("panel_ui_waiting"));
    }

    [Fact]
    public void TheAdButtonReportsNoAd()
    {
        TestHarness.EnterHome();
        ForverData forver = SingletonObject<AvatarDataManager>.GetInst().ForverData;
        int diamonds = forver.Diamond;
        int adsLeft = forver.LeftAdvertisingNum;

        TestHarness.Click("(Button)advertising");
        PlayerLoop.Step(15);
        TestHarness.Click("(Button)msg_ok");
        PlayerLoop.Step(35);

        Assert.Equal("当前无广告可以播放", TestHarness.FindActive("HUDText0").GetComponent<UILabel>().text);
        Assert.Equal(diamonds, forver.Diamond);
        Assert.Equal(adsLeft, forver.LeftAdvertisingNum);
    }

    [Fact]
    public void TheMercenaryGiftIsRefusedUnpaidAndPaidItsMercenaryJoinsAndTheShopOpens()
    {
        TestHarness.EnterHome();
        AvatarData hero = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData;
        BaseMediator shop = SingletonObject<UIManager>.GetInst().GetMediator("panel_ui_mercenaryshop");
        int gift = HolderManager.m_ShopHolder.GetStaticInfo(4004).GetItem[0].list[0];
        shop.Open();
        PlayerLoop.Step(5);
        Assert.Equal(Common.GetText(HolderManager.m_MercenaryHolder.GetStaticInfo(gift).Name), TestHarness.Text("(Label)name"));
        TestHarness.Click("(Button)pay");
        PlayerLoop.Step(40);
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
        Assert.Equal(1, hero.IsBuyMercenary);
        Assert.NotNull(TestHarness.FindActive("panel_ui_home"));
        shop.Open();
        PlayerLoop.Step(5);
        Assert.True(shop.IsOpen);
    }
}
