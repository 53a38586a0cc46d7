/// <summary>
/// Two callbacks: one takes an int count, the other a uint index.
/// </summary>
public delegate void DropParticleHandler(int count);

public delegate void DestoryCallback(uint index);
