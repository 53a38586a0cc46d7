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

    const int DiamondPack = 1; // shop row 1: 60 diamonds (ItemType 1)

    [Fact]
    public void SaveTextSurvivesTheCloudFormat()
    {
        string text = "Key1*1*42#Name*3*h\u00e9llo w\u00f6rld+x#";
        string sent = Base64Encode.EncodeBase64(Base64Encode.Compress(text));
        Assert.Equal(text, Base64Encode.Decompress(Base64Encode.DecodeBase64(sent)));
    }

    [Fact]
    public void TheGameRunsAPayingChannel()
    {
        TestHarness.EnterHome();
        Assert.NotEqual(eSDKType.None, SingletonObject<SDKManager>.GetInst().SDKType);
    }

    [Fact]
    public void AnUnpaidPaymentGrantsNothingAndClosesTheWaitingPanel()
    {
        TestHarness.EnterHome();
        ForverData forver = SingletonObject<AvatarDataManager>.GetInst().ForverData;
        int diamonds = forver.Diamond;
        int totalPay = forver.TotalPay;
        bool called = false;

        SingletonObject<SDKManager>.GetInst().Pay(DiamondPack, () => called = true);
        PlayerLoop.Step(5);

        Assert.False(called);
        Assert.Equal(diamonds, forver.Diamond);
        Assert.Equal(totalPay, forver.TotalPay);
        Assert.Null(TestHarness.FindActive("panel_ui_waiting"));
    }

    [Fact]
    public void APaidPaymentGrantsTheShopRow()
    {
        TestHarness.EnterHome();
        ForverData forver = SingletonObject<AvatarDataManager>.GetInst().ForverData;
        int diamonds = forver.Diamond;
        int totalPay = forver.TotalPay;
        bool called = false;

        AndroidNative.Current = new PaidPhone();
        try
        {
            SingletonObject<SDKManager>.GetInst().Pay(DiamondPack, () => called = true);
            PlayerLoop.Step(5);
        }
        finally
        {
            AndroidNative.Current = null;
        }

        Assert.True(called);
        Assert.Equal(diamonds + 60, forver.Diamond);
        Assert.Equal(totalPay + 60, forver.TotalPay);
        Assert.Null(TestHarness.FindActive("panel_ui_waiting"));
    }

    [Fact]
    public void NoAdIsAvailable()
    {
        TestHarness.EnterHome();
        bool rewarded = false;

        SingletonObject<SDKManager>.GetInst().ShowItemAd(() => rewarded = true);
        PlayerLoop.Step(5);

        Assert.False(rewarded);
    }
}
