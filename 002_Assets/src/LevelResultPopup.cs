/*
 * Shows the end-of-level result and then the notices queued behind it. Each Set…Info call goes
 * through SetResult, which records the mode, level and outcome, fills the labels and hides the
 * medals and the reward; the bonus and event variants then show a reward. ShowResultEff uses the
 * recorded outcome for its sound, so a Set…Info call must come first; it reveals the medals one
 * every 0.4 seconds and then runs its callback. AddResultNext and CheckNextAction run the queued
 * notices one at a time. Once the queue is empty, later notices run at once.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The popup at the end of a level: clear or fail, score, medals and reward of the result
/// that GameUIControl hands it (normal, bear park, bonus, everyday and event levels), then the
/// notices queued behind it (AddResultNext), and back to the lobby.
/// </summary>
public class LevelResultPopup : LPCommonPopup
{
	public UILabel _level = null;
	public UILabel _score = null;

	[SerializeField]
	GameObject _levelClear = null;
	[SerializeField]
	GameObject _levelFail = null;

	public UISprite medalRope = null;
	public UISprite medal = null;

	[SerializeField]
	GameObject _reward = null;
	[SerializeField]
	UISprite _rewardIcon = null;
	[SerializeField]
	UILabel _rewardCount = null;

	[SerializeField]
	UIButton _nextButton = null;
	[SerializeField]
	UIButton _closeButton = null;

	public LevelRankingPanel rankPanel = null;

	// 1 : bronze, 2 : silver, 3 : gold
	static readonly string[] _medalSprites = {"tongpai", "yinpai", "jinpai"};
	static readonly string[] _medalRopeSprites = {"tongpailian", "yinpailian", "jinpailian"};

	/// <summary>
	/// Set by SetResult. Read by the result sound, the medal sound, the tutorial check and the Next
	/// button.
	/// </summary>
	GameMode _mode;
	int _levelId;
	bool _isComplete;

	// 결과 연출이 끝난 뒤 차례로 보여 줄 알림
	Queue<Action> _resultNexts = new Queue<Action>();
	/// <summary>
	/// True only after CheckNextAction finds the queue empty. SetResult and each dequeue make it
	/// false, so new notices wait.
	/// </summary>
	bool _isResultDone = false;

	public override void Awake()
	{
		base.Awake ();
		// The ranking panel is given this popup's panel.
		rankPanel._panel = panel;

		EventDelegate.Set(_nextButton.onClick, OnNextButtonClicked);
		EventDelegate.Set(_closeButton.onClick, OnClosePopupButtonClicked);
	}

	public override void OnDestroy()
	{
		base.OnDestroy ();

		_level = null;
		_score = null;
		_levelClear = null;
		_levelFail = null;
		medalRope = null;
		medal = null;
		_reward = null;
		_rewardIcon = null;
		_rewardCount = null;
		_nextButton = null;
		_closeButton = null;
		rankPanel = null;

		_resultNexts.Clear();
	}

	public void SetLevelInfo(RES_V200_PlayLevelResult info)
	{
		SetResult(GameMode.Normal, (int)info.levelId, info.isComplete, info.score);
	}

	public void SetAdvanceInfo(RES_PlayAdvanceLevelResult info)
	{
		SetResult(GameMode.BearPark, info.levelID, info.isComplete, info.score);
	}

	public void SetBonusInfo(RES_V200_BonusLevelResult info)
	{
		SetResult(GameMode.Bonus, info.levelId, info.isComplete, info.score);

		if (info.isComplete && info.rewardAmount > 0)
		{
			SetReward((CommonRewardType)info.rewardType, info.rewardAmount);
		}
	}

	public void SetEveryDayLevelInfo(RES_PlayDailyLevelLevelResult info)
	{
		SetResult(GameMode.EveryDay, info.levelId, info.isComplete, info.score);
	}

	public void SetEventInfo(RES_V200_EventLevelResult info)
	{
		SetResult(GameMode.Event, (int)info.levelId, info.isComplete, info.score);

		if (info.isComplete && info.clearRewardType != CommonRewardType.NONE && info.clearRewardAmount > 0)
		{
			SetReward(info.clearRewardType, (int)info.clearRewardAmount);
		}
	}

	void SetResult(GameMode mode, int levelId, bool isComplete, long score)
	{
		_mode = mode;
		_levelId = levelId;
		_isComplete = isComplete;
		_isResultDone = false;

		switch (mode)
		{
		case GameMode.Bonus:
			_level.text = Localization.Get("lb_stage_bounds");
			break;
		case GameMode.EveryDay:
			_level.text = Localization.Get("lb_everyday_level");
			break;
		case GameMode.BearPark:
			// Bear park shows LPCommon's beerClickedLevel, not the levelId passed in.
			_level.text = Localization.Get("lb_level_start") + LPCommon.instance.beerClickedLevel.ToString();
			break;
		default:
			_level.text = Localization.Get("lb_level_start") + levelId.ToString();
			break;
		}

		// "N0" groups thousands with no decimals, for example 1234567 as "1,234,567" in an English
		// culture.
		_score.text = score.ToString("N0");

		_levelClear.SetActive(isComplete);
		_levelFail.SetActive(!isComplete);

		// 메달은 ShowResultEff 에서 하나씩 보여 준다.
		medalRope.gameObject.SetActive(false);
		medal.gameObject.SetActive(false);

		// The bonus and event setters show the reward after this call, so SetResult has to run
		// before SetReward.
		_reward.SetActive(false);
	}

	void SetReward(CommonRewardType type, int amount)
	{
		_reward.SetActive(true);
		_rewardIcon.spriteName = ItemUtils.GetSpriteNameByRewardType(type);
		_rewardCount.text = "x" + amount.ToString();
	}

	public void ShowResultEff(int medalCount, Action next)
	{
		StartCoroutine(_showResultEff(medalCount, next));
	}

	IEnumerator _showResultEff(int medalCount, Action next)
	{
		Speaker.instance.Play(_isComplete ? SoundTags.LB_FX_MISSION_CLEAR_POPUP : SoundTags.LB_FX_MISSION_FAIL_POPUP);

		// The count is capped at the three sprites, so 5 gives 3 medals and 0 or less gives none.
		// All medals use the one sprite pair, so a later medal replaces the one before it.
		int count = Mathf.Min(medalCount, _medalSprites.Length);
		for (int i = 0; i < count; ++i)
		{
			yield return new WaitForSeconds(0.4f);

			medalRope.spriteName = _medalRopeSprites[i];
			medal.spriteName = _medalSprites[i];
			medalRope.gameObject.SetActive(true);
			medal.gameObject.SetActive(true);

			Speaker.instance.Play(_mode == GameMode.Bonus ? SoundTags.IG_FX_BONUS_MEDAL : SoundTags.IG_FX_MEDAL);
		}

		// A last 0.4-second pause comes before next, even when there are no medals.
		yield return new WaitForSeconds(0.4f);

		if (next != null)
		{
			next();
		}
	}

	/// <summary>
	/// 결과 팝업 위에 보여 줄 알림을 줄 세운다: 결과 연출이 끝났으면 바로 보여 준다.
	/// 알림이 닫힐 때 CheckNextAction 을 불러 다음 알림으로 넘어간다.
	/// </summary>
	public void AddResultNext(Action next)
	{
		if (next == null)
		{
			return;
		}

		_resultNexts.Enqueue(next);

		// Once the result has finished, a new notice starts at once; otherwise it waits in the
		// queue.
		if (_isResultDone)
		{
			CheckNextAction();
		}
	}

	public void CheckNextAction()
	{
		if (_resultNexts.Count > 0)
		{
			// The dequeued notice has to call CheckNextAction when it closes, or the queue stops.
			_isResultDone = false;
			Action next = _resultNexts.Dequeue();
			next();
			return;
		}

		_isResultDone = true;

		// The tutorial is started only for a cleared normal level, each time the queue runs empty.
		if (_isComplete && _mode == GameMode.Normal)
		{
			TutorialManager.instance.StartTutorialByOpenResultPanel(_levelId);
		}
	}

	public void ShowLevelRanking(List<FRIEND_LEVEL_SCORE_RANKINGINFO> lstFriendLevelScoreRanking, List<FRIEND_LEVEL_SCORE_RANKINGINFO> lstServerLevelScoreRanking)
	{
		// No ranking is shown while _advanceProcessState is set.
		if (LPCommon._advanceProcessState)
		{
			return;
		}

		rankPanel.gameObject.SetActive(true);
		// A null list becomes an empty one.
		rankPanel.SetPanelData(lstFriendLevelScoreRanking ?? new List<FRIEND_LEVEL_SCORE_RANKINGINFO>(),
			lstServerLevelScoreRanking ?? new List<FRIEND_LEVEL_SCORE_RANKINGINFO>(), true);
	}

	public void HideLevelRanking()
	{
		rankPanel.gameObject.SetActive(false);
	}

	/// <summary>
	/// 로비로 돌아간다 (닫기 delegate : LPPopupController.GotoLevelLobby).
	/// gotoNextLevel 이면 로비가 다음 레벨로 이동해서 레벨 시작 팝업을 연다.
	/// </summary>
	public void GoToLobby(bool gotoNextLevel)
	{
		LPCommon.instance.gotoNextLevel = gotoNextLevel;

		PopupManager.instance.HidePopup(this, false, false);
	}

	public void OnNextButtonClicked()
	{
		// Once the popup is closing, further clicks do nothing.
		if (close)
		{
			return;
		}

		NewbieDotController.Send("popup", "touch", GetName(), "next");
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);

		// Only a cleared normal or bear park level moves on; every other case returns to the lobby
		// with false.
		bool gotoNextLevel = _isComplete && (_mode == GameMode.Normal || _mode == GameMode.BearPark);
		if (gotoNextLevel)
		{
			// the level "next" opens, as a level button sets it (HorizontalLevel.OnButtonClickedLevel)
			if (_mode == GameMode.BearPark)
			{
				// Bear park moves on by beerClickedLevel, the same value its level label shows.
				LPCommon.instance.beerClickedLevel++;
			}
			else
			{
				LPCommon.instance.clickedLevel = _levelId + 1;
			}
			// The tutorial gets _levelId + 1 in both modes.
			TutorialManager.instance.NextStepByClickNextLevel(_levelId + 1);
		}

		GoToLobby(gotoNextLevel);
	}
}
