/*
 * Displays one level-ranking row from RES_LevelRankListData. SetInfo shows a medal sprite or a
 * numeric label depending on rank, then the highest level and the name, and marks the local user's
 * row. It resets and downloads the portrait and copies icon, name and number into the friend
 * properties that OnFriendBtnClick passes on. OnDisable and OnEnable cancel and restart the
 * portrait download.
 */
using System;
using UnityEngine;

public class LeaderboardListItem : LPUIListItem
{
    /// <summary>
    /// Ranks at or below this value get a medal sprite instead of a number.
    /// </summary>
    public const int MadelGrade = 3;

    public GameObject medalGrade;
    public GameObject nomalGrade;
    public UILabel nameLabel;
    public UILabel levelLabel;

    public string friendSprite { get; private set; }
    public string friendName { get; private set; }
    public long friendID { get; private set; }

    public string friend_MID { private get; set; }
    private RES_LevelRankListData _data;

    GameObject currBtn;
    public GameObject reqBtnLabel;
    public GameObject reqUnBtnLabel;
    public UISprite photo;
    [SerializeField]
    private UITexture _photoURL;
    public UISprite isMineSprite;

    public void OnClickHandler()
    {
    }

    void OnDestroy()
    {
        medalGrade = null;
        nomalGrade = null;
        nameLabel = null;
        levelLabel = null;
        _data = null;
        currBtn = null;
        reqBtnLabel = null;
        reqUnBtnLabel = null;
        photo = null;
        _photoURL = null;
        isMineSprite = null;
    }

    public void SetInfo(RES_LevelRankListData data)
    {
        _data = data;
        currBtn = null;

        int rank = data.rank;
        // For example, rank 2 uses sprite "medal_2" and rank 4 shows the text "4". Any rank of 3
        // or less, including 0, takes the medal branch.
        bool isMedal = rank <= MadelGrade;
        medalGrade.gameObject.SetActive(isMedal);
        nomalGrade.gameObject.SetActive(!isMedal);
        if (isMedal)
        {
            medalGrade.GetComponent<UISprite>().spriteName = "medal_" + rank;
        }
        else
        {
            nomalGrade.GetComponent<UILabel>().text = rank.ToString();
        }

        int maxLevel = data.maxLevel;
        levelLabel.text = String.Format(Localization.Get("lb_stage_number"), maxLevel);
        string name = data.name;
        // Only a null name falls back to the localized default; an empty name is shown as it is.
        if (name == null)
        {
            nameLabel.text = Localization.Get("lb_default_name");
        }
        else
        {
            nameLabel.text = name;
        }

        bool isMine = LPCommon.instance.user._number.Equals(data.number);
        isMineSprite.gameObject.SetActive(isMine);

        SetDefaultTexture();
        DownloadPhoto();

        // OnFriendBtnClick reads these copies rather than _data, so the info popup always matches
        // the last SetInfo.
        friendSprite = data.iconUrl;
        friendName = data.name;
        friendID = data.number;
        if (currBtn == null)
        {
            return;
        }
        showBtnLable();
    }

    public void SetBtnState(bool value)
    {
        if (currBtn == null)
        {
            return;
        }
        currBtn.GetComponent<UIButton>().isEnabled = value;
        showBtnLable();
    }

    public void OnFriendBtnClick()
    {
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        LPCommonFriendInfo.OnInfoShow(friendSprite, friendName, friendID);


    }

    private void showBtnLable()
    {
    }

    void OnDisable()
    {
        if (Application.isPlaying)
        {
            SetDefaultTexture();
            // Nothing is cancelled for rows without data or with a null or empty iconUrl, matching
            // DownloadPhoto, which never starts a download for them.
            if (_data == null || String.IsNullOrEmpty(_data.iconUrl))
            {
                return;
            }
            if (DownLoadUrl.instance)
                DownLoadUrl.instance.CancelDownload(_data.iconUrl, _photoURL);
        }
    }
    void OnEnable()
    {
        DownloadPhoto();
    }
    public void DownloadPhoto()
    {
        // A missing iconUrl starts no download, leaving photo as SetDefaultTexture left it.
        if (_data == null || String.IsNullOrEmpty(_data.iconUrl))
        {
            return;
        }
        SettingPopup.DownloadPhoto(photo, _photoURL, _data.iconUrl, _data.number);
    }
    public void SetDefaultTexture()
    {
        if (_photoURL)
        {
            Texture t = _photoURL.mainTexture;
            // Only a texture with an empty name is destroyed, through Destroy, which completes at
            // the end of the frame. The slot is not cleared here, and named textures stay
            // assigned.
            if (t && t.name.Length == 0)
            {
                Destroy(t);
            }
        }

        if (photo)
            photo.gameObject.SetActive(true);
    }
}
