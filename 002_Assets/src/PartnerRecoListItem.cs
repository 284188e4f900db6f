/*
 * Drives one row of the recommended-friends list. SetInfo stores the RES_RecommonedFriendData in
 * _data and fills the labels, photo and add button. The buttons send a friend request or open the
 * friend info view from that data. DownloadPhoto, OnDisable and OnFriendBtnClick all read _data,
 * so a row does nothing with its photo until SetInfo has run.
 */
using System;
using UnityEngine;

public class PartnerRecoListItem : LPUIListItem
{
	[SerializeField]
	private UITexture _photoURL;

	public UILabel nameLabel;

	public UILabel levelLabel;

	public UIButton addBtn;

	public UILabel _btnLabel;

	public GameObject _btnImageLabel;

	public UISprite _btnBg;

	private RES_RecommonedFriendData _data;

	public long friendNo
	{
		private get;
		set;
	}

	public string friend_MID
	{
		private get;
		set;
	}

	public UISprite photo;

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

	public long friendID
	{
		get;
		private set;
	}

	private void OnDestroy()
	{
		_photoURL = null;
		nameLabel = null;
		levelLabel = null;
		addBtn = null;
		friend_MID = null;
		_btnLabel = null;
		_btnImageLabel = null;
		_data = null;
		photo = null;
		friendSprite = null;
		friendName = null;
		_btnBg = null;
	}

	public void OnAddPartnerHandler()
	{
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
		if (NetworkProxy.CheckOfflineAndShowHint("offline_need_network"))
		{
			return;
		}
		REQ_SendAddFriend rEQ_SendAddFriend = new REQ_SendAddFriend();
		rEQ_SendAddFriend.userNo = LPCommon.instance.user._number;
		rEQ_SendAddFriend.friendNo = friendNo;
		// This handler leaves the add button as it is; only SetBtnState changes the button's
		// state.
		NetworkController.instance.HttpAsyncCall(rEQ_SendAddFriend);
		string text = friend_MID;
		Logger.Log("PartnerRecoListItem Friend_MTD : " + text);
	}

	public void SetInfo(RES_RecommonedFriendData data)
	{
		_data = data;
		friendNo = data.number;
		friend_MID = data.mid;
		int maxLevel = data.maxLevel;
		levelLabel.text = string.Format(Localization.Get("lb_stage_number"), maxLevel);
		nameLabel.text = SettingPopup.CutUotStr(data.name, 5);
		SetDefaultTexture();
		DownloadPhoto();
		// isSendAddReq being true means a request was already sent, so the button is shown
		// disabled.
		SetBtnState(!data.isSendAddReq);
	}

	public void SetBtnState(bool value)
	{
		addBtn.isEnabled = value;
		// An enabled button shows _btnImageLabel and one background sprite; a disabled button
		// shows _btnLabel and the other background sprite.
		_btnImageLabel.SetActive(addBtn.isEnabled);
		_btnLabel.gameObject.SetActive(!addBtn.isEnabled);
		if (!addBtn.isEnabled)
		{
			_btnBg.spriteName = "anniuhuisexiao";
		}
		else
		{
			_btnBg.spriteName = "huangsexiao";
		}
	}

	public void OnFriendBtnClick()
	{
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
		if (!NetworkProxy.CheckOfflineAndShowHint("offline_need_network"))
		{
			// friendName, friendID and friendSprite are filled from _data only when the info view
			// is opened; until then they are unset.
			friendName = _data.name;
			friendID = _data.number;
			friendSprite = _data.iconUrl;
			LPCommonFriendInfo.OnInfoShow(friendSprite, friendName, friendID);
		}
	}

	private void OnDisable()
	{
		if (Application.isPlaying)
		{
			SetDefaultTexture();
			// _data is null before SetInfo, so a row that was never filled cancels nothing.
			if (_data != null && !string.IsNullOrEmpty(_data.iconUrl) && DownLoadUrl.instance)
			{
				DownLoadUrl.instance.CancelDownload(_data.iconUrl, _photoURL);
			}
		}
	}

	private void OnEnable()
	{
		DownloadPhoto();
	}

	public void DownloadPhoto()
	{
		if (_data != null && !string.IsNullOrEmpty(_data.iconUrl))
		{
			SettingPopup.DownloadPhoto(photo, _photoURL, _data.iconUrl, friendNo);
		}
	}

	public void SetDefaultTexture()
	{
		// Frees the texture currently on _photoURL and shows the photo sprite again, so a row
		// reused for another entry doesn't keep the old picture.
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
