/// <summary>
/// Progress-bar callbacks; the left-experience one returns an int and can change the caller's level
/// through its ref argument.
/// </summary>
public delegate int BarLeftExpDelegate(int exp,ref int level);

public delegate void BarTest(int value);

public delegate void BarLevelUpDelegate(int level);

public delegate int BarMaxExpDelegate(int level);

public delegate void BarMovementDelegate(int level, float value);
