/// <summary>
/// Starts at 1, running from _MainTex (1) to _BlendPower (4).
/// </summary>
public enum eXRayAndBackLightVertexShaderName
{
	_MainTex = 1,
	_BlendColor,
	_BlendVal,
	_BlendPower
}
