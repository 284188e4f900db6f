/// <summary>
///     The older names of the plain cell's BaseHoldState, where jewels come and go.
/// </summary>
public static class BaseState
{
	/// <summary>
	/// All three names are the value with no bits set, so they compare equal to one another.
	/// </summary>
	public const BaseHoldState Normal = BaseHoldState.Normal;
	public const BaseHoldState NormalBaseHold = BaseHoldState.Normal;
	public const BaseHoldState Valid = BaseHoldState.Normal;
}
