/*
 * Lists three depth anchor choices, and Middle is 0, so an unset field reads as Middle.
 */
namespace Nss.Udt.Boundaries
{
	public enum DepthAnchorTypes
	{
		Middle,
		Left,
		Right
	}
}
