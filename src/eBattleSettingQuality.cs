/// <summary>
/// Each value is a distinct power of two, 1 through 128, so values combine bitwise.
/// </summary>
public enum eBattleSettingQuality
{
	Normal = 1,
	Green,
	Blue = 4,
	Purple = 8,
	Gold = 16,
	DarkGold = 32,
	Red = 64,
	Cyan = 128
}
