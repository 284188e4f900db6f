/*
 * Fills one row of the friend panel: a downloadable portrait with a placeholder sprite, a medal
 * sprite, a score and a shortened name, all set by SetInfo from a level rank entry. Awake
 * remembers the starting widget references, and destryValue puts them back. Like HorizontalPhoto,
 * it clears the texture and cancels the download on disable, and downloads again on enable.
 */
using UnityEngine;

public class HorizontalPhotoInfo : MonoBehaviour
{
	public UITexture _photoURL;
	public UISprite _frame;
	public UISprite _photo;
	public UISprite _medal;
	public UILabel _score;
	public UILabel _name;

	private UISprite _defaulFrame;
	private UISprite _defaultPhoto;
	private UISprite _defaultMedal;
	private UILabel _defaultScore;
	private UILabel _defaultName;

	private string _headUrl;
	private long _userNum;

	private void OnDestroy()
	{
		_photoURL = null;
		_frame = null;
		_photo = null;
		_medal = null;
		_score = null;
		_name = null;
		_defaulFrame = null;
		_defaultPhoto = null;
		_defaultMedal = null;
		_defaultScore = null;
		_defaultName = null;
	}

	private void Awake()
	{
		_defaulFrame = _frame;
		_defaultPhoto = _photo;
		_defaultMedal = _medal;
		_defaultScore = _score;
		_defaultName = _name;
	}

	public void SetInfo(RES_GetLevelRankListData data)
	{
		_headUrl = data.friendIcon;
		_userNum = data.number;
		SetDefaultTexture();
		DownloadPhoto();
		// The medal sprite name is built from friendRewards; for example, 2 gives "medal_icon_2".
		_medal.spriteName = string.Format("medal_icon_{0}", data.friendRewards);
		_score.text = data.levelScore.ToString();
		// The name is shortened through SettingPopup.CutUotStr with 5 as its limit.
		_name.text = SettingPopup.CutUotStr(data.name, 5);
	}

	public void destryValue()
	{
		_frame = _defaulFrame;
		_photo = _defaultPhoto;
		_medal = _defaultMedal;
		_score = _defaultScore;
		_name = _defaultName;
	}

	private void OnDisable()
	{
		if (Application.isPlaying == true)
		{
			SetDefaultTexture();

			if (string.IsNullOrEmpty(_headUrl))
				return;

			if (DownLoadUrl.instance)
			{
				DownLoadUrl.instance.CancelDownload(_headUrl, _photoURL);
			}
		}
	}

	private void OnEnable()
	{
		DownloadPhoto();
	}

	public void DownloadPhoto()
	{
		if (string.IsNullOrEmpty(_headUrl))
			return;

		SettingPopup.DownloadPhoto(_photo, _photoURL, _headUrl, _userNum);
	}

	public void SetDefaultTexture()
	{
		Texture tex = _photoURL.mainTexture;

		if (tex)
		{
			// Destroys the downloaded texture and shows the placeholder until the next download
			// arrives.
			Object.DestroyImmediate(tex, true);
			_photoURL.mainTexture = null;
		}

		if (_photo)
		{
			_photo.gameObject.SetActive(true);
		}
	}
}
