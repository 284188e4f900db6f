/*
 * Drives the lobby screen's NGUI overlay. It keeps the heart, mail, friend, task, oven and cash
 * indicators in step with values held in LPCommon and CashManager, shows or hides the top and
 * bottom panels from a flag set, and gates input through the UI camera. Button handlers check a
 * block flag and the network state, send a touch event and play a sound, then either open a popup
 * or send an asynchronous request; replies come back through the public Show* methods, which fill
 * and open the matching popup through PopupManager. A single instance lives in a static field that
 * Awake sets and OnDestroy clears. Some results are not shown at once but are parked as delegates
 * in LPCommon or on the level result popup, to run later.
 */
#define DEBUGLOG
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using RENVIVIA;
//----------------------------------------------------------------------------
/*!
	\brief ロビー画面UI操作用クラス
*/
public class LobbyUIControl : MonoBehaviour
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy; when it is null, the instance property falls back to
	/// a scene search.
	/// </summary>
	public static LobbyUIControl _instance;

	public RES_ShopPackages res_ShopPackages;

	/// <summary>
	/// Resolves the lobby controller lazily: if Awake has not run yet, or the object was destroyed,
	/// it searches the loaded scene with FindObjectOfType and caches the result, which is still
	/// null when no such object exists.
	/// </summary>
	public static LobbyUIControl instance
	{
		get
		{
			if( _instance == null )
				_instance = GameObject.FindObjectOfType(typeof(LobbyUIControl)) as LobbyUIControl;
			return _instance;
		}
	}
#region login_path
	public UICamera				_uicamera;			// should be blocked when animating.
	public Transform			_anchor;

	public UILabel				_heartCnt;			// heart remain count
	public UILabel				_heartTime;			// heart charging time.
	public UILabel				_heartFull;			// heart is full.
	public UISprite				_heartIcon;
	public GameObject			_infiniteIcon;

	public Counter _ruby;
	public UILabel[]			_mailCnt;			// mail count
	public GameObject[]			_mail;

	public UILabel				_systemCnt;
	public GameObject			_system;

	public Transform			_friendCoinIcon;
	public Transform			_rubyIcon;
	public Counter				_friendCoin;
	public UILabel				_friendCount;		// update number
	public UILabel				_activityCount;		// update number
	public UILabel				_taskCount;
	public GameObject			_heartEff;			// for effect(infinite, time based heart mode.)
	public GameObject			_newMission;		//new icon.
	

	public UIPanel				_bottomPanel;
	public UIPanel				_leftBottomPanel;
	public UITexture			_bgCurtain;

	public LobbyTopUI			_topUI;

	/// <summary>
	/// Bit flags. The setter ignores a value equal to the current one, so the panels keep their
	/// inspector state until a value other than 0 is first assigned.
	/// </summary>
	UIState						_uiState			= 0;
	UIRoot						_uiRoot;

    [SerializeField]
    UISprite                    _rubyEventImage;
    /// <summary>
    /// Format for the cash label: the balance fills the placeholder with two decimals, e.g. 12.5
    /// becomes "12.50" followed by the suffix.
    /// </summary>
    readonly string CashStr = "{0}元";
    public UILabel CashLabel;
    public GameObject CashBtn;

    [SerializeField]
    UISprite                    _imageOvenEvent;
    [SerializeField]
    GameObject                  _goOvenCnt;
    [SerializeField]
    GameObject                  _imageOvenCnt;
    [SerializeField]
    UILabel                     _labelOvenCnt;
    /// <summary>
    /// Reads the balance from CashManager on each call; it runs on every OnEnable and whenever
    /// SetLobbyEvent applies a new event status.
    /// </summary>
    public void SetCashLabel()
    {
        CashLabel.text = string.Format(CashStr, CashManager.Instance.Cash.ToString("f2"));        
    }

    [SerializeField]
    UISprite                    _heartEventImage;
    /// <summary>
    /// The activeSelf check before SetActive skips redundant activation calls; while the event is
    /// on, the sprite name is rewritten on every call.
    /// </summary>
    public void SetRubyEvent(bool isEnableCashBackEvent) {
        if(isEnableCashBackEvent) {
            if(!_rubyEventImage.gameObject.activeSelf) {
                _rubyEventImage.gameObject.SetActive(true);
            }

            _rubyEventImage.spriteName = "icon_top_panel_vip";
        } else {
            if(_rubyEventImage.gameObject.activeSelf) {
                _rubyEventImage.gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// The chance event takes priority over the discount event: with both true, the tag shows
    /// "event_tag". While either event is on, the oven count group is hidden; with neither, the
    /// count group is shown again.
    /// </summary>
    public void SetOvenEvent(bool isEnableOvenChanceEvent, bool isEnableOvenDiscountEvent) {
        if(isEnableOvenChanceEvent) {
            if(!_imageOvenEvent.gameObject.activeSelf) {
                _imageOvenEvent.gameObject.SetActive(true);
            }

            _imageOvenEvent.spriteName = "event_tag";
        } else if(isEnableOvenDiscountEvent) {
            if(!_imageOvenEvent.gameObject.activeSelf) {
                _imageOvenEvent.gameObject.SetActive(true);
            }

            _imageOvenEvent.spriteName = "sale_tag";
        } else {
            if(_imageOvenEvent.gameObject.activeSelf) {
                _imageOvenEvent.gameObject.SetActive(false);
            }
        }

        if(isEnableOvenChanceEvent || isEnableOvenDiscountEvent) {
            if(_goOvenCnt.activeSelf) {
                _goOvenCnt.SetActive(false);
            }
        } else {
            if(!_goOvenCnt.activeSelf) {
                _goOvenCnt.SetActive(true);
            }
        }
    }
    /// <summary>
    /// The getter parses the label text back into an int, so the label is the only place this value
    /// is stored.
    /// </summary>
    public int ovenCnt {
        get {
            return Convert.ToInt32(_labelOvenCnt.text);
        }
        set {
            // Pads single digits with one zero: 7 gives "07", 12 gives "12", 0 gives "00".
            _labelOvenCnt.text = value >= 10 ? value.ToString() : ("0" + value.ToString());

            // The count badge image appears only for positive counts.
            if(value > 0) {
                if(!_imageOvenCnt.activeSelf) {
                    _imageOvenCnt.SetActive(true);
                }
            } else {
                if(_imageOvenCnt.activeSelf) {
                    _imageOvenCnt.SetActive(false);
                }
            }
        }
    }

    public void SetHeartEvent(bool isEnableHeartTimeGoodsEvent, bool isEnableHeartDiscountEvent) {
        // Infinite-heart mode in LPCommon shows the event tag even when neither event flag is
        // passed in.
        if(LPCommon.instance.isInfiniteHeartEnabled || isEnableHeartTimeGoodsEvent) {
            if(!_heartEventImage.gameObject.activeSelf) {
                _heartEventImage.gameObject.SetActive(true);
            }

            _heartEventImage.spriteName = "event_tag";
        } else if(isEnableHeartDiscountEvent) {
            if(!_heartEventImage.gameObject.activeSelf) {
                _heartEventImage.gameObject.SetActive(true);
            }

            _heartEventImage.spriteName = "sale_tag";
        } else {
            if(_heartEventImage.gameObject.activeSelf) {
                _heartEventImage.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Applies one server event-status reply to every event indicator, in the order cash, ruby,
    /// oven, heart.
    /// </summary>
    public void SetLobbyEvent(RES_V160_EventStatus msg) {
        SetCashLabel();
        SetRubyEvent(msg.isEnableCashBackEvent);
        SetOvenEvent(msg.isEnableOvenChanceEvent, msg.isEnableOvenDiscountEvent);
        SetHeartEvent(msg.isEnableHeartTimeGoodsEvent, msg.isEnableHeartDiscountEvent);

        // 현재 오븐 상점 팝업이 켜져 있다면 UI를 갱신해 주도록 합니다.
        if(PopupManager.instance.IsPopupShown<LevelStartPopup>()) {
            PopupManager.instance.GetPopup<LevelStartPopup>().UpdateEvent();
        }
    }
    
    /// <summary>
    /// Proxies the UIRoot's manual height. It depends on _uiRoot from Awake, so it fails if Awake
    /// found no UIRoot.
    /// </summary>
    public int manualHeight {
		get { return _uiRoot.manualHeight; }
		set { _uiRoot.manualHeight = value; }
	}

	/// <summary>
	/// Lets a caller read the panel's current state before changing it with SetLeftBottomVisible.
	/// </summary>
	public bool PreLeftBottomVisible()
	{
		return _leftBottomPanel.gameObject.activeSelf;
	}
	public void SetLeftBottomVisible(bool isShow)
	{
		_leftBottomPanel.gameObject.SetActive(isShow);
	}

	public bool PreTopVisible()
	{
		return _topUI.gameObject.activeSelf;
	}
	public void SetTopUiVisible(bool isShow)
	{
		_topUI.gameObject.SetActive(isShow);
	}

	public UIState uiState
	{
		get { return _uiState; }
		set {
			// The early return keeps repeated assignments from re-running the panel toggling
			// below.
			if (_uiState == value) return;
			_uiState = value;
			
			//top UI
			if( (_uiState & UIState.TopUI) == UIState.TopUI ) {
				SetTopUiVisible(true);
			} else {
                SetTopUiVisible(false);
			}

			//bottom UI
			_leftBottomPanel.gameObject.SetActive(false);	// default : off
			_bottomPanel.gameObject.SetActive(false);		// default : off
			// Only the bits inside BottomFilter count. Both bottom panels were just switched off,
			// so only BottomUI turns them back on, and only while LPCommon._advancePanelIsShow is
			// false; EventUI and any other value leave them hidden.
			switch (_uiState & UIState.BottomFilter)
			{
			case UIState.BottomUI:
				if( LPCommon._advancePanelIsShow == false )
				{
					_bottomPanel.gameObject.SetActive(true);
					_leftBottomPanel.gameObject.SetActive(true);
				}
				break;
			
			case UIState.EventUI:
			default:
				break;
			}
		}
	}
#endregion login_path

	/**************************************************************************
	 * MonoBehaviour overrides
	 */

	void Awake()
	{
		// Once this object has awoken, the instance property no longer needs the scene search.
		_instance = this;

		_uiRoot = NGUITools.FindInParents<UIRoot>(gameObject);
		// With no UIRoot found, the method returns before setting manualHeight, which would
		// otherwise dereference the missing root.
		if (_uiRoot == null) { Logger.LogWarning("UICameraResizer - can't find UIRoot Component."); return; }
        manualHeight = UITools.GetNGUIRootManualHeight();
    }

    void OnEnable() {
        // Keeps the label matching CashManager's current balance whenever the lobby object becomes
        // active again.
        SetCashLabel();
    }

    void Start() {
		// -1 is returned when the key was never written, and no day of month equals it, so the
		// first launch always shows the new-mission badge.
		int timestamp = PlayerPrefs.GetInt("WeeklyMission.New", -1);
		// Day of month after shifting UTC by TimeUtils.gzHour hours. Only this day number, e.g.
		// 14, is stored and compared on the next Start.
		int timeTick = DateTime.UtcNow.AddHours(TimeUtils.gzHour).Day;

		// On a new day the badge is shown and the day is saved. On the same day it is hidden only
		// when no daily tasks remain; otherwise it keeps its current state.
		if (timestamp != timeTick) {
			_newMission.SetActive(true);
			PlayerPrefs.SetInt("WeeklyMission.New", timeTick);
		} else if(LPCommon.instance.dayTaskCount <= 0) {
			_newMission.SetActive(false);
		}

        _topUI.SetDepth(3);
        // On iPhone X layouts, UITools adjusts the top bar for the top edge and both bottom panels
        // for the bottom edge.
        if(UITools.isIphoneX)
        {
            UITools.RestrictForIphoneXTop(_topUI.transform);
            UITools.RestrictForIphoneXBottom(_leftBottomPanel.transform);
            UITools.RestrictForIphoneXBottom(_bottomPanel.transform);
        }
    }


    void OnDestroy()
	{
		// Drops references to scene objects so this component no longer holds them after
		// destruction.
		_uiRoot						=	null;
		_uicamera					=	null;
		_anchor						=	null;

		_heartCnt					=	null;
		_heartTime					=	null;
		_heartFull					=	null;


		_topUI						=	null;

		_bottomPanel				=	null;
		_bgCurtain					=	null;

		_topUI						=	null;
        _ruby						= null;
		_friendCoin					=	null;
		_friendCount				=	null;
		_taskCount					=	null;


        _imageOvenEvent             = null;
        _goOvenCnt                  = null;
        _imageOvenCnt               = null;
        _labelOvenCnt               = null;

        _heartEff					= null;
		_newMission					= null;
		_heartIcon					= null;
        _infiniteIcon               = null;

        _rubyEventImage             = null;
        _heartEventImage            = null;

		// Each element is cleared before the array itself; the null and length checks let an
		// unassigned or empty array pass through.
		if (_mailCnt != null)
		{
			if (_mailCnt.Length > 0)
			{
				for (int i=0; i<_mailCnt.Length; i++)
					_mailCnt[i]						=	null;
			}
		}
		_mailCnt					=	null;
		_systemCnt					=	null;
		_system						=	null;


		if (_mail != null)
		{
			if (_mail.Length > 0)
			{
				for (int i=0; i<_mail.Length; i++)
					_mail[i]						=	null;
			}
		}
		_mail						=	null;

		// Clearing the static field makes the instance property search the scene again on its next
		// use.
		_instance					=	null;
	}

#region input
	/// <summary>
	/// True while an animation call has disabled input; it lets SetInputEnabled tell animation
	/// blocks apart from ordinary calls.
	/// </summary>
	bool	mIsInputBlockedByAnimation	=	false;

	public void SetInputEnabled(bool value, bool byAnim = false)
	{
		// Ordinary calls cannot lift an animation block. Example: SetInputEnabled(false, true)
		// turns the camera off and sets the flag; a later SetInputEnabled(true) returns here;
		// SetInputEnabled(true, true) turns the camera on and clears the flag. A plain call made
		// while the camera is on is always applied.
		if (!byAnim && !_uicamera.enabled && mIsInputBlockedByAnimation)
			return;

		_uicamera.enabled		=	value;

		if (byAnim)
		{
			// Only animation calls change the flag, so it records whether the last animation call
			// disabled input.
			mIsInputBlockedByAnimation		=	!value;
		}
	}

	/// <summary>
	/// Reports the camera's enabled state, whichever call set it.
	/// </summary>
	public bool GetInputEnabled()
	{
		return _uicamera.enabled;
	}

	// Update is called once per frame
	void Update ()
	{
	}
#endregion input


	/// <summary>
	/// When true, the heart count label keeps its old text for counts up to 99; counts above 99
	/// still show "99+".
	/// </summary>
	[HideInInspector] public bool isLockHeartShow = false;
    /// <summary>
    /// Picks one of three heart display modes from LPCommon, checked in the order infinite,
    /// time-based, normal. Infinite shows only the infinite icon and the effect. Time-based shows
    /// the timer at font size 25 and hides the count. Normal shows either the full label or the
    /// timer at size 28, plus the count.
    /// </summary>
    public void SetHeart()
	{
		if( LPCommon.instance.isInfiniteHeartEnabled )
		{
			_infiniteIcon.SetActive(true);
			_heartFull.gameObject.SetActive(false);
			_heartTime.gameObject.SetActive(false);
			_heartCnt.gameObject.SetActive(false);
			_heartEff.SetActive(true);
		}
		else if( LPCommon.instance.isTimeBaseHeartEnabled )
		{
			_infiniteIcon.SetActive(false);
			_heartFull.gameObject.SetActive(false);
			_heartTime.gameObject.SetActive(true);
			_heartTime.fontSize = 25;
			_heartCnt.gameObject.SetActive(false);
			_heartEff.SetActive(true);
		}
		else
		{
			_infiniteIcon.SetActive(false);
			_heartEff.SetActive(false);
			// Five hearts is treated as full: 5 or 7 hearts show the full label, 4 shows the
			// charge timer.
			if( LPCommon.instance.heartCount >= 5 )
			{
				_heartFull.gameObject.SetActive(true);
				_heartTime.gameObject.SetActive(false);									
			}
			else
			{
				_heartFull.gameObject.SetActive(false);
				_heartTime.gameObject.SetActive(true);
				_heartTime.fontSize = 28;
			}
			
			_heartCnt.gameObject.SetActive(true);

			// Counts above 99 are capped: 150 hearts shows "99+".
			if( LPCommon.instance.heartCount > 99 )
				_heartCnt.text = "99+";
			else
				if( isLockHeartShow == false )
					_heartCnt.text = LPCommon.instance.heartCount.ToString();
			
		}
		
		// Timer text is needed only while time remains; UpdateHeart fills it in.
		if( LPCommon.instance.remainingForHeart > 0 )
			UpdateHeart();

	}
	
	/// <summary>
	/// Refreshes the timer text and the count visibility from LPCommon.remainingForHeart; SetHeart
	/// also calls it when time remains. With no time left, it only chooses between the full label
	/// and the timer, based on heartCount.
	/// </summary>
	public void UpdateHeart()
	{
		if( LPCommon.instance.remainingForHeart <= 0 )
		{
			if( LPCommon.instance.heartCount >= 5 )
			{
				_heartFull.gameObject.SetActive(true);
				_heartTime.gameObject.SetActive(false);									
			}
			else
			{
				_heartFull.gameObject.SetActive(false);
				_heartTime.gameObject.SetActive(true);
			}
		}
		else
		{
			TimeSpan timespan = TimeSpan.FromSeconds(LPCommon.instance.remainingForHeart);
			string timeFormat = string.Empty;
			// Time-based mode shows hours: 3725 seconds gives "1:02:05". The normal format has
			// only minutes and seconds, so the same value gives "02:05" and the hour is dropped.
			if( LPCommon.instance.isTimeBaseHeartEnabled == true )
				timeFormat = string.Format("{0:D1}:{1:D2}:{2:D2}",timespan.Hours,timespan.Minutes,timespan.Seconds);
			else
				timeFormat = string.Format("{0:D2}:{1:D2}",timespan.Minutes,timespan.Seconds);

			_heartTime.text = timeFormat;
			
			// A zero span switches time-based mode off, and SetHeart redraws in normal mode;
			// SetHeart calls back into UpdateHeart only if remainingForHeart is still positive.
			if(timespan.TotalSeconds == 0 )
			{
				LPCommon.instance.isTimeBaseHeartEnabled = false;
				SetHeart();
			}
		}
		// The effect and count visibility here follow only isTimeBaseHeartEnabled, overriding what
		// SetHeart or the branch above chose.
		if( LPCommon.instance.isTimeBaseHeartEnabled )
		{
			_heartEff.SetActive(true);
			_heartCnt.gameObject.SetActive(false);
		}
		else
		{
			_heartEff.SetActive(false);
			_heartCnt.gameObject.SetActive(true);
		}

		// The count text is rewritten only when the count label ended up visible, with the same
		// 99+ cap and lock rule as SetHeart.
		if( _heartCnt.gameObject.activeSelf )
		{
			if( LPCommon.instance.heartCount > 99 )
				_heartCnt.text = "99+";
			else
				if( isLockHeartShow == false )
					_heartCnt.text = LPCommon.instance.heartCount.ToString();
		}

	}
	
	/// <summary>
	/// The label text is always "1"; the parameter only switches the system badge on or off.
	/// </summary>
	public void SetSystemCount( bool isSystem )
	{
		_systemCnt.text = "1";
		_system.SetActive(isSystem);
	}
	
	
	
	/// <summary>
	/// Holds the last value passed to SetMailCount.
	/// </summary>
	[HideInInspector] public int mailCount	=	0;
    public void SetMailCount(int _mailCount)
    {
        mailCount = _mailCount;

        // Every label shows the same count: 120 gives "99+" at font 17, 5 gives "5" at font 20,
        // and 0 or less hides the label's parent.
        foreach (UILabel c in _mailCnt)
        {
            c.transform.parent.gameObject.SetActive(true);

            int count = mailCount;

            if (count > 99)
            {
                c.text = "99+";
                c.fontSize = 17;
            }
            else if (count <= 0)
            {
                c.transform.parent.gameObject.SetActive(false);
            }
            else
            {
                c.text = mailCount.ToString();
                c.fontSize = 20;
            }
        }

        foreach (GameObject m in _mail)
        {
            // The mail objects use a plain non-zero test, not the positive test the labels use.
            m.SetActive(mailCount != 0);
        }
    }
	
	/// <summary>
	/// Same cap rule as mail: 0 or less hides the badge's parent widget and returns, above 99 shows
	/// "99+" at font 17, otherwise the number at font 20.
	/// </summary>
	public void SetFriendCount( int friendCount )
	{
		if( friendCount <= 0 )
		{
			_friendCount.parent.gameObject.SetActive(false);
			return;
		}
		
		_friendCount.parent.gameObject.SetActive(true);

		if( friendCount > 99 )
		{
			_friendCount.text = "99+";
			_friendCount.fontSize = 17;
		}
		else
		{
			_friendCount.text = friendCount.ToString();
			_friendCount.fontSize = 20;
		}
	}

	public void SetActivityCount( int activityCount )
	{

	}

	/// <summary>
	/// Same pattern as SetFriendCount, applied to the task badge.
	/// </summary>
	public void SetTaskCount( int count )
	{
		if( count <= 0 )
		{
			_taskCount.parent.gameObject.SetActive(false);
			return;
		}
		
		_taskCount.parent.gameObject.SetActive(true);
		
		if( count > 99 )
		{
			_taskCount.text = "99+";
			_taskCount.fontSize = 17;
		}
		else
		{
			_taskCount.text = count.ToString();
			_taskCount.fontSize = 20;
		}
	}
	
	
	/////////////////////////////////////////////// button action..	
	public void OnSettingButtonClicked()
	{
		// While LPCommon sets block_leftBottom, this button and the other guarded left-bottom
		// buttons do nothing.
		if (LPCommon.instance.block_leftBottom) return;
		
		NewbieDotController.Send("scene", "touch", "lobby", "setting");
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
		// ShowPopup returns the popup, so InitPopup runs after the show request.
		PopupManager.instance.ShowPopup<SettingPopup>().InitPopup();
	}
	
	public void OtherUIShowSettingView()
	{
		// The coroutine is started by name, so the string must match the method name exactly.
		StartCoroutine("_ShowSettingButton");
	}
	IEnumerator _ShowSettingButton()
	{
		// If the shop is open, it is hidden first and the settings open half a second later;
		// otherwise the settings open in the same frame.
		if (PopupManager.instance.IsPopupShown<ShopPopup>())
		{
			PopupManager.instance.HidePopup<ShopPopup>();
			yield return new WaitForSeconds(0.5f);
		}
		OnSettingButtonClicked();
	}

	
	public void OnInfoButtonClicked()
	{
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);

		// The sound plays before the duplicate check, so a repeat tap still clicks but sends no
		// second request.
		if( PopupManager.instance.IsPopupShown<ActivityPopup>())
			return;

		// The offline check shows its hint and aborts before any request is built.
		if( NetworkProxy.CheckOfflineAndShowHint("offline_need_network") )	return;

		// The request is sent asynchronously; nothing here waits for the reply.
		REQ_V236_ActivityInfo img		=	new REQ_V236_ActivityInfo();
		img.nUserNo				=	LPCommon.instance.user._number;
		NetworkController.instance.HttpAsyncCall(img);
	}

	public void ShowEventStageInfoPopup()
	{
	}
	
	public void OnHeartShopButtonClicked()
	{
        if (LPCommon.instance.block_leftBottom) return;

        NewbieDotController.Send("scene", "touch", "lobby", "heart");
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);

		if( NetworkProxy.CheckOfflineAndShowHint("offline_need_network") )	return;

		// The heart-shop tutorial step is advanced before the shop opens.
		TutorialManager.instance.NextStep(TutorialManager.TutorialStep.Outside_11);
		ShopPopup.Show(ShopPopup.SHOP_MODE.HEART);
	}
	
	public void OnRubyShopButtonClicked()
	{
        // Opens the ruby popup with the argument "2", without the block, offline or sound steps
        // the other buttons use. It is also the Yes action when a purchase lacks rubies.
        AddRubyPopup.Show("2");
    }
	
	public void OnFriendButtonClicked()
	{
		NewbieDotController.Send("scene", "touch", "lobby", "friend");
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);

		// The duplicate check comes before the offline check, so an already open partner popup
		// triggers no network hint.
		if( PopupManager.instance.IsPopupShown<PartnerPopup>() )			return;
		if( NetworkProxy.CheckOfflineAndShowHint("offline_need_network") )	return;
		
		PopupManager.instance.ShowPopup<PartnerPopup>().InitPopup();
	}

	public void OnFriendPointButtonClicked()
	{
        if (LPCommon.instance.block_leftBottom) return;

        NewbieDotController.Send("scene", "touch", "lobby", "friendcoin");
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
		
		if( PopupManager.instance.IsPopupShown<FriendPointPopup>() )			return;
		// Uses its own offline hint key instead of the general one.
		if( NetworkProxy.CheckOfflineAndShowHint("offline_need_for_box") )		return;

		REQ_V120_TreasureBoxOpenEnableInfo img		=	new REQ_V120_TreasureBoxOpenEnableInfo();
		img.userNo		=	LPCommon.instance.user._number;
		NetworkController.instance.HttpAsyncCall(img);
	}
	
	public void OnMessageButtonClicked()
	{
        NewbieDotController.Send("scene", "touch", "lobby", "message");

		// Outside_12 is advanced before the offline check, so it moves on even when the popup then
		// stays closed; Outside_7 follows only when online.
		TutorialManager.instance.NextStep(TutorialManager.TutorialStep.Outside_12);
		if( MessageOfflineHandler() )		return;
		
		TutorialManager.instance.NextStep(TutorialManager.TutorialStep.Outside_7);
		
		Logger.Log("OnMessageButtonClicked");
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
		PopupManager.instance.ShowPopup<MessagePopup>().InitPopup(false);
	}
	
	/// <summary>
	/// Returns true when offline, after the hint is shown; any running tutorial is ended first
	/// through GameTutorialEnd(false, true).
	/// </summary>
	public bool MessageOfflineHandler()
	{
		if( NetworkProxy.CheckOfflineAndShowHint("offline_need_network") )
		{
			if( TutorialManager.instance.isOnGoing == true )
				TutorialManager.instance.control.GameTutorialEnd(false, true);
			return true;
		}
		return false;
	}
	
	public void OnMissionButtonClicked()
	{
		NewbieDotController.Send("scene", "touch", "lobby", "task");
		Logger.Log("OnMissionButtonClicked");
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
		
		if( NetworkProxy.CheckOfflineAndShowHint("offline_need_network") )	return;
		// The day-task popup issues the request itself; here it is only fetched, not shown.
		PopupManager.instance.GetPopup<DayTaskPop>().ReqDayData();
	}

	public void OnSignButtonClicked()
	{
        if (LPCommon.instance.block_leftBottom) return;

        NewbieDotController.Send("scene", "touch", "lobby", "signin");
		Logger.Log("OnSignButtonClicked");
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);


		if( NetworkProxy.CheckOfflineAndShowHint("offline_need_network") )		return;

		REQ_SignInfo img		=	new REQ_SignInfo();
		img.userNo				=	LPCommon.instance.user._number;
		NetworkController.instance.HttpAsyncCall(img);
	}
	
	public void ShowPurchaseItemPopup(RES_V130_GetGameGoodsListByItemType msg)
	{
		PopupManager.instance.ShowPopup<PurchaseItemPopup>().SetInfo(msg);
	}

	public void ShowOpenStagePopup(RES_StageOpenEnableInfo msg)
	{
	}

	public void ShowOpenStage(int curLevel)
	{
	}

	/// <summary>
	/// Shared by every Show*LevelMainPopup handler. It closes the welcome stamp and level result
	/// popups, drops stage events if a stage exists, and sets up the level start popup before
	/// showing it. InitPopup runs before SetInfo, and ChangeDepth runs as the show callback.
	/// </summary>
	void ShowLeveStartPopup(int level, Dictionary<CommonRewardType, USER_ITEM> lstUserItem, List<FRIEND_LEVEL_SCORE_RANKINGINFO> lstFriendLevelScoreRanking=null, List<FRIEND_LEVEL_SCORE_RANKINGINFO> lstServerLevelScoreRanking=null)
	{
        PopupManager.instance.HidePopup<WelcomeStampPopup>();
        PopupManager.instance.HidePopup<LevelResultPopup>();

		if (StageControl.instance != null) {
			StageControl.instance._stage.RemoveEvent();
		}
		Speaker.instance.Play(SoundTags.LB_FX_OPEN_LEVELPOPUP);
		
		
		LevelStartPopup popup		=	PopupManager.instance.GetPopup<LevelStartPopup>();
		popup.InitPopup(level);		
		popup.SetInfo(level, lstUserItem);
		
		PopupManager.instance.ShowPopup(popup, () => popup.ChangeDepth());
		
		// Rankings are shown when either list is present; in that case the popup may receive the
		// other list as null.
		if((null != lstFriendLevelScoreRanking) ||
          (null != lstServerLevelScoreRanking))
		{
				Logger.Log("lstFriendLevelScoreRanking  lstServerLevelScoreRanking is not null");
				popup.ShowLevelRanking(lstFriendLevelScoreRanking, lstServerLevelScoreRanking);
		}
		else
		{
				Logger.Log("lstFriendLevelScoreRanking  lstServerLevelScoreRanking  null");
		}
	}
	
	public void ShowLevelMainPopup(RES_PlayLevelMain msg)
	{
		ShowLeveStartPopup(msg.nPlayLevel, ItemDataManage.instance.GetDicItemConversionUSERITEM(), msg.lstFriendLevelScoreRanking, msg.lstServerLevelScoreRanking);
	}

	public void ShowEveryDayLevelMainPopup(RES_PlayDailyLevelLevelMain msg)
	{
		ShowLeveStartPopup(msg.nLevel, ItemDataManage.instance.GetDicItemConversionUSERITEM(), msg.lstFriendLevelScoreRanking, msg.levelScoreRanking);
	}

	public void ShowAdvanceLevelMainPopup(RES_PlayAdvanceLevelMain msg)
	{
		// Advance levels pass no rankings, so the ranking view is skipped.
		ShowLeveStartPopup(msg.levelID, ItemDataManage.instance.GetDicItemConversionUSERITEM());
	}

    public void ShowBonusLevelMainPopup(RES_V120_PlayBonusLevelMain msg)
    {
        ShowLeveStartPopup(msg.nPlayBonusLevel, ItemDataManage.instance.GetDicItemConversionUSERITEM(), msg.lstFriendLevelScoreRanking, msg.lstServerLevelScoreRanking);
    }

    public void ShowEventLevelMainPopup(RES_V140_EventPlayLevelMain msg) {
        // Event levels use the item list from the reply instead of ItemDataManage.
        ShowLeveStartPopup(msg.nPlayLevel, msg.lstUserItem);
    }

    public void ShowBonusLevelRewardPopup(RES_V120_PlayBonusLevelReward msg)
    {
        var BonusLevelPopup = PopupManager.instance.ShowPopup<BonusLevelPopup>();
        // The reward amount is narrowed to int before it is passed on.
        BonusLevelPopup.InitPopup((int)msg.nClearRewardAmount);
    }

	public void UpdateLevelMainInventory()
	{
		if( PopupManager.instance.IsPopupShown<LevelStartPopup>() )
			PopupManager.instance.GetPopup<LevelStartPopup>().UpdateInventory();
	}
	
	/// <summary>
	/// Handles the server reply to an item purchase. A non-zero error code shows a localized dialog
	/// chosen by the code and re-enables the purchase button. Success replaces the ruby total,
	/// updates the inventory and shows a confirmation.
	/// </summary>
	public void CompleteBuyItem(RES_V130_BuyGameItemGoods msg)
	{
		Logger.Log("CompleteBuyItem msg.nItemType = " + msg.nItemType + " nRemainCount = " + msg.nItemCount);
		if( msg.nErrCode != 0 )
		{
			switch( (LINEPOP2_ERROR_CODE)msg.nErrCode )
			{
				case LINEPOP2_ERROR_CODE.ERR_INVALID_GOODSNO:
					LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"));
					break;
					
				case LINEPOP2_ERROR_CODE.ERR_INVALID_EVENT_KEY:
					LPCommonDialog.ShowOkay(Localization.Get("lb_event_invalid"), ()=> PopupManager.instance.HidePopup<PurchaseItemPopup>());
					break;
					
				case LINEPOP2_ERROR_CODE.ERR_EXCEED_MAX_ITEM:
					LPCommonDialog.ShowOkay(Localization.Get("lobby_exceed_max_item"));
					break;
					
				case LINEPOP2_ERROR_CODE.ERR_NOT_ENOUGH_RUBY:
					// Choosing Yes on this dialog opens the ruby shop through
					// OnRubyShopButtonClicked.
					LPCommonDialog.ShowYesNo(Localization.Get("lobby_shortage_of_ruby"), OnRubyShopButtonClicked);
                    break;

				default:
					LPCommonDialog.ShowOkay(Localization.Get("lobby_request_fail"));
					break;
			}
			// Re-enabled after every error, so the purchase can be retried.
			PopupManager.instance.GetPopup<PurchaseItemPopup>().SetButtonEnable(true);
			return;
		}

		int selectedStageID = LPCommon.instance.playingLevel != -1 ? LPCommon.instance.playingLevel : LPCommon.instance.curLevel;

		int changeRubyCount = (int)msg.nRuby - LPCommon.instance.ruby;
        // The server's ruby value replaces the local count.
        LPCommon.instance.ruby = (int)msg.nRuby;


        string alert = string.Empty;

        // A level skip marks the selected level complete and, if the result popup is open, sends
        // it back to the lobby; no confirmation dialog follows.
        if(msg.nItemType == CommonRewardType.IT_LEVEL_SKIP) {
            LPCommon.instance.isSelectedLevelCompleted = true;

            if(PopupManager.instance.IsPopupShown<LevelResultPopup>()) {
                PopupManager.instance.GetPopup<LevelResultPopup>().GoToLobby(true);
            }
        } else {
            string message = string.Empty;
            // An item type not listed here leaves message empty, so the alert still appears with
            // an empty item name.
            switch(msg.nItemType) {                
                case CommonRewardType.CRT_RAINBOW_BALL:
                    message = Localization.Get("lobby_item_rainbow_ball");
                    break;
                case CommonRewardType.CRT_MIX_BALL:
                    message = Localization.Get("lobby_item_mix_ball");
                    break;
                case CommonRewardType.CRT_ADDMOVE_FIVE:
                    message = Localization.Get("lobby_item_add5_string");
                    break;
                case CommonRewardType.CRT_HAMMER:
                    message = Localization.Get("lobby_item_hammer_string");
                    break;
                case CommonRewardType.CRT_REFRESH:
                    message = Localization.Get("lobby_item_refresh_string");
                    break;
                case CommonRewardType.CRT_MAGICSTICK:
                    message = Localization.Get("lobby_item_magicwand_string");
                    break;
                case CommonRewardType.CRT_MAGIC_HAND:
                    message = Localization.Get("lobby_item_magicglove_string");
                    break;
                case CommonRewardType.CRT_BOMB_TRIGGER:
                    message = Localization.Get("lobby_item_bombtrigger_string");
                    break;
                case CommonRewardType.CRT_MAP_KEY:
                    message = Localization.Get("lobby_item_mapkey_string");
                    break;
            }
            // The placeholders receive the item name, then the bought amount.
            alert = string.Format(Localization.Get("lobby_fill_up_item"), message, msg.nBuyItemCount.ToString());

            // Item types missing from the inventory dictionary are not added; their new count
            // appears only in the alert.
            if(LPCommon.instance._dicInventory.ContainsKey(msg.nItemType)) {
                LPCommon.instance._dicInventory[msg.nItemType].nRemainCount = msg.nItemCount;
            }

            // Runs after the dialog is closed. Ball items refresh the level start popup if it is
            // open; in-stage items refresh the running stage's counts; both then close the
            // purchase popup. Map keys and other types leave the purchase popup open.
            LPCommonDialog.ShowOkay(alert, () => {
                switch (msg.nItemType) {
                    case CommonRewardType.CRT_RAINBOW_BALL:
                    case CommonRewardType.CRT_MIX_BALL:
                        if (PopupManager.instance.IsPopupShown<LevelStartPopup>())
                        {
                            PopupManager.instance.GetPopup<LevelStartPopup>().CompleteBuyItem(msg);
                        }
                        PopupManager.instance.HidePopup<PurchaseItemPopup>();
                        break;

                    case CommonRewardType.CRT_ADDMOVE_FIVE:
                    case CommonRewardType.CRT_HAMMER:
                    case CommonRewardType.CRT_MAGICSTICK:
                    case CommonRewardType.CRT_REFRESH:
                    case CommonRewardType.CRT_MAGIC_HAND:
                    case CommonRewardType.CRT_BOMB_TRIGGER:
                        if (StageControl.instance)
                        {
                            StageControl.instance._stage.UpdateItemCount();
                        }
                        PopupManager.instance.HidePopup<PurchaseItemPopup>();
                        break;
                }
            });
        }
	}

	public void ShowFriendCoinOven()
	{
        // The tutorial step is advanced from the show callback, with false as its second argument.
        var purchaseItemPopup = PopupManager.instance.ShowPopup<PurchaseItemPopup>(() => {
            TutorialManager.instance.NextStep(TutorialManager.TutorialStep.Outside_6, false);
        });
        // SetFriendCoinOven runs on the returned popup right after ShowPopup.
        purchaseItemPopup.SetFriendCoinOven();
	}

    public void ShowFriendPointPopup(RES_V120_TreasureBoxOpenEnableInfo msg)
    {
        var pop = PopupManager.instance.GetPopup<FriendPointPopup>();
        // The spine animation is prepared before showing; the reply data is applied from the
        // callback, which is passed together with 0.1f.
        pop.InitSpineAni();
        System.Action action = () => {
            PopupManager.instance.GetPopup<FriendPointPopup>().SetInfo(msg);
        };
        pop.ShowPopup(action, 0.1f);
    }

	public void ShowTurnTableAwardControl(RES_ExecuteTurnTable msg)
	{
		// Sets NetworkController's in-game escape flag before the gacha popup shows the result.
		NetworkController.instance.isEnableInGameEscape = true;
		PopupManager.instance.ShowPopup<FriendPointGachaPopup>().SetTurnTableInfo(msg);
	}

	public void ShowExchangeAwardInfo(RES_AcceptMaterialReward msg)
	{
		PopupManager.instance.ShowPopup<FriendPointGachaPopup>().SetExchangeItemInfo(msg);
	}

	public void ShowNoticePopup(RES_NoticeList msg)
	{
		PopupManager.instance.GetPopup<NoticePopup>().SetInfo(msg);
	}
	
	public void ShowRubyShopPopup(RES_GetRubyGoodsList info)
	{
		PopupManager.instance.GetPopup<ShopPopup>().SetRubyInfo(info);
	}

	//幸运大转盘=======================
	public void ShowTurntableActivityPopup(RES_GetTurnTableInfo msg)
	{
		// SetInfo runs before ShowPopup, so the popup already holds the data when it appears.
		TurntableActivityPopup popup = PopupManager.instance.GetPopup<TurntableActivityPopup>();
		popup.SetInfo(msg);
		PopupManager.instance.ShowPopup(popup);
	}

	//积分兑换礼物界面
	public void ShowIntegralExchangePopup(RES_GetAcceptedMaterialRewards msg)
	{
		PopupManager.instance.GetPopup<IntegralExchangePopup>().SetInfo(msg);
	}
	//转盘介绍界面
	public void ShowTurntableIntroducedPopup(RES_GetTurnTableNotice msg)
	{
		PopupManager.instance.ShowPopup<TurntableIntroducedPopup>().UpdataIntroduced(msg);
	}

	//转盘记录界面
	public void UpdateTurntableRecodePopup(RES_GetTurnTableMaterialRewardRecords msg)
	{
		PopupManager.instance.GetPopup<TurntableRecodePopup>().SetRecodeInfo(msg);
	}

	public void ShowAchievementPopup(RES_AchievementList info)
	{
		AchievementPopup achievementPopup		=	PopupManager.instance.GetPopup<AchievementPopup>();
		achievementPopup.OnReceiveAchievementDataList(info);

		// If the day-task popup exists, its DestroyItem becomes the achievement delegate. This
		// choice survives only when the achievement popup is already shown, because the branch
		// below overwrites it.
		if( PopupManager.instance.IsPopupCreated<DayTaskPop>() )
		{
			DayTaskPop dayTaskPopup		=	PopupManager.instance.GetPopup<DayTaskPop>();
			achievementPopup.SetDelegate(dayTaskPopup.DestroyItem);
		}

		// On first display the popup uses its own DestroyItem, is shown, and starts tutorial
		// Outside_19 once shown. When it is already shown, only its data is refreshed.
		if( PopupManager.instance.IsPopupShown(achievementPopup) == false )
		{
			achievementPopup.SetDelegate(achievementPopup.DestroyItem);
			PopupManager.instance.ShowPopup((achievementPopup), () =>
			{
                TutorialManager.instance.StartTutorial(TutorialManager.TutorialStep.Outside_19);
			});
		}
	}
	
	public void ShowDayTaskResultPopup(RES_DayTaskList msg)
	{
		DayTaskPop dayTaskPop		=	PopupManager.instance.GetPopup<DayTaskPop>();
		dayTaskPop.OnReceiveDayTaskList(msg);
		dayTaskPop.SetDelegate(dayTaskPop.DestroyItem);
		
		if( PopupManager.instance.IsPopupShown(dayTaskPop) == false )
		{
			PopupManager.instance.ShowPopup((dayTaskPop), () => 
			                                {
				// Tutorial Outside_20 starts only if a reward can be received.
				if( dayTaskPop.IsRewardCanReceive())
                    TutorialManager.instance.StartTutorial(TutorialManager.TutorialStep.Outside_20);
			});
		}
	}

	public void ShowPlayRankingPopup()
	{
	}

	public bool isPressRankBtn = false;
	public void OnRankingButtonClicked()
	{
		NewbieDotController.Send("scene", "touch", "lobby", "rank");
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);

		if( NetworkProxy.CheckOfflineAndShowHint("offline_need_network") ) return;
		
		REQ_GetInitRankList img		=	new REQ_GetInitRankList();
		
		// The ranking button always requests rank type 1.
		img.rankType			=	1;
		NetworkController.instance.HttpAsyncCall(img);
		
		// Set after the request is sent; this class never resets it.
		isPressRankBtn = true;
	}
	public void ShowRankPopupByBtn(RES_GetInitRankList msg)
	{
		// The day-task popup is closed before the leaderboard is filled and shown.
		PopupManager.instance.HidePopup<DayTaskPop>();
		PopupManager.instance.GetPopup<LeaderboardPopup>().InitPopup(msg);
		PopupManager.instance.ShowPopup<LeaderboardPopup>();
	}

	public void ShowPurchaseInfoPopup(RES_GetCoinBalance info)
	{
		PopupManager.instance.GetPopup<SettingPopup>().ShowPurchaseInfoPopup(info);
	}

	public void UpdateEventAchiveInfo(COMMON_PROMOTION_ACHIVEMENT info)
	{
	}
	public void UpdateEventAchiveInfo(RES_V170_SendWakeUpMsgToFriend info)
	{
         
    }

    public void ShowHeartShopPopup(RES_V190_HeartGoodsList info)
    {
        PopupManager.instance.GetPopup<ShopPopup>().SetHeartView(info);
    }

    public void LinePop2TestButton()
	{
	}

	public void ShowLanguageChangePopup( LPLanguage selectLang, Action okay, Action deny )
	{
        var popup = PopupManager.instance.ShowPopup<LanguageChangePopup>();
        popup.InitPopup(selectLang, okay, deny);
    }

	public void ShowHeartPresentPopup()
	{
		HeartPresentPopup popup						=	PopupManager.instance.GetPopup<HeartPresentPopup>();
		popup.InitPopup();
		PopupManager.instance.ShowPopup(popup, () => popup.ShowBrownAni());
	}

	public void ShowRubySalePopup(RES_RubyPromotionPopup msg)
	{
		RubySalePopup ruby				=	PopupManager.instance.GetPopup<RubySalePopup>();
		ruby.InitPopup();
		PopupManager.instance.ShowPopup(ruby, () => ruby.SetInfo(msg));
	}

	public void ShowWelcomeStampPopup(RES_V170_NewbieStamp msg)
	{
         // Nothing is shown now. The popup is stored as LPCommon.WelcomeStampEvent and appears
         // only when other code invokes that action; a later call replaces an earlier stored
         // action.
         LPCommon.instance.WelcomeStampEvent = () => {
                    PopupManager.instance.ShowPopup<WelcomeStampPopup>().InitPopup(msg);
        };
    }

    public void ShowWelcomeGiftPopup(RES_V170_NotifyWakeUpReward msg)
    {
        PopupManager.instance.ShowPopup<WelcomeGiftPopup>().SetInfo(msg.rewards);
    }

    public void ShowEventRewardPopup(RES_V170_EventStageRewardNotify msg, Action next)
    {
        // The popup is shown first, then given the reward and the continuation it may call later.
        var popup = PopupManager.instance.ShowPopup<EventRewardPopup>();
        popup.SetInfo(msg.reward);
        popup.SetDelegate(next);
    }

	public void ShowWeeklyMissionPopup(RES_V200_WeeklyMissionStatus msg)
	{
		// The new-mission badge is cleared only when no daily tasks remain.
		if(_newMission.activeSelf && LPCommon.instance.dayTaskCount <= 0) {
			_newMission.SetActive(false);
		}

        var popup = PopupManager.instance.GetPopup<DayTaskPop>();
        // If the day-task popup is open, only its weekly part is refreshed. Otherwise it is
        // initialised with the weekly data and shown with the extra arguments null, 0f, true and
        // false.
        if(PopupManager.instance.IsPopupShown(popup)) {
            popup.weeklyMissionPopup.SetInfo(msg);
        } else {
            popup.InitPopup(msg);
            popup.SetDelegate(popup.DestroyItem);
            
            PopupManager.instance.ShowPopup((popup), null, 0f, true, false);
        }
    }

	public void RequestWeeklyMission( Action next )
	{
	}

	public void ShowWeeklyRewardNotify(RES_V200_WeeklyMissionRewardNotify msg)
	{
		// The reward type arrives as a number and is cast through int to the enum.
		CommonRewardType rewardType		=	(CommonRewardType)(int)msg.rewardType;
		int rewardAmount				=	(int)msg.rewardAmount;
			
		// Runs after the dialog closes: restores the refresh state to Show and lets the level
		// result popup continue to its next action.
		Action showItems				=	()=> {
			LPRefreshController.instance.SetRefreshState(RefreshStateDef.State_Show);
	            PopupManager.instance.GetPopup<LevelResultPopup>().CheckNextAction();
        };

		string alert					=	null;

		// Friend coin and ruby rewards use the "no_bag" texts; every other type uses the standard
		// ones, and isAllComplete picks the final variant.
		if( rewardType == CommonRewardType.CRT_FRIEND_COIN || rewardType == CommonRewardType.CRT_RUBY )
		{	
			if( msg.isAllComplete ) alert		=	Localization.Get("lb_weekly_mission_clear_final_no_bag");
			else 					alert		=	Localization.Get("lb_weekly_mission_clear_no_bag");
		}
		else
		{
			if( msg.isAllComplete ) alert		=	Localization.Get("lb_weekly_mission_clear_final");
			else 					alert		=	Localization.Get("lb_weekly_mission_clear");
		}


		// After a finished stage, the dialog is queued on the level result popup. Otherwise it is
		// stored and shown only when LPCommon.weeklyMissionEvent is invoked.
		if( StageControl.instance && StageControl.instance._stage.isFinished )
		{
			PopupManager.instance.GetPopup<LevelResultPopup>().AddResultNext(()=>LPCommonDialog.ShowOkay(alert, showItems));
		}
		else
		{		
			// Replaces any earlier stored event; the continuation passed in runs after the dialog
			// is closed and the refresh state is reset.
			LPCommon.instance.weeklyMissionEvent = delegate(Action next)
			{
        		LPCommonDialog.ShowOkay(alert, ()=>{
					LPRefreshController.instance.SetRefreshState(RefreshStateDef.State_Show);
					next( );
				});
			};
		}
	}

	public void OnAchievementButtonClick()
	{
		NewbieDotController.Send("scene", "touch", "lobby", "achievement");
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);

		if( NetworkProxy.CheckOfflineAndShowHint("offline_need_network") ) return;

		// create request.
		AchievementPopup popup		=	PopupManager.instance.GetPopup<AchievementPopup>();
		popup.InitPopup();
	}
	
	public void showMonthCardUI()
	{
		// The monthly card shop opens only with a network connection.
		if( NetworkProxy.CheckOfflineAndShowHint("offline_need_network") )	return;
		ShopPopup.Show(ShopPopup.SHOP_MODE.MONTHLY);
	}
	
	public void OnInventoryButtonClicked()
	{
        if (LPCommon.instance.block_leftBottom) return;

        NewbieDotController.Send("scene", "touch", "lobby", "inventory");
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);

        // Opens the popup and requests inventory data only if it is not already shown.
        if( PopupManager.instance.IsPopupShown<InventoryPopup>() == false )
			PopupManager.instance.ShowPopup<InventoryPopup>().REQData();
	}

    public void OnCashButtonClicked()
    {
        // Opens the cash bag popup without the block, offline or sound steps the other buttons
        // use.
        PopupManager.instance.ShowPopup<CashBagPopup>();
    }
}
