/*
 * Shows one friend's photo. SetFriendInfo stores the id and URL, resets the texture, then asks
 * DownLoadUrl to load the image into _photo.
 */
using UnityEngine;

public class HorizontalFriendItem : MonoBehaviour
{
    public UITexture _photo = null;
    public Texture2D _defaultTexture = null;
    private string _photoUrl = string.Empty;
    private string _mid = string.Empty;

    void Start()
    {
    }

    void OnDestroy()
    {
        _photo = null;
    }

    public void SetFriendInfo(string mid, string photoUrl)
    {
        Logger.Log("mid = " + mid + ", photoUrl = " + photoUrl);
        _mid = mid;
        _photoUrl = photoUrl;
        SetDefaultTexture();
        DownloadPhoto();
    }

    public void DownloadPhoto()
    {
        if (_photoUrl == string.Empty)
        {
            return;
        }
        DownLoadUrl.instance.Download(_photo, _photoUrl, _mid);
    }

    /// <summary>
    /// Only a current texture whose name is empty is destroyed and replaced by _defaultTexture, if
    /// one is assigned. Named textures are left in place.
    /// </summary>
    private void SetDefaultTexture()
    {
        if (_photo)
        {
            Texture texture = _photo.mainTexture;
            if (texture && texture.name.Length == 0)
            {
                Destroy(texture);
                if (_defaultTexture)
                {
                    _photo.mainTexture = _defaultTexture;
                }
            }
        }
    }

    public void OnButtonClickedFriend()
    {
        Logger.Log("OnButtonClickedFriend");
    }
}
