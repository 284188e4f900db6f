using UnityEngine;

/// <summary>
/// Asks the player to review the game for a reward (RES_RequestStoreReview), answers the server with
/// REQ_StoreReviewFinishReward, and shows the reward it gave (RES_StoreReviewFinishReward).
/// </summary>
public class ReviewPopup : LPCommonPopup
{
	public GameObject _requestView;
	public GameObject _rewardView;
	public UISprite _rewardIcon;
	public UILabel _rewardCount;

	string _reviewEventId = string.Empty;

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
		_reviewEventId = msg.reviewEventId;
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

	public void OnReviewButtonClicked()
	{
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
		RequestFinishReview(false);
		OnClosePopupButtonClicked();
	}

	public void OnDeclineButtonClicked()
	{
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_CLOSE);
		RequestFinishReview(true);
		OnClosePopupButtonClicked();
	}

	void RequestFinishReview(bool isReviewDecline)
	{
		REQ_StoreReviewFinishReward req = new REQ_StoreReviewFinishReward();
		req.userNo = LPCommon.instance.user._number;
		req.reviewEventId = _reviewEventId;
		req.isReviewDecline = isReviewDecline;
		NetworkController.instance.HttpAsyncCall(req);
	}
}
