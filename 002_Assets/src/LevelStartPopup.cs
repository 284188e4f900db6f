/*
 * Shows the pre-level popup: the level title, the mission goal for the level, the earned medal,
 * three booster toggles and the heart cost on the start button, then starts the level. The caller
 * runs InitPopup to pick the background, title and button layout. SetInfo then stores the
 * inventory dictionary into LPCommon.instance._dicInventory, records curLevel and lays out the
 * mission panel, in that order, because SetInventory, SelectItem and the play path all read those
 * two shared values. Booster choices build up in _equipItems, which sendPlayMsg and
 * SendEveryDayPlayMsg send to the server. _isCanClick gates every button; the play path clears it
 * and re-enables it two seconds later through Invoke.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;
using Calvirix;

public class LevelStartPopup : LPCommonPopup
{
	[SerializeField]
	GameObject _itemHeartContainer = null;
	[SerializeField]
	GameObject _heartContainer = null;
	[SerializeField]
	GameObject _heartPZD = null;
	[SerializeField]
	GameObject _bottle = null;
	public GameObject _useHeart = null;
	public GameObject _useHeartBg = null;
	
	public UILabel _level = null;
	
	public UISprite[] _items = null;
	[SerializeField]
	GameObject[] _itemEffects = null;
	
	public UISprite[] _events = null;
	
	public UIButton[] _itemButton = null;
	public UIToggle[] _itemToggle = null;
	
	[SerializeField]
	GameObject[] _itemDisable = null;
	
	public UILabel[] _InventoryCnt = null;
	
	public UILabel[] _freeCnt = null;
	
	/// <summary>
	/// Sprite name that the hyper mission layout uses for the L, T and X bomb icons.
	/// </summary>
	public static string ltx = "block_08_triangle";
	public UISprite[] _normalBlock = null;
	public UISprite[] _friends = null;
	
	public Animation[] _selectItemAni = null;
	public Animation[] _selectItemLight = null;
	
	public GameObject _rankingListItem = null;
	public LevelRankingPanel rankPanel = null;
	
	public GameObject _conditions = null;
	public UILabel _goalScore = null;
	public UILabel _clearJelly = null;
	public UILabel _moveCake = null;
	public UILabel _clearBlock = null;
	
	public UILabel _clearHyper = null;
	/// <summary>
	/// Ten x offsets grouped by how many entries are shown: index 0 for one entry, 1–2 for two, 3–5
	/// for three and 6–9 for four. SetClearLevelCondition adds a start offset of 0, 1, 3 or 6 to
	/// the entry index, so three blocks land at -106, 0 and 106.
	/// </summary>
	float[] _clearBlockPos = {0, -60f, 60f, -106f, 0f, 106f, -133f, -45f, 45f, 133f};
	/// <summary>
	/// Uses the same grouping and start offsets as _clearBlockPos, applied to the spawned hyper
	/// icons.
	/// </summary>
	float[] _clearHyperPos = {0, -60f, 60f, -106f, 0f, 106f, -133f, -45f, 45f, 133f};
	
	public UILabel _clearEgg = null;
	/// <summary>
	/// Friend x positions when the egg mission lists two entries; three entries use _eggBlockPosX3
	/// and a single entry sits at x = 0.
	/// </summary>
	float[] _eggBlockPosX2 = {-55f, 55f};
	float[] _eggBlockPosX3 = {-117f, 0f, 117f};
	
	public UILabel _clearThief = null;
	public UILabel _clearBoss = null;
	public UILabel _collect = null;
	public UILabel _openInfo = null;
	
	#region Hyper
	public GameObject _hyper = null;
	public GameObject _hyperCombi = null;
	public GameObject _hyper_threeBomb = null;
	#endregion
	
	#region animation
	public Animation[] _appearAni = null;
	/// <summary>
	/// Indexed by the integer value of MissionType, and each entry is a one-based actor number.
	/// RandomActorIcon shows _actors[entry - 1], so the nine entries cover mission values 0 to 8. A
	/// larger value throws IndexOutOfRangeException.
	/// </summary>
	int[] _anims = {1, 2, 3, 3, 1, 3, 1, 2, 3};
	
	public GameObject _numberTitle = null;
	
	public Animation playBtnAnim = null;
	public Transform playBtnLabel = null;

	public UISprite medalRope = null;
	public UISprite medal = null;
	public GameObject medalBg = null;
	
	[SerializeField]
	GameObject[] _actors = null;
	#endregion
	
	/// <summary>
	/// Booster types equipped for the level now shown. SetInfo keeps them when the same level is
	/// opened again and clears them when the level changes. Duplicates are never added.
	/// </summary>
	List<CommonRewardType> _equipItems = new List<CommonRewardType>();
	[SerializeField]
	UIPanel _conditionPanel = null;
	[SerializeField]
	UIPanel _actorPanel = null;
	
	[SerializeField]
	GameObject[] _bgSpriteObj = null;
	
	[SerializeField]
	UISprite[] _countSprites = null;
	
	/// <summary>
	/// Level from which booster glow effects can show; SetItemEffectStatus compares curLevel
	/// against it.
	/// </summary>
	int greenLevel = 17;
	
	/// <summary>
	/// Level currently shown. Awake sets it to 0 and SetInfo assigns it. The free-stage checks and
	/// the level start request read it.
	/// </summary>
	SecInt curLevel;
	/// <summary>
	/// Set when no mission data is found for the level; OnPlayButtonClicked refuses to start while
	/// it is true.
	/// </summary>
	bool isLoadingFailed;
	/// <summary>
	/// Booster type remembered by RequestItemForStartUp so that ShowLevelStartItemBuyPopup can
	/// later find its shop entry.
	/// </summary>
	CommonRewardType CurItemType;
	/// <summary>
	/// Gates the buttons. Play clears it, and Invoke("EnableStartButton", 2f) restores it;
	/// InitPopup and the close path restore it at once.
	/// </summary>
	bool _isCanClick = true;
	
	GameMode _mode;
	public GameMode mode
	{
		// Besides storing the mode, the setter shows the medal and its background only for Normal
		// and BearPark levels and hides them for every other mode.
		set
		{
			_mode = value;
			switch(value)
			{
			case GameMode.Normal:
			case GameMode.BearPark:
				medal.gameObject.SetActive(true);
				medalBg.gameObject.SetActive(true);
				break;
			default:
				medal.gameObject.SetActive(false);
				medalBg.gameObject.SetActive(false);
				break;
			}
		}
		
		get { return _mode; }
	}
	
	public override void Awake()
	{
		base.Awake ();
		// Starting at 0 means the first SetInfo call for any real level counts as a level change,
		// so it clears the equipped list and the toggles.
		curLevel = new SecInt (0);
		rankPanel._panel = panel;
		// The ranking panel starts at zero scale and shares this popup's panel reference.
		rankPanel.transform.localScale = Vector3.zero;
	}
	
	public override void OnDestroy()
	{
		base.OnDestroy ();
		if (LobbyUIControl.instance != null) {
			// Releases the heart display lock that the offline heart-item path in
			// OnPlayButtonClicked sets.
			LobbyUIControl.instance.isLockHeartShow = false;
		}
		
		_itemHeartContainer = null;
		_heartContainer = null;
		_heartPZD = null;
		_bottle = null;
		
		_level = null;
		
		_goalScore = null;
		_clearJelly = null;
		_moveCake = null;
		_clearBlock = null;
		_clearHyper = null;
		_clearEgg = null;
		_clearThief = null;
		_clearBoss = null;
		_collect = null;
		
		#region Hyper
		_hyper = null;
		_hyperCombi = null;
		_hyper_threeBomb = null;
		#endregion
		_rankingListItem = null;
		_conditions = null;
		_openInfo = null;
		
		_numberTitle = null;
		
		for(int index = 0; index < _itemEffects.Length; ++index)
		{
			_itemEffects[index] = null;
		}
		
		for(int i = 0; i < _items.Length; i++)
		{
			_items[i] = null;
		}
		
		for(int i=0; i<_events.Length; i++)
		{
			_events[i] = null;
		}
		
		for(int i=0;i<_InventoryCnt.Length; ++i)
		{
			_InventoryCnt[i] = null;
		}

		for(int i=0;i<_freeCnt.Length; ++i)
		{
			_freeCnt[i] = null;
		}

		for(int i=0; i<_normalBlock.Length; ++i)
		{
			_normalBlock[i] = null;
		}
		
		for(int i = 0; i<_friends.Length; ++i)
		{
			_friends[i] = null;
		}
		
		for(int i=0; i<_selectItemAni.Length; ++i)
		{
			_selectItemAni[i] = null;
		}

		for(int i=0; i<_selectItemLight.Length; ++i)
		{
			_selectItemLight[i] = null;
		}

		for(int i=0; i<_appearAni.Length; ++i)
		{
			_appearAni[i] = null;
		}
		
		for(int i = 0; i < _itemToggle.Length; ++i)
		{
			_itemToggle[i] = null;
		}
		
		for(int i=0; i<_itemButton.Length; ++i)
		{
			_itemButton[i] = null;
		}
		
		for(int k = 0; k < _itemDisable.Length; ++k)
		{
			_itemDisable[k] = null;
		}
		
		// The list is cleared and dropped, so any later call on this instance that touches
		// _equipItems throws.
		_equipItems.Clear();
		_equipItems = null;
		
		for(int i = 0; i < _actors.Length; ++i)
		{
			_actors[i] = null;
		}
		
		for (int i = 0; i < _bgSpriteObj.Length; ++i) {
			_bgSpriteObj [i] = null;
		}
	}

	public void InitPopup(int level)
	{
		// Two alternative backgrounds: with the advance panel showing, the second background is
		// used and the ranking panel is hidden.
		if( LPCommon._advancePanelIsShow )
		{
			_bgSpriteObj[0].SetActive( false );
			_bgSpriteObj[1].SetActive( true );
			rankPanel.transform.gameObject.SetActive(false);
		}
		else
		{
			_bgSpriteObj[0].SetActive( true );
			_bgSpriteObj[1].SetActive( false );
			rankPanel.transform.gameObject.SetActive(true);
		}
	#region Description
		EnableStartButton ();
		// The object is switched on for the refresh steps and switched off again at the end, so
		// InitPopup always leaves the popup inactive; showing it is left to the caller.
		gameObject.SetActive(true);
		
		Vector3 vectorInit = _conditions.transform.localPosition;
		// Moves the mission panel off to x = 1000; SetClearLevelCondition moves it back to x = 0
		// when SetInfo runs for the level.
		vectorInit.x = 1000;
		_conditions.transform.localPosition = vectorInit;
		
		// Assigning through the property also updates medal visibility for the new mode.
		mode = LPCommon.instance.GetGameModeByLevel(level);
		
		// Only EveryDay passes true to RefreshStartBtn, which hides the heart cost.
		// RefreshDescription has an empty body, so the Bonus, Event and EveryDay calls to it
		// change nothing.
		switch(mode)
		{
		case GameMode.Normal:
			RefreshTitle(level);
			RefreshStartBtn(false);
			break;
		case GameMode.Bonus:
			RefreshTitle(level);
			RefreshDescription();
			RefreshStartBtn(false);
			break;
		case GameMode.Event:
			RefreshTitle(level);
			RefreshDescription();
			RefreshStartBtn(false);
			break;
		case GameMode.EveryDay:
			RefreshTitle(level);
			RefreshDescription();
			RefreshStartBtn(true);
			break;
		case GameMode.BearPark:
			RefreshTitle(level);
			RefreshStartBtn(false);
			break;
		default:
			break;
		}
		
	#endregion
		
		gameObject.SetActive(false);
		
		_useHeart.SetActive(false);
	}
	
	public void ShowBottle()
	{
		StartCoroutine(_showBottleScale());
	}
	
	IEnumerator _showBottleScale()
	{
		// The bottle starts at zero scale and overshoots to 1.3 over 0.3 seconds. It settles back
		// to 1.0 in 0.1 seconds once the wait, which matches the first tween's length, has passed.
		_bottle.transform.localScale = Vector3.zero;
		_bottle.SetActive(true);
		iTween.ScaleTo(_bottle, iTween.Hash("scale", new Vector3(1.3f, 1.3f, 1.3f), "time", 0.3f, "easetype", iTween.EaseType.easeInOutBack));
		
		yield return new WaitForSeconds(0.3f);
		
		iTween.ScaleTo(_bottle, iTween.Hash("scale", new Vector3(1.0f, 1.0f, 1.0f), "time", 0.1f, "easetype", iTween.EaseType.linear));
	}
	
	public void RefreshStartBtn(bool isShow)
	{
		// true centres the play label and hides every heart element. false shifts the label 20
		// units left to leave room for a heart icon.
		if(isShow)
		{
			_itemHeartContainer.SetActive(false);
			_heartContainer.SetActive(false);
			_useHeartBg.SetActive(false);
			playBtnLabel.localPosition = Vector3.zero;
		}
		else
		{
			playBtnLabel.localPosition = new Vector3(-20, 0, 0);
			USER_ITEM item = LPCommon.instance.GetBagItem(CommonRewardType.CRT_HEART);
			
			// The heart-item container replaces the normal heart display only when the player has
			// no hearts, time-based hearts are off and the bag holds at least one heart item. For
			// example, 0 hearts and 2 bag items shows the item container and hides the bottle.
			if(LPCommon.instance.heartCount <= 0 && !LPCommon.instance.isTimeBaseHeartEnabled && item.nRemainCount > 0)
			{
				_itemHeartContainer.SetActive(true);
				_heartContainer.SetActive(false);
				_bottle.SetActive(false);
			}
			else
			{
				_itemHeartContainer.SetActive(false);
				_heartContainer.SetActive(true);
				_useHeartBg.SetActive(true);
			}
		}
	}
	
	public void RefreshTitle(int index)
	{
		// In advance process state the number comes from beerClickedLevel instead of the index
		// argument.
		if (LPCommon._advanceProcessState) {
			_level.text = Localization.Get("lb_level_start") + LPCommon.instance.beerClickedLevel.ToString ();
		} else {
			_level.text = Localization.Get ("lb_level_start") + index.ToString ();
		}
		Vector3 v = Vector3.zero;
		// Bonus and EveryDay replace the whole title with a fixed string, and BearPark always
		// shows beerClickedLevel. Normal and Event keep the text built above.
		switch (mode) {
			case GameMode.Normal:
				break;
			case GameMode.Bonus:
				_level.text = Localization.Get("lb_stage_bounds");
				break;
			case GameMode.Event:
				break;
			case GameMode.EveryDay:
				_level.text = Localization.Get("lb_everyday_level");
				break;
			case GameMode.BearPark:
				_level.text = Localization.Get("lb_level_start") + LPCommon.instance.beerClickedLevel.ToString ();
				break;
			default:
				break;
		}
	}
	
	public void RefreshDescription()
	{
	}
	
	public int GetTutorialIndex(int level)
	{
		// Converts the one-based level to the zero-based index that LPCommon expects; level 1 asks
		// for index 0.
		return LPCommon.instance.GetTutorialIndex(level - 1);
	}

	public void ChangeDepth()
	{
		// Stacks the actor panel one above the popup panel and the condition panel one above that.
		// Call it after the popup's own depth has been assigned, or the offsets are taken from the
		// old depth.
		_actorPanel.depth = panel.depth + 1;
		_conditionPanel.depth = panel.depth + 2;
	}
	
	public void SetInfo(int level, Dictionary<CommonRewardType, USER_ITEM> lstUserItem)
	{
		// 레벨을 입력하면 다음 순서대로 셋팅한다.
		// 미션 조건 가져옴
		// 인벤토리 가져옴
		// 버튼 상황 조건
		if((int)curLevel != level)
		{
			_equipItems.Clear();
		}
		
		int tutorial = 1;
		// The flag is 1 below LPCommon.StartPanelItemOpenLevel and -1 at or above it. For example,
		// with an open level of 7, level 6 gets 1: its buttons are disabled and the inactive
		// sprites are shown.
		if(level >= LPCommon.StartPanelItemOpenLevel)
		{
			tutorial = -1;
		}
		Logger.Log("tutorial = "+tutorial);
		
		for(int index = 0; index < _itemButton.Length; ++index)
		{
			_itemButton[index].isEnabled = tutorial == -1;
		}
		
		for(int i = 0; i < _items.Length; i++)
		{
			if((int)curLevel != level)
			{
				_items[i].transform.parent.GetComponent<UIToggle>().value = false;
			}
		}

		if (tutorial == -1)
		{
			_items[0].spriteName = "move3";
			_items[1].spriteName = "rainbow";
			_items[2].spriteName = "mixball";
		}
		else
		{
			_items[0].spriteName = "move3_inactive";
			_items[1].spriteName = "rainbow_inactive";
			_items[2].spriteName = "mixball_inactive";
		}

		Logger.Log("lstUserItem.Keys count = "+lstUserItem.Keys.Count);
		foreach(CommonRewardType type in lstUserItem.Keys)
		{
			Logger.Log("SetInfo  lstUserItem item = "+type+" count = "+lstUserItem[type].nRemainCount);
		}

		// The popup keeps a reference to the caller's dictionary, and SetInventory, SelectItem and
		// the play path read and write it through LPCommon.
		LPCommon.instance._dicInventory = lstUserItem;

		// Runs before curLevel is updated, so it must take the level from its parameter. It also
		// sets isLoadingFailed.
		SetClearLevelCondition(level);
		// When items are locked, the hint text receives StartPanelItemOpenLevel through
		// string.Format.
		_openInfo.text = tutorial == -1 ? Localization.Get("lb_levelstart_select_booster") : string.Format(Localization.Get("lb_level_useitem_info"), LPCommon.StartPanelItemOpenLevel);
		
		// Must come before SetInventory below, which uses curLevel for the free-stage and glow
		// checks.
		curLevel = (SecInt)level;
		GameMode mode = LPCommon.instance.GetGameModeByLevel(level);
		// The first branch covers each item slot and hides the toggles; the second uncovers the
		// slots and shows the toggles.
		if (tutorial == 1 && !LPCommon.instance.isFreeStageLevel ((int)curLevel) && mode == GameMode.Normal && mode == GameMode.BearPark)
		{
			// 튜토리얼이면 버튼 아이템 비활성화
			for (int k = 0; k < _itemDisable.Length; ++k)
			{
				_itemDisable[k].SetActive(true);
			}
			
			for(int i = 0; i < _itemToggle.Length; ++i)
			{
				_itemToggle[i].gameObject.SetActive(false);
			}
		}
		else
		{
			for (int k = 0; k < _itemDisable.Length; ++k)
			{
				_itemDisable[k].SetActive(false);
			}
			
			for(int i = 0; i < _itemToggle.Length; ++i)
			{
				_itemToggle[i].gameObject.SetActive(true);
			}
		}
		
		// With bInit true, each booster already toggled on is equipped again without a sound,
		// which restores selections kept from an earlier opening of the same level.
		SetInventory(true);
		
		// The level number is cast straight to a tutorial step. Level 2 also starts the Outside_6
		// step, which UseCallback advances when a booster is chosen or help is opened.
		TutorialManager.instance.StartTutorial((TutorialManager.TutorialStep) level, false, TutorialControl.TutorialType.LevelStart);

		if (level == 2)
		{
			TutorialManager.instance.StartTutorial(TutorialManager.TutorialStep.Outside_6, false);
		}

		LEVEL_PLAYINFO playInfo;
		// No play record for the level hides the medal. A record with 3, 2 or 1 medals picks the
		// matching rope and medal sprites. Any other count shows the medal with whatever sprite
		// names it already had.
		LPCommon.instance.userStageLobbyInfo.levelPlayInfo.TryGetValue ((short)level, out playInfo);
		if (playInfo != null) {
			medalRope.gameObject.SetActive(true);
			medal.gameObject.SetActive(true);
			if (playInfo.nMedals == 3) {
				medalRope.spriteName = "jinpailian";
				medal.spriteName = "jinpai";
			} else if (playInfo.nMedals == 2) {
				medalRope.spriteName = "yinpailian";
				medal.spriteName = "yinpai";
			} else if (playInfo.nMedals == 1) {
				medalRope.spriteName = "tongpailian";
				medal.spriteName = "tongpai";
			}
		}
		else {
			medalRope.gameObject.SetActive(false);
			medal.gameObject.SetActive(false);
		}
	}
	
	void RandomActorIcon(MissionType mtype)
	{
		// A fixed lookup: a mission value of 2 reads _anims[2] = 3, stores actor 3 in
		// LPCommon._actorRandomName and activates only _actors[2].
		int type = (int)mtype;
		int index = _anims[type];
		LPCommon._actorRandomName = (ActorName)index;
		for(int i = 0; i < _actors.Length; ++i)
		{
			if(i+1 == index)
			{
				_actors[i].SetActive(true);
			}
			else
			{
				_actors[i].SetActive(false);
			}
		}
	}
	
	public void ShowAppearAni()
	{
	}
	
	/// <summary>
	/// Run with StartCoroutine. Each appear animation starts 0.02 seconds after the one before; a
	/// null entry is skipped but its delay is still counted. After a further 0.2 seconds it
	/// re-enables input and checks for the next popup, then waits one frame before the start-panel
	/// tutorial runs.
	/// </summary>
	public IEnumerator ShowAni()
	{
		if(_appearAni != null)
		{
			for(int i = 0; i < _appearAni.Length; ++i)
			{
				if(_appearAni[i] != null)
				{
					_appearAni[i].Play();
				}
				yield return new WaitForSeconds(0.02f);
			}
		}
		yield return new WaitForSeconds(0.2f);
		LobbyUIControl.instance.SetInputEnabled(true, true);
		LPCommon.instance.CheckNextPopupOnLevelStart();
		yield return null;
		TutorialManager.instance.TutorialByOpenStartPanel((int)curLevel);
	}
	
	void DestroyItem()
	{

	}
	
	public void ShowLevelRanking(List<FRIEND_LEVEL_SCORE_RANKINGINFO> lstFriendLevelScoreRanking, List<FRIEND_LEVEL_SCORE_RANKINGINFO> lstServerLevelScoreRanking)
	{
		// Rankings are not shown in advance process state.
		if (LPCommon._advanceProcessState) {
			return;
		}
		
		rankPanel.gameObject.SetActive(true);
		rankPanel.SetPanelData(lstFriendLevelScoreRanking, lstServerLevelScoreRanking);
	}
	
	public void HideLevelRanking()
	{
		rankPanel.gameObject.SetActive(false);
	}
	
	public int GetIndexByCategory(string category)
	{
		// Maps the three egg-mission category strings to friend slots 0–2. Any other string also
		// falls back to slot 0.
		int index = 0;
		
		if(category == "SALLY")
		{
			index = 0;
		}
		else if(category == "EDWARD")
		{
			index = 1;
		}
		else if(category == "LEONARD")
		{
			index = 2;
		}
		
		return index;
	}
	
	// 클리어 조건이 보스클리어인지 아닌지에 따라서 스프라이틍 이멘트 프로퍼티가 달라짐.
	void SetClearLevelCondition(int level)
	{
		// Brings the mission panel back from the off-screen x = 1000 set by InitPopup. Every goal
		// label is hidden first, so only the current mission's label shows.
		Vector3 vectorInit = _conditions.transform.localPosition;
		vectorInit.x = 0;
		_conditions.transform.localPosition = vectorInit;
		
		_goalScore.gameObject.SetActive(false);
		_clearJelly.gameObject.SetActive(false);
		_moveCake.gameObject.SetActive(false);
		_clearBlock.gameObject.SetActive(false);
		_clearHyper.gameObject.SetActive(false);
		_clearEgg.gameObject.SetActive(false);
		_clearThief.gameObject.SetActive(false);
		_clearBoss.gameObject.SetActive(false);
		_collect.gameObject.SetActive(false);
		
		// Missions are looked up by zero-based index, so level 5 reads index 4. A null result sets
		// isLoadingFailed and leaves every goal label hidden.
		Dictionary<string, object> mission = (Dictionary<string, object>)LPCommon.instance.GetMission(level - 1);
		
		if(mission != null)
		{
			// The "condition" string names the mission type and is also the key under which that
			// mission's details are stored.
			string conditionType = (string)mission["condition"];
			
			MissionType condition = (MissionType) EnumHelper.Parse(typeof(MissionType), conditionType);
			Logger.Log("condition = "+condition.ToString());
			
			RandomActorIcon(condition);
			
			switch(condition)
			{
			case MissionType.GoalScore:
				Dictionary<string, object> item = (Dictionary<string, object>)mission[conditionType];
				
				// The label appears only when the details contain "score", but the number shown is
				// the first entry of the mission's "scores" list. It is stored as a long and shown
				// with grouping, so 12000 becomes "12,000" where the culture groups with commas.
				if (item.ContainsKey("score"))
				{
					
					_goalScore.gameObject.SetActive(true);
					
					_goalScore.text = Localization.Get("lobby_mission_goal_score");
					_goalScore.AssumeNaturalSize();
					
					List<object> lstScore = (List<object>)mission["scores"];
					int score = (int)((long)lstScore[0]);
					UILabel temp = _goalScore.transform.Find("score_label").GetComponent<UILabel>();
					temp.text = score.ToString("N0");
					temp.AssumeNaturalSize();
				}
				break;
				
			case MissionType.CakeMove:
				_moveCake.gameObject.SetActive(true);
				
				_moveCake.text = Localization.Get("lobby_mission_cupcake");
				_moveCake.AssumeNaturalSize();
				break;
				
			case MissionType.BossClear:
				List<object> lstBoss = mission[conditionType] as List<object>;
				// Returning here skips the isLoadingFailed assignment at the end, so the flag
				// keeps its value from the previous call.
				if(lstBoss == null)
					return;
				
				UISprite bossIcon = _clearBoss.transform.Find("image").GetComponent<UISprite>();
				
				// The break at the end of the body stops after the first boss, so only that entry
				// sets the text and icon. The values set before the switch are the fallback for
				// categories it does not name.
				foreach(object boss in lstBoss)
				{
					Dictionary<string, object> item2 = (Dictionary<string, object>)boss;
					
					string category = (string)item2["category"];
					BossCategory bCategory = (BossCategory)EnumHelper.Parse(typeof(BossCategory), category);
					
					_clearBoss.gameObject.SetActive(true);
					_clearBoss.text = Localization.Get("lobby_mission_event1");
					bossIcon.spriteName = "Event05_Block00";
					
					switch(bCategory)
					{
					case BossCategory.Sally:
						_clearBoss.text = Localization.Get("lobby_mission_event1");
				
						bossIcon.spriteName = "MissionSticker_sally";
						break;
					case BossCategory.Brown:
						_clearBoss.text = Localization.Get("lobby_mission_event5");
					
						bossIcon.spriteName = "MissionSticker_brown";
						break;
					case BossCategory.Edward:
						_clearBoss.text = Localization.Get("lobby_mission_event2");
				
						bossIcon.spriteName = "MissionSticker_leonard";
						break;
					case BossCategory.Moon:
						_clearBoss.text = Localization.Get("lobby_mission_event3");
				
						bossIcon.spriteName = "MissionSticker_moon";
						break;
					case BossCategory.Cony:
						_clearBoss.text = Localization.Get("lobby_mission_event4");
				
						bossIcon.spriteName = "MissionSticker_cony";
						break;
					case BossCategory.Star:
						_clearBoss.text = Localization.Get("lobby_mission_event1");
				
						bossIcon.spriteName = "Event05_Block00";
						break;
					case BossCategory.Roboot:
							_clearBoss.text = Localization.Get("lobby_mission_event_boss");
				
							bossIcon.spriteName = "Misstion_boss_roboot_icon";
						break;
					case BossCategory.Ninja:
							_clearBoss.text = Localization.Get("lobby_mission_event_boss");
							bossIcon.spriteName = "Misstion_boss_icon";
						break;
					default:
						_clearBoss.text = Localization.Get("lobby_mission_event1");
				
						bossIcon.spriteName = "Block_firefly_eff_star01";
						break;
					}
					break;
				}
				
				_clearBoss.AssumeNaturalSize();
				break;
				
			case MissionType.EggClear:
				{
					List<object> lstEgg = mission[conditionType] as List<object>;
					if (lstEgg == null)
						return;

					// The slot is chosen by category while x comes from the entry's position in
					// the list. With two entries the friends sit at -55 and 55; with three, at
					// -117, 0 and 117. Two entries with the same category write to the same slot.
					int numberOfCount = lstEgg.Count == 3? 3 : lstEgg.Count == 2 ? 1 : 0;
				
					_clearEgg.gameObject.SetActive(true);
					_clearEgg.text = Localization.Get("lobby_mission_friend");
					_clearEgg.AssumeNaturalSize();
					for(int i=0; i<_friends.Length; ++i)
					{
						_friends[i].gameObject.SetActive(false);
					}
				
					for(int i=0; i<lstEgg.Count; ++i)
					{
						Dictionary<string, object> item3 = (Dictionary<string, object>)lstEgg[i];
						string category = (string)item3["category"];
						int index = GetIndexByCategory(category);
					
						_friends[index].gameObject.SetActive(true);
						UILabel count = _friends[index].transform.Find("count").GetComponent<UILabel>();
						count.text = ((int)((long)item3["threshold"])).ToString();
					
						Vector3 v = _friends[index].transform.localPosition;
					
						switch(lstEgg.Count)
						{
						case 1:
							v.x = 0;
							break;
						case 2:
							v.x = _eggBlockPosX2[i];
							break;
						case 3:
							v.x = _eggBlockPosX3[i];
							break;
						}
					
						_friends[index].transform.localPosition = v;
					}
				}
				break;
			case MissionType.JellyClear:
				_clearJelly.gameObject.SetActive(true);
			
				_clearJelly.text = Localization.Get("lobby_mission_jelly");
				_clearJelly.AssumeNaturalSize();
				break;
				
			case MissionType.BlockClear:
				List<object> lstBlock = mission[conditionType] as List<object>;
				if(lstBlock == null)
					return;
				
				// Maps the entry count to a start offset in _clearBlockPos: 1 gives 0, 2 gives 1,
				// 3 gives 3 and 4 or more gives 6. For two blocks the offsets are 1 and 2, so the
				// x positions are -60 and 60.
				int numberOfBlockClear = lstBlock.Count>=4? 6 : lstBlock.Count==3? 3 : lstBlock.Count==2? 1 : 0;
				
				_clearBlock.gameObject.SetActive(true);
			
				_clearBlock.text = Localization.Get("lobby_mission_clear_block");
				_clearBlock.AssumeNaturalSize();
				for( int i=0; i<_normalBlock.Length; ++i)
				{
					_normalBlock[i].gameObject.SetActive(false);
				}
				
				int blockIndex=0;
				foreach(object o in lstBlock)
				{
					// Entries after the fourth are skipped, matching the four-slot groups in the
					// position table.
					if(blockIndex>3)
						continue;
					
					Dictionary<string, object> item4 = (Dictionary<string, object>)o;
					
					UILabel count = _normalBlock[blockIndex].transform.Find("count").GetComponent<UILabel>();
					count.text = ((int)((long)item4["threshold"])).ToString();
					_normalBlock[blockIndex].gameObject.SetActive(true);
					// The sprite name is "block_0" followed by the Category value plus one; value
					// 2 gives "block_03".
					_normalBlock[blockIndex].spriteName = "block_0" + (((int)(Category)EnumHelper.Parse(typeof(Category), (string)item4["category"]))+1);
					
					Vector3 v = _normalBlock[blockIndex].transform.localPosition;
					
					v.x = _clearBlockPos[numberOfBlockClear+blockIndex];
					
					_normalBlock[blockIndex].transform.localPosition = v;
					
					blockIndex++;
				}
				break;
				
			case MissionType.HyperClear:
				Logger.Log("Condition HyperClear!!!!!!!!!!!!!!!");
				List<object> lstHyper = mission[conditionType] as List<object>;
				
				if(lstHyper == null)
					return;
				
				// Removes hyper icons spawned by an earlier call while keeping any child named
				// like the label itself. Unity's Destroy takes effect at the end of the frame, so
				// the old children still exist while the new ones are added.
				foreach(Transform t in _clearHyper.gameObject.transform)
				{
					if(_clearHyper.gameObject.name != t.name)
					{
						UnityEngine.Object.Destroy(t.gameObject);
					}
				}
				
				int numberOfHyperClear = lstHyper.Count>=4? 6 : lstHyper.Count==3? 3 : lstHyper.Count==2? 1 : 0;
				
				_clearHyper.gameObject.SetActive(true);
			
				bool isOnlyHypers = true;
				int tlocFourHypers = 0;
				int tlocTwinHypers = 0;
				int i2=0;
				foreach(object hyper in lstHyper)
				{
					if(i2>3)
						continue;
					
					Dictionary<string, object> hyperItem = (Dictionary<string, object>)hyper;
					
					HyperCategory hCate = (HyperCategory)EnumHelper.Parse(typeof(HyperCategory), (string)hyperItem["category"]);
					List<UISprite> uiHypers = new List<UISprite>();
					
					// 조합인 경우 복합 타입으로 단일 정보 노출
					if((hCate & HyperCategory.Comb) == HyperCategory.Comb)
					{
						GameObject tHyper = NGUITools.AddChild(_clearHyper.gameObject, _hyperCombi);
						Transform tHyper1 = tHyper.transform.Find("hyper_01");
						Transform tHyper2 = tHyper.transform.Find("hyper_02");
						
						if(tHyper1) uiHypers.Add(tHyper1.GetComponent<UISprite>());
						if(tHyper2) uiHypers.Add(tHyper2.GetComponent<UISprite>());
						
						UILabel count = tHyper.transform.Find("count").GetComponent<UILabel>();
						count.text = ((int)((long)hyperItem["threshold"])).ToString();
								
						tHyper.transform.localPosition = new Vector3(_clearHyperPos[numberOfHyperClear+i2], -35f, 0);
						
						++tlocFourHypers;
					}
					else if((hCate & HyperCategory.T) == HyperCategory.T){
						GameObject tHyper = NGUITools.AddChild(_clearHyper.gameObject, _hyper_threeBomb);
						Transform uiTBomb1 = tHyper.transform.Find("hyper_01");
						if(uiTBomb1) uiHypers.Add(uiTBomb1.GetComponent<UISprite>());

						Transform uiTBomb2 = tHyper.transform.Find("hyper_02");
						if(uiTBomb2) uiHypers.Add(uiTBomb2.GetComponent<UISprite>());

						Transform uiTBomb3 = tHyper.transform.Find("hyper_03");
						if(uiTBomb3) uiHypers.Add(uiTBomb3.GetComponent<UISprite>());
								
						UILabel count = tHyper.transform.Find("count").GetComponent<UILabel>();
						count.text = ((int)((long)hyperItem["threshold"])).ToString();
								
						tHyper.transform.localPosition = new Vector3(_clearHyperPos[numberOfHyperClear+i2], -35f, 0);
						
						isOnlyHypers = false;
						++tlocTwinHypers;
					}
					else
					{
						GameObject tHyper = NGUITools.AddChild(_clearHyper.gameObject, _hyper);
						
						Transform tBomb = tHyper.transform.Find("hyper");
						if(tBomb) uiHypers.Add(tBomb.GetComponent<UISprite>());
						
						UILabel count = tHyper.transform.Find("count").GetComponent<UILabel>();
						count.text = ((int)((long)hyperItem["threshold"])).ToString();
								
						tHyper.transform.localPosition = new Vector3(_clearHyperPos[numberOfHyperClear+i2], -35f, 0);
						
						isOnlyHypers = false;
						++tlocTwinHypers;
					}
					
					// 보여줄 폭탄 종류
					int uiHypersIndex = 0;
					
					if((hCate & HyperCategory.I) == HyperCategory.I)
					{
						uiHypers[uiHypersIndex].spriteName = "block_item_rainbow";
						++uiHypersIndex;
						// 레인보우 레인보우 인 경우라면
						if(hCate == HyperCategory.CombII)
						{
							uiHypers[uiHypersIndex].spriteName = "block_item_rainbow";
							++uiHypersIndex;
						}
					}
					if((hCate & HyperCategory.Four) == HyperCategory.Four)
					{
						uiHypers[uiHypersIndex].spriteName = "block_stripes";
						++uiHypersIndex;
						if(hCate == HyperCategory.CombFF)
						{
							uiHypers[uiHypersIndex].spriteName = "block_stripes";
							++uiHypersIndex;
						}
					}
					if((hCate & HyperCategory.L) == HyperCategory.L)
					{
						uiHypers[uiHypersIndex].spriteName = ltx;
						++uiHypersIndex;
						if(hCate == HyperCategory.CombLL)
						{
							uiHypers[uiHypersIndex].spriteName = ltx;
							++uiHypersIndex;
						}
					}
					if((hCate & HyperCategory.T) == HyperCategory.T)
					{
						uiHypers[uiHypersIndex].spriteName = ltx;
						++uiHypersIndex;
						if(hCate == HyperCategory.CombTT)
						{
							uiHypers[uiHypersIndex].spriteName = ltx;
							++uiHypersIndex;
						}
					}
					if((hCate & HyperCategory.X) == HyperCategory.X)
					{
						uiHypers[uiHypersIndex].spriteName = ltx;
						++uiHypersIndex;
						if(hCate == HyperCategory.CombXX)
						{
							uiHypers[uiHypersIndex].spriteName = ltx;
							++uiHypersIndex;
						}
					}
					
					++i2;
				}
				
				// A mix of combination and plain entries uses the "two" text, combinations only
				// use the cross text, and plain entries only reuse the block-clear text.
				if(tlocFourHypers > 0 && tlocTwinHypers > 0)
				{
					_clearHyper.text = Localization.Get("lobby_mission_two");
				}
				else if(tlocFourHypers > 0)
				{
					_clearHyper.text = Localization.Get("lobby_mission_cross");
				}
				else
				{
					_clearHyper.text = Localization.Get("lobby_mission_clear_block");
				}
				break;
				
			case MissionType.ThiefClear:
				_clearThief.gameObject.SetActive(true);
				_clearThief.text = Localization.Get("lobby_mission_sally") + " ";
				_clearThief.AssumeNaturalSize();
				
				Transform tempChild = _clearThief.transform.Find("image");
				UISprite tempSprite = tempChild.GetComponent<UISprite>();
				
				// The width includes a 10-unit gap. For a 120-wide label and a 40-wide image the
				// total is 170: the label moves to 85 - 60 = 25 and the image to -85, so the pair
				// stays centred. Integer division drops odd halves.
				int stageCharacter = (_clearThief.width + tempSprite.width + 10); // +10 is mergin for between text and image

				_clearThief.transform.localPosition = new Vector2((stageCharacter / 2 - _clearThief.width / 2), -14);
				tempChild.localPosition = new Vector2(-(stageCharacter / 2), 0);
				break;
			case MissionType.Collect:
			{
				List<object> collect = mission[conditionType] as List<object>;
				if(collect == null)
					return;
				
				_collect.gameObject.SetActive(true);
				
				UISprite collectIcon = _collect.transform.Find("icon").GetComponent<UISprite>();
				
				// Only the first entry is read, and an empty list throws here. The CollectCategory
				// value becomes the id, so value 3 selects the icon "Event05_Block03" and the text
				// key "lobby_mission_collect_3".
				Dictionary<string, object> item3 = (Dictionary<string, object>)collect[0];
				
				string category = (string)item3["category"];
				string id = ((int)EnumHelper.Parse(typeof(CollectCategory), category)).ToString();
				
				collectIcon.spriteName = "Event05_Block0" + id;
				
				_collect.text = Localization.Get("lobby_mission_collect_" + id);
				
				break;
			}
			}
			// Reached for any parsed type, including those the switch does not handle, so only a
			// missing mission or an early return leaves the flag different from false.
			isLoadingFailed = false;
		}
		else
			isLoadingFailed = true;
	}
	
	void SetItemEffectStatus(int index, int count = 0, bool isShow = false)
	{
		// A glow shows only when the count is positive, curLevel is at least 17 and isShow is
		// true. For example, level 20 with 3 items and isShow true shows it, while level 10 hides
		// it whatever the count.
		if(count > 0 && (int)curLevel >= greenLevel)
			_itemEffects[index].SetActive(isShow);
		else
			_itemEffects[index].SetActive(false);
	}
	
	public void SetInventory(bool bInit = false)
	{
		Logger.Log("SetInventory");
		
		// On free-stage levels every slot swaps its count label for the free label and widens its
		// count sprite. The loop relies on _freeCnt and _countSprites being at least as long as
		// _InventoryCnt.
		if (LPCommon.instance.isFreeStageLevel ((int)curLevel))
		{
			for(int count = 0; count < _InventoryCnt.Length; ++count)
			{
				_InventoryCnt[count].gameObject.SetActive(false);
				_freeCnt[count].gameObject.SetActive(true);
				
				_countSprites[count].SetDimensions (40, 31);
			}
		}
		
		// Only the three booster types update a slot; other inventory entries are ignored. A count
		// above 99 shows "99+" on a 40-wide sprite, and anything lower shows the number on a
		// 30-wide one, so 150 becomes "99+".
		foreach(CommonRewardType type in LPCommon.instance._dicInventory.Keys)
		{
			USER_ITEM item = LPCommon.instance._dicInventory[type];
			
			string strCount = string.Empty;
			
			switch(type)
			{
			case CommonRewardType.CRT_ADDMOVE_THREE:
				if(item.nRemainCount > 99)
				{
					strCount = "99+";
					_countSprites[0].SetDimensions (40, 31);
				}
				else
				{
					strCount = item.nRemainCount.ToString();
					_countSprites[0].SetDimensions (30, 31);
				}
				
				SetItemEffectStatus(0, (int)item.nRemainCount, true);
		        _InventoryCnt[0].text = strCount;
				
				// The booster is equipped again only when its toggle is already on; SelectItem
				// takes the unequip path when the toggle is off.
				if(bInit)
				{
					SelectItem(CommonRewardType.CRT_ADDMOVE_THREE, true);
				}
				break;
			case CommonRewardType.CRT_RAINBOW_BALL:
				if(item.nRemainCount > 99)
				{
					strCount = "99+";
					_countSprites[1].SetDimensions (40, 31);
				}
				else
				{
					strCount = item.nRemainCount.ToString();
					_countSprites[1].SetDimensions (30, 31);
				}
				
				SetItemEffectStatus(1, (int)item.nRemainCount, true);
		        _InventoryCnt[1].text = strCount;
				
				if(bInit)
				{
					SelectItem(CommonRewardType.CRT_RAINBOW_BALL, true);
				}
				break;
			case CommonRewardType.CRT_MIX_BALL:
				if(item.nRemainCount > 99)
				{
					strCount = "99+";
					_countSprites[2].SetDimensions (40, 31);
				}
				else
				{
					strCount = item.nRemainCount.ToString();
					_countSprites[2].SetDimensions (30, 31);
				}
				
				SetItemEffectStatus(2, (int)item.nRemainCount, true);
		        _InventoryCnt[2].text = strCount;
				
				if(bInit)
				{
					SelectItem(CommonRewardType.CRT_MIX_BALL, true);
				}
				break;
			}
		}
	}
	
	public void SetDefaultUI()
	{
	}
	
	public void OnCloseButtonClicked()
	{
		OnClosePopupButtonClicked();
	}
	
	public override void OnClosePopupButtonClicked()
	{
		// Ignored while the button lock is held, and only acts when the base popup's close flag is
		// not already set.
		if(!_isCanClick)
			return;
		
		NewbieDotController.Send("popup", "touch", GetName(), "close");
		
		if(!close)
		{
			LobbyUIControl.instance.isLockHeartShow = false;
			LobbyUIControl.instance.SetInputEnabled(true, true);
			Speaker.instance.Play(SoundTags.LB_FX_COMMON_CLOSE);
			EnableStartButton ();
			
			// The delegate does nothing in advance process state. For an EveryDay level, with the
			// network reachable and a lobby instance present, it opens the everyday level view
			// again.
			SetDelegate(delegate 
			{
				if(LPCommon._advanceProcessState == false) {
					SetDefaultUI();
					if (mode == GameMode.EveryDay && NetworkProxy.isNetWorkReachable () && NewLobbyControl.instance != null) {
						NewLobbyControl.instance.OnEveryDayLevelClick ();
					}
				}
			}, false);

			base.OnClosePopupButtonClicked();
		}
	}
	
	void UseCallback(int result)
	{
		// The result argument is ignored; every call just advances the Outside_6 tutorial step.
		TutorialManager.instance.NextStep(TutorialManager.TutorialStep.Outside_6, false);
	}
	
	public void SelectItem01()
	{
		
		if(!_isCanClick)
			return;
		
		int index = getItemIndex (CommonRewardType.CRT_ADDMOVE_THREE);
		
		// The toggle's value is read when the handler runs, so true means the player has just
		// selected the booster. With no stock in the local file, one use costs 75 rubies, taken
		// from both the file and LPCommon. Too few rubies unticks the toggle, opens the ruby popup
		// and returns.
		if(_itemToggle[index].value)
		{
			if(LocalStorage.instance._userFile.getInvenItemCount(CommonRewardType.CRT_ADDMOVE_THREE) <= 0)
			{
				if(LPCommon.instance.ruby >= 75)
				{
					// 사용
					LocalStorage.instance._userFile.setAsset(CommonRewardType.CRT_RUBY, LPCommon.instance.ruby - 75);
					LPCommon.instance.ruby = LPCommon.instance.ruby - 75;
					LocalStorage.instance._userFile.setInvenItemCount(CommonRewardType.CRT_ADDMOVE_THREE, 1);
				}
				else
				{
					_itemToggle[index].value = false;
					AddRubyPopup.Show("3");
					
					return;
				}
			}
			
			// Forces the shared count to 1 so that SelectItem equips the booster. The key is
			// indexed directly, so a dictionary without it throws.
			LPCommon.instance._dicInventory[CommonRewardType.CRT_ADDMOVE_THREE].nRemainCount = 1;
		}

		SelectItem(CommonRewardType.CRT_ADDMOVE_THREE, false, UseCallback);
	}
	
	public void SelectItem02()
	{
		if(!_isCanClick)
			return;
		
		int index = getItemIndex (CommonRewardType.CRT_RAINBOW_BALL);
		
		if(_itemToggle[index].value)
		{
			if(LocalStorage.instance._userFile.getInvenItemCount(CommonRewardType.CRT_RAINBOW_BALL) <= 0)
			{
				// Same flow as SelectItem01, at a price of 150 rubies and without a tutorial
				// callback.
				if(LPCommon.instance.ruby >= 150)
				{
					// 사용
					LocalStorage.instance._userFile.setAsset(CommonRewardType.CRT_RUBY, LPCommon.instance.ruby - 150);
					LPCommon.instance.ruby = LPCommon.instance.ruby - 150;
					LocalStorage.instance._userFile.setInvenItemCount(CommonRewardType.CRT_RAINBOW_BALL, 1);
				}
				else
				{
					_itemToggle[index].value = false;
					AddRubyPopup.Show("3");
					return;
				}
			}
			
			LPCommon.instance._dicInventory[CommonRewardType.CRT_RAINBOW_BALL].nRemainCount = 1;
		}

		SelectItem(CommonRewardType.CRT_RAINBOW_BALL, false);
	}
	
	public void SelectItem03()
	{
		if(!_isCanClick)
			return;
		
		int index = getItemIndex (CommonRewardType.CRT_MIX_BALL);
		
		// Same purchase rule at 50 rubies, but the count is forced to 1 only when the dictionary
		// holds the key.
		if(_itemToggle[index].value && LocalStorage.instance._userFile.getInvenItemCount(CommonRewardType.CRT_MIX_BALL) <= 0)
		{
			if(LPCommon.instance.ruby >= 50)
			{
				// 사용
				LocalStorage.instance._userFile.setAsset(CommonRewardType.CRT_RUBY, LPCommon.instance.ruby - 50);
				LPCommon.instance.ruby = LPCommon.instance.ruby - 50;
				LocalStorage.instance._userFile.setInvenItemCount(CommonRewardType.CRT_MIX_BALL, 1);
			}
			else
			{
				_itemToggle[index].value = false;
				AddRubyPopup.Show("3");
				return;
			}
		}
		
		if(_itemToggle[index].value && LPCommon.instance._dicInventory.ContainsKey(CommonRewardType.CRT_MIX_BALL))
		{
			LPCommon.instance._dicInventory[CommonRewardType.CRT_MIX_BALL].nRemainCount = 1;
		}
		
		SelectItem(CommonRewardType.CRT_MIX_BALL, false);
	}
	
	int getItemIndex(CommonRewardType type)
	{
		// Maps the three booster types to slots 0, 1 and 2; any other type also gives 0.
		int index = 0;
		if(type == CommonRewardType.CRT_ADDMOVE_THREE)
		{
			index = 0;
		}
		else if(type == CommonRewardType.CRT_RAINBOW_BALL)
		{
			index = 1;
		}
		else if(type == CommonRewardType.CRT_MIX_BALL)
		{
			index = 2;
		}
		
		return index;
	}
	
	void SelectItem(CommonRewardType type, bool bInit = false, System.Action<int> callback = null)
	{
		int index = getItemIndex (type);

		// With the toggle on, a free-stage level equips the booster whatever its count and hides
		// the glow. It fires the callback with -1 and returns; this is the only path that invokes
		// the callback.
		if(_itemToggle[index].value == true)
		{
			if(LPCommon.instance._dicInventory.ContainsKey(type))
			{
				if(LPCommon.instance.isFreeStageLevel ((int)curLevel))
				{
					if(!bInit)
					{
						Speaker.instance.Play(SoundTags.LB_FX_ITEM_EQUIP);
					}
					
					if(!_equipItems.Contains(type))
					{
						_equipItems.Add(type);
					}

					SetItemEffectStatus(index, (int)LPCommon.instance._dicInventory[type].nRemainCount, false);
					_selectItemAni[index].Play();
					_selectItemLight[index].gameObject.SetActive(true);
					_selectItemLight[index].Play();
					
					if(callback != null)
					{
						callback(-1);
					}
					
					return;
				}
				
				// On other levels a positive count equips the booster. A zero count unticks the
				// toggle. A click then requests the shop list for buying, while an init pass calls
				// SelectItem again, which now takes the unequip branch.
				if(LPCommon.instance._dicInventory[type].nRemainCount > 0)
				{
					if(!bInit)
					{
						Speaker.instance.Play(SoundTags.LB_FX_ITEM_EQUIP);
					}
					
					if(!_equipItems.Contains(type))
					{
						_equipItems.Add(type);
					}
					SetItemEffectStatus(index, 1, false);
					_selectItemAni[index].Play();
					_selectItemLight[index].gameObject.SetActive(true);
					_selectItemLight[index].Play();
				}
				else
				{
					_itemToggle[index].value = false;
					if(!bInit)
					{
						Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
						RequestItemForStartUp(type);
					} 
					else
					{
						SelectItem (type, true);
					}
				}
			}
			else
				Logger.LogError("The key is not in inventory!!!!");
		}
		else
		{
			// The unequip branch restores the glow based on the current count and stops both
			// selection animations. It indexes the dictionary without checking the key.
			if(_equipItems.Contains(type))
			{
				_equipItems.Remove(type);
			}
			Logger.Log("Un equip item = "+type);
			if(!bInit)
			{
				Speaker.instance.Play(SoundTags.LB_FX_ITEM_UNEQUIP);
			}
			
			SetItemEffectStatus(index, (int)LPCommon.instance._dicInventory[type].nRemainCount, true);
			
			_selectItemAni[index].Stop();

			_selectItemLight[index].gameObject.SetActive(false);
			_selectItemLight[index].Stop();
		}
	}
	
	public void OnPlayLevelPopStartButtonSound()
	{
		OnPlayButtonClicked();
	}
	
	public void EnableStartButton()
	{
		Logger.Log("EnableButton");
		// Also called by name through Invoke, so a rename also means changing those string
		// arguments.
		_isCanClick = true;
	}
	
	void OfflineUseHearItem()
	{
		// Works offline only: with the network reachable nothing is sent, and otherwise one heart
		// item is spent through REQ_UseInven.
		if( NetworkProxy.isNetWorkReachable() )
		{
			return;
		}
	
		// 요청 전송
		REQ_UseInven msg = new REQ_UseInven();
		msg.rewardID = CommonRewardType.CRT_HEART;
		msg.num = 1;
		NetworkController.instance.HttpAsyncCall(msg, true, false);
	}
	
	public void OnPlayButtonClicked()
	{
		if(!_isCanClick)
			return;
		
		NewbieDotController.Send("popup", "touch", GetName(), "start");

		Speaker.instance.Play(SoundTags.LB_FX_PLAYBUTTON);
		playBtnAnim.Play();
		Stage.FirstIn = true;
		Stage.FirstShowFreeItem = true;
		
		// EveryDay levels never spend hearts. If the daily challenge is available and no reward is
		// pending, the popup locks for two seconds and sends the daily start. A pending reward
		// goes to EveryDayLevelPopup to buy more tries, and a used-up challenge shows the
		// max-times message.
		if(mode == GameMode.EveryDay)
		{
			if(LPCommon.instance._everyDayCanEnable)
			{
				if(LPCommon.instance._everyDayReward == null)
				{
					_isCanClick = false;
					Invoke("EnableStartButton", 2f);
					
					SendEveryDayPlayMsg();
				}
				else
				{
					EveryDayLevelPopup popup = PopupManager.instance.GetPopup<EveryDayLevelPopup>();
					popup.BuyEveryDayChallengeTimes(LPCommon.instance._everyDayReward);
				}
			}
			else
			{
				LPCommonShowItems.instance.SetInfo(Localization.Get("lb_everyday_Max_times"));
			}
			
			return;
		}

		if (LPCommon._advancePanelIsShow && NetworkProxy.CheckOfflineAndShowHint ("offline_need_network"))
		{
			return;
		}
		
		if(isLoadingFailed)
		{
			Logger.Log("Loading map file is failed. : " + curLevel);
			return;
		}
		
		// With no hearts and time-based hearts off, a heart item can pay for the level. Online the
		// count comes from the shared inventory, which throws if the heart key is missing. Offline
		// it comes from local storage, and one item is spent right away while the heart display is
		// locked.
		if(LPCommon.instance.heartCount <= 0 && !LPCommon.instance.isTimeBaseHeartEnabled)
		{
			int heartItemCount = 0;
			if(NetworkProxy.isNetWorkReachable())
			{
				USER_ITEM heartItem = LPCommon.instance._dicInventory[CommonRewardType.CRT_HEART];
				heartItemCount = (int)heartItem.nRemainCount;
			}
			else
			{
				heartItemCount = NetworkProxy.instance.storage.getItemCount(CommonRewardType.CRT_HEART);
				if(heartItemCount > 0)
				{
					LobbyUIControl.instance.isLockHeartShow = true;
					OfflineUseHearItem();
				}
			}
			
			// Paying with an item plays the bag-to-bottle popup animation; the heart sound starts
			// at 0.5 seconds and the start request at 1.4 seconds. With no items, offline players
			// get a message and online players are sent to the heart shop.
			if(heartItemCount > 0)
			{
				_isCanClick = false;
				Invoke("EnableStartButton", 2f);
				
				PopupManager.instance.ShowPopup<HeartCollectCartoonPopup>(delegate {
					PopupManager.instance.GetPopup<HeartCollectCartoonPopup>().PlayShowBag(NewLeftBottomPanel.instance.GetBagButtonPosition(), _bottle.transform.position);
				});
				Invoke ("playHeartSound", 0.5f);
				Invoke("sendPlayMsg", 1.4f);
				return;
			}
			
			if(!NetworkProxy.isNetWorkReachable())
			{
				LPCommonShowItems.instance.SetInfo(Localization.Get("lobby_not_enough_heart"));
				return;
			}
			
			// 하트샵으로
			LobbyUIControl.instance.OnHeartShopButtonClicked();
			return;
		}
		
		_isCanClick = false;
		Invoke("EnableStartButton", 2f);
		
		LPCommon.instance.CancelHeartTimer();
		// The new count is clamped at 0. A timer of 1800 seconds is passed only when the count was
		// exactly 5, so 5 hearts stores 4 with 1800, while 3 hearts stores 2 with -1.
		int heartCount = LPCommon.instance.heartCount - 1;
		if(heartCount < 0)
			heartCount = 0;
		
		long seconds = -1;
		
		if(LPCommon.instance.heartCount == 5)
		{
			seconds = 1800;
		}
		
		_useHeart.SetActive(true);
		Animation myAni = _useHeart.GetComponent<Animation>();
		// With an Animation on the heart object, input is locked and the start request waits for
		// the clip named "playUseHeart", which must exist under that name. Without one, the
		// request is sent at once.
		if(myAni)
		{
			myAni.Play();
			LobbyUIControl.instance.SetInputEnabled(false, true);
			Invoke ("sendPlayMsg", myAni["playUseHeart"].length);
			Invoke ("playHeartSound", 0.5f);
		}
		else
		{
			sendPlayMsg();
		}
		
		if(LPCommon.instance.isTimeBaseHeartEnabled == false)
		{
			LPCommon.instance.SetHeart(false, false, heartCount, seconds, LobbyUIControl.instance.UpdateHeart);
		}
	}
	
	void playHeartSound()
	{
		Speaker.instance.Play(SoundTags.IG_FX_LEVEL_CLICK);
	}
	
	// 게임 시작 요청 전송
	void sendPlayMsg()
	{
		LobbyUIControl.instance.SetInputEnabled(true, true);
		
		// When called from inside a stage whose level is not completed, that run is first reported
		// as given up. txId counts milliseconds from the Unix epoch moved forward by
		// TimeUtils.gzHour hours.
		if( LPCommon._curScene == "Stage" && !LPCommon.instance.isSelectedLevelCompleted )
		{
			REQ_V200_GiveUp msg200 = new REQ_V200_GiveUp();

			DateTime TheThirdDayOfNovember = new DateTime(1970, 1, 1, 0, 0, 0, 0).AddHours(TimeUtils.gzHour);
			msg200.txId = (long)(TimeManager.instance.GetLocalDateTime() - TheThirdDayOfNovember).TotalMilliseconds;
			msg200.reason = 1;
			msg200.levelNo = LPCommon.instance.startGameInfo.mapID;
			msg200.inGameStat = StageControl.instance.GetGameStat();
			NetworkController.instance.HttpAsyncCall(msg200, true, false);
		}
		
		// When online, the shop list with showType 2 is refreshed alongside the start request.
		if(NetworkProxy.isNetWorkReachable())
		{
			REQ_ShopItemsList msg31 = new REQ_ShopItemsList();
			msg31.userNo = LPCommon.instance.user._number;
			msg31.stype = 1;
			msg31.showType = 2;
			NetworkController.instance.HttpAsyncCall(msg31, true, false);
		}
		
		REQ_V180_LevelStart msg180 = new REQ_V180_LevelStart();
		msg180.levelId = (short)(int)curLevel;
		// On free-stage levels the equipped boosters go into LPCommon.FreeUseItem as ushort values
		// and the request carries no equipped list; on other levels the list is sent with the
		// request.
		if(LPCommon.instance.isFreeStageLevel ((int)curLevel))
		{
			LPCommon.instance.FreeUseItem.Clear ();
			for (int index = 0; index < _equipItems.Count; ++index)
			{
				LPCommon.instance.FreeUseItem.Add((ushort)_equipItems[index]);
			}
		}
		else
		{
			msg180.equippedItemIdList = LPCommon.instance.GetCommonRewardTypeList(_equipItems);
		}
		
		NetworkController.instance.HttpAsyncCall(msg180, true, false);
		TutorialManager.instance.NextStepByClickPlay((int)curLevel);
	}
	
	public void SendEveryDayPlayMsg()
	{
		// Sends the same give-up report as sendPlayMsg. Unlike that path, the equipped list is
		// always sent, even on free-stage levels.
		if( LPCommon._curScene == "Stage" && !LPCommon.instance.isSelectedLevelCompleted )
		{
			REQ_V200_GiveUp msg200 = new REQ_V200_GiveUp();
			
			DateTime TheThirdDayOfNovember = new DateTime(1970, 1, 1, 0, 0, 0, 0).AddHours(TimeUtils.gzHour);
			
			msg200.txId = (long)(TimeManager.instance.GetLocalDateTime() - TheThirdDayOfNovember).TotalMilliseconds;
			msg200.reason = 1;
			msg200.levelNo = LPCommon.instance.startGameInfo.mapID;
			msg200.inGameStat = StageControl.instance.GetGameStat();
			NetworkController.instance.HttpAsyncCall(msg200, true, false);
		}
		
		REQ_DailyLevelLevelStart msg01 = new REQ_DailyLevelLevelStart();

		// 전체 지원용 인벤토리 아이템
		msg01.equippedItemIdList = LPCommon.instance.GetCommonRewardTypeList(_equipItems);
		
		NetworkController.instance.HttpAsyncCall(msg01, true, false);
	}
	
	public void ShowLevelStartItemBuyPopup()
	{
		ShopItemData itemData = null;
		
		// Finds the shop entry for the booster remembered by RequestItemForStartUp. If none
		// matches, itemData stays null and is passed to the buy popup as null.
		for(int i=0; i<LPCommon.instance._levelStartItems.Count; ++i)
		{
			ShopItemData ipa = LPCommon.instance._levelStartItems[i];
			if(ipa.rewardTypeId == CurItemType)
			{
				itemData = ipa;
				break;
			}
		}
		
		LobbyUIControl.instance._topUI.SetHighLight(true);
		
		ShopItemBuyPopup popup = PopupManager.instance.GetPopup<ShopItemBuyPopup>();
		popup.FuckInit();
		popup.InitPopup(itemData);
		popup.SetDelegate(popup.DestroyItem, false);
		popup.ShowPopup(delegate() {
			popup.BlueCloseButtonChangeAnchor();
		}, 0.1f);
	}
	
	void RequestItemForStartUp(CommonRewardType type)
	{
		// Nothing is requested offline; the hint is shown instead, and CurItemType keeps its old
		// value.
		if (NetworkProxy.CheckOfflineAndShowHint ("offline_need_network"))
		{
			return;
		}
		CurItemType = type;
		
		REQ_ShopItemsList req = new REQ_ShopItemsList();
		req.userNo = LPCommon.instance.user._number;
		req.stype = 1;
		req.showType = 3; // 다이아 상점 리스트
		NetworkController.instance.HttpAsyncCall(req, true, false);
	}
	
	void RequestPurchaseInfo(CommonRewardType type)
	{
		// The add-moves booster opens the friend coin oven instead of a server goods query.
		if(type == CommonRewardType.CRT_ADDMOVE_THREE)
		{
			LobbyUIControl.instance.ShowFriendCoinOven();
		}
		else
		{
			if ( NetworkProxy.CheckOfflineAndShowHint ("offline_need_network") )
			{
				return;
			}

			REQ_V130_GetGameGoodsListByItemType msg = new REQ_V130_GetGameGoodsListByItemType();
			msg.nUserNo = LPCommon.instance.user._number;
			msg.itemType = type;

			//진행중인 행사를 가져오기 위해 작성
			msg.nGoodsType = 3;
			NetworkController.instance.HttpAsyncCall(msg, true, false);
		}
	}
	
	public void CompleteBuyItem(RES_V130_BuyGameItemGoods msg)
	{
		// Only rainbow and mix purchases are handled. The count label is capped at "999+", whereas
		// SetInventory caps at "99+". The toggle is ticked and SelectItem runs as a click, so it
		// plays the equip sound, or asks the shop again if the shared count is still 0.
		if(msg.nItemType == CommonRewardType.CRT_RAINBOW_BALL)
		{
			string strCount = string.Empty;
			if(msg.nItemCount > 999)
			{
				strCount = "999+";
			}
			else
			{
				strCount = msg.nItemCount.ToString();
			}
			
			_InventoryCnt[1].text = strCount;
			_itemToggle[1].value = true;
			SelectItem (msg.nItemType);
		}
		else if(msg.nItemType == CommonRewardType.CRT_MIX_BALL)
		{
			string strCount = string.Empty;
			if(msg.nItemCount > 999)
			{
				strCount = "999+";
			}
			else
			{
				strCount = msg.nItemCount.ToString();
			}
			
			_InventoryCnt[2].text = strCount;
			_itemToggle[2].value = true;
			SelectItem (msg.nItemType);
		}
	}
	
	public void UpdateInventory()
	{
		// Refreshes the three count labels from the shared inventory with the 999+ cap. Missing
		// keys are skipped, and sprite sizes and toggles are left unchanged.
		if(LPCommon.instance._dicInventory.ContainsKey(CommonRewardType.CRT_RAINBOW_BALL))
		{
			string strCount = string.Empty;
			if(LPCommon.instance._dicInventory[CommonRewardType.CRT_RAINBOW_BALL].nRemainCount > 999)
			{
				strCount = "999+";
			}
			else
			{
				strCount = LPCommon.instance._dicInventory[CommonRewardType.CRT_RAINBOW_BALL].nRemainCount.ToString();
			}
			
			_InventoryCnt[1].text = strCount;
		}
		
		if(LPCommon.instance._dicInventory.ContainsKey(CommonRewardType.CRT_MIX_BALL))
		{
			string strCount = string.Empty;
			if(LPCommon.instance._dicInventory[CommonRewardType.CRT_MIX_BALL].nRemainCount > 999)
			{
				strCount = "999+";
			}
			else
			{
				strCount = LPCommon.instance._dicInventory[CommonRewardType.CRT_MIX_BALL].nRemainCount.ToString();
			}
			
			_InventoryCnt[2].text = strCount;
		}
		
		if(LPCommon.instance._dicInventory.ContainsKey(CommonRewardType.CRT_ADDMOVE_THREE))
		{
			string strCount = string.Empty;
			if(LPCommon.instance._dicInventory[CommonRewardType.CRT_ADDMOVE_THREE].nRemainCount > 999)
			{
				strCount = "999+";
			}
			else
			{
				strCount = LPCommon.instance._dicInventory[CommonRewardType.CRT_ADDMOVE_THREE].nRemainCount.ToString();
			}
			
			_InventoryCnt[0].text = strCount;
			Logger.Log("UpdateInventory CRT_ADDMOVE_THREE = " + _InventoryCnt[0].text);
		}
	}
	
	public void UpdateEvent()
	{
	}
	
	void UpdateEvent(bool isTutorial)
	{
		// In tutorial mode every visible event tag is hidden. Otherwise LPCommon classifies the
		// current goods event for the rainbow and mix boosters, and the callbacks show a sale tag,
		// show an event tag, hide the tag, or do nothing on failure. Slot 0 is never tagged here.
		if(isTutorial)
		{
			foreach(UISprite icon in _events)
			{
				if(icon.gameObject.activeSelf)
				{
					icon.gameObject.SetActive(false);
				}
			}
		}
		else
		{
			LPCommon.instance.AdjustGoodsEventByItemType(CommonRewardType.CRT_RAINBOW_BALL, 2, 0, 
			() => {// Sale
					if(!_events[1].gameObject.activeSelf)
					{
						_events[1].gameObject.SetActive(true);
					}
					_events[1].spriteName = "sale_tag";
					return;
			}, 
			() => {// Event
					if(!_events[1].gameObject.activeSelf)
					{
						_events[1].gameObject.SetActive(true);
					}
					_events[1].spriteName = "event_tag";
					return;
			}, 
			() => {// inactive
					if(_events[1].gameObject.activeSelf)
					{
						_events[1].gameObject.SetActive(false);
					}
					return;
			}, 
			() => { // Fail
					return;
			});
			
			LPCommon.instance.AdjustGoodsEventByItemType(CommonRewardType.CRT_MIX_BALL, 2, 0, 
			() => {// Sale
					if(!_events[2].gameObject.activeSelf)
					{
						_events[2].gameObject.SetActive(true);
					}
					_events[2].spriteName = "sale_tag";
					return;
			}, 
			() => {// Event
					if(!_events[2].gameObject.activeSelf)
					{
						_events[2].gameObject.SetActive(true);
					}
					_events[2].spriteName = "event_tag";
					return;
			}, 
			() => {// inactive
					
					if(_events[2].gameObject.activeSelf)
					{
						_events[2].gameObject.SetActive(false);
					}
					return;
			}, 
			() => { // Fail
					return;
			});
		}
	}
	
	public void OnClickHelpButton()
	{
		if(!_isCanClick)
			return;
		
		NewbieDotController.Send("popup", "touch", GetName(), "help");
		
		// Opening help also advances the Outside_6 tutorial step and re-enables input before the
		// help popup opens.
		UseCallback(-1);
		
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
		LobbyUIControl.instance.SetInputEnabled(true, true);
		
		PopupManager.instance.ShowPopup<LevelStartHelpPopup>();
	}
	
	public void OnServerBtnClick()
	{
		// The three ranking tab buttons only forward to the ranking panel while clicks are
		// allowed.
		if(!_isCanClick)
			return;
		rankPanel.OnServerBtnClick();
	}
	
	public void OnPartnerBtnClick()
	{
		if(!_isCanClick)
			return;
		rankPanel.OnPartnerBtnClick();
	}
	
	public void OnRecoBtnClick()
	{
		if(!_isCanClick)
			return;
		rankPanel.OnRecoBtnClick();
	}
}
