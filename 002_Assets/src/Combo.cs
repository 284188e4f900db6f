/// <summary>
///     The grade of a combo: frames 0..4 of the sprite "Combo".
/// </summary>
public enum Combo
{
	/// <summary>
	/// Order matters: each value is the frame index, Nice 0 through Awesome 4.
	/// </summary>
	Nice = 0,
	Good,
	Great,
	Excellent,
	Awesome,
}
