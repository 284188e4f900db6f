using System;

/// <summary>
///     The kind of a hyper jewel. The low 3 bits (mask 0x7) are the direction of a stripe (Four),
///     the bits above them the kind; L/T/X are the five-jewel shapes (Five); a combination is Comb
///     with the bits of both jewels.
/// </summary>
[Flags]
public enum HyperCategory
{
	/// <summary>
	/// None and Normal share the value 0.
	/// </summary>
	None = 0,
	Normal = 0,

	// stripe directions (mask 0x7)
	FourVrt = Four | 0x1,
	FourAsc = Four | 0x2,
	FourDsc = Four | 0x3,
	FourDia = Four | 0x4,

	/// <summary>
	/// Four sits at bit 3, so the stripe directions in bits 0-2 never overlap it. For example,
	/// FourDia = 8 | 4 = 12.
	/// </summary>
	Four = 1 << 3,
	Five = 1 << 4,
	L = Five | 1 << 5,
	T = Five | 1 << 6,
	X = Five | 1 << 7,
	I = 1 << 8,

	Comb = 1 << 9,
	MagicWand = 1 << 10,

	CombFF = Comb | Four,
	CombFL = Comb | Four | L,
	CombFT = Comb | Four | T,
	CombFX = Comb | Four | X,
	CombFI = Comb | Four | I,
	/// <summary>
	/// Two equal kinds set the same bits as one, so CombLL is just Comb | L.
	/// </summary>
	CombLL = Comb | L,
	CombLT = Comb | L | T,
	CombLX = Comb | L | X,
	CombLI = Comb | L | I,
	CombTT = Comb | T,
	CombTX = Comb | T | X,
	CombTI = Comb | T | I,
	CombXX = Comb | X,
	CombXI = Comb | X | I,
	CombII = Comb | I,
}
