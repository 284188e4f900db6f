/// <summary>
///     The colour of a jewel: the seven colours are 0..6, in the order of the sprites block_01..block_07.
/// </summary>
public enum Category
{
	None = -1,

	Yellow = 0,
	Brown,
	Green,
	Blue,
	White,
	Pink,
	Red,

	/// <summary>
	/// Max equals 7, the number of colours; Random lies beyond it.
	/// </summary>
	Max,
	Random,
}
