/// <summary>
/// 360 SDK
/// </summary>
public class Qihu360SDK_Dalratix : BaseSDK
{
    public Qihu360SDK_Dalratix()
    {

    }

    public override void Init()
    {
        base.Init ();
    }

    public override void Pay(int shopID, System.Action callback)
    {
        // base.Pay is not called; the callback and shop ID go straight into the inherited fields,
        // even when the shop entry turns out to be missing.
        m_payCallback = callback;
        m_nShopID = shopID;
        ShopContent cont = HolderManager.m_ShopHolder.GetStaticInfo(shopID);
        if (cont == null)
            return;
        // Appending "00" as text multiplies the price by 100, e.g. price 6 with key K gives
        // "600~Name~K".
        SingletonBehaviour<ExternalInterface>.GetInst().callJavaMethod("Pay", Common.GetShopPrice(cont) + "00~" + Common.GetText(cont.Name) + "~" + cont.Key);
    }

    public override void Quit()
    {
        // Quit is handed to the Java side.
        SingletonBehaviour<ExternalInterface>.GetInst().callJavaMethod("Quit", string.Empty);
    }

}
