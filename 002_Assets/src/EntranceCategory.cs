/// <summary>
///     The kind of an entrance cell.
/// </summary>
public enum EntranceCategory
{
	/// <summary>
	/// None, -1, is the only value so far.
	/// </summary>
	None = -1,
}
