/*
 * Fills the one-yuan package popup. The button shows a bought or buy label and sprite based on
 * isReceive, and each reward slot is filled from the matching index of msg.rewardInfo. The
 * purchase starts only when the offline check passes and the package has not yet been received.
 */
using System.Collections.Generic;
using UnityEngine;

public class OneYuanBuyInfoPopup : LPCommonPopup
{
	[SerializeField]
	private UILabel btnLabel;

	[SerializeField]
	private UISprite _btnBG;

	[SerializeField]
	private List<RewardItem> _rewardList = new List<RewardItem>();

	public void SetInfo(RES_OneYuanBuyInfo msg)
	{
		if (msg.isReceive)
		{
			btnLabel.text = Localization.Get("lb_onebuy_btn_have");
			_btnBG.spriteName = "anniuhuiseda";
		}
		else
		{
			btnLabel.text = Localization.Get("lb_onebuy_btn_buy");
			_btnBG.spriteName = "anniuhuangseda";
		}
		int count = _rewardList.Count;
		// Slots are filled by index, so msg.rewardInfo needs at least as many entries as
		// _rewardList.
		for (int i = 0; i < count; i++)
		{
			_rewardList[i].SetInfo(msg.rewardInfo[i], false, true, 1f);
		}
	}

	public void OnButtonClick()
	{
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
		if (!NetworkProxy.CheckOfflineAndShowHint("offline_need_network"))
		{
			if (!LPCommon.instance.OneYuanReceive)
			{
				PurchaseInfo.Reset(PurchaseType.Package, PayType.None, SMSBillingUtil.GetMoney(SMSBillingUtil.Enum_SMS_B_Item.YiYuanLiBao) * 10, null, null, SMSBillingUtil.Enum_SMS_B_Item.YiYuanLiBao);
				Singleton<PurchaseManager>.Instance.Purchase(PurchaseInfo.Current);
			}
		}
	}
}
