/// <summary>
///     How the jewel of a cell is drawn: whole, clipped to the cell, or hidden.
/// </summary>
public enum ClippingState
{
	/// <summary>
	/// None is 0, so a default-initialised state draws the jewel whole.
	/// </summary>
	None = 0,
	Clipping,
	Hiding,
}
