/*
 * Shows a heart-gift popup whose close button plays the heart icon animation, credits the heart
 * through LPCommon.SetHeart and only then closes. InitPopup resets the brown object and the heart
 * icon to their start positions and hides both, and ShowBrownAni slides the brown object from x
 * 500 to x 14.
 */
using UnityEngine;
using System.Collections;

public class HeartPresentPopup : LPCommonPopup
{
	public UISprite _heartIcon;	
	public GameObject _brown;

	public override void OnDestroy()
	{
		base.OnDestroy();
		
		_heartIcon = null;
		_brown = null;
		
	}
	
	public void InitPopup()
	{
		Logger.Log("HeartPresentPopup InitPopup");
		
		_brown.transform.localPosition = new Vector3(500, 204, 0);
		_brown.SetActive(false);
		_heartIcon.GetComponent<Animation>().Stop();
		_heartIcon.transform.localScale = Vector3.one;
		_heartIcon.transform.localPosition = new Vector3(0, -87, 0);
		_heartIcon.color = new Color(1,1,1,1);
		_heartIcon.gameObject.SetActive(false);
	}

	public void ShowBrownAni()
	{
		_brown.SetActive(true);
		AnimatePosition.Do(_brown, EZAnimation.ANIM_MODE.To, new Vector3(14, 204, 0), EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.BackOut), 0.6f, 0.2f, delegate(EZAnimation s) {
			Speaker.instance.Play(SoundTags.IG_FX_CART);
		}, null);
	}

	public void OnCloseButtonClicked()
	{
		// Lobby input stays disabled from the close click until the heart is credited and the
		// popup closes.
		LobbyUIControl.instance.SetInputEnabled( false, true);
		StartCoroutine( ShowHeartAni());
	}
	
	public IEnumerator ShowHeartAni()
	{
		Speaker.instance.Play(SoundTags.IG_FX_HEARTCHARGE);
		_heartIcon.gameObject.SetActive(true);
		_heartIcon.GetComponent<Animation>().Play();
		float length =  _heartIcon.GetComponent<Animation>().clip.length;
		
		// Waits for the clip length, then keeps waiting for as long as the animation still reports
		// playing.
		yield return new WaitForSeconds(length);
		
		while(_heartIcon.GetComponent<Animation>().isPlaying)
		{
			yield return null;
		}
		
		LPCommon.instance.SetHeart(false, false, 5, 0);
		
		yield return new WaitForSeconds(0.1f);
		
		LobbyUIControl.instance.SetInputEnabled( true, true);
		OnClosePopupButtonClicked();
	}
}
