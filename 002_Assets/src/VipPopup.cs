/*
 * Drives the monthly card popup from a RES_VipGiftInfo reply. SetInfo derives the countdown, picks
 * btnState from the paid and received flags and the time left, fills the pack and daily reward
 * items, and mirrors the flags into the shop popup and the lobby shop data. ShowBtnLabel turns
 * btnState into the button's visibility and text. OnReceiveBtnClick dispatches on btnState to
 * start a purchase, request the daily award or show a notice. ReceiceEveryDay updates the state
 * after the daily award. _TimeCountDown ticks down once a second when less than a day is left and
 * hides the button at zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VipPopup : LPCommonPopup
{
    public GameObject receiveBtn;
    public UILabel btnLabel;
    public UILabel residueTimeLabel;
    [SerializeField] private GameObject[] _items;
    public GameObject everyRewardObj;
    [SerializeField] private GameObject _rewardIcon;
    /// <summary>
    /// Error hides the button in ShowBtnLabel. It is the start value and the state once time runs
    /// out.
    /// </summary>
    public VIPBtnState btnState = VIPBtnState.Error;
    private int coinNum;
    /// <summary>
    /// Remaining time in whole seconds, converted from the reply's milliseconds.
    /// </summary>
    private long countDownTime = 0;
    private bool _hasPay;
    /// <summary>
    /// Set when the pay button is pressed. ShowRewardEffect needs it to play.
    /// </summary>
    private bool _clickPay;

    public override void OnDestroy()
    {
        base.OnDestroy();
        btnState = VIPBtnState.Error;
        receiveBtn = null;
        btnLabel = null;
    }

    public void SetInfo(RES_VipGiftInfo msg)
    {
        // Runs before _hasPay is updated, so it sees the paid flag from the previous reply.
        ShowRewardEffect();

        SetDelegate(null);
        if (msg.residueTime > 0)
        {
            // Example: 172,800,000 ms becomes 172,800 seconds, which is two days.
            countDownTime = msg.residueTime / 1000;

            residueTimeLabel.transform.parent.gameObject.SetActive(true);

            residueTimeLabel.text = showTime(countDownTime);

            if (TimeSpan.FromSeconds(countDownTime).Days <= 0)
            {
                StartCoroutine(_TimeCountDown());
            }

            if (countDownTime < 24 * 60 * 60)//小于一天
            {
                residueTimeLabel.transform.parent.gameObject.SetActive(false);
            }
        }
        else
        {
            countDownTime = 0;
            residueTimeLabel.transform.parent.gameObject.SetActive(false);
        }

        float alpha = 1f;

        if (msg.hasPay)
        {
            _hasPay = true;
            // Once paid, the pack items are dimmed to half alpha and the reward icon is shown.
            alpha = 0.5f;
            _rewardIcon.SetActive(true);

            if (!msg.hasReceive)
            {
                btnState = VIPBtnState.Receive;
            }
            else
            {
                btnState = VIPBtnState.Complete;

                // After today's reward is received with less than a whole day left, btnState
                // becomes Error and the button is hidden.
                if (TimeSpan.FromMilliseconds(msg.residueTime).Days <= 0)
                {
                    btnState = VIPBtnState.Error;
                }
            }
        }
        else
        {
            _hasPay = false;
            btnState = VIPBtnState.Pay;
            _rewardIcon.SetActive(false);
        }

        // packsDatalst must hold at least _items.Length entries.
        for (int i = 0; i < _items.Length; i++)
        {
            _items[i].GetComponent<RewardItem>().SetInfo(msg.packsDatalst[i], true, false, alpha);
        }

        everyRewardObj.GetComponent<RewardItem>().SetInfo(msg.everyRewardData, true, false, 1f);
        // Truncated to int. It is reused in the button text and the reward dialog.
        coinNum = (int) msg.everyRewardData.rewardAmount;

        ShowBtnLabel();

        // The shop popup and the lobby shop data are updated only while the shop popup is shown.
        if (PopupManager.instance.IsPopupShown<ShopPopup>())
        {
            PopupManager.instance.GetPopup<ShopPopup>().changgePayState(msg.hasPay, msg.hasReceive);

            // update shop data used for dynamic updating shop
            if (LobbyUIControl.instance != null)
            {
                LobbyUIControl.instance.res_ShopPackages.isPayment = msg.hasPay;
                LobbyUIControl.instance.res_ShopPackages.isGetToday = msg.hasReceive;
            }
                
        }
    }

    public void OnCloseButtonClicked()
    {
        OnClosePopupButtonClicked();
    }
    
    public void OnReceiveBtnClick()
    {
        // The click sound plays before the offline check. When offline, the method returns with
        // nothing else done.
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);

        if (NetworkProxy.CheckOfflineAndShowHint("offline_need_network"))
        {
            return;
        }

        switch (btnState)
        {
            case VIPBtnState.Pay:
            {
                // Set before the purchase check, so it stays true even when the purchase flow is
                // refused.
                _clickPay = true;
                NewbieDotController.Send("popup", "touch", GetName(), "buymonthcard");

                if (Singleton<PurchaseManager>.Instance.CheckCanProcessIapFlow())
                {
                    // Builds the package purchase at ten times the GetMoney amount, then hands
                    // PurchaseInfo.Current to the purchase manager.
                    var purchase = PurchaseInfo.Reset(PurchaseType.Package, PayType.None,
                        SMSBillingUtil.GetMoney(SMSBillingUtil.Enum_SMS_B_Item.Chaozhilibao)*10, null, null,
                        SMSBillingUtil.Enum_SMS_B_Item.Chaozhilibao);
                    Singleton<PurchaseManager>.Instance.Purchase(PurchaseInfo.Current);
                }
            }
                break;
            case VIPBtnState.Receive:
            {
                NewbieDotController.Send("popup", "touch", GetName(), "getmonthcardgift");
                
                REQ_GetEveryDayAward request = new REQ_GetEveryDayAward();
                request.userNo = LPCommon.instance.user._number;
                NetworkController.instance.HttpAsyncCall(request, true, false, -1, "rest/");
            }
                break;
            case VIPBtnState.Complete:
            {
                LPCommonShowItems.instance.SetInfo(Localization.Get("lb_monthcard_hasRec"));
                Logger.Log("has Complete");
            }
                break;
            default:
            {
                Logger.Log("VIT Btn erroe");
            }
                break;
        }
    }


    /// <summary>
    /// Days are shown as Days + 1, for example 90,000 seconds (1 day 1 hour) shows 2. Under a day
    /// with at least an hour it uses hours and minutes: 3725 gives 1 and 2. Under an hour it uses
    /// minutes and seconds: 125 gives 2 and 5. Zero or less gives the over text.
    /// </summary>
    public string showTime(long Time)
    {
        string times = string.Empty;
        TimeSpan remainTime = TimeSpan.FromSeconds((double)Time);
        var remain = remainTime.Days + 1;
     
        if (remainTime.Days > 0)
        {
            times = string.Format(Localization.Get("lb_msg_date_d"), remain.ToString());
        }
        else if (remainTime.Days == 0 && remainTime.Hours > 0)
        {
            times = string.Format(Localization.Get("lb_msg_date_hm"), remainTime.Hours.ToString(),
                remainTime.Minutes.ToString());
        }
        else if (remainTime.Days == 0 && remainTime.Hours == 0 && remainTime.Minutes > 0 && remainTime.Seconds >= 0)
        {
            times = string.Format(Localization.Get("lb_msg_date_ms"), remainTime.Minutes.ToString(),
                remainTime.Seconds.ToString());
        }
        else if (remainTime.Days == 0 && remainTime.Hours == 0 && remainTime.Minutes == 0 && remainTime.Seconds > 0)
        {
            times = string.Format(Localization.Get("lb_msg_date_ms"), "0", remainTime.Seconds.ToString());
        }
        else
        {
            times = Localization.Get("lb_tip_over");
        }
        return times;
    }


    /// <summary>
    /// Decrements countDownTime once a second and does not re-read any clock. At zero, btnState
    /// becomes Error, ShowBtnLabel hides the button and the label shows the over text.
    /// </summary>
    IEnumerator _TimeCountDown()
    {
        if (countDownTime > 0)
        {
            while (countDownTime > 0)
            {
                TimeSpan remainTime = TimeSpan.FromSeconds((double) countDownTime);
                
                residueTimeLabel.text = showTime(countDownTime);

                float waitTime = 1f;
                yield return new WaitForSeconds(waitTime);
                countDownTime--;
            }
        }

        if (countDownTime <= 0)
        {
            btnState = VIPBtnState.Error;
            ShowBtnLabel();
            residueTimeLabel.text = showTime(countDownTime);
            yield return null;
        }

    }

    public void ShowRewardEffect()
    {
        // Plays only when the previous reply was unpaid and the pay button has been clicked.
        if (_hasPay) return;
        if (!_clickPay) return;

        for (int i = 0; i < _items.Length; i++)
        {
            _items[i].GetComponent<RewardItem>().imageIcon.alpha = 0.5f;
        }

        // The icon starts at three times its size. Its UITweener is restarted, then three linear
        // 0.15-second scale steps at delays of 0.2, 0.4 and 0.6 seconds go to 0.9, 1.2 and finally
        // 1.0.
        _rewardIcon.transform.localScale = new Vector3(3f, 3f, 3f);
        _rewardIcon.SetActive(true);

        UITweener tweener = _rewardIcon.GetComponent<UITweener>();
        tweener.ResetToBeginning();
        tweener.PlayForward();

        iTween.ScaleTo(_rewardIcon,
            iTween.Hash("x", 0.9f, "y", 0.9f, "delay", 0.2f, "time", 0.15f, "easetype", iTween.EaseType.linear));
        iTween.ScaleTo(_rewardIcon,
            iTween.Hash("x", 1.2f, "y", 1.2f, "delay", 0.4f, "time", 0.15f, "easetype", iTween.EaseType.linear));
        iTween.ScaleTo(_rewardIcon,
            iTween.Hash("x", 1f, "y", 1f, "delay", 0.6f, "time", 0.15f, "easetype", iTween.EaseType.linear));
    }

    public void ReceiceEveryDay()
    {
        // Becomes Complete, or Error when less than a whole day of the card remains.
        btnState = VIPBtnState.Complete;

        TimeSpan remainTime = TimeSpan.FromSeconds((double) countDownTime);
        if (remainTime.Days <= 0)
        {
            btnState = VIPBtnState.Error;
        }

        string times = string.Format(Localization.Get("lb_00030"), coinNum);

        LPCommonDialog.ShowOkay(times);
        ShowBtnLabel();

        if (PopupManager.instance.IsPopupShown<ShopPopup>())
        {
            // With the shop open and under a day left, it offers to buy again, and yes requests
            // the VIP info again. The shop is then shown as unpaid and unreceived; otherwise it is
            // shown as paid and received.
            if (remainTime.Days < 1)
            {
                LPCommonDialog.ShowYesNo(Localization.Get("lb_monthcard_buyagain"), () =>
                {
                    REQ_VipGiftInfo request = new REQ_VipGiftInfo();
                    request.userNo = LPCommon.instance.user._number;
                    NetworkController.instance.HttpAsyncCall(request, true, false, -1, "rest/");
                }, null, "lb_monthcard_yes", "lb_monthcard_no", 0);
                PopupManager.instance.GetPopup<ShopPopup>().changgePayState(false, false);
            }
            else
            {
                PopupManager.instance.GetPopup<ShopPopup>().changgePayState(true, true);
            }
        }

        // Marks today's reward as received in the lobby shop data whether or not the shop is open.
        LobbyUIControl.instance.res_ShopPackages.isGetToday = true;
    }

    private void ShowBtnLabel()
    {
        // Error hides the button. The other states show it: Pay shows the price from GetMoney,
        // Receive shows coinNum and Complete shows a fixed label.
        switch (btnState)
        {
            case VIPBtnState.Pay:
            {
                receiveBtn.SetActive(true);
                btnLabel.text = string.Format(Localization.Get("lb_monthcard_buy"),
                    SMSBillingUtil.GetMoney(SMSBillingUtil.Enum_SMS_B_Item.Chaozhilibao));
            }
                break;
            case VIPBtnState.Receive:
            {
                receiveBtn.SetActive(true);
                btnLabel.text = string.Format(Localization.Get("lb_00031"), coinNum);
            }
                break;
            case VIPBtnState.Complete:
            {
                receiveBtn.SetActive(true);
                btnLabel.text = Localization.Get("lb_00032");
            }
                break;
            case VIPBtnState.Error:
            {
                receiveBtn.SetActive(false);
            }
                break;
        }
    }
}
