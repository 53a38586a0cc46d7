/// <summary>
/// Eight object kinds numbered 0 to 7 in declared order.
/// </summary>
public enum eObjectType
{
	Guide,
	Scene,
	UiScene,
	Monster,
	Particle,
	Weapon,
	UIParticle,
	Relice
}
