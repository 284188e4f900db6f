/*
 * Lets the player pick friends to ask for help opening a stage, then sends the request. SetData
 * builds the friend list without the player, the list of friends not yet asked and the count of
 * asks left. List rows report clicks back through OnItemClicked, which keeps _helpTimes and
 * _selectedFriends in step. UpdateButtonInfo and UpdateHelpTimesDisplay redraw the send button and
 * the counter after each change. Request then opens the partner popup, auto-selects friends, shows
 * a hint, or sends the selected numbers to the server and closes.
 */
using UnityEngine;
using System.Collections.Generic;

public class AskForHelpPopup : LPCommonPopup
{
    [SerializeField] private UILabel _desc;
    [SerializeField] private UILabel _helpAskedToday;
    [SerializeField] private UIDraggablePanel2 _dragpanel;
    [SerializeField] private GameObject _noFriendsImg;
    [SerializeField] private UILabel _btnLabelSend;
    [SerializeField] private UISprite _buttonBG;

    private List<RES_GetFriendListData> _friendList;
    private List<long> _markList;
    private List<long> _unSendList = new List<long>(); 
    private List<long> _selectedFriends = new List<long>();
    /// <summary>
    /// _helpTimes starts at the server's used count and rises and falls with each selection, so it
    /// also counts pending picks. _lastTimes keeps the remaining count computed in SetData.
    /// </summary>
    private int _helpTimes;
    private int _maxHelpTimes;
    private int _lastTimes;
	private Vector3 _dragPanelPos;

    /// <summary>
    /// Records the panel's starting position so that SetData can return the list to it.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
		_dragPanelPos = _dragpanel.transform.localPosition;
    }

    public void SetData(RES_GetStageOpenFriendHelpList msg)
    {
        SetDelegate(null);
        _friendList = new List<RES_GetFriendListData>();

        _friendList.Clear();
        _markList = msg.markList;
        _unSendList.Clear();

        for (int i = 0; i < msg.levelRankList.Count; i++)
        {
            if (msg.levelRankList[i].number != LPCommon.instance.user._number)
            {
                // These flags, stored on each entry, drive both the sort order and the row's
                // badges.
                msg.levelRankList[i].isMark = _markList.Contains(msg.levelRankList[i].number);
                msg.levelRankList[i].isSendHeart = msg.sendList.Contains(msg.levelRankList[i].number);
                
                _friendList.Add(msg.levelRankList[i]);

                // Friends who were already sent to are never candidates for select-all.
                if(!msg.levelRankList[i].isSendHeart)
                {
                    _unSendList.Add(msg.levelRankList[i].number);
                }
            }
        }

        // Marked friends come first, then not-yet-sent before sent. List.Sort is unstable, so
        // entries tied on both keys keep no fixed order.
        _friendList.Sort(friendListMarkCompiler);

        _selectedFriends.Clear();
        _dragpanel.RemoveAll();
		// Restores the saved position and a zero clip offset so that each refill starts at the
		// top.
		_dragpanel.transform.localPosition = _dragPanelPos;
		_dragpanel.panel.clipOffset = new Vector2 (0, 0);

        _dragpanel.Init(_friendList.Count, (LPUIListItem item, int index) => {
            AskForHelpPopupListItem listItem = (AskForHelpPopupListItem)item;

            listItem.SetData(_friendList[index], msg.sendList.Contains(_friendList[index].number), _markList.Contains(_friendList[index].number));
            listItem.clickedDelegate = OnItemClicked;
            // Selection is re-read from _selectedFriends each time a row is filled, so reused rows
            // show the correct checkmark.
            listItem.selected = _selectedFriends.Contains(_friendList[index].number);
 }, null);
        _dragpanel.ResetPosition();
        _selectedFriends.Clear();

        _helpTimes = msg.helpTimes;
        _maxHelpTimes = msg.maxHelpTimes;

        // Asks still available today: a maximum of 5 with 2 used leaves 3.
        _lastTimes = _maxHelpTimes - _helpTimes;

        UpdateHelpTimesDisplay();

        _noFriendsImg.SetActive(_friendList.Count > 0 ? false : true);

        _desc.text = _friendList.Count > 0 ? 
            string.Format(Localization.Get("lb_ask_for_help_to_open_chapter_desc"), LPCommon.instance.curUnlockingStageData.helpCost)
            : Localization.Get("lb_no_avaliable_friends");

        UpdateButtonInfo();
	}

    private void UpdateButtonInfo()
    {
        // && binds before ||. Either no friends, or everyone already asked while asks remain,
        // shows the go-to-friends label and leaves the button sprite as it was.
        if (_friendList.Count == 0 || _unSendList.Count == 0 && _lastTimes > 0)
        {
            _btnLabelSend.text = Localization.Get("lb_ask_help_goto_friend");
        }
        else
        {
            bool canClick = false;
            // The button is clickable when something is selected, or when select-all has someone
            // to pick.
            if (_selectedFriends.Count > 0 || (_lastTimes > 0 && _unSendList.Count > 0))
            {
                canClick = true;
            }

            _buttonBG.spriteName = canClick ? "anniuhuangseda" : "anniuhuiseda";

            // The confirm label needs a selection and asks left; otherwise the label offers
            // select-all.
            if (_lastTimes > 0 && _selectedFriends.Count > 0)
            {
                _btnLabelSend.text = Localization.Get("lb_askforhelp_sure");
            }
            else
            {
                _btnLabelSend.text = Localization.Get("lb_askforhelp_select_all");
            }
        }
    }

    /// <summary>
    /// Comparison used by Sort, where a negative result puts a first. Marked beats unmarked; among
    /// equals, not-yet-sent comes before sent.
    /// </summary>
    private int friendListMarkCompiler(RES_GetFriendListData a, RES_GetFriendListData b)
    {
        if (a.isMark && !b.isMark)
        {
            return -1;
        }
        else if (!a.isMark && b.isMark)
        {
            return 1;
        }
        else
        {
            if (a.isSendHeart && !b.isSendHeart)
            {
                return 1;
            }
            else if (!a.isSendHeart && b.isSendHeart)
            {
                return -1;
            }
            else
            {
                return 0;
            }
        }   
    }

    /// <summary>
    /// Orders by membership in _markList only, looking up the numbers instead of reading isMark.
    /// </summary>
    private int friendListCompiler(RES_GetFriendListData a, RES_GetFriendListData b)
    {
        bool isAMark = _markList.Contains(a.number);
        bool isBMark = _markList.Contains(b.number);

        if (isAMark && !isBMark)
        {
            return -1;
        }
        else if (!isAMark && isBMark)
        {
            return 1;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// The row has already flipped its own selected flag before calling this. A new pick beyond the
    /// limit is undone on the row: with a maximum of 5 and _helpTimes at 5, the tick is removed and
    /// nothing is counted.
    /// </summary>
    private void OnItemClicked(AskForHelpPopupListItem item)
    {
        if (item.selected)
        {
            if (_helpTimes == _maxHelpTimes)
            {
                item.selected = false;
            }
            else
            {
                _helpTimes++;
                _selectedFriends.Add(item.data.number);
            }
        }
        else
        {
            // Deselecting gives the ask back.
            _helpTimes--;
            _selectedFriends.Remove(item.data.number);
        }

        UpdateButtonInfo();
        UpdateHelpTimesDisplay();
    }

    private void UpdateHelpTimesDisplay()
    {
        if (_helpTimes < _maxHelpTimes)
        {
            _helpAskedToday.text = string.Format(Localization.Get("lb_ask_for_help_process"), _helpTimes, _maxHelpTimes);
        }
        else
        {
            _helpAskedToday.text = string.Format(Localization.Get("lb_ask_for_help_process_full"), _helpTimes, _maxHelpTimes);
        }
    }

    /// <summary>
    /// Called only when nothing is selected, so no number is added twice. Picks the first
    /// min(_lastTimes, unsent) entries in server order, not in the sorted display order: 3 asks
    /// left and 5 unsent friends selects 3.
    /// </summary>
    private void SelectAll()
    {
        int amount = Mathf.Min(_lastTimes, _unSendList.Count);
        for (int i = 0; i < amount; i++)
        {
            _selectedFriends.Add(_unSendList[i]);
        }
        _helpTimes += amount;
        UpdateButtonInfo();
        UpdateHelpTimesDisplay();
        // Refreshes the rows, whose fill callback reads selection from _selectedFriends.
        _dragpanel.UpdateItem();
    }

	public void Close()
	{
		OnClosePopupButtonClicked ();
	}

	public void Request()
	{
        NewbieDotController.Send("popup", "touch", GetName(), "request");

		// Returns early, with the offline hint, when there is no network.
		if (NetworkProxy.CheckOfflineAndShowHint ("offline_need_network"))
			return;

		// Same test as the go-to-friends case in UpdateButtonInfo, so the button does what its
		// label says.
		if (_friendList.Count == 0 || (_unSendList.Count == 0 && _lastTimes > 0))
		{
            if (LobbyUIControl.instance)
            {
                LPCommon.PartnerPopupBtnHighlight = true;
                PopupManager.instance.ShowPopup<PartnerPopup>().InitPopup();
            }
			return;
		}

		// With nothing selected, the button acts as select-all, or shows the full hint when no
		// asks remain; in either case nothing is sent.
		if (_selectedFriends.Count == 0)
		{
            if (_lastTimes > 0 && _selectedFriends.Count == 0)
            {
                SelectAll();
            }
            else
            {
                LPCommonShowItems.instance.SetInfo(Localization.Get("lb_askforhelp_full"));
            }
            return;
        }

        REQ_StageOpenReqFriendHelp msg = new REQ_StageOpenReqFriendHelp();
        msg.nUserNo = LPCommon.instance.user._number;
        // The stage level is the controller's current index plus 2, so index 3 sends level 5.
        msg.nStageLevel = (short)(HorizontalStageController.instance.GetCurrentIndex() + 2);
        msg.friendNoList = _selectedFriends;
        
        NetworkController.instance.HttpAsyncCall(msg, true, false, -1, "rest/");

        // Closes right after sending, without waiting for a response.
        Close();

        LPCommonShowItems.instance.SetInfo(Localization.Get("lb_ask_for_help_send_finish"));
    }
}
