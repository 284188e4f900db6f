/// <summary>
///     The kind of an exit cell; kept in the level JSON by name as "exit".
/// </summary>
public enum ExitCategory
{
	/// <summary>
	/// Stored by name, so renaming a member breaks level files; CupCake is 0.
	/// </summary>
	None = -1,
	CupCake,
	WormHole,
}
