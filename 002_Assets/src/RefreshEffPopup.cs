/*
 * Plays a reward-collection effect. The daily SetInfo shows the rewards and a confirm button,
 * EveryDayButtonSureClick sends the claim, and OnReceiveReward sorts the rewards and starts
 * ShowItemFlow. The other SetInfo overload receives flags and totals directly and starts the flow
 * at once. The flow scales in the reward group, flies items to the bag button and applies the new
 * coin and ruby totals. It then clears the highlights and closes through CloseMyPopup, which lifts
 * the lobby block set at the start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RefreshEffPopup : LPCommonPopup
{
	public RefreshListGroup group;
	
	private bool isShowRuby = false;
	private bool isShowCoin = false;
	private bool isShowBag = false;
	
	private int _refreshCoin;
	private int _refreshRuby;
	private Vector3 coinTargetPos;
	private Vector3 rubyTargetPos;
	
	public GameObject get_eff;
	
	public UILabel desc;
	public UIButton btn;
	
	private RES_V244_OpenDailyLevel _msg;

	public override void OnDestroy()
	{
		base.OnDestroy ();

		group = null;
		desc = null;
		btn  = null;
	}

	public void SetInfo(RES_V244_OpenDailyLevel msg)
	{
		desc.gameObject.SetActive(true);
		btn.gameObject.SetActive(true);
		
		// The popup ignores escape and the left-bottom UI stays blocked until CloseMyPopup runs.
		ignoreEscape = true;
		LPCommon.instance.block_leftBottom = true;
		
		_msg = msg;
		
		group.gameObject.transform.position = new Vector3(0,0,0);
		group.gameObject.SetActive(true);
		group.SetGroupInfo(_msg.lastReward);
		
		// A levelRank of -1 uses the no-rank text. Otherwise the rank is formatted into the
		// description.
		if(_msg.rewardReceiveInfo.levelRank == -1)
		{
			desc.text = Localization.Get("lb_everyday_receive_reward_desc") + Localization.Get("lb_everyda_reward_desc_3");
		}
		else
		{
			string _desc = string.Format(Localization.Get("lb_everyda_reward_desc_1"), _msg.rewardReceiveInfo.levelRank);
			
			desc.text = Localization.Get("lb_everyday_receive_reward_desc") + _desc + Localization.Get("lb_reward_desc");
		}
		
		// The icon positions are captured now as targets for the coin and ruby animations.
		coinTargetPos = LobbyUIControl.instance._friendCoinIcon.position;
		rubyTargetPos = LobbyUIControl.instance._rubyIcon.position;
		
		get_eff.SetActive(false);
	}
	
	public void EveryDayButtonSureClick()
	{
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
		if(NetworkProxy.CheckOfflineAndShowHint("offline_need_network")) {
			return;
		}
		
		REQ_DailyLevelRewardReceive msg = new REQ_DailyLevelRewardReceive();
		NetworkController.instance .HttpAsyncCall(msg,true,false,-1,"rest/");	
	}
	
	public void OnReceiveReward()
	{
		isShowRuby = false;
		isShowCoin = false;
		isShowBag = false;
		// Rubies and friend coins become new balance targets, and anything else counts as a bag
		// item. Example: a ruby balance of 100 and a ruby reward of 10 give _refreshRuby 110,
		// which is applied in ShowItemFlow.
		for(int i=0; i<_msg.lastReward.Count; i++)
		{
			CommonRewardType _r_packItemType = (CommonRewardType)_msg.lastReward[i].packItemType;
			int _r_packItemAmount = _msg.lastReward[i].packItemAmount;

			if(_r_packItemType == CommonRewardType.CRT_RUBY) {
				isShowRuby = true;
				_refreshRuby = LPCommon.instance.ruby + _r_packItemAmount;
			}else if(_r_packItemType == CommonRewardType.CRT_FRIEND_COIN) {
				isShowCoin = true;
				_refreshCoin = LPCommon.instance.friendCoin + _r_packItemAmount;
			}else {
				isShowBag = true;
			}
		}
		
		desc.gameObject.SetActive(false);
		btn.gameObject.SetActive(false);
		
		StartCoroutine(ShowItemFlow());	
	}
	
	public void SetInfo(bool eff_ruby, bool eff_coin, List<RefreshReward> _list, int refreshCoin, int refreshRuby)
	{
		// This path always plays the bag animation and highlight.
		isShowBag = true;
		
		desc.gameObject.SetActive(false);
		btn.gameObject.SetActive(false);
		
		ignoreEscape = true;
		LPCommon.instance.block_leftBottom = true;
		
		isShowRuby = eff_ruby;
		isShowCoin = eff_coin;
		_refreshCoin = refreshCoin;
		_refreshRuby = refreshRuby;
		
		group.gameObject.transform.position = new Vector3(0,0,0);
		group.gameObject.SetActive(true);
		group.SetGroupInfo(_list);
		
		coinTargetPos = LobbyUIControl.instance._friendCoinIcon.position;
		rubyTargetPos = LobbyUIControl.instance._rubyIcon.position;
		
		get_eff.SetActive(false);
		
		StartCoroutine(ShowItemFlow());	
	}
	
	public override bool GetIsAlwaysOnTop()
	{
		return true;
	}
	
	IEnumerator ShowItemFlow()
	{
		if(isShowBag) {
			// The group scales in from zero over 0.25 s, and the effect starts 0.1 s later.
			iTween.ScaleFrom(group.gameObject, iTween.Hash("scale", new Vector3(0,0,0), "time", 0.25f, "islocal", true, "easetype", iTween.EaseType.linear));
			yield return new WaitForSeconds(0.1f);
		}
		
		get_eff.SetActive(true);
		yield return new WaitForSeconds(1.15f);
		if(isShowBag) {
			NewLeftBottomPanel.instance.SetHighLight(true);
			NewLeftBottomPanel.instance.Show(true);
		}
		if(isShowCoin || isShowRuby) {
			LobbyUIControl.instance._topUI.SetHighLight(true, true);
		}	
		yield return new WaitForSeconds(0.3f);
		
		RefreshListGroupItem[] groupItems = group.GetAvailableItems();
		Vector3 targetP = NewLeftBottomPanel.instance._bagBtn.gameObject.transform.position;

		if (groupItems.Length > 0) {
			for (int i = groupItems.Length - 1; i >= 0; i--) {
				RefreshListGroupItem item = groupItems [i];
				// Items of type 1 and 3 are hidden. The rest fly to the bag button and shrink to
				// half size over 0.5 s.
				if (item.type == 1 || item.type == 3) {
					item.gameObject.SetActive (false);
				} else {
					iTween.MoveTo (item.gameObject, iTween.Hash ("position", targetP, "time", 0.5f, "easetype", iTween.EaseType.linear));
					iTween.ScaleTo (item.gameObject, iTween.Hash ("scale", new Vector3 (0.5f, 0.5f, 0.5f), "time", 0.5f));
				}
			}
		}
		// The balances change at the same moment their collect animations start.
		if(isShowCoin) {
			LPCommon.instance.friendCoin = _refreshCoin;
			LPCoinCollectCartoon.instance.Play(1, coinTargetPos);
		}
		if(isShowRuby) {
			LPCommon.instance.ruby = _refreshRuby;
			LPRubyCollectCartoon.instance.Play(1, rubyTargetPos);
		}
		
		yield return new WaitForSeconds(0.5f);
		
		if (groupItems.Length > 0) {
			// Stops the moving tweens (same type filter) before the group is hidden.
			for (int i = groupItems.Length - 1; i >= 0; i--) {
				RefreshListGroupItem item = groupItems [i];
				if (item.type == 1 || item.type == 3) {
					continue;
				}
					iTween.Stop(item.gameObject);
			}
		}

		HideListItems ();

		if(isShowBag) {
			// The bag button pulses to 1.5 and back to 1 over 0.3 s before the bag panel hides.
			iTween.ScaleTo(NewLeftBottomPanel.instance._bagBtn.gameObject, iTween.Hash("scale", new Vector3(1.5f, 1.5f, 1), "time", 0.1f, "easetype", iTween.EaseType.easeOutCubic));
			iTween.ScaleTo(NewLeftBottomPanel.instance._bagBtn.gameObject, iTween.Hash("scale", new Vector3(1f, 1f, 1), "time", 0.2f, "delay", 0.1f, "easetype", iTween.EaseType.easeOutCubic));

			yield return new WaitForSeconds(0.3f);
			NewLeftBottomPanel.instance.Hide(true);
		}
		
			yield return new WaitForSeconds(0.3f);
		if(isShowBag) {
			NewLeftBottomPanel.instance.SetHighLight(false);
		}
		if(isShowCoin || isShowRuby) {
			LobbyUIControl.instance._topUI.SetHighLight(false, true);
		}
		
		yield return new WaitForSeconds(0.3f);
		
		// Runs last, after about 0.9 s of further waits, so the highlights are already cleared.
		CloseMyPopup();
	}
	
	public void CloseMyPopup()
	{
		// Releases the left-bottom block set by either SetInfo before closing.
		LPCommon.instance.block_leftBottom = false;
		OnClosePopupButtonClicked();
	}

	private void HideListItems()
	{
		if(group.gameObject.activeSelf) {
			group.gameObject.SetActive(false);
		}
	}
}
