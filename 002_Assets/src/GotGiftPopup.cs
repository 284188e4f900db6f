using System;
using UnityEngine;

/// <summary>
/// Tells that the gifts of a chapter's levels were received (lb_result_got_gifts); closing it runs next.
/// </summary>
public class GotGiftPopup : LPCommonPopup
{
	public UILabel _message;

	public override void OnDestroy()
	{
		base.OnDestroy();
		_message = null;
	}

	/// <summary>
	/// next is passed to SetDelegate and is not called here.
	/// </summary>
	public void InitPopup(string message, Action next)
	{
		_message.text = message;
		SetDelegate(next);
	}
}
