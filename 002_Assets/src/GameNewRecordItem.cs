/*
 * Displays one row of a friend score ranking. SetInfo fills in the name, score and background,
 * then passes the rank to SetRank, which shows a medal for ranks 1 to 3 and a numbered badge for
 * any other rank. setPhoto stores the avatar URL and user number so that OnEnable can restart the
 * download whenever the row becomes active again, while OnDisable cancels a pending download and
 * goes back to the default sprite. SetNewScore animates a score change: the old label slides down,
 * then the new label slides in, and iTween calls the two private completion methods on this object
 * by name.
 */
using UnityEngine;

public class GameNewRecordItem : LPUIListItem 
{
	[SerializeField]
	private UITexture _photoURLTexture;
	[SerializeField]
	private UISprite _photo;
	[SerializeField]
	private GameObject _otherBg;
	[SerializeField]
	private GameObject _mineBg;

	[SerializeField]
	private UILabel _name;
	[SerializeField]
	private UILabel _score;
	[SerializeField]
	private UILabel _newScore;

	[SerializeField]
	private GameObject _medalGrade1;
	[SerializeField]
	private GameObject _medalGrade2;
	[SerializeField]
	private GameObject _medalGrade3;
	[SerializeField]
	private GameObject _normalGrade;
	[SerializeField]
	private UILabel _normalGradeLabel;

	/// <summary>
	/// Last rank passed to SetRank; RankAdd increments it so a row can move down one place.
	/// </summary>
	private int _rank = 0;
	private string _headurl = null;
	private long _userNum = 0;

	private void OnDestroy()
	{
		_photoURLTexture = null;
		_photo = null;
		_otherBg = null;
		_mineBg = null;
		
		_name = null;
		_score = null;
		_newScore = null;
		
		_medalGrade1 = null;
		_medalGrade2 = null;
		_medalGrade3 = null;
		_normalGrade = null;
		_normalGradeLabel = null;
	}

	public void SetInfo(FRIEND_LEVEL_SCORE_RANKINGINFO friendListData)
	{
		setPhoto(friendListData.iconUrl, friendListData.userNo);

		_name.text = SettingPopup.CutUotStr(friendListData.name, 5);
		_score.text = friendListData.nScore.ToString();

		// Only the row whose user number matches the logged-in user gets the own-row background;
		// all other rows get the other background.
		if(friendListData.userNo == LPCommon.instance.user._number)
		{
			_otherBg.SetActive(false);
			_mineBg.SetActive(true);
		}
		else
		{
			_otherBg.SetActive(true);
			_mineBg.SetActive(false);
		}

		SetRank(friendListData.nRank);
	}
	
	public void SetRank(int rank)
	{
		// All four rank indicators are hidden first, so a reused row never shows two at once.
		_medalGrade1.SetActive(false);
		_medalGrade2.SetActive(false);
		_medalGrade3.SetActive(false);
		_normalGrade.SetActive(false);
		
		_rank = rank;
		
		// 금은동
		if (rank == 1)
		{
			_medalGrade1.SetActive(true);
		}
		else if (rank == 2)
		{
			_medalGrade2.SetActive(true);
		}
		else if (rank == 3)
		{
			_medalGrade3.SetActive(true);
		}
		// 일반
		else
		{
			_normalGrade.SetActive(true);
			_normalGradeLabel.text = rank.ToString();
		}	
	}

	/// <summary>
	/// For example, a row at rank 3 becomes rank 4 and switches from the third medal to a badge
	/// labelled 4.
	/// </summary>
	public void RankAdd()
	{
		_rank++;
		SetRank(_rank);
	}
	
	public void SetNewScore(int newScore)
	{
		// The new score starts at local (-7, 9) in one color and switches to another color once
		// its tween ends.
		_newScore.color = new Color(146.0f / 255.0f, 1, 0);
		_newScore.text = newScore.ToString();
		_newScore.gameObject.transform.localPosition = new Vector3(-7f, 9f, 0f);
		_newScore.gameObject.SetActive(true);
		
		// The old score moves to local y -30 over 0.3 s, and the new score waits 0.3 s before
		// moving to y -9, so the two motions run back to back. The oncomplete names must match the
		// private methods below, because iTween invokes them by string on this gameObject.
		iTween.MoveTo(_score.gameObject, iTween.Hash("y", -30, "islocal", true, "time", 0.3f, "oncomplete", "OnShowOldScoreTweenComplete", "oncompletetarget", gameObject, "easetype", iTween.EaseType.easeInOutQuint));
		iTween.MoveTo(_newScore.gameObject, iTween.Hash("y", -9, "islocal", true, "delay", 0.3f, "time", 0.3f, "oncomplete", "OnShowNewScoreTweenComplete", "oncompletetarget", gameObject, "easetype", iTween.EaseType.easeInBack));
	}

	private void OnShowOldScoreTweenComplete()
	{
		_score.gameObject.SetActive(false);
	}

	private void OnShowNewScoreTweenComplete()
	{
		_newScore.color = new Color(211.0f / 255.0f, 174.0f / 255.0f, 134.0f / 255.0f);
	}

	public void setPhoto(string icon, long userNum)
	{
		_headurl = icon;
		_userNum = userNum;
		DownloadPhoto();
	}

	private void OnDisable()
	{
		// Texture cleanup and cancelling run only in play mode.
		if(Application.isPlaying)
		{
			SetDefaultTexture();
			// With no URL nothing was requested, so there is nothing to cancel.
			if(string.IsNullOrEmpty(_headurl)) return;
			
			if(DownLoadUrl.instance)
				DownLoadUrl.instance.CancelDownload(_headurl, _photoURLTexture);
		}
	}

	private void OnEnable()
	{
		DownloadPhoto();
	}

	public void DownloadPhoto()
	{
		// Rows without an icon URL keep their current photo; setPhoto must have run before this
		// does anything.
		if(string.IsNullOrEmpty(_headurl)) return;
		SettingPopup.DownloadPhoto(_photo,_photoURLTexture, _headurl, _userNum);
	}

	public void SetDefaultTexture()
	{
		// The downloaded texture is destroyed, with asset destruction allowed by the second
		// argument, and the reference is cleared before the default photo sprite is shown again.
		if(!_photoURLTexture.mainTexture.IsNullOrDestroyed())
		{
			Texture tex = _photoURLTexture.mainTexture;
			
			if(tex)
			{
				DestroyImmediate( tex, true);
				_photoURLTexture.mainTexture = null;
			}
		}
		if(_photo)
		{
			_photo.gameObject.SetActive(true);
		}
	}
}
