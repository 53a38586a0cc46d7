/// <summary>
/// 新版本
/// </summary>
public class MMSDK : BaseSDK
{
    public MMSDK()
    {

    }
    public override void Init()
    {
        base.Init();
        // Init also asks the Java side to initialize, after the base setup.
        SingletonBehaviour<ExternalInterface>.GetInst().callJavaMethod("Init", string.Empty);

    }
	public override void Login()
	{
		base.Login();
        SingletonBehaviour<ExternalInterface>.GetInst().callJavaMethod("Login", string.Empty);
	}

    public override void Pay(int shopID, System.Action callback)
    {
        base.Pay(shopID,callback);
        // No Java payment call is made: the item is granted at once through PayCallBack, then the
        // caller's callback runs if one was given.
        SingletonObject<AvatarDataManager>.GetInst().PayCallBack(shopID);
        if (callback != null)
            callback();
    }
	public override void Quit()
	{
        // Quit shows the game's own quit popup.
        PopQuit();
	}
}
