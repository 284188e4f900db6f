/*
 * Builds the daily stamp popup from a server message and handles its two buttons. InitPopup walks
 * the rewards from last to first. Slots after the latest rewarded day are FUTURE, and the one
 * matching msg.day is marked gettable. The latest rewarded day is TODAY, and all earlier ones are
 * PAST. The get button sends a bonus request and closes the popup 2.5 seconds later. On first
 * login, the close button queues the next start-up popup check.
 */
using UnityEngine;
using Spine;
using System;
using System.Collections.Generic;


public class WelcomeStampPopup : LPCommonPopup
{	
	private int today = -1;
	public bool firstLogin;
	public List<Reward> todayRewardDatalst = new List<Reward>();

	public LoginStampSlot[] _loginStampSlot;
	public UIButton okBtn;
	public UIButton getBtn;

	public Spine.Unity.SkeletonAnimation topAnim;


	public override void OnDestroy()
	{
		base.OnDestroy();

		if(todayRewardDatalst.Count > 0){
		todayRewardDatalst.Clear();
			todayRewardDatalst = null;
		}
	}

	public void InitPopup(RES_V170_NewbieStamp msg)
	{
		ignoreEscape = true;

		topAnim.state.SetAnimation(0, "animation", false);

		firstLogin = msg.firstLogin;
		okBtn.gameObject.SetActive(!firstLogin); 
		getBtn.gameObject.SetActive(firstLogin);

		bool futureCheck = false;
		// Example with 7 rewards where days at indexes 0 to 2 are rewarded: indexes 6 to 3 become
		// FUTURE, 2 becomes TODAY, and 1 and 0 become PAST. _loginStampSlot must have at least
		// msg.rewards.Count entries.
		for(int i = msg.rewards.Count-1; i > -1; i--){
			LoginStampSlot slot = _loginStampSlot[i];

			if( futureCheck == false ){
				if( msg.rewards[i].isRewarded ){
					futureCheck = true;
					todayRewardDatalst = msg.rewards[i].packsDatalst;
					slot.SetStampSlot( msg.rewards[i], STAMP_TYPE.TODAY );
					today = msg.rewards[i].day;

					// Runs only when the final reward in the list is the rewarded one.
					if( i == msg.rewards.Count-1 ){
						LPCommon.instance.welcomeShow = true;
						NewLobbyControl.instance.ShoworCloseWelcomeStamp();
					}
				}else{
					slot.SetStampSlot( msg.rewards[i], STAMP_TYPE.FUTURE );
					if( msg.rewards[i].day == msg.day ){
						slot.SetCanGet(true);
					}
				}
			}else{
				slot.SetStampSlot( msg.rewards[i], STAMP_TYPE.PAST );
			}
		}
	}

	public void OnGetButtonClicked()
	{
		// The close is scheduled by time and does not wait for the request's response.
		Invoke("OnClosePopupButtonClicked", 2.5f);

		REQ_V170_NewbieStampBonus send_msg = new REQ_V170_NewbieStampBonus();
		NetworkController.instance.HttpAsyncCall(send_msg, true, false, -1, "rest/");
	}

	public void OnCloseButtonClicked()
	{
		// Setting the delegate before closing makes the next start-up popup check run when this
		// popup closes.
		if( firstLogin ){
			SetDelegate( new Action(() => { LPCommon.instance.CheckNextPopupOnStart(); }), false );

			OnClosePopupButtonClicked();
		}else{
			OnClosePopupButtonClicked();
		}
	}
}
