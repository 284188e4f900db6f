/*
 * Fills and manages one row of the rank list. SetInfo writes the name, value and rank number,
 * marks the row when its userNum matches the local user, clears the old avatar and starts a photo
 * download. Enabling the row downloads the photo again. Disabling it destroys the downloaded
 * texture and cancels the pending download, so a reused row never keeps another player's picture.
 * showShengluehao and HideShengluehao swap the normal content for the _shengluehao label.
 */
using UnityEngine;
using com.galrobex.utils;

public class MasterRankItem : LPUIListItem {
	
	[SerializeField]
	UILabel _nameLabel;
	[SerializeField]
	UILabel _descLabel;
	[SerializeField]
	UISprite _photo;
	[SerializeField]
	UITexture _photoURL;
	[SerializeField]
	UISprite _isMineSprite;
	
	[SerializeField]
	GameObject _normalGrade;
	[SerializeField]
	UILabel _normalGradeLabel;
	
	RankData _data;
	[SerializeField]
	private UILabel _shengluehao;
	
	[SerializeField]
	private GameObject _playBtn;
	
	[SerializeField]
	private GameObject _Desc;
	
	void OnDestroy() {
		_nameLabel = null;
		_descLabel = null;
		_photo = null;
		_photoURL = null;
		_isMineSprite = null;
		_normalGrade = null;
		_normalGradeLabel = null;
		_data = null;
	}
	public void showShengluehao()
	{
		_nameLabel.gameObject.SetActive(false);
			_playBtn.gameObject.SetActive(false);
		_normalGrade.gameObject.SetActive(false);
		_Desc.gameObject.SetActive(false);
		_shengluehao.gameObject.SetActive(true);
	}
	public void HideShengluehao()
	{
	_nameLabel.gameObject.SetActive(true);
		_playBtn.gameObject.SetActive(true);
		_normalGrade.gameObject.SetActive(true);
		_Desc.gameObject.SetActive(true);
		_shengluehao.gameObject.SetActive(false);
	}
	
	public void SetInfo( RankData data)
	{
		// Restores the normal layout in case this row was last used as the _shengluehao row.
		HideShengluehao();
		_data = data;
		_descLabel.text = data.rankValue.ToString();
		_nameLabel.text = SettingPopup.CutUotStr(data.userName, 5);
		bool isMine = LPCommon.instance.user._number.Equals(data.userNum);
		_isMineSprite.gameObject.SetActive(isMine);
		int index = _data.rank;
		_normalGrade.SetActive(true);
		_normalGradeLabel.text = index.ToString();
		// The previous texture must be cleared before the download, or the old avatar shows until
		// the new one loads.
		SetDefaultTexture();
		DownloadPhoto();

	}
	
	public void OnPlayerBtnClick() {
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
		// Stops here when the offline check returns true.
		if(NetworkProxy.CheckOfflineAndShowHint("offline_need_network")) {
			return;
		}
			LPCommonFriendInfo.OnInfoShow(_data.headUrl,_data.userName,_data.userNum);
	}
	
	void OnDisable() {
		if(Application.isPlaying) {
			SetDefaultTexture();
			// There is nothing to cancel when no data is set or the URL is empty.
			if(_data == null || _data.headUrl == string.Empty)
				return;
			if(DownLoadUrl.instance) {
				DownLoadUrl.instance.CancelDownload (_data.headUrl, _photoURL);
			}
			
		}
	}
	
	void OnEnable()
	{
		
		DownloadPhoto();
	}

	public void DownloadPhoto()
	{
		// OnEnable can run before SetInfo has given this row any data.
		if(_data == null)
			return;
		SettingPopup.DownloadPhoto(_photo,_photoURL,_data.headUrl,_data.userNum);
	}
	
	public void SetDefaultTexture()
	{
		// Destroys the downloaded texture itself (allowing asset destruction) rather than only
		// dropping the reference, then shows the default _photo sprite again.
		if(MUtilUnity.IsNullOrDestroyed(_photoURL.mainTexture) == false)
		{
			Texture tempTexture = _photoURL.mainTexture;
			if(tempTexture)
			{
				Object.DestroyImmediate(tempTexture, true);
				_photoURL.mainTexture = null;
			}
		}
		if(_photo) 
		{
			_photo.gameObject.SetActive(true);	
		}
	}
}
