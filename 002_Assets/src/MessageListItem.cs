/*
 * Renders one row of a mailbox list and handles its accept button. SetInfo reads a mail record and
 * splits on mail type: system and event mails get an icon and localized reward text, while player
 * mails get a truncated nick and a downloaded photo. SetInfo then fills the remaining-time label
 * and calls SetButtonType to lay out the button. The fields it stores (mail ID, type, reward type,
 * friend id, full body, gift and read flags) are what OnMessageAcceptButtonClicked later reads to
 * send a receive request, open a URL or show the mail dialog. The photo download restarts on
 * enable, and on disable the texture is destroyed and the pending download cancelled.
 */
using System;
using UnityEngine;

public class MessageListItem : LPUIListItem
{
    /// <summary>
    /// Texture that receives the downloaded photo; SetDefaultTexture destroys whatever texture it
    /// holds.
    /// </summary>
    public UITexture _photoURLTexture;

    public GameObject _numbg;
    public UISprite _photo;
    public Texture2D _defaultTexture;
    public Texture2D _adminTexture;

    public UILabel _message;
    public UILabel _nick;
    public UIButton _acceptBtn;
    public UISprite _iconImage;
    public UILabel _remainTime;
    public UILabel _num;

    [UnityEngine.SerializeField]
    private UISprite _messIcon;

    public GameObject _acceptGrayBtn;

    public UILabel _buttonLabel;
    public GameObject _hpObject;
    public GameObject _movePlusObject;

    /// <summary>
    /// Empty means no photo: DownloadPhoto and OnDisable both skip their work, and SetInfo clears
    /// it for system and event mails.
    /// </summary>
    string _photoUrl = string.Empty;
    /// <summary>
    /// Full, untruncated body of a type-24 mail; the accept handler opens it as a URL when it
    /// starts with "http", otherwise hands it to the mail dialog.
    /// </summary>
    string _msgContains = string.Empty;

    /// <summary>
    /// Read state of a non-gift type-24 mail; once true, later clicks only reopen the dialog
    /// without another server request.
    /// </summary>
    bool isRead = false;

    /// <summary>
    /// Only assigned for type-24 mails; copied into LPCommon._isGift when the button is clicked.
    /// </summary>
    bool _isGift = false;

    /// <summary>
    /// Sent to the server cast to int in receive requests; set to -1 on destroy.
    /// </summary>
    [HideInInspector]
    public long _nMailID;
    int _nMailType;
    int _nRewardType;
    string _strFriendMid = string.Empty;
    /// <summary>
    /// Holds the reward amount only when the reward is friend coins, otherwise 0; here it is only
    /// written to the click log.
    /// </summary>
    long _nRewardCoin = 0;

    /// <summary>
    /// Owning popup; SetButtonType reads its heart counters for heart mails, and accepting a type-1
    /// mail updates them, so it must be passed for those mail types.
    /// </summary>
    MessagePopup _messagePopup;

    /// <summary>
    /// Date text shown in the mail dialog; set only for non-gift type-24 mails.
    /// </summary>
    string _dateTime = string.Empty;

    /// <summary>
    /// Player number as text; DownloadPhoto parses it with Int64.Parse, so it must be numeric
    /// whenever a photo URL is set.
    /// </summary>
    string _userNum = string.Empty;

    public string friend_MID
    {
        get { return _strFriendMid; }
    }

    /// <summary>
    /// Drops references and marks the ids as -1 so a destroyed row holds nothing.
    /// </summary>
    void OnDestroy()
    {
        _photoURLTexture = null;
        _numbg = null;
        _photo = null;
        _defaultTexture = null;
        _message = null;
        _nick = null;
        _acceptBtn = null;
        _iconImage = null;
        _remainTime = null;
        _num = null;
        _buttonLabel = null;
        _hpObject = null;
        _movePlusObject = null;
        _photoUrl = null;
        _msgContains = null;
        _dateTime = null;

        _nMailID = -1;
        _nMailType = -1;
        _nRewardType = -1;
        _strFriendMid = null;

        _messIcon = null;
    }

    /// <summary>
    /// Stores the URL and player number, then starts the download at once.
    /// </summary>
    public void setPhoto(string icon,string usernum = "")
    {
        _photoUrl = icon;
        _userNum = usernum;
        DownloadPhoto();
    }

    /// <summary>
    /// Also called from OnEnable, so a row that is disabled and re-enabled fetches its photo again.
    /// </summary>
    public void DownloadPhoto()
    {
        if (string.IsNullOrEmpty(_photoUrl))
        {
            return;
        }
        SettingPopup.DownloadPhoto(_photo, _photoURLTexture, _photoUrl, Int64.Parse(_userNum));
    }

    /// <summary>
    /// Destroys the downloaded texture with assets allowed, clears the slot, and shows the _photo
    /// sprite again as the placeholder.
    /// </summary>
    public void SetDefaultTexture()
    {
        if (!MUtilUnity.IsNullOrDestroyed(_photoURLTexture.mainTexture))
        {
            Texture texture = _photoURLTexture.mainTexture;
            if (texture)
            {
                UnityEngine.Object.DestroyImmediate(texture, true);
                _photoURLTexture.mainTexture = null;
            }
        }
        if (_photo)
        {
            _photo.gameObject.SetActive(true);
        }
    }

    void OnEnable()
    {
        DownloadPhoto();
    }

    /// <summary>
    /// Runs only in play mode: frees the texture, then cancels any pending download for this URL
    /// and texture if the downloader exists.
    /// </summary>
    void OnDisable()
    {
        if (Application.isPlaying)
        {
            SetDefaultTexture();
            if (string.IsNullOrEmpty(_photoUrl))
            {
                return;
            }
            if(DownLoadUrl.instance)
                DownLoadUrl.instance.CancelDownload(_photoUrl, _photoURLTexture);
        }
    }

    /// <summary>
    /// Values 17 and 18 show the mail icon, with the closed or the opening sprite, and hide the
    /// reward icon. Any other value shows the reward icon with the sprite that ItemUtils maps for
    /// that reward type.
    /// </summary>
    private void SetRewardType(int reward)
    {
        if (reward == 17)
        {
            _messIcon.transform.gameObject.SetActive(true);
            _iconImage.transform.gameObject.SetActive(false);
            _messIcon.spriteName = "MessageBox_profile_Mail_Closed";
        }
        else if (reward == 18)
        {
            _messIcon.transform.gameObject.SetActive(true);
            _iconImage.transform.gameObject.SetActive(false);
            _messIcon.spriteName = "MessageBox_profile_Mail_Opening";
        }
        else
        {
            _messIcon.transform.gameObject.SetActive(false);
            _iconImage.transform.gameObject.SetActive(true);

            _iconImage.spriteName = ItemUtils.GetSpriteNameByRewardType((CommonRewardType)reward);
        }
    }

    /// <summary>
    /// invalidUser defaults to true, which keeps a type-17 friend's nick as "UNKNOWN"; pass false
    /// only when the friend is in LPCommon's friend dictionary, because its indexer throws on a
    /// missing key.
    /// </summary>
    public void SetInfo(MAILINFO_V220 info, bool isGift, bool isFromFriend, bool invalidUser = true, MessagePopup messagePopup = null)
    {
        // Hides the mail icon first so a reused row does not keep it; SetRewardType shows it again
        // when needed.
        _messIcon.transform.gameObject.SetActive(false);

        _messagePopup = messagePopup;

        _nMailID = info.nMailID;
        _nMailType = info.nMailType;
        _nRewardType = (int)info.nRewardType;
        _strFriendMid = info.strFriendMid;

        // Amounts of 0 or 1 hide the count badge. For example, 5 shows "5" at font size 20 and
        // 1500 shows "1500" at size 16 so four digits fit.
        if (info.nRewardAmount <= 1)
        {
            _numbg.SetActive(false);
        }
        else
        {
            _numbg.SetActive(true);
            _num.text = info.nRewardAmount.ToString();
            if (info.nRewardAmount >= 1000)
            {
                _num.fontSize = 16;
            }
            else
            {
                _num.fontSize = 20;
            }
        }

        _nRewardCoin = info.nRewardType == CommonRewardType.CRT_FRIEND_COIN ? info.nRewardAmount : 0;

        // System and event mail types. SetButtonType tests the same set in a different order, so
        // both lists must change together.
        if (_nMailType == 5
            || _nMailType == 7
            || _nMailType == 6
            || _nMailType == 8
            || _nMailType == 9
            || _nMailType == 11
            || _nMailType == 12
            || _nMailType == 13
            || _nMailType == 14
            || _nMailType == 15
            || _nMailType == 16
            || _nMailType == 17 || _nMailType == 18 || _nMailType == 19 || _nMailType == 20 || _nMailType == 21 || _nMailType == 23 || _nMailType == 32 || _nMailType == 24 || _nMailType == 25 || _nMailType == 26 || _nMailType == 33 || _nMailType == 34 || _nMailType == 35 || _nMailType == 36 || _nMailType == 37 || _nMailType == 38 || _nMailType == 41)
        {
            // Clearing the URL stops OnEnable and OnDisable from downloading or cancelling, and
            // the icon replaces the photo.
            _photoUrl = string.Empty;
            _iconImage.gameObject.SetActive(true);
            _photo.gameObject.SetActive(false);

            string msg = string.Empty;

            // Most branches below format lb_msg_event_reward with a branch-specific title key, the
            // reward's item name and the amount; a type with no matching branch leaves msg empty.
            if (_nMailType == 5)
            {
                _nick.text = string.Empty;
                
                SetRewardType(_nRewardType);

                msg = string.Format(Localization.Get("lb_msg_desc_rec_admin"), ItemUtils.GetItemName(info.nRewardType), info.nRewardAmount);
            }
            else if (_nMailType == 7)
            {
                _nick.text = string.Empty;

                SetRewardType(_nRewardType);

                msg = string.Format(Localization.Get("lb_msg_event_reward"),Localization.Get("lb_everyreward_title"), ItemUtils.GetItemName(info.nRewardType), info.nRewardAmount);
            }
            else if (_nMailType == 6)
            {
                _nick.text = string.Empty;

                SetRewardType(_nRewardType);

                // Type 6 chooses its title by event type; an event type not listed leaves the
                // message empty.
                if (info.nEventType == 6)
                    msg = string.Format(Localization.Get("lb_msg_event_reward"), Localization.Get("lb_event_stamp"), ItemUtils.GetItemName(info.nRewardType), info.nRewardAmount);
                else if (info.nEventType == 4)
                    msg = string.Format(Localization.Get("lb_msg_event_reward"), Localization.Get("lb_event_login"), ItemUtils.GetItemName(info.nRewardType), info.nRewardAmount);
                else if (info.nEventType == 5)
                    msg = string.Format(Localization.Get("lb_msg_event_reward"), Localization.Get("lb_event_review"), ItemUtils.GetItemName(info.nRewardType), info.nRewardAmount);
                else if (info.nEventType == 50)
                    msg = string.Format(Localization.Get("lb_msg_event_reward"), Localization.Get("lb_event_ranking_reward"), ItemUtils.GetItemName(info.nRewardType), info.nRewardAmount);
                else if (info.nEventType == 9)
                    msg = string.Format(Localization.Get("lb_msg_event_reward"), Localization.Get("lb_event_invite_friend"), ItemUtils.GetItemName(info.nRewardType), info.nRewardAmount);
                else if (info.nEventType == 60)
                    msg = string.Format(Localization.Get("lb_msg_event_reward"), Localization.Get("lb_event_coupon"), ItemUtils.GetItemName(info.nRewardType), info.nRewardAmount);
                else if (info.nEventType == 10)
                    msg = string.Format(Localization.Get("lb_msg_event_reward"), Localization.Get("lb_event_wakeup"), ItemUtils.GetItemName(info.nRewardType), info.nRewardAmount);
            }
            else if (_nMailType == 14)
            {
                _nick.text = string.Empty;

                SetRewardType(_nRewardType);
                msg = string.Format(Localization.Get("lb_msg_event_reward"), Localization.Get("lb_event_welcome_stamp"), ItemUtils.GetItemName(info.nRewardType), info.nRewardAmount);
            }
            else if (_nMailType == 18)
            {
                _nick.text = string.Empty;
                SetRewardType(_nRewardType);
                msg = string.Format(Localization.Get("lb_msg_event_reward"), Localization.Get("lb_level_clear_event"), ItemUtils.GetItemName(info.nRewardType), info.nRewardAmount);
            }
            else if (_nMailType == 12)
            {
                _nick.text = string.Empty;
                SetRewardType(_nRewardType);
                msg = string.Format(Localization.Get("lb_msg_event_reward"), Localization.Get("lb_level_clear_reward"), ItemUtils.GetItemName(info.nRewardType), info.nRewardAmount);
            }
            else if (_nMailType == 19)
            {
                _nick.text = string.Empty;
                SetRewardType(_nRewardType);
                msg = string.Format(Localization.Get("lb_msg_event_reward"), Localization.Get("lb_mail_mission_dayclear"), ItemUtils.GetItemName(info.nRewardType), info.nRewardAmount);
            }
            else if (_nMailType == 20)
            {
                _nick.text = string.Empty;
                SetRewardType(_nRewardType);
                // Weekly mission mail uses a final-reward title when the reward is rubies.
                if(info.nRewardType == CommonRewardType.CRT_RUBY)
                {
                    msg = string.Format(Localization.Get("lb_msg_event_reward"), Localization.Get("lb_mail_mission_weeklyclear_final"), ItemUtils.GetItemName(info.nRewardType), info.nRewardAmount);
                }
                else
                {
                    msg = string.Format(Localization.Get("lb_msg_event_reward"), Localization.Get("lb_mail_mission_weeklyclear"), ItemUtils.GetItemName(info.nRewardType), info.nRewardAmount);
                }     
            }
            else if (_nMailType == 8)
            {
                _nick.text = string.Empty;
                // Always shows the heart icon, whatever reward type the mail carries.
                SetRewardType((int)CommonRewardType.CRT_HEART);
                msg = Localization.Get("lb_msg_gameoven_heart");
            }
            else if (_nMailType == 11)
            {
                _nick.text = string.Empty;
                SetRewardType(_nRewardType);
                msg = string.Format(Localization.Get("lb_msg_event_reward"), Localization.Get("lb_event_invite_friend"), ItemUtils.GetItemName(info.nRewardType), info.nRewardAmount);
            }
            else if (_nMailType == 13)
            {
                _nick.text = string.Empty;
                SetRewardType(_nRewardType);
                msg = String.Format(Localization.Get("lb_msg_event_reward"), Localization.Get("lb_event_linepop2"), ItemUtils.GetItemName(info.nRewardType), info.nRewardAmount);
            }
            else if (_nMailType == 15)
            {
                _nick.text = string.Empty;
                SetRewardType(_nRewardType);
                msg = String.Format(Localization.Get("lb_msg_event_reward"), Localization.Get("lb_event_comeback"), ItemUtils.GetItemName(info.nRewardType), info.nRewardAmount);
            }
            else if (_nMailType == 16)
            {
                _nick.text = string.Empty;
                SetRewardType(_nRewardType);

                msg = string.Format(Localization.Get("lb_msg_event_reward"), Localization.Get("lb_event_wakeup"), ItemUtils.GetItemName(info.nRewardType), info.nRewardAmount);
            }
            else if (_nMailType == 9)
            {
                _nick.text = string.Empty;

                // Sets the icon sprite directly instead of calling SetRewardType, so the
                // reward-icon lookup is skipped.
                _iconImage.spriteName = "photo_Sally";
                
                msg = Localization.Get("lb_message_sally");
            }
            else if(_nMailType == 21)
            {
                _nick.text = string.Empty;
                SetRewardType(_nRewardType);
                msg = String.Format(Localization.Get("lb_msg_event_reward"), Localization.Get("lb_00015"), ItemUtils.GetItemName(info.nRewardType), info.nRewardAmount);
            }
            else if(_nMailType == 23)
            {
                SetRewardType(_nRewardType);
                msg = String.Format(Localization.Get("lb_msg_event_reward"), Localization.Get("lb_signin_tile"), ItemUtils.GetItemName(info.nRewardType), info.nRewardAmount);
            }
            else if (_nMailType == 32)
            {
                SetRewardType(_nRewardType);
                msg = String.Format(Localization.Get("lb_msg_event_reward"), Localization.Get("lb_share_tile"), ItemUtils.GetItemName(info.nRewardType), info.nRewardAmount);
            }
            else if (_nMailType == 25)
            {
                SetRewardType(_nRewardType);
                msg = String.Format(Localization.Get("lb_msg_event_reward"), Localization.Get("lb_activitymail_title"),
                   ItemUtils.GetItemName(info.nRewardType), info.nRewardAmount);
            }
            else if (_nMailType == 17)
            {
                // Type 17 shows one message when the friend mid is the player's own, and otherwise
                // names the friend, cut to 4 by CutUotStr.
                if (LPCommon.instance.user._profile._mid == _strFriendMid)
                {
                    _nick.text = string.Empty;
                    _iconImage.spriteName = "photo_James";

                    msg = Localization.Get("lb_james_arrive_my_gift");
                }
                else
                {
                    string userNick = "UNKNOWN";

                    if (invalidUser == false)
                    {
                        LPUser user = LPCommon.instance._dicFriendsInfo[_strFriendMid];
                        userNick = SettingPopup.CutUotStr(user._nick, 4);
                    }
                    _nick.text = string.Empty;
                    _iconImage.spriteName = "photo_James";

                    msg = string.Format(Localization.Get("lb_james_arrive_gift"), userNick);
                }
            }
            else if (_nMailType == 24)
            {
                // Type 24 preview: removes LPMailDialog.CopyVaule and keeps at most 24 characters,
                // so a 30-character body shows its first 24. A preview that starts with "http" is
                // replaced by a localized label, and an empty body falls back to the system reward
                // text.
                _isGift = isGift;
                string msgTxt = info.msgContains;

                if (!string.IsNullOrEmpty(msgTxt))
                {
                    string ms = msgTxt.Replace(LPMailDialog.CopyVaule, string.Empty);

                    if (ms.Length > 24)
                    {
                        msgTxt = ms.Substring(0, 24);
                    }
                    else
                    {
                      msgTxt = ms;
                    }
                    if(msgTxt.StartsWith("http"))
                    {
                        msgTxt = Localization.Get("lb_tianmao_detail");
                    }
                }
                else
                {
                    msgTxt = String.Format(Localization.Get("lb_msg_event_reward"), Localization.Get("lb_event_system"), ItemUtils.GetItemName(info.nRewardType), info.nRewardAmount);
                }

                msg = msgTxt;

                // Keeps the original body, not the shortened preview, for the accept handler and
                // dialog.
                _msgContains = info.msgContains;

                // Gift mails show the reward icon. Other mails show a read or closed mail icon and
                // build a date text whose hour and minute are zero-padded to two digits.
                if (isGift)
                {
                    SetRewardType(_nRewardType);
                }
                else
                {
                    isRead = info.isRead;
                    if(info.isRead)
                    {
                        SetRewardType((int)CommonRewardType.MC_MAIL_READ);
                    }
                    else
                    {
                        SetRewardType((int)CommonRewardType.MC_MAIL_CLOSED);
                    }

                    _dateTime = String.Format("{0}-{1}-{2} {3:D2}:{4:D2}", TimeManager.GetYears(info.mailTime),
                        TimeManager.GetMonth(info.mailTime), TimeManager.GetDays(info.mailTime), TimeManager.GetHours(info.mailTime), TimeManager.GetMinuts(info.mailTime));
                }

            }
            else if (_nMailType == 26)
            {
                SetRewardType(_nRewardType);
                msg = String.Format(Localization.Get("lb_msg_event_reward"), Localization.Get("lb_cdkmail_title"),
                    ItemUtils.GetItemName(info.nRewardType), info.nRewardAmount);
            }
            else if(_nMailType == 33)
            {
                SetRewardType(_nRewardType);
                msg = String.Format(Localization.Get("lb_msg_event_reward"), Localization.Get("lb_mail_achievement_title"),
               ItemUtils.GetItemName(info.nRewardType), info.nRewardAmount);
            }
            else if (_nMailType == 34)
            {
                SetRewardType(_nRewardType);
                msg = String.Format(Localization.Get("lb_msg_event_reward"), Localization.Get("lb_mail_advance_title"),
               ItemUtils.GetItemName(info.nRewardType), info.nRewardAmount);
            }
            else if (_nMailType == 35)
            {
                SetRewardType(_nRewardType);
                msg = String.Format(Localization.Get("lb_msg_event_reward"), Localization.Get("lb_mail_task_title"),
              ItemUtils.GetItemName(info.nRewardType), info.nRewardAmount);
            }
            else if (_nMailType == 36)
            {
                SetRewardType(_nRewardType);
                msg = String.Format(Localization.Get("lb_msg_event_reward"), Localization.Get("lb_mail_reward_title"),
             ItemUtils.GetItemName(info.nRewardType), info.nRewardAmount);
            }
            else if (_nMailType == 37)
            {
                SetRewardType(_nRewardType);
                msg = String.Format(Localization.Get("lb_msg_event_reward"), Localization.Get("lb_mail_lottery_reward_title"),
                    ItemUtils.GetItemName(info.nRewardType), info.nRewardAmount);
            }
            else if (_nMailType == 38)
            {
                SetRewardType(_nRewardType);
                msg = String.Format(Localization.Get("lb_msg_event_reward"), Localization.Get("lb_mail_mapreward_title"),
                   ItemUtils.GetItemName(info.nRewardType), info.nRewardAmount);
            }
            else if (_nMailType == 41)
            {
                SetRewardType(_nRewardType);
                msg = String.Format(Localization.Get("lb_msg_event_reward"), Localization.Get("lb_mail_daily_level"),
                   ItemUtils.GetItemName(info.nRewardType), info.nRewardAmount);
            }

            _message.text = msg;
        }
        else
        {
            // Player mails: the photo replaces the icon, and the nick is cut to 7 by CutUotStr
            // before the photo download starts.
            _iconImage.gameObject.SetActive(false);
            _photo.gameObject.SetActive(true);

            _nick.text = SettingPopup.CutUotStr(info.playerName, 7);
            setPhoto(info.playerIconUrl, info.playerNum.ToString());

            string msg = string.Empty;

            // Each of these player mail types shows one fixed localized line; any other type
            // leaves the message empty.
            if (_nMailType == 1)
            {
                msg = Localization.Get("lb_msg_desc_rec_heart");
            }
            else if (_nMailType == 2)
            {
                msg = Localization.Get("lb_msg_desc_req_heart");
            }
            else if(_nMailType == 22)
            {
                msg = Localization.Get("lb_00018");
            }
            else if (_nMailType == 3)
            {
                msg = Localization.Get("lb_msg_desc_rec_item");
            }
            else if (_nMailType == 24)
            {
                _isGift = isGift;

                if (isGift)
                {
                    SetRewardType(_nRewardType);
                    msg = String.Format(Localization.Get("lb_msg_event_reward"), Localization.Get("lb_event_system"), ItemUtils.GetItemName(info.nRewardType), info.nRewardAmount);
                }
                else
                {
                    isRead = info.isRead;

                    if (info.isRead)
                    {
                        SetRewardType((int)CommonRewardType.MC_MAIL_READ);
                    }
                    else
                    {
                        SetRewardType((int)CommonRewardType.MC_MAIL_CLOSED);
                    }
                    
                    string ms = info.msgContains;

                    if (!string.IsNullOrEmpty(ms))
                    {
                        if (ms.Length > 24)
                        {
                            ms = ms.Substring(0, 24);
                        }
                    }

                    msg = ms;

                    _msgContains = info.msgContains;

                    DateTime today = new DateTime(DateTime.Now.Ticks);
                    _dateTime = today.ToString("yyyy-MM-dd HH:mm");
                }
            }
            else if (_nMailType == 39)
            {
                msg = Localization.Get("lb_msg_desc_req_stageunlock");
            }
            Logger.Log("SetInfo2 messageDesc = " + msg + " nick = " + _nick);
            _message.text = msg;
        }


        // The countdown is hidden only for gifts that are not from a friend.
        if (!isGift || isFromFriend)
        {
            _remainTime.parent.gameObject.SetActive(true);
            _remainTime.text = string.Empty;

            string remainTime = string.Empty;

            // remainTime is in milliseconds. 90,000,000 ms (1 day 1 hour) uses the day-hour
            // format, 5,400,000 ms (1 h 30 m) uses hour-minute, and 125,000 ms (2 m 5 s) uses
            // minute-second; anything else, including zero, shows 0 and 0.
            System.TimeSpan timeSpan = System.TimeSpan.FromMilliseconds(info.remainTime);

            if (timeSpan.Days > 0)
            {
                remainTime = string.Format(Localization.Get("lb_msg_date_dh"), timeSpan.Days.ToString(), timeSpan.Hours.ToString());
            }
            else if (timeSpan.Days <= 0 && timeSpan.Hours > 0)
            {
                remainTime = string.Format(Localization.Get("lb_msg_date_hm"), timeSpan.Hours.ToString(), timeSpan.Minutes.ToString());
            }
            else if (timeSpan.Days <= 0 && timeSpan.Hours <= 0 && timeSpan.Seconds > 0)
            {
                remainTime = string.Format(Localization.Get("lb_msg_date_ms"), timeSpan.Minutes.ToString(), timeSpan.Seconds.ToString());
            }
            else
            {
                remainTime = string.Format(Localization.Get("lb_msg_date_ms"), "0", "0");
            }
            
            _remainTime.text = remainTime;
        }
        else
        {
            _remainTime.parent.gameObject.SetActive(false);
            _remainTime.text = string.Empty;
        }

        // Runs last because it reads the mail type, reward type and popup that were just stored.
        SetButtonType(_nMailType, isGift);
    }

    /// <summary>
    /// Shows only the mail ID and clears the URL, so no photo download starts on enable.
    /// </summary>
    public void SetInfo(long mailID)
    {
        _message.text = mailID.ToString();
        _photoUrl = string.Empty;
    }
    /// <summary>
    /// Same as above, but shows the row's list Index instead of a mail ID.
    /// </summary>
    public void SetInfo()
    {
        _message.text = Index.ToString();
        _photoUrl = string.Empty;
    }

    /// <summary>
    /// Puts the admin texture on the photo sprite only when both are assigned.
    /// </summary>
    void SetAdminTexture()
    {
        if (_photo && _adminTexture)
        {
            _photo.mainTexture = _adminTexture;
        }
    }

    /// <summary>
    /// The list test reads the stored _nMailType, while the switch uses the type argument. The
    /// heart and plus objects and the label position are reset first so a reused row does not keep
    /// the previous layout.
    /// </summary>
    public void SetButtonType(int type, bool isGift)
    {
        _hpObject.SetActive(false);
        _movePlusObject.SetActive(false);

        _buttonLabel.transform.localPosition = new Vector3(0f, 1f, 0f);

        if (_nMailType == 5 || _nMailType == 7 || _nMailType == 6 || _nMailType == 8 || _nMailType == 11 || _nMailType == 12 || _nMailType == 13 || _nMailType == 15 || _nMailType == 14 || _nMailType == 16 || _nMailType == 9 || _nMailType == 17 || _nMailType == 18 || _nMailType == 19 || _nMailType == 20 || _nMailType == 21 || _nMailType == 23 || _nMailType == 32 || _nMailType == 24 || _nMailType == 25 || _nMailType == 26 || _nMailType == 33 || _nMailType == 34 || _nMailType == 35 || _nMailType == 36 || _nMailType == 37 || _nMailType == 38 || _nMailType == 41)
        {
            // Type 9 and non-gift type 24 get a view label; heart, coin, friend-coin and
            // free-heart rewards get one accept label; any other reward gets the other accept
            // title.
            if (_nMailType == 9 || ( _nMailType == 24 && !isGift))
            {
                _buttonLabel.text = Localization.Get("lb_msg_view");
            }
            else if(_nRewardType == (int)CommonRewardType.CRT_HEART || _nRewardType == (int)CommonRewardType.CRT_COIN || _nRewardType == (int)CommonRewardType.CRT_FRIEND_COIN || _nRewardType == (int)CommonRewardType.MC_FREE_HEART)
            {
                _buttonLabel.text = Localization.Get("lb_msg_accept");
            }
            else
            {
                _buttonLabel.text = Localization.Get("lb_mail_accept_title");
            }
            _message.transform.localPosition = new Vector3(0f, 3f, 0f);
        }
        else
        {
            // Player mails move the message lower; a mail type with no case below leaves the label
            // text unchanged.
            _message.transform.localPosition = new Vector3(0f, -14f, 0f);

            switch ((MailType)type)
            {
                case MailType.MT_HEART:
                    // When the popup's heart count has reached its maximum, for example 30 of 30,
                    // the gray button replaces the accept button.
                    if (_messagePopup._curHeart >= _messagePopup._maxNum)
                    {
                        _acceptGrayBtn.SetActive(true);
                        _acceptBtn.gameObject.SetActive(false);
                    }
                    else
                    {
                        _acceptGrayBtn.SetActive(false);
                        _acceptBtn.gameObject.SetActive(true);
                    }

                    _hpObject.SetActive(true);
                    _hpObject.transform.localPosition = new Vector3(-76f, 2f, 0f);
                    _buttonLabel.transform.localPosition = new Vector3(0f, 2f, 0f);
                    _buttonLabel.text = Localization.Get("lb_msg_accept");
                    break;
                case MailType.MT_HEART_REQ:
                    _buttonLabel.text = Localization.Get("lb_msg_send");
                    break;
                case MailType.MT_FRIEND_REQUEST:
                    _buttonLabel.text = Localization.Get("lb_00019");
                    break;
                case MailType.MT_GAMEITEM:
                    _movePlusObject.SetActive(true);
                    _movePlusObject.transform.localPosition = new Vector3(1f, 13f, 0f);

                    _buttonLabel.transform.localPosition = new Vector3(0f, -12f, 0f);
                    _buttonLabel.text = Localization.Get("lb_msg_accept");
                    break;

                case MailType.MT_STAGE_OPEN:
                    _buttonLabel.text = Localization.Get("lb_msg_help");
                    break;
            }
        }
    }

    /// <summary>
    /// Called by name through Invoke one second after a click, so renaming it breaks the re-enable.
    /// </summary>
    public void EnableButton()
    {
        Logger.Log("EnableButton");
        _acceptBtn.isEnabled = true;
    }

    /// <summary>
    /// The gray button only shows a localized tip; nothing is sent.
    /// </summary>
    public void OnGrayTipsButtonClicked()
    {
        LPCommonShowItems.instance.SetInfo(Localization.Get("lb_00014"));
    }

    public void OnMessageAcceptButtonClicked()
    {
        if (_acceptBtn.isEnabled == false)
        {
            return;
        }

        // When the offline check returns true, any running tutorial is ended and nothing is sent.
        if (NetworkProxy.CheckOfflineAndShowHint("offline_need_network"))
        {
            if (TutorialManager.instance.isOnGoing)
            {
                TutorialManager.instance.control.GameTutorialEnd(false, true);
            }
            return;
        }

        // Disabling for one second drops repeated taps; the early return above relies on this
        // flag.
        _acceptBtn.isEnabled = false;
        Invoke("EnableButton", 1f);

        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);

        Logger.Log("OnMessageAcceptButtonClicked:  Index = " + Index + " _nRewardCoin = " + _nRewardCoin);

        // Accepting a received heart raises the popup's count, clamped at the maximum: with a
        // maximum of 30, 30 stays 30.
        if (_nMailType == 1)
        {
            _messagePopup._curHeart++;

            if (_messagePopup._curHeart >= _messagePopup._maxNum)
            {
                _messagePopup._curHeart = _messagePopup._maxNum;
            }

            _messagePopup.SetFriendSendHeartLimit(_messagePopup._curHeart);
        }

        // Type 22 opens the partner popup and then falls through to the reward-type chain at the
        // end, which also sends a receive request.
        if (_nMailType == 22)
        {
            if (LobbyUIControl.instance)
            {
                PopupManager.instance.HidePopup<DayTaskPop>(false, false);
                PartnerPopup partner = PopupManager.instance.ShowPopup<PartnerPopup>(null, 0f, false, false);
                partner.InitPopup(false);
            }
        }

        // Sends the promotion request with this mail's ID as the sequence, and defers the receive
        // request to RubySalePopup's _nextAction. That deferred request is built directly here,
        // without the waiting-for-response check that RequestReceivePresentInMailBox applies.
        if (_nMailType == 9)
        {
            REQ_RubyPromotionPopup req = new REQ_RubyPromotionPopup();
            req.userNo = LPCommon.instance.user._number;
            req.promotionPopupType = 1;
            req.messageSequence = _nMailID;
            NetworkController.instance.HttpAsyncCall(req, true, false, -1L, "rest/");

            RubySalePopup pop = PopupManager.instance.GetPopup<RubySalePopup>();
            pop._nextAction = () =>
            {
                REQ_V1_ReceivePresentInMailBox request = new REQ_V1_ReceivePresentInMailBox();
                request.nUserNo = LPCommon.instance.user._number;
                request.nMailIndex = (uint)Index;
                request.nMailID = (int)_nMailID;
                NetworkController.instance.HttpAsyncCall(request, true, false, -1L, "rest/");
            };
        }
        else if (_nMailType == 17)
        {
            RequestReceivePresentInMailBox();
        }
        else if (_nMailType == 24)
        {
            // A body that starts with "http" is opened in the browser, and no request is sent.
            if (!string.IsNullOrEmpty(_msgContains) && _msgContains.StartsWith("http"))
            {
                Application.OpenURL(_msgContains);
                return;
            }
            // Publishes the gift flag globally before any request is sent.
            LPCommon._isGift = _isGift;
            if (_isGift)
            {
                if (_nRewardType == (int)CommonRewardType.CRT_HEART)
                {
                    RequestReceivePresentInMailBox();
                }
                else if (_nRewardType == (int)CommonRewardType.CRT_COIN)
                {
                    RequestReceivePresentInMailBox();
                }
                else if (_nRewardType == (int)CommonRewardType.CRT_FRIEND_COIN)
                {
                    RequestReceivePresentInMailBox();
                }
                else if (_nRewardType == (int)CommonRewardType.MC_FREE_HEART)
                {
                    RequestReceivePresentInMailBox();
                }
                else
                {
                    RequestReceivePresentInMailBox();
                }
                
            }
            else
            {
                // The icon flips to read right away. Only the first open sends the receive request
                // and a message-list refresh; later opens just show the dialog with the full body
                // and date text.
                SetRewardType((int)CommonRewardType.MC_MAIL_READ);

                if (!isRead)
                {
                    RequestReceivePresentInMailBox();

                    REQ_V220_MessageList req = new REQ_V220_MessageList();
                    NetworkController.instance.HttpAsyncCall(req, true, false, -1L, "rest/");
                }
                isRead = true;

                LPMailDialog mailInfo = PopupManager.instance.GetPopup<LPMailDialog>();
                mailInfo.SetData(_msgContains, _dateTime);
                // The callback given to ShowPopup calls SetInfo(null, null) on the dialog.
                mailInfo.ShowPopup(() =>
                {
                    mailInfo.SetInfo(null, null);
                }, 0.1f, false, false);
            }

        }
        else if (_nRewardType == (int)CommonRewardType.CRT_HEART)
        {
            RequestReceivePresentInMailBox();
        }
        else if (_nRewardType == (int)CommonRewardType.CRT_COIN)
        {
            RequestReceivePresentInMailBox();
        }
        else if (_nRewardType == (int)CommonRewardType.CRT_FRIEND_COIN)
        {
            RequestReceivePresentInMailBox();
        }
        else if (_nRewardType == (int)CommonRewardType.MC_FREE_HEART)
        {
            RequestReceivePresentInMailBox();
        }
        else
        {
            RequestReceivePresentInMailBox();
        }
    }

    /// <summary>
    /// Dropped, not queued, while another response is pending; the button still re-enables after
    /// one second. The request carries the user number, the row Index as mail index and the mail ID
    /// cast to int.
    /// </summary>
    private void RequestReceivePresentInMailBox()
    {
        if (NetworkController.isWaitingForResponse)
        {
            return;
        }

        REQ_V1_ReceivePresentInMailBox request = new REQ_V1_ReceivePresentInMailBox();
        request.nUserNo = LPCommon.instance.user._number;
        request.nMailIndex = (uint)Index;
        request.nMailID = (int)_nMailID;
        NetworkController.instance.HttpAsyncCall(request, true, false, -1L, "rest/");
    }
}
