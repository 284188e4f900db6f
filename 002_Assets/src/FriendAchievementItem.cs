/*
 * Fills a list row with an achievement's name and icon, and a star background whose sprite name is
 * "star" plus completeStarLv, e.g. "star3" for 3.
 */
using UnityEngine;
using RENVIVIA;

public class FriendAchievementItem : LPUIListItem {
	[SerializeField]
	private UILabel _name;
	[SerializeField]
	private UISprite _icon;
	[SerializeField]
	private UISprite _starBG;

	private RES_ShowAchievementData _data;

	void OnDestroy()
	{
	}

	public void SetInfo(RES_ShowAchievementData data){
		_data = data;
		_name.text = _data.name;
		_icon.spriteName = _data.imageName;
		_starBG.spriteName = "star" + _data.completeStarLv;
	}
}
