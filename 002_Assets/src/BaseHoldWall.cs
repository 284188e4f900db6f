using System;

/// <summary>
///     The walls on the six sides of a cell; kept in the level JSON as the integer "wall".
/// </summary>
[Flags]
public enum BaseHoldWall
{
	None = 0,
	/// <summary>
	/// One bit per side, so a cell's walls are the OR of its sides.
	/// </summary>
	N = 1 << 0,
	S = 1 << 1,
	WN = 1 << 2,
	EN = 1 << 3,
	WS = 1 << 4,
	ES = 1 << 5,
}
