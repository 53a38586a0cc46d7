/// <summary>
///  酷派 SDK
/// </summary>
public class KupaiSDK : BaseSDK
{
	public KupaiSDK()
	{
		
	}
	public override void Login()
	{
		// The base login runs first, then the Java side is asked to log in with no argument.
		base.Login();
        SingletonBehaviour<ExternalInterface>.GetInst().callJavaMethod("Login", string.Empty);
	}
	public override void Pay(int shopID, System.Action callback)
	{
        base.Pay(shopID,callback);
		ShopContent cont = HolderManager.m_ShopHolder.GetStaticInfo(shopID);
		if (cont == null)
			return;
        // The argument is the localized item name and the Kupai pay argument joined by "~"; an
        // unknown shopID stops after base.Pay without calling Java.
        SingletonBehaviour<ExternalInterface>.GetInst().callJavaMethod("Pay", Common.GetText(cont.Name) + "~" + cont.KuPaiPayarg);
	}
	public override void Quit()
	{
		// Quit shows the game's own quit popup instead of calling Java.
		PopQuit ();
	}
}
