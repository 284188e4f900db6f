/*
 * Handles server responses for claiming mailbox presents, redeeming coupons, reserving and
 * completing ruby purchases, using game items, the turntable state and weekly missions, and it
 * builds the requests that start each kind of level. Most handlers compare nErrCode with ERR_NONE.
 * On failure they map the code to a localized text, shown either as a modal dialog through
 * LPCommonDialog or as a notice through LPCommonShowItems.SetInfo. On success they update shared
 * state in LPCommon.instance, refresh popups got from PopupManager, or forward the message to
 * another controller. A purchase takes two calls in order: OnPurchaseReserve stores the product id
 * that reserveProductID exposes, and a successful OnPurchaseResult clears it. GotoLevel picks the
 * request type from the game mode that LPCommon derives from the level number.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class LPPopupController : MonoBehaviour 
{
	/// <summary>
	/// Runs after the server answers a request to claim one mail. Every outcome ends in one of two
	/// places: an error notice plus re-enabling that mail's button, or a success path that ends in
	/// GrowthyMailSend.
	/// </summary>
	private void OnReceivePresentInMailBox( RES_V1_ReceivePresentInMailBox msg)
	{
		Logger.Log("OnReceivePresentInMailBox -- error : " + msg.nErrCode);

		if(msg.nErrCode != (int)LINEPOP2_ERROR_CODE.ERR_NONE)
		{
			// Each failure code maps to one localization key. Some cases use a modal OK dialog and
			// others use the lighter SetInfo notice. Codes not listed here fall to
			// lobby_request_fail. ERR_FAILED shows no text at all, but it still reaches the button
			// re-enable below.
			switch ((LINEPOP2_ERROR_CODE)msg.nErrCode)
			{
				case LINEPOP2_ERROR_CODE.ERR_INVALID_MAIL_ID :
					LPCommonDialog.ShowOkay(Localization.Get("lobby_exceed_max_item"));
					break;
				case LINEPOP2_ERROR_CODE.ERR_INVALID_MAIL_TYPE :
					LPCommonDialog.ShowOkay(Localization.Get("lobby_exceed_max_item"));
					break;
				case LINEPOP2_ERROR_CODE.ERR_LINE_SYNC_CALL_FAILED :
					LPCommonDialog.ShowOkay(Localization.Get("ERR_LINE_SYNC_CALL_FAILED"));
					break;
				case LINEPOP2_ERROR_CODE.ERR_EXCEED_MAX_HEARTCOUNT :
					LPCommonShowItems.instance.SetInfo(Localization.Get("lb_error_max_heart"));
					break;
				case LINEPOP2_ERROR_CODE.ERR_IS_ALREADY_REWARDED :
					LPCommonShowItems.instance.SetInfo(Localization.Get("lb_already_rewarded"));
					break;
				case LINEPOP2_ERROR_CODE.ERR_ALREADY_TIMEBASE_HEART_APPLIED :
					LPCommonShowItems.instance.SetInfo(Localization.Get("lb_heart_item_using"));
					break;
				case LINEPOP2_ERROR_CODE.ERR_ALREADY_MOVE_BUFF_APPLIED :
					LPCommonShowItems.instance.SetInfo(Localization.Get("lb_movebuff_using"));
					break;
				case LINEPOP2_ERROR_CODE.ERR_INFINITE_HEART_EVENT_ACTIVE:
					LPCommonShowItems.instance.SetInfo(Localization.Get("lobby_hearts_unlimit_error"));
					break;
				case LINEPOP2_ERROR_CODE.ERR_FAILED:
					
					break;
				case LINEPOP2_ERROR_CODE.ERR_GET_HEART_UPPER_LIMIT:
					LPCommonShowItems.instance.SetInfo(Localization.Get("lb_00014"));
					break;
				case LINEPOP2_ERROR_CODE.ERR_ALREADY_ASK_FOR_HEART:
					LPCommonShowItems.instance.SetInfo(Localization.Get("lb_00011"));
					break;
				case LINEPOP2_ERROR_CODE.ERR_ASK_FOR_HEART_UPPER_LIMIT:
					LPCommonShowItems.instance.SetInfo(Localization.Get("lb_00010"));
					break;
				default :
					LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"));
					break;
			}

			// Gives the mail's button back to the player so the claim can be retried. The early
			// return means GrowthyMailSend at the end of the method never runs for a failed claim.
			PopupManager.instance.GetPopup<MessagePopup>().SetEnableButton(msg.nMailID);
			return;
		}
		else
		{
			Logger.Log("msg.nMailType = " + msg.nMailType + " mail count = " + LPCommon.instance.mailCount);
			
			// Starts true and is cleared whenever the mail is removed from the list just below. It
			// therefore decides between removing the mail and showing a message from the switch.
			bool isLocalizationSendMail = true;
			// The mail is removed, and no message is shown, for every type except
			// MT_WELCOME_NEWBIE and for every type while LPCommon._isGift is set. As a result the
			// switch below runs only for a welcome-newbie mail claimed with _isGift false.
			// Example: MT_HEART is removed silently, while MT_WELCOME_NEWBIE with _isGift false
			// stays in the list and shows lb_welcome_newbie_des.
			if(msg.nMailType != (int)MailType.MT_WELCOME_NEWBIE || LPCommon._isGift)
			{
			    // Passes both the current mail count kept in LPCommon and the mail id, so
			    // MessagePopup can drop this entry from its list.
			    PopupManager.instance.GetPopup<MessagePopup>().RemoveAt(LPCommon.instance.mailCount, msg.nMailID);                                                                                                     
			    isLocalizationSendMail = false;
			}

			if(isLocalizationSendMail == true)
			{
				// Maps the mail type, and for several types the reward type, to the localization
				// key of the confirmation shown to the player.
				switch ((MailType)msg.nMailType)
				{
					case MailType.MT_INVITE:
						Logger.LogError(" what is invite??? ");
						LPCommonShowItems.instance.SetInfo(Localization.Get("lb_msg_accept_admin_reward"));
						break;
					case MailType.MT_DAYTASK:
						LPCommonShowItems.instance.SetInfo(Localization.Get("lb_error_task_reward_receive"));
						break;
					case MailType.MT_ADMIN:
					case MailType.MT_ACHIEVEMENT:
						if (msg.nRewardType == CommonRewardType.CRT_TIMEBASE_FREEHEART_1HOUR)
						{
							string descHeartTimebaseEuip = string.Format(Localization.Get("lb_heart_timebase_equipped"), 1);
							LPCommonShowItems.instance.SetInfo(descHeartTimebaseEuip);
						}
						else if (msg.nRewardType == CommonRewardType.CRT_TIMEBASE_FREEHEART_2HOUR)
						{
							string descHeartTimebaseEuip = string.Format(Localization.Get("lb_heart_timebase_equipped"), 2);
							LPCommonShowItems.instance.SetInfo(descHeartTimebaseEuip);
						}
						else if (msg.nRewardType == CommonRewardType.CRT_MOVE_BUFF_FREE_1HOUR)
						{
							LPCommonDialog.ShowOkay(Localization.Get("lb_movebuff_equipped"));
						}
						else if (msg.nRewardType == CommonRewardType.CRT_MOVE_BUFF_FREE_2HOUR)
						{
							LPCommonDialog.ShowOkay(Localization.Get("lb_movebuff_equipped_2h"));
						}
						else if(msg.nRewardType == CommonRewardType.CRT_HEART)//우편함 하트는 RewardAmmount가 무시된다
						{
							LPCommonShowItems.instance.SetInfo(Localization.Get("lb_msg_accept_heart"));
						}
						else
						{
							LPCommonShowItems.instance.SetInfo(string.Format(Localization.Get("lb_msg_accept_admin_reward"),
																			ItemUtils.GetItemName(msg.nRewardType),
																			msg.nRewardAmount
																		));
						}
						break;
					case MailType.MT_GAMEOVEN:
						LPCommonShowItems.instance.SetInfo(Localization.Get("lb_msg_accept_heart"));
						break;
					case MailType.MT_LEVEL_CLEAR_REWARD_MAIL:
						if (msg.nRewardType == CommonRewardType.CRT_TIMEBASE_FREEHEART_1HOUR)
						{
							string descHeartTimebaseEuip = string.Format(Localization.Get("lb_heart_timebase_equipped"), 1);
							LPCommonShowItems.instance.SetInfo(descHeartTimebaseEuip);
						}
						else if (msg.nRewardType == CommonRewardType.CRT_TIMEBASE_FREEHEART_2HOUR)
						{
							string descHeartTimebaseEuip = string.Format(Localization.Get("lb_heart_timebase_equipped"), 2);
							LPCommonShowItems.instance.SetInfo(descHeartTimebaseEuip);
						}
						else if (msg.nRewardType == CommonRewardType.CRT_MOVE_BUFF_FREE_1HOUR)
						{
							LPCommonDialog.ShowOkay(Localization.Get("lb_movebuff_equipped"));
						}
						else if (msg.nRewardType == CommonRewardType.CRT_MOVE_BUFF_FREE_2HOUR)
						{
							LPCommonDialog.ShowOkay(Localization.Get("lb_movebuff_equipped_2h"));
						}
						else
						{
							LPCommonShowItems.instance.SetInfo(Localization.Get("lb_event_reward_accept"));
						}
						break;
					case MailType.MT_DAILY_MISSION_REWARD:
					case MailType.MT_WEEKLY_MISSION_REWARD:
						LPCommonShowItems.instance.SetInfo(string.Format(Localization.Get("lb_msg_accept_admin_reward"), 
																			ItemUtils.GetItemName(msg.nRewardType), 
																			msg.nRewardAmount
																		));
						break;
					// This is the case the gate above lets through. The welcome mail is not
					// removed from MessagePopup here, because RemoveAt is skipped for it.
					case MailType.MT_WELCOME_NEWBIE:
						LPCommonShowItems.instance.SetInfo(Localization.Get("lb_welcome_newbie_des"));
						break;
					case MailType.MT_EVENT_REWARD:
					case MailType.MT_NOTICE_REWARD:
					case MailType.MT_FROM_LINE_OFFICIAL:
					case MailType.MT_COMEBACK:
					case MailType.MT_COMEBACK_REQ_SEND_REWARD:
					case MailType.MT_EVENT_LEVEL_CLEAR_REWARD:
						if (msg.nRewardType == CommonRewardType.CRT_TIMEBASE_FREEHEART_1HOUR)
						{
							string descHeartTimebaseEuip = string.Format(Localization.Get("lb_heart_timebase_equipped"), 1);
							LPCommonShowItems.instance.SetInfo(descHeartTimebaseEuip);
						}
						else if (msg.nRewardType == CommonRewardType.CRT_TIMEBASE_FREEHEART_2HOUR)
						{
							string descHeartTimebaseEuip = string.Format(Localization.Get("lb_heart_timebase_equipped"), 2);
							LPCommonShowItems.instance.SetInfo(descHeartTimebaseEuip);
						}
						else if (msg.nRewardType == CommonRewardType.CRT_MOVE_BUFF_FREE_1HOUR)
						{
							LPCommonDialog.ShowOkay(Localization.Get("lb_movebuff_equipped"));
						}
						else if (msg.nRewardType == CommonRewardType.CRT_MOVE_BUFF_FREE_2HOUR)
						{
							LPCommonDialog.ShowOkay(Localization.Get("lb_movebuff_equipped_2h"));
						}
						else
						{
							if(msg.nMailType == (int)MailType.MT_LEVEL_CLEAR_REWARD_MAIL)
							{
								LPCommonShowItems.instance.SetInfo(string.Format(Localization.Get("lb_msg_event_reward"), 
																			Localization.Get("lb_level_clear_event"),
																			ItemUtils.GetItemName(msg.nRewardType),
																			msg.nRewardAmount));
							}
							else if(msg.nMailType == (int)MailType.MT_DAYTASK)
							{
								LPCommonShowItems.instance.SetInfo(string.Format(Localization.Get("lb_msg_event_reward"),
																			Localization.Get("lb_mail_mission_dayclear"),
																			ItemUtils.GetItemName(msg.nRewardType),
																			msg.nRewardAmount));
							}
							else if(msg.nMailType == (int)MailType.MT_WEEKLYTASK)
							{
								LPCommonShowItems.instance.SetInfo(string.Format(Localization.Get("lb_msg_event_reward"),
																			Localization.Get("lb_mail_mission_weeklyclear"),
																			ItemUtils.GetItemName(msg.nRewardType),
																			msg.nRewardAmount));
							}
							else
							{
								LPCommonShowItems.instance.SetInfo(Localization.Get("lb_event_reward_accept"));
							}
						}
						break;
					case MailType.MT_ATTENDANCE:
						Logger.Log("msg.nRewardType = " + msg.nRewardType + " mail nRewardAmount = " + msg.nRewardAmount);
						LPCommonShowItems.instance.SetInfo(Localization.Get("lb_everyreward_msg"));
						break;
					case MailType.MT_HEART:
						LPCommonShowItems.instance.SetInfo(Localization.Get("lb_00013"));
						break;
					case MailType.MT_HEART_REQ:
						LPCommonShowItems.instance.SetInfo(Localization.Get("lb_msg_sendheart_complete"));
						break;   
					case MailType.MT_GAMEITEM:
						LPCommonDialog.ShowYesNo (Localization.Get("lb_msg_btn_accept_item"), 
							()=>
							{
							    REQ_SendPresentMail msgSendPresentMail = new REQ_SendPresentMail();
							    msgSendPresentMail.nUserNo       = LPCommon.instance.user._number;
							    msgSendPresentMail.nFriendIndex  = -1;
							    msgSendPresentMail.strFriendMid  = msg.strFriendMid;
							    msgSendPresentMail.nMailType     = (int)MailType.MT_SYSTM;
							    msgSendPresentMail.strContents   = string.Empty;                                                                                   
							    NetworkController.instance.HttpAsyncCall (msgSendPresentMail, true, false);
							},
							null, "msg_btn_yes", "msg_btn_no", 0); 
						break;
					case MailType.MT_INVITE_REWARD:
						LPCommonShowItems.instance.SetInfo(Localization.Get("lb_msg_accept_heart"));
						break;
					case MailType.MT_JAMES_GIFT:
						break;
					case MailType.MT_LEVEL_RANK_AWARD:
						LPCommonShowItems.instance.SetInfo(Localization.Get("lb_00016"));
						break;
					case MailType.MT_SIGN:
						LPCommonShowItems.instance.SetInfo(Localization.Get("lb_signin_des"));
						break;
					case MailType.MT_SHARE:
					{
						string str = string.Format(Localization.Get("lb_share_des"),ItemUtils.GetItemName(msg.nRewardType),msg.nRewardAmount);						
						LPCommonShowItems.instance.SetInfo(str);
					}
						break;
					case MailType.MT_ADVANCE:
						if (msg.nRewardType == CommonRewardType.CRT_TIMEBASE_FREEHEART_1HOUR)
						{
							string descHeartTimebaseEuip = string.Format(Localization.Get("lb_heart_timebase_equipped"), 1);
							LPCommonShowItems.instance.SetInfo(descHeartTimebaseEuip);
						}
						else if (msg.nRewardType == CommonRewardType.CRT_TIMEBASE_FREEHEART_2HOUR)
						{
							string descHeartTimebaseEuip = string.Format(Localization.Get("lb_heart_timebase_equipped"), 2);
							LPCommonShowItems.instance.SetInfo(descHeartTimebaseEuip);
						}
						else if (msg.nRewardType == CommonRewardType.CRT_MOVE_BUFF_FREE_1HOUR)
						{
							LPCommonDialog.ShowOkay(Localization.Get("lb_movebuff_equipped"));
						}
						else if (msg.nRewardType == CommonRewardType.CRT_MOVE_BUFF_FREE_2HOUR)
						{
							LPCommonDialog.ShowOkay(Localization.Get("lb_movebuff_equipped_2h"));
						}
						else if(msg.nRewardType == CommonRewardType.CRT_HEART)//우편함 하트는 RewardAmmount가 무시된다
						{
							LPCommonShowItems.instance.SetInfo(Localization.Get("lb_msg_accept_heart"));
						}
						else
						{
							LPCommonShowItems.instance.SetInfo(string.Format(Localization.Get("lb_msg_accept_admin_reward"),
							                                                 ItemUtils.GetItemName(msg.nRewardType),
							                                                 msg.nRewardAmount
							                                                 ));
						}
						break;
					case MailType.MT_SYSTM:
					{                                                                                                  
						if(LPCommon._isGift == false)
						{                                                                                              
						}
						else if (msg.nRewardType == CommonRewardType.CRT_TIMEBASE_FREEHEART_1HOUR)
						{
							string descHeartTimebaseEuip = string.Format(Localization.Get("lb_heart_timebase_equipped"), 1);
							
							LPCommonShowItems.instance.SetInfo(descHeartTimebaseEuip);
						}
						else if (msg.nRewardType == CommonRewardType.CRT_TIMEBASE_FREEHEART_2HOUR)
						{
							string descHeartTimebaseEuip = string.Format(Localization.Get("lb_heart_timebase_equipped"), 2);
							
							LPCommonShowItems.instance.SetInfo(descHeartTimebaseEuip);
						}
						else if (msg.nRewardType == CommonRewardType.CRT_MOVE_BUFF_FREE_1HOUR)
						{
							LPCommonDialog.ShowOkay(Localization.Get("lb_movebuff_equipped"));
						}
						else if (msg.nRewardType == CommonRewardType.CRT_MOVE_BUFF_FREE_2HOUR)
						{
							LPCommonDialog.ShowOkay(Localization.Get("lb_movebuff_equipped_2h"));
						}
						else if(msg.nRewardType == CommonRewardType.CRT_HEART)//우편함 하트는 RewardAmmount가 무시된다
						{
							LPCommonShowItems.instance.SetInfo(Localization.Get("lb_msg_accept_heart"));
						}
						else
						{
							LPCommonShowItems.instance.SetInfo(string.Format(Localization.Get("lb_msg_accept_admin_reward"),
							                                                 ItemUtils.GetItemName(msg.nRewardType),
							                                                 msg.nRewardAmount
							                                                 ));
						}
					}
						break;
					case MailType.MT_ACTIVITY:
						LPCommonShowItems.instance.SetInfo(Localization.Get("lb_activitymail_des"));
						break;
					case MailType.MT_COUPON:
						LPCommonShowItems.instance.SetInfo(
							string.Format(Localization.Get("lb_msg_accept_admin_reward")
											, ItemUtils.GetItemName(msg.nRewardType)
											, msg.nRewardAmount)
						);
					    break;
					case MailType.MT_SPRITREWARD:
						LPCommonShowItems.instance.SetInfo(
							string.Format(Localization.Get("lb_msg_accept_admin_reward")
											, ItemUtils.GetItemName(msg.nRewardType)
											, msg.nRewardAmount)
						);
						break;
					case MailType.MT_TRUN_TABLE_LOTTERY_REWARD:
						LPCommonShowItems.instance.SetInfo(
							string.Format(Localization.Get("lb_msg_accept_admin_reward")
											, ItemUtils.GetItemName(msg.nRewardType)
											, msg.nRewardAmount)
						);
						break;
				}
			} // isLocalizationSendMail
		}

		// Reached on every successful claim, whether or not the mail was removed, and passes along
		// the mail type, reward and friend mid from the response.
		GrowthyMailSend ((MailType)msg.nMailType, msg.nRewardType, msg.nRewardAmount, msg.strFriendMid);

	}

	/// <summary>
	/// Takes the mail type, reward type and amount of a successfully claimed mail, and the friend
	/// mid, which defaults to an empty string. The switch groups the mail types into the same
	/// families that the claim handler uses.
	/// </summary>
	private void GrowthyMailSend (MailType mtype, CommonRewardType rewardType, int rewardAmount, string friMid = "")
	{
		switch (mtype)
		{
			case MailType.MT_GAMEOVEN:
				break;
			case MailType.MT_DAILY_LEVEL:
				break;
			case MailType.MT_STAGE_OPEN:
				break;
			case MailType.MT_SIGN:
				break;
			case MailType.MT_MAP_REWARD:
				if (rewardType == CommonRewardType.CRT_RUBY)
				{
				}
				else if (rewardType == CommonRewardType.CRT_FRIEND_COIN)
				{
				}
				break;
			case MailType.MT_HEART_REQ:
				break;
			case MailType.MT_HEART:
				break;
			case MailType.MT_GAMEITEM:
				break;
			case MailType.MT_WELCOME_NEWBIE:
				break;
			case MailType.MT_ACHIEVEMENT:
				break;
			case MailType.MT_DAILY_MISSION_REWARD:
			case MailType.MT_DAYTASK:
				break;
			case MailType.MT_WEEKLY_MISSION_REWARD:
                break;
			case MailType.MT_TRUN_TABLE_LOTTERY_REWARD:
				break;
			case MailType.MT_ADVANCE:
				break;
			case MailType.MT_ADMIN:
			case MailType.MT_SYSTM:
			case MailType.MT_COUPON:
				if (LPCommon._isGift == false)
				{
				}
				else 
				{
				}
				break;
			case MailType.MT_INVITE:
				break;
			case MailType.MT_INVITE_REWARD:
				break;
			case MailType.MT_LEVEL_CLEAR_REWARD_MAIL:
				break;
			case MailType.MT_SHARE:
			case MailType.MT_SPRITREWARD:
				break;
			case MailType.MT_EVENT_REWARD:
			case MailType.MT_NOTICE_REWARD:
			case MailType.MT_FROM_LINE_OFFICIAL:
			case MailType.MT_COMEBACK:
			case MailType.MT_COMEBACK_REQ_SEND_REWARD:
			case MailType.MT_EVENT_LEVEL_CLEAR_REWARD:
				string tag = "4"; // EVENT
				if (mtype == MailType.MT_COMEBACK) tag = "8"; // COMEBACK
				break;
		}
	}

	/// <summary>
	/// Stores the server's coupon-availability flag in LPCommon.instance.isCouponEnable so other
	/// screens can read it. No error code is checked here.
	/// </summary>
	private void OnCouponEnable(RES_V1_CouponEnable msg )
	{
		Logger.Log("OnCouponEnable isCouponEnable = " + msg.isCouponEnable);

		LPCommon.instance.isCouponEnable = msg.isCouponEnable;
	}

	/// <summary>
	/// Handles the answer to a coupon redemption. Failures show a notice, and success builds a
	/// reward summary dialog.
	/// </summary>
	private void OnCouponResult( RES_UseCoupon msg )
	{
		Logger.Log("OnCouponResult nErrCode ~~~~~~~~~~~~~~~~~~s= " + msg.nErrCode);
		if(msg.nErrCode != (int)LINEPOP2_ERROR_CODE.ERR_NONE)
		{
			// Coupon-specific failures use SetInfo notices. Any other code opens a modal OK dialog
			// with lobby_request_fail.
			switch ((LINEPOP2_ERROR_CODE)msg.nErrCode)
			{
				case LINEPOP2_ERROR_CODE.ERR_COUPON_NUMBER_IS_INVALID:
					LPCommonShowItems.instance.SetInfo(Localization.Get("lobby_coupon_fail"));
					break;
				case LINEPOP2_ERROR_CODE.ERR_COUPON_IS_EXPIRED:
					LPCommonShowItems.instance.SetInfo(Localization.Get("lobby_coupon_end"));
					break;
				case LINEPOP2_ERROR_CODE.ERR_IS_ALREADY_REWARDED :
					LPCommonShowItems.instance.SetInfo(Localization.Get("lb_already_rewarded"));
					break;
				case LINEPOP2_ERROR_CODE.ERR_COUPON_IS_ALREADY_USED :
					LPCommonShowItems.instance.SetInfo(Localization.Get("lb_coupon_alreadyuse"));
					break;
				case LINEPOP2_ERROR_CODE.ERR_COUPON_INVALID_COUNTRY :
					LPCommonShowItems.instance.SetInfo(Localization.Get("lobby_coupon_nouse"));
					break;
				case LINEPOP2_ERROR_CODE.ERR_ALREADY_USE_COUPON_TYPE :
					LPCommonShowItems.instance.SetInfo(Localization.Get("lb_cdk_same_type_uesed"));
					break;
				default :
					LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"));
					break;
			}
		}
		else
		{
			string message = string.Empty;
						
			string[] _temp =  Localization.Get("lobby_coupon_success").TrimEnd('\n').Split('\n');
			message+= _temp[0] + "\n";
			// Adds one formatted entry for each reward, each followed by a semicolon, so
			// rewardInfo must hold at least rewardCount entries. Example: with 2 rewards the
			// message is the header, a newline, then entry1; and entry2;
			for (int i = 0; i < msg.rewardCount; ++i)
			{
				message += string.Format(_temp[1], ItemUtils.GetItemName(msg.rewardInfo[i].rewardType), msg.rewardInfo[i].rewardAmount) + ";";
			}

			string tempCouponNum = "xx";
			if(PopupManager.instance.IsPopupCreated<CouponInputPopup>())
			{
				tempCouponNum = PopupManager.instance.GetPopup<CouponInputPopup>()._keyboardText;
			}

			bool isGet = false;
			for (int i = 0; i < msg.rewardCount; ++i)
			{
				CommonRewardType type = msg.rewardInfo[i].rewardType;
				uint count = msg.rewardInfo[i].rewardAmount;

				if (type == CommonRewardType.CRT_RUBY)
				{
				}
				else if (type == CommonRewardType.CRT_HEART)
				{
					isGet = true;
				}
				else if (type == CommonRewardType.CRT_FRIEND_COIN)
				{
				}
				else if (type == CommonRewardType.CRT_TIMEBASE_FREEHEART_1HOUR ||
						 type == CommonRewardType.CRT_TIMEBASE_FREEHEART_2HOUR ||
						 type == CommonRewardType.CRT_MOVE_BUFF_FREE_1HOUR ||
						 type == CommonRewardType.CRT_MOVE_BUFF_FREE_2HOUR)
				{
					isGet = true;
				}
				else
				{
				}
			}

			// The coupon input popup is hidden only when the player presses OK. CancelWait right
			// after runs at once, while the dialog is still open.
			LPCommonDialog.ShowOkay(message, ()=>{
				PopupManager.instance.HidePopup<CouponInputPopup>();
            });
			PopupManager.instance.GetPopup<CouponInputPopup>().CancelWait();
		}
	}

	/// <summary>
	/// Completes a ruby purchase. Any error shows lobby_request_fail and returns early, which
	/// leaves the reserved product id in place.
	/// </summary>
	private void OnPurchaseResult( RES_V140_PurchaseResult msg )
	{
		Logger.Log("RES_PurchaseResult");
		
		if (msg.nErrCode != (int)LINEPOP2_ERROR_CODE.ERR_NONE)
		{
			LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"));
			return;
		}

		// Clears the id stored by OnPurchaseReserve, so reserveProductID is non-empty only between
		// a successful reserve and a successful result.
		_reserveProductID = string.Empty;
		// The server's ruby balance replaces the local one after a cast to int.
		LPCommon.instance.ruby = (int)msg.currentRuby;
		var popup = PopupManager.instance.GetPopup<RubySalePopup>();
		// When the ruby sale popup is on screen, it is told to check its next step and is then
		// closed once the recharge dialog is confirmed. Otherwise only the dialog appears.
		if (PopupManager.instance.IsPopupShown(popup))
		{
			popup.CheckNextAction();
			LPCommonDialog.ShowOkay(Localization.Get("lb_rubyshop_recharge"), () => {
				PopupManager.instance.HidePopup(popup);
			});
			
		}
		else
		{
			LPCommonDialog.ShowOkay(Localization.Get("lb_rubyshop_recharge"));
		}
	}

	/// <summary>
	/// Read-only view of the product id saved by a successful reserve. It is empty after a
	/// successful purchase result.
	/// </summary>
	public string reserveProductID     {  get { return _reserveProductID; }      }

	/// <summary>
	/// First step of a purchase. Only a response with ERR_NONE stores the product id, so a failed
	/// reserve keeps whatever id was there before.
	/// </summary>
	private void OnPurchaseReserve( RES_PurchaseReserve msg )
	{
		Logger.Log("RES_PurchaseReserve");
		if (msg.nErrCode != (int)LINEPOP2_ERROR_CODE.ERR_NONE)
		{
			switch ((LINEPOP2_ERROR_CODE)msg.nErrCode)
			{
				// Both package errors close the ruby sale popup after OK, since that package can
				// no longer be bought.
				case LINEPOP2_ERROR_CODE.ERR_SALLY_PACKAGE_EXPIRED :
					LPCommonDialog.ShowOkay(Localization.Get("lb_sally_period_alert"), () => {
						PopupManager.instance.HidePopup<RubySalePopup>();
					});
					break;
				case LINEPOP2_ERROR_CODE.ERR_SALLY_LEONARD_PACKAGE_ALREADY_PURCHASED :
					LPCommonDialog.ShowOkay(Localization.Get("lb_rubysale_already_purchase"), () => {
						PopupManager.instance.HidePopup<RubySalePopup>();
					});
					break;
				default :
					LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"));
					break;
			}
		}
		else   // 정상 처리
			_reserveProductID = msg.productId;
	}

	/// <summary>
	/// Handles the answer to using an item from the inventory, usually during a stage. Error code
	/// 20045 is sent down the success branch just like ERR_NONE.
	/// </summary>
	void OnUseGameItem(RES_UseGameInven msg)
	{
		Logger.Log("RES_UseGameInven = " + msg.nErrCode);
		if (msg.nErrCode != (int)LINEPOP2_ERROR_CODE.ERR_NONE && msg.nErrCode != 20045)   // 20045 는 사용할수 없는 아이템인데, 홈으로 버튼이 있는 팝업이라 사용을 막지만
			//실제로 사용을 시도한다(배경이미지가 에러가 발생하며 기능이 실행되는지만 체크한다). 그래서 20045는 일단 기능 진행하도록 block.
		{
			switch ((LINEPOP2_ERROR_CODE)msg.nErrCode)
			{
				case LINEPOP2_ERROR_CODE.ERR_INVALID_ITEMTYPE:
					LPCommonDialog.ShowOkay(Localization.Get("ERR_INVALID_ITEMTYPE"));
					break;
				// After the OK dialog, the local inventory is rebuilt from ItemDataManage and the
				// stage's item counts are redrawn if a stage exists, so the shown count matches
				// the server.
				case LINEPOP2_ERROR_CODE.ERR_NOT_ENOUGH_ITEM :
					LPCommonDialog.ShowOkay(Localization.Get("ERR_NOT_ENOUGH_ITEM"));
					// 아이템 갯수 동기화
					LPCommon.instance._dicInventory  = ItemDataManage.instance.GetDicItemConversionUSERITEM();		

					if (StageControl.instance)
					{
						StageControl.instance._stage.UpdateItemCount();
					}
					break;
				case LINEPOP2_ERROR_CODE.ERR_USE_ITEM_LIMIT :
					// Unlike the other cases, this one reads StageControl.instance without a null
					// check, so it expects a stage to be running. The selected in-game item is
					// turned into a reward type, which gives both the display name and the per-map
					// limit from startGameInfo.
					var rewardType = BaseTypes.InGameItemTypeToRewardType(StageControl.instance._stage.selectedItem);

					string itemName = BaseTypes.RewardTypeToDesc(rewardType).Trim();
					MapExtraItemLimit limit = LPCommon.instance.startGameInfo.GetItemLimit(rewardType);

					// The message gets the trimmed item name as its first argument and the limit
					// count as its second.
					LPCommonDialog.ShowOkay(string.Format(Localization.Get("ERR_USE_ITEM_LIMIT"), itemName, limit.limitCount.ToString()));
					break;
				case LINEPOP2_ERROR_CODE.ERR_ALREADY_TIMEBASE_HEART_APPLIED :
					LPCommonShowItems.instance.SetInfo(Localization.Get("lb_heart_item_using"));
					break;
				case LINEPOP2_ERROR_CODE.ERR_ALREADY_MOVE_BUFF_APPLIED :
					LPCommonShowItems.instance.SetInfo(Localization.Get("lb_movebuff_using"));
					break;
				default :
					LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"));
					break;
			}

			// After any error, the stage is told that the pending item use did not happen.
			if (StageControl.instance)
			{
				StageControl.instance._stage.ExecuteUsingItem(false);
			}
		}
		else   // 정상 처리
		{
			// 보유 아이템 정보 업데이트
			LPCommon.instance._dicInventory  = ItemDataManage.instance.GetDicItemConversionUSERITEM();		

			if (StageControl.instance)
			{
				// Turns the used reward id into an in-game item type. Then one use is recorded,
				// the counts are refreshed from the inventory updated just above, and the item
				// effect is run.
				var itemType = GrowthyController.GetCodeItemType(msg.usedRewardId, 0);

				StageControl.instance.AddUseItem(itemType, 1);
				StageControl.instance._stage.UpdateItemCount();
				StageControl.instance._stage.ExecuteUsingItem(true);
			}
			// Hidden whether or not a stage exists, so a failure-use popup left open from earlier
			// closes on success.
			PopupManager.instance.HidePopup<FailureUseItemPopup>();
		}
	}

	private void OnCheckTurntable( RES_CheckTurnTable msg )
	{
		// Hands the whole response to LPCommon, which sets the turntable button state from it.
		LPCommon.instance.SetTurntableBtnState(msg);
	}

	#region

	// WeeklyMission 패킷 요청에 대한 답변
	private void OnWeeklyMissionStatus( RES_V200_WeeklyMissionStatus msg )
	{
		// Passes the status response to the lobby UI, which opens the weekly mission popup with
		// it.
		LobbyUIControl.instance.ShowWeeklyMissionPopup( msg );
	}

	// 주간 미션 완료 시 알림
	private void OnWeeklyMissionRewardNotify( RES_V200_WeeklyMissionRewardNotify msg )
	{
		string _missionName = WeeklyMissionPopup.GetWeeklyMissionName( msg.missionType, msg.blockType, msg.hyperType,
			msg.targetLevelCondition, msg.missionLevelRangeBegin, msg.goal );

		// Passes the full notify message to the lobby UI, which shows the reward notice.
		LobbyUIControl.instance.ShowWeeklyRewardNotify( msg );	// 팝업 처리 추가
	}

	// 주간 미션 포기하기 클릭 시
	private void OnGiveup( RES_V200_GiveUp msg )
	{
	}
	#endregion

	/// <summary>
	/// Returns the client to a clean base. Popups are re-initialised first, then downloaded assets
	/// are unloaded if the downloader exists, and finally event state is reset, for all events only
	/// when resetAllEvent is true.
	/// </summary>
	public void ResetRoot(bool resetAllEvent = false)
	{		
		Logger.Log("ResetRoot");

		PopupManager.instance.Init();

		if(LPDownload.instance != null) {
			LPDownload.instance.UnloadAllAsset();
		}
		LPCommon.instance.ResetEvent(resetAllEvent);
	}

	/// <summary>
	/// Sets the lobby view to the level lobby before the scene change, so the NewLobby scene opens
	/// on that view. Clearing playingLevel and playingStage to -1 marks that no level is being
	/// played.
	/// </summary>
	public void GotoLevelLobby()
	{
		LPCommon.instance._lobbyView = LOBBY_VIEW.LEVEL_LOBBY;
		LPCommon.ChangeScene("NewLobby");

		LPCommon.instance.playingLevel = -1;
		LPCommon.instance.playingStage = -1;
	}

	/// <summary>
	/// The level is cast to ushort, so values outside 0 to 65535 wrap. Example: 70000 is sent as
	/// 4464.
	/// </summary>
	void RequestPlayLevelMain(int level)
	{
		REQ_PlayLevelMain msgTemp	= new REQ_PlayLevelMain();
		msgTemp.nPlayLevel			= (ushort)level;
		NetworkController.instance.HttpAsyncCall(msgTemp);
    }

	/// <summary>
	/// Takes no level, because the daily level is chosen by the request type alone.
	/// </summary>
	public void RequestPlayEveryDayLevel()
	{
		REQ_PlayDailyLevelLevelMain msgTemp = new REQ_PlayDailyLevelLevelMain();
        NetworkController.instance.HttpAsyncCall(msgTemp);
	}


	/// <summary>
	/// Both stored copies of the level are set before the request is sent, so they hold this level
	/// by the time the response arrives. GotoCurrentLevel later reads the BeerParkController copy.
	/// </summary>
	public void RequestPlayAdvanceLevelMain(int level)
	{
		// 베어파크 시작할때 꽃개수,레벨변수 간혈적으로초기화되는 문제
		LPCommon.instance.beerSelectedLevel = level;
		BeerParkController.instance.curSelectLevel = level;
		// 네트워크 호출
		REQ_PlayAdvanceLevelMain msgTemp = new REQ_PlayAdvanceLevelMain();
		// Cast to short, so levels above 32767 wrap to negative. Example: 40000 is sent as -25536.
		msgTemp.levelID = (short)level;
		NetworkController.instance.HttpAsyncCall(msgTemp);
	}
	public void RequestPlayBonusLevelMain(int bonusLevel)
	{
		REQ_V120_PlayBonusLevelMain msgTemp = new REQ_V120_PlayBonusLevelMain();
		// Cast to short, with the same wrapping as the advance request.
		msgTemp.nPlayBonusLevel = (short)bonusLevel;
		NetworkController.instance.HttpAsyncCall(msgTemp);
	}
	public void RequestPlayEventLevelMain(int eventLevel)
	{
		REQ_V140_EventPlayLevelMain msgTemp = new REQ_V140_EventPlayLevelMain();
		// Unlike the normal level request, this one also carries the user number. The level is
		// cast to ushort.
		msgTemp.nUserNo = LPCommon.instance.user._number;
		msgTemp.nPlayLevel = (ushort)eventLevel;
		NetworkController.instance.HttpAsyncCall(msgTemp);
	}

	/// <summary>
	/// The level-enter event, with the level id as payload, is sent before any request, so it fires
	/// even when the mode leads back to the lobby.
	/// </summary>
	public void GotoLevel(int level)
	{	
		// Lev-enter Event 호출
		Dictionary<string, object> payloads =
			new Dictionary<string, object>();
		payloads.Add(EventName.LevelID, level);
		EventManager.SendEvent(EventName.Evt_Lev_Enter, payloads);

		Logger.Log("GotoLevel = " + level);

		// The mode comes from the level number, so the same entry point serves normal, bear park,
		// bonus, event and daily levels.
		GameMode gameType = LPCommon.instance.GetGameModeByLevel(level);
		switch (gameType)
		{
			case GameMode.Normal :
				// When LPCommon._advanceProcessState is set, a normal level is requested as an
				// advance level.
				if (LPCommon._advanceProcessState)
					RequestPlayAdvanceLevelMain(level);
				else
					RequestPlayLevelMain(level);
				break;

			case GameMode.BearPark :
				// A bear park level is requested only when the advance state is set. Otherwise no
				// request is sent and the lobby is not reopened either.
				if (LPCommon._advanceProcessState)
					RequestPlayAdvanceLevelMain(level);
				break;

			case GameMode.Bonus :
				RequestPlayBonusLevelMain(level);
				break;

			case GameMode.Event:
				RequestPlayEventLevelMain(level);
				break;

            case GameMode.EveryDay :
                RequestPlayEveryDayLevel();
                break;

			// Any mode without its own case sends the player back to the level lobby.
			default :
				GotoLevelLobby();
				break;
		}
	}
		
	/// <summary>
	/// Uses the bear park selection while the advance panel is shown, and otherwise the map id of
	/// the last start-game info.
	/// </summary>
	public void GotoCurrentLevel()
	{
		GotoLevel(LPCommon._advancePanelIsShow ? BeerParkController.instance.curSelectLevel : LPCommon.instance.startGameInfo.mapID);
	}

	/// <summary>
	/// Adds one to the current map id, so map 57 leads to GotoLevel(58). The mode is derived again
	/// for the new level, so the request type can change.
	/// </summary>
	public void GotoNextLevel()
	{
		GotoLevel(LPCommon.instance.startGameInfo.mapID + 1);
	}

    public void RequestNoticeInfo()
    {
        // Asks the server for the notice list, tagged with the current user number. The answer
        // arrives through a separate response handler.
        REQ_NoticeList packet = new REQ_NoticeList();
        packet.nUserNo = LPCommon.instance.user._number;
        NetworkController.instance.HttpAsyncCall(packet);
    }

	public void RequestGameDataSync()
	{
		REQ_GameDataSync packet = new REQ_GameDataSync();
		packet.userNo = LPCommon.instance.user._number;
		// The two flags passed to HttpAsyncCall are the reverse of those used for the present-mail
		// request in the claim handler.
		NetworkController.instance.HttpAsyncCall(packet, false, true);
	}

	public void OnReceiveAdvance(RES_AdvanceLevelList msg)
	{
		// Forwards the advance level list unchanged to BeerParkController, which processes it.
		BeerParkController.instance.RequestAdvanceLevelListMsg(msg);
	}
}
