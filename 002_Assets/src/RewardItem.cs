using UnityEngine;

/// <summary>
/// One reward shown in a list or a row of a popup (novice and first-charge gifts, one-yuan buy, VIP packs):
/// its icon, its amount and its name.
/// </summary>
public class RewardItem : LPUIListItem
{
	public UISprite imageIcon;
	public UILabel amountLabel;
	public UILabel nameLabel;
	public GameObject specialMark;
	public UILabel specialLabel;

	/// <summary>
	/// Shows reward: with showName its name under the icon, with multiply its amount as "x" + amount;
	/// alpha is the icon's alpha (a pack not bought yet is shown faded).
	/// </summary>
	public void SetInfo(Reward reward, bool showName, bool multiply, float alpha)
	{
		ItemUtils.SetRewardTypeSprite(reward.rewardType, imageIcon);
		imageIcon.alpha = alpha;
		amountLabel.text = (multiply ? "x" : string.Empty) + reward.rewardAmount.ToString();
		if (nameLabel != null)
		{
			nameLabel.gameObject.SetActive(showName);
			nameLabel.text = showName ? ItemUtils.GetItemName(reward.rewardType) : string.Empty;
		}
		// Reset on every call so a reused list item does not keep the mark from its previous
		// reward; SetSpecial must come after SetInfo.
		if (specialMark != null)
			specialMark.SetActive(false);
	}

	/// <summary>Shows the item's special mark; args, when there are any, make up the text of its label.</summary>
	public void SetSpecial(params object[] args)
	{
		// No null check here, unlike SetInfo, so specialMark must be assigned.
		specialMark.SetActive(true);
		if (specialLabel != null)
			specialLabel.text = string.Concat(args);
	}
}
