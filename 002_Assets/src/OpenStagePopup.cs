/*
 * Offers to unlock a stage for ruby or friend coins. SetInfo reads both prices from the server
 * list, ignoring other money types, and stores the stage to unlock. Each button asks for
 * confirmation and checks the player's balance before sending REQ_StageOpen. A ruby shortfall
 * offers the ruby shop, while a coin shortfall only shows a message.
 */
using UnityEngine;

public class OpenStagePopup : LPCommonPopup
{
	public UILabel _friendCoin;

	public UILabel _ruby;

	private int priceRuby;

	private int priceFriendCoin;

	private int openGateIndex;

	public override void OnDestroy()
	{
		base.OnDestroy();
		_friendCoin = null;
		_ruby = null;
	}

	public void SetInfo(RES_StageOpenEnableInfo openInfo)
	{
		foreach (STAGE_OPEN_PRICEINFO stageOpenPriceInfo in openInfo.lstStageOpenPriceInfo)
		{
			switch ((MoneyType)stageOpenPriceInfo.nMoneyType)
			{
			case MoneyType.MT_RUBY:
				priceRuby = stageOpenPriceInfo.nPrice;
				_ruby.text = priceRuby.ToString();
				break;
			case MoneyType.MT_FRIENDSCOIN:
				priceFriendCoin = stageOpenPriceInfo.nPrice;
				_friendCoin.text = priceFriendCoin.ToString();
				break;
			}
		}
		// The stage index is later cast to ushort, so it must fit in 0 to 65535.
		openGateIndex = openInfo.nUnlockStage;
	}

	public void OnRubyButtonClicked()
	{
		string str = string.Format(Localization.Get("lobby_open_stage_byruby"), priceRuby);
		LPCommonDialog.ShowYesNo(str, delegate
		{
			if (LPCommon.instance.ruby < priceRuby)
			{
				LPCommonDialog.ShowYesNo(Localization.Get("lobby_shortage_of_ruby"), delegate
				{
					LobbyUIControl.instance.OnRubyShopButtonClicked();
				});
			}
			else
			{
				RequestStageOpen(MoneyType.MT_RUBY, priceRuby);
			}
		});
	}

	public void OnFriendCoinButtonClicked()
	{
		string str = string.Format(Localization.Get("lobby_open_stage_bycoin"), priceFriendCoin);
		LPCommonDialog.ShowYesNo(str, delegate
		{
			if (LPCommon.instance.friendCoin < priceFriendCoin)
			{
				LPCommonShowItems.instance.SetInfo(Localization.Get("lobby_shortage_of_coin"));
			}
			else
			{
				RequestStageOpen(MoneyType.MT_FRIENDSCOIN, priceFriendCoin);
			}
		});
	}

	/// <summary>
	/// Sends the chosen money type and stored stage. The price argument is not put into the
	/// request.
	/// </summary>
	private void RequestStageOpen(MoneyType type, int price)
	{
		REQ_StageOpen rEQ_StageOpen = new REQ_StageOpen();
		rEQ_StageOpen.nUserNo = LPCommon.instance.user._number;
		rEQ_StageOpen.nOpenMoneyType = (byte)type;
		rEQ_StageOpen.nUnlockStage = (ushort)openGateIndex;
		NetworkController.instance.HttpAsyncCall(rEQ_StageOpen, true, false, -1L, "rest/");
	}
}
