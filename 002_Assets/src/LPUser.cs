/// <summary>
/// Holds a user's _mid, _nick and _photo strings, each defaulting to empty.
/// </summary>
public class LPUser
{
	public string _mid = string.Empty;
	public string _nick = string.Empty;
	public string _photo = string.Empty;
}
