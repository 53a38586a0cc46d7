/// <summary>
/// Gem socket colours with explicit int values from 0 to 2.
/// </summary>
public enum EnumGemHoleType : int {
    GemHoleType_red    		 = 0 ,
    GemHoleType_green        = 1 ,
    GemHoleType_yellow       = 2 ,
}
