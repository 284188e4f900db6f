/*
 * Takes a 12-character coupon code. popupKeyBoard opens the device keyboard, moves the popup up by
 * 200, and polls the text every 0.1 s while the keyboard is visible. Each poll truncates the text
 * to 12 characters, strips any character that is not an ASCII letter or digit, and shows the
 * result padded with "_ " placeholders. The OK button sends REQ_UseCoupon only when the label
 * holds exactly 12 characters. Closing restores the placeholder text captured in Start.
 */
using System;
using System.Collections;
using UnityEngine;

public class CouponInputPopup : LPCommonPopup
{
	public UILabel _couponNumber;
	public UIButton _okButton;
	string _normalNunber;

	public string _keyboardText = string.Empty;
	private TouchScreenKeyboard keyboard;
	
	void Start()
	{
		_normalNunber = _couponNumber.text;
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		_couponNumber = null;
		_okButton = null;
	}

	IEnumerator _KeyPadUp()
	{
		yield return null;

		keyboard = TouchScreenKeyboard.Open(_keyboardText);

		yield return new WaitForSeconds(0.1f);
		
		_popupTrans.localPosition = new Vector3(0, 200.0f, 0);
			
				while( TouchScreenKeyboard.visible == true )
				{
			yield return new WaitForSeconds(0.1f);
			// Truncation runs before filtering, so stripped characters can leave fewer than 12.
			if (keyboard.text.Length > 12)
			{
				keyboard.text = keyboard.text.Remove(12);
			}

					_keyboardText = keyboard.text;
					Logger.Log("_keyboardText = " + _keyboardText);

			// Walking backward means a removal never shifts indexes still to be checked. For
			// example, "AB-12" becomes "AB12".
			for (int i = _keyboardText.Length - 1; i >= 0; --i)
			{
				Logger.Log("_keyboardText[" + i + "] = " + _keyboardText[i]);
				if ((_keyboardText[i] >= '0' && _keyboardText[i] <= '9') 
						|| ((_keyboardText[i] >= 'a' && _keyboardText[i] <= 'z') 
						    || (_keyboardText[i] >= 'A' && _keyboardText[i] <= 'Z')))
				{
					Logger.Log("pass");
				}
				else
				{
					Logger.Log("not pass");
					_keyboardText = _keyboardText.Remove(i, 1);
					keyboard.text = _keyboardText;
					Logger.Log("_keyboardText = " + _keyboardText);
				}
			}
					_couponNumber.text = string.Empty;

					// Each missing character adds two characters. Five typed characters give 5 + 7
					// × 2 = 19, which fails the OK button's length check of 12.
					for( int i = 0; i < 12; ++i )
					{                       
						if( _keyboardText.Length > i )
						{
							_couponNumber.text += _keyboardText[i];
						}
						else
						{
							_couponNumber.text += "_ ";
						}
					}
				}

		// Runs once the keyboard is no longer visible, putting the popup back at its normal
		// position.
		_popupTrans.localPosition = new Vector3(0, 0.0f, 0);
	}
	
	//-------------------< popupKeyBoard >---------------------------------------//
	public void popupKeyBoard()
	{
		StartCoroutine( _KeyPadUp() ); 
	}

	#region Action
	public void CouponOkButtonClicked()
	{
		NewbieDotController.Send("popup", "touch", GetName(), "ok");
		Logger.Log("CouponOkButtonClicked");
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);

		if(NetworkProxy.CheckOfflineAndShowHint("offline_need_network"))
			return;

		if(_couponNumber.text.Length != 12)
		{
			Logger.Log("wrong coupon");
			LPCommonShowItems.instance.SetInfo(Localization.Get("lb_coupon_notfill"));
			return;
		}

		_okButton.isEnabled = false;
		// The button stays disabled until something calls CancelWait, or until 5 seconds pass.
		this.Invoke(CancelWait, 5.0f);
		REQ_UseCoupon req = new REQ_UseCoupon();
		req.nUserNo = LPCommon.instance.user._number;
		req.strCouponNumber = _couponNumber.text;
		NetworkController.instance.HttpAsyncCall(req, true, false);
	}

	public void CancelWait()
	{
		_okButton.isEnabled = true;
		// Cancels the pending timer when CancelWait is called before it fires.
		if(this.IsInvoking(CancelWait))
			this.CancelInvoke(CancelWait);
	}
	#endregion

	public override void OnClosePopupButtonClicked()
	{
		if(close == false)
		{
			base.OnClosePopupButtonClicked();
			// Only a close that goes through restores the placeholder and clears the typed text.
			_couponNumber.text = _normalNunber;
			_keyboardText = string.Empty;
		}
	}
}
