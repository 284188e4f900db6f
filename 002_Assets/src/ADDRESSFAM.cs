/// <summary>
/// SyncUserDataHandler.GetIP 的地址族
/// </summary>
public enum ADDRESSFAM
{
	/// <summary>
	/// IPv4 is first, so it is the default value.
	/// </summary>
	IPv4,
	IPv6,
}
