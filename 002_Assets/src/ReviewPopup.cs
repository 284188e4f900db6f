using UnityEngine;

/// <summary>
/// Asks the player to review the game for a reward (RES_RequestStoreReview), and shows the reward
/// the server gave (RES_StoreReviewFinishReward).
/// </summary>
public class ReviewPopup : LPCommonPopup
{
	public GameObject _requestView;
	public GameObject _rewardView;
	public UISprite _rewardIcon;
	public UILabel _rewardCount;

	public override void OnDestroy()
	{
		base.OnDestroy();
		_requestView = null;
		_rewardView = null;
		_rewardIcon = null;
		_rewardCount = null;
	}

	public void InitPopup(RES_RequestStoreReview msg)
	{
		_requestView.SetActive(true);
		_rewardView.SetActive(false);
		SetReward(msg.rewardType, msg.amount);
	}

	public void ShowRewardPopup(int rewardType, int amount)
	{
		_requestView.SetActive(false);
		_rewardView.SetActive(true);
		SetReward(rewardType, amount);
	}

	void SetReward(int rewardType, int amount)
	{
		ItemUtils.SetRewardTypeSprite((CommonRewardType)rewardType, _rewardIcon);
		_rewardCount.text = "x" + amount.ToString();
	}
}
