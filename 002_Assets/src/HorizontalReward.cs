/*
 * Shows a reward badge beside a level button. SetLevelReward picks the item sprite from the reward
 * type, shows the amount as "x" followed by the number, and mirrors the badge to the left or right
 * side.
 */
using UnityEngine;

public class HorizontalReward : MonoBehaviour
{
	public UISprite _rewardItem;
	public UILabel _rewardCount;
	public Transform _rotate;
	public UIWidget _widget;

	public void OnDestroy()
	{
		_rewardItem = null;
		_rewardCount = null;
		_rotate = null;
		_widget = null;
	}

	public void SetLevelReward(uint rewardType, uint rewardAmount, GameMode mod, bool isLeft)
	{
		_rewardItem.spriteName = ItemUtils.GetSpriteNameByRewardType((CommonRewardType)rewardType);
		_rewardCount.text = "x" + rewardAmount.ToString();

		if (isLeft)
		{
			gameObject.transform.localPosition = new Vector3(-81, 12, 0);
			// The left side mirrors the right: x is -81 instead of 81, and _rotate turns 180
			// degrees about z.
			_rotate.localRotation = Quaternion.Euler(new Vector3(0, 0, 180));
		}
		else
		{
			gameObject.transform.localPosition = new Vector3(81, 12, 0);
			_rotate.localRotation = Quaternion.identity;
		}

		// Depth 350 sits above the portrait depths used by HorizontalPhotoBox, which reach at most
		// 304.
		_widget.depth = 350;
		ParentHasChanged();
	}

	private void ParentHasChanged()
	{
		_rewardItem.ParentHasChanged();
		_rewardCount.ParentHasChanged();
	}
}
