/// <summary>
/// BaseSDK subclass that adds only a private string field and an empty constructor.
/// </summary>
public class YijieSDK : BaseSDK 
{
    private string str = "show result";
    public YijieSDK()
    { 
    }
}
