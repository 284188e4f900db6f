/*
 * Shows a sign-in calendar built from the server's sign-info response, with one slot per reward
 * day. SetInfo stores the response and works out the current day in _today, which is 1-based.
 * SetSignData then builds the slots once under the "item_N" anchors and stamps each slot as past,
 * today or future. It also moves the player's photo marker and updates the remaining-days label
 * and the button layout. The sign and repair buttons send REQ_Sign or REQ_RepairSign. Their
 * responses arrive in ReceiveSignShow and SetRepairSignInfo, which start a coroutine that requests
 * the sign info again after one second. SetInfo must run before the other handlers, because they
 * all index into _signInfoData through _today.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class SignInPopup : LPCommonPopup
{
    public GameObject SignBtn;
    /// <summary>
    /// True once today's sign-in is done; the sign button then shows the close label and closes the
    /// popup instead of signing.
    /// </summary>
    public bool IsSign = false;
    public UILabel _updateDay_Label;

    [SerializeField]
    private GameObject _buttonRepair;

    [SerializeField]
    private GameObject _buttonNoNeed;

    [SerializeField]
    private GameObject _buttonSign;

    [SerializeField]
    private GameObject _buttonClose;

    public Transform _normalPrefab;
    public Transform _rewardPrefab;

    /// <summary>
    /// Cost of one repair sign, taken from the latest SetInfo or SetRepairSignInfo; while it is
    /// null, ClickRepairSignBtn returns before showing the confirmation dialog.
    /// </summary>
    private Reward _repairSignRewardCost;

    private Vector3 _dragPanelPos;
    private int _curIndex;
    private int _indexLableSV;

    /// <summary>
    /// Guards InitUI so the slots are cloned and the panel depths are offset only once per popup
    /// instance; without it each SetInfo would add the popup depth again.
    /// </summary>
    private bool IsItemInit = false;
    private bool IsScrollInit = false;
    private bool IsSVInit = false;
    /// <summary>
    /// Replaced by the reward count in InitUI; UpdateDayLabel uses it to compute the remaining
    /// days.
    /// </summary>
    private int ITEMCOUNT = 30;
    private float _pageWidth = 320f;
    private float _maxWidth = 320f;
    private float _cellHeight = 32f;

    /// <summary>
    /// 1-based index of the day to highlight, capped at the reward count, so rewards[_today - 1] is
    /// always within range.
    /// </summary>
    private int _today;

    private List<GameObject> _itemList = new List<GameObject>();
    /// <summary>
    /// Keys run from 1 to the reward count and match the "item_N" anchor names.
    /// </summary>
    private Dictionary<int, SignStampSlot> _SignstampItemDic = new Dictionary<int, SignStampSlot>();
    /// <summary>
    /// Holds only the special-day rewards, in calendar order.
    /// </summary>
    private List<SignReward> _signsRewardIdList = new List<SignReward>();

    public float timer = 6.6f;
    public float _btnTimer = 1.5f;
    public HorizontalPhoto _photo;
    public UILabel _qiandaoshuliang;
    private RES_SignInfo _signInfoData;
    /// <summary>
    /// Cleared after REQ_Sign is sent and set again by ChanggeButtonState, so a second tap cannot
    /// send a second request before the reply arrives.
    /// </summary>
    private bool isCanTouch = true;

    public List<SignStampSlot> signBtnList = new List<SignStampSlot>();
    /// <summary>
    /// Target of the photo marker's tween; SetDayData computes it and moveIcon reads it 0.3 seconds
    /// later through Invoke.
    /// </summary>
    private Vector3 _pos;
    public List<GameObject> bubbleList = new List<GameObject>();
    public GameObject _closeTipsBG;
    public UISprite _tips;

    private List<int> _resignAnimList = new List<int>();

    private string[] spriteList = { "map_ch25_num_bg_unlock_brown", "map_ch26_num_bg_unlock_brown", "map_ch27_num_bg_unlock_brown", "map_ch28_num_bg_unlock_brown", "map_ch29_num_bg_unlock_brown" };

    /// <summary>
    /// True for the first SetDayData after the popup opens, so the slots play their drop-in
    /// animation once; SetDayData clears it and OnCloseButtonClicked sets it again.
    /// </summary>
    private bool _bIsAnimation = true;

    public static bool IsCheck = false;

    #region unity function

    void Start()
    {
        _dragPanelPos = Vector3.zero;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        // The collections are nulled here; InitUI and SetRewardData recreate them if they are
        // null.
        if (_itemList != null)
        {
            _itemList.Clear();
            _itemList = null;
        }

        if (_SignstampItemDic != null)
        {
            _SignstampItemDic.Clear();
            _SignstampItemDic = null;
        }

        if (_signsRewardIdList != null)
        {
            _signsRewardIdList.Clear();
            _signsRewardIdList = null;
        }

        _repairSignRewardCost = null;

        StopCoroutine("UptadeInfo");
        StopCoroutine("ScrollItem");
    }

    #endregion

    /// <summary>
    /// Sets the repair sign info.
    /// </summary>
    /// <param name="msg">Message.</param>
    public void SetRepairSignInfo(RES_RepairSign msg)
    {
        Speaker.instance.Play(SoundTags.U_PARK_LEVELREWARD);

        // Runs before _today changes, with the repaired sign and repair counts from the response.
        UpdateDayLabel(msg.signDay, msg.repairDay);

        _repairSignRewardCost = msg.repairCost;
        // Unlike SetInfo there is no +1 here: after a repair the highlighted day is the last
        // signed day.
        _today = msg.signDay;

        if (_today >= _signInfoData.rewards.Count)
        {
            _today = _signInfoData.rewards.Count;
        }

        DealWithEffect();
        ShowRewardeItem();
        _indexLableSV++;
    }

    /// <summary>
    /// Sets the info.
    /// </summary>
    /// <param name="msg">Message.</param>
    public void SetInfo(RES_SignInfo msg)
    {
        _signInfoData = msg;

        _repairSignRewardCost = msg.repairCost;

        // Example: with signDay 4, a user who can still sign gets _today 5 (stamped TODAY), and
        // one who has already signed gets 4 (stamped TODAYED).
        if (_signInfoData.canSign)
        {
            _today = _signInfoData.signDay + 1;

            LPCommon.instance.isCanSign = true;
        }
        else
        {
            _today = _signInfoData.signDay;

            LPCommon.instance.isCanSign = false;
        }

        // Example with 30 rewards: signDay 30 with canSign gives 31, which is capped to 30.
        if (_today >= _signInfoData.rewards.Count)
        {
            _today = _signInfoData.rewards.Count;
        }
        if (_resignAnimList == null)
        {
            _resignAnimList = new List<int>();
        }
        // SetSignData returns early without data, so _signInfoData must already be assigned here.
        SetSignData();

        // Must be set before ChanggeButtonState, which picks the button label from it and
        // re-enables touch.
        IsSign = !_signInfoData.canSign;

        ChanggeButtonState();
    }

    private void Update()
    {
    }

    /// <summary>签到信息
    /// 设置签到
    /// </summary>
    private void SetSignData()
    {
        if (_signInfoData == null)
        {
            return;
        }

        InitUI();
        SetDayData();

        InitScrroView();
        UpdateDayLabel(_signInfoData.signDay, _signInfoData.repairDay);
    }

    private void InitUI()
    {
        if (!IsItemInit)
        {

            // Each child panel depth is offset by the popup's own depth so the children draw
            // relative to it. The prefab templates are offset too, so their clones inherit the
            // depth.
            int depth=this.GetComponent<UIPanel>().depth;
            _buttonSign.GetComponent<UIPanel>().depth += depth;
            _buttonRepair.GetComponent<UIPanel>().depth += depth;
            _buttonClose.GetComponent<UIPanel>().depth += depth;
            _normalPrefab.GetComponent<UIPanel>().depth += depth;
            _rewardPrefab.GetComponent<UIPanel>().depth += depth;
            _photo.GetComponent<UIPanel>().depth += depth;

            // Destroys the previous clones; the list itself is cleared just below.
            DestroyChild();
            if (_itemList == null)
            {
                _itemList = new List<GameObject>();
            }
            _itemList.Clear();

            if (_SignstampItemDic == null)
            {
                _SignstampItemDic = new Dictionary<int, SignStampSlot>();
            }
            _SignstampItemDic.Clear();

            ITEMCOUNT = _signInfoData.rewards.Count;
            //手机本地创建 包括7日专属
            int rewardIndex = 1;
            // i is 1-based to match the "item_i" anchors and the dictionary keys, while rewards is
            // 0-based. Each reward needs a matching anchor under Popup/Sign_BtnList, or Find
            // returns null.
            for (int i = 1; i <= ITEMCOUNT; i++)
            {
                GameObject itemObj = null;
                //判断是否为7天
                if (_signInfoData.rewards[i - 1].getSpecial_day())
                {
                    itemObj = NGUITools.AddChild(transform.Find("Popup/Sign_BtnList/item_" + i).gameObject, this._rewardPrefab.gameObject);
                }
                else
                {
                    itemObj = NGUITools.AddChild(transform.Find("Popup/Sign_BtnList/item_" + i).gameObject, this._normalPrefab.gameObject);
                }
                itemObj.transform.localPosition = new Vector3(0, 2, 0);
                itemObj.SetActive(true);
                itemObj.name = "SignInItem_" + i;
                _SignstampItemDic.Add(i, itemObj.transform.GetComponent<SignStampSlot>());
                _itemList.Add(itemObj);
            }
            // The templates are hidden only after every clone has been made from them.
            _normalPrefab.gameObject.SetActive(false);
            _rewardPrefab.gameObject.SetActive(false);
            SetMyPhoto();
            IsItemInit = true;
        }
    }


    private void SetMyPhoto()
    {
        string myUrl = LPCommon.headUrl;
        // Falls back to the numeric head ID as a string when there is no head URL.
        if (string.IsNullOrEmpty(myUrl))
        {
            myUrl = LPCommon.HeadID.ToString();
        }

        string myNum = LPCommon.instance.user._number.ToString();
        _photo._url = myUrl;
        _photo._userNum = myNum;
        _photo.SetDefaultTexture();
        _photo.DownloadPhoto();
        _photo.ParentHasChanged();
    }

    /// <summary>
    /// Inits the scrro view.
    /// </summary>
    private void InitScrroView()
    {
        if (IsScrollInit) return;

        SetRewardData();

        if (_signsRewardIdList == null) return;

        // Example: 4 special days give 320 × 4 = 1280.
        _maxWidth = _pageWidth * _signsRewardIdList.Count;

        IsScrollInit = false;

        GoToRewardItem();
    }

    /// <summary>
    /// Sets the day data.
    /// </summary>
    private void SetDayData()
    {
        int rewardNum = _signInfoData.rewards.Count;
        int index = 1;
        // 99 means no marker slot yet; it is set only when the loop reaches _today, so every
        // earlier day compares against 99.
        int moveposition = 99;
        for (int i = 1; i <= rewardNum; i++)
        {
            STAMP_TYPE stampType = STAMP_TYPE.PAST;
            // Today's slot is TODAY while signing is open and TODAYED once signed; any repair days
            // force TODAY. The count label shows i - 1 before signing and i after.
            if (_today == i)
            {
                if (_signInfoData.canSign)
                {
                    stampType = STAMP_TYPE.TODAY;
                    _qiandaoshuliang.text = string.Format(Localization.Get("lb_sign_qiandaoshuliang"), (i - 1));
                    moveposition = i;
                }
                else
                {
                    stampType = STAMP_TYPE.TODAYED;
                    _qiandaoshuliang.text = string.Format(Localization.Get("lb_sign_qiandaoshuliang"), i);
                    // The marker moves to the next day once today is signed. Example: _today 5
                    // signed gives moveposition 6 and a label count of 5.
                    moveposition = i + 1;
                }
                if (_signInfoData.repairDay > 0)
                {
                    stampType = STAMP_TYPE.TODAY;
                }
            }
            else if (_today > i)
            {
                stampType = STAMP_TYPE.PAST;
            }
            else if (_today < i)
            {
                stampType = STAMP_TYPE.FUTURE;
            }

            if (moveposition == i)
            {
                // A hidden photo snaps into place, 60 above a special slot or 40 above a normal
                // one. A visible photo is tweened by moveIcon to 90 or 40 above the slot.
                if (!_photo.gameObject.activeSelf)
                {
                    _photo.gameObject.SetActive(true);
                    _photo.transform.localPosition = transform.Find("Popup/Sign_BtnList/item_" + i).transform.localPosition + new Vector3(0, (_signInfoData.rewards[i - 1].getSpecial_day() ? 60 : 40), 0);
                }

                else
                {
                    _pos = transform.Find("Popup/Sign_BtnList/item_" + i).transform.localPosition + new Vector3(0, (_signInfoData.rewards[i - 1].getSpecial_day() ? 90 : 40), 0);
                    // On the last day, once signed, there is no next slot, so the photo is hidden
                    // instead of moved.
                    if (!_signInfoData.canSign && _today == rewardNum)//最后一天
                    {
                        _photo.gameObject.SetActive(false);
                    }
                    else
                    {
                        _photo.gameObject.SetActive(true);
                        Invoke("moveIcon", 0.3f);
                    }
                }

            }
            if (_signInfoData.rewards[i - 1].getSpecial_day())
            {
                // AniIndex is the number of days after today, or -1 for past days. Example: _today
                // 5 gives day 7 the value 2. The reward index counts special days only (1, 2, 3…).
                // bShow is true only from the marker slot onward.
                _SignstampItemDic[i].SetStampInfo(_signInfoData.rewards[i - 1], stampType, i, (i - _today >= 0) ? i - _today : -1, index++, _bIsAnimation, i >= moveposition);
            }
            else
            {
                _SignstampItemDic[i].SetStampInfo(_signInfoData.rewards[i - 1], stampType, i, (i - _today >= 0) ? i - _today : -1, -1, _bIsAnimation, i >= moveposition);
            }
        }
        // Example: signed on day 30 of 30 gives moveposition 31, so no slot holds the marker.
        if (moveposition > rewardNum)
        {
            _photo.gameObject.SetActive(false);
        }

        _bIsAnimation = false;
    }

    public void moveIcon()
    {
        // Public so Invoke can call it by name; it tweens the photo over 0.5 seconds, linearly, to
        // _pos in local space.
        iTween.MoveTo(_photo.gameObject, iTween.Hash("x", _pos.x, "y", _pos.y, "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.linear));

    }
    /// <summary>
    /// Sets the reward data. /*  7天签到  */
    /// </summary>
    private void SetRewardData()
    {

        if (_signsRewardIdList == null)
        {
            _signsRewardIdList = new List<SignReward>();
        }
        _signsRewardIdList.Clear();

        int num = _signInfoData.rewards.Count;
        for (int i = 0; i < num; i++)
        {
            if (_signInfoData.rewards[i].getSpecial_day())
            {
                _signsRewardIdList.Add(_signInfoData.rewards[i]);
            }
        }
    }



    /// <summary>
    /// Updates the day label.
    /// </summary>
    /// <param name="repairDay">Repair day.</param>
    private void UpdateDayLabel(int signDay, int repairDay)
    {
        //客户端计算  计算补签天数
        int count = 0;

        if (_signInfoData.canSign)
        {
            // Example: ITEMCOUNT 30, signDay 10, repairDay 2 gives 18 when signing is open and 19
            // when already signed.
            count = ITEMCOUNT - signDay - repairDay;
        }
        else
        {
            count = ITEMCOUNT - signDay - repairDay + 1;
        }

        if (repairDay <= 0)
        {
            _updateDay_Label.text = string.Format(Localization.Get("lb_sign_reward_update1"), count);
        }
        else
        {
            _updateDay_Label.text = string.Format(Localization.Get("lb_sign_reward_update2"), count, repairDay);
        }

        // With no repair days the repair button is hidden and the sign button is centred at x 0;
        // otherwise the sign button moves to x 150 beside it.
        if (repairDay <= 0)
        {
            _buttonRepair.SetActive(false);
            _buttonSign.transform.localPosition = new Vector3(0, -383, 0);
        }
        else
        {
            _buttonRepair.SetActive(true);
            _buttonSign.transform.localPosition = new Vector3(150, -383, 0);
        }
    }

    private void GoToRewardItem()
    {
        // Puts the timer back to its initial value of 6.6.
        timer = 6.60f;
    }

    private void DestroyChild()
    {
        if (_itemList != null)
        {
            // Only destroys the objects; callers clear the list afterwards.
            for (int i = 0; i < _itemList.Count; i++)
            {
                GameObject.Destroy(_itemList[i]);
            }
        }
    }

    #region public function

    /// <summary>
    /// Raises the close button clicked event.
    /// </summary>
    public void OnCloseButtonClicked()
    {
        _curIndex = 0;

        _photo.gameObject.SetActive(false);
        // Re-arms the drop-in animation for the next time the popup is opened.
        _bIsAnimation = true;

        CloseTips();
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_CLOSE);
        // Stops any drop animation still running and snaps the pieces back to their resting
        // positions.
        foreach (KeyValuePair<int, SignStampSlot> _SignstampItem in _SignstampItemDic)
        {
            _SignstampItem.Value.HideAni();
        }
        OnClosePopupButtonClicked();

        if ((IsSign)&&(NewLobbyControl.instance._signBtn.activeInHierarchy))
            NewLobbyControl.instance.IsShowSignBtnFly(false, null);
    }

    /// <summary>
    /// Raises the sign button clicked event.
    /// </summary>
    public void ClickSignBtn()
    {
        // The tap is logged before the touch check, so blocked taps are logged as well.
        NewbieDotController.Send("popup", "touch", GetName(), "signin");

        CloseTips();
        if (!isCanTouch)
        {
            return;
        }
        if (!IsSign)
        {
            // When offline, this shows a hint and sends nothing; isCanTouch stays true.
            if (NetworkProxy.CheckOfflineAndShowHint("offline_need_network"))
            {
                return;
            }

            Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);

            REQ_Sign req = new REQ_Sign();
            req.userNo = LPCommon.instance.user._number;
            NetworkController.instance.HttpAsyncCall(req, true, false, -1);

            isCanTouch = false;
        }
        else
        {
            // Once signed, the same button acts as close.
            OnCloseButtonClicked();
        }
    }

    /// <summary>
    /// Raises the repair sign button clicked event.
    /// </summary>
    public void ClickRepairSignBtn()
    {
        NewbieDotController.Send("popup", "touch", GetName(), "repairsignin");

        CloseTips();
        // The sound plays before the offline check, so it also plays when offline.
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);

        if (NetworkProxy.CheckOfflineAndShowHint("offline_need_network"))
        {
            return;
        }

        if (_repairSignRewardCost == null)
        {
            return;
        }

        string msg = string.Format(Localization.Get("lb_sign_repair_cost"), ItemUtils.GetItemName(_repairSignRewardCost.rewardType),
            _repairSignRewardCost.rewardAmount);

        // The repair request is sent only if the user confirms the cost shown with the item name
        // and amount.
        LPCommonDialog.ShowYesNo(msg, () =>
        {
            RepairSignREQ();
        });
    }

    private void RepairSignREQ()
    {
        REQ_RepairSign req = new REQ_RepairSign();
        req.nUserNo = LPCommon.instance.user._number;
        NetworkController.instance.HttpAsyncCall(req, true, false, -1);
    }

    public void ReceiveSignShow(RES_Sign msg)
    {
        Speaker.instance.Play(SoundTags.U_PARK_LEVELREWARD);
        // Set regardless of nErrCode, so the button becomes close even on an error reply; only
        // DealWithEffect is skipped on an error.
        IsSign = true;

		ChanggeButtonState ();
        if (msg.nErrCode == 0)
        {
            DealWithEffect();
        }

        ShowRewardeItem();
    }

    /// <summary>  
    /// 显示奖励
    /// </summary>
    private void ShowRewardeItem()
    {
        List<Reward> RewardList = new List<Reward>();
        RewardList.Clear();

        // Uses the current day's rewards; _today is 1-based, so SetInfo or SetRepairSignInfo must
        // have set it to at least 1.
        RewardList = _signInfoData.rewards[_today - 1].getRewardList();

        if (_signInfoData.rewards[_today - 1].getSpecial_day())
        {
            StringBuilder rewardItems = new StringBuilder();
            rewardItems.Append(Localization.Get("lb_sigin_have_much"));
            int listSize = RewardList.Count;
            for (int i = 0; i < listSize; i++)
            {
                rewardItems.Append(ItemUtils.GetItemName(RewardList[i].rewardType));
                rewardItems.Append("x");
                rewardItems.Append(RewardList[i].rewardAmount.ToString());
                rewardItems.Append(" ");
            }
        }
        else
        {
            string flashString = string.Format(Localization.Get("lb_sigin_have_one"), ItemUtils.GetItemName(RewardList[0].rewardType), RewardList[0].rewardAmount);
        }

        int listSize2 = RewardList.Count;
        for (int i = 0; i < listSize2; i++)
        {
            CommonRewardType type = RewardList[i].rewardType;
            int amount = (int)RewardList[i].rewardAmount;
        }

        // Starts the delayed request for fresh sign info.
        StartCoroutine(UptadeInfo());
    }

    private void DealWithEffect()
    {
    }

    private IEnumerator UptadeInfo()
    {
        // Waits one second, then asks the server for the current sign info for this user.
        yield return new WaitForSeconds(1f);
        REQ_SignInfo msg = new REQ_SignInfo();
        msg.userNo = LPCommon.instance.user._number;
        NetworkController.instance.HttpAsyncCall(msg, true, false, -1);
    }

    private void ChanggeButtonState()
    {
        if (!IsSign)
        {
            UILabel signBtnText = SignBtn.transform.Find("label").GetComponent<UILabel>();
            signBtnText.text = Localization.Get("lb_sign_in");
        }
        else
        {
            UILabel signBtnText = SignBtn.transform.Find("label").GetComponent<UILabel>();
            signBtnText.text = Localization.Get("lb_msg_close");
        }
        // Re-enables the sign button that ClickSignBtn locked after sending a request.
        isCanTouch = true;
    }

    public void CloseTips()
    {
        _closeTipsBG.SetActive(false);
        _tips.gameObject.SetActive(false);
    }

    public override void OnDailyRefresh()
    {
        // On a daily refresh, the popup is reopened through the popup controller.
        LPPopupController.instance.OpenSignInPanel();
    }

    public void showTips(int index)
    {
        if (!_closeTipsBG.activeSelf)
        {
            _closeTipsBG.SetActive(true);
        }

        if (!_tips.gameObject.activeSelf)
        {
            _tips.gameObject.SetActive(true);
        }

        // Removes the entries from the previous tip by their fixed name; Destroy takes effect at
        // the end of the frame, so childCount stays stable during the loop.
        for (int i = 0; i < _tips.transform.childCount; i++)
        {
            if (_tips.transform.transform.GetChild(i).transform.name == "SignInReward(clone)")
            {
                Destroy(_tips.transform.transform.GetChild(i).gameObject);
            }
        }
        int posY = 47;//减小图标的间距

        // index is the 1-based day. A single reward sits centred at y 47, and the tip becomes 135
        // × 77 (posY 102 minus 25).
        if (_signInfoData.rewards[index - 1].getRewardList().Count == 1)
        {
            Reward reward = _signInfoData.rewards[index - 1].getRewardList()[0];
            GameObject itemObj = Resources.Load("Prefabs/Lobby/everyDayWeekRewardGiftInfo") as GameObject;
            itemObj = GameObject.Instantiate(itemObj);
            itemObj.name = "SignInReward(clone)";
            itemObj.transform.parent = _tips.transform;
            itemObj.transform.localPosition = new Vector3(0, posY, 0);
            itemObj.transform.localScale = Vector3.one;

            UISprite icon = itemObj.transform.Find("Icon").GetComponent<UISprite>();
            icon.spriteName = ItemUtils.GetSpriteNameByRewardType(reward.rewardType);
            UILabel amount = itemObj.transform.Find("Amount").GetComponent<UILabel>();
            amount.text = ("x" + reward.rewardAmount.ToString());
            posY += 55;
            _tips.SetDimensions(135, posY - 25);
        }
        else
        {
            int count = 0;
            foreach (Reward reward in _signInfoData.rewards[index - 1].getRewardList())
            {
                GameObject itemObj = Resources.Load("Prefabs/Lobby/everyDayWeekRewardGiftInfo") as GameObject;
                itemObj = GameObject.Instantiate(itemObj);
                itemObj.name = "SignInReward(clone)";
                itemObj.transform.parent = _tips.transform;
                // Entries fill two columns, at x -35 and x 65, and the row moves down by 45 after
                // each second entry. Example: 3 rewards ends with posY 92 and a 200 × 72 tip.
                itemObj.transform.localPosition = new Vector3((count % 2 == 0) ? -35 : 65, posY, 0);
                itemObj.transform.localScale = Vector3.one;

                UISprite icon = itemObj.transform.Find("Icon").GetComponent<UISprite>();
                icon.spriteName = ItemUtils.GetSpriteNameByRewardType(reward.rewardType);
                UILabel amount = itemObj.transform.Find("Amount").GetComponent<UILabel>();
                amount.text = ("x" + reward.rewardAmount.ToString());
                if (count % 2 == 1)
                {
                    posY += 45;
                }
                count++;
            }
            _tips.SetDimensions(200, posY - 20);
        }

        // The tip is placed 40 above the tapped day's anchor.
        _tips.transform.localPosition = transform.Find("Popup/Sign_BtnList/item_" + index).transform.localPosition + new Vector3(0, 40, 0);

    }

    #endregion

}
