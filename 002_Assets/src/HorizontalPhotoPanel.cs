/*
 * Draws the backdrop listing up to three friend rows for a level, each taken from the flyweight
 * pool, and widens itself for each row. Its hide button forwards to the callback passed to
 * setPanel.
 */
using UnityEngine;
using System;

public class HorizontalPhotoPanel : MonoBehaviour
{
	public Action _clickBtn;
	public GameObject _horizontalPhotoInfo;
	[HideInInspector] public System.Collections.Generic.List<HorizontalPhotoInfo> _lst;
	public UISprite _panelP;
	private int _defaulWidth;

	private void Awake()
	{
		_panelP = GetComponent<UISprite>();
		_defaulWidth = _panelP.width;
	}

	public System.Collections.Generic.List<HorizontalPhotoInfo> setPanel(System.Collections.Generic.List<RES_GetLevelRankListData> lst, int level = 0, Action _clickBtn = null)
	{
		int countIndex = 0;
		_lst.Clear();
		_panelP.width = _defaulWidth;
		this._clickBtn = _clickBtn;

		foreach (RES_GetLevelRankListData data in lst)
		{
			GameObject photoInfo = (GameObject)NewLobbyControl.instance.flyweights.Acquire(17);
			photoInfo.transform.parent = transform;
			// Rows are centred. With three or more entries x is -65, 5 and 75; with a single entry
			// x is 5.
			photoInfo.transform.localPosition = new Vector3(5 - 35 * (((lst.Count > 3 ? 3 : lst.Count)) - 1) + (countIndex * 70), 0, 0);
			photoInfo.transform.localScale = Vector3.one;
			HorizontalPhotoInfo photo = photoInfo.GetComponent<HorizontalPhotoInfo>();
			photo.SetInfo(data);
			_lst.Add(photo);

			// Stops after the third row. Width grows by 70 only for the first two rows, so two
			// rows and three rows both end at the default width plus 140.
			if (countIndex >= 2)
				break;

			countIndex++;
			_panelP.width = _panelP.width + 70;
		}

		return _lst;
	}

	public void OnClickHid()
	{
		if (_clickBtn != null)
		{
			_clickBtn();
		}
	}
}
