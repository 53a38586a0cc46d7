/// <summary>
/// Holds a single string field, number, which is null in a default value.
/// </summary>
public struct stFaceBookFriend
{
	public string number;
}
