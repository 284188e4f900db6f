/// <summary>
/// The tabs of the shop as Show / ChangeViewState take them (viewState).
/// </summary>
public partial class ShopPopup
{
	/// <summary>
	/// Only two tabs are named here. ResetView also handles 3 (ruby) and 4 (items).
	/// </summary>
	public static class SHOP_MODE
	{
		public const int MONTHLY = 1;	// gift tab: first recharge and month card
		public const int HEART = 2;
	}
}
