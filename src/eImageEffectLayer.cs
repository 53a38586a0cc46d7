/// <summary>
/// Two explicit values, 8 and 19; no member is named zero.
/// </summary>
public enum eImageEffectLayer
{
	UI = 8,
	layer19 = 19
}
