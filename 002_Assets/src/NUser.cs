/// <summary>
/// The network user's constants.
/// </summary>
public class NUser {
	// HeartGoodsData.heartType
	public enum HEART_TYPE {
		/// <summary>
		/// The only heart type listed; its value is fixed at two.
		/// </summary>
		TIME_BASE = 2,
	}
}
