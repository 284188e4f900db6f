/*
 * One row of the friend request list. SetInfo copies the request data into the label and
 * properties and starts the photo download. The accept and ignore buttons send REQ_V220_AddFriend
 * for this row's itemNo with operateType 0 and 2, the same codes the request panel's response
 * handler removes single rows for. OnDisable resets the texture and cancels a pending download,
 * and OnEnable starts the download again.
 */
using System;
using UnityEngine;

using String = System.String;

public class PartnerReqListItem : LPUIListItem
{
	public UILabel		nameLabel;
	public UISprite		photo;
	
	
	public long itemNo { get; private set; }

	public string friendSprite { get; private set; }
	public string friendName { get; private set; }
	public long friendID { get; private set; }
	public string friendMid { get; private set; }

	void OnDestroy()
	{
		nameLabel = null;
		photo = null;
		_photoURL = null;
		friendSprite = null;
		friendName = null;
		friendMid = null;
	}

	public void OnPassClick()
	{
		Logger.Log("LPCommon.instance. last level" + LPCommon.instance.lastLevel);
		// Accepting needs lastLevel above 1; otherwise only the localized hint is shown and no
		// request is sent.
		if (LPCommon.instance.lastLevel <= 1)
			LPCommonShowItems.instance.SetInfo(Localization.Get("lb_level_enough"));
		else
		{
			if (NetworkProxy.CheckOfflineAndShowHint("offline_need_network"))
			{
				return;
			}

			var req = new REQ_V220_AddFriend();
			req.userNo = LPCommon.instance.user._number;
			req.operateType = 0;
			req.friendNo = itemNo;
			NetworkController.instance.HttpAsyncCall(req	,
			                                        true,
			                                        false,
			                                        -1	,
			                                        "rest/");
		}
	}
	
	public void OnIgnoreClick()
	{
		if (NetworkProxy.CheckOfflineAndShowHint("offline_need_network"))
		{
			return;
		}
		
		var req = new REQ_V220_AddFriend();
		req.userNo = LPCommon.instance.user._number;
		req.operateType = 2;
		req.friendNo = itemNo;
		NetworkController.instance.HttpAsyncCall(req	,
		                                         true,
		                                         false,
		                                         -1	,
		                                         "rest/");
	}
	
	
	public void SetInfo(RES_FriendReqListData data)
	{
		itemNo = data.number;
		// Only the label gets the text from SettingPopup.CutUotStr with 5; the full name is kept
		// in friendName for the info popup.
		nameLabel.text = SettingPopup.CutUotStr(data.name, 5);
		friendName = data.name;
		friendID = data.number;		
		friendSprite = data.iconUrl;
		friendMid = data.mid;
		
		// Rows are rebound to new data, so the previous friend's texture is dropped before the new
		// download starts.
		SetDefaultTexture();
		
		DownloadPhoto();
	}
	
	public void OnFriendBtnClick()
	{
		LPCommonFriendInfo.OnInfoShow( friendSprite , friendName , friendID );
	}

	
	void OnDisable()
	{
		// The guard keeps edit-mode disables from destroying textures or touching the downloader.
		if (Application.isPlaying)
		{
			SetDefaultTexture();
			
			// With no icon URL there is nothing to cancel.
			if (String.IsNullOrEmpty(friendSprite))
				return;

			if (DownLoadUrl.instance)
				DownLoadUrl.instance.CancelDownload(friendSprite, _photoURL);
		}
	}

	void OnEnable()
	{
		DownloadPhoto();
	}

	#region Texture
	[SerializeField]
	private UITexture _photoURL;

	public void DownloadPhoto()
	{
		if (String.IsNullOrEmpty(friendSprite))
		{
			return;
		}
		
		SettingPopup.DownloadPhoto(photo, _photoURL, friendSprite, friendID);
		
	}
	
	public void SetDefaultTexture()
	{
		// The cast to object makes IsNullOrDestroyed look at the reference itself; the following
		// Unity != null check also treats a destroyed texture as absent.
		if (!((object)_photoURL.mainTexture).IsNullOrDestroyed())
		{
			Texture old = _photoURL.mainTexture;
			if (old != null)
			{
				// allowDestroyingAssets is true, so the texture is destroyed even if it is an
				// asset and not a runtime copy.
				DestroyImmediate(old, true);
				_photoURL.mainTexture = null;
			}
		}

		if (photo)
		{
			photo.gameObject.SetActive(true);
		}
	}
	#endregion
}
