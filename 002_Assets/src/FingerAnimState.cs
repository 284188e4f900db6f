/// <summary>
///     The tutorial finger animation: the FingerAnimState values of the tutorial XML (Holding = 6).
/// </summary>
public enum FingerAnimState
{
	/// <summary>
	/// The XML uses these numbers, so member order must stay as is.
	/// </summary>
	None = -1,
	UpToDown,
	DownToUp,
	LeftDown,
	LeftUp,
	RightUp,
	RightDown,
	Holding,
}
