/// <summary>
/// 联想sdk
/// </summary>
public class LianxiangSDK : BaseSDK
{
	public LianxiangSDK()
	{
		
	}

	public override void Pay(int shopID, System.Action callback)
	{
        base.Pay(shopID, callback);
		ShopContent cont = HolderManager.m_ShopHolder.GetStaticInfo(shopID);
		if (cont == null)
			return;
        // Only the item's Lianxiang pay argument is sent, with no name or price.
        SingletonBehaviour<ExternalInterface>.GetInst().callJavaMethod("Pay",  cont.LianxiangPayarg);
	}
	public override void Quit()
	{
       // Quit shows the game's own quit popup.
       PopQuit();
	}
}
