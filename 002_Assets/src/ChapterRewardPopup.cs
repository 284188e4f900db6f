/*
 * Runs the chapter reward popup. SetData counts the chapter's levels that have three medals and
 * sorts the server's three medal thresholds in ascending order. From these it sets the progress
 * bar, the three reward items and the bonus-level panel. GotoLevel reads the bar value again to
 * choose between an unfinished chapter level and the bonus level. PlayRewardLevel stores GotoLevel
 * in _closed before closing, and ShowPopup clears _closed whenever the popup opens again.
 * OnReceiveMapRewardMedalReward records a received reward in storage and refreshes the matching
 * bonus buttons and this popup's items.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using RENVIVIA;

public class ChapterRewardPopup : LPCommonPopup
	{	
		[SerializeField] UISlider _condition_progressBar;
		[SerializeField] UILabel[] _condition_gold_counts;
		[SerializeField] Transform[] _condition_gold_items;
		[SerializeField] UIWidget _condition_progressForeground;
		
		[SerializeField] UILabel _reawrdLevelDesc;
		[SerializeField] ChapterRewardItem[] _reawrdItems;
		[SerializeField] UILabel _reawrdLevelProcess1;
		[SerializeField] UILabel _reawrdLevelProcess2;
		[SerializeField] GameObject _reawrdLevelGoldCoin;
		[SerializeField] GameObject _reawrdLevelCoin;
		[SerializeField] GameObject _reawrdLevelOpenedBtn;
		[SerializeField] GameObject _reawrdLevelLockedBtn;
		
		short _level = 0;

		/// <summary>
		/// The bar width and the three marker x positions share one coordinate space. Dividing a
		/// marker's x by this width gives the slider value at which the fill reaches that marker.
		/// </summary>
		float _conditionProgressBarTotalWidth = 398.0f;
		float[] _conditionGoldItemsX = new float[]{96.0f, 235.0f, 375.0f};

		HorizontalStageData _stageData;

		public override void ShowPopup(Action completed = null, float completedDelay = 0, bool needDayRefresh = false, bool ignoreAnim = false)
		{
			base.ShowPopup(completed, completedDelay, needDayRefresh, ignoreAnim);
			// Clears any GotoLevel callback that PlayRewardLevel set during an earlier showing.
			_closed = null;
			CheckTutorial();
		}

		void CheckTutorial()
		{
			TutorialManager.instance.StartTutorial(TutorialManager.TutorialStep.Outside_10, true, TutorialControl.TutorialType.None);
		}
		
		public void Close()
		{
			base.OnClosePopupButtonClicked();
		}
		
		/// <summary>
		/// Reads indexes 0 to 2 of chapterRewardInfoKeys and chapterRewardInfo, so each must hold
		/// at least three entries.
		/// </summary>
		public void SetData(RES_GetMapRewardInfo msg, HorizontalStageData data)
		{
			_level = msg.level;
			_stageData = data;

			int currMedal = 0;
			var dic = LPCommon.instance.userStageLobbyInfo.levelPlayInfo;
			// Only levels with all three medals count. A level missing from levelPlayInfo counts
			// as not done.
			for(short i = (short)data.startLevel; i <= (short)data.endLevel; ++i)
			{
				if(dic.ContainsKey(i) && dic[i].nMedals == 3)
					currMedal++;
			}

			var rewardsInfo = new List<KeyValuePair<byte, Reward>>();
			for(int i = 0; i < 3; ++i)
			{
				rewardsInfo.Add(new KeyValuePair<byte,Reward>(msg.chapterRewardInfoKeys[i], msg.chapterRewardInfo[i]));
			}
			// After the ascending sort, rewardsInfo[2] is the largest threshold, and the loop
			// below stops at the first threshold not yet passed.
			rewardsInfo.Sort(RewardsSort);
			
			_condition_progressBar.foregroundWidget = _condition_progressForeground;
			if(currMedal >= rewardsInfo[2].Key)
			{
				_condition_progressBar.value = 1.0f;
			}
			else
			{
				for(int i = 0; i < 3; i++)
				{
					// The fill is linear within each segment between markers, not across the whole
					// bar. With keys 3, 6, 9 and 4 medals, i=1 gives part 1 and (96 + 1/3 × 139) /
					// 398 ≈ 0.358. With 2 medals, i=0 gives 2/3 × 96 / 398 ≈ 0.161.
					if(currMedal <= rewardsInfo[i].Key)
					{
						if(i == 0)
						{
							_condition_progressBar.value = (float)(currMedal) / rewardsInfo[i].Key * _conditionGoldItemsX[i] / _conditionProgressBarTotalWidth;
						}
						else
						{
							int currMedalCountInPart = currMedal - rewardsInfo[i-1].Key;
							_condition_progressBar.value = (_conditionGoldItemsX[i-1] + (float)(currMedalCountInPart) / (rewardsInfo[i].Key - rewardsInfo[i-1].Key) * (_conditionGoldItemsX[i] - _conditionGoldItemsX[i-1])) / _conditionProgressBarTotalWidth;
						}
						break;
					}
				}
			}
			// At zero medals the foreground is hidden, so no fill is drawn.
			_condition_progressForeground.gameObject.SetActive(currMedal > 0);
			
			for(int i = 0; i < 3; ++i)
			{
				var key = rewardsInfo[i].Key;
				_condition_gold_items[i].localPosition = new Vector3(_conditionGoldItemsX[i], 4.0f, 0);

				// Status 0 means the threshold is not reached, 1 means reached but the key is
				// absent from chapterRewardGot, and 2 means reached and listed there.
				var status = 0;
				if(currMedal >= key)
				{
					if(msg.chapterRewardGot.Contains(rewardsInfo[i].Key))
						status = 2;
					else
						status = 1;
				}
				_condition_gold_counts[i].text = rewardsInfo[i].Key.ToString();
				_reawrdItems[i].SetData(_level, rewardsInfo[i].Key, status, rewardsInfo[i].Value.rewardType, rewardsInfo[i].Value.rewardAmount);
			}

			// Only a full bar, meaning all three thresholds are met, shows the coin icon and the
			// bonus progress label. Otherwise the chapter medal label and the gold coin show.
			_reawrdLevelGoldCoin.SetActive(_condition_progressBar.value < 1);
			_reawrdLevelCoin.SetActive(_condition_progressBar.value >= 1);

			_reawrdLevelProcess1.gameObject.SetActive(_condition_progressBar.value >= 1);
			_reawrdLevelProcess2.gameObject.SetActive(_condition_progressBar.value < 1);
			
			_reawrdLevelOpenedBtn.SetActive(true);
			_reawrdLevelLockedBtn.SetActive(false);

			if(_condition_progressBar.value < 1)
			{
				_reawrdLevelDesc.text = Localization.Get("lb_bonusLevel_unlock_condition");
			}
			else
			{
				_reawrdLevelDesc.text = Localization.Get("lb_bonusLevel_unlocked");
			}

			// Before the bonus level's first pass, the label shows first-pass progress as 0 of 1.
			// After it, the label shows daily passes against daily reward times. Once passes reach
			// that limit, the label is emptied and the coin hidden.
			if(msg.bonusLevelIsFirstPass)
			{
				if(msg.bonusLevelDailyPassTimes >= msg.bonusLevelDailyRewardTimes)
				{
					_reawrdLevelProcess1.text = string.Empty;
					_reawrdLevelCoin.SetActive(false);
				}
				else
				{
					int processCurr = msg.bonusLevelDailyPassTimes;
					int processMax = msg.bonusLevelDailyRewardTimes;
					if(processCurr < processMax)
						_reawrdLevelProcess1.text = string.Format(Localization.Get("lb_bonusLevel_challenge_process"), processCurr, processMax);
					else
						_reawrdLevelProcess1.text = string.Format(Localization.Get("lb_bonusLevel_challenge_process_finish"), processCurr, processMax);
				}
			}
			else
			{
				_reawrdLevelProcess1.text = string.Format(Localization.Get("lb_bonusLevel_first_pass_process"), 0, 1);
			}
			_reawrdLevelProcess2.text = string.Format(Localization.Get("lb_chapter_process_long"), currMedal, data.levelCount);
		}
		
		/// <summary>
		/// Orders pairs by medal threshold in ascending order. Equal thresholds compare as 0.
		/// </summary>
		int RewardsSort(KeyValuePair<byte, Reward> a, KeyValuePair<byte, Reward> b)
		{
			if (a.Key > b.Key)
			{
				return 1;
			}
			else if (a.Key < b.Key)
			{
				return -1;
			}
			return 0;
		}
		
		public void Help()
		{
			NewbieDotController.Send("popup", "touch", GetName(), "help");
			PopupManager.instance.ShowPopup<RewardChapterDescPopup>();
		}

		public void PlayRewardLevel()
		{
			NewbieDotController.Send("popup", "touch", GetName(), "play");
			// GotoLevel is kept as the close callback, so navigation waits until Close has been
			// requested.
			_closed = GotoLevel;
			Close();
		}

		private void GotoLevel()
		{
			// If the bar is not full, the player goes to the first chapter level lacking three
			// medals, and nothing happens if every level has them. If the bar is full, the player
			// goes to the bonus level _level.
			if(_condition_progressBar.value < 1)
			{
				var dic = LPCommon.instance.userStageLobbyInfo.levelPlayInfo;
				for(int i = _stageData.startLevel; i <= _stageData.endLevel; ++i)
				{
					if(!dic.ContainsKey((short)i) || dic[(short)i].nMedals < 3)
					{
						HorizontalStageController.instance.GoToPosition(_stageData.index, i);
						LPPopupController.instance.GotoLevel(i);
						break;
					}
				}
			}
			else
			{
				HorizontalStageController.instance.GoToPosition(_stageData.index, _level, 0);
				LPPopupController.instance.GotoLevel(_level);
			}
		}

		public void OnReceiveMapRewardMedalReward(short nPlayLevel, byte medal)
		{
			// The status map is loaded from storage only when LPCommon does not already hold one.
			if(LPCommon.instance.chapterRewardReceiveStatusMap == null)
			{
				LPCommon.instance.chapterRewardReceiveStatusMap 
					= NetworkProxy.instance.storage.getBonusLevelRewardStatusMap();
			}
			List<byte> medalList = null;
			LPCommon.instance.chapterRewardReceiveStatusMap.TryGetValue(nPlayLevel, out medalList);
			if(null == medalList)
			{
				medalList = new List<byte>();
				LPCommon.instance.chapterRewardReceiveStatusMap[nPlayLevel] = medalList;
			}
			// Each level's medal list is kept sorted and the whole map is saved after every
			// addition.
			medalList.Add(medal);
			medalList.Sort();
			NetworkProxy.instance.storage.saveBonusLevelRewardStatusMap(LPCommon.instance.chapterRewardReceiveStatusMap);

			// Only stages in the scroll list with this chapter's index get their bonus button
			// refreshed.
			foreach(HorizontalStage stageData in HorizontalStageController.instance._scroll.mList)
			{
				if(stageData.GetStageData().index == _stageData.index)
				{
					var bonusButton = stageData.GetBonusButton();
					if(bonusButton)
						bonusButton.UpdateStatus();
				}
			}

			// Items change only when the reward belongs to this popup's level. The item is found
			// by matching its goldCount to the received medal threshold, and the search stops at
			// the first match.
			if(nPlayLevel == _level)
			{
				for(int i = 0; i < 3; ++i)
				{
					if(_reawrdItems[i].goldCount == medal)
					{
						_reawrdItems[i].SetStatus(2);
						break;
					}
				}
			}
		}
	}
