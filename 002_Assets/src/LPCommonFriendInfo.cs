/*
 * Shows another player's profile popup and lets the local user send a heart, ask for a heart or
 * remove the player as a friend. OnInfoShow and OnReqPlayerInfo only send an HTTP request; SetInfo
 * takes the response, stores it in _dataInfo, and UpdateUserInfo then shows the popup and fills
 * labels, button states and the achievement list. The heart and delete actions all read _dataInfo,
 * so SetInfo must have run first; they return early for non-friends, and the network calls also
 * return when offline. The avatar texture is released and any pending download cancelled whenever
 * the popup is disabled.
 */
using UnityEngine;
using System;
using RENVIVIA;

public class LPCommonFriendInfo : LPCommonPopup
{
    private static LPCommonFriendInfo _instance;
    public GameObject _closeBtn;
    public UILabel _nameLabel;
    public UILabel _idLabel;
    [SerializeField]
    private UILabel _levelLabel;
    public UISprite _friendImage;
    [SerializeField]
    private UILabel _goldCount;

    [SerializeField]
    private UIButton _sendBtn;
    [SerializeField]
    private UIButton _inivateBtn;
    [SerializeField]
    private UISprite _sendIcon;
    [SerializeField]
    private UISprite _inivateIcon;

    [SerializeField]
    private GameObject _buttonContainer;
    public UIDraggablePanel2 _dragPanel;
    [SerializeField]
    private GameObject[] _buttonTitles;
    public UISprite btnBg1;
    public UISprite btnBg2;

    [SerializeField]
    private UITexture _iconUrl;

    /// <summary>
    /// Starting local position of the achievement list, captured in Awake and restored in each
    /// UpdateUserInfo so scrolling done for one player does not carry over to the next.
    /// </summary>
    private Vector3 _dragPanelPos;

    /// <summary>
    /// Null until the first SetInfo; DownloadPhoto and OnDisable test it for null before use.
    /// </summary>
    private RES_ShowUserInfo _dataInfo = null;

    private Action _deny;

    public static LPCommonFriendInfo instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = PopupManager.instance.GetPopup<LPCommonFriendInfo>();	
            }
            
            return _instance;
        }
    }

	public override void OnDestroy ()
	{
        base.OnDestroy();
        _buttonContainer = null;
		_closeBtn = null;
		_nameLabel = null;
		_idLabel = null;
		_levelLabel = null;
		_friendImage = null;
		_goldCount = null;
		_sendBtn = null;
		_inivateIcon = null;
        _sendIcon = null;
		_inivateIcon = null;
		_dragPanel = null;
		_buttonTitles = null;
		_iconUrl = null;
		_dataInfo = null;
	}

    public override void Awake()
    {
        // Taken before base.Awake so the position is the one set in the scene.
        _dragPanelPos = _dragPanel.transform.localPosition;
        base.Awake();
    }

    void Start()
    {
    }


    /// <summary>
    /// The popup is not shown here; it appears only when UpdateUserInfo runs on the profile passed
    /// to SetInfo.
    /// </summary>
    public void OnReqPlayerInfo(long playerID)
    {
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);

        if (NetworkProxy.CheckOfflineAndShowHint("offline_need_network"))
        {
            return;
        }

        REQ_ShowUserInfo req = new REQ_ShowUserInfo();
        // userNo is the local user and playerNo the player being viewed.
        req.userNo = LPCommon.instance.user._number;
        req.playerNo = playerID;
        
        NetworkController.instance.HttpAsyncCall(req);
    }

    public void SetInfo(RES_ShowUserInfo msg)
    {
        _dataInfo = msg;
        UpdateUserInfo();
    }

    private void UpdateUserInfo()
    {
        // Shows the popup first, then clears the previous avatar and starts the download for the
        // new one.
        PopupManager.instance.ShowPopup(this);
        SetDefaultTexture();
        DownloadPhoto();

        _nameLabel.text = SettingPopup.CutUotStr(_dataInfo.playerName, 5);
        _idLabel.text = Tools.XorUserNo(_dataInfo.playerNo); 

        _levelLabel.text = _dataInfo.maxLevel.ToString();

        // Action buttons appear only for friends.
        if (_dataInfo.isFriend)
        {
            _buttonContainer.SetActive(true);
        }
        else
        {
            _buttonContainer.SetActive(false);
        }

        // 自己看自己， 隐藏按钮
        bool isSelf = LPCommon.instance.user._number.Equals(_dataInfo.playerNo);
        // Viewing one's own profile hides the buttons even when isFriend is true, since the local
        // number equals playerNo.
        if (isSelf)
        {
            _buttonContainer.SetActive(false);
        }
   

        _goldCount.text = _dataInfo.goldCount.ToString(); 

        // Puts the popup back at its parent's origin.
        gameObject.transform.localPosition = Vector3.zero;

        // 发送爱心状态
        SetSendBtnState(!_dataInfo.isSendHeart);

        // 邀请爱心状态
        SetIniviteBtnState(!_dataInfo.isReqHeart);

        // The list panel is drawn one depth above this popup's panel so it renders over it.
        _dragPanel.panel.depth = panel.depth + 1;

        // Position and clip offset are reset before Init and ResetPosition so a new list starts at
        // its initial scroll state.
        _dragPanel.transform.localPosition = _dragPanelPos;
        _dragPanel.panel.clipOffset = new Vector2(0, 0);

        // The fill callback casts each item to FriendAchievementItem and indexes achievementList
        // directly with the given index.
        _dragPanel.Init(
            _dataInfo.achievementList.Count, 
            delegate(LPUIListItem item, int index) {  
                FriendAchievementItem cell = (FriendAchievementItem)item;
                cell.SetInfo(_dataInfo.achievementList[index]);  
            }, 
           null
        );

        _dragPanel.ResetPosition();
    }

    /// <summary>
    /// true means a heart can still be sent: button enabled, normal icon, title 0 shown and title 1
    /// hidden; false disables it and swaps to the "_d" icon and title 1. _buttonTitles must hold at
    /// least four entries, and the background is resized to 152 by 60 in both cases.
    /// </summary>
    private void SetSendBtnState(bool value)
    {
        _sendBtn.isEnabled = value;
        if (value)
        {
            _sendIcon.spriteName = "icon_send_heart";
            _buttonTitles[0].SetActive(true);
            _buttonTitles[1].SetActive(false);

            btnBg1.spriteName = "anniuhuangse";
        }
        else
        {
            _sendIcon.spriteName = "icon_send_heart_d";  
            _buttonTitles[0].SetActive(false);
            _buttonTitles[1].SetActive(true);

            btnBg1.spriteName = "anniuhuise";
        }

        btnBg1.SetDimensions(152, 60);
    }

    /// <summary>
    /// Same pattern as SetSendBtnState for the ask-for-heart button, using titles 2 and 3 and
    /// btnBg2.
    /// </summary>
    private void SetIniviteBtnState(bool value)
    {
        _inivateBtn.isEnabled = value;
        if (value)
        {
            _inivateIcon.spriteName = "icon_inivate_heart";
            _buttonTitles[2].SetActive(true);
            _buttonTitles[3].SetActive(false);

            btnBg2.spriteName = "anniuhuangse";
        }
        else
        {
            _inivateIcon.spriteName = "icon_inivate_heart_d";
            _buttonTitles[2].SetActive(false);
            _buttonTitles[3].SetActive(true);

            btnBg2.spriteName = "anniuhuise";
        }

        btnBg2.SetDimensions(152, 60);
    }

    public bool IsShow()
    {
        return PopupManager.instance.IsPopupShown(this);
    }

    /// <summary>
    /// Marks the heart as sent in _dataInfo as well as on the button, so redrawing from the same
    /// data keeps the button disabled.
    /// </summary>
    public void  OnReceiveSendMsg( RES_GiveHeart msg )
    {
        _dataInfo.isSendHeart = true;
        SetSendBtnState(false);
    }

    public void OnReceiveInivateMsg( RES_AskForHeart msg )
    {
        _dataInfo.isReqHeart = true;
        SetIniviteBtnState(false);
    }

    /// <summary>
    /// A confirmed delete simply closes the popup through OnDeny.
    /// </summary>
    public void OnReceiveDeleteMsg()
    {
        OnDeny();
    }


    /// <summary>
    /// Static entry point; it passes ID on to OnReqPlayerInfo on the singleton.
    /// </summary>
    public static void OnInfoShow(string spriteName, string Name, long ID)
    {
        instance.ShowInfo(spriteName, Name, ID);
    }

    private void ShowInfo(string spriteName, string Name, long ID)
    {
        OnReqPlayerInfo (ID);
    }

    public void OnDeny()
    {
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_CLOSE);

        PopupManager.instance.HidePopup(this);

        if( _deny != null )
            _deny();
    }

    // 请求删除好友
    public void DeleteFriend()
    {
        // Asks for confirmation with a yes/no dialog showing the displayed name; the delete
        // request is sent only on yes, and no does nothing more.
        if (!_dataInfo.isFriend)
        {
            return;
        }
        string msg = string.Format(Localization.Get("lb_removebuddy"), _nameLabel.text);
        LPCommonDialog.ShowYesNo(msg, () =>
        {
            ReqDeleteFriend();
        });
    }

    public void ReqDeleteFriend()
    {
        Logger.Log("ReqDeleteFriend");

        if (NetworkProxy.CheckOfflineAndShowHint("offline_need_network"))
        {
            return;
        }

        REQ_V220_AddFriend req = new REQ_V220_AddFriend();
        req.friendNo = _dataInfo.playerNo;
        req.userNo = LPCommon.instance.user._number;
        req.operateType = 4;

        NetworkController.instance.HttpAsyncCall(req);
    }

    // 发送爱心
    public void SendHeart()
    {
        if (!_dataInfo.isFriend)
        {
            return;
        }

        if (NetworkProxy.CheckOfflineAndShowHint("offline_need_network"))
        {
            return;
        }

        REQ_GiveHeart req = new REQ_GiveHeart();
        req.friendNo = _dataInfo.playerNo;
        req.userNo = LPCommon.instance.user._number;

        NetworkController.instance.HttpAsyncCall(req);
    }

    public void OnAskForLoveClick()
    {
        if (!_dataInfo.isFriend)
        {
            return;
        }

        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);

        if (NetworkProxy.CheckOfflineAndShowHint("offline_need_network"))
        {
            return;
        }
        REQ_AskForHeart req = new REQ_AskForHeart();
        req.userNo = LPCommon.instance.user._number;
        req.friendNo = _dataInfo.playerNo;
        NetworkController.instance.HttpAsyncCall(req);
    }

    /// <summary>
    /// Application.isPlaying keeps this from running when the component is disabled outside play
    /// mode.
    /// </summary>
    void OnDisable()
    {
        if (Application.isPlaying)
        {
            SetDefaultTexture();
            // With no data or an empty URL there is no download to cancel, but the texture has
            // already been released above.
            if (_dataInfo == null || _dataInfo.headIconUrl == string.Empty)
            {
                return;
            }

            // Skipped when DownLoadUrl.instance is null or destroyed, since Unity's bool
            // conversion is false for both.
            if (DownLoadUrl.instance)
            {
                DownLoadUrl.instance.CancelDownload(_dataInfo.headIconUrl, _iconUrl);
            }
        }
    }

    /// <summary>
    /// Restarts the avatar download when the popup is re-enabled; DownloadPhoto returns at once if
    /// no profile has been received.
    /// </summary>
    void OnEnable()
    {
        DownloadPhoto();
    }

    public void DownloadPhoto()
    {
        if (_dataInfo == null)
        {
            return;
        }

        SettingPopup.DownloadPhoto(_friendImage, _iconUrl, _dataInfo.headIconUrl,_dataInfo.playerNo);
    }

    public void SetDefaultTexture()
    {
        // Destroys the downloaded texture with assets allowed, clears the reference, then
        // re-activates the placeholder sprite _friendImage.
        if (!MUtilUnity.IsNullOrDestroyed(_iconUrl.mainTexture))
        {
            Texture _tx = _iconUrl.mainTexture;
            if (_tx)
            {
                DestroyImmediate(_tx, true);
                _iconUrl.mainTexture = null;
            }
        }

        if (_friendImage)
        {
            _friendImage.gameObject.SetActive(true);
        }
    }
}
