using UnityEngine;

public class LobbyTopUI : LobbyUIBase {
	public Transform heart;			// transform object of heart
	public Transform ruby;			// transform object of ruby
	public Transform coin;			// transform object of coin

	private float orgY;				// original y pos
	private bool isGotOrgY;			// is original y pos got

	public void SetDepth(int value) {
		panel.depth = value;
	}

	public int GetDepth() {
		return panel.depth;
	}

	public void SetHighLight(bool value, bool useTween)
	{
		if (!useTween) {
			SetHighLight (value);
		} else {
			if (value) {
				// Raise the panel before the items slide in, so they animate on the highlight
				// layer.
				SetHighLight (true);
				Show (true, 0.3f);
			} else {
				Hide (true, 0.3f);
				// Runs after the 0.3 s slide-out ends, then drops the highlight and puts the items
				// back at rest.
				Invoke ("HideHighLight", 0.4f);
			}
		}
	}

	public override void SetHighLight(bool value)
	{
		base.SetHighLight (value);
		// The bar stays active when unhighlighted if the TopUI flag is set in uiState.
		this.gameObject.SetActive (value || (LobbyUIControl.instance.uiState & UIState.TopUI) == UIState.TopUI);
	}

	private void HideHighLight() {
		SetHighLight (false);
		Show (false);
	}

	/// <summary>
	/// Show all
	/// </summary>
	/// <param name="useTween">if set to <c>true</c> [use tween].</param>
	/// <param name="delay">Delay.</param>
	public void Show(bool useTween = true, float delay = 0)
	{
		ShowHeart (useTween, 0);
		ShowRuby (useTween, 0);
		ShowCoin (useTween, 0);
	}

	/// <summary>
	/// Hide all
	/// </summary>
	/// <param name="useTween">if set to <c>true</c> [use tween].</param>
	/// <param name="delay">Delay.</param>
	public void Hide(bool useTween = true, float delay = 0)
	{
		HideHeart (useTween, 0);
		HideRuby (useTween, 0);
		HideCoin (useTween, 0);
	}

	/// <summary>
	/// Show only heart
	/// </summary>
	/// <param name="useTween">if set to <c>true</c> [use tween].</param>
	/// <param name="delay">Delay.</param>
	public void ShowHeart(bool useTween = true, float delay = 0)
	{
		ShowItem (heart, useTween, delay);
	}

	/// <summary>
	/// Hide only heart
	/// </summary>
	/// <param name="useTween">if set to <c>true</c> [use tween].</param>
	/// <param name="delay">Delay.</param>
	public void HideHeart(bool useTween = true, float delay = 0)
	{
		HideItem (heart, useTween, delay);
	}

	/// <summary>
	/// Show only ruby
	/// </summary>
	/// <param name="useTween">if set to <c>true</c> [use tween].</param>
	/// <param name="delay">Delay.</param>
	public void ShowRuby(bool useTween = true, float delay = 0)
	{
		ShowItem (ruby, useTween, delay);
	}

	/// <summary>
	/// Hide only ruby
	/// </summary>
	/// <param name="useTween">if set to <c>true</c> [use tween].</param>
	/// <param name="delay">Delay.</param>
	public void HideRuby(bool useTween = true, float delay = 0)
	{
		HideItem (ruby, useTween, delay);
	}

	/// <summary>
	/// Show only coin
	/// </summary>
	/// <param name="useTween">if set to <c>true</c> [use tween].</param>
	/// <param name="delay">Delay.</param>
	public void ShowCoin(bool useTween = true, float delay = 0)
	{
		ShowItem (coin, useTween, delay);
	}

	/// <summary>
	/// Hide only coin
	/// </summary>
	/// <param name="useTween">if set to <c>true</c> [use tween].</param>
	/// <param name="delay">Delay.</param>
	public void HideCoin(bool useTween = true, float delay = 0)
	{
		HideItem (coin, useTween, delay);
	}

	/// <summary>
	/// Show item
	/// </summary>
	/// <param name="item">Item.</param>
	/// <param name="useTween">if set to <c>true</c> [use tween].</param>
	/// <param name="delay">Delay.</param>
	private void ShowItem(Transform item, bool useTween, float delay)
	{
		// The rest y is read from ruby once, on the first show or hide, and is shared by all three
		// items.
		if (!isGotOrgY) {
			orgY = ruby.localPosition.y;	// get original y pos
			isGotOrgY = true;
		}
		
		// Stop any running tween first so a new move does not fight an unfinished one.
		iTween.Stop (item.gameObject);
		
		Vector3 pos = item.localPosition;
		// Snap only when there is neither a tween nor a delay; a delay without a tween still goes
		// through iTween with time 0, so the jump happens after the delay.
		if (!useTween && delay <= 0) {
			pos.y = orgY;
			item.localPosition = pos;
		} else {
			// move up to end of screen
			pos.y = orgY + 88;
			item.localPosition = pos;
			
			iTween.MoveTo (item.gameObject, iTween.Hash("y", orgY, "islocal", true, "time", (useTween ? 0.3f : 0f), "delay", delay, "easetype", iTween.EaseType.linear));
		}
	}

	private void HideItem(Transform item, bool useTween, float delay)
	{
		if (!isGotOrgY) {
			orgY = ruby.localPosition.y;	// get original y pos
			isGotOrgY = true;
		}
		
		iTween.Stop (item.gameObject);
		
		Vector3 pos = item.localPosition;
		if (!useTween && delay <= 0) {
			// move up to end of screen
			pos.y = orgY + 88;
			item.localPosition = pos;
		} else {
			pos.y = orgY;
			item.localPosition = pos;
			
			iTween.MoveTo (item.gameObject, iTween.Hash("y", orgY + 88, "islocal", true, "time", (useTween ? 0.3f : 0f), "delay", delay, "easetype", iTween.EaseType.linear));
		}
	}
}
