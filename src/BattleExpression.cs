/// <summary>
/// A single-member enum whose one value is set explicitly to 1019.
/// </summary>
public enum BattleExpression
{
	HeadNanalBarnsesChev = 1019
}
