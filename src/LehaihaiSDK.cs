/// <summary>
///  乐嗨嗨SDK
/// </summary>
public class LehaihaiSDK : BaseSDK
{
	public LehaihaiSDK()
	{

	}

	public override void Login()
	{
		base.Login();

		// After the base login, the Java side handles the actual login.
		SingletonBehaviour<ExternalInterface>.GetInst().callJavaMethod("Login", string.Empty);
	}

	public override void Pay(int shopID, System.Action callback)
	{
        base.Pay(shopID, callback);
		ShopContent cont = HolderManager.m_ShopHolder.GetStaticInfo(shopID);
		if (cont == null)
			return;
		
		// The argument is "name~price", the localized name followed by the price text; it is
		// skipped when shopID has no shop entry.
		SingletonBehaviour<ExternalInterface>.GetInst().callJavaMethod("Pay", Common.GetText(cont.Name) + "~" + Common.GetShopPrice(cont));
	}

    public override void Quit()
    {
        // The Java side handles quitting.
        SingletonBehaviour<ExternalInterface>.GetInst().callJavaMethod("Quit", string.Empty);
    }

}
