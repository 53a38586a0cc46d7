/// <summary>
/// Two explicit values, 11 and 13; no member is named zero.
/// </summary>
public enum eBattleLayers
{
	PLAYER = 11,
	AVATAR_GHOST = 13
}
