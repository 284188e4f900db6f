/*
 * One row of the world ranking list: SetInfo shows a RankData entry with rank, level, truncated
 * name, avatar and a marker when the entry is the current user, while showShengluehao swaps the
 * row into a placeholder look that ignores clicks. The avatar texture is destroyed when replaced
 * or disabled and downloaded again on enable.
 */
using UnityEngine;
using com.galrobex.utils;

	public class LevelRankItem : LPUIListItem
	{
		[SerializeField] private UILabel _nameLabel;
		[SerializeField] private UILabel _levelLabel;
		[SerializeField] private UISprite _photo;
		[SerializeField] private UITexture _photoURL;
		[SerializeField] private UISprite _isMineSprite;
	
		//normal title
		[SerializeField] private GameObject _normalGrade;
		[SerializeField] private UILabel _normalGradeLabel;
        [SerializeField] private UILabel _shengluehao;
		private RankData _data;
        [SerializeField] private GameObject _playBtn;
        [SerializeField] private GameObject _Desc;

		void OnDestroy()
		{
			_nameLabel = null;
			_levelLabel = null;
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
		/// <summary>
		/// HideShengluehao runs first, so a row previously shown as a placeholder gets its normal
		/// parts back. Ranks above 9999 are shown as "&gt;9999".
		/// </summary>
		public void SetInfo(RankData data)
		{
            HideShengluehao();
			_data = data;

			_levelLabel.text = data.rankValue.ToString();
			_nameLabel.text = SettingPopup.CutUotStr(data.userName, 5);

			var isMine = LPCommon.instance.user._number.Equals(data.userNum);

			_isMineSprite.gameObject.SetActive(isMine);

            int _rank = _data.rank;

            _normalGrade.SetActive(true);
            _normalGrade.SetActive(true);
            _normalGradeLabel.text = _rank > 9999 ? ">9999" : _rank.ToString();

            SetDefaultTexture();
            DownloadPhoto();
		}

        public void OnPlayerBtnClick()
        {
            // Placeholder rows do nothing on click. Other rows play a sound, stop if offline, and
            // then open the player's info.
            if (_shengluehao.gameObject.activeSelf)
            {
                return;
            }
            Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
            if (NetworkProxy.CheckOfflineAndShowHint("offline_need_network")) return;
            LPCommonFriendInfo.OnInfoShow(_data.headUrl, _data.userName, _data.userNum);
        }

		/// <summary>
		/// Releases the avatar texture and cancels any pending download for this row's URL, so a
		/// hidden row does not receive a late image. Rows with no data or an empty URL skip the
		/// cancel.
		/// </summary>
		void OnDisable()
		{
			if (Application.isPlaying)
			{
				SetDefaultTexture();
				if (_data == null || (_data.headUrl == string.Empty))
					return;

				if (DownLoadUrl.instance)
					DownLoadUrl.instance.CancelDownload(_data.headUrl, _photoURL);
			}
		}

        void OnEnable()
        {
            DownloadPhoto();
        }
		public void DownloadPhoto()
		{
			if (_data == null)return;
			SettingPopup.DownloadPhoto(_photo, _photoURL, _data.headUrl, _data.userNum);
		}
	
		/// <summary>
		/// The downloaded texture is destroyed immediately, assets included, rather than only
		/// dereferenced. The fallback sprite is turned back on until a new photo arrives.
		/// </summary>
		public void SetDefaultTexture()
		{
			if (!_photoURL.mainTexture.IsNullOrDestroyed ())
			{
				Texture download_texture = _photoURL.mainTexture;
                if (download_texture)
				{
	                DestroyImmediate(download_texture, true);
					_photoURL.mainTexture = null;
				}
			}
	
			if (_photo)
				_photo.gameObject.SetActive(true);
		}
	}
