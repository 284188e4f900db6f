using System;

/// <summary>
///     The state of a board cell (BaseHold). An entrance bit (EntranceFilter) and an exit bit (ExitFilter) may stand together (the Comb states).
/// </summary>
[Flags]
public enum BaseHoldState
{
	None = 0,
	/// <summary>
	/// Normal is an alias of None, so a plain cell has no bits set.
	/// </summary>
	Normal = None,

	// entrances
	Entrance = 1 << 0,
	BombEntrance = 1 << 1,
	BaramEntrance = 1 << 2,
	MisteryEntrance = 1 << 3,
	ChameleonEntrance = 1 << 4,
	WormholeEntrance = 1 << 5,
	EntranceFilter = Entrance | BombEntrance | BaramEntrance | MisteryEntrance | ChameleonEntrance | WormholeEntrance,

	// exits
	Exit = 1 << 6,
	CakeExit = 1 << 7,
	WormholeExit = 1 << 8,
	ExitFilter = Exit | CakeExit | WormholeExit,

	NotUsed = 1 << 9,
	Passage = 1 << 10,
	Fixture = 1 << 11,
	Empty = 1 << 12,

	// entrance + exit
	CombEC = Entrance | CakeExit,
	CombBC = BombEntrance | CakeExit,
	CombRC = BaramEntrance | CakeExit,
	CombMC = MisteryEntrance | CakeExit,
	CombCC = ChameleonEntrance | CakeExit,
	CombWC = WormholeEntrance | CakeExit,
	CombEW = Entrance | WormholeExit,
	CombBW = BombEntrance | WormholeExit,
	CombRW = BaramEntrance | WormholeExit,
	CombMW = MisteryEntrance | WormholeExit,
	CombCW = ChameleonEntrance | WormholeExit,
	CombWW = WormholeEntrance | WormholeExit,
}
