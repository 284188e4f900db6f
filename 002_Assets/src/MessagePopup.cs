/*
 * Runs a three-tab mailbox popup for friend mail, plain messages and gifts. InitPopup sends the
 * list request, and OnMailList stores the three lists from the response, snapshots the previous
 * counts, refreshes the tab badges and the heart-limit label, and builds the tab chosen by
 * _isNormal. The list rows are filled lazily through the callback passed to _dragPanel.Init, and
 * the row index always refers to the position in the active tab's list. Removals go through
 * _dragPanel.RemoveAt with ItemRemoved, which deletes the same index from the backing list. Bulk
 * collection chains one animated removal after another through OnItemRemoveTweenStart and
 * StartNextTween.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using RENVIVIA;

/// <summary>
/// Popup component; every tab-specific branch below keys on _isNormal, so the three lists, the
/// count fields and the drag panel must stay in step with the selected tab.
/// </summary>
public class MessagePopup : LPCommonPopup
{
    /// <summary>
    /// Collect-all button; the tab builders and SetEnableButton show it only when the active list
    /// holds more than one entry, and its text comes from SetOneButtonLabelText.
    /// </summary>
    public GameObject _GetAllGiftBtn;
    /// <summary>
    /// Label on the collect-all button, switched between the Collect and Agree strings.
    /// </summary>
    public UILabel    _Labelsprite;
    public GameObject _messageBox;
    public GameObject _noMessage;
    /// <summary>
    /// Each tab has a checked and an unchecked object; HideAll and SetMessageButton toggle these
    /// pairs together.
    /// </summary>
    public GameObject _checkFriend;
    public GameObject _uncheckFriend;
    public GameObject _checkMessage;
    public GameObject _uncheckMessage;
    public GameObject _checkGift;
    public GameObject _uncheckGift;

    [SerializeField] private UILabel   _contentTitle;
    /// <summary>
    /// Parent of the badges; hidden on show and init, and turned on by the first UpdateCount, so
    /// badges appear only once a list has arrived.
    /// </summary>
    public                   GameObject _countAnchor;
    public                   UILabel    _friendCount;
    public                   UILabel    _messageCount;
    public                   UILabel    _giftCount;
    /// <summary>
    /// Shows _curHeart against _maxNum using one of two localized formats.
    /// </summary>
    public                   UILabel    _friendSendHeartLimit;

    /// <summary>
    /// Set from the list response; StartNextTween compares them to decide whether heart rows may
    /// still be removed, and increments _curHeart in the message tab.
    /// </summary>
    public int _curHeart;
    public int _maxNum;

    [SerializeField] private UIPanel               _contentBlock;
    public                   UIDraggablePanel2     _dragPanel;
    /// <summary>
    /// Replaced by OnMailList with the response's lists; ItemRemoved shrinks them, and their order
    /// is what the drag panel's row indices point into.
    /// </summary>
    public                   List<MAILINFO_V220>   _listFriendInfo;
    public                   List<MAILINFO_V220>   _listGiftInfo;
    public                   List<MAILINFO_V220>   _listMaillInfo;
    /// <summary>
    /// Sender ids that are missing from LPCommon.instance._dicFriendsInfo; each tab build appends
    /// to it, and in this class only OnDestroy clears it, so the same id can be added again on
    /// every rebuild.
    /// </summary>
    public List<string> _lstInvalidMid = new List<string>();
    /// <summary>
    /// Turned on when bulk collection starts; ShowPopup and InitPopup turn it off again.
    /// </summary>
    public                   GameObject _inputBlocker;

    /// <summary>
    /// Captured in Start and restored before each list build, so every tab opens scrolled to the
    /// top.
    /// </summary>
    private Vector3 _dragPanelPos;

    /// <summary>
    /// Selects the active tab: 0 is friend mail, 1 is messages, and any other value is treated as
    /// the gift tab (2 is what the code assigns).
    /// </summary>
    [HideInInspector] public int _isNormal;

    /// <summary>
    /// Unread message count; UpdateCount recomputes it from the list, and SetNomalCount decrements
    /// it.
    /// </summary>
    private                   int  msgCount;
    /// <summary>
    /// True only between InitPopup(true) and the OnMailList that follows; it lets the tab builders
    /// show the no-more-mail notice.
    /// </summary>
    private                   bool _isAutoRequestMailList;
    /// <summary>
    /// Each last* field holds its count from before the latest response, so the tab builders can
    /// tell whether an automatic refresh brought anything new. friendCount and messageCount are
    /// list sizes, while giftCount counts only unread gifts.
    /// </summary>
    private                   int  friendCount     = 0;
    private                   int  lastFriendCount = 0;
    private                   int  messageCount     = 0;
    private                   int  lastMessageCount = 0;
    private                   int  giftCount     = 0;
    private                   int  lastGiftCount = 0;

    void Start()
    {
        // Remember the list's resting position so SetMailInfo, SetFriendInfo and SetGiftInfo can
        // snap back to it.
        _dragPanelPos = _dragPanel.transform.localPosition;
        _GetAllGiftBtn.SetActive(false);
    }

    /// <summary>
    /// Drops the serialized references and empties the lists; Clear acts on whichever list objects
    /// are held at that moment.
    /// </summary>
    public override void OnDestroy()
    {
        base.OnDestroy();

        _GetAllGiftBtn = null;
        _noMessage = null;
        _messageBox = null;
        _dragPanel = null;
        _checkFriend = null;
        _uncheckFriend = null;
        _checkMessage = null;
        _uncheckMessage = null;
        _friendCount = null;
        _messageCount = null;
        _countAnchor = null;
        _contentTitle = null;
        _curHeart = 0;
        _maxNum = 0;
        _contentBlock = null;

        if (_listFriendInfo != null)
        {
            _listFriendInfo.Clear();
            _listFriendInfo = null;
        }

        if (_listMaillInfo != null)
        {
            _listMaillInfo.Clear();
            _listMaillInfo = null;
        }

        if (_listGiftInfo != null)
        {
            _listGiftInfo.Clear();
            _listGiftInfo = null;
        }

        if (_lstInvalidMid != null)
        {
            _lstInvalidMid.Clear();
            _lstInvalidMid = null;
        }
    }

    /// <summary>
    /// Removes every row, hides both the list and the empty state, and marks all three tabs
    /// unchecked; each caller then turns on the checked marker for its own tab.
    /// </summary>
    public void HideAll()
    {
        DestroyItem();

        _messageBox.SetActive(false);
        _noMessage.SetActive(false);

        _checkFriend.SetActive(false);
        _uncheckFriend.SetActive(true);

        _checkGift.SetActive(false);
        _uncheckGift.SetActive(true);

        _checkMessage.SetActive(false);
        _uncheckMessage.SetActive(true);
    }

    public override void ShowPopup(System.Action completed = null, float completedDelay = 0.0f, bool needDayRefresh = false, bool ignoreAnim = false)
    {
        base.ShowPopup(completed, completedDelay, needDayRefresh, ignoreAnim);

        _countAnchor.SetActive(false);
        _GetAllGiftBtn.SetActive(false);

        _inputBlocker.SetActive(false);
        // Puts the content block two levels above the popup; the tab builders set the list panel
        // to one level above, so the content block draws over the list.
        _contentBlock.depth = panel.depth + 2;
    }

    /// <summary>
    /// 초기화
    /// </summary> 
    public void InitPopup(bool autoRequest = false)
    {
        // Only sends the request; nothing is rendered until OnMailList runs with the response, so
        // the badges and the collect-all button stay hidden until then.
        _isAutoRequestMailList = autoRequest;
        _inputBlocker.SetActive(false);
        _countAnchor.SetActive(false);

        REQ_V220_MessageList req = new REQ_V220_MessageList();

        NetworkController.instance.HttpAsyncCall(req, true, false);

        _GetAllGiftBtn.SetActive(false);
    }

    public override void OnDailyRefresh()
    {
        // Refetches only while the popup is on screen, and passes true so the tab builder can
        // report that nothing new arrived.
        if (gameObject.activeInHierarchy)
            InitPopup(true); // 팝업 재갱신시 자동으로 요청하기
    }

    /// <summary>
    /// Each badge is hidden at zero or below; above 99 it shows "99+" at font size 16, otherwise
    /// the number at size 20. Example: 150 friend mails gives "99+" at size 16, and 7 gives "7" at
    /// size 20. The friend badge counts all friend mail, while the message and gift badges count
    /// only unread entries.
    /// </summary>
    public void UpdateCount()
    {
        if (!_countAnchor.activeSelf)
        {
            _countAnchor.SetActive(true);
        }

        // Recounts unread messages and stores the result in msgCount, so SetNomalCount has a fresh
        // starting point; _listMaillInfo must not be null here.
        int nomorMsgCount = 0;
        foreach (var info in _listMaillInfo)
            if (!info.isRead)
                nomorMsgCount++;
        msgCount = nomorMsgCount;

        if (friendCount <= 0)
        {
            _friendCount.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            if (friendCount > 99)
            {
                _friendCount.text = "99+";
                _friendCount.fontSize = 16;
            }
            else
            {
                _friendCount.text = friendCount.ToString();
                _friendCount.fontSize = 20;
            }
            _friendCount.transform.parent.gameObject.SetActive(true);
        }

        if (nomorMsgCount <= 0)
        {
            _messageCount.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            _messageCount.transform.parent.gameObject.SetActive(true);
            if (nomorMsgCount > 99)
            {
                _messageCount.text = "99+";
                _messageCount.fontSize = 16;
            }
            else
            {
                _messageCount.text = nomorMsgCount.ToString();
                _messageCount.fontSize = 20;
            }
        }

        if (giftCount <= 0)
        {
            _giftCount.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            _giftCount.transform.parent.gameObject.SetActive(true);
            if (giftCount > 99)
            {
                _giftCount.text = "99+";
                _giftCount.fontSize = 16;
            }
            else
            {
                _giftCount.text = giftCount.ToString();
                _giftCount.fontSize = 20;
            }
        }
    }

    /// <summary>
    /// Counts unread gifts into giftCount. Example: 5 gifts of which 2 are read gives 3.
    /// </summary>
    public void ChangeGiftCount()
    {
        giftCount = 0;
        for (int i = 0; i < _listGiftInfo.Count; i++)
        {
            if (!_listGiftInfo[i].isRead)
            {
                giftCount++;
            }
        }
    }

    /// <summary>
    /// The order matters: the lists are stored first, then each last* count is saved before its
    /// current count is overwritten, then the badges are refreshed, and only then is a tab built,
    /// because the builders compare the last* and current counts.
    /// </summary>
    public void OnMailList(RES_V220_MessageList msg)
    {
        _listMaillInfo = msg.normalMessageList; 
        _listFriendInfo = msg.friendMessageList;
        _listGiftInfo = msg.giftMessageList;

        lastFriendCount = friendCount;
        friendCount = _listFriendInfo.Count;

        lastMessageCount = messageCount;
        messageCount = _listMaillInfo.Count;

        // Snapshot taken before ChangeGiftCount overwrites giftCount.
        lastGiftCount = giftCount;
        ChangeGiftCount();

        UpdateCount();

        {
            // The heart numbers come from the same response, so the limit label is refreshed on
            // every list load.
            _curHeart = msg.getHeartNum;
            _maxNum = msg.getHeartMaxNum;

            SetFriendSendHeartLimit(_curHeart);
        }

        // At this tutorial step the gift tab is forced, and _isNormal stays 2 afterwards. The
        // collect-all button is shown whatever the gift count, and then the tutorial advances.
        if (TutorialManager.instance.checkstep(TutorialManager.TutorialStep.Outside_7))
        {
            _isNormal = 2;
            SetGiftInfo();
            SetOneButtonLabelText(OnButtonType.Collect);
            _GetAllGiftBtn.SetActive(true);

            TutorialManager.instance.NextStep(TutorialManager.TutorialStep.Outside_7, true);
        }
        else if (_isNormal == 0)
        {
            SetFriendInfo();
        }
        else if (_isNormal == 1)
        {
            SetMailInfo();
        }
        else
        {
            SetGiftInfo();
        }

        // Cleared after the builder has read it, so the no-more-mail notice appears at most once
        // per automatic request.
        _isAutoRequestMailList = false;
    }

    public void SetFriendSendHeartLimit(int cur)
    {
        // The full-limit text is used once cur reaches _maxNum. Example: 30 of 30 uses the full
        // string, and 12 of 30 uses the normal one. Both strings receive cur and _maxNum as format
        // arguments.
        if (cur >= _maxNum)
        {
            _friendSendHeartLimit.text = string.Format(Localization.Get("lb_mail_heart_limit_full"), cur, _maxNum);
        }
        else
        {
            _friendSendHeartLimit.text = string.Format(Localization.Get("lb_mail_heart_limit"), cur, _maxNum);
        }
    }

    public void SetMailInfo()
    {
        _GetAllGiftBtn.SetActive(false);

        HideAll();
        _contentTitle.text = Localization.Get("lb_mail_title_3");
        _checkMessage.SetActive(true);

        // Shown when an automatic refresh brought no more messages than before, for example 4
        // before and 4 now. It runs before the empty check, so it can appear over the empty state.
        if (lastMessageCount >= messageCount && _isAutoRequestMailList)
        {
            LPCommonShowItems.instance.SetInfo(Localization.Get("lb_mail_no_nore"));
        }

        // With no messages the empty state is shown and the collect-all button stays hidden.
        if (_listMaillInfo == null || _listMaillInfo.Count == 0)
        {
            _noMessage.SetActive(true);
            return;
        }

        Logger.Log("_listMailInfo.Count = " + _listMaillInfo.Count);

        // Scans backwards over the list. Invite-type entries are rewritten to chat type, and
        // senders missing from the friend dictionary are recorded; no entry is removed.
        for (int i = _listMaillInfo.Count - 1; i >= 0; --i)
        {
            if (_listMaillInfo[i].nMailType == (int)MAILINFO_V220.MESSAGEBOX_MAILTYPE.eMESSAGEBOX_MAILTYPE_INVITE)
            {
                Logger.LogError(" what is invite??? ");
                _listMaillInfo[i].nMailType = (int)MAILINFO_V220.MESSAGEBOX_MAILTYPE.eMESSAGEBOX_MAILTYPE_CHAT;
            }

            if (!string.IsNullOrEmpty(_listMaillInfo[i].strFriendMid) 
            && !LPCommon.instance._dicFriendsInfo.ContainsKey(_listMaillInfo[i].strFriendMid))
            {
                _lstInvalidMid.Add(_listMaillInfo[i].strFriendMid);
                Logger.Log("invalid key : _listMailInfo[i].strFriendMid = " + _listMaillInfo[i].strFriendMid);
            }
        }

        _messageBox.SetActive(true);

        // Stable partition that puts unread mail first and keeps the original order within each
        // group. Example: R1,U1,R2,U2 becomes U1,U2,R1,R2. The list is refilled in place, so the
        // row indices match the new order.
        List<MAILINFO_V220> unreadList = new List<MAILINFO_V220>();
        List<MAILINFO_V220> readList = new List<MAILINFO_V220>();

        foreach (var mail_data in _listMaillInfo)
        {
            if (mail_data.isRead)
                readList.Add(mail_data);
            else
                unreadList.Add(mail_data);
        }

        _listMaillInfo.Clear();
        _listMaillInfo.AddRange(unreadList);
        _listMaillInfo.AddRange(readList);

        // The list panel sits one level above the popup and below the content block, which is set
        // to +2 in ShowPopup.
        _dragPanel.panel.depth = panel.depth + 1;
        _dragPanel.transform.localPosition = _dragPanelPos;
        _dragPanel.panel.clipOffset = new Vector2(0, 0);
        // The panel receives the row count and a fill callback. The bounds check skips indices
        // that no longer exist after removals, and every filled row re-applies the collect-all
        // rule.
        _dragPanel.Init(_listMaillInfo.Count,
            (LPUIListItem item, int index) =>
            {
                if (index >= 0 && _listMaillInfo.Count > index)
                {
                    MessageListItem listItem = (MessageListItem)item;
                    listItem.SetInfo(_listMaillInfo[index], false, false, true, this);

                    if (_listMaillInfo.Count > 1)
                    {
                        SetOneButtonLabelText(OnButtonType.Collect);
                        _GetAllGiftBtn.SetActive(true);
                    }
                    else
                    {
                        _GetAllGiftBtn.SetActive(false);
                    }
                }
            });


        // Applies the rule once the rows are built. Example: 1 message leaves the button hidden,
        // and 2 messages show it with the Collect label.
        if (_listMaillInfo.Count > 1)
        {
            SetOneButtonLabelText(OnButtonType.Collect);
            _GetAllGiftBtn.SetActive(true);
        }
        else
        {
            _GetAllGiftBtn.SetActive(false);
        }

        _dragPanel.ResetPosition();
    }

    /// <summary>
    /// Same flow as SetMailInfo, but without sorting unread entries first: friend mail keeps the
    /// order received, and the collect-all button uses the Agree label.
    /// </summary>
    public void SetFriendInfo()
    {
        HideAll();
        _GetAllGiftBtn.SetActive(false);

        _checkFriend.SetActive(true);
        _contentTitle.text = Localization.Get("lb_mail_title_1");

        // With an automatic refresh that brought no new friend mail, the notice is shown before
        // the empty check.
        if (lastFriendCount >= friendCount && _isAutoRequestMailList)
        {
            LPCommonShowItems.instance.SetInfo(Localization.Get("lb_mail_no_nore"));
        }

        if (_listFriendInfo == null || _listFriendInfo.Count == 0)
        {
            _noMessage.SetActive(true);
            return;
        }
        Logger.Log("_listFriendInfo.Count = " + _listFriendInfo.Count);

        // Same backward pass as in SetMailInfo: invite type is rewritten to chat, and unknown
        // sender ids are recorded.
        for (int i = _listFriendInfo.Count - 1; i >= 0; --i)
        {
            if (_listFriendInfo[i].nMailType == (int)MAILINFO_V220.MESSAGEBOX_MAILTYPE.eMESSAGEBOX_MAILTYPE_INVITE)
            {
                Logger.LogError(" what is invite??? ");
                _listFriendInfo[i].nMailType = (int)MAILINFO_V220.MESSAGEBOX_MAILTYPE.eMESSAGEBOX_MAILTYPE_CHAT;
            }
            if (!string.IsNullOrEmpty(_listFriendInfo[i].strFriendMid) 
			&& !LPCommon.instance._dicFriendsInfo.ContainsKey(_listFriendInfo[i].strFriendMid))
            {
                _lstInvalidMid.Add(_listFriendInfo[i].strFriendMid);
                Logger.Log("invalid key : _listFriendInfo[i].strFriendMid = " + _listFriendInfo[i].strFriendMid);
            }
        }

        _messageBox.SetActive(true);
        _dragPanel.panel.depth = panel.depth + 1;
        _dragPanel.transform.localPosition = _dragPanelPos;
        _dragPanel.panel.clipOffset = new Vector2(0, 0);
        _dragPanel.Init(_listFriendInfo.Count,
            (LPUIListItem item, int index) =>
            {
                if (index >= 0 && _listFriendInfo.Count > index)
                {
                    MessageListItem listItem = (MessageListItem)item;
                    listItem.SetInfo(_listFriendInfo[index], true, true, true, this);

                    // Rows of the four listed reward types leave the button alone; any other type
                    // applies the more-than-one rule.
                    switch ((int)_listFriendInfo[index].nRewardType)
                    {
                        case (int)REWARD_CONTENT_TYPE.eREWARD_CONTENT_TYPE_FRIEND_INVITE:
                        case (int)REWARD_CONTENT_TYPE.eREWARD_CONTENT_TYPE_LEAVE_GUEST_MESSAGE:
                        case (int)REWARD_CONTENT_TYPE.eREWARD_CONTENT_TYPE_ISLAND:
                        case (int)REWARD_CONTENT_TYPE.eREWARD_CONTENT_TYPE_LIKE:
                            break;
                        default:
                            if (_listFriendInfo.Count > 1)
                            {
                                SetOneButtonLabelText(OnButtonType.Agree);
                                _GetAllGiftBtn.SetActive(true);
                            }
                            else
                            {
                                _GetAllGiftBtn.SetActive(false);
                            }
                            break;
                    }
                }
            });

        _dragPanel.ResetPosition();

        // The button state is applied after the list has been reset. Example: 3 friend mails show
        // it with the Agree label.
        if (_listFriendInfo.Count > 1)
        {
            SetOneButtonLabelText(OnButtonType.Agree);
            _GetAllGiftBtn.SetActive(true);
        }
        else
        {
            _GetAllGiftBtn.SetActive(false);
        }
    }

    /// <summary>
    /// Gift tab builder. Unlike the other two tabs, it sets the collect-all button only inside the
    /// row callback, so the button stays hidden until the panel fills at least one row.
    /// </summary>
    public void SetGiftInfo()
    {
        HideAll();

        _contentTitle.text = Localization.Get("lb_mail_title_2");
        _checkGift.SetActive(true);
        _GetAllGiftBtn.SetActive(false);

        if (lastGiftCount >= giftCount && _isAutoRequestMailList)
        {
            LPCommonShowItems.instance.SetInfo(Localization.Get("lb_mail_no_nore"));
        }

        // Checks Count <= 0 where the other tabs check == 0; for a list the two behave the same.
        if (_listGiftInfo == null || _listGiftInfo.Count <= 0)
        {
            _noMessage.SetActive(true);
            return;
        }
        Logger.Log("_listGiftInfo.Count = " + _listGiftInfo.Count);

        // Same backward pass as the other tabs: invite type is rewritten to chat, and unknown
        // sender ids are recorded.
        for (int i = _listGiftInfo.Count - 1; i >= 0; --i)
        {
            if (_listGiftInfo[i].nMailType == (int)MAILINFO_V220.MESSAGEBOX_MAILTYPE.eMESSAGEBOX_MAILTYPE_INVITE)
            {
                Logger.LogError(" what is invite??? ");
                _listGiftInfo[i].nMailType = (int)MAILINFO_V220.MESSAGEBOX_MAILTYPE.eMESSAGEBOX_MAILTYPE_CHAT;
            }
            if (!string.IsNullOrEmpty(_listGiftInfo[i].strFriendMid) 
            && !LPCommon.instance._dicFriendsInfo.ContainsKey(_listGiftInfo[i].strFriendMid))
            {
                _lstInvalidMid.Add(_listGiftInfo[i].strFriendMid);
                Logger.Log("invalid key : _listGiftInfo[i].strFriendMid = " + _listGiftInfo[i].strFriendMid);
            }
        }

        _messageBox.SetActive(true);
        _dragPanel.panel.depth = panel.depth + 1;
        _dragPanel.transform.localPosition = _dragPanelPos;
        _dragPanel.panel.clipOffset = new Vector2(0, 0);
        _dragPanel.Init(_listGiftInfo.Count,
            (LPUIListItem item, int index) =>
            {
                if (index >= 0 && _listGiftInfo.Count > index)
                {
                    MessageListItem listItem = (MessageListItem)item;
                    // Gifts without a reward type get false as the second argument, and all others
                    // get true.
                    if (_listGiftInfo[index].nRewardType == (int)REWARD_CONTENT_TYPE.eREWARD_CONTENT_TYPE_NONE)
                    {
                        listItem.SetInfo(_listGiftInfo[index], false, false, true, this);
                    }
                    else
                    {
                        listItem.SetInfo(_listGiftInfo[index], true, false, true, this);
                    }

                    switch ((int)_listGiftInfo[index].nRewardType)
                    {
                        case (int)REWARD_CONTENT_TYPE.eREWARD_CONTENT_TYPE_FRIEND_INVITE:
                        case (int)REWARD_CONTENT_TYPE.eREWARD_CONTENT_TYPE_LEAVE_GUEST_MESSAGE:
                        case (int)REWARD_CONTENT_TYPE.eREWARD_CONTENT_TYPE_ISLAND:
                        case (int)REWARD_CONTENT_TYPE.eREWARD_CONTENT_TYPE_LIKE:
                            break;
                        default:
                            if (_listGiftInfo.Count > 1)
                            {
                                SetOneButtonLabelText(OnButtonType.Collect);
                                _GetAllGiftBtn.SetActive(true);
                            }
                            else
                            {
                                _GetAllGiftBtn.SetActive(false);
                            }
                            break;
                    }
                }

                // Runs on every callback, including out-of-range indices and the types skipped
                // above, so in this tab the button state depends only on the gift count.
                if (_listGiftInfo.Count > 1)
                {
                    SetOneButtonLabelText(OnButtonType.Collect);
                    _GetAllGiftBtn.SetActive(true);
                }
                else
                {
                    _GetAllGiftBtn.SetActive(false);
                }
            });

        _dragPanel.ResetPosition();
    }

    //전부파일/선물수락후실행
    public void SetEnableButton(long mailID)
    {
        if (_isNormal == 0)
        {
            int index = -1;
            for (int i = 0; i < _listFriendInfo.Count; ++i)
            {
                if (_listFriendInfo[i].nMailID == mailID)
                {
                    index = i;
                    break;
                }
            }

            if (_listFriendInfo.Count > 1)
            {
                SetOneButtonLabelText(OnButtonType.Agree);
                _GetAllGiftBtn.SetActive(true);
            }
            else
            {
                _GetAllGiftBtn.SetActive(false);
            }
            if (_listFriendInfo.Count - 1 < index)
                return;

            LPUIListItem item = _dragPanel.GetItem(index);
            if (item != null)
            {
                MessageListItem listItem = (MessageListItem)item;

                listItem.EnableButton();
            }
        }
        else if (_isNormal == 1)
        {
            int index = -1;
            for (int i = 0; i < _listMaillInfo.Count; ++i)
            {
                if (_listMaillInfo[i].nMailID == mailID)
                {
                    index = i;
                    break;
                }
            }

            if (_listMaillInfo.Count > 1)
            {
                SetOneButtonLabelText(OnButtonType.Collect);
                _GetAllGiftBtn.SetActive(true);
            }
            else
            {
                _GetAllGiftBtn.SetActive(false);
            }
            if (_listMaillInfo.Count - 1 < index)
                return;

            LPUIListItem item = _dragPanel.GetItem(index);
            if (item != null)
            {
                MessageListItem listItem = (MessageListItem)item;

                listItem.EnableButton();
            }
        }
        else
        {
            int index = -1;
            for (int i = 0; i < _listGiftInfo.Count; ++i)
            {
                if (_listGiftInfo[i].nMailID == mailID)
                {
                    index = i;
                    break;
                }
            }


            if (_listGiftInfo.Count > 1)
            {
                SetOneButtonLabelText(OnButtonType.Collect);
                _GetAllGiftBtn.SetActive(true);
            }
            else
            {
                _GetAllGiftBtn.SetActive(false);
            }
            if (_listGiftInfo.Count - 1 < index)
                return;

            LPUIListItem item = _dragPanel.GetItem(index);
            if (item != null)
            {
                MessageListItem listItem = (MessageListItem)item;

                listItem.EnableButton();
            }
        }
    }

    //전부파일/SetGiftInfo()등 호출시
    public void SetOneButtonLabelText(OnButtonType textType)
    {
        switch (textType)
        {
            case OnButtonType.Collect:
                _Labelsprite.text = Localization.Get("lb_mail_btn_yijian_1");
                break;
            case OnButtonType.Agree:
                _Labelsprite.text = Localization.Get("lb_mail_btn_yijian_2");
                break;
        }
    }

    /// <summary>
    /// Starts an animated chain by removing row 0. ItemRemoved deletes the backing entry, and
    /// OnItemRemoveTweenStart schedules the next removal.
    /// </summary>
    public void AutoCollectFriendGifts(int count)
    {
        _inputBlocker.SetActive(true);
        _dragPanel.ResetPosition();

        _dragPanel.RemoveAt(0, true, 0f, ItemRemoved, OnItemRemoveTweenStart);
    }

    /// <summary>
    /// Returns how many gifts qualified for auto-collection. Without a tween every qualifying row
    /// is removed at once; with a tween only the first qualifying row is removed here, and
    /// StartNextTween continues the chain.
    /// </summary>
    public int AutoCollectGifts(bool useTween = true)
    {
        _inputBlocker.SetActive(true);
        _dragPanel.ResetPosition();

        int autoProcessedCnt = 0;

        int mailCnt = _listGiftInfo.Count;
        int firstRemoveIndex = -1;

        for (int i = 0; i < mailCnt; ++i)
        {
            if (isGiftCanBeAutoCollected(_listGiftInfo[i]))
            {
                if (firstRemoveIndex == -1)
                    // 0은 유효한 인덱스이므로 init용으로 사용하지 않음
                    firstRemoveIndex = i;

                if (!useTween)
                {
                    // RemoveAt shifts later rows down, so i and mailCnt are stepped back to
                    // re-test the same index. Example: with 3 qualifying rows, index 0 is removed
                    // three times and the method returns 3.
                    _dragPanel.RemoveAt(i, false);
                    i--;
                    mailCnt--;

                }

                autoProcessedCnt++;
            }
        }
        // Nothing is animated when no gift qualified.
        if (useTween && firstRemoveIndex >= 0)
            _dragPanel.RemoveAt(firstRemoveIndex, true, 0f, ItemRemoved, OnItemRemoveTweenStart);

        return autoProcessedCnt;
    }

    /// <summary>
    /// Called when a row's removal tween starts; schedules the next removal unless the gift tab has
    /// already been emptied.
    /// </summary>
    private void OnItemRemoveTweenStart(LPUIListItem item)
    {
        if (_isNormal == 2 && _listGiftInfo.Count == 0)
            return;

        StartCoroutine("StartNextTween");
    }

    /// <summary>
    /// The 0.1 s wait staggers the removals. Each pass removes the first row that is built and
    /// carries no iTween component, and that removal calls OnItemRemoveTweenStart again. The chain
    /// stops when a pass finds no such row.
    /// </summary>
    private IEnumerator StartNextTween()
    {
        yield return new WaitForSeconds(0.1f);
        
        if (_isNormal == 0)
        {
            int count = _listFriendInfo.Count;
            for (int i = 0; i < count; i++)
            {
                LPUIListItem item = _dragPanel.GetItem(i);
                if (item != null && item.transform.GetComponent<iTween>() == null)
                {
                    // Heart rows in the friend tab are removed only while _curHeart is below
                    // _maxNum, and _curHeart is not changed in this branch.
                    if (_listFriendInfo[i].nMailType == (int)MAILINFO_V220.MESSAGEBOX_MAILTYPE.eMESSAGEBOX_MAILTYPE_SEND_HEART)
                    {
                        if (_maxNum - _curHeart > 0)
                        {
                            _dragPanel.RemoveAt(i, true, 0f, ItemRemoved, OnItemRemoveTweenStart);
                            break;
                        }
                    }
                    else
                    {
                        _dragPanel.RemoveAt(i, true, 0f, ItemRemoved, OnItemRemoveTweenStart);
                        break;
                    }
                }
            }
        }
        else if (_isNormal == 1)
        {
            int count = _listMaillInfo.Count;
            for (int i = 0; i < count; i++)
            {
                LPUIListItem item = _dragPanel.GetItem(i);
                if (item != null && item.transform.GetComponent<iTween>() == null)
                {
                    if (_listMaillInfo[i].nMailType == (int)MAILINFO_V220.MESSAGEBOX_MAILTYPE.eMESSAGEBOX_MAILTYPE_SEND_HEART)
                    {
                        // In the message tab each removed heart row adds one to _curHeart and
                        // refreshes the label. Example: at 29 of 30, one heart row is removed,
                        // which makes 30, and later heart rows are skipped.
                        if (_maxNum - _curHeart > 0)
                        {
                            _curHeart += 1;

                            SetFriendSendHeartLimit(_curHeart);
                            _dragPanel.RemoveAt(i, true, 0f, ItemRemoved, OnItemRemoveTweenStart);
                            break;
                        }
                    }
                    else
                    {
                        _dragPanel.RemoveAt(i, true, 0f, ItemRemoved, OnItemRemoveTweenStart);
                        break;
                    }
                }
            }
        }
        else if (_isNormal == 2)
        {
            int count = _listGiftInfo.Count;
            for (int i = 0; i < count; i++)
            {
                // isGiftCanBeAutoCollected decides which gift rows take part.
                if (!isGiftCanBeAutoCollected(_listGiftInfo[i]))
                    continue;

                LPUIListItem item = _dragPanel.GetItem(i);
                if (item != null && item.transform.GetComponent<iTween>() == null)
                {
                    _dragPanel.RemoveAt(i, true, 0f, ItemRemoved, OnItemRemoveTweenStart);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Removes the single row with mailID from the active tab with an animation, then refreshes the
    /// matching count and all badges.
    /// </summary>
    public void RemoveAt(int mailCnt, long mailID)
    {
        int index = -1;
        if (_isNormal == 0)
        {
            for (int i = 0; i < _listFriendInfo.Count; ++i)
            {
                if (_listFriendInfo[i].nMailID == mailID)
                {
                    index = i;
                    break;
                }
            }
            if (_listFriendInfo.Count - 1 < index)
                return;

            // ItemRemoved is passed so the backing list loses the same index.
            _dragPanel.RemoveAt(index, true, 0f, ItemRemoved);

            if (_listFriendInfo.Count <= 0)
            {
                _GetAllGiftBtn.SetActive(false);
            }

            // friendCount mirrors the list size so the friend badge stays correct.
            friendCount = _listFriendInfo.Count;
        }
        else if (_isNormal == 1)
        {
            for (int i = 0; i < _listMaillInfo.Count; ++i)
            {
                if (_listMaillInfo[i].nMailID == mailID)
                {
                    index = i;
                    break;
                }
            }
            if (_listMaillInfo.Count - 1 < index)
                return;

            _dragPanel.RemoveAt(index, true, 0f, ItemRemoved);

            if (_listMaillInfo.Count <= 0)
            {
                _GetAllGiftBtn.SetActive(false);
            }

            messageCount = _listMaillInfo.Count;
        }
        else if (_isNormal == 2)
        {
            for (int i = 0; i < _listGiftInfo.Count; ++i)
            {
                if (_listGiftInfo[i].nMailID == mailID)
                {
                    index = i;
                    break;
                }
            }
            if (_listGiftInfo.Count - 1 < index)
                return;

            _dragPanel.RemoveAt(index, true, 0f, ItemRemoved);

            if (_listGiftInfo.Count <= 0)
            {
                _GetAllGiftBtn.SetActive(false);
            }
            // The gift badge counts unread gifts, so it is recomputed rather than set to the list
            // size.
            ChangeGiftCount();
        }

        UpdateCount();
    }

    /// <summary>
    /// Panel callback carrying the index of the removed row. The same index is deleted from the
    /// active list so the list and the panel stay aligned, and an emptied tab switches to the empty
    /// state.
    /// </summary>
    private void ItemRemoved(int mailIndex)
    {
        if (_isNormal == 0)
        {
            _listFriendInfo.RemoveAt(mailIndex);
            friendCount = _listFriendInfo.Count;

            if (friendCount == 0)
            {
                _noMessage.SetActive(true);
                _messageBox.SetActive(false);
            }
        }
        else if (_isNormal == 1)
        {
            _listMaillInfo.RemoveAt(mailIndex);
            messageCount = _listMaillInfo.Count;
            if (messageCount == 0)
            {
                _noMessage.SetActive(true);
                _messageBox.SetActive(false);
            }
        }
        else if (_isNormal == 2)
        {
            _listGiftInfo.RemoveAt(mailIndex);
            ChangeGiftCount();
            if (_listGiftInfo.Count == 0) // 전부파일/선물수락후실행
            {
                _noMessage.SetActive(true);
                _messageBox.SetActive(false);
            }
        }

        UpdateCount();

        // During the tutorial, when clickedLevel is 3, each removal advances the Outside_7 step.
        if (TutorialManager.instance.isOnGoing)
        {
            if (LPCommon.instance.clickedLevel == 3)
                TutorialManager.instance.NextStep(TutorialManager.TutorialStep.Outside_7, true);
        }
    }

    /// <summary>
    /// Clears every row from the drag panel; HideAll and CloseCallback both rely on it.
    /// </summary>
    public void DestroyItem()
    {
        _dragPanel.RemoveAll();
    }

    /// <summary>
    /// Cancels any pending delayed call to itself, advances the tutorial, registers CloseCallback
    /// and closes the popup.
    /// </summary>
    public void OnCloseButtonClicked()
    {
        CancelInvoke("OnCloseButtonClicked");
        TutorialManager.instance.NextStep(TutorialManager.TutorialStep.Outside_7, true);

        SetDelegate(() => { CloseCallback(); }, false);
        OnClosePopupButtonClicked();

        _GetAllGiftBtn.SetActive(false);

        // Resetting the last* counts makes the next comparison start from zero. Example: on a
        // later automatic refresh, any non-empty list no longer triggers the no-more-mail notice.
        lastFriendCount = 0;
        lastMessageCount = 0;
        lastGiftCount = 0;
    }

    /// <summary>
    /// Runs after the popup has closed: clears the rows and advances the tutorial step again.
    /// </summary>
    private void CloseCallback()
    {
        DestroyItem();

        TutorialManager.instance.NextStep(TutorialManager.TutorialStep.Outside_7, true);
    }

    public void OnGiftBoxClicked()
    {
        // The click sound plays even when the device is offline.
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        if (NetworkProxy.CheckOfflineAndShowHint("offline_need_network"))
        {
            return;
        }

        // Re-clicking the active gift tab does nothing; otherwise the cached gift list is rebuilt
        // without a new request.
        if (_isNormal == 2)
        {
            return;
        }

        _isNormal = 2;
        SetMessageButton();
        SetGiftInfo();
    }

    public void OnMessageBoxClicked()
    {
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        if (NetworkProxy.CheckOfflineAndShowHint("offline_need_network"))
        {
            return;
        }

        // There is no same-tab check here, so clicking the message tab again rebuilds its list.
        _isNormal = 1;
        SetMessageButton();
        SetMailInfo();
    }

    public void OnFriendBoxClicked()
    {
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        if (NetworkProxy.CheckOfflineAndShowHint("offline_need_network"))
        {
            return;
        }

        // Re-clicking the active friend tab does nothing.
        if (_isNormal == 0)
        {
            return;
        }

        _isNormal = 0;
        SetMessageButton();
        SetFriendInfo();
    }


    /// <summary>
    /// Leaves exactly one tab's checked marker on, chosen by _isNormal.
    /// </summary>
    public void SetMessageButton()
    {
        if (_isNormal == 0)
        {
            _checkFriend.SetActive(true);
            _uncheckFriend.SetActive(false);

            _checkMessage.SetActive(false);
            _uncheckMessage.SetActive(true);

            _checkGift.SetActive(false);
            _uncheckGift.SetActive(true);
        }
        else if (_isNormal == 1)
        {
            _checkFriend.SetActive(false);
            _uncheckFriend.SetActive(true);

            _checkMessage.SetActive(true);
            _uncheckMessage.SetActive(false);

            _checkGift.SetActive(false);
            _uncheckGift.SetActive(true);
        }
        else
        {
            _checkFriend.SetActive(false);
            _uncheckFriend.SetActive(true);

            _checkMessage.SetActive(false);
            _uncheckMessage.SetActive(true);

            _checkGift.SetActive(true);
            _uncheckGift.SetActive(false);
        }
    }
    //수정시혼돈하여Update 혼용하지않기
    public void SetNomalCount()
    {
        msgCount -= 1;
        if (msgCount <= 0)
        {
            _messageCount.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            _messageCount.transform.parent.gameObject.SetActive(true);
            if (msgCount > 99)
            {
                _messageCount.text = "99+";
            }
            else
            {
                _messageCount.text = msgCount.ToString();
            }
        }
    }

    /// <summary>
    /// Sends the bulk request that matches the active tab: friend, heart (message tab) or gift.
    /// </summary>
    public void OnTackOffAllBoxClicked()
    {
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        if (NetworkProxy.CheckOfflineAndShowHint("offline_need_network"))
        {
            return;
        }

        if (_isNormal == 0)
        {
            QuickReceiveFriendsInMail();
        }
        else if (_isNormal == 1)
        {
            QuickReceiveHeartInMail();
        }
        else
        {
            RequestReceivePresentInMailAllBox();
        }
    }

    /// <summary>
    /// Returns true for every gift, so the filters in AutoCollectGifts and StartNextTween pass
    /// every entry.
    /// </summary>
    public bool isGiftCanBeAutoCollected(MAILINFO_V220 giftInfo)
    {
        return true;
    }

    private void QuickReceiveFriendsInMail()
    {
        // Skipped while any request is pending, so a repeated tap does not queue a second bulk
        // request.
        if (NetworkController.isWaitingForResponse)
        {
            return;
        }

        REQ_V1_ReceivePresentInMailAllFriendBox req = new REQ_V1_ReceivePresentInMailAllFriendBox();
        // The request carries the current user's number from LPCommon.
        req.nUserNo = LPCommon.instance.user._number;
        NetworkController.instance.HttpAsyncCall(req, true, false);
    }

    private void QuickReceiveHeartInMail()
    {
        // Same pending-request guard as the friend bulk request.
        if (NetworkController.isWaitingForResponse)
        {
            return;
        }

        REQ_V1_ReceivePresentInMailAllHeartBox req = new REQ_V1_ReceivePresentInMailAllHeartBox();
        req.nUserNo = LPCommon.instance.user._number;
        NetworkController.instance.HttpAsyncCall(req, true, false);
    }

    private void RequestReceivePresentInMailAllBox()
    {
        // Same pending-request guard as the other two bulk requests.
        if (NetworkController.isWaitingForResponse)
        {
            return;
        }

        REQ_V1_ReceivePresentInMailAllBox req = new REQ_V1_ReceivePresentInMailAllBox();
        req.nUserNo = LPCommon.instance.user._number;
        NetworkController.instance.HttpAsyncCall(req, true, false);
    }
}
