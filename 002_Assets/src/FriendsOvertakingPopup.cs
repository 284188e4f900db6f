/*
 * Popup type with no behaviour beyond its LPCommonPopup base.
 */
using UnityEngine;

public class FriendsOvertakingPopup : LPCommonPopup
{
	public FriendsOvertakingPopup ()
	{
	}
}
