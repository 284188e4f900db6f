/*
 * One row of a level score ranking: a head picture, the name, the score, and a medal or rank
 * number. SetInfo chooses between a built-in head sprite and a downloaded photo. EmptyUser blanks
 * a rank with no player. The current user's row gets a different frame.
 */
using UnityEngine;

public class LevelRankingListItem : LPUIListItem 
{
	private string _photoUrl = string.Empty;
	private string _mid = string.Empty;
	public UITexture _photo;
	public UISprite _icon;
	public Texture2D _defaultTexture;
	public UILabel _nick;
	public GameObject _rankbg;
	public UILabel _rank;
	public UISprite _medal;
	public UILabel _score;
	public UISprite _frame;
    private uint score;
	
	void OnDestroy()
	{
		_nick = null;
		_photo = null;
		_mid = null;
		_rankbg = null;
		_rank = null;
		_medal = null;
		_score = null;
	}
	
	/// <summary>
	/// Resets the photo URL and id first, so a reused row does not download a previous player's
	/// photo. The name is passed through SettingPopup.CutUotStr with 5.
	/// </summary>
	public void SetInfo(FRIEND_LEVEL_SCORE_RANKINGINFO info)
	{
		_photoUrl = string.Empty;
		_mid = string.Empty;
		_nick.text = SettingPopup.CutUotStr(info.name, 5);
        int iHeadID = 1;
        // A numeric iconUrl selects a built-in head sprite, and any other value is treated as a
        // photo URL to download.
        if (Tools.isNumberic(info.iconUrl, out iHeadID))
        {
            _icon.spriteName = LPCommon.GetHeadIDStr(iHeadID);
            _icon.enabled = true;
            _photo.gameObject.SetActive(false);
        }
        else
        {
            _icon.enabled = false;
            _photo.gameObject.SetActive(true);
            _photoUrl = info.iconUrl;
            _mid = info.userNo.ToString();
            DownloadPhoto();
        }
       
		
		
		if(info.userNo == LPCommon.instance.user._number)
		{
			_frame.spriteName = "touxiangkuang1";
		}
		else
		{
			_frame.spriteName = "touxiangkuang";
		}

        score = info.nScore;
		_score.text = info.nScore.ToString("N0");
		// Ranks below 4 use a medal sprite named from the rank, and other ranks show the number on
		// a background.
		if(info.nRank < 4)
		{
			_rankbg.SetActive(false);
			_medal.gameObject.SetActive(true);
			_medal.spriteName = "di" + info.nRank + "zi";
		}
		else
		{
			_rankbg.SetActive(true);
			_rank.text = info.nRank.ToString();
			_medal.gameObject.SetActive(false);
		}
	}
	/// <summary>
	/// Leaves the icon and frame as set by any earlier SetInfo, and only resets the photo texture.
	/// </summary>
	public void EmptyUser(int rank)
	{
		_medal.gameObject.SetActive(false);
		_rankbg.SetActive(true);
		_rank.text = rank.ToString();
		_score.text = string.Empty;
		_nick.text = string.Empty;
		SetDefaultTexture();
	}
	public void DownloadPhoto()
	{
		// Skips rows with a built-in head sprite, because SetInfo leaves the URL and id empty for
		// them.
		if(string.IsNullOrEmpty(_photoUrl) || string.IsNullOrEmpty(_mid))
			return;
		DownLoadUrl.instance.Download(_photo, _photoUrl, _mid); 		
	}
	private void SetDefaultTexture()
	{
		if( _photo)
		{
			Texture texture = _photo.mainTexture;
			// Destroys the current texture only when its name is empty, then falls back to
			// _defaultTexture if one is assigned.
			if(texture && texture.name.Length == 0)
			{
				Destroy(texture);
			}
		
		
			if(_defaultTexture)
				_photo.mainTexture = _defaultTexture;
		}
	}
	
}
