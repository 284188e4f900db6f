/*
 * Displays one achievement row: SetInfo fills name, icon, star badge and progress from a
 * RES_AchievementListData record, and shows the selection background when idx equals curIndex.
 * When its toggle turns on, the row plays a sound and passes its stored index to the open
 * AchievementPopup. The selection background follows the toggle state.
 */
using UnityEngine;

public class AchievementListItem : LPUIListItem
{
	[SerializeField]
	private UILabel _name;
	[SerializeField]
	private GameObject _countBg;
	[SerializeField]
	private UISprite _icon;
	[SerializeField]
	private UISprite _starBG;
	[SerializeField]
	private UISlider _progressBar;
	[SerializeField]
	private UILabel _progressLabel;
	[SerializeField]
	private UIWidget _foreground;
	[SerializeField]
	private GameObject _selectBG;

	private RES_AchievementListData _itemData;
	private int _indexOfData;

	void OnDestroy()
    {
        _name = null;
        _countBg = null;
        _icon = null;
        _starBG = null;
        _progressBar = null;
        _progressLabel = null;
        _foreground = null;
        _selectBG = null;
    }

	public void SetInfo(RES_AchievementListData data,int idx,int curIndex)
	{
        _indexOfData = idx;
        if (idx == curIndex)
        {
            _selectBG.SetActive(true);
        }
        else
        {
            _selectBG.SetActive(false);
        }

        _itemData = data;
        _name.text = _itemData.name;
        _countBg.SetActive(_itemData.isCanAchieve);

        // A finished star level shows the real image plus a star sprite named from the level, e.g.
        // level 2 gives star2; otherwise the image shows only if the achievement is achievable,
        // else the common sprite.
        if (_itemData.finishStarLv > 0)
        {
            _starBG.gameObject.SetActive(true);

			_icon.spriteName = _itemData.imageName;
            _starBG.spriteName = string.Format("star{0}", _itemData.finishStarLv);
        }
        else
        {
			_starBG.gameObject.SetActive(false);
			if(_itemData.isCanAchieve)
			{
				_icon.spriteName = _itemData.imageName;
			}
			else
			{
				_icon.spriteName= "common";
			}
        }

        _progressLabel.text = string.Format("{0}/{1}", _itemData.showCount, _itemData.showTotalCount);
        _progressBar.foregroundWidget = _foreground;

		var v = _itemData.showCount;
		var t = _itemData.showTotalCount;
		var per = (float)v / (float)t;
        
        // Clamped to 1, e.g. 7 of 5 shows a full bar; a positive count over a zero total divides
        // to infinity and is clamped too.
        if(per > 1)
        {
			per = 1f;
		}

		// A zero count hides the foreground rather than setting the slider value to 0.
		if(v > 0)
		{
			_progressBar.value = per;
			_foreground.gameObject.SetActive(true);
		}
		else
		{
			_foreground.gameObject.SetActive(false);
		}
    }

	public void OnToggleChange()
	{
		if (UIToggle.current.value) {
            Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);

			var popup = PopupManager.instance.GetPopup<AchievementPopup>();

            popup.SelectAchievementItem(_indexOfData);
            _selectBG.SetActive(true);
		}
        else {
            _selectBG.SetActive(false);
        }
    }
}
