using UnityEngine;

/// <summary>
/// Where a skill lands: the point it hits and the direction it faces.
/// </summary>
public class UseSkillInfo
{
	public Vector3 Position;
	public Vector3 Direction;

	public UseSkillInfo(Vector3 position, Vector3 direction)
	{
		Position = position;
		Direction = direction;
	}
}
