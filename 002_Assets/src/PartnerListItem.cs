/*
 * Drives one row of the friend list. SetInfo fills the row from a RES_GetFriendListData, and its
 * buttons send ask-for-heart, give-heart and delete requests for the stored friendNo. The ask and
 * give buttons are disabled as soon as a request is sent. PartnerListPanel later records the same
 * state in its data, so a row refilled by SetInfo shows it too. SetDefaultTexture frees the last
 * photo texture, DownloadPhoto fetches friendSprite, and OnDisable cancels a download that is
 * still running.
 */
using System;
using UnityEngine;
using RENVIVIA;

public class PartnerListItem : LPUIListItem
{
	public const int MadelGrade = 3;

	public string friendSprite
	{
		get;
		private set;
	}

	public string friendName
	{
		get;
		private set;
	}

	public string friendID
	{
		get;
		private set;
	}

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

	public GameObject medalGrade1;

	public GameObject medalGrade2;

	public GameObject medalGrade3;

	public GameObject normalGrade;

	[SerializeField]
	private UILabel _normalGradeLabel;

	public UILabel nameLabel;

	public UILabel levelLabel;

	public UIButton aflBtn;

	[SerializeField]
	private UIButton sendButton;

	public UISprite photo;

	[SerializeField]
	private UITexture _photoURL;

	/// <summary>
	/// _buttonTitles needs at least four entries. Entries 0 and 1 are the send-button titles for
	/// enabled and disabled; entries 2 and 3 are the ask-button titles.
	/// </summary>
	[SerializeField]
	private GameObject[] _buttonTitles;

	public UISprite isMineSprite;

	private void OnDestroy()
	{
		medalGrade1 = null;
		medalGrade2 = null;
		medalGrade3 = null;
		normalGrade = null;
		_normalGradeLabel = null;
		nameLabel = null;
		levelLabel = null;
		aflBtn = null;
		sendButton = null;
		photo = null;
		_photoURL = null;
		_buttonTitles = null;
		isMineSprite = null;
		friendSprite = null;
		friendName = null;
		friendID = null;
		friend_MID = null;
	}

	public void OnAskForLoveClick()
	{
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
		if (!NetworkProxy.CheckOfflineAndShowHint("offline_need_network"))
		{
			REQ_AskForHeart rEQ = new REQ_AskForHeart();
			rEQ.userNo = LPCommon.instance.user._number;
			rEQ.friendNo = friendNo;
			NetworkController.instance.HttpAsyncCall(rEQ);
			// The button is disabled before the reply arrives, so this row stops offering the
			// request right away.
			SetBtnState(value: false);
		}
	}

	public void SetInfo(RES_GetFriendListData data)
	{
		friendName = data.name;
		friendSprite = data.iconUrl;
		friendNo = data.number;
		friend_MID = data.mid;
		// A row for the player's own entry hides both action buttons and shows isMineSprite
		// instead.
		bool flag = LPCommon.instance.user._number.Equals(data.number);
		aflBtn.gameObject.SetActive(!flag);
		sendButton.gameObject.SetActive(!flag);
		isMineSprite.gameObject.SetActive(flag);
		int rank = data.rank;
		// All four rank markers are cleared first because SetInfo may run on a row that already
		// shows another entry. Ranks 1 to 3 get a medal; any other value, including 0 or a
		// negative, shows the number in _normalGradeLabel.
		medalGrade1.SetActive(value: false);
		medalGrade2.SetActive(value: false);
		medalGrade3.SetActive(value: false);
		normalGrade.SetActive(value: false);
		if (rank == 1)
		{
			medalGrade1.SetActive(value: true);
		}
		else if (rank == 2)
		{
			medalGrade2.SetActive(value: true);
		}
		else if (rank == 3)
		{
			medalGrade3.SetActive(value: true);
		}
		else
		{
			normalGrade.SetActive(value: true);
			_normalGradeLabel.text = rank.ToString();
		}
		int maxLevel = data.maxLevel;
		levelLabel.text = string.Format(Localization.Get("lb_stage_number"), maxLevel);
		nameLabel.text = SettingPopup.CutUotStr(data.name, 5);
		aflBtn.isEnabled = !data.isReqHeart;
		// Clearing the old texture before DownloadPhoto keeps the previous entry's photo off this
		// row.
		SetDefaultTexture();
		DownloadPhoto();
		showBtnLable();
		// isReqHeart or isSendHeart being true means that request was already made, so each one
		// maps to a disabled button.
		SetBtnState(!data.isReqHeart);
		SetSendBtnState(!data.isSendHeart);
	}

	public void SetBtnState(bool value)
	{
		aflBtn.isEnabled = value;
		showBtnLable();
		if (value)
		{
			_buttonTitles[2].SetActive(value: true);
			_buttonTitles[3].SetActive(value: false);
		}
		else
		{
			_buttonTitles[2].SetActive(value: false);
			_buttonTitles[3].SetActive(value: true);
		}
	}

	public void SetSendBtnState(bool value)
	{
		sendButton.isEnabled = value;
		if (value)
		{
			_buttonTitles[0].SetActive(value: true);
			_buttonTitles[1].SetActive(value: false);
		}
		else
		{
			_buttonTitles[0].SetActive(value: false);
			_buttonTitles[1].SetActive(value: true);
		}
	}

	public void OnFriendBtnClick()
	{
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
		LPCommonFriendInfo.OnInfoShow(friendSprite, friendName, friendNo);
	}

	private void showBtnLable()
	{
	}

	public void DeleteFriend()
	{
		string msg = string.Format(Localization.Get("lb_removebuddy"), nameLabel.text);
		// The delete request goes out only after the player confirms the dialog. The dialog shows
		// the name as already cut for nameLabel.
		LPCommonDialog.ShowYesNo(msg, delegate
		{
			ReqDeleteFriend();
		});
	}

	public void ReqDeleteFriend()
	{
		Logger.Log("ReqDeleteFriend");
		if (!NetworkProxy.CheckOfflineAndShowHint("offline_need_network"))
		{
			REQ_V220_AddFriend rEQ_V220_AddFriend = new REQ_V220_AddFriend();
			rEQ_V220_AddFriend.friendNo = friendNo;
			rEQ_V220_AddFriend.userNo = LPCommon.instance.user._number;
			// Deletion is sent as REQ_V220_AddFriend with operateType 4.
			// PartnerListPanel.DeleteFriendOver matches a RES_V220_AddFriend by friendNo and
			// removes the row.
			rEQ_V220_AddFriend.operateType = 4;
			NetworkController.instance.HttpAsyncCall(rEQ_V220_AddFriend);
		}
	}

	public void SendHeart()
	{
		if (!NetworkProxy.CheckOfflineAndShowHint("offline_need_network"))
		{
			REQ_GiveHeart rEQ_GiveHeart = new REQ_GiveHeart();
			rEQ_GiveHeart.friendNo = friendNo;
			rEQ_GiveHeart.userNo = LPCommon.instance.user._number;
			NetworkController.instance.HttpAsyncCall(rEQ_GiveHeart);
			SetSendBtnState(value: false);
		}
	}

	private void OnDisable()
	{
		if (Application.isPlaying)
		{
			SetDefaultTexture();
			// friendSprite is the icon URL set in SetInfo, so nothing is cancelled for a row that
			// never had one.
			if (!string.IsNullOrEmpty(friendSprite) && DownLoadUrl.instance)
			{
				DownLoadUrl.instance.CancelDownload(friendSprite, _photoURL);
			}
		}
	}

	private void OnEnable()
	{
		DownloadPhoto();
	}

	public void DownloadPhoto()
	{
		if (!string.IsNullOrEmpty(friendSprite))
		{
			SettingPopup.DownloadPhoto(photo, _photoURL, friendSprite, friendNo);
		}
	}

	public void SetDefaultTexture()
	{
		if (!MUtilUnity.IsNullOrDestroyed(_photoURL.mainTexture))
		{
			Texture mainTexture = _photoURL.mainTexture;
			if ((bool)mainTexture)
			{
				UnityEngine.Object.DestroyImmediate(mainTexture, allowDestroyingAssets: true);
				_photoURL.mainTexture = null;
			}
		}
		if ((bool)photo)
		{
			photo.gameObject.SetActive(value: true);
		}
	}
}
