/*
 * Shows the rewards from a daily-level message and then animates them off to the lobby UI before
 * closing. SetInfo stores the message and calls UpdateView, which fills the reward list and builds
 * the description. ButtonSureClick sends the receive request. OnReceiveReward sorts the rewards
 * into ruby, coin and bag flags and starts ShowItemFlow. ShowItemFlow reads those flags to
 * highlight the right panels, shrinks the background and sends each item to its target. It then
 * removes the highlights and closes the popup, so the flags must be set before the coroutine
 * starts.
 */
using System.Collections;
using UnityEngine;
using RENVIVIA;

public class EveryDayRewardReceivePopup : LPCommonPopup {
    [SerializeField]
    private GameObject _itemsBg;
    [SerializeField]
    private RefreshListGroup _group;
    [SerializeField]
    private UILabel _desc;

    /// <summary>
    /// Set by SetInfo; UpdateView and OnReceiveReward read it without a null check, so SetInfo must
    /// run first.
    /// </summary>
    private RES_V244_OpenDailyLevel _msg;

    /// <summary>
    /// These three flags are written together by OnReceiveReward and read by ShowItemFlow, both
    /// when highlighting and when removing the highlight.
    /// </summary>
    private bool isShowRuby;

    private bool isShowCoin;

    private bool isShowBag;

    public override void Awake() {
        base.Awake();
        ignoreEscape = true;
    }

    void OnDestory()
    {
        _itemsBg = null;
        _group = null;
        _desc = null;
    }

    public void SetInfo(RES_V244_OpenDailyLevel msg)
    {
        _msg = msg;
        
        UpdateView();
    }

    public void UpdateView()
    {
        // ShowItemFlow later deactivates the group and scales _itemsBg to zero, so these lines
        // restore both for a reused popup.
        _group.gameObject.transform.position = new Vector3(0, 0, 0);
        _group.gameObject.SetActive(true);
        _group.SetGroupInfo(_msg.lastReward);
        _itemsBg.SetActive(true);
        _itemsBg.gameObject.transform.localScale = new Vector3(1, 1, 1);
        // A levelRank of -1 shows no rank text; otherwise the rank fills the {0} slot of desc_1,
        // e.g. rank 3 is formatted into that string.
        if(_msg.rewardReceiveInfo.levelRank == -1) {
            _desc.text = string.Format("{0}{1}",Localization.Get("lb_everyday_receive_reward_desc"), Localization.Get("lb_everyda_reward_desc_3"));
        } else {
            string rankStr = string.Format(Localization.Get("lb_everyda_reward_desc_1"), _msg.rewardReceiveInfo.levelRank);
            _desc.text = string.Format("{0}{1}{2}",Localization.Get("lb_everyday_receive_reward_desc"), rankStr, Localization.Get("lb_reward_desc"));
        }
    }

    public void OnReceiveReward()
    {
        isShowRuby = false;
        isShowCoin = false;
        isShowBag = false;
        // Anything that is neither ruby nor friend coin counts as a bag item. An empty list leaves
        // all three flags false, and the flow still runs and closes the popup.
        for(int i = 0; i < _msg.lastReward.Count; i++)
        {
            CommonRewardType type = (CommonRewardType)_msg.lastReward[i].packItemType;
            int count = (int)_msg.lastReward[i].packItemAmount;
            if(type == CommonRewardType.CRT_RUBY) {
                isShowRuby = true;
            } else if(type == CommonRewardType.CRT_FRIEND_COIN) {
                isShowCoin = true;
            } else {
                isShowBag = true;
            }
        }
        StartCoroutine(ShowItemFlow());
    }

    IEnumerator ShowItemFlow()
    {
        if(isShowBag) {
            NewLeftBottomPanel.instance.Show(true);
            NewLeftBottomPanel.instance.SetHighLight(true);
        }
        if (isShowCoin || isShowRuby) {
            LobbyUIControl.instance._topUI.SetHighLight(true, true);
        }

        // After 0.3 s the background shrinks to zero over 0.25 s, and iTween calls HideCenter on
        // this object when that tween completes.
        yield return new WaitForSeconds(0.3f);
        iTween.ScaleTo(_itemsBg.gameObject, 
            iTween.Hash("scale", Vector3.zero, "time", 0.25f, "islocal", true, "easetype", iTween.EaseType.linear, "oncomplete", "HideCenter", "oncompletetarget", this.gameObject));
        
        RefreshListGroupItem[] groupItems = _group.GetAvailableItems();
        // Every item that is not ruby or coin flies to this world position of the bag button.
        Vector3 targetP = NewLeftBottomPanel.instance._bagBtn.gameObject.transform.position;
        if (groupItems.Length > 0) {
            // Ruby and coin items are hidden and replaced by the collect animations at the top-bar
            // icons. Other items move to the bag button and shrink to half size over 0.5 s.
            for (int i = groupItems.Length - 1 ; i >= 0; i--) {
                RefreshListGroupItem currentItem = groupItems[i];
                if (currentItem.type == (int)CommonRewardType.CRT_RUBY) {
                    currentItem.gameObject.SetActive(false);
                    LPRubyCollectCartoon.instance.Play(1, LobbyUIControl.instance._rubyIcon.position);
                } else if (currentItem.type == (int)CommonRewardType.CRT_FRIEND_COIN) {
                    currentItem.gameObject.SetActive(false);
                    LPCoinCollectCartoon.instance.Play(1, LobbyUIControl.instance._friendCoinIcon.position);
                } else {
                    currentItem.gameObject.SetActive(true);
                    iTween.MoveTo(currentItem.gameObject, iTween.Hash("position", targetP,
                        "time", 0.5f, "easetype", iTween.EaseType.linear));
                    iTween.ScaleTo(currentItem.gameObject, iTween.Hash("scale", new Vector3(0.5f, 0.5f, 0.5f),
                        "time", 0.5f));
                }

            }            
        }
        
        // The 0.5 s wait matches the move tween, so any bag-item tweens still running are stopped
        // before the whole group is hidden.
        yield return new WaitForSeconds(0.5f);
        if (groupItems.Length > 0) {
            for (int i = groupItems.Length - 1; i >= 0; i--) {
                RefreshListGroupItem currentItem = groupItems[i];
                if (currentItem.type == (int)CommonRewardType.CRT_RUBY ||
                    currentItem.type == (int)CommonRewardType.CRT_FRIEND_COIN) {
                    continue;
                }
                iTween.Stop(currentItem.gameObject);
            }
        }
        HideListItems();
        // The bag button pops to 1.5x in 0.1 s, then a second tween delayed by 0.1 s returns it to
        // 1x in 0.2 s. Together they fill the following 0.3 s wait.
        iTween.ScaleTo(NewLeftBottomPanel.instance._bagBtn.gameObject,
            iTween.Hash("scale", new Vector3(1.5f, 1.5f, 1f), "time", 0.1f, "easetype", iTween.EaseType.easeOutCubic));
        iTween.ScaleTo(NewLeftBottomPanel.instance._bagBtn.gameObject,
            iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", 0.2f, "delay", 0.1f, "easetype", iTween.EaseType.easeOutCubic));
        yield return new WaitForSeconds(0.3f);
        // The bag panel is hidden first and unhighlighted 0.3 s later. The whole flow takes 1.4 s
        // without bag items or 1.7 s with them.
        if (isShowBag) {
            NewLeftBottomPanel.instance.Hide(true);
            yield return new WaitForSeconds(0.3f);
            NewLeftBottomPanel.instance.SetHighLight(false);
        }
        if (isShowCoin || isShowRuby) {
            LobbyUIControl.instance._topUI.SetHighLight(false, true);
        }
        yield return new WaitForSeconds(0.3f);
        OnClosePopupButtonClicked();
    }

    private void HideListItems()
    {
        // Deactivates only when active, so a repeat call does nothing.
        if(_group.gameObject.activeSelf) {
            _group.gameObject.SetActive(false);
        }
    }

    public void ButtonSureClick()
    {
        // The click sound plays before the offline check, so it is heard even when the offline
        // hint stops the request.
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        if (NetworkProxy.CheckOfflineAndShowHint("offline_need_network")) {
            return;
        }

        // The request carries no fields and is sent asynchronously; this method does not wait for
        // or handle the response.
        REQ_DailyLevelRewardReceive msg = new REQ_DailyLevelRewardReceive();
        NetworkController.instance.HttpAsyncCall(msg, true, false);
    }
    
}
