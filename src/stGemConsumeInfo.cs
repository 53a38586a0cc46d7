/// <summary>
/// A gem ID paired with a quantity, for gem consumption.
/// </summary>
public class stGemConsumeInfo
{
	public uint uiGemId;
	public int nNum;
}
