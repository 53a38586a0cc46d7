/// <summary>
/// Plain holder pairing an unsigned id with a float number.
/// </summary>
public class HUDAwardItem
{
    public uint id;
    public float number;
}
