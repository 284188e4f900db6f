/*
 * Shows one row of the yesterday-king leaderboard: the player's name cut by CutUotStr to 5, the
 * number of times they were king, a local-user marker, a rank badge and an avatar. SetInfo stores
 * the row object and replaces the name and avatar with the local user's own for their row. For
 * ranks 1 to 3 it shows a medal, and for any other rank a numeric label. It then resets the
 * picture and starts a download. OnEnable and OnDisable restart or cancel that download as the row
 * is shown or hidden.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class RankYesterdayKingItem : LPUIListItem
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
    private GameObject _medalGrade1;	
    [SerializeField]
    private GameObject _medalGrade2;	
    [SerializeField]
    private GameObject _medalGrade3;		
    [SerializeField]
    private GameObject _normalGrade;		//普通
    [SerializeField]
    private UILabel _normalGradeLabel;	

    /// <summary>
    /// Row object set by SetInfo; DownloadPhoto and OnDisable do nothing while it is null.
    /// </summary>
    private DailyLevelKingRank _data;

    private void OnDestroy()
    {
        _nameLabel = null;
        _descLabel = null;
        _photo = null;
        _photoURL = null;
        _isMineSprite = null;
        _medalGrade1 = null;
        _medalGrade2 = null;
        _medalGrade3 = null;
        _normalGrade = null;
        _normalGradeLabel = null;
        _data = null;
    }

    public void SetInfo(DailyLevelKingRank data, bool isRank = true)
    {
        _data = data;
        // The description shows kingTimes, not a score.
        _descLabel.text = data.kingTimes.ToString();

        // True when the row's userNum equals the local user's number.
        bool isMine = LPCommon.instance.user._number.Equals(data.userNum);
        _isMineSprite.gameObject.SetActive(isMine);
        if (isMine)
        {
            // data and _data are the same object, so the name cut below is already the local nick;
            // the avatar uses headUrl, or the head ID as text when headUrl is empty.
            _data.name = LPCommon.Nick;
            if (string.IsNullOrEmpty(LPCommon.headUrl))
                _data.avatarUrl = LPCommon.HeadID.ToString();
            else
                _data.avatarUrl = LPCommon.headUrl;
        }
		
		_nameLabel.text = SettingPopup.CutUotStr(data.name, 5);
		
		
        //排名勋章
        int currRank = _data.rank;
        // All four badges are hidden first, so exactly one ends up active. Rank 2 shows only the
        // second medal; rank 7, 0 or -1 falls to the numeric label showing "7", "0" or "-1".
        _medalGrade1.SetActive(false);
        _medalGrade2.SetActive(false);
        _medalGrade3.SetActive(false);
		_normalGrade.SetActive(false);
        if (currRank == 1)
		{
            _medalGrade1.SetActive(true);
		}
        else if (currRank == 2)
		{
            _medalGrade2.SetActive(true);
		}
        else if(currRank == 3)
		{
            _medalGrade3.SetActive(true);
		}
		else
		{
			_normalGrade.SetActive(true);
            _normalGradeLabel.text = currRank.ToString();
		}
		
		// Own row outside the ranked list: rank 0 or less replaces the number already shown with
		// the localized not-on-list text, e.g. 0 becomes that text. Ranks above 3 keep the number,
		// and ranks 1 to 3 keep their medal.
		if(!isRank && isMine)//自己的数据
		{
            if (currRank <= 0)
            {
                _normalGradeLabel.text = Localization.Get("lb_not_serverlist");
            }
            else if (currRank > 3)
            {
                _normalGrade.SetActive(true);
                _normalGradeLabel.text = currRank.ToString();
            }
		}

        // Clears the previous picture before requesting this row's avatar, so a reused row does
        // not show the old player.
        SetDefaultTexture();
        DownloadPhoto();
    }

    public void OnPlayerBtnClick()
    {
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        if (NetworkProxy.CheckOfflineAndShowHint("offline_need_network"))
            return;
        // Opens the profile window with the row's avatar, name and number, after the offline check
        // has passed.
        LPCommonFriendInfo.OnInfoShow(_data.avatarUrl, _data.name, _data.userNum);
    }

    private void OnDisable()
    {
		// Runs only in play mode; the cancel is skipped when there is no data or avatarUrl is the
		// empty string.
		if(Application.isPlaying)
		{
	        SetDefaultTexture();       
	        if (_data == null || _data.avatarUrl == string.Empty)
	            return;
	
	        if (DownLoadUrl.instance)
	            DownLoadUrl.instance.CancelDownload(_data.avatarUrl, _photoURL);
		}
    }

    private void OnEnable()
    {
        // Re-requests the avatar each time the row is shown again; this does nothing before
        // SetInfo.
        DownloadPhoto();
    }

    //---------------------------------------------------
    #region 传入影片
    public void DownloadPhoto()
    {
        if (_data == null)
            return;

        // SettingPopup.DownloadPhoto gets the placeholder sprite, the target texture, the URL and
        // the user number.
        SettingPopup.DownloadPhoto(_photo, _photoURL, _data.avatarUrl, _data.userNum);
        
    }

    public void SetDefaultTexture()
    {
        // Destroys the current texture, allowing asset destruction, then clears the reference and
        // re-activates the placeholder sprite.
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
