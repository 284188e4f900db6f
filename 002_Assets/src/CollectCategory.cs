/// <summary>
///     The target of the collect mission (sprite Event05_Block0{value}).
/// </summary>
public enum CollectCategory
{
	/// <summary>
	/// The value completes the sprite name, so Pingzi gives Event05_Block00.
	/// </summary>
	Pingzi = 0,
}
