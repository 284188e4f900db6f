/*
 * Manages the row of portraits beside one level button. It takes HorizontalPhoto objects from
 * NewLobbyControl's flyweight pool, fills them with the player and the friends recorded for the
 * level, and lays them out as an overlapping stack. A click toggles between the stack and a
 * HorizontalPhotoPanel of friend details, and the static _close delegate holds the closing action
 * of the box opened last. RemoveAll returns the pooled objects and clears the list; ShowMyPhoto
 * and SetPhoto both call it before refilling. setInviteBtn can hide the contents behind a pooled
 * invite button.
 */
using System;
using UnityEngine;

public class HorizontalPhotoBox : MonoBehaviour
{
	public BoxCollider _colliderPhoto;
	public System.Collections.Generic.List<HorizontalPhoto> _lstPhoto;
	public bool _isOpen;
	public bool _isLeft;
	/// <summary>
	/// Static, so one delegate is shared by every box, and any box's RemoveAll clears it.
	/// </summary>
	public static Action _close = null;

	/// <summary>
	/// Portraits are spaced PHOTO_WIDTH apart when open and PHOTO_XOFFSET apart when stacked; see
	/// ArrangePosition.
	/// </summary>
	private const int PHOTO_WIDTH = 55;
	private const int PHOTO_XOFFSET = 8;
	private int _indexLevels;
	private GameObject gObject;
	private System.Collections.Generic.List<HorizontalPhotoInfo> _lstPhotoInfo;
	private GameObject _inviteBtn;
	private HorizontalPhotoPanel panel;

	private void Start()
	{
	}

	public void OnDestroy()
	{
		RemoveAll();
		_colliderPhoto = null;
	}

	public void RemoveAll()
	{
		// Without the lobby controller or its pool nothing is released, but the list and _close
		// are still cleared.
		if (NewLobbyControl.instance && NewLobbyControl.instance.flyweights)
		{
			foreach (HorizontalPhoto photo in _lstPhoto)
			{
				if (photo != null)
					NewLobbyControl.instance.flyweights.Release(photo.gameObject);
			}

			if (gObject != null)
			{
				NewLobbyControl.instance.flyweights.Release(gObject);
				gObject = null;
				// The panel component lives on gObject, so both are dropped together and
				// CreateHorizontalPhotoPanel builds a fresh one on the next open.
				panel = null;
			}

			if (_lstPhotoInfo != null && _lstPhotoInfo.Count > 0)
			{
				foreach (HorizontalPhotoInfo _info in _lstPhotoInfo)
				{
					if (_info != null)
						NewLobbyControl.instance.flyweights.Release(_info.gameObject);
				}

				_lstPhotoInfo.Clear();
			}
		}

		_lstPhoto.Clear();
		_close = null;
	}

	public void ShowMyPhoto(bool isShown = false)
	{
		RemoveAll();
		_isOpen = false;

		if (isShown == true)
		{
			// Only the player's portrait is added, at depth 300. The collider is turned off so the
			// portrait cannot open the panel.
			GameObject parent = (GameObject)NewLobbyControl.instance.flyweights.Acquire(5);
			parent.transform.parent = transform;
			parent.transform.localPosition = Vector3.zero;
			parent.transform.localScale = Vector3.one;
			HorizontalPhoto obj = parent.GetComponent<HorizontalPhoto>();
			obj.SetMyPhoto();
			obj.SetDepth(300);
			_lstPhoto.Add(obj);
		}

		if (_colliderPhoto != null)
			_colliderPhoto.enabled = false;
	}

	public void SetPhoto(int level, bool isMyPos, bool isLeft, bool isMainScene = true)
	{
		bool isCollision = false;
		RemoveAll();
		_isOpen = false;
		_isLeft = isLeft;
		_indexLevels = level;

		if (isMyPos)
		{
			GameObject parent = (GameObject)NewLobbyControl.instance.flyweights.Acquire(5);
			parent.transform.parent = transform;
			parent.transform.localScale = Vector3.one;
			// The player's portrait object is also stored in LPCommon._myPhoto.
			LPCommon._myPhoto = parent;
			HorizontalPhoto obj = parent.GetComponent<HorizontalPhoto>();
			obj.transform.localScale = Vector3.one;
			obj.SetMyPhoto();
			_lstPhoto.Add(obj);
		}

		if (isMainScene == true)
		{
			FRIENDS_PLAYINFO frdInfo;

			if (LPCommon.instance.frendDic.TryGetValue((short)level, out frdInfo))
			{
				foreach (RES_GetLevelRankListData maker in frdInfo.lstFriendMidList)
				{
					long mid = maker.number;

					// The player is skipped in the friend list.
					if (mid == LPCommon.instance.user._number)
						continue;

					GameObject parent = (GameObject)NewLobbyControl.instance.flyweights.Acquire(5);
					parent.transform.parent = transform;
					parent.transform.localScale = Vector3.one;
					HorizontalPhoto obj = parent.GetComponent<HorizontalPhoto>();
					obj.transform.localScale = Vector3.one;
					obj.SetPhoto(mid.ToString(), maker.friendIcon);
					_lstPhoto.Add(obj);
					isCollision = true;

					// The cap is checked after each addition: 4 portraits when the player's own is
					// included, 3 otherwise.
					if ((isMyPos == true && _lstPhoto.Count >= 4) ||
						(isMyPos == false && _lstPhoto.Count >= 3))
					{
						break;
					}
				}
			}

			FRIENDS_LEVEL_PLAYINFO levelInfo;

			// A second source, keyed by level and holding mid strings. These friends get "0" as
			// their icon.
			if (LPCommon.instance._dicLevelPlayInfo.TryGetValue((short)level, out levelInfo))
			{
				foreach (string mid in levelInfo.lstFriendMidList)
				{
					if (mid == LPCommon.instance.user._profile._mid)
						continue;

					GameObject parent = (GameObject)NewLobbyControl.instance.flyweights.Acquire(5);
					parent.transform.parent = transform;
					parent.transform.localScale = Vector3.one;
					HorizontalPhoto obj = parent.GetComponent<HorizontalPhoto>();
					obj.transform.localScale = Vector3.one;
					obj.SetPhoto(mid, "0");
					_lstPhoto.Add(obj);
					isCollision = true;

					if ((isMyPos == true && _lstPhoto.Count >= 4) ||
						(isMyPos == false && _lstPhoto.Count >= 3))
					{
						break;
					}
				}
			}

			// On the last map, friends already recorded at the next level are added too; this loop
			// checks a cap of 4 after each addition.
			if (level == LPCommon.instance.stageInfo.lastMapID)
			{
				if (_lstPhoto.Count < 4)
				{
					if (LPCommon.instance._dicLevelPlayInfo.TryGetValue((short)(level + 1), out levelInfo))
					{
						foreach (string mid in levelInfo.lstFriendMidList)
						{
							if (mid == LPCommon.instance.user._profile._mid)
								continue;

							GameObject parent = (GameObject)NewLobbyControl.instance.flyweights.Acquire(5);
							parent.transform.parent = transform;
							parent.transform.localScale = Vector3.one;
							HorizontalPhoto obj = parent.GetComponent<HorizontalPhoto>();
							obj.transform.localScale = Vector3.one;
							obj.SetPhoto(mid, "0");
							_lstPhoto.Add(obj);
							isCollision = true;

							if (_lstPhoto.Count >= 4)
							{
								break;
							}
						}
					}
				}
			}
		}

		ArrangePosition();

		// The collider is enabled only when at least one friend portrait was added, so a lone
		// player portrait ignores taps.
		if (_colliderPhoto != null)
			_colliderPhoto.enabled = isCollision;
	}

	public void OnButtonClickedPhoto()
	{
		// A single portrait has nothing to expand.
		if (_lstPhoto.Count == 1) return;

		_isOpen = !_isOpen;

		if (_isOpen)
		{
			// 사진 오픈
			OpenHorizontalPhotoPanel();

			// The closing action is stored so that the next click runs it. The panel's own button
			// also reaches it through OnButtonClickedPhoto.
			_close = () =>
			{
				_isOpen = false;
				CloseHorizontalPhotoPanel();
			};
		}
		else
		{
			if (_close != null)
				_close();

			_close = null;
		}

		if (_lstPhoto.Count > 1)
		{
			if (_isOpen)
			{
				Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
			}
			else
			{
				Speaker.instance.Play(SoundTags.LB_FX_COMMON_CLOSE);
			}
		}
	}

	public void ArrangePosition()
	{
		if (_lstPhoto.Count == 0)
			return;

		int photoCount = _lstPhoto.Count;

		if (!_isLeft)
		{
			// Centres the stack. With 3 portraits xOffset is -8, which gives x values of -8, 0 and
			// 8 when stacked and -8, 47 and 102 when open. Earlier entries get higher depth (200,
			// 198, 196), so they draw on top.
			float xOffset = -(((photoCount) - 1) * PHOTO_XOFFSET) * 0.5f;

			for (int i = 0; i < photoCount; i++)
			{
				_lstPhoto[i].gameObject.transform.localPosition = _isOpen ? new Vector3((PHOTO_WIDTH * i) + xOffset, 0, 0) : new Vector3((PHOTO_XOFFSET * i) + xOffset, 0, 0);

				if (_isOpen == true)
				{
					_lstPhoto[i].SetDepth(300 - (i * 2));
				}
				else
				{
					_lstPhoto[i].SetDepth(200 - (i * 2));
				}
			}
		}
		else
		{
			// Mirror of the right-hand layout. For 3 portraits the positions start at +8 and run
			// toward negative x.
			float xOffset = ((photoCount - 1) * PHOTO_XOFFSET) * 0.5f;

			for (int i = 0; i < photoCount; i++)
			{
				_lstPhoto[i].gameObject.transform.localPosition = _isOpen ? new Vector3(-(PHOTO_WIDTH * i) + xOffset, 0, 0) : new Vector3(-(PHOTO_XOFFSET * i) + xOffset, 0, 0);

				if (_isOpen == true)
				{
					_lstPhoto[i].SetDepth(300 - (i * 2));
				}
				else
				{
					_lstPhoto[i].SetDepth(200 - (i * 2));
				}
			}
		}
	}

	private void OpenHorizontalPhotoPanel()
	{
		if (panel != null)
		{
			panel.gameObject.SetActive(true);
		}
		else
		{
			CreateHorizontalPhotoPanel();
			panel.gameObject.SetActive(true);
		}

		// The stacked portraits are hidden while the panel is open, and CloseHorizontalPhotoPanel
		// shows them again.
		ShowHidePhoto(false);
	}

	private void CloseHorizontalPhotoPanel()
	{
		if (panel != null)
			panel.gameObject.SetActive(false);

		ShowHidePhoto(true);
	}

	private void ShowHidePhoto(bool isShow)
	{
		foreach (HorizontalPhoto photo in _lstPhoto)
		{
			photo.gameObject.SetActive(isShow);
		}
	}

	private void CreateHorizontalPhotoPanel()
	{
		GameObject obj = (GameObject)NewLobbyControl.instance.flyweights.Acquire(16);
		obj.transform.parent = transform;
		obj.transform.localScale = Vector3.one;
		// The panel starts inactive at this box's localPosition, and OpenHorizontalPhotoPanel
		// activates it right after.
		obj.transform.localPosition = transform.localPosition;
		obj.GetComponent<UISprite>().depth = 155;
		obj.SetActive(false);
		this.gObject = obj;
		panel = obj.GetComponent<HorizontalPhotoPanel>();
		FRIENDS_PLAYINFO friendInfo = null;
		System.Collections.Generic.Dictionary<short, FRIENDS_PLAYINFO> frendDic = LPCommon.instance.frendDic;

		// Panel rows come only from frendDic. With no entry for the level, the panel stays empty
		// and _lstPhotoInfo is unchanged. The panel's button calls OnButtonClickedPhoto, so it
		// closes the same way as a portrait click.
		if (frendDic.TryGetValue((short)_indexLevels, out friendInfo))
		{
			if (friendInfo == null)
			{
				return;
			}

			_lstPhotoInfo = panel.setPanel(friendInfo.lstFriendMidList, _indexLevels, OnButtonClickedPhoto);
		}
	}

	public void setInviteBtn(bool val)
	{
		if (val)
		{
			if (_inviteBtn != null)
			{
				_inviteBtn.SetActive(true);
			}
			else
			{
				GameObject obj = (GameObject)NewLobbyControl.instance.flyweights.Acquire(22);

				for (int i = 0; i < transform.childCount; i++)
				{
					// On first creation every current child, portraits included, is hidden before
					// the invite button is attached.
					Transform childObj = transform.GetChild(i);
					childObj.gameObject.SetActive(false);
				}

				obj.transform.parent = transform;
				obj.transform.localPosition = Vector3.zero;
				InviteEnter component = obj.GetComponent<InviteEnter>();
				component.transform.localScale = Vector3.one;
				
				// Players whose lastLevel is 35 or higher get the button effect.
				if (LPCommon.instance.lastLevel >= 35)
				{
					component.setEffect(true);
				}
				else
				{
					component.setEffect(false);
				}

				_inviteBtn = obj;
			}
		}
		else
		{
			if (_inviteBtn != null)
			{
				_inviteBtn.SetActive(false);
			}
		}
	}
}
