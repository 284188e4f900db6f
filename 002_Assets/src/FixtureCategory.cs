/// <summary>
///     The obstacle on a BaseHoldState.Fixture cell; kept in the level JSON by name as "fixture".
/// </summary>
public enum FixtureCategory
{
	None = 0,
	/// <summary>
	/// Normal is an alias of None, so Stone starts at 1.
	/// </summary>
	Normal = None,

	Stone,
	Egg,
	Chain,
	NormalPak,
	Honey,
	HoneyBee,
	HoneyPot,
	SnowFlake,
	Firefly,
	FireflyLight,
	Boss,
	Shild,
	DamagePoint,
	BigHammer,
	BigHammerNew,
	ChainLock,
	BigChain,
}
