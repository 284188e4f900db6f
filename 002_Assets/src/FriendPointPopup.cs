/*
 * Drives the friend-coin box-opening popup, which shows a gacha machine made of several Spine
 * skeletons. SetInfo loads prices, event keys and the remaining open count from the server, and
 * OnFriendPointGachaClicked checks count, coins and connectivity before playing the touch
 * animations and sending the open request. End callbacks wired in Start then chain the sequence:
 * tongs touch, finish light, white dim fade, reward spine, and finally ShowReward. ShowReward
 * restores the machine and opens the reward popup from the result that SetRewardAndCoin stored.
 * _friendPointGachaClicked stays true from an accepted click until ShowReward, blocking repeat
 * opens and closing meanwhile.
 */
using System.Collections.Generic;
using UnityEngine;

public class FriendPointPopup : LPCommonPopup
{
    public UILabel _priceLabel;
    public UILabel _discPriceLabel;
    public UILabel _prevPriceLabel;
    public UILabel _priceLabelonkey;
    public UILabel _discPriceLabelonkey;
    public UILabel _prevPriceLabelonkey;
    [SerializeField]
    private UILabel _countLabel;
    /// <summary>
    /// Base price of a single open, as sent by the server in SetInfo.
    /// </summary>
    private int _price;

    public GameObject onceBtn;
    public GameObject oneKeyBtn;

    [SerializeField]
    private GameObject _countContain;

    [SerializeField]
    private Spine.Unity.SkeletonAnimation _gachaBall;
    [SerializeField]
    private Spine.Unity.SkeletonAnimation _gachaTongs;
    [SerializeField]
    private Spine.Unity.SkeletonAnimation _gachaBody;
    [SerializeField]
    private Spine.Unity.SkeletonAnimation _gachaButton;
    [SerializeField]
    private Spine.Unity.SkeletonAnimation _gachaFinishLight;
    [SerializeField]
    private Spine.Unity.SkeletonAnimation _gachaReward;

    [SerializeField]
    private GameObject _machineContainer;
    [SerializeField]
    private GameObject _whiteDim;

    /// <summary>
    /// Discounted price of a single open; it only applies while discountEventKey is above zero.
    /// </summary>
    private int _discPrice;
    [SerializeField]
    private GameObject _priceAnchor;
    [SerializeField]
    private GameObject _discPriceAnchor;
    [SerializeField]
    private GameObject _discPriceAnchorOnekey;

    /// <summary>
    /// Both event keys come from SetInfo and are echoed back unchanged in every open request.
    /// </summary>
    private long _discountEventKey;
    private long _chanceEventKey;

    public UIButton _openButton;
    public UIButton _closeButton;

    /// <summary>
    /// Opens left, computed as openCount minus openNum; ResetRestCount lowers it and never lets it
    /// drop below zero.
    /// </summary>
    private int _restCount;

    /// <summary>
    /// Set by an accepted open click and cleared in ShowReward; while true, repeat clicks and the
    /// close button are ignored.
    /// </summary>
    private bool _friendPointGachaClicked;

    /// <summary>
    /// Server result of the last open, stored by SetRewardAndCoin and read by ShowReward.
    /// </summary>
    private RES_V120_TreasureBoxOpen _boMsg;

    private const string SPINE_ANIM_NAME_GACHA_BODY_INTRO = "01_body_intro";
    private const string SPINE_ANIM_NAME_GACHA_BODY_IDLE = "02_body_idle";

    private const string SPINE_ANIM_NAME_GACHA_TONGS_INTRO = "01_tongs_intro";
    private const string SPINE_ANIM_NAME_GACHA_TONGS_IDLE = "02_tongs_idle";
    private const string SPINE_ANIM_NAME_GACHA_TONGS_TOUCH = "03_tongs_touch";

    private const string SPINE_ANIM_NAME_GACHA_BALL_INTRO = "01_ball_intro";
    private const string SPINE_ANIM_NAME_GACHA_BALL_IDLE = "02_ball_idle";

    private const string SPINE_ANIM_NAME_GACHA_BUTTON_INTRO = "01_button_intro";
    private const string SPINE_ANIM_NAME_GACHA_BUTTON_IDLE = "02_button_idle";
    private const string SPINE_ANIM_NAME_GACHA_BUTTON_TOUCH = "03_button_touch";
    private const string SPINE_ANIM_NAME_GACHA_BUTTON_TOUCH_IDLE = "04_button_touch_idle";

    private const string SPINE_ANIM_NAME_GACHA_FINISH_LIGHT = "03_tongs_finishlight";
    private const string SPINE_ANIM_NAME_GACHA_REWARD = "tantan_gacha_reward";

    /// <summary>
    /// Actual cost of one open, used for the coin checks; it stays 300 until SetInfo picks the
    /// discounted or regular price.
    /// </summary>
    private int _openPrice = 300;

    /// <summary>
    /// The setter writes the single-open labels and puts ten times the price on the one-key labels
    /// (price 30 gives "x300"), but SetInfo and ResetRestCount later overwrite the one-key labels
    /// with restCount × price.
    /// </summary>
    public int price
    {
        get { return _price; }
        set
        {
            _price = value;
            _priceLabel.text = "x" + _price.ToString();
            _prevPriceLabel.text = "x" + _price.ToString();
            _priceLabelonkey.text = "x" + (10 * _price).ToString();
            _prevPriceLabelonkey.text = "x" + (10 * _price).ToString();
        }
    }

    /// <summary>
    /// As with price, the one-key label gets ten times the value here until SetInfo or
    /// ResetRestCount rewrites it with the rest count.
    /// </summary>
    public int discPrice
    {
        get { return _discPrice; }
        set
        {
            _discPrice = value;
            _discPriceLabel.text = "x" + _discPrice.ToString();
            _discPriceLabelonkey.text = "x" + ((_discPrice) * 10).ToString();
        }
    }

    /// <summary>
    /// A key of 0 shows only the regular price anchor, and a key above 0 shows only the two
    /// discount anchors; a negative key leaves all three hidden.
    /// </summary>
    public long discountEventKey
    {
        get { return _discountEventKey; }
        set
        {
            _discountEventKey = value;
            _priceAnchor.SetActive(_discountEventKey == 0);
            _discPriceAnchor.SetActive(_discountEventKey > 0);
            _discPriceAnchorOnekey.SetActive(_discountEventKey > 0);
        }
    }


    public long chanceEventKey
    {
        get { return _chanceEventKey; }
        set { _chanceEventKey = value; }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        _priceLabel = null;
        _discPriceLabel = null;
        _prevPriceLabel = null;
        _priceLabelonkey = null;
        _discPriceLabelonkey = null;
        _prevPriceLabelonkey = null;
        _priceAnchor = null;
        _discPriceAnchor = null;
        _discPriceAnchorOnekey = null;
        _openButton = null;
        _closeButton = null;
        _machineContainer = null;
        _countContain = null;
        _whiteDim = null;
    }

    /// <summary>
    /// The reward and finish-light skeletons start hidden because they only appear late in the open
    /// sequence. The handlers subscribed here are what advance every step of that sequence.
    /// </summary>
    private void Start()
    {
        _gachaReward.transform.gameObject.SetActive(false);
        _gachaFinishLight.transform.gameObject.SetActive(false);
        _gachaBody.state.End += GachaBodyAnimationFinished;
        _gachaTongs.state.End += GachaTongsAnimationFinished;

        _gachaTongs.state.Event += GachaTongsAnimationEvent;

        _gachaBall.state.End += GachaBallAnimationFinished;
        _gachaButton.state.End += GachaButtonAnimationFinished;

        _gachaFinishLight.state.End += GachaFinishLightAnimationFinished;

        _gachaReward.state.End += GachaRewardAnimationFinished;
    }

    /// <summary>
    /// Example: price 300, discounted 240, discount key 5 → _openPrice 240; openCount 10, openNum 3
    /// → 7 left, so the one-key labels read x2100 (regular) and x1680 (discounted). The one-key
    /// check needs at least two opens left and coins for two opens.
    /// </summary>
    public void SetInfo(RES_V120_TreasureBoxOpenEnableInfo msg)
    {
        Logger.Log("OpenPrice = " + msg.nOpenPrice + ", DiscountedPrice = " + msg.nDiscountedOpenPrice);
        price = msg.nOpenPrice;
        discPrice = msg.nDiscountedOpenPrice;
        discountEventKey = msg.discountEventKey;
        chanceEventKey = msg.chanceEventKey;
        _openPrice = (discountEventKey > 0) ? discPrice : price;
        _restCount = msg.openCount - msg.openNum;
        _countLabel.text = _restCount.ToString();
        setOneKeyButtonEnable(LPCommon.instance.friendCoin >= _openPrice * 2 && _restCount >= 2);

        _priceLabelonkey.text = "x" + (_restCount * _price).ToString();
        _prevPriceLabelonkey.text = "x" + (_restCount * _price).ToString();
        _discPriceLabelonkey.text = "x" + (_discPrice * _restCount).ToString();

        TutorialManager.instance.NextStep(TutorialManager.TutorialStep.Outside_6);
    }

    /// <summary>
    /// Intros play once on track 0; each End handler below then switches its skeleton to a looping
    /// idle on track 1.
    /// </summary>
    public void InitSpineAni()
    {
        _gachaBody.state.SetAnimation(0, SPINE_ANIM_NAME_GACHA_BODY_INTRO, false);
        _gachaTongs.state.SetAnimation(0, SPINE_ANIM_NAME_GACHA_TONGS_INTRO, false);
        _gachaBall.state.SetAnimation(0, SPINE_ANIM_NAME_GACHA_BALL_INTRO, false);
        _gachaButton.state.SetAnimation(0, SPINE_ANIM_NAME_GACHA_BUTTON_INTRO, false);
    }

    /// <summary>
    /// The null checks cover End events where the track has no current entry or animation, so the
    /// name lookups below cannot throw.
    /// </summary>
    private void GachaBodyAnimationFinished(Spine.AnimationState state, int trackIndex)
    {
        if (state.GetCurrent(trackIndex) == null)
        {
            return;
        }

        if (state.GetCurrent(trackIndex).animation == null)
        {
            return;
        }

        if (state.GetCurrent(trackIndex).animation.name == SPINE_ANIM_NAME_GACHA_BODY_INTRO)
        {
            _gachaBody.state.SetAnimation(1, SPINE_ANIM_NAME_GACHA_BODY_IDLE, true);
        }
        else if (state.GetCurrent(trackIndex).animation.name == SPINE_ANIM_NAME_GACHA_BODY_IDLE)
        {
        }
    }

    /// <summary>
    /// Resets the pose, loops the idle on track 1, and sweeps the tongs horizontally from x=100 to
    /// x=-100 over 3 seconds at their current y. This needs a TweenPosition on the tongs object.
    /// </summary>
    private void ChangeTongsTOIDLE()
    {
        _gachaTongs.skeleton.SetToSetupPose();
        _gachaTongs.state.SetAnimation(1, SPINE_ANIM_NAME_GACHA_TONGS_IDLE, true);
        TweenPosition tweenPos = _gachaTongs.gameObject.GetComponent<TweenPosition>();
        tweenPos.from = new Vector3(100, _gachaTongs.transform.localPosition.y, 0);
        tweenPos.to = new Vector3(-100, _gachaTongs.transform.localPosition.y, 0);
        tweenPos.duration = 3.0f;
        tweenPos.PlayForward();
    }

    /// <summary>
    /// The intro end leads into the sweeping idle. The touch end (track 2, started by the click)
    /// also hides the machine, the counter and the single-open button, then plays the finish light
    /// once.
    /// </summary>
    private void GachaTongsAnimationFinished(Spine.AnimationState state, int trackIndex)
    {
        if (state.GetCurrent(trackIndex) == null)
        {
            return;
        }

        if (state.GetCurrent(trackIndex).animation == null)
        {
            return;
        }

        if (state.GetCurrent(trackIndex).animation.name == SPINE_ANIM_NAME_GACHA_TONGS_INTRO)
        {
            ChangeTongsTOIDLE();
        }
        else if (state.GetCurrent(trackIndex).animation.name == SPINE_ANIM_NAME_GACHA_TONGS_IDLE)
        {
        }
        else if (state.GetCurrent(trackIndex).animation.name == SPINE_ANIM_NAME_GACHA_TONGS_TOUCH)
        {
            ChangeTongsTOIDLE();
            _machineContainer.SetActive(false);
            _countContain.SetActive(false);
            onceBtn.SetActive(false);
            _gachaFinishLight.transform.gameObject.SetActive(true);
            _gachaFinishLight.skeleton.SetToSetupPose();
            _gachaFinishLight.state.SetAnimation(1, SPINE_ANIM_NAME_GACHA_FINISH_LIGHT, false);
        }
    }

    private void GachaTongsAnimationEvent(Spine.AnimationState state, int trackIndex, Spine.Event spineEvent)
    {
        if (spineEvent.Data.Name == "finishlight")
        {
        }
    }

    private void GachaBallAnimationFinished(Spine.AnimationState state, int trackIndex)
    {
        if (state.GetCurrent(trackIndex) == null)
        {
            return;
        }

        if (state.GetCurrent(trackIndex).animation == null)
        {
            return;
        }

        if (state.GetCurrent(trackIndex).animation.name == SPINE_ANIM_NAME_GACHA_BALL_INTRO)
        {
            _gachaBall.state.SetAnimation(1, SPINE_ANIM_NAME_GACHA_BALL_IDLE, true);
        }
        else if (state.GetCurrent(trackIndex).animation.name == SPINE_ANIM_NAME_GACHA_BALL_IDLE)
        {
        }
    }

    /// <summary>
    /// The touch animation (track 2) is followed by a looping touch-idle on track 3, which
    /// ShowReward clears later.
    /// </summary>
    private void GachaButtonAnimationFinished(Spine.AnimationState state, int trackIndex)
    {
        if (state.GetCurrent(trackIndex) == null)
        {
            return;
        }

        if (state.GetCurrent(trackIndex).animation == null)
        {
            return;
        }

        if (state.GetCurrent(trackIndex).animation.name == SPINE_ANIM_NAME_GACHA_BUTTON_INTRO)
        {
            _gachaButton.state.SetAnimation(1, SPINE_ANIM_NAME_GACHA_BUTTON_IDLE, true);
        }
        else if (state.GetCurrent(trackIndex).animation.name == SPINE_ANIM_NAME_GACHA_BUTTON_IDLE)
        {
        }
        else if (state.GetCurrent(trackIndex).animation.name == SPINE_ANIM_NAME_GACHA_BUTTON_TOUCH)
        {
            _gachaButton.state.SetAnimation(3, SPINE_ANIM_NAME_GACHA_BUTTON_TOUCH_IDLE, true);
        }
        else if (state.GetCurrent(trackIndex).animation.name == SPINE_ANIM_NAME_GACHA_BUTTON_TOUCH_IDLE)
        {
        }
    }

    /// <summary>
    /// When the finish light ends, the white dim is faded in; the tween's finish callback then
    /// starts the reward spine. SetOnFinished replaces any earlier callback, so repeated opens do
    /// not stack calls.
    /// </summary>
    private void GachaFinishLightAnimationFinished(Spine.AnimationState state, int trackIndex)
    {
        if (state.GetCurrent(trackIndex) == null)
        {
            return;
        }

        if (state.GetCurrent(trackIndex).animation == null)
        {
            return;
        }

        if (state.GetCurrent(trackIndex).animation.name == SPINE_ANIM_NAME_GACHA_FINISH_LIGHT)
        {
            TweenAlpha tweenAlpha = _whiteDim.GetComponent<TweenAlpha>();
            tweenAlpha.SetOnFinished(() =>
            {
                ShowGachaRewardSpine();
            });

            tweenAlpha.PlayForward();
            _whiteDim.SetActive(true);
        }
    }

    /// <summary>
    /// Hides the dim and the finish light before playing the reward animation once on track 1.
    /// </summary>
    private void ShowGachaRewardSpine()
    {
        _whiteDim.SetActive(false);
        _gachaFinishLight.transform.gameObject.SetActive(false);
        _gachaReward.transform.gameObject.SetActive(true);
        _gachaReward.state.SetAnimation(1, SPINE_ANIM_NAME_GACHA_REWARD, false);
    }

    /// <summary>
    /// Once the reward animation ends, its skeleton is hidden and the result is shown.
    /// </summary>
    private void GachaRewardAnimationFinished(Spine.AnimationState state, int trackIndex)
    {
        if (state.GetCurrent(trackIndex) == null)
        {
            return;
        }

        if (state.GetCurrent(trackIndex).animation == null)
        {
            return;
        }

        if (state.GetCurrent(trackIndex).animation.name == SPINE_ANIM_NAME_GACHA_REWARD)
        {
            _gachaReward.transform.gameObject.SetActive(false);
            ShowReward();
        }
    }

    /// <summary>
    /// Restores the machine UI and clears the busy flag so opening and closing work again. It
    /// clears button track 3 before returning the button to idle, so the touch-idle loop cannot
    /// keep overriding it. It reads _boMsg, so SetRewardAndCoin must already have stored the open
    /// result.
    /// </summary>
    public void ShowReward()
    {
        _machineContainer.SetActive(true);
        _countContain.SetActive(true);
        onceBtn.SetActive(true);
        _friendPointGachaClicked = false;
        _gachaButton.state.ClearTrack(3);
        _gachaButton.skeleton.SetToSetupPose();
        _gachaButton.state.SetAnimation(1, SPINE_ANIM_NAME_GACHA_BUTTON_IDLE, true);

        List<RefreshReward> rewards = new List<RefreshReward>();

        RefreshReward info = new RefreshReward();
        // A single reward entry is built from the server result's type and amount.
        info.packItemType = (short)_boMsg.nRewardType;
        info.packItemAmount = _boMsg.nRewardAmount;
        rewards.Add(info);

        bool IsRubyReward = false;

        if (_boMsg.nRewardType == CommonRewardType.CRT_RUBY)
        {
            IsRubyReward = true;
        }

        bool IsFriendCoinReward = false;
        if (_boMsg.nRewardType == CommonRewardType.CRT_FRIEND_COIN)
        {
            IsFriendCoinReward = true;
        }

        RefreshEffPopup refreshEffPopup = PopupManager.instance.ShowPopup<RefreshEffPopup>();
        // The ruby and friend-coin flags are passed along with the player's coin and ruby totals
        // from the result, cast to int.
        refreshEffPopup.SetInfo(IsRubyReward, IsFriendCoinReward, rewards, (int)_boMsg.nFriendsCoin, (int)_boMsg.nRuby);
    }

    public void SetRewardAndCoin(RES_V120_TreasureBoxOpen boxOpenmsg)
    {
        _boMsg = boxOpenmsg;
    }

    public void setOneKeyButtonEnable(bool val)
    {
    }

    /// <summary>
    /// The default of -1 takes away one open; any other value is subtracted as given. Example: 3
    /// left with times 5 gives -2, which is clamped to 0. An inactive popup returns without
    /// changes. The counter and one-key labels are then recomputed as in SetInfo.
    /// </summary>
    public void ResetRestCount(int times = -1)
    {
        if (!this.gameObject.activeSelf)
        {
            return;
        }

        if (times == -1)
        {
            _restCount--;
        }
        else
        {
            _restCount -= times;
        }

        if (_restCount < 0)
        {
            _restCount = 0;
        }

        _countLabel.text = _restCount.ToString();
        setOneKeyButtonEnable(LPCommon.instance.friendCoin >= _openPrice * 2 && _restCount >= 2);

        _priceLabelonkey.text = "x" + (_restCount * _price).ToString();
        _prevPriceLabelonkey.text = "x" + (_restCount * _price).ToString();
        _discPriceLabelonkey.text = "x" + (_discPrice * _restCount).ToString();
    }

    /// <summary>
    /// The log, tracking event and click sound run before the busy check, so a blocked repeat click
    /// still plays the sound.
    /// </summary>
    public void OnFriendPointGachaClicked()
    {
        Logger.Log("OnFriendPointGachaClicked");
        NewbieDotController.Send("popup", "touch", GetName(), "buy");
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);

        if (_friendPointGachaClicked)
        {
            return;
        }

        // Checks run in order: opens left, coins against one open's price, then connectivity. Each
        // failing check shows its own hint and stops.
        if (_restCount <= 0)
        {
            LPCommonShowItems.instance.SetInfo(Localization.Get("lb_open_use_rest_0"));

            return;
        }

        if (LPCommon.instance.friendCoin < _openPrice)
        {
            LPCommonShowItems.instance.SetInfo(Localization.Get("lobby_shortage_of_coin"));
            return;
        }

        if (NetworkProxy.CheckOfflineAndShowHint("offline_need_for_box"))
        {
            return;
        }

        // The tongs sweep tween is disabled so the touch animation plays where the tongs are. The
        // touch animations go on track 2, apart from the intro and idle tracks.
        TweenPosition tweenPos = _gachaTongs.gameObject.GetComponent<TweenPosition>();
        tweenPos.enabled = false;
        _gachaTongs.state.SetAnimation(2, SPINE_ANIM_NAME_GACHA_TONGS_TOUCH, false);
        _gachaButton.state.SetAnimation(2, SPINE_ANIM_NAME_GACHA_BUTTON_TOUCH, false);

        _friendPointGachaClicked = true;

        // The request carries the user number and both event keys.
        REQ_V120_TreasureBoxOpen msg = new REQ_V120_TreasureBoxOpen();
        msg.nUserNo = LPCommon.instance.user._number;
        msg.chanceEventKey = chanceEventKey;
        msg.discountEventKey = discountEventKey;
        NetworkController.instance.HttpAsyncCall(msg, true, false, -1, "rest/");

        LPRefreshController.instance.isLoginSynchronize = false;

        TutorialManager.instance.NextStep(TutorialManager.TutorialStep.Outside_6);
    }

    /// <summary>
    /// Runs the same count, coin and connectivity checks as the single open, with coins compared to
    /// one open's price. It sends the one-key request without a user number and does not set the
    /// busy flag or start any animation.
    /// </summary>
    public void OnOneKeyClicked()
    {
        Logger.Log("OnFriendPointGachaClicked");
        NewbieDotController.Send("popup", "touch", GetName(), "buy");
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);

        if (_restCount <= 0)
        {
            LPCommonShowItems.instance.SetInfo(Localization.Get("lb_open_use_rest_0"));
            return;
        }

        if (LPCommon.instance.friendCoin < _openPrice)
        {
            LPCommonShowItems.instance.SetInfo(Localization.Get("lobby_shortage_of_coin"));
            return;
        }

        if (NetworkProxy.CheckOfflineAndShowHint("offline_need_for_box"))
        {
            return;
        }
        REQ_OneKeyTreasureBoxOpen msg = new REQ_OneKeyTreasureBoxOpen();
        msg.chanceEventKey = chanceEventKey;
        msg.discountEventKey = discountEventKey;
        NetworkController.instance.HttpAsyncCall(msg, true, false, -1, "rest/");
    }

    public void OvenInfoButtonClicked()
    {
    }

    /// <summary>
    /// Ignored while an open is in progress; otherwise it closes only when the base close flag is
    /// false, stopping the looped oven sound first.
    /// </summary>
    public override void OnClosePopupButtonClicked()
    {
        if (_friendPointGachaClicked)
        {
            return;
        }

        if (close == false)
        {
            Speaker.instance.StopLoop(SoundTags.IG_FX_OVEN);
            base.OnClosePopupButtonClicked();
            TutorialManager.instance.NextStep(TutorialManager.TutorialStep.Outside_6);
        }
    }
}
