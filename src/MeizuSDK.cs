/// <summary>
/// Bridges Meizu store actions to Java through ExternalInterface: Init and Pay run the base logic
/// first, then forward a tilde-separated string, while Quit asks the player to confirm before
/// calling Java.
/// </summary>
public class MeizuSDK : BaseSDK
{
    private static ButtonClickCallBack ki;
    public MeizuSDK()
    {

    }

    public override void Init()
    {
        base.Init();

        ExternalInterface.GetInst().callJavaMethod("Init", string.Empty);
    }

    public override void Pay(int shopID, System.Action callback)
    {
        base.Pay(shopID, callback);

        ShopContent info = HolderManager.m_ShopHolder.GetStaticInfo(shopID);
        // Unknown shop IDs stop here after the base call, so no Java payment request is sent.
        if (info == null)
            return;

        ExternalInterface.GetInst().callJavaMethod("Pay",
              Common.GetShopPrice(info) + ".00~" + Common.GetText(info.Name) + "~" + info.Key);
    }

    public override void Quit()
    {
        SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.okCancelButton, Common.GetText(9000008), (PopFrameMediator.ClickType clickType) =>
        {
            if (clickType == PopFrameMediator.ClickType.clickOk)
            {
                // Only the OK choice reaches Java; cancelling leaves the game running.
                ExternalInterface.GetInst().callJavaMethod("Quit", string.Empty);
            }
        },
        true);
    }

    public void Loginout(string arg)
    {
        UnityEngine.Application.Quit();
    }
}
