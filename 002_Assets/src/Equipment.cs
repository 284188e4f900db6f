/// <summary>
///     What a jewel carries. CupCake1..3 (= Equipment_1..3) are 7..9, the categories of the cake mission.
/// </summary>
public enum Equipment
{
	None = 0,
	/// <summary>
	/// Normal and None are both 0, so a switch may list only one.
	/// </summary>
	Normal = None,

	Hyper = 1,
	Bomb,
	Baram,
	Mistery,
	Chameleon,
	Jamsin,

	CupCake1 = 7,
	CupCake2 = 8,
	CupCake3 = 9,
	Equipment_1 = CupCake1,
	Equipment_2 = CupCake2,
	Equipment_3 = CupCake3,

	Coin = 10,
	Wing,
	FireFlyLight,
	BaramNew,
}
