/*
 * One reward slot: it shows the reward type, the amount and the medal threshold, and its look
 * follows a status value. Pressing the get button posts a claim request for this chapter level and
 * threshold.
 */
using UnityEngine;
using RENVIVIA;

public class ChapterRewardItem : MonoBehaviour {
    #region item componnents
    [SerializeField]
    private UISprite _bg;
    [SerializeField]
    private UISprite _item;
    [SerializeField]
    private UILabel _count;
    [SerializeField]
    private GameObject _btn_canget;
    [SerializeField]
    private GameObject _btn_cannotget;
    [SerializeField]
    private GameObject _label_got;
    [SerializeField]
    private UILabel _tips;
    [SerializeField]
    private GameObject _breath;
    #endregion

    #region private data
    private short _level;
    #endregion

    /// <summary>
    /// goldCount is the medal threshold shown in _tips and sent when claiming; _level is the
    /// chapter's bonus level.
    /// </summary>
    public void SetData(short level, byte goldCount, int status, CommonRewardType rewardType, uint rewardAmount) {
        _level = level;
        this.goldCount = goldCount;
        this.rewardType = rewardType;
        _tips.text = goldCount.ToString();
        SetStatus(status);
        ItemUtils.SetRewardTypeSprite(rewardType, _item);
        _count.text = "x" + rewardAmount;
        _rewardAmount = rewardAmount;
    }

    /// <summary>
    /// 0 待领  1 可领  2 已领
    /// </summary>
    public void SetStatus(int status) {
        // Only status 1 gets the claimable background and the breathing animator. Each button or
        // label shows for exactly one status, so a value outside 0..2 shows none of them.
        if (status == 1) {
           _bg.spriteName = "kelingqudi";
            _breath.GetComponent<Animator>().enabled = true;//flash
        } else {
            _bg.spriteName = "wupindi";
            _breath.GetComponent<Animator>().enabled = false;//close flash
        }

        _btn_canget.SetActive(status == 1);
        _btn_cannotget.SetActive(status == 0);
        _label_got.SetActive(status == 2);
    }

    #region event

    public void OnGetBtnClicked() {
        NewbieDotController.Send("popup", "touch", "ChapterRewardPopup", ItemUtils.GetItemName(rewardType));
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        REQ_ReceiveMapRewardMedalReward request = new REQ_ReceiveMapRewardMedalReward();
        request.nUserNo = LPCommon.instance.user._number;
        request.nPlayLevel = _level;
        // The status is not changed here; the slot keeps its look until SetStatus is called again.
        request.medal = goldCount;
        NetworkController.instance.HttpAsyncCall(request, true, false, -1, "rest/");
    }
    #endregion

    #region public method
    public byte goldCount { get; private set; }
    public uint GetRewardAmount() {
        return this._rewardAmount;
    }
    private uint _rewardAmount;
    public CommonRewardType rewardType { get; private set; }
    #endregion
}
