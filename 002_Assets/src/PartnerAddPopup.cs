/*
 * Lets the player look up another player by a typed number and send them a friend request.
 * OnSearchHandler checks the input and sends REQ_SearchFriend. OnReceiveSearchFriend stores the
 * returned friendNo and icon URL, swaps the input row for the result card and picks which controls
 * to show. OnAddPatnerHandler then sends REQ_SendAddFriend for that stored friendNo, and
 * OnReceiveSendAddFriend closes the popup. The icon URL in _headurl is read by DownloadPhoto and
 * by OnDisable, which cancels a pending download when the popup is hidden.
 */
using System;
using UnityEngine;

//Add Friend
public class PartnerAddPopup : LPCommonPopup
{
	public long friendNo
	{
		get;
		private set;
	}

	public string friend_MID
	{
		private get;
		set;
	}

	public UITexture _photoURL;

	public GameObject playerContainer;

	public UIInput inputTxt;

	public UILabel myIDLabel;

	public UIButton searchBtn;

	private string _headurl = string.Empty;

	public override void OnDestroy()
	{
		base.OnDestroy();
		_photoURL = null;
		playerContainer = null;
		inputTxt = null;
		myIDLabel = null;
		searchBtn = null;
		friend_MID = null;
		_headurl = null;
	}

	public override void Awake()
	{
		base.Awake();
		// The player's own number is shown through the same Tools.XorUserNo transform that
		// OnSearchHandler applies to typed input.
		myIDLabel.text = Tools.XorUserNo(LPCommon.instance.user._number);
	}

	public override void ShowPopup(Action completed = null, float completedDelay = 0f, bool needDayRefresh = false, bool ignoreAnim=false)
	{
		base.ShowPopup(completed, completedDelay, needDayRefresh, ignoreAnim);
		// A previous search result hides the input field and the search button, so they are shown
		// again here before Clear hides the result card and empties the field.
		inputTxt.gameObject.SetActive(true);
		searchBtn.gameObject.SetActive(true);
		Clear();
	}

	public void Clear()
	{
		playerContainer.SetActive(value: false);
		inputTxt.value = string.Empty;
	}

	public void OnSearchHandler()
	{
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
		string value = inputTxt.value;
		long inputNo;
		// Empty or non-numeric text, for example "12a", only shows a hint and sends nothing.
		if (string.IsNullOrEmpty(value) || !long.TryParse(value, out inputNo))
		{
			LPCommonShowItems.instance.SetInfo(Localization.Get("lb_shuruhaoyouid"));
			return;
		}
		REQ_SearchFriend rEQ_SearchFriend = new REQ_SearchFriend();
		rEQ_SearchFriend.userNo = LPCommon.instance.user._number;
		// The typed number goes through Tools.XorUserNo, and the result is parsed back to a long
		// before it is sent.
		rEQ_SearchFriend.friendNo = long.Parse(Tools.XorUserNo(inputNo));

		NetworkController.instance.HttpAsyncCall(rEQ_SearchFriend);
	}

	public void OnChangeInputID()
	{
	}

	public void OnAddPatnerHandler()
	{
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
		// The request is refused while LPCommon.instance.lastLevel is 1 or lower. friendNo is the
		// value stored by the last OnReceiveSearchFriend.
		if (LPCommon.instance.lastLevel <= 1)
		{
			LPCommonShowItems.instance.SetInfo(Localization.Get("lb_level_enough"));
			return;
		}
		REQ_SendAddFriend rEQ_SendAddFriend = new REQ_SendAddFriend();
		rEQ_SendAddFriend.userNo = LPCommon.instance.user._number;
		rEQ_SendAddFriend.friendNo = friendNo;
		NetworkController.instance.HttpAsyncCall(rEQ_SendAddFriend);
		string text = friend_MID;
		Logger.Log("PartnerAddPopup Friend_MTD : " + text);
	}

	public void OnShareIDHandler()
	{
	}

	public void OnReceiveSearchFriend(RES_SearchFriend msg)
	{
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
		playerContainer.SetActive(value: true);
		friendNo = msg.friendNo;
		friend_MID = msg.mid;
		inputTxt.gameObject.SetActive(value: false);
		searchBtn.gameObject.SetActive(value: false);
		playerContainer.transform.Find("name").GetComponent<UILabel>().text = SettingPopup.CutUotStr(msg.name, 4);
		playerContainer.transform.Find("level").GetComponent<UILabel>().text = string.Format(Localization.Get("lb_stage_number"), msg.friendCurrLevel);
		_headurl = msg.iconUrl;
		SetDefaultTexture();
		DownloadPhoto();
		// Searching for your own number shows the card with neither the description nor the add
		// button.
		if (friendNo == LPCommon.instance.user._number)
		{
			playerContainer.transform.Find("desc").gameObject.SetActive(value: false);
			playerContainer.transform.Find("add_button").gameObject.SetActive(value: false);
		}
		else if (msg.isFriend || msg.isSendAddFriendReq)
		{
			// An existing friend or an already sent request shows a status text in place of the
			// add button.
			playerContainer.transform.Find("desc").gameObject.SetActive(value: true);
			playerContainer.transform.Find("add_button").gameObject.SetActive(value: false);
			playerContainer.transform.Find("desc").GetComponent<UILabel>().text = Localization.Get(msg.isFriend ? "lb_yishihaoyou" : "lb_yifasonghaoyouqingqiu");
		}
		else
		{
			playerContainer.transform.Find("desc").gameObject.SetActive(value: false);
			playerContainer.transform.Find("add_button").gameObject.SetActive(value: true);
		}
	}

	public void OnReceiveSendAddFriend(RES_SendAddFriend msg)
	{
		OnClosePopupButtonClicked();
	}

	private void OnDisable()
	{
		if (Application.isPlaying)
		{
			SetDefaultTexture();
			// Only a non-empty URL can have a pending download to cancel, and DownLoadUrl.instance
			// is checked because it may already be gone.
			if (!string.IsNullOrEmpty(_headurl) && DownLoadUrl.instance)
			{
				DownLoadUrl.instance.CancelDownload(_headurl, _photoURL);
			}
		}
	}

	private void OnEnable()
	{
		DownloadPhoto();
	}

	public void DownloadPhoto()
	{
		// Before any search has returned, _headurl is empty, so OnEnable does nothing here.
		if (!string.IsNullOrEmpty(_headurl))
		{
			UISprite photo = playerContainer.transform.Find("photo").GetComponent<UISprite>();
			SettingPopup.DownloadPhoto(photo, _photoURL, _headurl, friendNo);
		}
	}

	public void SetDefaultTexture()
	{
		// Destroys the texture currently on _photoURL and shows the photo sprite again.
		// OnReceiveSearchFriend calls this before DownloadPhoto so a new result never shows the
		// previous player's picture.
		if (!MUtilUnity.IsNullOrDestroyed(_photoURL.mainTexture))
		{
			Texture mainTexture = _photoURL.mainTexture;
			if ((bool)mainTexture)
			{
				UnityEngine.Object.DestroyImmediate(mainTexture, allowDestroyingAssets: true);
				_photoURL.mainTexture = null;
			}
		}
		UISprite uISprite = playerContainer.transform.Find("photo").GetComponent<UISprite>();
		if ((bool)uISprite)
		{
			uISprite.gameObject.SetActive(value: true);
		}
	}
}
