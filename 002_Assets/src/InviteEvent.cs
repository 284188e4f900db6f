/*
 * Fills a progress panel for an invitation event from either a promotion record or a wake-up event
 * response, and shows at most three reward milestones. Each Set…Info method first resets the
 * counters and the goal list, then collects every goal, keeping the largest as the bar's total. It
 * then fills up to three slots through SetAchiveInfo and finally refreshes the bar with
 * UpdateProgress. Slot positions along the bar depend on totalGoalCnt, so the goals must be
 * collected before any slot is filled.
 */
using UnityEngine;
using System.Collections.Generic;

public class InviteEvent : MonoBehaviour 
{
	public UISlider _progress;
	public GameObject _progressBar;
	public UILabel _progressLabel;
	public UILabel _eventDesc;
	public UILabel[] _rewardCnt = null;
	public UILabel[] _inviteGoalCnt = null;
	public GameObject[] _rewardPoint = null;
	public UISprite[] _rewardIcon = null;
	
	/// <summary>
	/// Bar length in local units, used to place each milestone marker in proportion to its goal.
	/// </summary>
	private const int PROGRESS_WIDTH = 420;
	private int curAchiveCnt = 0;
	private int totalGoalCnt = 0;
	private List<int> _lstGoalCnt = new List<int>();
	
	/// <summary>
	/// Drops references to the wired widgets and the goal list when the object is destroyed.
	/// </summary>
	void OnDestroy()
	{
		 _progress = null;
		_progressBar = null;
		_progressLabel = null;
		_eventDesc = null;
		for(int i = 0; i < _rewardCnt.Length; i++)
		{
			_rewardCnt[i] = null;
		}
		for(int i = 0; i < _inviteGoalCnt.Length; i++)
		{
			_inviteGoalCnt[i] = null;
		}
		for(int i = 0; i < _rewardPoint.Length;i++)
		{
			_rewardPoint[i] = null;
		}
		for(int i = 0; i < _rewardIcon.Length; i ++)
		{
			_rewardIcon[i] = null;
		}
		_lstGoalCnt.Clear();
		_lstGoalCnt = null;
	}
	/// <summary>
	/// The largest nGoal becomes the bar's total and the largest nAchive becomes the current count,
	/// so the records may arrive in any order.
	/// </summary>
	public void SetEventInfo(COMMON_PROMOTION_MASTER eventInfo)
	{
		curAchiveCnt = 0;
		totalGoalCnt = 0;
		_lstGoalCnt.Clear();
		foreach(COMMON_PROMOTION_ACHIVEMENT reward in eventInfo.evtAchiveReward)
		{
			Logger.Log("reward.nGoal = " + reward.nGoal);
			_lstGoalCnt.Add((int)reward.nGoal);
			if(totalGoalCnt < (int)reward.nGoal)
				totalGoalCnt = (int)reward.nGoal;
			if(curAchiveCnt < (int)reward.nAchive)
				curAchiveCnt = (int)reward.nAchive;
		}
		int index = 0;
		// Only the first three records get a slot, passed by position so SetAchiveInfo needs no
		// goal lookup.
		foreach(COMMON_PROMOTION_ACHIVEMENT reward in eventInfo.evtAchiveReward)
		{
			UpdateAchiveInfo(reward, index);
			index ++;
			if(index == 3)
				break;
		}
		
		_eventDesc.text = Localization.Get("lb_event_invite");

		UpdateProgress();
	}
	public void UpdateProgress()
	{
		_progress.value = ((float)curAchiveCnt)/(float)totalGoalCnt;
		// The filled part of the bar is hidden while nothing has been achieved.
		_progressBar.SetActive(_progress.value == 0 ? false : true);
		// The count is capped at the total, so 7 achieved against a largest goal of 5 reads "5/5"
		// while the slider value goes past 1.
		_progressLabel.text = Mathf.Min(curAchiveCnt, totalGoalCnt) + "/" + totalGoalCnt;
	}
	/// <summary>
	/// Fills one slot and raises curAchiveCnt if this record reports more, but never lowers it,
	/// then redraws the bar.
	/// </summary>
	public void UpdateAchiveInfo(COMMON_PROMOTION_ACHIVEMENT reward, int index = -1)
	{
		Logger.Log("reward type = " + reward.nCommonRewardType + " goalcnt = " + reward.nGoal + " reward.nAchive = " + reward.nAchive + " curAchiveCnt = " + curAchiveCnt);
		SetAchiveInfo(reward.nCommonRewardType,(int) reward.nRewardAmount, (int)reward.nGoal, index);
		if(curAchiveCnt < reward.nAchive)
			curAchiveCnt = (int)reward.nAchive;
		UpdateProgress();
	}
	/// <summary>
	/// Reward types without a case here get an empty sprite name.
	/// </summary>
	public string GetRewardSpriteName(CommonRewardType rewardType)
	{
		string spriteName = string.Empty;
		switch(rewardType)
		{
		case CommonRewardType.CRT_ADDMOVE_THREE:
			spriteName =  "lobby_item_move3_clearreward";
			break;
		case CommonRewardType.CRT_ADDMOVE_FIVE:
			spriteName =  "lobby_item_move5_clearreward";
			break;
		case CommonRewardType.CRT_MIX_BALL: 
			spriteName = "lobby_item_mixball_clearreward";
			break;
		case CommonRewardType.CRT_HAMMER: 
			spriteName =  "lobby_item_hammer_clearreward";
			break;
		case CommonRewardType.CRT_MAGICSTICK: 
			spriteName =  "lobby_item_magicstick_clearreward";
			break;
		case CommonRewardType.CRT_RAINBOW_BALL: 
			spriteName =  "lobby_item_rainbow_clearreward";
			break;
		case CommonRewardType.CRT_REFRESH: 
			spriteName =  "lobby_item_refresh_clearreward";
			break;
		case CommonRewardType.CRT_RUBY: 
			spriteName =  "lobby_item_ruby_clearreward";
			break;
		case CommonRewardType.CRT_HEART:
			spriteName =  "lobby_item_heart_clearreward";
			break;
		case CommonRewardType.CRT_TIMEBASE_FREEHEART_1HOUR:
			spriteName = "lobby_item_heart1hour_clearreward";
			break;
		case CommonRewardType.CRT_TIMEBASE_FREEHEART_2HOUR:
			spriteName = "lobby_item_heart2hour_clearreward";
			break;
		case CommonRewardType.CRT_FRIEND_COIN:
			spriteName =  "lobby_item_coin_clearreward";
			break;
		case CommonRewardType.CRT_MAGIC_HAND:
			spriteName =  "lobby_item_magicglove_clearreward";
			break;
		case CommonRewardType.CRT_BOMB_TRIGGER:
			spriteName =  "lobby_item_bombswitch_clearreward";
			break;
		case CommonRewardType.CRT_MOVE_BUFF_FREE_1HOUR:
			spriteName =  "BuffMove1h_S";
			break;
		case CommonRewardType.CRT_MOVE_BUFF_FREE_2HOUR:
			spriteName =  "BuffMove2h_S";
			break;
		}
		return spriteName;
	}
	/// <summary>
	/// Goals come from the dictionary keys in enumeration order, and the current count comes from
	/// currentInviteCount rather than from the reward records.
	/// </summary>
	public void SetWakeUpEventInfo(RES_V170_WakeUpFriendsEventInfo info)
	{
		curAchiveCnt = 0;
		totalGoalCnt = 0;
		_lstGoalCnt.Clear();
		foreach(uint goal in info.rewardOfGoals.Keys)
		{
			Logger.Log("goal = " + goal);
			_lstGoalCnt.Add((int)goal);
			if(totalGoalCnt < (int)goal)
				totalGoalCnt = (int)goal;
		}
		curAchiveCnt = (int)info.currentInviteCount;
		
		int index = 0;
		
		foreach(int goalCnt in _lstGoalCnt)
		{
			// The key is cast back to uint to fetch this goal's reward, and the slot index is its
			// position in _lstGoalCnt.
			UpdateAchiveInfo(info.rewardOfGoals[(uint)goalCnt], goalCnt, index);
			index ++;
			if(index == 3)
				break;
		}
		
		_eventDesc.text = Localization.Get("lb_event_wakeup_desc");
		
		UpdateProgress();
	}
	/// <summary>
	/// Unlike the promotion overload, this one leaves curAchiveCnt and the bar unchanged.
	/// </summary>
	public void UpdateAchiveInfo(RENVIVIAFixedReward reward, int goalCnt, int index = -1)
	{
		Logger.Log("reward type = " + reward.type + " goalcnt = " + goalCnt + " reward.nAchive = ");
		SetAchiveInfo(reward.type, reward.amount, goalCnt, index);
	}
	/// <summary>
	/// Sets the count without redrawing, so UpdateProgress must be called afterwards to show it.
	/// </summary>
	public void SetCurAchiveCount(int count)
	{
		curAchiveCnt = count;
	}
	/// <summary>
	/// With index -1, the slot is the position of the first matching goal in _lstGoalCnt. Indexes
	/// outside 0–2, including an unmatched goal, are ignored because only three slots exist.
	/// </summary>
	private void SetAchiveInfo(CommonRewardType type, int rewardAmount, int goalCnt, int index = -1)
	{
		if(index == -1)
		{
			for(int i = 0; i < _lstGoalCnt.Count; i++)
			{
				if(_lstGoalCnt[i] == goalCnt)
				{
					index = i;
					break;
				}
			}
		}
		Logger.Log("UpdateAchiveInfo index = " + index);
		if(index <0 || index>2)
			return;
		_rewardCnt[index].text = rewardAmount.ToString();
		
		// Resizing the label here updates its width, which the icon offset below reads.
		_rewardCnt[index].MakePixelPerfect();
		_inviteGoalCnt[index].text = goalCnt + Localization.Get("lb_event_friend_invite");
		
		_rewardIcon[index].spriteName = GetRewardSpriteName(type);
		
		Vector3 pos = _rewardPoint[index].transform.localPosition;
		// The largest goal is pinned near the bar's end. Other goals are placed in proportion, for
		// example goal 5 of total 10 gives 420/10*5+5 = 215.
		if(totalGoalCnt == goalCnt)
			pos.x = 415;
		else
			pos.x = (PROGRESS_WIDTH/(float)totalGoalCnt) * goalCnt + 5;
		_rewardPoint[index].transform.localPosition = pos;
		
		pos = _rewardIcon[index].transform.localPosition;
		// Moves the icon left by half the amount label's width, so the pair sits side by side.
		pos.x = -_rewardCnt[index].width/2f;
		
		_rewardIcon[index].transform.localPosition = pos;
	}
}
