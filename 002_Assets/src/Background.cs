/*
 * Drives the in-game HUD and backdrop: it picks the stage background and character skeletons,
 * shows the mission, turn, score and collect panels, and eases the displayed turn count toward its
 * target. Initialize must run first; it hides the panels, resets the counters, chooses which
 * background and bear pair are active and arms a one-shot check in Update. Later calls then set
 * turn, score and mission values, slide or animate boards into view, and switch the bear and its
 * companion skeleton between idle, happy, win and fail. Mission queries such as goal positions are
 * passed to whichever mission panel handles that mission type.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;

public class Background : MonoBehaviour
{
    [SerializeField]
    private GameObject _HPTGold = null;
    [SerializeField]
    private GameObject _HPTSilver = null;
    [SerializeField]
    private GameObject _HPTBronze = null;
    [SerializeField]
    private GameObject _HPTPLight = null;
    [SerializeField]
    private GameObject _HPTPEmpty = null;
    [SerializeField]
    private GameObject _HPTPFill = null;
    [SerializeField]
    private GameObject _HPTPBG = null;
    [SerializeField]
    private GameObject _HPTPScore = null;
    [SerializeField]
    private GameObject _HPTPMisBoard = null;
    [SerializeField]
    private GameObject _missionBoard = null;
    [SerializeField]
    private GameObject _turnBoard = null;
    [SerializeField]
    private ScorePack _scorePack = null;
    [SerializeField]
    private CollectPack _collectPack = null;
    [SerializeField]
    private SpriteText _turn = null;
    [SerializeField]
    private PackedSprite _hightLightForTurn = null;
    [SerializeField]
    private PackedSprite _avatar = null;
    [SerializeField]
    private PackedSprite _minimon = null;
    [SerializeField]
    private MissionScore _missionScore = null;
    [SerializeField]
    private MissionChoco _missionChoco = null;
    [SerializeField]
    private MissionBlock _missionBlock = null;
    [SerializeField]
    private MissionThief _missionThief = null;
    [SerializeField]
    private MissionBoss _missionBoss = null;
    [SerializeField]
    private MissionCollect _missionCollect = null;
    [SerializeField]
    private EZUIButton _howToClearButton = null;
    [SerializeField]
    private GameObject _missionAnchor = null;
    [SerializeField]
    private Animation _animMinimon = null;
    [SerializeField]
    private UISprite _flagActivity = null;
    [SerializeField]
    private List<GameObject> _BGList = null;
    [SerializeField]
    private Transform _anchorForScore = null;
    [SerializeField]
    private Transform _anchorForMissionBushu = null;
    [SerializeField]
    private Transform _bottomBar = null;
    private bool _isHighlightMission = false;
    /// <summary>
    /// Reads and writes the enabled state of the how-to-clear button directly, so it throws if the
    /// button reference is missing.
    /// </summary>
    public bool isHowToClearActive
    {
        get { return _howToClearButton.controlIsEnabled; }
        set { _howToClearButton.controlIsEnabled = value; }
    }

    /// <summary>
    /// Lifts the mission anchor to z -300 while set and returns it to 0 when cleared. Going by the
    /// notes elsewhere in this class, a more negative z draws in front. Setting the same value
    /// twice does nothing.
    /// </summary>
    public bool isHighlightMission
    {
        get { return _isHighlightMission; }
        set
        {
            if (_isHighlightMission == value)
                return;

            _isHighlightMission = value;
            var localPos = _missionAnchor.transform.localPosition;
            localPos.z = _isHighlightMission ? -300 : 0;
            _missionAnchor.transform.localPosition = localPos;
        }
    }
    [SerializeField]
    private List<SkeletonAnimation> _bearList = null;
    [SerializeField]
    private List<SkeletonAnimation> _zhuangshiList = null;
    /// <summary>
    /// The bear and companion skeletons picked in Initialize; both stay null when no entry is
    /// chosen, and every animation method checks the bear for null first.
    /// </summary>
    private SkeletonAnimation _bearAnimation = null;
    private SkeletonAnimation _zhuangshiAnimation = null;
    /// <summary>
    /// _periodAnim is copied into _time when the avatar enters Idle.
    /// </summary>
    private float _periodAnim = 10.0f;
    private float _time = 0.0f;
    private AvatorState _avatorState = 0;
    private Vector3 _positionAvatar = Vector3.zero;
    [SerializeField]
    Vector3 _initPosMission;
    [SerializeField]
    Vector3 _initPosTurn;
    /// <summary>
    /// Turn easing state: _turnDest is the target, _turnCur is the value on screen, and _turnSum is
    /// a running total that Update scales to get _turnCur.
    /// </summary>
    float _turnDest;
    float _turnCur;
    float _turnSum;
    float _coinDest;
    float _coinCur;
    float _coinSum;
    /// <summary>
    /// Set by Initialize and cleared by the first Update that follows, so the mission-board
    /// visibility check in Update runs once per Initialize.
    /// </summary>
    bool _bStart = false;
    public PackedSprite _targetSprite = null;
    /// <summary>
    /// Set by ShowAnimationHappy and cleared by ShowAnimationIdle, so the happy clip plays at most
    /// once between idle calls.
    /// </summary>
    public bool _IsHyper = false;
    /// <summary>
    /// Returns Vector3.zero when no minimon sprite is assigned.
    /// </summary>
    public Vector3 posMinimon{ get { return _minimon != null ? _minimon.transform.position : Vector3.zero; } }
    void Start()
    {
        // Stores the avatar's starting local position.
        if(_avatar != null)
        {
            _positionAvatar = _avatar.gameObject.transform.localPosition;
        }

        // On iPhone X layouts, the backgrounds and the three anchors are scaled by the root height
        // over 1136. For example, a height of 1380 gives a scale of about 1.215. Each anchor's y
        // is multiplied by that scale and then handed to the UITools top or bottom restriction.
        if (UITools.isIphoneX)
        {
            float scale = 1f / (1136f / UITools.GetNGUIRootManualHeight());
            for(int i=0; i<_BGList.Count; ++i)
            {
                _BGList[i].transform.localScale = new Vector3(scale, scale, 1);
            }

            Vector3 cachedLocalPos = _anchorForScore.localPosition;
            cachedLocalPos.y *= scale;
            _anchorForScore.localPosition = cachedLocalPos;
            UITools.RestrictForIphoneXTop(_anchorForScore);

            cachedLocalPos = _anchorForMissionBushu.localPosition;
            cachedLocalPos.y *= scale;

            _anchorForMissionBushu.localPosition = cachedLocalPos;
            UITools.RestrictForIphoneXTop(_anchorForMissionBushu);

            cachedLocalPos = _bottomBar.localPosition;
            cachedLocalPos.y *= scale;

            _bottomBar.localPosition = cachedLocalPos;
            UITools.RestrictForIphoneXBottom(_bottomBar);
        }
    }

    /// <summary>
    /// Drops the serialized references when the object is destroyed.
    /// </summary>
    void OnDestroy()
    {
        _missionBoard = null;
        _turnBoard = null;
        _scorePack = null;
        _collectPack = null;
        _turn = null;
        _avatar = null;
        _flagActivity = null;
        _minimon = null;
        _missionScore = null;
        _missionChoco = null;
        _missionBlock = null;
        _missionThief = null;
        _missionBoss = null;
        _missionCollect = null;
        _howToClearButton = null;
        _missionAnchor = null;
    }

    /// <summary>
    /// Shows the target sprite, plays its first animation and hides it again from the completion
    /// callback. Does nothing if no sprite is assigned.
    /// </summary>
    public void StartTargetSprite() {
        if (_targetSprite == null) {
            return;
        }

        _targetSprite.gameObject.SetActive(true);
        _targetSprite.PlayAnim(0);
        _targetSprite.SetAnimCompleteDelegate((sprite) => {
            _targetSprite.gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// Resets the HUD for a new stage. It must run before the Show* methods, because it puts the
    /// boards back at the rest positions those methods check for.
    /// </summary>
    public void Initialize()
    {
        HideMissionBoard();
        HideTurnBoard();
        HideScorePak();
        HideCollectPack();
        _bStart = true;
        // The activity flag follows startGameInfo.showActivity on every Initialize.
        _flagActivity.gameObject.SetActive(LPCommon.instance.startGameInfo.showActivity);
        _scorePack.Initialize();
        _collectPack.Initialize();

        _turn.Text = "0";
        _turnDest = 0;
        _turnCur = 0;
        _turnSum = 0;
        _coinDest = 0;
        _coinCur = 0;
        _coinSum = 0;

        // Level modes override the stage number here. EveryDay becomes -2 and BearPark becomes 2;
        // the next block turns these into background slots.
        GameMode mode =  MapInfoTool.instance != null ? MapInfoTool.instance.modeToggle : LPCommon.instance.GetGameMode();
        int index = LPCommon.instance.playingStage;
        GameMode modeLevel = LPCommon.instance.GetGameModeByLevel(LPCommon.instance.playingLevel);
        if (modeLevel == GameMode.EveryDay)
        {
            index = -2;//매일스테이지
        }
        else if (modeLevel == GameMode.BearPark)
        {
            index = 2;//곰펀드
        }
        // Stage -1 picks a random slot from 0 up to Count-3, since Random.Range with ints excludes
        // its upper bound; with five backgrounds that is 0 to 2. A positive stage alternates
        // between slots 1 and 2: stage 3 gives 3 % 2 + 1 = 2, and stage 4 gives 1. -2 maps to slot
        // 3. Any other value, such as 0, is used as the slot unchanged.
        if (index == -1)
        {
            //일반모드
            index = UnityEngine.Random.Range(0, _BGList.Count - 2);
        }
        else if (index > 0)
        {
            //일반챕터
            index = index % 2 + 1;
        }
        else if (index == -2)
        {
            //매일스테이지
            index = 3;
        }
        // Exactly one background is left active, or none if the index is outside the list.
        for (int i = 0; i < _BGList.Count; ++i)
        {
            _BGList[i].SetActive(i == index);
        }

        // The bear value counts from 1, so list entry nIndex-1 is shown. EveryDay forces -1, which
        // matches no entry and hides every bear and companion.
        int nIndex = (int)LPCommon._actorRandomName;
        if (modeLevel == GameMode.EveryDay) {
            nIndex = -1;
        }

        // _zhuangshiList is indexed with the bear list's count, so it must have at least as many
        // entries.
        for (int i = 0; i < _bearList.Count; ++i)
        {
            if(_bearList[i] != null)
                _bearList[i].gameObject.SetActive(i == (nIndex - 1));
            if(_zhuangshiList[i] != null)
                _zhuangshiList[i].gameObject.SetActive(i == (nIndex - 1));
        }

        if (nIndex >= 0)
        {
            _bearAnimation = _bearList[nIndex - 1];
            _zhuangshiAnimation = _zhuangshiList[nIndex - 1];
            // Both skeletons reset to the setup pose and clear their tracks before idle starts, so
            // the two stay in step from the first frame.
            _bearAnimation.skeleton.SetToSetupPose();
            _bearAnimation.state.ClearTracks();
            _bearAnimation.state.SetAnimation(0, "idle", true);
            _zhuangshiAnimation.skeleton.SetToSetupPose();
            _zhuangshiAnimation.state.ClearTracks();
            _zhuangshiAnimation.state.SetAnimation(0, "idle", true);

            // Whenever a track finishes an idle or happy pass, ResetAnimationIdle is queued. That
            // coroutine only restarts idle if track 0 has no current entry by then.
            _bearAnimation.state.Complete += delegate (Spine.AnimationState state, int trackIndex, int loopCount)
            {
                string AnimationName = _bearAnimation.state.GetCurrent(trackIndex).animation.name;
                if (AnimationName == "idle")
                {
                    StartCoroutine(ResetAnimationIdle());
                }
                else if (AnimationName == "happy")
                {
                    StartCoroutine(ResetAnimationIdle());
                }
            };
        }
        else
        {
            _bearAnimation = null;
            _zhuangshiAnimation = null;
        }
    }

    public void ShowAnimationIdle()
    {
        _IsHyper = false;
    }

    /// <summary>
    /// Plays happy on both skeletons once, and only while the bear is idle or has no current
    /// animation and _IsHyper is false. _IsHyper is set to true even when nothing plays, so later
    /// calls are ignored until ShowAnimationIdle clears it.
    /// </summary>
    public void ShowAnimationHappy()
    {
        if (_bearAnimation != null)
        {
            string AnimationName = string.Empty;
            if (_bearAnimation.state.GetCurrent(0) != null)
            {
                AnimationName = _bearAnimation.state.GetCurrent(0).animation.name;
            }
            if (AnimationName == "idle" || AnimationName == string.Empty)
            {
                if (_IsHyper == false)
                {
                    _bearAnimation.skeleton.SetToSetupPose();
                    _bearAnimation.state.ClearTracks();
                    _bearAnimation.state.SetAnimation(0, "happy", false);
                    if (_zhuangshiAnimation != null)
                    {
                        _zhuangshiAnimation.skeleton.SetToSetupPose();
                        _zhuangshiAnimation.state.ClearTracks();
                        _zhuangshiAnimation.state.SetAnimation(0, "happy", false);
                    }
                }
            }
        }
        _IsHyper = true;
    }

    /// <summary>
    /// Switches both skeletons to a looping win. Once win or fail is current, neither this method
    /// nor ShowAnimationFail replaces it.
    /// </summary>
    public void ShowAnimationWin()
    {
        if (_bearAnimation != null)
        {
            string AnimationName = string.Empty;
            if (_bearAnimation.state.GetCurrent(0) != null)
            {
                AnimationName = _bearAnimation.state.GetCurrent(0).animation.name;
            }
            if (AnimationName != "win" && AnimationName != "fail")
            {
                _bearAnimation.skeleton.SetToSetupPose();
                _bearAnimation.state.ClearTracks();
                _bearAnimation.state.SetAnimation(0, "win", true);
                if (_zhuangshiAnimation != null)
                {
                    _zhuangshiAnimation.skeleton.SetToSetupPose();
                    _zhuangshiAnimation.state.ClearTracks();
                    _zhuangshiAnimation.state.SetAnimation(0, "win", true);
                }
            }
        }
    }

    /// <summary>
    /// Looping counterpart of ShowAnimationWin for fail, with the same guard, so whichever of win
    /// or fail arrives first stays on.
    /// </summary>
    public void ShowAnimationFail()
    {
        if (_bearAnimation != null)
        {
            string AnimationName = string.Empty;
            if (_bearAnimation.state.GetCurrent(0) != null)
            {
                AnimationName = _bearAnimation.state.GetCurrent(0).animation.name;
            }
            if (AnimationName != "win" && AnimationName != "fail")
            {
                _bearAnimation.skeleton.SetToSetupPose();
                _bearAnimation.state.ClearTracks();
                _bearAnimation.state.SetAnimation(0, "fail", true);
                if (_zhuangshiAnimation != null)
                {
                    _zhuangshiAnimation.skeleton.SetToSetupPose();
                    _zhuangshiAnimation.state.ClearTracks();
                    _zhuangshiAnimation.state.SetAnimation(0, "fail", true);
                }
            }
        }
    }

    /// <summary>
    /// Waits the delay (0 from the Complete handler), then restores looping idle on both skeletons
    /// only if track 0 has no current entry. An animation that is still current is left alone.
    /// </summary>
    IEnumerator ResetAnimationIdle(float delay = 0)
    {
        if (_bearAnimation != null)
        {
            yield return new WaitForSeconds(delay);

            string AnimationName = string.Empty;
            if (_bearAnimation.state.GetCurrent(0) != null)
            {
                AnimationName = _bearAnimation.state.GetCurrent(0).animation.name;
            }
            if(AnimationName == string.Empty)
            {
                _bearAnimation.skeleton.SetToSetupPose();
                _bearAnimation.state.ClearTracks();
                _bearAnimation.state.SetAnimation(0, "idle", true);
                if (_zhuangshiAnimation != null)
                {
                    _zhuangshiAnimation.skeleton.SetToSetupPose();
                    _zhuangshiAnimation.state.ClearTracks();
                    _zhuangshiAnimation.state.SetAnimation(0, "idle", true);
                }
            }
        }
        yield return null;
    }

    /// <summary>
    /// Eases the shown turn count toward its target. Each frame adds the remaining gap to _turnSum
    /// and sets _turnCur to 8% of that sum, which makes the gap shrink by a factor of 0.92 per
    /// frame. From 0 toward 10, the frames give 0.8, 1.536 and so on, and the displayed number is
    /// rounded up by adding 0.9, so 1.536 shows 2. The value snaps to the target once the gap is
    /// 0.2 or less; since a negative gap meets that test, a falling count snaps at once.
    /// </summary>
    void Update()
    {

        if (_turnDest != _turnCur)
        {
            float turnDelta = _turnDest - _turnCur;
            _turnSum += turnDelta;
            _turnCur = _turnSum * 0.08f;

            if (turnDelta <= 0.2f)
                _turnCur = _turnDest;
            _turn.Text = ((int)(_turnCur + 0.9f)).ToString();
        }
        // Runs on the first Update after Initialize. The mission board is shown only when a
        // MapInfoTool instance exists.
        if (_bStart == true)
        {
            if (MapInfoTool.instance != null)
            {
                _HPTPMisBoard.gameObject.SetActive(true);
            }
            else
            {
                _HPTPMisBoard.gameObject.SetActive(false);
            }
            _bStart = false;
        }
    }

    /// <summary>
    /// Returns the world position of the turn label.
    /// </summary>
    public Vector3 GetTurnPosition()
    {
        return _turn.transform.position;
    }

    /// <summary>
    /// Highlighting pulls the turn label to z -200.
    /// </summary>
    public void HighlightTurn(bool highlight)
    {
        Vector3 localPos = _turn.gameObject.transform.localPosition;
        if (highlight)
        {
            localPos.z = -200;
        }
        else
        {
            //방향표시판 보다 앞에 있어야함
            localPos.z = -3;
        }
        _turn.gameObject.transform.localPosition = localPos;
    }
    
    /// <summary>
    /// Party-time highlight moves the turn board from z 0 to -300. Most score elements move 400
    /// units forward from their usual depths, for example -4 to -404 and -52 to -452, which keeps
    /// their order: score at -460 in front, then fill and empty at -453, light at -452, backdrop at
    /// -451, and the medals at -404. The mission board is an exception, jumping from -9 to -460.
    /// </summary>
    public void HighlightForPartyTime(bool highlight)
    {
        //Turn
        Vector3 localPos = _turnBoard.gameObject.transform.localPosition;
        if (highlight)
        {
            localPos.z = -300;
        }
        else
        {
            //방향표시판 보다 앞에 있어야함
            localPos.z = 0;
        }
        _turnBoard.gameObject.transform.localPosition = localPos;
        //Gold
        localPos = _HPTGold.gameObject.transform.localPosition;
        if (highlight)
        {
            localPos.z = -404;
        }
        else
        {
            //방향표시판 보다 앞에 있어야함
            localPos.z = -4;
        }
        _HPTGold.gameObject.transform.localPosition = localPos;
        //Silver
        localPos = _HPTSilver.gameObject.transform.localPosition;
        if (highlight)
        {
            localPos.z = -404;
        }
        else
        {
            //방향표시판 보다 앞에 있어야함
            localPos.z = -4;
        }
        _HPTSilver.gameObject.transform.localPosition = localPos;
        //Bronze
        localPos = _HPTBronze.gameObject.transform.localPosition;
        if (highlight)
        {
            localPos.z = -404;
        }
        else
        {
            //방향표시판 보다 앞에 있어야함
            localPos.z = -4;
        }
        _HPTBronze.gameObject.transform.localPosition = localPos;
        //PLight
        localPos = _HPTPLight.gameObject.transform.localPosition;
        if (highlight)
        {
            localPos.z = -452;
        }
        else
        {
            //방향표시판 보다 앞에 있어야함
            localPos.z = -52;
        }
        _HPTPLight.gameObject.transform.localPosition = localPos;
        //PFill
        localPos = _HPTPFill.gameObject.transform.localPosition;
        if (highlight)
        {
            localPos.z = -453;
        }
        else
        {
            //방향표시판 보다 앞에 있어야함
            localPos.z = -53;
        }
        _HPTPFill.gameObject.transform.localPosition = localPos;
        //PEmpty
        localPos = _HPTPEmpty.gameObject.transform.localPosition;
        if (highlight)
        {
            localPos.z = -453;
        }
        else
        {
            //방향표시판 보다 앞에 있어야함
            localPos.z = -53;
        }
        _HPTPEmpty.gameObject.transform.localPosition = localPos;
        //PBG
        localPos = _HPTPBG.gameObject.transform.localPosition;
        if (highlight)
        {
            localPos.z = -451;
        }
        else
        {
            //방향표시판 보다 앞에 있어야함
            localPos.z = -51;
        }
        _HPTPBG.gameObject.transform.localPosition = localPos;
        //PScore
        localPos = _HPTPScore.gameObject.transform.localPosition;
        if (highlight)
        {
            localPos.z = -460;
        }
        else
        {
            //방향표시판 보다 앞에 있어야함
            localPos.z = -60;
        }
        _HPTPScore.gameObject.transform.localPosition = localPos;
        
        //PMisBoard
        localPos = _HPTPMisBoard.transform.localPosition;
        if (highlight)
        {
            localPos.z = -460;
        }
        else
        {
            //방향표시판 보다 앞에 있어야함
            localPos.z = -9;
        }
        _HPTPMisBoard.transform.localPosition = localPos;
    }
    /// <summary>
    /// Plays the avatar clip for Start (0), Clear (1) or Fail (2). Idle plays nothing and only
    /// loads _time from _periodAnim. Repeating the current state, or having no avatar, does
    /// nothing.
    /// </summary>
    public void SetAvatorState(AvatorState state)
    {
        if (_avatar == null)
            return;

        if (_avatorState == state)
            return;

        _avatorState = state;
        switch (_avatorState)
        {
            case AvatorState.Start:
                _avatar.PlayAnim(0);
                break;
            case AvatorState.Clear:
                _avatar.PlayAnim(1);
                break;
            case AvatorState.Fail:
                _avatar.PlayAnim(2);
                break;
            case AvatorState.Idle:
                {
                    _time = _periodAnim;
                    break;
                }
        }
    }

    /// <summary>
    /// Forwards the score to the score pack; a missing pack is logged as an error.
    /// </summary>
    public void SetScore(int score)
    {
        if (_scorePack == null)
        {
            Logger.LogError.Invoke("ScorePack is null.");
        }
        _scorePack.SetScore(score);
    }

    /// <summary>
    /// Forwards the bonus score to the score pack, logging an error if the pack is missing.
    /// </summary>
    public void SetBonusScore(int bonus)
    {
        if (_scorePack == null)
        {
            Logger.LogError.Invoke("ScorePack is null.");
        }
        _scorePack.SetBonusScore(bonus);
    }

    /// <summary>
    /// Passes the three grade thresholds to the score pack, logging an error if the pack is
    /// missing.
    /// </summary>
    public void SetGrade(int gradeA, int gradeB, int gradeC)
    {
        if (_scorePack == null)
        {
            Logger.LogError.Invoke("ScorePack is null.");
        }
        _scorePack.SetGrade(gradeA, gradeB, gradeC);
    }

    /// <summary>
    /// Sets the easing target for the turn count. With immediately set, the label jumps to the
    /// target at once. The warning pulse compares against the value on screen before Update catches
    /// up, so it fires when the count drops to between 1 and 5 without the immediate flag. For
    /// example, going from 6 to 5 pulses, while an immediate set never pulses because the current
    /// value already equals the target.
    /// </summary>
    public void SetTurn(int turn, bool immediately)
    {
        _turnDest = turn;
        if (immediately)
        {
            _turnCur = _turnDest;
            _turn.Text = ((int)_turnCur).ToString();
        }
        if (_turnCur > _turnDest && _turnDest <= 5.0f && _turnDest > 0.0f)
        {
            _turn.GetComponent<Animation>().Play();
            _hightLightForTurn.gameObject.SetActive(true);
            _hightLightForTurn.PlayAnim(0);
            // The callback unregisters itself before hiding the highlight, so a later completion
            // cannot hide it again.
            _hightLightForTurn.SetAnimCompleteDelegate((sprite) =>
            {
                _hightLightForTurn.SetAnimCompleteDelegate(null);
                _hightLightForTurn.gameObject.SetActive(false);
            });
        }
    }

    /// <summary>
    /// Returns the eased value shown on screen, which can lag behind the last value passed to
    /// SetTurn.
    /// </summary>
    public float GetTurn()
    {
        return _turnCur;
    }

    /// <summary>
    /// Only stores the coin target; nothing in the shown code reads _coinDest afterward.
    /// </summary>
    public void SetCoin(int coin)
    {
        _coinDest = coin;
        if(_coinCur > _coinDest && _coinDest <= 3.0f && _coinDest > 0 )
        {
        }
    }

    /// <summary>
    /// Plays the move alert three times: once after 0.2 s, then twice more 0.7 s apart.
    /// </summary>
    private IEnumerator _playAlertSound()
    {
        yield return new WaitForSeconds(0.2f);
        Speaker.instance.Play(SoundTags.IG_FX_MOVE_ALERT);
        yield return new WaitForSeconds(0.7f);
        Speaker.instance.Play(SoundTags.IG_FX_MOVE_ALERT);
        yield return new WaitForSeconds(0.7f);
        Speaker.instance.Play(SoundTags.IG_FX_MOVE_ALERT);
    }

    /// <summary>
    /// Hides all six mission panels, then shows the one for this type. Any type not listed falls to
    /// the block panel. JellyClear also forces background slot 2 and overrides the choice made in
    /// Initialize, so this call must come after Initialize for that to stick.
    /// </summary>
    public void SetMissionType(MissionType type)
    {
        _missionBlock.gameObject.SetActive(false);
        _missionScore.gameObject.SetActive(false);
        _missionChoco.gameObject.SetActive(false);
        _missionBoss.gameObject.SetActive(false);
        _missionThief.gameObject.SetActive(false);
        _missionCollect.gameObject.SetActive(false);

        switch (type)
        {
            case MissionType.GoalScore:
                _missionScore.gameObject.SetActive(true);
                break;
            case MissionType.JellyClear:
                _missionChoco.gameObject.SetActive(true);
                for(int i=0; i<_BGList.Count; ++i)
                {
                    _BGList[i].SetActive(i == 2);
                }
                break;
            case MissionType.BossClear:
                _missionBoss.gameObject.SetActive(true);
                break;
            case MissionType.ThiefClear:
                _missionThief.gameObject.SetActive(true);
                break;
            case MissionType.Collect:
                _missionCollect.gameObject.SetActive(true);
                break;
            default:
                _missionBlock.gameObject.SetActive(true);
                break;
        }
    }

    public void SetMissionBlock(MissionType type, List<Mission.Objective> list)
    {
        _missionBlock.SetMissionBlock(type, list);
    }

    public void SetMissionChoco(int count)
    {
        _missionChoco.SetMissionChoco(count);
    }

    public void SetMissionScore(int score, int destScore)
    {
        _missionScore.SetMissionScore(score, destScore);
    }

    public void SetMissionThief(List<Mission.Objective> list)
    {
        _missionThief.SetMissionThief(list);
    }

    public void SetMissionBoss(BossCategory category, int cur, int total)
    {
        _missionBoss.SetMissionBoss(category, cur, total);
    }

    /// <summary>
    /// Collect objectives go to both the mission panel and the collect pack so the two displays
    /// agree.
    /// </summary>
    public void SetMissionCollect(List<Mission.Objective> list)
    {
        _missionCollect.SetMissionCollect(list);
        _collectPack.SetMissionCollect(list);
    }

    /// <summary>
    /// Starts the board animation only while the board sits at its rest position, which
    /// HideMissionBoard restores. If the animation moves the board, further calls return early
    /// until the next hide.
    /// </summary>
    public void ShowMissionBoard()
    {
        if(_missionBoard.transform.localPosition != _initPosMission)
        {
            return;
        }

        StartCoroutine(_showMissionBoard());
    }

    /// <summary>
    /// Plays the Cookie clip and waits for its length; nothing follows the wait.
    /// </summary>
    IEnumerator _showMissionBoard()
    {
        Animation ani = (Animation)_missionBoard.GetComponent(typeof(Animation));
        if (ani)
        {
            ani.Play("Cookie");
            yield return new WaitForSeconds(ani["Cookie"].length);
        }
    }
    /// <summary>
    /// Stops any running board animation before resetting the position, so the clip cannot move the
    /// board away again afterward.
    /// </summary>
    void HideMissionBoard()
    {
        Animation ani = (Animation)_missionBoard.GetComponent(typeof(Animation));
        if (ani)
        {
            if (ani.isPlaying)
            {
                ani.Stop();
            }
        }
        _missionBoard.transform.localPosition = _initPosMission;
    }

    /// <summary>
    /// Uses the same rest-position guard as ShowMissionBoard, but plays the default clip directly
    /// without a coroutine.
    /// </summary>
    public void ShowTurnBoard()//이동보드
    {
        if(_turnBoard.transform.localPosition != _initPosTurn)
        {
            return;
        }
        Animation ani = (Animation)_turnBoard.GetComponent(typeof(Animation));
        if (ani)
        {
            ani.Play();
        }
    }

    /// <summary>
    /// The active flag works as the guard, so a pack that is already showing does not restart its
    /// animation.
    /// </summary>
    public void ShowScorePak()
    {
        if(_scorePack.gameObject.activeSelf)
        {
            return;
        }
        _scorePack.gameObject.SetActive(true);
        Animation ani = (Animation)_scorePack.GetComponent(typeof(Animation));
        if (ani)
        {
            ani.Play();
        }
    }

    /// <summary>
    /// Stops the pack animation, then deactivates the pack, which also lets ShowScorePak pass its
    /// guard again.
    /// </summary>
    void HideScorePak()
    {
        Animation ani = (Animation)_scorePack.GetComponent(typeof(Animation));
        if (ani)
        {
            if (ani.isPlaying)
            {
                ani.Stop();
            }
        }
        _scorePack.gameObject.SetActive(false);
    }

    public void ShowCollectPack()
    {
        _collectPack.gameObject.SetActive(true);
    }
    
    void HideCollectPack()
    {
        _collectPack.gameObject.SetActive(false);
    }

    public CollectPack GetCollectPack()
    {
        return _collectPack;
    }

    /// <summary>
    /// Counterpart of HideMissionBoard for the turn board, resetting it to _initPosTurn.
    /// </summary>
    void HideTurnBoard()
    {
        Animation ani = (Animation)_turnBoard.GetComponent(typeof(Animation));
        if (ani)
        {
            if (ani.isPlaying)
            {
                ani.Stop();
            }
        }
        _turnBoard.transform.localPosition = _initPosTurn;
    }

    /// <summary>
    /// Ignored while a tutorial is running. Otherwise it reports the touch with the map ID, and if
    /// the stage allows clicks for tutorial step Outside_3, it plays the OK sound. The help popup
    /// opens only if it is not already shown, and the tutorial is advanced just before it opens.
    /// </summary>
    public void OnButtonClickedHowToClear()
    {
        if (TutorialManager.instance.isOnGoing)
            return;

        Logger.Log("HowToClear");
        // Notifier
        NewbieDotController.Send("scene", "touch", "stage" + LPCommon.instance.startGameInfo.mapID.ToString(), "help");

        if (StageControl.instance._stage.CanClick(TutorialManager.TutorialStep.Outside_3, 1))
        {
            Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
            if (false == PopupManager.instance.IsPopupShown<GameHelpPopup>())
            {
                // 1- 튜토리얼 스탭 넘어감
                TutorialManager.instance.NextStep(TutorialManager.TutorialStep.Outside_3, false);
                GameHelpPopup popup = PopupManager.instance.ShowPopup<GameHelpPopup>(null, 0f, false, false);
                popup.InitPop();
            }
        }
    }

    /// <summary>
    /// Routes the query to the panel that draws the mission type. Egg, block, hyper and cake-move
    /// missions share the block panel. Unlisted types return Vector3.zero.
    /// </summary>
    public Vector3 GetGoalPosition(MissionType type, int index = 0)
    {
        Vector3 pos = new Vector3();
        switch (type)
        {
            case MissionType.BossClear:
                pos = _missionBoss.GetGoalPosition(type, index);
                break;
            case MissionType.EggClear:
                pos = _missionBlock.GetGoalPosition(type, index);
                break;
            case MissionType.ThiefClear:
                pos = _missionThief.GetGoalPosition(type, index);
                break;
            case MissionType.JellyClear:
                pos = _missionChoco.GetGoalPosition(type, index);
                break;
            case MissionType.BlockClear:
                pos = _missionBlock.GetGoalPosition(type, index);
                break;
            case MissionType.HyperClear:
                pos = _missionBlock.GetGoalPosition(type, index);
                break;
            case MissionType.CakeMove:
                pos = _missionBlock.GetGoalPosition(type, index);
                break;
            case MissionType.Collect:
                {
                    pos = _missionCollect.GetGoalPosition(type, index);
                }
                break;
            default:
                break;
        }

        return pos;
    }

    /// <summary>
    /// Uses the same routing as GetGoalPosition but returns null for unlisted types.
    /// </summary>
    public Transform GetTransform(MissionType type, int index = 0)
    {
        Transform trans = null;
        switch (type)
        {
            case MissionType.BossClear:
                trans = _missionBoss.GetTransform(type, index);
                break;
            case MissionType.EggClear:
                trans = _missionBlock.GetTransform(type, index);
                break;
            case MissionType.ThiefClear:
                trans = _missionThief.GetTransform(type, index);
                break;
            case MissionType.JellyClear:
                trans = _missionChoco.GetTransform(type, index);
                break;
            case MissionType.BlockClear:
                trans = _missionBlock.GetTransform(type, index);
                break;
            case MissionType.HyperClear:
                trans = _missionBlock.GetTransform(type, index);
                break;
            case MissionType.CakeMove:
                trans = _missionBlock.GetTransform(type, index);
                break;
            case MissionType.Collect:
                {
                    trans = _missionCollect.GetTransform(type, index);
                }
                break;
            default:
                break;
        }

        return trans;
    }

    /// <summary>
    /// Only the block-panel types ask the panel for a scale; boss, thief, jelly and every other
    /// type return 1.
    /// </summary>
    public float GetNormalScale(MissionType type, int index = 0)
    {
        switch (type)
        {
            case MissionType.BossClear:
                return 1f;
            case MissionType.EggClear:
                return _missionBlock.GetItemNormalScale(type, index);
            case MissionType.ThiefClear:
                return 1f;
            case MissionType.JellyClear:
                return 1f;
            case MissionType.BlockClear:
                return _missionBlock.GetItemNormalScale(type, index);
            case MissionType.HyperClear:
                return _missionBlock.GetItemNormalScale(type, index);
            case MissionType.CakeMove:
                return _missionBlock.GetItemNormalScale(type, index);
            default:
                return 1f;
        }
    }
}
