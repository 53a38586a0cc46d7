/// <summary>
/// Six sort types numbered 0 to 5; Ghost is the default.
/// </summary>
public enum eNpcSortType
{
	Ghost,
	NormalMonster,
	LeaderMonster,
	EliteMonster,
	ChapterBoss,
	Mercenary
}
