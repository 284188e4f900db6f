/*
 * One row in the help-request list, showing a friend's avatar, shortened name, already-asked and
 * marked badges, and a checkmark. A click toggles selection and notifies the popup through
 * clickedDelegate, which may undo it. The avatar texture is requested when data is set or the row
 * is enabled. It is released, and its download cancelled, when the row is disabled.
 */
using System;
using UnityEngine;

public class AskForHelpPopupListItem : LPUIListItem
{
    [SerializeField] private UISprite _avatar1;
    [SerializeField] private UITexture _avatar2;
    [SerializeField] private UILabel _name;
    [SerializeField] private GameObject _checkmark;
    [SerializeField] private GameObject _helpedmark;
    [SerializeField] private GameObject _askedmark;
    [SerializeField] private GameObject _checkmarkBg;

    private bool _marked;
    private bool _sended;
    private bool _selected;
    private RES_GetFriendListData _data;
    public Action<AskForHelpPopupListItem> clickedDelegate;

    /// <summary>
    /// The setter keeps the checkmark object in step with the flag.
    /// </summary>
    public bool selected
    {
        get
        {
            return _selected;
        }
        set
        {
            _selected = value;
            _checkmark.SetActive(value);
        }
    }

    public RES_GetFriendListData data
    {
        get
        {
            return _data;
        }
    }

    public void SetData(RES_GetFriendListData data, bool sended, bool marked)
    {
        _data = data;
        _sended = sended;
        _marked = marked;
        // Each refill clears the selection and the old photo; the popup sets selected again
        // afterwards.
        selected = false;
        SetDefaultTexture();
        DownloadPhoto();
        _name.text = SettingPopup.CutUotStr(data.name, 7);

        _askedmark.SetActive(_sended);
        _helpedmark.SetActive(_marked);

        // Already-asked friends get no checkbox background, which matches OnClicked refusing to
        // select them.
        _checkmarkBg.SetActive(!_sended);
    }

    void OnDestroy()
    {
        _avatar1 = null;
        _avatar2 = null;
        _name = null;
        _checkmark = null;
        _data = null;
        clickedDelegate = null;
    }

    public void OnClicked()
    {
        if(_sended)
        {
            LPCommonShowItems.instance.SetInfo(Localization.Get("lb_ask_for_help_already_asked"));
        }
        else
        {
            // Toggles before calling the delegate, which reads the new state and may reset it.
            selected = !selected;
            if (clickedDelegate != null)
            {
                clickedDelegate(this);
            }
        }
    }

    void OnDisable()
    {
        // Only while playing: restores the default avatar and cancels any pending download of this
        // URL into _avatar2.
        if (Application.isPlaying)
        {
            SetDefaultTexture();
            if (_data == null || string.IsNullOrEmpty(_data.iconUrl))
                return;

            if (DownLoadUrl.instance)
            {
                DownLoadUrl.instance.CancelDownload(_data.iconUrl, _avatar2);
            }
        }
    }

    void OnEnable()
    {
        DownloadPhoto();
    }

    public void DownloadPhoto()
    {
        if (_data == null || string.IsNullOrEmpty(_data.iconUrl))
        {
            return;
        }
        SettingPopup.DownloadPhoto(_avatar1, _avatar2, _data.iconUrl, _data.number);
    }

    public void SetDefaultTexture()
    {
        // Destroys the downloaded texture object itself, not just the reference, and then shows
        // the placeholder sprite _avatar1 again.
        if (!_avatar2.mainTexture.IsNullOrDestroyed())
        {
            Texture old = _avatar2.mainTexture;
            if (old != null)
            {
                DestroyImmediate(old, true);
                _avatar2.mainTexture = null;
            }
        }
        if (_avatar1)
        {
            _avatar1.gameObject.SetActive(true);
        }
    }
}
