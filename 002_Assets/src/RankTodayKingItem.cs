/*
 * Shows one row of a daily-level score leaderboard: the player's name cut by CutUotStr to 5, the
 * score, a marker for the local user, a rank label and an avatar. SetInfo stores the row object,
 * swaps in the local user's own nick and head for their row, sets the rank label, then clears the
 * old picture and starts a download. OnEnable restarts that download for the stored row. OnDisable
 * clears the picture and cancels the pending download for the same URL and texture.
 */
using UnityEngine;

public class RankTodayKingItem : LPUIListItem
{	
    [SerializeField]
    private UILabel _nameLabel;

    [SerializeField]
    private UILabel _descLabel;

    [SerializeField]
    private UISprite _photo;

    [SerializeField]
    private UITexture _photoURL;

    [SerializeField]
    private UISprite _isMineSprite;
	
    [SerializeField]
    private GameObject _normalGrade;		//普通
    [SerializeField]
    private UILabel _normalGradeLabel;	


    /// <summary>
    /// Row object set by SetInfo; DownloadPhoto and OnDisable skip their work while it is still
    /// null.
    /// </summary>
    private DailyLevelRank _data;

    private void OnDestroy()
    {
        _nameLabel = null;
        _descLabel = null;
        _photo = null;
        _photoURL = null;
        _isMineSprite = null;
        _normalGrade = null;
        _normalGradeLabel = null;
        _data = null;
    }

    public void SetInfo(DailyLevelRank data,bool isRank = true)
    {
        _data = data;
        // True when the row's userNum equals the local user's number.
        bool isMine = LPCommon.instance.user._number.Equals(data.userNum);
        _descLabel.text = data.score.ToString();
        _isMineSprite.gameObject.SetActive(isMine);
        if (isMine)
        {
            // data and _data are the same object, so the name cut below is the local nick; the
            // avatar becomes headUrl when set, otherwise the head ID as text, e.g. head ID 3 gives
            // "3".
            _data.name = LPCommon.Nick;
            if (string.IsNullOrEmpty(LPCommon.headUrl))
                _data.avatarUrl = LPCommon.HeadID.ToString();
            else
                _data.avatarUrl = LPCommon.headUrl;
        }
		_nameLabel.text = SettingPopup.CutUotStr(data.name, 5);
			
        //普通排名
        int currRank = _data.rank;
		// Starts hidden. With isRank the rank number is shown as it is, even 0. Without it, only
		// the local user's row shows a label: the number, or the localized not-on-list text for
		// rank 0 or less. Other rows stay hidden.
		_normalGrade.SetActive(false);
        if(isRank)
		{
            _normalGrade.SetActive(true);
            _normalGradeLabel.text = currRank.ToString();
		}
        else if(isMine)//自己的数据
	    {
			_normalGrade.SetActive(true);
            if (currRank <= 0)
            {
                _normalGradeLabel.text = Localization.Get("lb_not_serverlist"); 
            }
            else
            {
                _normalGradeLabel.text = currRank.ToString();
            }
	    }
        else
        {
            _normalGrade.SetActive(false);    
        }

        // The old texture is cleared before the new download, so a reused row does not keep
        // showing the previous player's picture.
        SetDefaultTexture();
        DownloadPhoto();
    }
	
	public void HideGrade()
	{
		_normalGrade.SetActive(false);
	}

    public void OnPlayerBtnClick()
    {
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        if (NetworkProxy.CheckOfflineAndShowHint("offline_need_network"))
            return;
		// A row whose userNum is -100 opens no profile window.
		if(_data.userNum == -100)
		{
			return;
		}
        LPCommonFriendInfo.OnInfoShow(_data.avatarUrl, _data.name, _data.userNum);
    }


    private void OnDisable()
    {
		// Runs only in play mode; the cancel needs both data and a non-empty avatarUrl.
		if(Application.isPlaying)
		{	
	        SetDefaultTexture();
	        if (_data == null || string.IsNullOrEmpty(_data.avatarUrl))
	            return;
	
	        if (DownLoadUrl.instance)
	            DownLoadUrl.instance.CancelDownload(_data.avatarUrl, _photoURL);
		}
    }

    private void OnEnable()
    {
        DownloadPhoto();
    }

    //---------------------------------------------------
    #region 传入影片
    public void DownloadPhoto()
    {
        if (_data == null)
            return;

        // Hands the placeholder sprite, the texture, the URL and the user number to
        // SettingPopup.DownloadPhoto, which does the actual fetch.
        SettingPopup.DownloadPhoto(_photo, _photoURL, _data.avatarUrl, _data.userNum);
        
    }

    public void SetDefaultTexture()
    {
        // Destroys the current texture, allowing asset destruction, then clears the reference and
        // re-shows the placeholder sprite.
        if (!MUtilUnity.IsNullOrDestroyed(_photoURL.mainTexture))
        {
            var t = _photoURL.mainTexture;
            if (t)
            {
                Object.DestroyImmediate(t, true);
                _photoURL.mainTexture = null;
            }
        }

        if (_photo)
            _photo.gameObject.SetActive(true);
    }
    #endregion

}
