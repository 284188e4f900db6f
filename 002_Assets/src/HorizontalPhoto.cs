/*
 * Shows a friend or player portrait built from a frame sprite, a placeholder sprite and a texture
 * filled by download. SetPhoto and SetMyPhoto record the user number and icon URL, reset the
 * texture and start the download. OnDisable drops the texture and cancels any pending download,
 * and OnEnable starts the download again, so pooled portraits reload each time they are shown. The
 * isMyPhoto setter swaps the frame sprite and the layout offsets.
 */
using UnityEngine;

public class HorizontalPhoto : MonoBehaviour
{
	[SerializeField] UITexture _photo;
	public UISprite _frame;
	public bool _loadWhenEnabled;
	public UISprite _photoSprite;
	private static HorizontalPhoto _instance;
	private bool _isMyPhoto;
	private bool _isDefPhoto;
	private string _myFrame = "map_photo_me";
	private string _friendFrame = "map_photo_friend";
	private string _defaultTexture = "map_photo_noimage";
	public string _userNum = string.Empty;
	public string _url = string.Empty;

	public static HorizontalPhoto instance
	{
		get
		{
			return _instance;
		}
	}

	public bool isMyPhoto
	{
		get
		{
			return _isMyPhoto;
		}

		set
		{
			_isMyPhoto = value;
			// The frame sprite changes before MakePixelPerfect, so the frame resizes to the new
			// sprite. Both branches keep the texture at 80 by 80 and only shift offsets.
			_frame.spriteName = _isMyPhoto ? _myFrame : _friendFrame;

			if (_isMyPhoto)
			{
				_frame.MakePixelPerfect();
				_frame.gameObject.transform.localPosition = new Vector3(9, 19, 0);
				_photoSprite.gameObject.transform.localPosition = new Vector3(5, 18, 0);
				_photo.gameObject.transform.localPosition = new Vector3(5, 18, 0);
				_photo.width = 80;
				_photo.height = 80;
			}
			else
			{
				_frame.MakePixelPerfect();
				_frame.gameObject.transform.localPosition = new Vector3(3, 13, 1);
				_photoSprite.gameObject.transform.localPosition = new Vector3(2, 18, 0);
				_photo.gameObject.transform.localPosition = new Vector3(2, 18, 0);
				_photo.width = 80;
				_photo.height = 80;
			}
		}
	}

	private void Start()
	{
	}

	private void OnDestroy()
	{
		_frame = null;
		_myFrame = null;
		_friendFrame = null;
		_defaultTexture = null;
	}

	public void ParentHasChanged()
	{
		if (_frame != null)
		{
			_frame.ParentHasChanged();
		}

		if (_photoSprite != null)
		{
			_photoSprite.ParentHasChanged();
		}
	}

	public void SetMyPhoto()
	{
		_url = LPCommon.headUrl;
		_userNum = LPCommon.instance.user._number.ToString();

		// With no head URL, the player's HeadID is turned into a string and passed in the URL slot
		// instead.
		if (string.IsNullOrEmpty(_url))
		{
			SetPhoto(_userNum, LPCommon.HeadID.ToString());
		}
		else
		{
			SetPhoto(_userNum, _url);
		}

		// Set after SetPhoto, which itself sets isMyPhoto to false, so the player's own frame ends
		// up shown.
		isMyPhoto = true;
		ParentHasChanged();
	}

	public void SetPhoto(string userNumber, string frendIcon = "0")
	{
		isMyPhoto = false;
		_url = frendIcon;
		_userNum = userNumber;
		SetDefaultTexture();
		DownloadPhoto();
		ParentHasChanged();
	}

	public void SetDepth(int depth)
	{
		if (_photoSprite != null || _frame != null)
		{
			// Draw order is frame over placeholder over texture. At depth 300 they get 304, 303
			// and 302.
			_frame.depth = depth + 4;
			_photoSprite.depth = depth + 3;
		}

		if (_photo != null)
		{
			_photo.depth = depth + 2;
		}
	}

	public void SetMyHeadIcon(int iconIndex = -1)
	{
		int id = iconIndex;

		if (iconIndex == -1)
		{
			id = LPCommon.HeadID;
		}

		SetPhoto(LPCommon.instance.user._number.ToString(), id.ToString());
		isMyPhoto = true;
	}

	private void OnDisable()
	{
		if (Application.isPlaying == true)
		{
			SetDefaultTexture();

			if (string.IsNullOrEmpty(_url))
				return;

			if (DownLoadUrl.instance)
			{
				DownLoadUrl.instance.CancelDownload(_url, _photo);
			}
		}
	}

	private void OnEnable()
	{
		DownloadPhoto();
	}

	public void DownloadPhoto()
	{
		if (string.IsNullOrEmpty(_url))
			return;

		// _userNum has to parse as a long, or long.Parse throws.
		SettingPopup.DownloadPhoto(_photoSprite, _photo, _url, long.Parse(_userNum));
	}

	public void SetDefaultTexture()
	{
		Texture tex = _photo.mainTexture;

		if (tex)
		{
			// The downloaded texture is destroyed, not just detached. The placeholder sprite is
			// then shown again until a new download replaces it.
			Object.DestroyImmediate(tex, true);
			_photo.mainTexture = null;
		}

		if (_photoSprite)
		{
			_photoSprite.gameObject.SetActive(true);
		}
	}
}
