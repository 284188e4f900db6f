/*
 * Shows one daily task row. SetInfo fills the title, progress, reward icon and counts. It then
 * shows the receive button for a completed task, or the go button for an unfinished one, hiding
 * the go button when forwardId is 0. OnClickGotoBtn closes DayTaskPop and routes by forwardId to
 * play or to a lobby screen. OnClickReceiveBtn requests the reward for a completed task. While a
 * tutorial runs, the go button only advances the tutorial to Outside_20.
 */
using UnityEngine;
using RENVIVIA;

public class DayTaskListItem : LPUIListItem
{
	[SerializeField] UILabel _title;
	[SerializeField] UISlider _progressBar;
	[SerializeField] UILabel _progressLabel;
	[SerializeField] UIWidget _foreground;
	[SerializeField] UISprite _item1;
	[SerializeField] UILabel _item1Count;
	[SerializeField] UISprite _item2;
	[SerializeField] UILabel _item2Count;
	[SerializeField] GameObject _getButton;
	[SerializeField] UIButton _doButton;

	public GameObject getButton
	{
		get
		{
			return _getButton;
		}
		set
		{
			_getButton = value;
		}
	}

	int itemId;
	TaskInfo _taskData;

	void Update()
	{
		if (_taskData == null)
			return;
		if (_taskData.isCompleted == false)
			return;

		var parentGameObject = base.gameObject.transform.parent.gameObject;
		if(parentGameObject == null)
			return;

		var pos = _getButton.transform.position;
		var pareRectPos = parentGameObject.transform.position;

		var panel = parentGameObject.GetComponent<UIPanel>();

		if(pos.y > parentGameObject.transform.position.y + panel.clipOffset.y)
		{
		}

	}

	void OnDestroy()
	{
		_title = null;
		_progressBar = null;
		_progressLabel = null;
		_foreground = null;
		_item1 = null;
		_item1Count = null;
		_item2 = null;
		_item2Count = null;
		_getButton = null;
		_doButton = null;
		_taskData = null;

	}

	public void SetInfo(TaskInfo data)
	{
		itemId = data.id;
		_taskData = data;
		_title.text = data.name;
		_progressLabel.text = string.Format("{0}/{1}", data.completeNumber, data.completeTotalNum);
		_progressBar.foregroundWidget = _foreground;
		// Uses float division, so 3 of 5 gives 0.6.
		_progressBar.value = (float)data.completeNumber / (float)data.completeTotalNum;
		
		_item1.spriteName = ItemUtils.GetSpriteNameByRewardType((CommonRewardType)data.rewardType);
		_item1Count.text = data.rewardAmount.ToString();
		// The second reward count shows data.active. Its sprite is not set here.
		_item2Count.text = data.active.ToString();
		
		_doButton.gameObject.SetActive(true);

		// At zero progress the foreground is hidden, so no fill is drawn.
		if(data.completeNumber == 0)
		{
			_foreground.gameObject.SetActive(false);
		}
		else
		{
			_foreground.gameObject.SetActive(true);
		}

		if(_taskData.isCompleted)
		{
			_getButton.gameObject.SetActive(true);
			_doButton.gameObject.SetActive(false);
		}
		else
		{
			_getButton.gameObject.SetActive(false);
			_doButton.gameObject.SetActive(true);

			// With forwardId 0 there is no destination, so the go button is disabled and hidden.
			if(_taskData.forwardId == 0)
			{
				_doButton.enabled = false;
				_doButton.gameObject.SetActive(false);
			}
		}
	}

	public void OnClickGotoBtn()
	{
		// During a tutorial, navigation is skipped entirely and only the step advances.
		if (TutorialManager.instance.isOnGoing == true)
		{
			TutorialManager.instance.NextStep(TutorialManager.TutorialStep.Outside_20, true);
			return;
		}

		if(_taskData.isCompleted == false)
		{
			DayTaskPop dayTaskPop = PopupManager.instance.GetPopup<DayTaskPop>();
			// forwardId 0 does nothing. 1 scrolls the lobby to the current level's stage. 2 to 5
			// pass the matching LobbyUIControl handler to OnCloseButtonClicked.
			if(_taskData.forwardId == 0) //Help
			{
			}
			else if(_taskData.forwardId == 1) //Play
			{
				dayTaskPop.OnCloseButtonClicked();
				int index = NewLobbyControl.instance._stageController.GetStageIndex(LPCommon.instance.curLevel);
				Logger.Log("curIndex: " + index);
				HorizontalStageController.instance.SetScrollPosition(index, LPCommon.instance.curLevel, 1000);               
			}
			else if(_taskData.forwardId == 2) //Store
			{
				dayTaskPop.OnCloseButtonClicked(LobbyUIControl.instance.OnHeartShopButtonClicked);
			}
			else if(_taskData.forwardId == 3) //Friend
			{
				dayTaskPop.OnCloseButtonClicked(LobbyUIControl.instance.OnFriendButtonClicked);
			}
			else if(_taskData.forwardId == 4) //Buy Ruby
			{
				dayTaskPop.OnCloseButtonClicked(LobbyUIControl.instance.OnRubyShopButtonClicked);
			}
			else if(_taskData.forwardId == 5) //Friend Point
			{
				dayTaskPop.OnCloseButtonClicked(LobbyUIControl.instance.OnFriendPointButtonClicked);
			}
		}
	}

	public void OnClickReceiveBtn()
	{
		if(NetworkProxy.CheckOfflineAndShowHint("offline_need_network"))
		{
			// When offline, a running tutorial is ended, and no request is sent.
			if(TutorialManager.instance.isOnGoing)
			{
				TutorialManager.instance.control.GameTutorialEnd(false, true);
			}
			return;
		}

		if(_taskData.isCompleted == true)
		{
            // The completed task's name is kept on LPCommon before the request goes out.
            LPCommon.instance.dayTaskCompleteName = _taskData.name;

			REQ_GetDayTask req = new REQ_GetDayTask();
			req.userNo = LPCommon.instance.user._number;
			// rewardType 1 together with the task id identifies the reward claim sent to the
			// server.
			req.rewardType = 1;
			req.taskId = _taskData.id;
			NetworkController.instance.HttpAsyncCall(req, true, false);

			TutorialManager.instance.NextStep(TutorialManager.TutorialStep.Outside_20, true);
		}
	}
}
