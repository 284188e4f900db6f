/*
 * Drives the in-level HUD as a scene singleton. Awake publishes it and other code reaches it
 * through GameUIControl.instance. Score, turn, coin and mission updates are forwarded to a
 * Background component, and most of those calls return early when no background is loaded. Six
 * item buttons show owned copies plus time-limited copies. Update ticks the time-limited
 * countdowns in unscaled time, and when one runs out AddTimeLimitItem removes a copy, restarts the
 * timer and redraws the event badges through UpdateEvent. Notification, combo and no-more-move
 * banners run as coroutines that toggle curtains and the _isNotifying and _isGameEnd flags, which
 * in turn suppress combos, the last-five effect and the turn highlight. Button enable and disable
 * sets gate input during tutorials and popups, and result, mission, continue and pause popups open
 * through PopupManager.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameUIControl : MonoBehaviour
{
	/// <summary>
	/// Single shared reference, set in Awake and cleared in OnDestroy, so it is null before the
	/// component wakes and after it is destroyed. A second instance would overwrite it, and
	/// destroying either one nulls it.
	/// </summary>
	private static GameUIControl _instance = null;
	public static GameUIControl instance
	{
		get
		{
			return GameUIControl._instance;
		}
		set
		{
			GameUIControl._instance = value;
		}
	}

	/// <summary>
	/// _showNotification switches this curtain on for the whole notification and off at its end;
	/// Start and Initialize also hide it.
	/// </summary>
	[SerializeField]
	private Sprite	_curtain;
	public Sprite curtain
	{
		get
		{
			return this._curtain;
		}
	}
	/// <summary>
	/// Hidden in Start and shown only after a party-time or EveryDay-clear notification has
	/// finished its banner.
	/// </summary>
	[SerializeField]
	private Sprite _effectCurtain;
	public Sprite effectCurtain
	{
		get
		{
			return this._effectCurtain;
		}
	}
	/// <summary>
	/// TutorialTransOff only deactivates this object's GameObject; this class never re-enables it.
	/// </summary>
	[SerializeField]
	private Animator _tutorialTransparency;
	public void TutorialTransOff()
	{
		this._tutorialTransparency.gameObject.SetActive(false);
	}
	/// <summary>
	/// Holds the score, turn, mission and avatar widgets that most setters below forward to. It may
	/// be assigned in the inspector or created by LoadBackground, which leaves an existing one in
	/// place.
	/// </summary>
	[SerializeField]
	private Background _background;
	public Background background
	{
		get
		{
			return this._background;
		}
		set
		{
			this._background = value;
		}
	}
	/// <summary>
	/// _spriteCombo carries the five combo frames, _spriteFail is the mission-fail banner and
	/// _spriteCloud is played by _showCloud.
	/// </summary>
	[SerializeField]
	private PackedSprite _spriteCombo;
	[SerializeField]
	private PackedSprite _spriteClear;
	[SerializeField]
	private PackedSprite _spriteFail;
	[SerializeField]
	private PackedSprite _spriteCloud;
	[SerializeField]
	private PackedSprite _spriteParty;
	/// <summary>
	/// ShowNoMoreMove sets this sprite's frame and the background's size per language before
	/// _noMoreMove is shown.
	/// </summary>
	[SerializeField]
	private PackedSprite _spriteNoMoreMove;
	[SerializeField]
	private PackedSprite _spriteNoMoreMoveBG;
	[SerializeField]
	private GameObject _noMoreMove;
	/// <summary>
	/// These overlays are toggled by ShowMagicCurtain, ShowSwapCurtain and ShowBombTriggerCurtain;
	/// the bomb trigger one is a component so it can run its own show and hide logic with a
	/// completion callback.
	/// </summary>
	[SerializeField]
    private GameObject _magicCurtain;
    [SerializeField]
    private GameObject _swapCurtain;
	[SerializeField]
    private BombTrigger _bombTriggerCurtain;
	[SerializeField]
	private GameObject _partyTimeAni;

	/// <summary>
	/// _partTimeContainer is the banner for both party time and mission clear; _partTitleIcon gets
	/// a different sprite name per case and is scaled in while the banner is up.
	/// </summary>
	[SerializeField]
    private GameObject _partTimeContainer;
    [SerializeField]
    private UISprite _partTitleIcon;

	/// <summary>
	/// Start hides the record and stop buttons; only the record methods further down show them
	/// again.
	/// </summary>
	public EZUIButton	_pauseButton;
    public EZUIButton _recordButton;
    public EZUIButton _recordStopButton;
    public SpriteText _recordText;
    /// <summary>
    /// _txtLevel is expected to have an Animator with 'stage_number' and 'New State' states and
    /// children named 'StageNumber' and 'HZLeft', which SetLevelText looks up by name.
    /// </summary>
    public GameObject _txtLevel;

	/// <summary>
	/// The six item buttons, always in this order: hammer, rainbow, move plus, refresh, magic swap,
	/// bomb trigger. Each one has a board, a count label, an event badge and a countdown label in
	/// the groups below.
	/// </summary>
	public EZUIButton _itemHammerButton;
	public EZUIButton _itemRainbowButton;
	public EZUIButton _itemMovePlusButton;
	public EZUIButton _itemRefreshButton;
    public EZUIButton _itemMagicSwapButton;
    public EZUIButton _itemBombTriggerButton;

    /// <summary>
    /// UpdateEvent switches these board sprites between frame 0 and frame 1.
    /// </summary>
    public PackedSprite _itemHammerBoard;
    public PackedSprite _itemRainbowBoard;
    public PackedSprite _itemMovePlusBoard;
    public PackedSprite _itemRefreshBoard;
    public PackedSprite _itemMagicSwapBoard;
    public PackedSprite _itemBombTriggerBoard;

	/// <summary>
	/// These labels show owned plus time-limited copies, and the Set...Count methods cap the text
	/// at '99+'.
	/// </summary>
	public SpriteText	_itemHammerCountText;
	public SpriteText	_itemRainbowCountText;
	public SpriteText	_itemMovePlusCountText;
	public SpriteText	_itemRefreshCountText;
    public SpriteText _itemMagicSwapCountText;
    public SpriteText _itemBombTriggerCountText;

	/// <summary>
	/// The callbacks in UpdateEvent show or hide these event badges and set them to frame 0, 2 or
	/// 3.
	/// </summary>
	public PackedSprite _spriteHammerItemEvent;
	public PackedSprite _spriteMagicwandItemEvent;
	public PackedSprite _spriteMovePlusItemEvent;
	public PackedSprite _spriteRefreshItemEvent;
    public PackedSprite _spriteMagicSwapItemEvent;
    public PackedSprite _spriteBombTriggerItemEvent;

	/// <summary>
	/// Visible only while the item has time-limited copies and a positive limit;
	/// UpdateTimeLimitItemTimeLeft rewrites the text every frame in MM:SS.
	/// </summary>
	public SpriteText _itemHammerTimeCountText;
	public SpriteText _itemRainbowTimeCountText;
	public SpriteText _itemMovePlusTimeCountText;
	public SpriteText _itemRefreshTimeCountText;
    public SpriteText _itemMagicSwapTimeCountText;
    public SpriteText _itemBombTriggerTimeCountText;

	/// <summary>
	/// Copies the player owns, stored by the Set...Count methods; GetItemCount adds the matching
	/// time-limited count to it.
	/// </summary>
	[HideInInspector]
	public int itemHammerCount = 0;
	[HideInInspector]
	public int itemRainbowCount = 0;
	[HideInInspector]
	public int itemMovePlusCount = 0;
	[HideInInspector]
	public int itemRefreshCount = 0;
    [HideInInspector]
    public int itemMagicSwapCount = 0;
    [HideInInspector]
    public int itemBombTriggerCount = 0;
	/// <summary>
	/// Number of time-limited copies per item. AddTimeLimitItem adds to it, and the countdown
	/// removes one when the time runs out. A value above zero also makes the item button pass true
	/// as UseItem's second argument.
	/// </summary>
	[HideInInspector]
	public int itemHammerTimeLimitCount = 0;
	[HideInInspector]
	public int itemRainbowTimeLimitCount = 0;
	[HideInInspector]
	public int itemMovePlusTimeLimitCount = 0;
	[HideInInspector]
	public int itemRefreshTimeLimitCount = 0;
	[HideInInspector]
	public int itemMagicSwapTimeLimitCount = 0;
	[HideInInspector]
	public int itemBombTriggerTimeLimitCount = 0;
	/// <summary>
	/// Seconds left on the current time-limited copy, decremented by unscaled frame time. It is
	/// reset to the full limit whenever copies are added, or when one expires and others remain,
	/// and to 0 when none remain.
	/// </summary>
	[HideInInspector]
	public float itemHammerTimeLeft = 0f;
	[HideInInspector]
	public float itemRainbowTimeLeft = 0f;
	[HideInInspector]
	public float itemMovePlusTimeLeft = 0f;
	[HideInInspector]
	public float itemRefreshTimeLeft = 0f;
	[HideInInspector]
	public float itemMagicSwapTimeLeft = 0f;
	[HideInInspector]
	public float itemBombTriggerTimeLeft = 0f;
	/// <summary>
	/// Full countdown length in seconds for one time-limited copy, kept so the next copy can
	/// restart from it.
	/// </summary>
	[HideInInspector]
	public int itemHammerTimeLimit = 0;
	[HideInInspector]
	public int itemRainbowTimeLimit = 0;
	[HideInInspector]
	public int itemMovePlusTimeLimit = 0;
	[HideInInspector]
	public int itemRefreshTimeLimit = 0;
	[HideInInspector]
	public int itemMagicSwapTimeLimit = 0;
	[HideInInspector]
	public int itemBombTriggerTimeLimit = 0;

	/// <summary>
	/// ShowHightLight plays this turn highlight once, and its completion delegate deactivates it.
	/// </summary>
	[SerializeField]
	private PackedSprite _hightLightForTurn;

	[SerializeField]
	private GameObject[] _eventContainer;

	/// <summary>
	/// The iPhone X layout in Start moves these anchors; _itemButtons is a separate inspector list
	/// of transforms repositioned there.
	/// </summary>
	[SerializeField]
	private Transform _StageLevelAnchor;
	[SerializeField]
	private Transform[] _itemButtons;

	/// <summary>
	/// _lastFivaObj holds the 'LastFiveShow' animation started by ShowLastFiveEffect.
	/// </summary>
	[SerializeField]
	private GameObject _lastFivaObj;

	/// <summary>
	/// True from ShowNotification until _showNotification finishes; ShowCombo does nothing while it
	/// is set.
	/// </summary>
	private bool _isNotifying	= false;
	public  bool isNotifying
	{
		get
		{
			return this._isNotifying;
		}
	}

	/// <summary>
	/// Set by ShowNotification and cleared by Start, Initialize and StartGameUI; while it is set,
	/// ShowLastFiveEffect and ShowHightLight do nothing.
	/// </summary>
	private bool _isGameEnd		= false;

	/// <summary>
	/// Lets the last-five effect play at most once between the resets in Start, Initialize and
	/// StartGameUI.
	/// </summary>
	private bool _isShowLastFiveEffect = false;
	public bool isShowLastFiveEffect
	{
		get
		{
			return _isShowLastFiveEffect;
		}
		set
		{
			_isShowLastFiveEffect = value;
		}
	}

	/// <summary>
	/// isRecord drives the elapsed-time text in Update. isStartRecordClick blocks stop requests
	/// until ChangeIsCanStopStatus clears it 1.3 s later.
	/// </summary>
	bool isRecord = false;
    bool isStartRecordClick = false;

	/// <summary>
	/// Publishing in Awake makes instance available to other components' Start methods in the same
	/// scene load.
	/// </summary>
	void	Awake()
	{
		GameUIControl.instance	= this;
	}
	
    /// <summary>
    /// Reference time for the recording clock in Update; ShowRecordView sets it to the moment
    /// recording starts.
    /// </summary>
    System.DateTime startTime = System.DateTime.Now;
    /// <summary>
    /// Resets the per-level flags and hides the recording, last-five and curtain objects. It then
    /// disables every button until Initialize or EnableAllButtons turns them back on.
    /// </summary>
    void	Start()
	{
		this._isGameEnd				= false;
		this._isShowLastFiveEffect	= false;

        this._recordButton.gameObject.SetActive(false);
        this._recordStopButton.gameObject.SetActive(false);
		this._lastFivaObj.SetActive(false);

		this.DisableAllButtons();

		this._curtain.gameObject.SetActive(false);
		this._effectCurtain.gameObject.SetActive(false);

		// When a MapInfoTool instance exists, the pause and item buttons are hidden, otherwise
		// shown; either way their input stays off from DisableAllButtons.
		if(MapInfoTool.instance == null)
		{
			this._pauseButton.gameObject.SetActive(true);
			this._itemHammerButton.gameObject.SetActive(true);
			this._itemRainbowButton.gameObject.SetActive(true);
			this._itemMovePlusButton.gameObject.SetActive(true);
			this._itemRefreshButton.gameObject.SetActive(true);
			this._itemMagicSwapButton.gameObject.SetActive(true);
			this._itemBombTriggerButton.gameObject.SetActive(true);
		}
		else
		{
			this._pauseButton.gameObject.SetActive(false);
			this._itemHammerButton.gameObject.SetActive(false);
			this._itemRainbowButton.gameObject.SetActive(false);					
			this._itemMovePlusButton.gameObject.SetActive(false);
			this._itemRefreshButton.gameObject.SetActive(false);
			this._itemMagicSwapButton.gameObject.SetActive(false);
			this._itemBombTriggerButton.gameObject.SetActive(false);
		}

		// Draws the item event badges from the current time-limited counts, which are still at
		// their initial 0 unless something set them earlier.
		this.UpdateEvent();		
		
		// Scales the whole HUD by 1136 divided by the NGUI root's manual height. Each anchored
		// element's y is multiplied by the inverse, so its offset stays the same before the top or
		// bottom restriction is applied. For example, a manual height of 1420 gives scale 0.8: a
		// pause button at y 500 becomes 625 locally, which is 500 again after the 0.8 parent
		// scale.
		if (UITools.isIphoneX) {
			float scale = 1136f / UITools.GetNGUIRootManualHeight();
			transform.localScale = new Vector3(scale, scale, 1);
			
			scale = 1.0f / scale;
			Vector3 oldPos = _pauseButton.transform.localPosition;
			oldPos.y *= scale;
			_pauseButton.transform.localPosition = oldPos;
			UITools.RestrictForIphoneXTop(_pauseButton.transform);
			oldPos = _StageLevelAnchor.localPosition;
			oldPos.y *= scale;
			_StageLevelAnchor.localPosition = oldPos;
			UITools.RestrictForIphoneXTop(_StageLevelAnchor);
			
			// Each item button transform gets the same inverse scaling and is then held against
			// the bottom edge instead of the top.
			for (int i = 0, imax = _itemButtons.Length; i < imax; ++i) {
				oldPos = _itemButtons[i].localPosition;
				oldPos.y *= scale;
				_itemButtons[i].localPosition = oldPos;
				UITools.RestrictForIphoneXBottom(_itemButtons[i]);
			}
		}
	}

	/// <summary>
	/// Shows the level banner. Normal and BearPark put the level number in 'StageNumber' and show
	/// 'HZLeft', taking playingLevel or beerClickedLevel according to
	/// LPCommon._advanceProcessState. Every other mode plays the same animation with an empty label
	/// and 'HZLeft' hidden. StartGameUI calls this.
	/// </summary>
	public void SetLevelText(){
		GameMode mode = LPCommon.instance.GetGameModeByLevel(LPCommon.instance.startGameInfo.mapID);
        if (mode == GameMode.Normal )
        {
            this._txtLevel.gameObject.SetActive(true);
            this._txtLevel.GetComponent<Animator>().Play("stage_number");
            if (LPCommon._advanceProcessState == false)
            {
                this._txtLevel.transform.Find("StageNumber").GetComponent<SpriteText>().Text = LPCommon.instance.playingLevel.ToString();
            }
            else
            {
                this._txtLevel.transform.Find("StageNumber").GetComponent<SpriteText>().Text = LPCommon.instance.beerClickedLevel.ToString();
            }

			this._txtLevel.transform.Find("HZLeft").gameObject.SetActive(true);
        }else if(mode == GameMode.BearPark){
            this._txtLevel.gameObject.SetActive(true);
            this._txtLevel.GetComponent<Animator>().Play("stage_number");
            if (LPCommon._advanceProcessState == false)
            {
                this._txtLevel.transform.Find("StageNumber").GetComponent<SpriteText>().Text = LPCommon.instance.playingLevel.ToString();
            }
            else
            {
                this._txtLevel.transform.Find("StageNumber").GetComponent<SpriteText>().Text = LPCommon.instance.beerClickedLevel.ToString();
            }

			this._txtLevel.transform.Find("HZLeft").gameObject.SetActive(true);
		}else {
			this._txtLevel.gameObject.SetActive(true);
            this._txtLevel.GetComponent<Animator>().Play("stage_number");
            this._txtLevel.transform.Find("StageNumber").GetComponent<SpriteText>().Text = string.Empty;
			this._txtLevel.transform.Find("HZLeft").gameObject.SetActive(false);
		}

	}

	/// <summary>
	/// Clears the static instance unconditionally and nulls the serialized and public references,
	/// so any later call on this object would meet null fields.
	/// </summary>
	void	OnDestroy()
	{
		GameUIControl._instance		= null;

		this._curtain				= null;
		this._effectCurtain			= null;
		this._tutorialTransparency	= null;

		this._background			= null;

		this._spriteCombo			= null;
		this._spriteClear			= null;
		this._spriteFail			= null;
		this._spriteCloud			= null;
		this._spriteParty			= null;
		this._spriteNoMoreMove		= null;
		this._spriteNoMoreMoveBG	= null;

		this._noMoreMove			= null;
		this._magicCurtain          = null;
        this._swapCurtain           = null;
        this._bombTriggerCurtain    = null;
		this._partyTimeAni			= null;
		

		this._pauseButton			= null;
        this._recordButton          = null;
        this._recordStopButton      = null;

		this._itemHammerButton		= null;
		this._itemRainbowButton		= null;
		this._itemMovePlusButton	= null;
		this._itemRefreshButton		= null;
        this._itemMagicSwapButton   = null;
        this._itemBombTriggerButton = null;

		this._itemHammerCountText	= null;
        this._txtLevel              = null;

		this._itemRainbowCountText	= null;
		this._itemMovePlusCountText	= null;
		this._itemRefreshCountText	= null;
        this._itemMagicSwapCountText = null;
        this._itemBombTriggerCountText = null;

		this._spriteHammerItemEvent		= null;
		this._spriteMagicwandItemEvent	= null;
		this._spriteMovePlusItemEvent	= null;
		this._spriteRefreshItemEvent	= null;
        this._spriteMagicSwapItemEvent  = null;
        this._spriteBombTriggerItemEvent = null;

        this._partTimeContainer = null;
        this._partTitleIcon = null;
		this._lastFivaObj = null;
	}

	/// <summary>
	/// Item countdowns run every frame. The recording clock runs only while isRecord is set, and
	/// its label is rewritten only when the formatted text changes.
	/// </summary>
	void	Update()
	{
		this.UpdateTimeLimitItemTimeLeft();
        if (isRecord == false)
            return;
        System.DateTime nowTime = System.DateTime.Now;

        System.TimeSpan newTime = nowTime.Subtract(startTime);

        // Convert.ToInt32 on a double rounds to the nearest integer, with halves going to the even
        // neighbour: 2.5 s shows as 00:00:02 and 3.5 s as 00:00:04.
        string timeStr =  parseTimeSecondsHHMMSS(System.Convert.ToInt32(newTime.TotalSeconds));

        if (_recordText.text == timeStr)
            return;

        _recordText.Text = timeStr;
    }

	/// <summary>
	/// Per-level reset: re-initialises the background, hides the stage number and enables all
	/// buttons, which also restores their z. It hides the curtain and last-five object and clears
	/// the notifying, last-five and game-end flags.
	/// </summary>
	public void	Initialize()
	{
		this._isNotifying = false;

		if(this.background != null)
		{
			this.background.Initialize();
		}

		this.HideStageNumber();
		this.EnableAllButtons();
		this._curtain.gameObject.SetActive(false);

		this._lastFivaObj.SetActive(false);
		this._isShowLastFiveEffect	= false;
		this._isGameEnd				= false;
    }
	   
	/// <summary>
	/// Plays the last-five animation once per level. It is skipped after a game-ending
	/// notification, when already shown, or while the tutorial runs. TutorialManager.instance is
	/// dereferenced, so it must exist.
	/// </summary>
	public void ShowLastFiveEffect()
	{
		if(this._isGameEnd || this._isShowLastFiveEffect || TutorialManager.instance.isOnGoing)
		{
			return;
		}

		this._isShowLastFiveEffect 	= true;
		this._lastFivaObj.SetActive(true);
		this._lastFivaObj.GetComponent<Animation>().Play("LastFiveShow");
	}

	/// <summary>
	/// Puts the banner's Animator into 'New State' before deactivating it; SetLevelText later
	/// reactivates the banner and plays 'stage_number'.
	/// </summary>
	private void		HideStageNumber()
	{
		if(this._txtLevel == null)
		{
			return;
		}

        this._txtLevel.GetComponent<Animator>().Play("New State");
		this._txtLevel.gameObject.SetActive(false);
	}

	/// <summary>
	/// Returns true at once when a background already exists, without loading path. Otherwise it
	/// instantiates path through LPUtilities, parents it under this HUD at local (0, -60, 100) with
	/// unit scale, and keeps its Background component. A false result means either the load or the
	/// component lookup failed, and each case is logged.
	/// </summary>
	public bool		LoadBackground(string path)
	{
		if (this.background == null){
			GameObject clone = LPUtilities.Instantiate(path) as GameObject;
			if (clone == null){
				Logger.Log("Loading background is failed. : " + path);
				return false;
			}

			clone.transform.parent			= this.transform;
			clone.transform.localPosition	= new Vector3(0f, -60f, 100f);
			clone.transform.localScale		= Vector3.one;

			Background background = (Background)clone.GetComponent(typeof(Background));
			if(background == null){
				Logger.LogError("Can't find Background component.");
				return false;
			}

			this._background = background;
		}

		return true;
	}

    /// <summary>
    /// Plain activation toggles with no animation or callback, unlike the bomb trigger curtain
    /// below.
    /// </summary>
    public void ShowSwapCurtain(bool show)
    {
        this._swapCurtain.SetActive(show);
    }

	public void ShowMagicCurtain(bool show)
	{
		this._magicCurtain.SetActive(show);
	}

    /// <summary>
    /// Showing activates the curtain before ShowBombTrigger receives the callback. Hiding calls
    /// HideBombTrigger before deactivating, so the component runs its own hide logic while its
    /// object is still active.
    /// </summary>
    public void ShowBombTriggerCurtain(bool show, Action next = null)
    {
        if (show)
        {
            this._bombTriggerCurtain.gameObject.SetActive(true);
            this._bombTriggerCurtain.ShowBombTrigger(next);
        }
        else
        {
            this._bombTriggerCurtain.HideBombTrigger();
            this._bombTriggerCurtain.gameObject.SetActive(false);
        }
    }

	/// <summary>
	/// Falls back to Vector3.zero when no background is loaded; Unity's bool conversion also treats
	/// a destroyed background as missing.
	/// </summary>
	public Vector3 GetTurnPosition()
	{
		return (this.background) ? this.background.GetTurnPosition() : Vector3.zero;
	}

	public void HighlightTurn(bool highlight)
	{
		if(this.background){
			this.background.HighlightTurn(highlight);
		}
	}

	/// <summary>
	/// If the banner is already active, next runs immediately and no second banner is queued.
	/// Otherwise the sprite frame and background size come from LPLocalization.LPLanguage; any
	/// language outside the five listed keeps whatever frame and size the sprites already have.
	/// </summary>
	public void		ShowNoMoreMove(Action next)
	{
		if(this._noMoreMove.gameObject.activeSelf == false)
		{
			this._noMoreMove.gameObject.SetActive(true);

			switch(LPLocalization.LPLanguage)
			{
				case SystemLanguage.English:
				{
					this._spriteNoMoreMove.SetFrame(0, 0);
					this._spriteNoMoreMoveBG.SetSize(600, 150);
				}
				break;
				case SystemLanguage.Japanese:
				{
					this._spriteNoMoreMove.SetFrame(0, 1);
					this._spriteNoMoreMoveBG.SetSize(600, 144);
				}
				break;
				case SystemLanguage.Korean:
				{
					this._spriteNoMoreMove.SetFrame(0, 2);
					this._spriteNoMoreMoveBG.SetSize(600, 146);
				}
				break;
				case SystemLanguage.Thai:
				{
					this._spriteNoMoreMove.SetFrame(0, 3);
					this._spriteNoMoreMoveBG.SetSize(600, 99);
				}
				break;
				case SystemLanguage.Chinese:
				{
					this._spriteNoMoreMove.SetFrame(0, 4);
					this._spriteNoMoreMoveBG.SetSize(600, 100);
				}
				break;
			}

			// The coroutine calls next only after the banner has been hidden.
			this.StartCoroutine(this._showNoMoreMove(next));
		}
		else
		{
			if(next != null)
			{
				next();
			}
		}
	}
	/// <summary>
	/// Waits for the length of the 'NoMoreMoves' clip before hiding the banner and calling next.
	/// Without an Animation component there is no yield, so the banner is hidden and next runs
	/// inside the StartCoroutine call itself.
	/// </summary>
	private IEnumerator	_showNoMoreMove(Action next)
	{
		Animation ani = (Animation)this._noMoreMove.GetComponent(typeof(Animation));
		if(ani != null)
		{
			ani.Play();
			yield return new WaitForSeconds(ani["NoMoreMoves"].length);
		}

		this._noMoreMove.gameObject.SetActive(false);

		if (next != null){
			next();
		}
	}
	/// <summary>
	/// Ends the level's UI. It hides any combo banner, marks the game ended, plays a sound and
	/// avatar state for clear or fail, and runs _showNotification with the chosen banner. Mission
	/// clear in EveryDay mode uses a different sound and title sprite. Party time skips the banner
	/// and only calls ReleaseFireWork when background.GetTurn() returns 0.
	/// </summary>
	public void		ShowNotification(Notification noti)
	{
		// A combo banner still on screen is reset to scale one and hidden before the notification
		// starts.
		if(this._spriteCombo.gameObject.activeSelf)
		{
			this.StopCoroutine("_showCombo");
			this._spriteCombo.gameObject.transform.localScale = Vector3.one;
			this._spriteCombo.gameObject.SetActive(false);
		}

		// Set for every notification, party time included, so ShowLastFiveEffect and
		// ShowHightLight stop responding from here on.
		this._isGameEnd	= true;
		
		GameObject go = null;
		switch(noti)
		{
			case Notification.MissionClear:
			{
				if(LPCommon.instance.GetGameModeByLevel(LPCommon.instance.startGameInfo.mapID) == GameMode.EveryDay)
				{
					Speaker.instance.Play(SoundTags.IG_FX_HEARTCHARGE);
                    this._partTitleIcon.spriteName = "wanchengtiaozhan";
				}
				else
				{
					Speaker.instance.Play(SoundTags.IG_FX_LEVEL_CLEAR);
                    this._partTitleIcon.spriteName = "jianglishike";
                }
				this.background.SetAvatorState(AvatorState.Clear);

                go = this._partTimeContainer;
				Logger.Log("Notification.MissionClear");
			}
			break;
			case Notification.MissionFail:
			{
				Speaker.instance.Play(SoundTags.IG_FX_LEVEL_FAIL);
				this.background.SetAvatorState(AvatorState.Fail);

				go = this._spriteFail.gameObject;
			}
			break;
		}

		// Party time is handled outside the switch. Its early return happens after _isGameEnd is
		// already set and leaves _isNotifying unchanged.
		if(noti == Notification.PartyTime)
		{
			if(this._background.GetTurn() == 0)
			{
				this.ReleaseFireWork();
				return;
			}

			Speaker.instance.Play(SoundTags.IG_FX_PARTYTIME);
            go = this._partTimeContainer;
			Logger.Log("Notification.PartyTime");
		}

		// Set before the coroutine starts and cleared at its end; combos are ignored in between.
		this._isNotifying = true;

		this.StartCoroutine( this._showNotification(go, noti) );
	}

	/// <summary>
	/// Shows go with the curtain and waits for its 'Notification' clip. For party time or an
	/// EveryDay clear, it scales the title icon in over 0.3 s, holds 1.8 s, scales go down to 0.1
	/// over 0.3 s and waits 0.4 s. The party path then restores go's scale, calls ReleaseFireWork
	/// and shows the effect curtain after another 0.2 s. A plain clear only calls ReleaseFireWork,
	/// and a fail just hides go.
	/// </summary>
	private IEnumerator _showNotification(GameObject go, Notification noti)
	{
		go.SetActive(true);
		this._curtain.gameObject.SetActive(true);

		Animation ani = (Animation)go.GetComponent(typeof(Animation));
		if(ani != null)
		{
			ani.Play();
			yield return new WaitForSeconds(ani["Notification"].length);
		}

		bool isShowPartAni = false;
		if(noti == Notification.PartyTime)
		{
			isShowPartAni = true;
		}
		else if(noti == Notification.MissionClear && LPCommon.instance.GetGameModeByLevel(LPCommon.instance.startGameInfo.mapID) == GameMode.EveryDay)
		{
			isShowPartAni = true;
		}
		

		
        if (isShowPartAni) 
        {
            // Starting from zero scale makes the iTween ScaleTo grow the icon from nothing to full
            // size.
            this._partTitleIcon.gameObject.transform.localScale = Vector3.zero;
            Hashtable tw2 = iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", 0.3f, "easetype", iTween.EaseType.linear);
            iTween.ScaleTo(this._partTitleIcon.gameObject, tw2);
           
            yield return new WaitForSeconds(1.8f);
            
            Hashtable tw = iTween.Hash("scale", new Vector3(0.1f,  0.1f, 0.1f), "time", 0.3f, "easetype", iTween.EaseType.linear);
            iTween.ScaleTo(go, tw);

            yield return new WaitForSeconds(0.4f);
        }
		
		
		go.SetActive(false);
		
		
        if (isShowPartAni)
        {
            // The shrink tween left go at 0.1 scale; restoring scale one keeps the next showing of
            // the same container at full size.
            go.transform.localScale = Vector3.one;
            this.ReleaseFireWork();
            yield return new WaitForSeconds(0.2f);
            this._effectCurtain.gameObject.SetActive(true);
        }
        else if (noti == Notification.MissionClear)
        {
            this.ReleaseFireWork();
        }


		// Both flags clear only after every wait above, so on the party path the curtain stays up
		// about 2.4 s longer than the animation clip.
		this._isNotifying = false;

		this._curtain.gameObject.SetActive(false);
	}

	/// <summary>
	/// Plays the 'Cloud' clip on the cloud sprite and hides the sprite once the clip's length has
	/// elapsed.
	/// </summary>
	private IEnumerator _showCloud()
	{
		this._spriteCloud.gameObject.SetActive(true);
		
		Animation ani = (Animation)this._spriteCloud.gameObject.GetComponent(typeof(Animation));
		if(ani != null)
		{
			ani.Play();
			yield return new WaitForSeconds(ani["Cloud"].length);
		}

		this._spriteCloud.gameObject.SetActive(false);
	}

	private IEnumerator _firework()
	{
		yield return null;
	}

	public void ReleaseFireWork()
	{
	}

	/// <summary>
	/// Restarts the combo banner from scale one; it is ignored while a notification is running.
	/// </summary>
	public void		ShowCombo(Combo effect)
	{
		if (_isNotifying)
			return;

		this.StopCoroutine("_showCombo");

		this._spriteCombo.gameObject.transform.localScale = Vector3.one;

		this.StartCoroutine(this._showCombo(effect));
	}

	/// <summary>
	/// Frames 0 to 4 of 'Combo' and the 3COMBO to 7COMBO sounds follow Nice, Good, Great, Excellent
	/// and Awesome in order. Any other value keeps the current frame and plays no sound. The banner
	/// hides after the 'Combo' clip length.
	/// </summary>
	private IEnumerator _showCombo(Combo effect)
	{
		this._spriteCombo.gameObject.SetActive(true);

		switch(effect)
		{
			case Combo.Nice:
			{
				this._spriteCombo.SetFrame("Combo", 0);
				Speaker.instance.Play(SoundTags.IG_FX_COMBOSOUND_3COMBO);
			}
			break;
			case Combo.Good:
			{
				this._spriteCombo.SetFrame("Combo", 1);
				Speaker.instance.Play(SoundTags.IG_FX_COMBOSOUND_4COMBO);
			}
			break;
			case Combo.Great:
			{
				this._spriteCombo.SetFrame("Combo", 2);
				Speaker.instance.Play(SoundTags.IG_FX_COMBOSOUND_5COMBO);
			}
			break;
			case Combo.Excellent:
			{
				this._spriteCombo.SetFrame("Combo", 3);
				Speaker.instance.Play(SoundTags.IG_FX_COMBOSOUND_6COMBO);
			}
			break;
			case Combo.Awesome:
			{
				this._spriteCombo.SetFrame("Combo", 4);
				Speaker.instance.Play(SoundTags.IG_FX_COMBOSOUND_7COMBO);
			}
			break;
		}
		
		Animation ani = (Animation)this._spriteCombo.gameObject.GetComponent(typeof(Animation));
		if(ani != null)
		{
			ani.Play();
			yield return new WaitForSeconds(ani["Combo"].length);
		}

		this._spriteCombo.gameObject.SetActive(false);
	}

	/// <summary>
	/// Called at level start once a background exists. It resets the end and last-five flags, then
	/// shows the level banner and the mission and turn boards. Collect missions get the collect
	/// pack and all others the score pack. It logs and returns when background is null.
	/// </summary>
	public void StartGameUI()
	{
		if(this.background == null)
		{
			Logger.Log("Background is null.");
			return;
		}	

		this._isGameEnd				= false;
		this._isShowLastFiveEffect	= false;

		this.SetLevelText();
		this.background.ShowMissionBoard();
		this.background.ShowTurnBoard();
		
		// Scoreboard.instance is dereferenced here and must exist; its missionType chooses the
		// pack.
		if(Scoreboard.instance.missionType != MissionType.Collect)
		{
			this.background.ShowScorePak();
		}
		else
		{
			this.background.ShowCollectPack();
		}
	}
	
	/// <summary>
	/// Forwards to the background, passing immediately through unchanged; a missing background is
	/// logged as an error.
	/// </summary>
	public void SetTurn(int turn, bool immediately = false)
	{
		if(this.background == null)
		{
			Logger.LogError("Background is null.");
			return;
		}
		
		this.background.SetTurn(turn, immediately);

	}

	/// <summary>
	/// A missing background is ignored here without any log entry.
	/// </summary>
	public void SetCoin(int coin)
	{
        if (this.background == null)
        {
			return;
		}

		this.background.SetCoin(coin);
	}

	public void SetScore(int score)
	{
		if(this.background == null)
		{
			Logger.Log("Background is null.");
			return;
		}

		this.background.SetScore(score);
	}

	public void SetBonusScore(int bonus)
	{
		if(this.background == null)
		{
			Logger.Log("Background is null.");
			return;
		}

		this.background.SetBonusScore(bonus);
	}

	public void SetGrade(int gradeA, int gradeB, int gradeC)
	{
		if(this.background == null)
		{
			Logger.Log("Background is null.");
			return;
		}

		this.background.SetGrade(gradeA, gradeB, gradeC);
	}

	/// <summary>
    /// Sets the type of the mission.
    /// </summary>
    /// <param name="type">Type.</param>
    public void SetMissionType(MissionType type)
    {
        if(this.background == null)
        {
            return;
        }
                
        this.background.SetMissionType(type);
    }

    /// <summary>
    /// Sets the mission block.
    /// </summary>
    /// <param name="type">Type.</param>
    /// <param name="list">List.</param>
    public void SetMissionBlock(MissionType type, List<Mission.Objective> list)
    {
    	if(this.background == null)
    	{
    		Logger.LogError("Background is null.");
    		return;
    	}

        this.background.SetMissionBlock(type, list);
    }

    /// <summary>
    /// Sets the mission choco.
    /// </summary>
    /// <param name="count">Count.</param>
    public void SetMissionChoco(int count)
    {
        if (this.background == null)
        {
            Logger.LogError("Background is null.");
            return;
        }

        this.background.SetMissionChoco(count);
    }
	
	/// <summary>
	/// Sets the mission score.
	/// </summary>
	/// <param name="score">Score.</param>
	/// <param name="destScore">Destination Score</param>
    public void SetMissionScore(int score, int destScore)
    {
    	if(this.background == null)
    	{
    		Logger.LogError("Background is null.");
    		return;
    	}

        this.background.SetMissionScore(score, destScore);
    }

    /// <summary>
    /// Sets the mission boss.
    /// </summary>
    /// <param name="category">Category.</param>
    /// <param name="cur">Current.</param>
    /// <param name="total">Total.</param>
    public void SetMissionBoss(BossCategory category, int cur, int total)
    {
    	if(this.background == null)
    	{
    		Logger.LogError("Background is null.");
    		return;
    	}

        this.background.SetMissionBoss(category, cur, total);
    }

	/// <summary>
	/// Thief and collect objectives go to the background's own setters as lists; a missing
	/// background is logged as an error.
	/// </summary>
	public void SetMissionThief(List<Mission.Objective> list)
    {
    	if(this.background == null)
    	{
    		Logger.LogError("Background is null.");
    		return;
    	}

    	this.background.SetMissionThief(list);
    }

	public void SetMissionCollect(List<Mission.Objective> list)
	{
		if(this.background == null)
		{
			Logger.LogError("Background is null.");
			return;
		}
		
		this.background.SetMissionCollect(list);
	}

	/// <summary>
	/// Returns true when the level's per-item limit is used up. A missing limit entry, or a
	/// limitCount of 0 or less, means no limit. Once used reaches limitCount, a startTime not
	/// before endTime applies the limit outright. Otherwise it applies only when levelStartTime
	/// lies in [startTime, endTime], and that case also shows the limit dialog here. Example: limit
	/// 3, used 3, window 100 to 200; levelStartTime 150 gives true, 250 gives false.
	/// </summary>
	private bool ItemUseReachLimit(Stage.ItemTypeInGame type)
    {
		MapExtraItemLimit limit = LPCommon.instance.startGameInfo.GetItemLimit(BaseTypes.InGameItemTypeToRewardType(type));

        if (null != limit && limit.limitCount > 0)
        {
			int used = LPCommon.instance.startGameInfo.GetItemUsedCount(type);
			if (used >= limit.limitCount)
            {
                if (limit.startTime >= limit.endTime)
                {
                    return true;
                }

                int current = LPCommon.instance.startGameInfo.levelStartTime;
                if (current >= limit.startTime && current <= limit.endTime)
                {
                    string name = BaseTypes.RewardTypeToDesc(BaseTypes.InGameItemTypeToRewardType(type)).Trim();
                    LPCommonDialog.ShowOkay(string.Format(Localization.Get("ERR_USE_ITEM_LIMIT"),
						name, limit.limitCount.ToString()), null);
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Formats ERR_USE_ITEM_LIMIT with the trimmed item name and limit count. It reads
    /// limit.limitCount, so GetItemLimit must return an entry, as it does whenever
    /// ItemUseReachLimit has returned true.
    /// </summary>
    private void AlertItemUseReachLimit(CommonRewardType item)
    {
        string name = BaseTypes.RewardTypeToDesc(item).Trim();
        MapExtraItemLimit limit = LPCommon.instance.startGameInfo.GetItemLimit(item);
        LPCommonDialog.ShowOkay(string.Format(Localization.Get("ERR_USE_ITEM_LIMIT"), name, limit.limitCount.ToString()), null);
    }

    /// <summary>
    /// Hammer button: the limit is checked only when the player has at least one copy, owned or
    /// time-limited. The stage drops its last touch state before UseItem, whose second argument is
    /// true when a time-limited copy exists. This button also passes step Outside_4 to the
    /// tutorial.
    /// </summary>
    public void OnButtonItemA()
	{
		Logger.Log("OnButtonItemA");
		if(GetItemCount(CommonRewardType.CRT_HAMMER) > 0 && ItemUseReachLimit(Stage.ItemTypeInGame.Hammer))
        {
            AlertItemUseReachLimit(CommonRewardType.CRT_HAMMER);
            return;
        }

		StageControl.instance._stage.stopLastTouchState();
		StageControl.instance._stage.UseItem(Stage.ItemTypeInGame.Hammer, (itemHammerTimeLimitCount > 0));
		TutorialManager.instance.NextStep(TutorialManager.TutorialStep.Outside_4, false);
	}

	/// <summary>
	/// Rainbow button: same flow as the hammer, plus a NewbieDotController touch event tagged with
	/// the stage map ID and item name, and no tutorial step.
	/// </summary>
	public void OnButtonItemB()
	{
		Logger.Log("OnButtonItemB");
        NewbieDotController.Send("scene", "touch", "stage" + LPCommon.instance.startGameInfo.mapID.ToString(), ItemUtils.GetItemName(CommonRewardType.CRT_MAGICSTICK));

        if (GetItemCount(CommonRewardType.CRT_MAGICSTICK) > 0 && ItemUseReachLimit(Stage.ItemTypeInGame.MagicWand))
        {
            AlertItemUseReachLimit(CommonRewardType.CRT_MAGICSTICK);
            return;
        }

		StageControl.instance._stage.stopLastTouchState();
		StageControl.instance._stage.UseItem(Stage.ItemTypeInGame.MagicWand, (itemRainbowTimeLimitCount > 0));
	}

	/// <summary>
	/// Move-plus button, mapped to CRT_ADDMOVE_FIVE and PlusTurn; otherwise the same as the rainbow
	/// button.
	/// </summary>
	public void OnButtonItemC()
	{
		Logger.Log("OnButtonItemC");
        NewbieDotController.Send("scene", "touch", "stage" + LPCommon.instance.startGameInfo.mapID.ToString(), ItemUtils.GetItemName(CommonRewardType.CRT_ADDMOVE_FIVE));

        if (GetItemCount(CommonRewardType.CRT_ADDMOVE_FIVE) > 0 && ItemUseReachLimit(Stage.ItemTypeInGame.PlusTurn))
        {
            AlertItemUseReachLimit(CommonRewardType.CRT_ADDMOVE_FIVE);
            return;
        }

		StageControl.instance._stage.stopLastTouchState();
		StageControl.instance._stage.UseItem(Stage.ItemTypeInGame.PlusTurn, (itemMovePlusTimeLimitCount > 0));
	}

	/// <summary>
	/// Plays animation 0 once and hides the sprite in the completion delegate, which clears itself
	/// first so it fires only for this play. Does nothing once the game has ended.
	/// </summary>
	public void ShowHightLight()
	{
		if(this._isGameEnd == true)
		{
			return;
		}

		this._hightLightForTurn.gameObject.SetActive(true);
		this._hightLightForTurn.PlayAnim(0);
		this._hightLightForTurn.SetAnimCompleteDelegate(delegate (SpriteBase anim) {
			this._hightLightForTurn.SetAnimCompleteDelegate(null);
			this._hightLightForTurn.gameObject.SetActive(false);
		} );
	}


	/// <summary>
	/// Refresh button, mapped to CRT_REFRESH and Refresh.
	/// </summary>
	public void OnButtonItemD()
	{
		Logger.Log("OnButtonItemD");
        NewbieDotController.Send("scene", "touch", "stage" + LPCommon.instance.startGameInfo.mapID.ToString(), ItemUtils.GetItemName(CommonRewardType.CRT_REFRESH));

        if (GetItemCount(CommonRewardType.CRT_REFRESH) > 0 && ItemUseReachLimit(Stage.ItemTypeInGame.Refresh))
        {
            AlertItemUseReachLimit(CommonRewardType.CRT_REFRESH);
            return;
        }

		StageControl.instance._stage.stopLastTouchState();
		StageControl.instance._stage.UseItem(Stage.ItemTypeInGame.Refresh, (itemRefreshTimeLimitCount > 0));
	}

    /// <summary>
    /// Magic swap button, mapped to CRT_MAGIC_HAND and MagicSwap.
    /// </summary>
    public void OnButtonItemE()
    {
        Logger.Log("OnButtonItemE");
        NewbieDotController.Send("scene", "touch", "stage" + LPCommon.instance.startGameInfo.mapID.ToString(), ItemUtils.GetItemName(CommonRewardType.CRT_MAGIC_HAND));

        if (GetItemCount(CommonRewardType.CRT_MAGIC_HAND) > 0 && ItemUseReachLimit(Stage.ItemTypeInGame.MagicSwap))
        {
            AlertItemUseReachLimit(CommonRewardType.CRT_MAGIC_HAND);
            return;
        }

		StageControl.instance._stage.stopLastTouchState();
		StageControl.instance._stage.UseItem(Stage.ItemTypeInGame.MagicSwap, (itemMagicSwapTimeLimitCount > 0));	
    }

    /// <summary>
    /// Bomb trigger button, mapped to CRT_BOMB_TRIGGER and BombTrigger.
    /// </summary>
    public void OnButtonItemF()
    {
        Logger.Log("OnButtonItemF");
        NewbieDotController.Send("scene", "touch", "stage" + LPCommon.instance.startGameInfo.mapID.ToString(), ItemUtils.GetItemName(CommonRewardType.CRT_BOMB_TRIGGER));

        if (GetItemCount(CommonRewardType.CRT_BOMB_TRIGGER) > 0 && ItemUseReachLimit(Stage.ItemTypeInGame.BombTrigger))
        {
            AlertItemUseReachLimit(CommonRewardType.CRT_BOMB_TRIGGER);
            return;
        }

		StageControl.instance._stage.stopLastTouchState();
		StageControl.instance._stage.UseItem(Stage.ItemTypeInGame.BombTrigger, (itemBombTriggerTimeLimitCount > 0));	
    }

	/// <summary>
	/// Opens the pause popup, but does nothing without a LobbyUIControl or while the stage is busy.
	/// RetryPlayCharge runs on StageControl before the popup opens.
	/// </summary>
	public void OnButtonSetting()
	{
		if(LobbyUIControl.instance == null)
		{
			return;
		}
        if (StageControl.instance._stage.isBusy)
            return;

        NewbieDotController.Send("scene", "touch", "stage" + LPCommon.instance.startGameInfo.mapID.ToString(), "pause");

        if (StageControl.instance)
            StageControl.instance.RetryPlayCharge();
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);

		PopupManager.instance.ShowPopup<PausePopup>(null, 0, false, false).InitPopup();
	}

	/// <summary>
	/// Turns off input on the pause, record and all six item buttons and on the background's
	/// how-to-clear control. Z positions are left as they are; EnableAllButtons resets them.
	/// </summary>
	public void DisableAllButtons()
	{
		this.SetRecordButtonTouch(false);
		this._pauseButton.controlIsEnabled				= false;
		this._itemHammerButton.controlIsEnabled			= false;
		this._itemRainbowButton.controlIsEnabled		= false;
		this._itemMovePlusButton.controlIsEnabled		= false;
		this._itemRefreshButton.controlIsEnabled		= false;
        this._itemMagicSwapButton.controlIsEnabled      = false;
        this._itemBombTriggerButton.controlIsEnabled    = false;

		if(this.background != null)
		{
			this.background.isHowToClearActive = false;
        }
	}

	/// <summary>
	/// Leaves only the hammer usable and sets its z to -300, which EnableAllButtons puts back to
	/// -10. The other Diable...Except methods do the same for their own button.
	/// </summary>
	public void DiableAllButtonsExceptHammer()
	{
		this.SetRecordButtonTouch(false);
		this._pauseButton.controlIsEnabled			= false;
		this._itemHammerButton.controlIsEnabled		= true;
		this._itemRainbowButton.controlIsEnabled	= false;
		this._itemMovePlusButton.controlIsEnabled	= false;
		this._itemRefreshButton.controlIsEnabled	= false;
		this._itemMagicSwapButton.controlIsEnabled	= false;
		this._itemBombTriggerButton.controlIsEnabled    = false;

		if(this.background != null)
		{
			this.background.isHowToClearActive = false;
		}

        Vector3 position = this._itemHammerButton.gameObject.transform.localPosition;
        position.z = -300;
        this._itemHammerButton.gameObject.transform.localPosition = position;
	}

	public void DiableAllButtonsExceptMagic()
	{
		Logger.Log("DiableAllButtonsExceptMagic");
		this.SetRecordButtonTouch(false);
		this._pauseButton.controlIsEnabled			= false;
		this._itemHammerButton.controlIsEnabled		= false;
		this._itemRainbowButton.controlIsEnabled	= true;
		this._itemMovePlusButton.controlIsEnabled	= false;
		this._itemRefreshButton.controlIsEnabled	= false;
		this._itemMagicSwapButton.controlIsEnabled	= false;
		this._itemBombTriggerButton.controlIsEnabled    = false;

		if(this.background != null)
		{
			this.background.isHowToClearActive = false;
        }
        Vector3 position = this._itemRainbowButton.gameObject.transform.localPosition;
        position.z = -300;
        this._itemRainbowButton.gameObject.transform.localPosition = position;
	}

	public void DiableAllButtonsExceptSwap()
	{
		Logger.Log("DiableAllButtonsExceptSwap");
		this.SetRecordButtonTouch(false);
		this._pauseButton.controlIsEnabled			= false;
		this._itemHammerButton.controlIsEnabled		= false;
		this._itemRainbowButton.controlIsEnabled	= false;
		this._itemMovePlusButton.controlIsEnabled	= false;
		this._itemRefreshButton.controlIsEnabled	= false;
		this._itemMagicSwapButton.controlIsEnabled	= true;
		this._itemBombTriggerButton.controlIsEnabled    = false;

		if(this.background != null)
		{
			this.background.isHowToClearActive = false;
        }
        Vector3 position = this._itemMagicSwapButton.gameObject.transform.localPosition;
        position.z = -300;
        this._itemMagicSwapButton.gameObject.transform.localPosition = position;
	}

	public void DiableAllButtonsExceptBombTrigger()
	{
		Logger.Log("DiableAllButtonsExceptBombTrigger");
		this.SetRecordButtonTouch(false);
		this._pauseButton.controlIsEnabled			= false;
		this._itemHammerButton.controlIsEnabled		= false;
		this._itemRainbowButton.controlIsEnabled	= false;
		this._itemMovePlusButton.controlIsEnabled	= false;
		this._itemRefreshButton.controlIsEnabled	= false;
		this._itemMagicSwapButton.controlIsEnabled	= false;
		this._itemBombTriggerButton.controlIsEnabled    = true;

		if(this.background != null)
		{
			this.background.isHowToClearActive = false;
        }
        Vector3 position = this._itemBombTriggerButton.gameObject.transform.localPosition;
        position.z = -300;
        this._itemBombTriggerButton.gameObject.transform.localPosition = position;
	}

	public void DiableAllButtonsExceptShoes()
	{
		Logger.Log("DiableAllButtonsExceptShoes");
		this.SetRecordButtonTouch(false);
		this._pauseButton.controlIsEnabled			= false;
		this._itemHammerButton.controlIsEnabled		= false;
		this._itemRainbowButton.controlIsEnabled	= false;
		this._itemMovePlusButton.controlIsEnabled	= true;
		this._itemRefreshButton.controlIsEnabled	= false;
		this._itemMagicSwapButton.controlIsEnabled	= false;
		this._itemBombTriggerButton.controlIsEnabled= false;

		if(this.background != null)
		{
			this.background.isHowToClearActive = false;
        }
        Vector3 position = this._itemMovePlusButton.gameObject.transform.localPosition;
        position.z = -300;
        this._itemMovePlusButton.gameObject.transform.localPosition = position;
	}

	public void DiableAllButtonsExceptRefresh()
	{
		Logger.Log("DiableAllButtonsExceptRefresh");
		this.SetRecordButtonTouch(false);
		this._pauseButton.controlIsEnabled			= false;
		this._itemHammerButton.controlIsEnabled		= false;
		this._itemRainbowButton.controlIsEnabled	= false;
		this._itemMovePlusButton.controlIsEnabled	= false;
		this._itemRefreshButton.controlIsEnabled	= true;
		this._itemMagicSwapButton.controlIsEnabled	= false;
		this._itemBombTriggerButton.controlIsEnabled= false;

		if(this.background != null)
		{
			this.background.isHowToClearActive = false;
        }
        Vector3 position = this._itemRefreshButton.gameObject.transform.localPosition;
        position.z = -300;
        this._itemRefreshButton.gameObject.transform.localPosition = position;

	}

	/// <summary>
	/// Affects pause and record only; the item buttons keep their current state.
	/// </summary>
	public void DisableRecordPauseButton()
	{
		this.SetRecordButtonTouch(false);
        this._pauseButton.controlIsEnabled          = false;
    }


    public void EnableRecordPauseButton()
    {
        this.SetRecordButtonTouch(true);
        this._pauseButton.controlIsEnabled = true;
    }

    /// <summary>
    /// Enables every control and the how-to-clear flag, and puts all six item buttons back at z
    /// -10, undoing any Diable...Except call.
    /// </summary>
    public void EnableAllButtons()
	{
		this.SetRecordButtonTouch(true);
        this._pauseButton.controlIsEnabled				= true;
        this._itemHammerButton.controlIsEnabled			= true;
		this._itemRainbowButton.controlIsEnabled		= true;
		this._itemMovePlusButton.controlIsEnabled		= true;
		this._itemRefreshButton.controlIsEnabled		= true;
		this._itemMagicSwapButton.controlIsEnabled		= true;
        this._itemBombTriggerButton.controlIsEnabled    = true;

		if(this.background != null)
		{
			this.background.isHowToClearActive = true;
        }

        Vector3 position = this._itemHammerButton.gameObject.transform.localPosition;
        position.z = -10;
        this._itemHammerButton.gameObject.transform.localPosition = position;

        position = this._itemRainbowButton.gameObject.transform.localPosition;
        position.z = -10;
        this._itemRainbowButton.gameObject.transform.localPosition = position;

        position = this._itemMovePlusButton.gameObject.transform.localPosition;
        position.z = -10;
        this._itemMovePlusButton.gameObject.transform.localPosition = position;

        position = this._itemRefreshButton.gameObject.transform.localPosition;
        position.z = -10;
        this._itemRefreshButton.gameObject.transform.localPosition = position;

        position = this._itemMagicSwapButton.gameObject.transform.localPosition;
        position.z = -10;
        this._itemMagicSwapButton.gameObject.transform.localPosition = position;

        position = this._itemBombTriggerButton.gameObject.transform.localPosition;
        position.z = -10;
        this._itemBombTriggerButton.gameObject.transform.localPosition = position;
    }
	
	/// <summary>
	/// For each item, passes its reward type, the constant 2, its time-limited count and four
	/// callbacks to LPCommon.AdjustGoodsEventByItemType, which decides when each callback runs. The
	/// first shows the badge at frame 0 with board frame 0, the second does nothing, and the third
	/// hides the badge with board frame 0. The fourth uses board frame 1, with badge frame 3 when
	/// time left equals -1 and frame 2 otherwise. Start and every AddTimeLimitItem call this.
	/// </summary>
	public void UpdateEvent()
	{
        LPCommon.instance.AdjustGoodsEventByItemType(CommonRewardType.CRT_HAMMER, 2, itemHammerTimeLimitCount
			, delegate () {
				this._itemHammerBoard.SetFrame(0, 0);
				if(this._spriteHammerItemEvent.gameObject.activeSelf == false)
				{
					this._spriteHammerItemEvent.gameObject.SetActive(true);
				}
				this._spriteHammerItemEvent.SetFrame(0, 0);
			}
			, delegate () {
			}
			, delegate () {
				this._itemHammerBoard.SetFrame(0, 0);
				if(this._spriteHammerItemEvent.gameObject.activeSelf == true)
				{
					this._spriteHammerItemEvent.gameObject.SetActive(false);
				}
			}
			, delegate () {
				this._itemHammerBoard.SetFrame(0, 1);
				if(this._spriteHammerItemEvent.gameObject.activeSelf == false)
				{
					this._spriteHammerItemEvent.gameObject.SetActive(true);
				}
				// Within this class, time left becomes exactly -1 only when AddTimeLimitItem
				// receives a timeLimit of -1, or when the public field is set directly. That value
				// also keeps the countdown label hidden and the timer idle, since both need a
				// positive value.
				if(itemHammerTimeLeft == -1)
				{
					this._spriteHammerItemEvent.SetFrame(0, 3);
				}
				else
				{
					this._spriteHammerItemEvent.SetFrame(0, 2);
				}
			});
        LPCommon.instance.AdjustGoodsEventByItemType(CommonRewardType.CRT_MAGICSTICK, 2, itemRainbowTimeLimitCount
			, delegate () {
				this._itemRainbowBoard.SetFrame(0, 0);
				if(this._spriteMagicwandItemEvent.gameObject.activeSelf == false)
				{
					this._spriteMagicwandItemEvent.gameObject.SetActive(true);
				}
				this._spriteMagicwandItemEvent.SetFrame(0, 0);
			}
			, delegate () {
			}
			, delegate () {
				this._itemRainbowBoard.SetFrame(0, 0);

				if(this._spriteMagicwandItemEvent.gameObject.activeSelf == true)
				{
					this._spriteMagicwandItemEvent.gameObject.SetActive(false);
				}
			}
			, delegate () {
				this._itemRainbowBoard.SetFrame(0, 1);
				if(this._spriteMagicwandItemEvent.gameObject.activeSelf == false)
				{
					this._spriteMagicwandItemEvent.gameObject.SetActive(true);
				}

				if(itemRainbowTimeLeft == -1)
				{
					this._spriteMagicwandItemEvent.SetFrame(0, 3);
				}
				else
				{
					this._spriteMagicwandItemEvent.SetFrame(0, 2);
				}
			});
        LPCommon.instance.AdjustGoodsEventByItemType(CommonRewardType.CRT_ADDMOVE_FIVE, 2, itemMovePlusTimeLimitCount
			, delegate () {
				this._itemMovePlusBoard.SetFrame(0, 0);
				if(this._spriteMovePlusItemEvent.gameObject.activeSelf == false)
				{
					this._spriteMovePlusItemEvent.gameObject.SetActive(true);
				}
				this._spriteMovePlusItemEvent.SetFrame(0, 0);
			}
			, delegate () {
			}
			, delegate () {
				this._itemMovePlusBoard.SetFrame(0, 0);

				if(this._spriteMovePlusItemEvent.gameObject.activeSelf == true)
				{
					this._spriteMovePlusItemEvent.gameObject.SetActive(false);
				}
			}
			, delegate () {
				this._itemMovePlusBoard.SetFrame(0, 1);
				if(this._spriteMovePlusItemEvent.gameObject.activeSelf == false)
				{
					this._spriteMovePlusItemEvent.gameObject.SetActive(true);
				}

				if(itemMovePlusTimeLeft == -1)
				{
					this._spriteMovePlusItemEvent.SetFrame(0, 3);
				}
				else
				{
					this._spriteMovePlusItemEvent.SetFrame(0, 2);
				}
			});
        LPCommon.instance.AdjustGoodsEventByItemType(CommonRewardType.CRT_REFRESH, 2, itemRefreshTimeLimitCount
			, delegate () {
				this._itemRefreshBoard.SetFrame(0, 0);
				if(this._spriteRefreshItemEvent.gameObject.activeSelf == false)
				{
					this._spriteRefreshItemEvent.gameObject.SetActive(true);
				}
				this._spriteRefreshItemEvent.SetFrame(0, 0);
			}
			, delegate () {
			}
			, delegate () {
				this._itemRefreshBoard.SetFrame(0, 0);

				if(this._spriteRefreshItemEvent.gameObject.activeSelf == true)
				{
					this._spriteRefreshItemEvent.gameObject.SetActive(false);
				}
			}
			, delegate () {
				this._itemRefreshBoard.SetFrame(0, 1);
				if(this._spriteRefreshItemEvent.gameObject.activeSelf == false)
				{
					this._spriteRefreshItemEvent.gameObject.SetActive(true);
				}

				if(itemRefreshTimeLeft == -1)
				{
					this._spriteRefreshItemEvent.SetFrame(0, 3);
				}
				else
				{
					this._spriteRefreshItemEvent.SetFrame(0, 2);
				}
			});
        LPCommon.instance.AdjustGoodsEventByItemType(CommonRewardType.CRT_MAGIC_HAND, 2, itemMagicSwapTimeLimitCount
            , delegate () {
                this._itemMagicSwapBoard.SetFrame(0, 0);
                if (this._spriteMagicSwapItemEvent.gameObject.activeSelf == false)
                {
                    this._spriteMagicSwapItemEvent.gameObject.SetActive(true);
                }
                this._spriteMagicSwapItemEvent.SetFrame(0, 0);
            }
            , delegate () {
            }
            , delegate () {
                this._itemMagicSwapBoard.SetFrame(0, 0);

                if (this._spriteMagicSwapItemEvent.gameObject.activeSelf == true)
                {
                    this._spriteMagicSwapItemEvent.gameObject.SetActive(false);
                }
            }
            , delegate () {
                this._itemMagicSwapBoard.SetFrame(0, 1);
                if (this._spriteMagicSwapItemEvent.gameObject.activeSelf == false)
                {
                    this._spriteMagicSwapItemEvent.gameObject.SetActive(true);
                }

                if (itemMagicSwapTimeLeft == -1)
                {
                    this._spriteMagicSwapItemEvent.SetFrame(0, 3);
                }
                else
                {
                    this._spriteMagicSwapItemEvent.SetFrame(0, 2);
                }
            });
        LPCommon.instance.AdjustGoodsEventByItemType(CommonRewardType.CRT_BOMB_TRIGGER, 2, itemBombTriggerTimeLimitCount
            , delegate () {
                this._itemBombTriggerBoard.SetFrame(0, 0);
                if (this._spriteBombTriggerItemEvent.gameObject.activeSelf == false)
                {
                    this._spriteBombTriggerItemEvent.gameObject.SetActive(true);
                }
                this._spriteBombTriggerItemEvent.SetFrame(0, 0);
            }
            , delegate () {
            }
            , delegate () {
                this._itemBombTriggerBoard.SetFrame(0, 0);

                if (this._spriteBombTriggerItemEvent.gameObject.activeSelf == true)
                {
                    this._spriteBombTriggerItemEvent.gameObject.SetActive(false);
                }
            }
            , delegate () {
                this._itemBombTriggerBoard.SetFrame(0, 1);
                if (this._spriteBombTriggerItemEvent.gameObject.activeSelf == false)
                {
                    this._spriteBombTriggerItemEvent.gameObject.SetActive(true);
                }

                if (itemBombTriggerTimeLeft == -1)
                {
                    this._spriteBombTriggerItemEvent.SetFrame(0, 3);
                }
                else
                {
                    this._spriteBombTriggerItemEvent.SetFrame(0, 2);
                }
            });
    }

    private bool hasRecordFun()
    {
        return false;
    }

    /// <summary>
    /// Invoked by name 1.3 s after a record start or stop; clearing the flag lets the next stop
    /// request through.
    /// </summary>
    void ChangeIsCanStopStatus()
    {
        isStartRecordClick = false;
        Logger.Log("---ChangeIsCanStopStatus-----");
    }

    public void startIosRecord()
    {
		
    }

    /// <summary>
    /// Switches to the stop button, restarts the elapsed clock at 00:00:00 and lets Update drive
    /// it; the delayed ChangeIsCanStopStatus clears isStartRecordClick.
    /// </summary>
    public void ShowRecordView()
    {
        Logger.Log("---ShowRecordView-----");
        _recordButton.gameObject.SetActive(false);
        _recordStopButton.gameObject.SetActive(true);

        startTime = System.DateTime.Now;
        isRecord = true;
        _recordText.text = "00:00:00";

        Invoke("ChangeIsCanStopStatus", 1.3f);
    }

    /// <summary>
    /// Ignored without a LobbyUIControl, when not recording, or while isStartRecordClick is still
    /// set. Otherwise it stops the clock, sets the guard for 1.3 s and swaps back to the record
    /// button.
    /// </summary>
    public void stopIosRecord()
    {
		if (LobbyUIControl.instance == null)
        {
			return;
		}


        if (isRecord == false)
            return;

        if (isStartRecordClick == true)
            return;
		
        Logger.Log("---stopIosRecord-----");
        isRecord = false;
        isStartRecordClick = true;
        Invoke("ChangeIsCanStopStatus", 1.3f);

        _recordButton.gameObject.SetActive(true);
        _recordStopButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Unlike stopIosRecord, this ignores the 1.3 s guard and clears both flags at once; it is
    /// skipped only without a LobbyUIControl.
    /// </summary>
    public void ForceStopRecord()
    {
		if (LobbyUIControl.instance == null)
        {
			return;
		}

        isRecord = false;
        isStartRecordClick = false;

        _recordButton.gameObject.SetActive(true);
        _recordStopButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Acts only when hasRecordFun returns true; showRecord follows the same rule.
    /// </summary>
    public void hideRecord()
    {
        if (hasRecordFun())
        {
            _recordButton.gameObject.SetActive(false);
            _recordStopButton.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Sets the input flag only; the show and hide methods handle visibility.
    /// </summary>
    public void SetRecordButtonTouch(bool isCanTouch)
    {
        this._recordButton.controlIsEnabled = isCanTouch;
        this._recordStopButton.controlIsEnabled = isCanTouch;
    }

    public void showRecord()
    {
        if (hasRecordFun())
        {
            _recordButton.gameObject.SetActive(true);
            _recordStopButton.gameObject.SetActive(false);
        }
    }

	/// <summary>
	/// Formats whole seconds through TimeSpan, so 3725 gives 01:02:05. Only the hour component is
	/// used: whole days drop out, and 90000 s (25 h) shows as 01:00:00.
	/// </summary>
	public string parseTimeSecondsHHMMSS(int remainingForHeart)
    {
        System.TimeSpan t = System.TimeSpan.FromSeconds(remainingForHeart);
        string remainingTime = string.Format("{0:D2}:{1:D2}:{2:D2}", t.Hours, t.Minutes, t.Seconds);
        return remainingTime;
    }

	/// <summary>
	/// Uses the minute and second components only, so 3725 gives 02:05 with the hour dropped; used
	/// for the item countdown labels.
	/// </summary>
	public string parseTimeSecondsMMSS(int remainingForHeart)
	{
		System.TimeSpan t = System.TimeSpan.FromSeconds(remainingForHeart);
		string remainingTime = string.Format("{0:D2}:{1:D2}", t.Minutes, t.Seconds);
		return remainingTime;
	}

	/// <summary>
	/// Total usable copies, owned plus time-limited. Unknown types give 0, which also makes the
	/// item button handlers skip the limit check.
	/// </summary>
	public int GetItemCount(CommonRewardType itemType)
	{
		switch(itemType)
		{
			case CommonRewardType.CRT_HAMMER:
				return this.itemHammerCount + itemHammerTimeLimitCount;
			case CommonRewardType.CRT_MAGICSTICK:
				return this.itemRainbowCount + itemRainbowTimeLimitCount;
			case CommonRewardType.CRT_ADDMOVE_FIVE:
				return this.itemMovePlusCount + itemMovePlusTimeLimitCount;
			case CommonRewardType.CRT_REFRESH:
				return this.itemRefreshCount + itemRefreshTimeLimitCount;
            case CommonRewardType.CRT_MAGIC_HAND:
                return this.itemMagicSwapCount + itemMagicSwapTimeLimitCount;
            case CommonRewardType.CRT_BOMB_TRIGGER:
                return this.itemBombTriggerCount + itemBombTriggerTimeLimitCount;
        }

		return 0;
	}

	/// <summary>
	/// Stores count as the owned amount, then displays owned plus time-limited copies, showing
	/// '99+' above 99. For example, 95 owned and 7 time-limited give 102, so the label reads '99+'.
	/// AddTimeLimitItem calls this with the current owned count just to refresh the label; the five
	/// setters below follow the same rule.
	/// </summary>
	public void SetHammerCount(uint count)
	{
		this.itemHammerCount = (int)count;
		count += (uint)itemHammerTimeLimitCount;
		if(count > 99)
		{
			this._itemHammerCountText.Text = "99+";
		}
		else
		{
			this._itemHammerCountText.Text = count.ToString();
		}
	}

	public void SetRainbowCount(uint count)
	{
		this.itemRainbowCount = (int)count;
		count += (uint)itemRainbowTimeLimitCount;
		if(count > 99)
		{
			this._itemRainbowCountText.Text = "99+";
		}
		else
		{
			this._itemRainbowCountText.Text = count.ToString();
		}
	}

	public void SetMovePlusCount(uint count)
	{
		this.itemMovePlusCount = (int)count;
		count += (uint)itemMovePlusTimeLimitCount;
		if(count > 99)
		{
			this._itemMovePlusCountText.Text = "99+";
		}
		else
		{
			this._itemMovePlusCountText.Text = count.ToString();
		}
	}

	public void SetRefreshCount(uint count)
	{
		this.itemRefreshCount = (int)count;
		count += (uint)itemRefreshTimeLimitCount;
		if(count > 99)
		{
			this._itemRefreshCountText.Text = "99+";
		}
		else
		{
			this._itemRefreshCountText.Text = count.ToString();
		}
	}

    public void SetMagicSwapCount(uint count)
    {
        this.itemMagicSwapCount = (int)count;
        count += (uint)itemMagicSwapTimeLimitCount;
        if (count > 99)
        {
            this._itemMagicSwapCountText.Text = "99+";
        }
        else
        {
            this._itemMagicSwapCountText.Text = count.ToString();
        }
    }

    public void SetBombTriggerCount(uint count)
    {
        this.itemBombTriggerCount = (int)count;
        count += (uint)itemBombTriggerTimeLimitCount;
        if (count > 99)
        {
            this._itemBombTriggerCountText.Text = "99+";
        }
        else
        {
            this._itemBombTriggerCountText.Text = count.ToString();
        }
    }

	/// <summary>
	/// Adds count time-limited copies, or removes them when count is negative, and sets the
	/// per-copy limit. While copies remain, time left restarts at the full limit, even when copies
	/// are added mid-countdown; with none left it goes to 0. The label is refreshed, and the
	/// countdown text shows only for a positive count and limit. Example: 2 copies with limit 300;
	/// when time runs out the count drops to 1 and time left returns to 300.
	/// </summary>
	public void AddTimeLimitItem(Stage.ItemTypeInGame type, int count, int timeLimit)
	{
		switch(type)
		{
			case Stage.ItemTypeInGame.Hammer:
			{
				this.itemHammerTimeLimitCount += count;
				this.itemHammerTimeLimit = timeLimit;
				this.itemHammerTimeLeft = itemHammerTimeLimitCount > 0 ? itemHammerTimeLimit : 0;
				this.SetHammerCount((uint)this.itemHammerCount);
				this._itemHammerTimeCountText.gameObject.SetActive(itemHammerTimeLimitCount > 0 && itemHammerTimeLimit > 0);
			}
			break;
			case Stage.ItemTypeInGame.MagicWand:
			{
				this.itemRainbowTimeLimitCount += count;
				this.itemRainbowTimeLimit = timeLimit;
				this.itemRainbowTimeLeft = itemRainbowTimeLimitCount > 0 ? timeLimit : 0;
				this.SetRainbowCount((uint)this.itemRainbowCount);
				this._itemRainbowTimeCountText.gameObject.SetActive(itemRainbowTimeLimitCount > 0 && itemRainbowTimeLimit > 0);
			}
			break;
			case Stage.ItemTypeInGame.PlusTurn:
			{
				this.itemMovePlusTimeLimitCount += count;
				this.itemMovePlusTimeLimit = timeLimit;
				this.itemMovePlusTimeLeft = itemMovePlusTimeLimitCount > 0 ? timeLimit : 0;
				this.SetMovePlusCount((uint)this.itemMovePlusCount);
				this._itemMovePlusTimeCountText.gameObject.SetActive(itemMovePlusTimeLimitCount > 0 && itemMovePlusTimeLimit > 0);
			}
			break;
			case Stage.ItemTypeInGame.Refresh:
			{
				this.itemRefreshTimeLimitCount += count;
				this.itemRefreshTimeLimit = timeLimit;
				this.itemRefreshTimeLeft = itemRefreshTimeLimitCount > 0 ? timeLimit : 0;
				this.SetRefreshCount((uint)this.itemRefreshCount);
				this._itemRefreshTimeCountText.gameObject.SetActive(itemRefreshTimeLimitCount > 0 && itemRefreshTimeLimit > 0);
			}
			break;
            case Stage.ItemTypeInGame.MagicSwap:
            {
                this.itemMagicSwapTimeLimitCount += count;
                this.itemMagicSwapTimeLimit = timeLimit;
                this.itemMagicSwapTimeLeft = itemMagicSwapTimeLimitCount > 0 ? timeLimit : 0;
                this.SetMagicSwapCount((uint)this.itemMagicSwapCount);
                this._itemMagicSwapTimeCountText.gameObject.SetActive(itemMagicSwapTimeLimitCount > 0 && itemMagicSwapTimeLimit > 0);
            }
            break;
            case Stage.ItemTypeInGame.BombTrigger:
            {
                this.itemBombTriggerTimeLimitCount += count;
                this.itemBombTriggerTimeLimit = timeLimit;
                this.itemBombTriggerTimeLeft = itemBombTriggerTimeLimitCount > 0 ? timeLimit : 0;
                this.SetBombTriggerCount((uint)this.itemBombTriggerCount);
                this._itemBombTriggerTimeCountText.gameObject.SetActive(itemBombTriggerTimeLimitCount > 0 && itemBombTriggerTimeLimit > 0);
            }
            break;
        }

		// Redraws every item's event badges, not just the one changed.
		UpdateEvent();
	}

	/// <summary>
	/// Maps a reward type to its in-game item type and delegates; reward types without a matching
	/// item are ignored.
	/// </summary>
	public void AddTimeLimitItem(CommonRewardType type, int count, int timeLimit)
	{
		switch(type)
		{
			case CommonRewardType.CRT_HAMMER:
				AddTimeLimitItem(Stage.ItemTypeInGame.Hammer, count, timeLimit);
			break;
			case CommonRewardType.CRT_MAGICSTICK:
				AddTimeLimitItem(Stage.ItemTypeInGame.MagicWand, count, timeLimit);
			break;
			case CommonRewardType.CRT_ADDMOVE_FIVE:
				AddTimeLimitItem(Stage.ItemTypeInGame.PlusTurn, count, timeLimit);
			break;
			case CommonRewardType.CRT_REFRESH:
				AddTimeLimitItem(Stage.ItemTypeInGame.Refresh, count, timeLimit);
			break;
            case CommonRewardType.CRT_MAGIC_HAND:
                AddTimeLimitItem(Stage.ItemTypeInGame.MagicSwap, count, timeLimit);
            break;
            case CommonRewardType.CRT_BOMB_TRIGGER:
                AddTimeLimitItem(Stage.ItemTypeInGame.BombTrigger, count, timeLimit);
                break;
        }
	}

	/// <summary>
	/// Lookups exist for both enums, and any type without a matching item returns 0.
	/// </summary>
	public int GetItemTimeLimitCount(CommonRewardType type)
	{
		switch(type)
		{
			case CommonRewardType.CRT_HAMMER:
				return this.itemHammerTimeLimitCount;
			case CommonRewardType.CRT_MAGICSTICK:
				return this.itemRainbowTimeLimitCount;
			case CommonRewardType.CRT_ADDMOVE_FIVE:
				return this.itemMovePlusTimeLimitCount;
			case CommonRewardType.CRT_REFRESH:
				return this.itemRefreshTimeLimitCount;
            case CommonRewardType.CRT_MAGIC_HAND:
                return this.itemMagicSwapTimeLimitCount;
            case CommonRewardType.CRT_BOMB_TRIGGER:
                return this.itemBombTriggerTimeLimitCount;
            default:
				return 0;
		}
	}

	public int GetItemTimeLimit(CommonRewardType type)
	{
		switch(type)
		{
			case CommonRewardType.CRT_HAMMER:
				return this.itemHammerTimeLimit;
			case CommonRewardType.CRT_MAGICSTICK:
				return this.itemRainbowTimeLimit;
			case CommonRewardType.CRT_ADDMOVE_FIVE:
				return this.itemMovePlusTimeLimit;
			case CommonRewardType.CRT_REFRESH:
				return this.itemRefreshTimeLimit;
            case CommonRewardType.CRT_MAGIC_HAND:
                return this.itemMagicSwapTimeLimit;
            case CommonRewardType.CRT_BOMB_TRIGGER:
                return this.itemBombTriggerTimeLimit;
            default:
				return 0;
		}
	}

	public int GetItemTimeLimitCount(Stage.ItemTypeInGame type)
	{
		switch(type)
		{
			case Stage.ItemTypeInGame.Hammer:
				return this.itemHammerTimeLimitCount;
			case Stage.ItemTypeInGame.MagicWand:
				return this.itemRainbowTimeLimitCount;
			case Stage.ItemTypeInGame.PlusTurn:
				return this.itemMovePlusTimeLimitCount;
			case Stage.ItemTypeInGame.Refresh:
				return this.itemRefreshTimeLimitCount;
            case Stage.ItemTypeInGame.MagicSwap:
                return this.itemMagicSwapTimeLimitCount;
            case Stage.ItemTypeInGame.BombTrigger:
                return this.itemBombTriggerTimeLimitCount;
            default:
                return 0;
		}
	}

	public int GetItemTimeLimit(Stage.ItemTypeInGame type)
	{
		switch(type)
		{
			case Stage.ItemTypeInGame.Hammer:
				return this.itemHammerTimeLimit;
			case Stage.ItemTypeInGame.MagicWand:
				return this.itemRainbowTimeLimit;
			case Stage.ItemTypeInGame.PlusTurn:
				return this.itemMovePlusTimeLimit;
			case Stage.ItemTypeInGame.Refresh:
				return this.itemRefreshTimeLimit;
            case Stage.ItemTypeInGame.MagicSwap:
                return this.itemMagicSwapTimeLimit;
            case Stage.ItemTypeInGame.BombTrigger:
                return this.itemBombTriggerTimeLimit;
            default:
                return 0;
		}
	}

	/// <summary>
	/// Each item's countdown runs only while it has time-limited copies and time left above 0.
	/// Time.unscaledDeltaTime keeps it running even when Time.timeScale is 0. At 0,
	/// AddTimeLimitItem removes one copy and resets time left, and the label is then written from
	/// the reset value, rounded by Convert.ToInt32.
	/// </summary>
	private void UpdateTimeLimitItemTimeLeft()
	{
        if (itemHammerTimeLimitCount > 0 && itemHammerTimeLeft > 0)
		{
			itemHammerTimeLeft -= Time.unscaledDeltaTime;
			if(itemHammerTimeLeft <= 0)
			{
				itemHammerTimeLeft = 0;
				this.AddTimeLimitItem(Stage.ItemTypeInGame.Hammer, -1, itemHammerTimeLimit);
			}
			this._itemHammerTimeCountText.Text = this.parseTimeSecondsMMSS(System.Convert.ToInt32(itemHammerTimeLeft));
		}
        if (itemRainbowTimeLimitCount > 0 && itemRainbowTimeLeft > 0)
		{
			itemRainbowTimeLeft -= Time.unscaledDeltaTime;
			if(itemRainbowTimeLeft <= 0)
			{
				this.AddTimeLimitItem(Stage.ItemTypeInGame.MagicWand, -1, itemRainbowTimeLimit);
			}
			this._itemRainbowTimeCountText.Text = this.parseTimeSecondsMMSS(System.Convert.ToInt32(itemRainbowTimeLeft));
		}
            if (itemMovePlusTimeLimitCount > 0 && itemMovePlusTimeLeft > 0)
		{
			itemMovePlusTimeLeft -= Time.unscaledDeltaTime;
			if(itemMovePlusTimeLeft <= 0)
			{
				this.AddTimeLimitItem(Stage.ItemTypeInGame.PlusTurn, -1, itemMovePlusTimeLimit);
			}
			this._itemMovePlusTimeCountText.Text = this.parseTimeSecondsMMSS(System.Convert.ToInt32(itemMovePlusTimeLeft));
		}
            if (itemRefreshTimeLimitCount > 0 && itemRefreshTimeLeft > 0)
		{
			itemRefreshTimeLeft -= Time.unscaledDeltaTime;
			if(itemRefreshTimeLeft <= 0)
			{
				this.AddTimeLimitItem(Stage.ItemTypeInGame.Refresh, -1, itemRefreshTimeLimit);
			}
			this._itemRefreshTimeCountText.Text = this.parseTimeSecondsMMSS(System.Convert.ToInt32(itemRefreshTimeLeft));
		}
            if (itemMagicSwapTimeLimitCount > 0 && itemMagicSwapTimeLeft > 0)
            {
                itemMagicSwapTimeLeft -= Time.unscaledDeltaTime;
                if (itemMagicSwapTimeLeft <= 0)
                {
                    this.AddTimeLimitItem(Stage.ItemTypeInGame.MagicSwap, -1, itemMagicSwapTimeLimit);
                }
                this._itemMagicSwapTimeCountText.Text = this.parseTimeSecondsMMSS(System.Convert.ToInt32(itemMagicSwapTimeLeft));
            }
        if (itemBombTriggerTimeLimitCount > 0 && itemBombTriggerTimeLeft > 0)
        {
            itemBombTriggerTimeLeft -= Time.unscaledDeltaTime;
            if (itemBombTriggerTimeLeft <= 0)
            {
                this.AddTimeLimitItem(Stage.ItemTypeInGame.BombTrigger, -1, itemBombTriggerTimeLimit);
            }
            this._itemBombTriggerTimeCountText.Text = this.parseTimeSecondsMMSS(System.Convert.ToInt32(itemBombTriggerTimeLeft));
        }
    }

	/// <summary>
	/// Fills the shared LevelResultPopup for the mode and shows it with a slide-down effect; once
	/// shown, the medal effect plays and then CheckNextAction runs. info must be the result type
	/// for that mode, or the cast throws InvalidCastException. Normal and EveryDay also record
	/// completion in LPCommon and set GotoLevelLobby as the popup's delegate.
	/// </summary>
	private void ShowLevelResultPopup(RENVIVIA.IMessage info, GameMode mode){
		LevelResultPopup popup = (LevelResultPopup) PopupManager.instance.GetPopup<LevelResultPopup>();
		popup._slideDownEff = true;

		if(mode == GameMode.Normal)
		{
			RES_V200_PlayLevelResult normalLevelResInfo = (RES_V200_PlayLevelResult) info;
			LPCommon.instance.isSelectedLevelCompleted = normalLevelResInfo.isComplete;
			popup.SetDelegate(LPPopupController.instance.GotoLevelLobby, true);
			popup.SetLevelInfo(normalLevelResInfo);

			PopupManager.instance.ShowPopup(popup, delegate(){
				popup.ShowResultEff(normalLevelResInfo.medal, delegate()
				{
					popup.CheckNextAction();
				});
			}, 0, false, false);

			// Rankings appear when either list is present, so one of the two lists passed on may
			// still be null.
			if(normalLevelResInfo.lstFriendLevelScoreRanking != null || normalLevelResInfo.lstServerLevelScoreRanking != null){
				popup.ShowLevelRanking(normalLevelResInfo.lstFriendLevelScoreRanking,  normalLevelResInfo.lstServerLevelScoreRanking);
			}else{
				popup.HideLevelRanking();
			}
		}else if(mode == GameMode.BearPark){
			// BearPark and Event results never show rankings and do not record completion here.
			RES_PlayAdvanceLevelResult advanceLevelResInfo = (RES_PlayAdvanceLevelResult) info;
			popup.SetAdvanceInfo(advanceLevelResInfo);
			PopupManager.instance.ShowPopup(popup, delegate()
            {
				popup.ShowResultEff(advanceLevelResInfo.medal,delegate()
				{
					popup.CheckNextAction();
				});
			}, 0, false, false);
			popup.HideLevelRanking();
		}else if(mode == GameMode.Bonus){
			RES_V200_BonusLevelResult bonusLevelResultInfo = (RES_V200_BonusLevelResult) info;
			popup.SetBonusInfo(bonusLevelResultInfo);

			PopupManager.instance.ShowPopup(popup, delegate(){
				popup.ShowResultEff(bonusLevelResultInfo.medal, delegate()
				{
					popup.CheckNextAction();
				});
			}, 0, false, false);

			if(bonusLevelResultInfo.lstFriendLevelScoreRanking != null || bonusLevelResultInfo.lstServerLevelScoreRanking != null){
				popup.ShowLevelRanking(bonusLevelResultInfo.lstFriendLevelScoreRanking ,  bonusLevelResultInfo.lstServerLevelScoreRanking);
			}else{
				popup.HideLevelRanking();
			}
		}else if(mode == GameMode.EveryDay){
			RES_PlayDailyLevelLevelResult dailyLevelResultInfo = (RES_PlayDailyLevelLevelResult) info;
			LPCommon.instance.isSelectedLevelCompleted = dailyLevelResultInfo.isComplete;
			popup.SetDelegate(LPPopupController.instance.GotoLevelLobby, true);
			popup.SetEveryDayLevelInfo(dailyLevelResultInfo);

			PopupManager.instance.ShowPopup(popup, delegate(){
				popup.ShowResultEff(dailyLevelResultInfo.medal, delegate()
				{
					popup.CheckNextAction();
				});
			} , 0, false, false);
			if(dailyLevelResultInfo.lstFriendLevelScoreRanking != null || dailyLevelResultInfo.levelScoreRanking != null){
				popup.ShowLevelRanking(dailyLevelResultInfo.lstFriendLevelScoreRanking, dailyLevelResultInfo.levelScoreRanking);
			}else{
				popup.HideLevelRanking();
			}
		}else if(mode == GameMode.Event){
			// Event results go through the popup's own ShowPopup, and their medal is cast to int
			// for ShowResultEff.
			RES_V200_EventLevelResult eventLevelResult = (RES_V200_EventLevelResult) info;
			popup.SetEventInfo(eventLevelResult);

			popup.ShowPopup(delegate(){
				popup.ShowResultEff((int)eventLevelResult.medal, delegate()
				{
					popup.CheckNextAction();
				});
			} , 0, false, false);
			popup.HideLevelRanking();
		}
	}

	public void ShowNormalLevelResultPopup(RES_V200_PlayLevelResult info)
	{
		this.ShowLevelResultPopup(info, GameMode.Normal);
	}

	public void ShowAdvanceLevelResultPopup(RES_PlayAdvanceLevelResult info){
		this.ShowLevelResultPopup(info, GameMode.BearPark);
	}

	public void ShowBonusLevelResultPopup(RES_V200_BonusLevelResult info){
		// Bonus completion is recorded here before the shared method runs, not inside it.
		LPCommon.instance.isSelectedLevelCompleted = info.isComplete;
		this.ShowLevelResultPopup(info, GameMode.Bonus);
	}

	public void ShowEveryDayLevelResultPopup(RES_PlayDailyLevelLevelResult info)
	{
		this.ShowLevelResultPopup(info, GameMode.EveryDay);
	}

	public void ShowEventLevelResultPopup(RES_V200_EventLevelResult info){
		this.ShowLevelResultPopup(info, GameMode.Event);
	}

	/// <summary>
	/// Opens the pause popup directly, without the lobby and busy checks of OnButtonSetting.
	/// </summary>
	public void ShowPausePopup(bool ignoreScaleAnim = false)
	{
		PopupManager.instance.ShowPopup<PausePopup>(null, 0, false, false).InitPopup();
	}

	/// <summary>
	/// Stores the mission type and list on LPCommon before showing the popup. InitPopup then runs
	/// after ShowPopup and before SetMissionItem, and next is attached last.
	/// </summary>
	public void ShowMissionPopup(MissionType type, List<Mission.Objective> list, Action next)
	{
		LPCommon.instance._misType 	= type;
		LPCommon.instance._misList 	= list;

		MissionPopup popup 			= PopupManager.instance.GetPopup<MissionPopup>();
		popup._scaleEff				= true;
		PopupManager.instance.ShowPopup(popup, null, 0,false,false);
		popup.InitPopup();
		popup.SetMissionItem(type, list);
		popup.SetDelegate(next, false);

		Speaker.instance.Play(SoundTags.IG_FX_SHOW_MISSION_POPUP);
    }

	/// <summary>
	/// EndProcessStep runs on every call, but the popup is set up only when it is not already
	/// shown, so a second call leaves an open popup untouched. LobbyUIControl.instance is
	/// dereferenced in that branch and must exist.
	/// </summary>
	public void ShowContinuePopup(MissionType type, List<Mission.Objective> list, RES_V130_GetGameGoodsListByItemType msg)
	{
		LPCommon.instance.EndProcessStep();
		ContinuePopup popup = PopupManager.instance.GetPopup<ContinuePopup>();
		if (false == PopupManager.instance.IsPopupShown(popup))
		{
		   Speaker.instance.Play(SoundTags.LB_FX_MISSION_CONTINUE_POPUP);
		   LobbyUIControl.instance.uiState = UIState.None;
		   PopupManager.instance.ShowPopup<ContinuePopup>(null, 0, false, false);
		   popup.InitPopup(msg);
		   popup.SetMissionItem(type, list);
		}
	}
	
	/// <summary>
	/// Sets the lobby UI state to None before showing the item popup of type T.
	/// </summary>
	public void ShowUsingItemPopup<T> () where T : UsingItemPopup{
		LobbyUIControl.instance.uiState = UIState.None;
		PopupManager.instance.ShowPopup<T>(null, 0, false, false);
	}
	
	public void HideUsingItemPopup<T> () where T : UsingItemPopup{
		PopupManager.instance.HidePopup<T>(false, false);
	}
}
