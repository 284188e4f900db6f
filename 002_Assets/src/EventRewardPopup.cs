/*
 * Fills the event reward popup from one fixed reward: ItemUtils gives the icon and name for the
 * reward type, and the count shows as "x" and the amount, so 5 shows "x5".
 */
using UnityEngine;

/// <summary>
/// Shows the reward of an event stage (RES_V170_EventStageRewardNotify).
/// </summary>
public class EventRewardPopup : LPCommonPopup
{
	public UISprite _rewardIcon;
	public UILabel _rewardName;
	public UILabel _rewardCount;

	public override void OnDestroy()
	{
		base.OnDestroy();
		_rewardIcon = null;
		_rewardName = null;
		_rewardCount = null;
	}

	public void SetInfo(RENVIVIAFixedReward reward)
	{
		ItemUtils.SetRewardTypeSprite(reward.type, _rewardIcon);
		_rewardName.text = ItemUtils.GetItemName(reward.type);
		_rewardCount.text = "x" + reward.amount.ToString();
	}
}
