/// <summary>
/// Called with each step a sound reaches.
/// </summary>
public delegate void PlayStepHandle(int step);
