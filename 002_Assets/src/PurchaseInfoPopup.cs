/*
 * Writes the paid and free ruby counts from a coin balance response into their labels.
 */
using UnityEngine;

public class PurchaseInfoPopup : LPCommonPopup
{
	public UILabel			_payRuby;
	public UILabel			_payHeart;
	public UILabel			_freeRuby;
	public UILabel			_freeHeart;
	
	
	
	
	public override void OnDestroy ()
	{
		base.OnDestroy ();
		_payRuby = null;
		_payHeart = null;
		_freeRuby = null;
		_freeHeart = null;
	}
	
	public void SetInfo (RES_GetCoinBalance info)
	{
		
		// "N0" gives group separators and no decimals, e.g. 12345 shows as "12,345" under an
		// English culture.
		_payRuby.text = info.nPaidRuby.ToString ("N0");
		_freeRuby.text = info.nFreeRuby.ToString ("N0");
		
	}
}
