/*
 * Handles server replies for advance levels, daily tasks, chapter map rewards, friend help for
 * stage unlocks, login sync and platform info, turning each into popups, dialogs or shared state
 * on LPCommon. Most handlers check the reply's error code first, show a localized dialog or short
 * info message for known codes, and stop. OnPlayAdvancenLevelResult is different: after an error
 * message it still updates level info and shows the result popup. The chapter reward
 * receive-status map lives on LPCommon. It is replaced wholesale by
 * OnReceiveMapRewardReceiveStatus, or updated per medal and saved back to NetworkProxy storage by
 * OnReceiveMapRewardMedalReward.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using RENVIVIA;

public partial class LPPopupController : MonoBehaviour
{
	/// <summary>
	/// On success opens the advance-level main popup; otherwise maps known error codes to messages
	/// and falls back to a generic request-failed dialog.
	/// </summary>
	private void OnPlayAdvanceLevelMain(RES_PlayAdvanceLevelMain msg)
	{
		Logger.Log("OnPlayAdvanceLevelMain");
		if (msg.errorCode != 0)
		{
			switch ((LINEPOP2_ERROR_CODE)msg.errorCode)
			{
			case LINEPOP2_ERROR_CODE.ERR_NOT_ADVANCE_TIME:
				LPCommonDialog.ShowOkay(Localization.Get("lb_beerpark_serverbusy"), null);
				break;
			case LINEPOP2_ERROR_CODE.ERR_ADVANCE_LEVEL_CLEAR:
				// When the level is already cleared, confirming the dialog requests a fresh
				// advance level list for the current user, so the lobby can refresh its data.
				LPCommonDialog.ShowOkay(Localization.Get("lb_err_yly_advance_level_clear"), delegate
				{
					REQ_AdvanceLevelList reqtData = new REQ_AdvanceLevelList();
					reqtData.userNo = LPCommon.instance.user._number;
					NetworkController.instance.HttpAsyncCall(reqtData, true, false, -1L, "rest/");
				});
				break;
			default:
				LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"), null);
				break;
			}
		}
		else
		{
			this._lobbyUIControl.ShowAdvanceLevelMainPopup(msg);
		}
	}

	private void OnPlayAdvancenLevelResult(RES_PlayAdvanceLevelResult msg)
	{
		// An error here only shows a message; the steps below still run, so level info is updated
		// and the result popup is shown either way.
		if (msg.resultCode != 0)
		{
			switch ((LINEPOP2_ERROR_CODE)msg.resultCode)
			{
			case LINEPOP2_ERROR_CODE.ERR_ADVANCE_LEVEL_CLEAR:
				LPCommonDialog.ShowOkay(Localization.Get("lb_error_advance_level_clear"), null);
				break;
			case LINEPOP2_ERROR_CODE.ERR_ADVANCE_REWARD:
				LPCommonShowItems.instance.SetInfo(Localization.Get("lb_error_advance_reward"));
				break;
			default:
				LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"), null);
				break;
			}
		}
		double useTime = 0.0;
		string useItemString = string.Empty;
		if (StageControl.instance)
		{
			useItemString = StageControl.instance.GetUseItemForString();
			useTime = StageControl.instance.GetUseTime();
			Logger.Log("clearTurn = " + useTime);
		}
		bool curLevel = false;
		if (LPCommon.instance.lastLevel == msg.levelID)
		{
			curLevel = true;
		}
		// Updates the park's level info from the reply, then marks the return to the lobby and
		// clears the event-complete flag before the result popup opens.
		BeerParkController.instance.UpdateLevelInfo(msg);
		LPCommon.instance.hasCameBackLobby = true;
		LPCommon.instance.isCompleteEvent = false;
		if (msg.isComplete)
		{
			string text = ((int)(LPCommon.instance.heartCount + 1)).ToString();
			LPCommon.instance.isSelectedLevelCompleted = true;
		}
		// The delegate is set before EndProcessStep and before the popup is shown, so closing the
		// result popup leads to GotoLevelLobby.
		PopupManager.instance.GetPopup<LevelResultPopup>().SetDelegate(new Action(this.GotoLevelLobby), true);
		LPCommon.instance.EndProcessStep();
		GameUIControl.instance.ShowAdvanceLevelResultPopup(msg);
	}

	/// <summary>
	/// Does nothing on error; on success uses one brown play and updates the gift box of the level
	/// stored in LPCommon._clickAdvanceGiftBoxLevelId.
	/// </summary>
	private void OnGetAdvanceRewardResult(RES_GetAdvanceReward msg)
	{
		if (msg.errorCode != 0)
		{
			return;
		}
		LPCommon.instance.brownPlayCount--;
		BeerParkController.instance.updateGiftState(LPCommon._clickAdvanceGiftBoxLevelId, msg);
		for (int i = 0; i < msg.lstReward.Count; i++)
		{
			CommonRewardType commonRewardType = (CommonRewardType)msg.lstReward[i].rewardType;
			int rewardCount = msg.lstReward[i].rewardCount;
		}
	}

	private void OnGetDayTaskListResult(RES_DayTaskList msg)
	{
		this._lobbyUIControl.ShowDayTaskResultPopup(msg);
	}

	private void OnGetDayTaskResult(RES_GetDayTask msg)
	{
		// Any error returns before the view is updated; codes not listed show no message at all.
		if (msg.errorCode != 0)
		{
			switch ((LINEPOP2_ERROR_CODE)msg.errorCode)
			{
			case LINEPOP2_ERROR_CODE.ERR_TASK_ACTIVE_NOT_ENOUGH:
				LPCommonShowItems.instance.SetInfo(Localization.Get("lb_error_active_not_enouch"));
				break;
			case LINEPOP2_ERROR_CODE.ERR_TASK_ACTIVE_REWARD_RECEIVE:
				LPCommonShowItems.instance.SetInfo(Localization.Get("lb_error_active_reward_receive"));
				break;
			case LINEPOP2_ERROR_CODE.ERR_TASK_REWARD_RECEIVE:
				LPCommonShowItems.instance.SetInfo(Localization.Get("lb_achievement_receive_success_tip"));
				break;
			case LINEPOP2_ERROR_CODE.ERR_TASK_UNCOMPLETED:
				// An unfinished task uses a dialog for reward type 1 and a short info message for
				// any other type.
				if (msg.rewardType == 1)
				{
					LPCommonDialog.ShowOkay(Localization.Get("lb_err_dayTask_do_all_day"), null);
				}
				else
				{
					LPCommonShowItems.instance.SetInfo(Localization.Get("lb_err_dayTask_do_all"));
				}
				break;
			}
			return;
		}
		// Clears any cached completed-task name and active-reward text after a successful claim.
		if (LPCommon.instance.dayTaskCompleteName.Length > 0)
		{
			LPCommon.instance.dayTaskCompleteName = string.Empty;
		}
		if (LPCommon.instance.dayTaskActiveReward.Length > 0)
		{
			LPCommon.instance.dayTaskActiveReward = string.Empty;
		}
		for (int i = 0; i < msg.rewardList.Count; i++)
		{
			DayTaskReward dayTaskReward = msg.rewardList[i];
			CommonRewardType commonRewardType = (CommonRewardType)dayTaskReward.rewardType;
			string space = string.Empty;
			if (msg.rewardType == 1)
			{
				space = PopupManager.instance.GetPopup<DayTaskPop>().GetItemName(msg.taskId);
			}
			else if (msg.rewardType == 2)
			{
				space = "active";
			}
			else if (msg.rewardType == 3)
			{
				space = "mystery";
			}
		}
		// Refreshes the day task popup's items from the reply.
		PopupManager.instance.GetPopup<DayTaskPop>().updateItemView(msg);
	}

	private void OnFunctionOpen(RES_FunctionOpen msg)
	{
		FuncOpenHelper.instance.OpenNewFunc(msg.funcID);
	}

	/// <summary>
	/// Stores the reply, then shows the chapter reward popup for the first stage whose bonus level
	/// matches the reply's level; if no stage matches, nothing is shown.
	/// </summary>
	private void OnGetMapRewardInfo(RES_GetMapRewardInfo msg)
	{
		LPCommon.instance.curStageBonusLevelRewardInfo = msg;
		List<HorizontalStageData> listItems = HorizontalStageController.instance._listItems;
		for (int i = 0; i < listItems.Count; i++)
		{
			if (listItems[i].bonus != null && listItems[i].bonus.level == msg.level)
			{
				ChapterRewardPopup popup = PopupManager.instance.GetPopup<ChapterRewardPopup>();
				popup.SetData(msg, listItems[i]);
				PopupManager.instance.ShowPopup(popup, null, 0f, false, false);
				break;
			}
		}
	}

	private void OnReceiveMapRewardMedalReward(RES_ReceiveMapRewardMedalReward msg)
	{
		// 30201 means the chapter reward is missing and 20096 that it was already taken; any other
		// code gets an unknown-error dialog.
		if (msg.nErrCode != 0)
		{
			if (msg.nErrCode == 30201)
			{
				LPCommonDialog.ShowOkay(Localization.Get("lb_err_chapter_reward_not_exist"), null);
			}
			else if (msg.nErrCode == 20096)
			{
				LPCommonShowItems.instance.SetInfo(Localization.Get("lb_err_reward_has_accepted_before"));
			}
			else
			{
				LPCommonDialog.ShowOkay(Localization.Get("lb_err_unkonwn"), null);
			}
		}
		else
		{
			// Loads the status map from storage the first time it is needed.
			if (LPCommon.instance.chapterRewardReceiveStatusMap == null)
			{
				LPCommon.instance.chapterRewardReceiveStatusMap = NetworkProxy.instance.storage.getBonusLevelRewardStatusMap();
			}
			// Only levels already present as keys get updated. A null list is replaced by a new
			// one, a medal is added at most once and the list is kept sorted, then the whole map
			// is saved.
			if (LPCommon.instance.chapterRewardReceiveStatusMap.ContainsKey(msg.nPlayLevel))
			{
				List<byte> list = null;
				LPCommon.instance.chapterRewardReceiveStatusMap.TryGetValue(msg.nPlayLevel, out list);
				if (list == null)
				{
					list = new List<byte>();
					LPCommon.instance.chapterRewardReceiveStatusMap[msg.nPlayLevel] = list;
				}
				if (!list.Contains(msg.medal))
				{
					list.Add(msg.medal);
					list.Sort();
				}
				NetworkProxy.instance.storage.saveBonusLevelRewardStatusMap(LPCommon.instance.chapterRewardReceiveStatusMap);
			}
			// The red dots are refreshed and an open chapter reward popup is told about the medal,
			// even when the level was not in the map.
			ChapterList.instance.RedDotStatusUpdate();
			if (PopupManager.instance.IsPopupShown<ChapterRewardPopup>())
			{
				PopupManager.instance.GetPopup<ChapterRewardPopup>().OnReceiveMapRewardMedalReward(msg.nPlayLevel, msg.medal);
			}
		}
	}

	private void OnGetStageOpenFriendHelpTimes(RES_GetStageOpenFriendHelpTimes msg)
	{
		HorizontalStageData stageData = HorizontalStageController.instance.GetStageData(msg.nUnlockStage);
		// With enough friend help the chapter is unlocked with type 1 and the help cost. Otherwise
		// the previous stage's chapter popup shows the current count; for example, cost 3 and 2
		// helps opens the popup for nUnlockStage - 1 showing 2.
		if (msg.friendHelpTimes >= stageData.helpCost)
		{
			HorizontalStageController.instance.RequestUnlockChapter(1, (ushort)stageData.helpCost, msg.nUnlockStage);
		}
		else
		{
			HorizontalStageData stageData2 = HorizontalStageController.instance.GetStageData(msg.nUnlockStage - 1);
			HorizontalStageController.instance.ShowChapterPopupByIndex(stageData2.index, null).UpdateHelpTimes(msg.friendHelpTimes);
		}
	}

	private void OnGetStageOpenFriendHelpList(RES_GetStageOpenFriendHelpList msg)
	{
		AskForHelpPopup askForHelpPopup = PopupManager.instance.ShowPopup<AskForHelpPopup>(null, 0f, false, false);
		askForHelpPopup.SetData(msg);
	}

	private void OnReceiveStageOpenReqFriendHelp(RES_StageOpenReqFriendHelp msg)
	{
	}

	private void OnReceiveMapRewardReceiveStatus(RES_MapRewardReceiveStatus msg)
	{
		// Both maps are replaced by the server's values, not merged.
		LPCommon.instance.chapterRewardMap = msg.rewardMap;
		LPCommon.instance.chapterRewardReceiveStatusMap = msg.receiveStatusMap;
	}

	private void OnSyncLoginData(RES_SyncLoginData msg)
	{
		Debug.Log("OnSyncLoginData start");
		// The info button is only triggered when the network is reachable; the remaining steps run
		// either way, ending with the resource download.
		TutorialManager.instance.InitTutorialStep();
		if (NetworkProxy.isNetWorkReachable())
		{
			LobbyUIControl.instance.OnInfoButtonClicked();
		}
		this._lobbyUIControl.SetSystemCount(!LPCommon.HasModify);
		NetworkProxy.instance.storage.setIsGoodGuy(true);
		DownloadResources();
		Debug.Log("OnSyncLoginData end");
	}

	private void OnReceivePlatformInfo(RES_GetPlatformInfo msg)
	{
		AbsPlatUtils.instance.SetLoginUserInfo(msg);
	}

}
