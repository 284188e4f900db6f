/*
 * Promotion popup listing ruby packs. InitPopup hides both character art objects and destroys
 * earlier rows. SetInfo then builds one RubyListItem per good under the scroll view and picks the
 * art by promotion type 1 or 2. Closing asks for confirmation in the cases below, and a delegate
 * passed to SetDelegate may fail the running mission. _nextAction is a one-shot callback run by
 * CheckNextAction and dropped on close.
 */
using UnityEngine;
using System;
public class RubySalePopup : LPCommonPopup
{
    public GameObject _rubyListItem;
    public GameObject _sally;
    public GameObject _leonard;
    public UILabel _period;
    public UIScrollView _scroll;
    public Action _nextAction;
    byte _popupType;

    public override void OnDestroy()
    {
        base.OnDestroy();
        _rubyListItem = null;
        _sally = null;
        _leonard = null;
        _scroll = null;
        _period = null;
        _nextAction = null;
    }

    public void InitPopup()
    {
        _sally.SetActive(false);
        _leonard.SetActive(false);
        DestroyItem();
    }

    public void SetInfo(RES_RubyPromotionPopup info)
    {
        // The scroll panel draws above the popup, and its position and clip offset are reset so
        // the list starts at the top on every call.
        _scroll.panel.depth = panel.depth + 1;
        _scroll.transform.localPosition = new Vector3(2f, -130f, 0f);
        _scroll.panel.clipOffset = new Vector2(0f, 0f);
        // Dragging is enabled only for more than three goods.
        _scroll.enabled = info.rubyGoods.Count > 3;

        _popupType = info.promotionPopupType;
        _sally.SetActive(_popupType == 1);
        _leonard.SetActive(_popupType == 2);

        if (_popupType == 1)
        {
            Logger.Log("info.expireDate = " + info.expireDate);
            // expireDate is treated as milliseconds since the Unix epoch, with the base shifted by
            // TimeUtils.gzHour hours; for example, with gzHour 8, an expireDate of 0 shows 01/01
            // 08:00.
            DateTime startTime = new DateTime(1970, 1, 1, 0, 0, 0, 0).AddHours(TimeUtils.gzHour);
            DateTime expireTime = startTime.AddMilliseconds(info.expireDate);
            _period.text = Localization.Get("lb_rubysale_period") + " ~ " + expireTime.ToString("MM/dd HH:mm");
        }

        Logger.Log("info.rubyGoods = " + info.rubyGoods.Count);
        int index = 0;
        foreach (RUBYGOODS goods in info.rubyGoods)
        {
            GameObject go = NGUITools.AddChild(_scroll.gameObject, _rubyListItem);
            go.transform.localScale = Vector3.one;
            // Rows are 115 units apart going down: index 0 at y = 115, 1 at 0, 2 at -115.
            go.transform.localPosition = new Vector3(0f, 115 - index * 115, 0f);
            go.name = "rubyListItem";
            RubyListItem item = go.GetComponent<RubyListItem>();
            // The promotion type is passed on as the row's rubyType.
            item.SetInfo(goods, index, _popupType);
            index++;
        }
    }

    public void OnCloseButtonClicked()
    {
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_CLOSE);
        bool bShowContinuePopup = PopupManager.instance.IsPopupShown<ContinuePopup>();
        // Type 1 asks for confirmation only while ContinuePopup is shown. Confirming closes both
        // popups and sets a delegate that fails the mission; otherwise the popup closes at once.
        if (_popupType == 1)
        {
            if (bShowContinuePopup)
            {
                LPCommonDialog.ShowYesNo(Localization.Get("lb_rubysale_close_sally"), () =>
                {
                    SetDelegate(() =>
                    {
                        StageControl.instance._stage.MissionFail();
                    }, false);
                    PopupManager.instance.GetPopup<ContinuePopup>().OnClosePopupButtonClicked();
                    OnClosePopupButtonClicked();
                }, null, "msg_btn_yes", "msg_btn_no", 0);
            }
            else
            {
                OnClosePopupButtonClicked();
            }
        }
        else if (_popupType == 2)
        {
            // Type 2 always asks. The mission fails only if ContinuePopup was shown when the
            // button was pressed, a value captured in bShowContinuePopup.
            LPCommonDialog.ShowYesNo(Localization.Get("lb_rubysale_close_leonard"), () =>
            {
                SetDelegate(() =>
                {
                    if (bShowContinuePopup)
                        StageControl.instance._stage.MissionFail();
                }, false);
                if (bShowContinuePopup)
                    PopupManager.instance.GetPopup<ContinuePopup>().OnClosePopupButtonClicked();
                OnClosePopupButtonClicked();
            }, null, "msg_btn_yes", "msg_btn_no", 0);
        }
        // This is cleared right away, even while a confirmation dialog is still open; any other
        // type closes nothing.
        _nextAction = null;
    }

    public void CheckNextAction()
    {
        if (_nextAction != null)
        {
            _nextAction();
            _nextAction = null;
        }
    }

    public void DestroyItem()
    {
        foreach (Transform child in _scroll.gameObject.transform)
        {
            // Destroy takes effect at the end of the frame, so the children stay in the hierarchy
            // while this loop runs.
            Destroy(child.gameObject);
        }
    }
}
