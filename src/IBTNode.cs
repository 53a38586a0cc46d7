/// <summary>
/// Enumerations with fixed values for aura effect kinds, behaviour-tree execution states and
/// behaviour-tree node kinds.
/// </summary>
public enum AuraEffectType{
	EffectAttr = 0,
	EffectHp = 1,
}

public enum BTExcutionState{
	INIT = 0,
	WORKING = 1,
	DONE = 2,
	FAILED = 3,
}

public enum BTNodeType{
	SELECTOR = 0,
	SEQUENCE = 1,
	CONDITION = 2,
	ACTION = 3,
}
