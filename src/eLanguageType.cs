/// <summary>
/// Ten language kinds numbered 0 to 9 in declared order.
/// </summary>
public enum eLanguageType
{
	LANGUAGE_TYPE_CHINESE,
	Janpan,
	Korean,
	Arab,
	YueNan,
	YinDu,
	TaiGuo,
	English,
	SimpleChinese,
	TraditionalChinese
}
