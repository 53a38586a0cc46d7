/// <summary>
/// oppo SDK
/// </summary>
public class OppoSDK_Dalratix : BaseSDK
{
    public OppoSDK_Dalratix()
    {

    }

    public override void Init()
    {
        base.Init ();
    }

    public override void Login()
    {
        base.Login();
    }


    public void LoginSuccess()
    {

    }

    public override void Pay(int shopID, System.Action callback)
    {
        // Logs the shop ID before the base payment setup.
        UnityEngine.Debug.Log("oppo Pay:" + shopID);
        base.Pay(shopID, callback);
        ShopContent cont = HolderManager.m_ShopHolder.GetStaticInfo(shopID);
        if (cont == null)
            return;
        // The first field is price times 100, e.g. price 6 gives "600~Name~Name"; the localized
        // name is sent twice.
        SingletonBehaviour<ExternalInterface>.GetInst().callJavaMethod("Pay", Common.GetShopPrice(cont) * 100 + "~" + Common.GetText(cont.Name) + "~" + Common.GetText(cont.Name));
    }

    public override void Quit()
    {
        // Quit is handed to the Java side.
        SingletonBehaviour<ExternalInterface>.GetInst().callJavaMethod("Quit", string.Empty);
    }

}
