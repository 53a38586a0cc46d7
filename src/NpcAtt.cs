/// <summary>
/// Npc constants: the group the player's own side fights in.
/// </summary>
public class NpcAtt
{
	public const eNpcGroup NpcGroup_OwnerPlayer = eNpcGroup.Justice;
}
