/*
 * Builds and drives one stage panel in a horizontally scrolling lobby list. SetStageData first
 * calls RemoveAll to hand earlier objects back to NewLobbyControl.instance.flyweights, then fills
 * the panel with gate, bonus and level buttons and scenery from a HorizontalStageData. GotoGate,
 * GotoStart and GotoNext move the road's ignition object between buttons through _move and then
 * call Arrived, which marks the reached button and either requests play, scrolls the controller or
 * walks to the next stage's gate. Input is switched off and on through LobbyUIControl along these
 * chains, and the Save* methods copy the live scene objects back into _stageData.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using RENVIVIA;

public class HorizontalStage : LPUIListItem
{
	/// <summary>
	/// Used to place the collider's centre: with a first map 2272 tall, the centre y is (2272 -
	/// 1136) / 2 = 568. Integer division drops the half, so a height of 2273 also gives 568.
	/// </summary>
	private const int CLIPHEIGHT = 1136;

	public HorizontalStageController _controller;

	public HorizontalStageData _stageData;

	/// <summary>
	/// SetStageData resizes this to 920 wide by the first map's allHeight, but only when the stage
	/// has at least one map.
	/// </summary>
	public BoxCollider boxColider;

	[SerializeField]
	private UITexture _introImage;

	[SerializeField]
	public GameObject _boardLevel;

	[SerializeField]
	public GameObject _boardIntro;

	[SerializeField]
	public HorizontalRoadController roadControl;

	[SerializeField]
	public HorizontalPhotoBox _myPhotoBox;

	[SerializeField]
	private UITexture _boundary;

	[SerializeField]
	public GameObject lockMap;

	[SerializeField]
	public Animator lockMapAnim;

	[SerializeField]
	private Transform _buttonTrans;

	[SerializeField]
	private Transform _mapTrans;

	[SerializeField]
	private Transform _decoTrans;

	[SerializeField]
	private Transform _effectTrans;

	[SerializeField]
	private Transform _BGTrans;

	[SerializeField]
	private Transform _balloonTrans;

	[SerializeField]
	private Transform _aniTrans;

	[SerializeField]
	private Transform _spriteTrans;

	[SerializeField]
	private Transform _introDecoTrans;

	[SerializeField]
	private Transform _introBalloonTrans;

	[SerializeField]
	private Transform _introAniTrans;

	[SerializeField]
	private Transform _introSpriteTrans;

	/// <summary>
	/// Holds every pooled object acquired outside the level tool, so RemoveAllObjects can return
	/// them. Inside the level tool nothing is added here, and the RemoveAll* methods find those
	/// objects by walking the transforms instead.
	/// </summary>
	public List<GameObject> _lstObject = new List<GameObject>();

	/// <summary>
	/// Set only when the stage is all-gold. isButtonShown switches it on and off, and
	/// RemoveAllGoldEff returns it to the pool.
	/// </summary>
	private HorizontalStageAllGoldEff _allGoldEff;

	private bool _isLevelView;

	[SerializeField]
	private GameObject _contents;

	private bool _isButtonShown;

	/// <summary>
	/// Becomes true in Start. CheckStarted waits on it so work that is queued earlier runs only
	/// after Start.
	/// </summary>
	private bool isStarted;

	/// <summary>
	/// SetStageData overwrites this from the stage data.
	/// </summary>
	private bool _isLocked = true;

	/// <summary>
	/// The setter changes _contents only when the value differs. This starting value must therefore
	/// match the scene, or the first assignment of true does nothing.
	/// </summary>
	private bool _isContentsShown = true;

	/// <summary>
	/// These four fields keep the arguments of the last Arrived call, so LateCallArrived can replay
	/// it. A value of -1 means no arrival has happened yet.
	/// </summary>
	private int _arrivedStage = -1;

	private int _arrivedLevel = -1;

	private bool _arrivedGotoNextLevel;

	private bool _arrivedIsLevelGiftsReceived;

	/// <summary>
	/// SetStageData fills this in order: the gate (if any), then the bonus, then the levels in
	/// lstLevel order. GetButton, getLevel and GetBonusButton all search it from the front.
	/// </summary>
	private List<HorizontalButton> _lstButton = new List<HorizontalButton>();

	private List<HorizontalButton> _lstLevelNum = new List<HorizontalButton>();

	public HorizontalStageData GetStageData()
	{
		return _stageData;
	}

	public UITexture boundary
	{
		get
		{
			return _boundary;
		}
	}

	public Transform buttonTrans
	{
		get
		{
			return _buttonTrans;
		}
	}

	public Transform mapTrans
	{
		get
		{
			return _mapTrans;
		}
	}

	public Transform decoTrans
	{
		get
		{
			return _decoTrans;
		}
	}

	public Transform effectTrans
	{
		get
		{
			return _effectTrans;
		}
	}

	public Transform BGTrans
	{
		get
		{
			return _BGTrans;
		}
	}

	public Transform balloonTrans
	{
		get
		{
			return _balloonTrans;
		}
	}

	public Transform aniTrans
	{
		get
		{
			return _aniTrans;
		}
	}

	public Transform spriteTrans
	{
		get
		{
			return _spriteTrans;
		}
	}

	public Transform introDecoTrans
	{
		get
		{
			return _introDecoTrans;
		}
	}

	public Transform introBalloonTrans
	{
		get
		{
			return _introBalloonTrans;
		}
	}

	public Transform introAniTrans
	{
		get
		{
			return _introAniTrans;
		}
	}

	public Transform introSpriteTrans
	{
		get
		{
			return _introSpriteTrans;
		}
	}

	public List<HorizontalButton> lstButton
	{
		get
		{
			return _lstButton;
		}
	}

	/// <summary>
	/// The loop amounts to a bounds-checked index. Any idx below 0 or at least Count, such as -1,
	/// returns null.
	/// </summary>
	public HorizontalButton GetItemAt(int idx)
	{
		if (_lstButton != null)
		{
			for (int i = 0; i < _lstButton.Count; i++)
			{
				if (i == idx)
				{
					return _lstButton[i];
				}
			}
		}
		return null;
	}

	public bool isLocked
	{
		get
		{
			return _isLocked;
		}
		set
		{
			_isLocked = value;
		}
	}

	/// <summary>
	/// The setter keeps exactly one of the two boards active. True shows _boardLevel and hides
	/// _boardIntro.
	/// </summary>
	public bool isLevelView
	{
		get
		{
			return _isLevelView;
		}
		set
		{
			_isLevelView = value;
			_boardLevel.SetActive(_isLevelView);
			_boardIntro.SetActive(!_isLevelView);
		}
	}

	public bool isContentsShown
	{
		get
		{
			return _isContentsShown;
		}
		set
		{
			if (_isContentsShown != value)
			{
				_isContentsShown = value;
				_contents.SetActive(_isContentsShown);
			}
		}
	}

	/// <summary>
	/// A repeated true returns early. False is always applied again, so it switches off the
	/// all-gold effect and deactivates every button each time. SetStageData ends with false, and
	/// OnUpdatePosition later sets it true once the stage is in the scroll's list.
	/// </summary>
	public bool isButtonShown
	{
		get
		{
			return _isButtonShown;
		}
		set
		{
			if (value && _isButtonShown == value)
			{
				return;
			}
			_isButtonShown = value;
			if (_allGoldEff != null)
			{
				_allGoldEff.ActivateAllGoldEff(_isButtonShown);
			}
			if (_lstButton == null)
			{
				return;
			}
			foreach (HorizontalButton button in _lstButton)
			{
				button.ActivateButton(_isButtonShown);
			}
		}
	}

	private void Start()
	{
		isStarted = true;
	}

	/// <summary>
	/// Polls once per frame until Start has run, then invokes next. This lets OnUpdatePosition be
	/// called before this component's Start.
	/// </summary>
	private IEnumerator _checkStarted(Action next)
	{
		while (!isStarted)
		{
			yield return null;
		}
		if (next != null)
		{
			next();
		}
		yield break;
	}

	/// <summary>
	/// Both calls use the string form, so StopCoroutine can find the coroutine StartCoroutine
	/// began. Only the latest pending callback survives, and an earlier one that has not yet fired
	/// is dropped.
	/// </summary>
	private void CheckStarted(Action next)
	{
		StopCoroutine("_checkStarted");
		StartCoroutine("_checkStarted", next);
	}

	public void InitButtonAnim()
	{
		foreach (HorizontalButton button in _lstButton)
		{
			button.InitButtonAnim();
		}
	}

	public void ShowAllGoldEff(bool show)
	{
	}

	public bool isAllGoldGrade
	{
		get
		{
			// Returns false while no stage data is set.
			return (_stageData != null) ? _stageData.isAllGoldGrade : false;
		}
	}

	/// <summary>
	/// getLevel(-1) matches only a level whose index is -1. When none exists, _move skips the tween
	/// and runs its callback at once. Arrived(0, 0, ...) then marks the gate button, and next is
	/// called half a second later.
	/// </summary>
	public void GotoGate(Action next)
	{
		int start = -1;
		int dest = 0;
		StartCoroutine(_move(start, dest, 1f, 0f, true, delegate
		{
			Arrived(0, 0, false, false);
			if (next != null)
			{
				StartCoroutine(_delay(0.5f, delegate
				{
					next();
				}));
			}
		}));
	}

	/// <summary>
	/// Input stays off from here. After 0.5 s the gate opens and shows the photo at index 0. At the
	/// same time the controller scrolls to startLevel and _move walks from 0 to startLevel after a
	/// 0.5 s delay. Arrived is called with gotoNextLevel true, so if startLevel is within this
	/// stage, play is requested 0.5 s after arriving.
	/// </summary>
	public void GotoStart()
	{
		Logger.Log("GotoStart!!!!! ");
		int start = 0;
		int dest = _stageData.startLevel;
		LobbyUIControl.instance.SetInputEnabled(false);
		StartCoroutine(_delay(0.5f, delegate
		{
			HorizontalGate horizontalGate = GetButton(start) as HorizontalGate;
			if ((bool)horizontalGate)
			{
				horizontalGate.OpenGate();
				horizontalGate.SetPhoto(start, false, true);
			}
		}));
		HorizontalStageController.instance.GoToPosition(_stageData.index, _stageData.startLevel, 50f, null);
		StartCoroutine(_move(start, dest, 1f, 0.5f, true, delegate
		{
			Arrived(start, dest, true, false);
		}));
	}

	public void GotoNext()
	{
		// The LPCommon flags are copied into locals now. CheckMoveLevel clears them right after
		// calling this method, before the delayed code below runs.
		bool isLevelGiftsReceived = LPCommon.instance.isLevelGiftsReceived;
		bool gotoNextLevel = LPCommon.instance.gotoNextLevel;
		bool isBonusOpen = false;
		// nextLevel and nextStage are only forwarded to Arrived or PlayNextLevel. For example,
		// with selectedLevel 12 on stage index 1, Arrived receives stage 2 and level 13.
		int nextLevel = LPCommon.instance.selectedLevel + 1;
		int nextStage = _stageData.index + 1;
		int start = LPCommon.instance.lastLevel;
		int dest = LPCommon.instance.lastUnlockLevel;
		LobbyUIControl.instance.SetInputEnabled(false);
		// Waits until the lobby reports all ready, then one more second, before any movement.
		StartCoroutine(_checkLobby(delegate
		{
			StartCoroutine(_delay(1f, delegate
			{
				// A dest other than -1 means a newly unlocked level is waiting. lastUnlockLevel is
				// reset to -1 so the walk happens only once. The walk is animated only when dest
				// does not exceed stageInfo.lastMapID; otherwise input is simply re-enabled.
				if (dest != -1)
				{
					bool flag = dest <= LPCommon.instance.stageInfo.lastMapID;
					LPCommon.instance.lastLevel = dest;
					LPCommon.instance.lastUnlockLevel = -1;
					HorizontalButton button = GetButton(start);
					if (button == null)
					{
						// The move is abandoned when the start button is missing. Input is turned
						// back on so the lobby does not stay frozen.
						Logger.Log("Cant find level button by index : " + start);
						LobbyUIControl.instance.SetInputEnabled(true);
					}
					else
					{
						if (isBonusOpen)
						{
							if (flag)
							{
								StartCoroutine(_delay(0.25f, delegate
								{
									button.SetPhoto(start, false, true);
								}));
							}
							StartCoroutine(_move(start, dest, 1f, 0f, flag, delegate
							{
								ShowAllGoldEff(true);
								LobbyUIControl.instance.SetInputEnabled(true);
								Arrived(nextStage, nextLevel, gotoNextLevel, isLevelGiftsReceived);
								if (NetworkProxy.isNetWorkReachable())
								{
									REQGetMapRewardInfo();
								}
							}));
						}
						else
						{
							if (flag)
							{
								StartCoroutine(_delay(0.05f, delegate
								{
									button.SetPhoto(start, false, true);
								}));
								StartCoroutine(_move(start, dest, 1f, 0f, flag, delegate
								{
									Arrived(nextStage, nextLevel, gotoNextLevel, isLevelGiftsReceived);
								}));
							}
							else
							{
								LobbyUIControl.instance.SetInputEnabled(true);
							}
						}
					}
				}
				else if (isBonusOpen)
				{
					LobbyUIControl.instance.SetInputEnabled(true);
				}
				else if (gotoNextLevel)
				{
					PlayNextLevel(nextStage, nextLevel);
				}
				else
				{
					LobbyUIControl.instance.SetInputEnabled(true);
				}
			}));
		}));
	}

	/// <summary>
	/// The reference is cleared even when no lobby or flyweights exist to take the object back.
	/// </summary>
	public void RemoveAllGoldEff()
	{
		if (_allGoldEff != null)
		{
			if ((bool)NewLobbyControl.instance && (bool)NewLobbyControl.instance.flyweights)
			{
				NewLobbyControl.instance.flyweights.Release(_allGoldEff);
			}
			_allGoldEff = null;
		}
	}

	/// <summary>
	/// Polls every frame until NewLobbyControl reports all ready, then runs next. When the lobby is
	/// already ready, next runs on the coroutine's first step.
	/// </summary>
	private IEnumerator _checkLobby(Action next)
	{
		if (!NewLobbyControl.instance.isAllReady)
		{
			while (!NewLobbyControl.instance.isAllReady)
			{
				yield return null;
			}
		}
		if (next != null)
		{
			next();
		}
		yield break;
	}

	private IEnumerator _delay(float delay, Action next)
	{
		yield return new WaitForSeconds(delay);
		if (next != null)
		{
			next();
		}
		yield break;
	}

	/// <summary>
	/// Walks the ignition object from the level at start to the level at dest. A dest past endLevel
	/// is looked up in the next stage's item; when that item or either level is missing, nothing
	/// moves and no time is spent beyond delay. The time is clamped to at least 0.02 s.
	/// </summary>
	public IEnumerator _move(int start, int dest, float time, float delay, bool canMyPhotoMove, Action next = null)
	{
		LobbyUIControl.instance.SetInputEnabled(false);
		time = Mathf.Max(0.02f, time);
		HorizontalLevel fromLevel = getLevel(start);
		HorizontalLevel toLevel = null;
		if (dest <= _stageData.endLevel)
		{
			toLevel = getLevel(dest);
		}
		else
		{
			HorizontalStage horizontalStageItem = HorizontalStageController.instance.getHorizontalStageItem(_stageData.index + 1);
			if (horizontalStageItem != null)
			{
				toLevel = horizontalStageItem.getLevel(dest);
			}
		}
		// The targets are resolved before this wait. A change to the buttons during the delay is
		// not seen.
		yield return new WaitForSeconds(delay);
		if (canMyPhotoMove)
		{
			_myPhotoBox.ShowMyPhoto(true);
		}
		if (fromLevel != null && toLevel != null)
		{
			Transform fromTran = fromLevel.transform;
			Transform toTran = toLevel.transform;
			GameObject _ign = roadControl.GetIgnition();
			_ign.transform.position = fromTran.position;
			iTween.MoveTo(_ign, iTween.Hash("position", toTran.position, "time:", time, "easetype", iTween.EaseType.easeInOutCubic));
			LobbyUIControl.instance.SetInputEnabled(false);
			yield return new WaitForSeconds(time);
			LobbyUIControl.instance.SetInputEnabled(true);
		}
		// Input is re-enabled before next runs, so a callback that needs input blocked must
		// disable it again itself.
		LobbyUIControl.instance.SetInputEnabled(true);
		if (next != null)
		{
			next();
		}
		// The photo is hidden one frame after next runs, so it stays visible while the callback
		// starts its work.
		yield return null;
		if (canMyPhotoMove)
		{
			_myPhotoBox.ShowMyPhoto(false);
		}
	}

	/// <summary>
	/// Only HorizontalLevel entries are considered. The first whose index matches is returned, else
	/// null.
	/// </summary>
	public HorizontalLevel getLevel(int index)
	{
		foreach (HorizontalButton button in _lstButton)
		{
			HorizontalLevel horizontalLevel = button as HorizontalLevel;
			if ((bool)horizontalLevel && horizontalLevel.index == index)
			{
				return horizontalLevel;
			}
		}
		return null;
	}

	/// <summary>
	/// Handed to the sign-in or welcome-stamp popup through SetDelegate, so the arrival can be
	/// replayed later with the same stored arguments.
	/// </summary>
	private void LateCallArrived()
	{
		Arrived(_arrivedStage, _arrivedLevel, _arrivedGotoNextLevel, _arrivedIsLevelGiftsReceived);
	}

	/// <summary>
	/// The arguments are stored first so LateCallArrived can replay them. A popup shown at the
	/// matching level defers the arrival. Levels within this stage are handled here; higher levels
	/// go to the next stage's item when it is loaded, or else scroll the controller by stage index.
	/// </summary>
	private void Arrived(int stage, int level, bool gotoNextLevel, bool isLevelGiftsReceived)
	{
		LobbyUIControl.instance.SetInputEnabled(true);
		_arrivedStage = stage;
		_arrivedLevel = level;
		_arrivedGotoNextLevel = gotoNextLevel;
		_arrivedIsLevelGiftsReceived = isLevelGiftsReceived;
		// For example, arriving one level past ShowSignInStageLevel while SignInPopup is shown
		// does nothing now and re-runs through LateCallArrived.
		if (level == LPCommon.ShowSignInStageLevel + 1 && PopupManager.instance.IsPopupShown<SignInPopup>())
		{
			PopupManager.instance.GetPopup<SignInPopup>().SetDelegate(LateCallArrived, false);
		}
		else if (level == LPCommon.ShowEveryRewardStageLevel + 1 && PopupManager.instance.IsPopupShown<WelcomeStampPopup>())
		{
			PopupManager.instance.GetPopup<WelcomeStampPopup>().SetDelegate(LateCallArrived, false);
		}
		else if (level <= _stageData.endLevel)
		{
			HorizontalButton button = GetButton(level);
			if (button != null)
			{
				if (!button.IsEnabled)
				{
					button.SetEnable(true);
				}
				button.SetPhoto(level, true, true);
			}
			// Play is requested after 0.5 s with input blocked. Otherwise input is re-enabled for
			// any level except the gate's 0; for level 0, the call at the top of this method
			// already enabled it.
			if (gotoNextLevel)
			{
				LobbyUIControl.instance.SetInputEnabled(false);
				StartCoroutine(_delay(0.5f, delegate
				{
					LobbyUIControl.instance.SetInputEnabled(true);
					RequestPlayLevelMain(level);
				}));
			}
			else if (level != 0)
			{
				LobbyUIControl.instance.SetInputEnabled(true);
			}
			HorizontalStageController.instance.GoToPosition(_stageData.index, level, 5f, null);
		}
		else if (level > _stageData.endLevel)
		{
			// This branch mirrors the one above, but uses the next stage's buttons and scrolls to
			// index + 1.
			HorizontalStage horizontalStageItem = HorizontalStageController.instance.getHorizontalStageItem(_stageData.index + 1);
			if (horizontalStageItem != null)
			{
				HorizontalButton button2 = horizontalStageItem.GetButton(level);
				if (button2 != null)
				{
					if (!button2.IsEnabled)
					{
						button2.SetEnable(true);
					}
					button2.SetPhoto(level, true, true);
				}
				if (gotoNextLevel)
				{
					LobbyUIControl.instance.SetInputEnabled(false);
					StartCoroutine(_delay(0.5f, delegate
					{
						LobbyUIControl.instance.SetInputEnabled(true);
						RequestPlayLevelMain(level);
					}));
				}
				else if (level != 0)
				{
					LobbyUIControl.instance.SetInputEnabled(true);
				}
				HorizontalStageController.instance.GoToPosition(_stageData.index + 1, level, 5f, null);
			}
			else if (stage < _controller.GetCount())
			{
				// Beyond the last map, the controller only scrolls and nothing is played.
				if (level > LPCommon.instance.stageInfo.lastMapID)
				{
					_controller.GoToPosition(stage, 10f, null);
				}
				else if (!_controller.IsLocked(stage) && gotoNextLevel)
				{
					_controller.GoToPosition(stage, 10f, delegate
					{
						RequestPlayLevelMain(level);
					});
				}
				else
				{
					_controller.GoToPosition(stage, 10f, delegate
					{
						// Only stages before the final one go on to their gate. The gate callback
						// shows the gifts popup and, when online, asks for map reward info.
						if (stage < _controller.GetCount() - 1)
						{
							_controller.GotoGate(stage, delegate
							{
								if (gotoNextLevel)
								{
									if (isLevelGiftsReceived)
									{
										// The gifts message is formatted with the stage number as
										// its argument.
										string _message_ = string.Format(Localization.Get("lb_result_got_gifts"), stage.ToString());
										PopupManager.instance.ShowPopup<GotGiftPopup>(null).InitPopup(_message_, delegate
										{
											if (NetworkProxy.isNetWorkReachable())
											{
												REQGetMapRewardInfo();
											}
										});
									}
									else if (NetworkProxy.isNetWorkReachable())
									{
										REQGetMapRewardInfo();
									}
								}
								else if (isLevelGiftsReceived)
								{
									string _message_2 = string.Format(Localization.Get("lb_result_got_gifts"), stage.ToString());
									PopupManager.instance.ShowPopup<GotGiftPopup>(null).InitPopup(_message_2, null);
								}
							});
						}
					});
				}
			}
		}
	}

	/// <summary>
	/// Input stays disabled after this. Both Invoke calls fire after 1.5 s and name their targets
	/// by string, so renaming refreshLockUseAnim or GotoStart would silently break them.
	/// GotoStart's arrival chain later re-enables input.
	/// </summary>
	public void ShowOpenLockEffect()
	{
		LobbyUIControl.instance.SetInputEnabled(false);
		HorizontalButton button = GetButton(0);
		if (button != null)
		{
			button.gameObject.SetActive(true);
			button.ShowOpenEffect();
		}
		Invoke("refreshLockUseAnim", 1.5f);
		Invoke("GotoStart", 1.5f);
	}

	/// <summary>
	/// A level past this stage's end only re-enables input. Otherwise, after a 0.5 s pause with
	/// input blocked, an advance-level or normal play request is sent for that level, chosen by
	/// LPCommon._advanceProcessState.
	/// </summary>
	private void PlayNextLevel(int stage, int level)
	{
		if (level > _stageData.endLevel)
		{
			LobbyUIControl.instance.SetInputEnabled(true);
		}
		else if (level <= _stageData.endLevel || LPCommon._advanceProcessState)
		{
			LobbyUIControl.instance.SetInputEnabled(false);
			StartCoroutine(_delay(0.5f, delegate
			{
				LobbyUIControl.instance.SetInputEnabled(true);
				if (LPCommon._advanceProcessState)
				{
					RequestPlayAdvanceLevelMain(level);
				}
				else
				{
					RequestPlayLevelMain(level);
				}
			}));
		}
		else if (stage < _controller.GetCount())
		{
			if (level > LPCommon.instance.stageInfo.lastMapID)
			{
				return;
			}
			if (!_controller.IsLocked(stage))
			{
				LobbyUIControl.instance.SetInputEnabled(false);
				_controller.GoToPosition(stage, 10f, delegate
				{
					LobbyUIControl.instance.SetInputEnabled(true);
					RequestPlayLevelMain(level);
				});
			}
			else
			{
				LobbyUIControl.instance.SetInputEnabled(false);
				_controller.GoToPosition(stage, 10f, delegate
				{
					if (stage < _controller.GetCount() - 1)
					{
						_controller.GotoGate(stage, delegate
						{
							LobbyUIControl.instance.SetInputEnabled(true);
							_controller.ShowChapterPopupByIndex(stage, null);
						});
					}
					else
					{
						LobbyUIControl.instance.SetInputEnabled(true);
					}
				});
			}
		}
		else
		{
			LobbyUIControl.instance.SetInputEnabled(true);
		}
	}

	/// <summary>
	/// Once the lobby finishes its bonus-open effect over these buttons, the bonus button draws its
	/// line over 1 s, then next runs.
	/// </summary>
	public void OpenBonusLevel(Action next)
	{
		NewLobbyControl.instance.ShowOpenBonusLevel(_lstButton, delegate
		{
			HorizontalBonus bonusButton = GetBonusButton();
			if (bonusButton != null)
			{
				bonusButton.ConnectLine(1f, null);
			}
			if (next != null)
			{
				next();
			}
		});
	}

	/// <summary>
	/// Drops references and empties the lists. After this, RemoveAllButtons and RemoveAllLevelNums
	/// return early on their null checks, but other methods that use these fields would throw.
	/// </summary>
	private void OnDestroy()
	{
		_stageData = null;
		_introImage = null;
		_boardLevel = null;
		_boardIntro = null;
		roadControl = null;
		_myPhotoBox = null;
		_controller = null;
		_buttonTrans = null;
		_decoTrans = null;
		_balloonTrans = null;
		_aniTrans = null;
		_spriteTrans = null;
		_introDecoTrans = null;
		_introBalloonTrans = null;
		_introAniTrans = null;
		_introSpriteTrans = null;
		_lstButton.Clear();
		_lstButton = null;
		_lstLevelNum.Clear();
		_lstLevelNum = null;
		_lstObject.Clear();
		_lstObject = null;
	}

	/// <summary>
	/// Returns the road fill value for a level. -1 gives 0; 0 gives the gate's value, or 0 without
	/// a gate; a matching LevelData gives its value; any other level past endLevel gives 1; the
	/// rest give 0. For example, with endLevel 20 and no entry for 25, GetValue(25) is 1.
	/// </summary>
	public float GetValue(int level)
	{
		if (_stageData == null)
		{
			return 0f;
		}
		if (level == -1)
		{
			return 0f;
		}
		if (level == 0)
		{
			return (_stageData.gate != null) ? _stageData.gate.value : 0f;
		}
		// The list is searched before the endLevel test, so an entry with a level past endLevel
		// still returns its own value.
		foreach (LevelData level2 in _stageData.lstLevel)
		{
			if (level2.level == level)
			{
				return level2.value;
			}
		}
		if (level > _stageData.endLevel)
		{
			return 1f;
		}
		return 0f;
	}

	/// <summary>
	/// The arrow is added at once. Button visibility waits for Start and is then set true only if
	/// the controller's scroll list holds an item with this stage's index.
	/// </summary>
	public void OnUpdatePosition()
	{
		roadControl.AddArrow();
		CheckStarted(delegate
		{
			// The guard covers a callback that fires after OnDestroy has cleared these references.
			if (_controller == null || _stageData == null || roadControl == null)
			{
				return;
			}
			bool flag = false;
			foreach (LPUIListItem mList in _controller._scroll.mList)
			{
				if (mList.Index == _stageData.index)
				{
					flag = true;
					break;
				}
			}
			if (flag)
			{
				isButtonShown = true;
			}
			else
			{
				isButtonShown = false;
			}
		});
	}

	/// <summary>
	/// Objects go back to the pool only when the lobby and flyweights exist. The list is emptied
	/// either way.
	/// </summary>
	public void RemoveAllButtons()
	{
		if (_lstButton == null)
		{
			return;
		}
		if ((bool)NewLobbyControl.instance && (bool)NewLobbyControl.instance.flyweights)
		{
			foreach (HorizontalButton button in _lstButton)
			{
				if ((bool)button)
				{
					NewLobbyControl.instance.flyweights.Release(button.gameObject);
				}
			}
		}
		_lstButton.Clear();
	}

	public void RemoveAllLevelNums()
	{
		if (_lstLevelNum == null)
		{
			return;
		}
		if ((bool)NewLobbyControl.instance && (bool)NewLobbyControl.instance.flyweights)
		{
			foreach (HorizontalButton lvNum in _lstLevelNum)
			{
				if ((bool)lvNum)
				{
					NewLobbyControl.instance.flyweights.Release(lvNum.gameObject);
				}
			}
		}
		_lstLevelNum.Clear();
	}

	public void RemoveAllRoads()
	{
		roadControl.RemoveAll();
	}

	/// <summary>
	/// These transform-walking removers find objects that are not tracked in _lstObject, as in the
	/// level tool. The true argument includes inactive children, and the methods return early when
	/// the lobby does not exist.
	/// </summary>
	public void RemoveAllDecos()
	{
		if (NewLobbyControl.instance == null)
		{
			return;
		}
		if (_decoTrans.childCount > 0)
		{
			HorizontalDeco[] componentsInChildren = _decoTrans.GetComponentsInChildren<HorizontalDeco>(true);
			foreach (HorizontalDeco deco in componentsInChildren)
			{
				NewLobbyControl.instance.flyweights.Release(deco.gameObject);
			}
		}
		if (_introDecoTrans.childCount > 0)
		{
			HorizontalDeco[] componentsInChildren2 = _introDecoTrans.GetComponentsInChildren<HorizontalDeco>(true);
			foreach (HorizontalDeco introDeco in componentsInChildren2)
			{
				NewLobbyControl.instance.flyweights.Release(introDeco.gameObject);
			}
		}
	}

	public void RemoveAllBGs()
	{
		if (NewLobbyControl.instance == null)
		{
			return;
		}
		if (_BGTrans.childCount > 0)
		{
			HorizontalBG[] componentsInChildren = _BGTrans.GetComponentsInChildren<HorizontalBG>(true);
			foreach (HorizontalBG bg in componentsInChildren)
			{
				NewLobbyControl.instance.flyweights.Release(bg.gameObject);
			}
		}
	}

	public void RemoveAllMaps()
	{
		if (NewLobbyControl.instance == null)
		{
			return;
		}
		if (_mapTrans.childCount > 0)
		{
			HorizontalMap[] componentsInChildren = _mapTrans.GetComponentsInChildren<HorizontalMap>(true);
			foreach (HorizontalMap map in componentsInChildren)
			{
				NewLobbyControl.instance.flyweights.Release(map.gameObject);
			}
		}
	}

	public void RemoveAllEffects()
	{
		if (NewLobbyControl.instance == null)
		{
			return;
		}
		if (_effectTrans.childCount > 0)
		{
			HorizontalEffect[] componentsInChildren = _effectTrans.GetComponentsInChildren<HorizontalEffect>(true);
			// Each effect is cleared before it goes back to the pool.
			foreach (HorizontalEffect effect in componentsInChildren)
			{
				effect.clearEffect();
				NewLobbyControl.instance.flyweights.Release(effect.gameObject);
			}
		}
	}

	public void RemoveAllAnis()
	{
		if (NewLobbyControl.instance == null)
		{
			return;
		}
		if (_aniTrans.childCount > 0)
		{
			HorizontalAni[] componentsInChildren = _aniTrans.GetComponentsInChildren<HorizontalAni>(true);
			foreach (HorizontalAni ani in componentsInChildren)
			{
				NewLobbyControl.instance.flyweights.Release(ani.gameObject);
			}
		}
		if (_introAniTrans.childCount > 0)
		{
			HorizontalAni[] componentsInChildren2 = _introAniTrans.GetComponentsInChildren<HorizontalAni>(true);
			foreach (HorizontalAni introAni in componentsInChildren2)
			{
				NewLobbyControl.instance.flyweights.Release(introAni.gameObject);
			}
		}
	}

	public void RemoveAllSprites()
	{
		if (NewLobbyControl.instance == null)
		{
			return;
		}
		if (_spriteTrans.childCount > 0)
		{
			HorizontalSprite[] componentsInChildren = _spriteTrans.GetComponentsInChildren<HorizontalSprite>(true);
			foreach (HorizontalSprite sprite in componentsInChildren)
			{
				NewLobbyControl.instance.flyweights.Release(sprite.gameObject);
			}
		}
		if (_introSpriteTrans.childCount > 0)
		{
			HorizontalSprite[] componentsInChildren2 = _introSpriteTrans.GetComponentsInChildren<HorizontalSprite>(true);
			foreach (HorizontalSprite introSprite in componentsInChildren2)
			{
				NewLobbyControl.instance.flyweights.Release(introSprite.gameObject);
			}
		}
	}

	public void RemoveAllBalloons()
	{
		if (NewLobbyControl.instance == null)
		{
			return;
		}
		if (_introBalloonTrans.childCount > 0)
		{
			HorizontalBalloon[] componentsInChildren = _introBalloonTrans.GetComponentsInChildren<HorizontalBalloon>(true);
			foreach (HorizontalBalloon introBalloon in componentsInChildren)
			{
				NewLobbyControl.instance.flyweights.Release(introBalloon.gameObject);
			}
		}
	}

	public void RemoveAllObjects()
	{
		if (_lstObject == null)
		{
			return;
		}
		if ((bool)NewLobbyControl.instance && (bool)NewLobbyControl.instance.flyweights)
		{
			foreach (GameObject obj in _lstObject)
			{
				if ((bool)obj)
				{
					NewLobbyControl.instance.flyweights.Release(obj);
				}
			}
		}
		_lstObject.Clear();
	}

	/// <summary>
	/// Photos, roads, buttons and level numbers are always removed. Outside the level tool the
	/// scenery is released through _lstObject, which also holds the gold effect object. In the tool
	/// the scenery is found by transform, and _allGoldEff is released explicitly.
	/// </summary>
	public void RemoveAll()
	{
		_myPhotoBox.RemoveAll();
		RemoveAllRoads();
		RemoveAllButtons();
		RemoveAllLevelNums();
		if (NewStageLevelTool.instance == null)
		{
			RemoveAllObjects();
		}
		else
		{
			RemoveAllDecos();
			RemoveAllBGs();
			RemoveAllAnis();
			RemoveAllSprites();
			RemoveAllBalloons();
			RemoveAllGoldEff();
			RemoveAllMaps();
			RemoveAllEffects();
		}
		StopCoroutine("_moveLevel");
		StopCoroutine("_moveStage");
	}

	/// <summary>
	/// The confirm sound plays even for an unlocked stage, which returns null with no popup. The
	/// popup callback starts the Outside_18 tutorial only when startLevel is at or below lastLevel.
	/// </summary>
	public ChapterPopup ShowChapterPopup(Action next)
	{
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
		if (_stageData.isLocked)
		{
			ChapterPopup chapterPopup = PopupManager.instance.ShowPopup<ChapterPopup>(delegate
			{
				if (_stageData.startLevel <= LPCommon.instance.lastLevel)
				{
					TutorialManager.instance.StartTutorial(TutorialManager.TutorialStep.Outside_18, true);
				}
			});
			chapterPopup.InitPopup(_stageData, next);
			return chapterPopup;
		}
		return null;
	}

	/// <summary>
	/// A null argument leaves everything untouched. Otherwise the old content is removed first, so
	/// a reused list item never keeps the previous stage's objects. When isComingsoon is set, only
	/// maps plus the intro content are built. In the normal case, buttons, roads and scenery are
	/// built, and intro content is added only in the level tool.
	/// </summary>
	public void SetStageData(HorizontalStageData stageData, bool isComingsoon, bool isLevel, bool isBeer = false, bool isLastStage = false)
	{
		if (stageData == null)
		{
			return;
		}
		_stageData = stageData;
		RemoveAll();
		isLocked = _stageData.isLocked;
		if (stageData.lstMap.Count > 0)
		{
			boxColider.size = new Vector3(920f, (float)stageData.lstMap[0].allHeight, 0f);
			boxColider.center = new Vector3(0f, (float)((stageData.lstMap[0].allHeight - HorizontalStage.CLIPHEIGHT) / 2), 0f);
		}
		// In the level tool, acquired objects are not added to _lstObject, and the intro board is
		// left for isLevelView to control.
		bool inLevelTool = NewStageLevelTool.instance != null;
		if (inLevelTool)
		{
			isLevelView = isLevel;
		}
		if (isComingsoon)
		{
			foreach (MapData map in _stageData.lstMap)
			{
				GameObject go = (GameObject)NewLobbyControl.instance.flyweights.Acquire(18);
				if (!(go == null))
				{
					HorizontalMap mapView = go.GetComponent<HorizontalMap>();
					mapView.Init(map, _mapTrans);
					if (!inLevelTool)
					{
						_lstObject.Add(go);
					}
				}
			}
			if (!inLevelTool)
			{
				_boardIntro.SetActive(false);
			}
		}
		else
		{
			if (!inLevelTool)
			{
				_boardIntro.SetActive(false);
			}
			foreach (RoadData road in _stageData.lstRoad)
			{
				roadControl.AddRoad(road);
			}
			// A gate button is made only for stages after the first, so stage index 0 has no gate
			// and GetButton(0) returns null there.
			if (_stageData.gate != null && _stageData.index > 0)
			{
				GameObject go = (GameObject)NewLobbyControl.instance.flyweights.Acquire(0);
				if (go != null)
				{
					HorizontalGate gateView = go.GetComponent<HorizontalGate>();
					gateView.Init(_stageData.gate, _buttonTrans, this);
					_lstButton.Add(gateView);
				}
			}
			if (_stageData.bonus != null)
			{
				GameObject go = (GameObject)NewLobbyControl.instance.flyweights.Acquire(1);
				if (go != null)
				{
					HorizontalBonus bonusView = go.GetComponent<HorizontalBonus>();
					bonusView.Init(_stageData.bonus, _buttonTrans, this);
					// The bonus is enabled only on an all-gold stage when one of these is true:
					// selectedLevel is above 10000, the selected level is not completed, or
					// prevGrade is 3. The same test later decides ShowAllGoldEff.
					bonusView.SetEnable(isAllGoldGrade && (LPCommon.instance.selectedLevel > 10000 || !LPCommon.instance.isSelectedLevelCompleted || LPCommon.instance.prevGrade == 3));
					_lstButton.Add(bonusView);
				}
			}
			for (int i = 0; i < _stageData.lstLevel.Count; i++)
			{
				LevelData levelData = _stageData.lstLevel[i];
				GameObject go = null;
				if (isBeer)
				{
					go = (GameObject)NewLobbyControl.instance.flyweights.Acquire(19);
				}
				else
				{
					go = (GameObject)NewLobbyControl.instance.flyweights.Acquire(2);
				}
				if (!(go == null))
				{
					HorizontalLevel levelView = go.GetComponent<HorizontalLevel>();
					// Beer levels are numbered by their 1-based position in lstLevel, not by
					// levelData.level.
					if (isBeer)
					{
						(levelView as HorizontalLevelBeer).indexText = i + 1;
					}
					levelView.Init(levelData, _buttonTrans, this);
					// The reference level is lastLevel when no unlock is pending, otherwise
					// lastUnlockLevel. The invite goes on the level after it, or on endLevel - 1
					// when the reference equals endLevel. For example, with levels 1 to 20, a
					// reference of 7 marks level 8, a reference of 20 marks 19, and on the last
					// stage a reference of 21 marks 19.
					if (!LPCommon.instance.bShowInviteButton)
					{
						levelView.showInviteButton(false);
					}
					else if (LPCommon.instance.lastUnlockLevel == -1)
					{
						int lastLevel = LPCommon.instance.lastLevel;
						if (isLastStage && lastLevel > _stageData.endLevel && levelData.level == _stageData.endLevel - 1)
						{
							levelView.showInviteButton(true);
						}
						else if (lastLevel >= _stageData.startLevel && lastLevel <= _stageData.endLevel)
						{
							if (lastLevel != _stageData.endLevel && levelData.level == lastLevel + 1)
							{
								levelView.showInviteButton(true);
							}
							else if (lastLevel == _stageData.endLevel && levelData.level == lastLevel - 1)
							{
								levelView.showInviteButton(true);
							}
							else
							{
								levelView.showInviteButton(false);
							}
						}
						else
						{
							levelView.showInviteButton(false);
						}
					}
					else
					{
						int lastUnlockLevel = LPCommon.instance.lastUnlockLevel;
						if (isLastStage && lastUnlockLevel > _stageData.endLevel && levelData.level == _stageData.endLevel - 1)
						{
							levelView.showInviteButton(true);
						}
						else if (lastUnlockLevel >= _stageData.startLevel && lastUnlockLevel <= _stageData.endLevel)
						{
							if (lastUnlockLevel != _stageData.endLevel && levelData.level == lastUnlockLevel + 1)
							{
								levelView.showInviteButton(true);
							}
							else if (lastUnlockLevel == _stageData.endLevel && levelData.level == lastUnlockLevel - 1)
							{
								levelView.showInviteButton(true);
							}
							else
							{
								levelView.showInviteButton(false);
							}
						}
						else
						{
							levelView.showInviteButton(false);
						}
					}
					// A reward badge is shown only for levels with medal 0 that have reward info.
					// It is placed on the left when the level sits at x above 130.
					if (levelData.medal == 0 && LPCommon.instance._dicLevelRewardInfo.ContainsKey((uint)levelData.level))
					{
						bool isLeft = levelData.pos.x > 130f;
						levelView.SetLevelReward(LPCommon.instance._dicLevelRewardInfo[(uint)levelData.level], GameMode.Normal, isLeft);
					}
					_lstButton.Add(levelView);
				}
			}
			foreach (DecoData deco in _stageData.lstDeco)
			{
				GameObject go = (GameObject)NewLobbyControl.instance.flyweights.Acquire(3);
				if (!(go == null))
				{
					HorizontalDeco decoView = go.GetComponent<HorizontalDeco>();
					decoView.Init(deco, _decoTrans);
					if (!inLevelTool)
					{
						_lstObject.Add(go);
					}
				}
			}
			foreach (EffectData effect in _stageData.lstEffect)
			{
				GameObject go = (GameObject)NewLobbyControl.instance.flyweights.Acquire(20);
				if (!(go == null))
				{
					HorizontalEffect effectView = go.GetComponent<HorizontalEffect>();
					effectView.clearEffect();
					effectView.Init(effect, _effectTrans);
					if (!inLevelTool)
					{
						_lstObject.Add(go);
					}
				}
			}
			foreach (DecoData bg in _stageData.lstBG)
			{
				GameObject go = (GameObject)NewLobbyControl.instance.flyweights.Acquire(4);
				if (!(go == null))
				{
					HorizontalBG bgView = go.GetComponent<HorizontalBG>();
					bgView.Init(bg, _BGTrans);
					if (!inLevelTool)
					{
						_lstObject.Add(go);
					}
				}
			}
			foreach (MapData map in _stageData.lstMap)
			{
				GameObject go = (GameObject)NewLobbyControl.instance.flyweights.Acquire(18);
				if (!(go == null))
				{
					HorizontalMap mapView = go.GetComponent<HorizontalMap>();
					mapView.Init(map, _mapTrans);
					if (!inLevelTool)
					{
						_lstObject.Add(go);
					}
				}
			}
			// The boundary texture is shown only for stages without maps.
			boundary.gameObject.SetActive(_stageData.lstMap.Count <= 0);
			foreach (AniData ani in _stageData.lstAni)
			{
				GameObject go = (GameObject)NewLobbyControl.instance.flyweights.Acquire(6);
				if (!(go == null))
				{
					HorizontalAni aniView = go.GetComponent<HorizontalAni>();
					aniView.Init(ani, _aniTrans);
					if (!inLevelTool)
					{
						_lstObject.Add(go);
					}
				}
			}
			foreach (SpriteData sprite in _stageData.lstSprite)
			{
				GameObject go = (GameObject)NewLobbyControl.instance.flyweights.Acquire(7);
				if (!(go == null))
				{
					HorizontalSprite spriteView = go.GetComponent<HorizontalSprite>();
					spriteView.Init(sprite, _spriteTrans);
					if (!inLevelTool)
					{
						_lstObject.Add(go);
					}
				}
			}
			if (isAllGoldGrade)
			{
				GameObject go = (GameObject)NewLobbyControl.instance.flyweights.Acquire(15);
				// The gold effect is parented to the stage root with unit scale and zero offset,
				// so it follows the stage as the list scrolls.
				go.transform.parent = base.gameObject.transform;
				go.transform.localScale = Vector3.one;
				go.transform.localPosition = Vector3.zero;
				_allGoldEff = go.GetComponent<HorizontalStageAllGoldEff>();
				_allGoldEff.InitGoldEff();
				if (isAllGoldGrade && (LPCommon.instance.selectedLevel > 10000 || !LPCommon.instance.isSelectedLevelCompleted || LPCommon.instance.prevGrade == 3))
				{
					ShowAllGoldEff(true);
				}
				if (!inLevelTool)
				{
					_lstObject.Add(go);
				}
			}
		}
		if (isComingsoon || inLevelTool)
		{
			if (inLevelTool)
			{
				_introImage.mainTexture = _stageData.introTexture;
			}
			foreach (DecoData introDeco in _stageData.lstIntroDeco)
			{
				GameObject go = (GameObject)NewLobbyControl.instance.flyweights.Acquire(3);
				if (!(go == null))
				{
					HorizontalDeco decoView = go.GetComponent<HorizontalDeco>();
					decoView.Init(introDeco, _introDecoTrans);
					if (!inLevelTool)
					{
						_lstObject.Add(go);
					}
				}
			}
			foreach (AniData introAni in _stageData.lstIntroAni)
			{
				GameObject go = (GameObject)NewLobbyControl.instance.flyweights.Acquire(6);
				if (!(go == null))
				{
					HorizontalAni aniView = go.GetComponent<HorizontalAni>();
					aniView.Init(introAni, _introAniTrans);
					if (!inLevelTool)
					{
						_lstObject.Add(go);
					}
				}
			}
			foreach (SpriteData introSprite in _stageData.lstIntroSprite)
			{
				GameObject go = (GameObject)NewLobbyControl.instance.flyweights.Acquire(7);
				if (!(go == null))
				{
					HorizontalSprite spriteView = go.GetComponent<HorizontalSprite>();
					spriteView.Init(introSprite, _introSpriteTrans);
					if (!inLevelTool)
					{
						_lstObject.Add(go);
					}
				}
			}
			foreach (BalloonData introBalloon in _stageData.lstIntroBalloon)
			{
				GameObject go = (GameObject)NewLobbyControl.instance.flyweights.Acquire(9);
				if (!(go == null))
				{
					HorizontalBalloon balloonView = go.GetComponent<HorizontalBalloon>();
					balloonView.Init(introBalloon, _introBalloonTrans);
					// The same test as !inLevelTool: balloon sprites are forced visible only
					// outside the tool.
					if (NewStageLevelTool.instance == null)
					{
						balloonView.isSpriteShown = true;
					}
					if (!inLevelTool)
					{
						_lstObject.Add(go);
					}
				}
			}
		}
		refreshLock();
		// The level tool shows the road fully filled. A locked stage that holds lastLevel fills up
		// to the gate. Any other stage fills to lastLevel's value.
		if (inLevelTool)
		{
			roadControl.value = 1f;
		}
		else if (isLocked && Index == _controller.GetStageIndex(LPCommon.instance.lastLevel))
		{
			roadControl.value = GetValue(0);
		}
		else
		{
			roadControl.value = GetValue(LPCommon.instance.lastLevel);
		}
		isButtonShown = false;
	}

	public void refreshLockUseAnim()
	{
		refreshLock(true);
	}

	/// <summary>
	/// Hides lockMap whatever the value of useFadeAnim.
	/// </summary>
	public void refreshLock(bool useFadeAnim = false)
	{
		lockMap.gameObject.SetActive(false);
	}

	/// <summary>
	/// Returns early when a beginner reward is pending from level 4 on, when the Outside_11
	/// tutorial starts on the 12-to-13 step, or when a new function is waiting. Otherwise, outside
	/// the tool, it walks on only if the selected level belongs to this stage. GotoNext has already
	/// copied the flags it clears right after.
	/// </summary>
	public void CheckMoveLevel()
	{
		if (LPCommon.instance.curLevel >= 4 && LPCommon.instance.HasBeginnerReward())
		{
			return;
		}
		if (LPCommon.instance.curLevel == 13 && LPCommon.instance.curLevelLast == 12 && TutorialManager.instance.StartTutorial(TutorialManager.TutorialStep.Outside_11, true))
		{
			return;
		}
		if (FuncOpenHelper.instance.HasNewFunc())
		{
			return;
		}
		if (NewStageLevelTool.instance == null)
		{
			if (LPCommon.instance.selectedLevel >= _stageData.startLevel && LPCommon.instance.selectedLevel <= _stageData.endLevel)
			{
				GotoNext();
				LPCommon.instance.isLevelGiftsReceived = false;
				LPCommon.instance.gotoNextLevel = false;
			}
		}
	}

	/// <summary>
	/// Index 0 returns the first gate and skips levels. Any other index returns the first
	/// HorizontalLevel with that index, or null.
	/// </summary>
	public HorizontalButton GetButton(int index)
	{
		foreach (HorizontalButton item in _lstButton)
		{
			if (index == 0)
			{
				HorizontalGate horizontalGate = item as HorizontalGate;
				if (horizontalGate == null)
				{
					continue;
				}
				return horizontalGate;
			}
			HorizontalLevel horizontalLevel = item as HorizontalLevel;
			if (horizontalLevel == null)
			{
				continue;
			}
			if (horizontalLevel.index == index)
			{
				return horizontalLevel;
			}
		}
		return null;
	}

	public HorizontalBonus GetBonusButton()
	{
		foreach (HorizontalButton item in _lstButton)
		{
			HorizontalBonus horizontalBonus = item as HorizontalBonus;
			if (horizontalBonus == null)
			{
				continue;
			}
			return horizontalBonus;
		}
		return null;
	}

	/// <summary>
	/// Writes the editor's current scene objects back into _stageData. Each step clears and
	/// rebuilds its own list, so the steps do not depend on one another's order.
	/// </summary>
	public void SaveStageData()
	{
		Logger.Log("SaveStageData");
		SaveButtonData();
		SaveRoadData();
		SaveDecoData();
		SaveBGData();
		SaveAniData();
		SaveSpriteData();
		SaveIntroDecoData();
		SaveIntroAniData();
		SaveIntroSpriteData();
		SaveIntroBalloonData();
		SaveMapData();
		SaveEffectData();
	}

	/// <summary>
	/// Each entry is matched by its data's exact runtime type, so a subclass of a listed type is
	/// dropped. When several gates or bonuses exist, the last one in _lstButton wins.
	/// </summary>
	public void SaveButtonData()
	{
		_stageData.gate = null;
		_stageData.bonus = null;
		_stageData.lstLevel.Clear();
		_stageData.lstLevelNum.Clear();
		foreach (HorizontalButton item in _lstButton)
		{
			LobbyData data = item.GetData();
			Type type = data.GetType();
			if (type == typeof(LevelData))
			{
				_stageData.lstLevel.Add(data as LevelData);
			}
			else if (type == typeof(GateData))
			{
				_stageData.gate = (data as GateData);
			}
			else if (type == typeof(BonusData))
			{
				_stageData.bonus = (data as BonusData);
			}
			else if (type == typeof(LevelNumData))
			{
				_stageData.lstLevelNum.Add(data as LevelNumData);
			}
		}
	}

	public void SaveRoadData()
	{
		_stageData.lstRoad.Clear();
		int roadCount = roadControl.GetRoadCount();
		if (roadCount == 0)
		{
			return;
		}
		for (int i = 0; i < roadCount; i++)
		{
			RoadData data = roadControl.GetData(i);
			_stageData.lstRoad.Add(data);
		}
	}

	public void SaveDecoData()
	{
		_stageData.lstDeco.Clear();
		// Includes inactive and nested children, and the saved order follows the hierarchy order.
		HorizontalDeco[] componentsInChildren = _decoTrans.GetComponentsInChildren<HorizontalDeco>(true);
		if (componentsInChildren == null)
		{
			return;
		}
		foreach (HorizontalDeco horizontalDeco in componentsInChildren)
		{
			DecoData decoData = (DecoData)horizontalDeco.GetData();
			_stageData.lstDeco.Add(decoData);
		}
	}

	public void SaveEffectData()
	{
		_stageData.lstEffect.Clear();
		HorizontalEffect[] componentsInChildren = _effectTrans.GetComponentsInChildren<HorizontalEffect>(true);
		if (componentsInChildren == null)
		{
			return;
		}
		foreach (HorizontalEffect horizontalEffect in componentsInChildren)
		{
			EffectData effectData = (EffectData)horizontalEffect.GetData();
			_stageData.lstEffect.Add(effectData);
		}
	}

	public void SaveBGData()
	{
		_stageData.lstBG.Clear();
		HorizontalBG[] componentsInChildren = _BGTrans.GetComponentsInChildren<HorizontalBG>(true);
		if (componentsInChildren == null)
		{
			return;
		}
		foreach (HorizontalBG horizontalBG in componentsInChildren)
		{
			DecoData decoData = (DecoData)horizontalBG.GetData();
			_stageData.lstBG.Add(decoData);
		}
	}

	public void SaveIntroDecoData()
	{
		_stageData.lstIntroDeco.Clear();
		HorizontalDeco[] componentsInChildren = _introDecoTrans.GetComponentsInChildren<HorizontalDeco>(true);
		if (componentsInChildren == null)
		{
			return;
		}
		foreach (HorizontalDeco horizontalDeco in componentsInChildren)
		{
			DecoData decoData = (DecoData)horizontalDeco.GetData();
			_stageData.lstIntroDeco.Add(decoData);
		}
	}

	public void SaveAniData()
	{
		_stageData.lstAni.Clear();
		HorizontalAni[] componentsInChildren = _aniTrans.GetComponentsInChildren<HorizontalAni>(true);
		if (componentsInChildren == null)
		{
			return;
		}
		foreach (HorizontalAni horizontalAni in componentsInChildren)
		{
			AniData aniData = (AniData)horizontalAni.GetData();
			_stageData.lstAni.Add(aniData);
		}
	}

	public void SaveIntroAniData()
	{
		_stageData.lstIntroAni.Clear();
		HorizontalAni[] componentsInChildren = _introAniTrans.GetComponentsInChildren<HorizontalAni>(true);
		if (componentsInChildren == null)
		{
			return;
		}
		foreach (HorizontalAni horizontalAni in componentsInChildren)
		{
			AniData aniData = (AniData)horizontalAni.GetData();
			_stageData.lstIntroAni.Add(aniData);
		}
	}

	public void SaveSpriteData()
	{
		_stageData.lstSprite.Clear();
		HorizontalSprite[] componentsInChildren = _spriteTrans.GetComponentsInChildren<HorizontalSprite>(true);
		if (componentsInChildren == null)
		{
			return;
		}
		foreach (HorizontalSprite horizontalSprite in componentsInChildren)
		{
			SpriteData spriteData = (SpriteData)horizontalSprite.GetData();
			_stageData.lstSprite.Add(spriteData);
		}
	}

	public void SaveIntroSpriteData()
	{
		_stageData.lstIntroSprite.Clear();
		HorizontalSprite[] componentsInChildren = _introSpriteTrans.GetComponentsInChildren<HorizontalSprite>(true);
		if (componentsInChildren == null)
		{
			return;
		}
		foreach (HorizontalSprite horizontalSprite in componentsInChildren)
		{
			SpriteData spriteData = (SpriteData)horizontalSprite.GetData();
			_stageData.lstIntroSprite.Add(spriteData);
		}
	}

	public void SaveIntroBalloonData()
	{
		_stageData.lstIntroBalloon.Clear();
		HorizontalBalloon[] componentsInChildren = _introBalloonTrans.GetComponentsInChildren<HorizontalBalloon>(true);
		if (componentsInChildren == null)
		{
			return;
		}
		foreach (HorizontalBalloon horizontalBalloon in componentsInChildren)
		{
			BalloonData balloonData = (BalloonData)horizontalBalloon.GetData();
			_stageData.lstIntroBalloon.Add(balloonData);
		}
	}

	public void SaveMapData()
	{
		_stageData.lstMap.Clear();
		HorizontalMap[] componentsInChildren = _mapTrans.GetComponentsInChildren<HorizontalMap>(true);
		if (componentsInChildren == null)
		{
			return;
		}
		foreach (HorizontalMap horizontalMap in componentsInChildren)
		{
			MapData mapData = (MapData)horizontalMap.GetData();
			_stageData.lstMap.Add(mapData);
		}
	}

	/// <summary>
	/// Clears isLastEvent and sends the level as a ushort in an asynchronous HTTP request.
	/// </summary>
	public void RequestPlayLevelMain(int level)
	{
		LPCommon.instance.isLastEvent = false;
		REQ_PlayLevelMain _req_PlayLevelMain = new REQ_PlayLevelMain();
		_req_PlayLevelMain.nPlayLevel = (ushort)level;
		NetworkController.instance.HttpAsyncCall(_req_PlayLevelMain);
	}

	public void RequestPlayBonusLevelMain(int bonusLevel)
	{
		LPCommon.instance.isLastEvent = false;
		REQ_V120_PlayBonusLevelMain _req_V120_PlayBonusLevelMain = new REQ_V120_PlayBonusLevelMain();
		_req_V120_PlayBonusLevelMain.nPlayBonusLevel = (short)bonusLevel;
		NetworkController.instance.HttpAsyncCall(_req_V120_PlayBonusLevelMain);
	}

	public void RequestPlayBonusLevelReward(int bonusLevel)
	{
		LPCommon.instance.isLastEvent = false;
		REQ_V120_PlayBonusLevelReward _req_V120_PlayBonusLevelReward = new REQ_V120_PlayBonusLevelReward();
		_req_V120_PlayBonusLevelReward.nUserNo = LPCommon.instance.user._number;
		_req_V120_PlayBonusLevelReward.nPlayBonusLevel = (ushort)bonusLevel;
		NetworkController.instance.HttpAsyncCall(_req_V120_PlayBonusLevelReward);
	}

	/// <summary>
	/// Unlike the other play requests, this one leaves isLastEvent unchanged.
	/// </summary>
	private void RequestPlayAdvanceLevelMain(int level)
	{
		REQ_PlayAdvanceLevelMain _req_PlayAdvanceLevelMain = new REQ_PlayAdvanceLevelMain();
		_req_PlayAdvanceLevelMain.levelID = (short)level;
		NetworkController.instance.HttpAsyncCall(_req_PlayAdvanceLevelMain);
	}

	public void OpenBugPanel()
	{
		// The popup opens only when the offline check returns false; otherwise the hint is shown
		// instead.
		if (!NetworkProxy.CheckOfflineAndShowHint("offline_need_network"))
		{
			PopupManager.instance.ShowPopup<BugPopup>(null).SetInfo();
		}
	}

	public void OpenActivityPanel()
	{
		LobbyUIControl.instance.OnInfoButtonClicked();
	}

	public void REQGetMapRewardInfo()
	{
		REQ_GetMapRewardInfo _req_GetMapRewardInfo = new REQ_GetMapRewardInfo();
		_req_GetMapRewardInfo.nUserNo = LPCommon.instance.user._number;
		// Uses the bonus button's level, so _stageData.bonus must be set before this is called.
		_req_GetMapRewardInfo.nPlayLevel = (short)_stageData.bonus.level;
		NetworkController.instance.HttpAsyncCall(_req_GetMapRewardInfo);
	}
}
