/*
 * One heart product in the shop list. SetInfo stores the goods id, heart type, value and the two
 * event ids. Buying asks for confirmation, then sends REQ_V130_BuyHeartGoods with those stored
 * fields. Type 2 products show their value with an h suffix and use a confirmation text formatted
 * with that value.
 */
using UnityEngine;

public class HeartShopListItem : LPUIListItem
{
	// UI components
	public UILabel _heartAmount;
	public UILabel _price;
	public UIButton _buyButton;
	
	private int _heartType = 0;
	private int _heartValue = 0;
	
	private int _goodsId = 0;
	private string timebaseHeartEventId;
	private string heartSaleEventId;
	
	
	private void OnDestroy()
	{
		_heartAmount = null;
		_price = null;
		_buyButton = null;
	}

	public void SetInfo(HeartGoods_V130 info, HeartGoodsData heartData, string timebaseEventId, string saleEventId)
	{
		timebaseHeartEventId = timebaseEventId;
		heartSaleEventId = saleEventId;
		
		if(heartData.heartType == 2)
		{
			_heartAmount.text = heartData.value.ToString() + "h";
		}
		else
		{
			_heartAmount.text = heartData.value.ToString();
		}
		
		// A non-empty sale event id selects info.salePrice; a null or empty one falls back to
		// heartData.price.
		_price.text = !string.IsNullOrEmpty(heartSaleEventId) ? info.salePrice.ToString() : heartData.price.ToString();
		_heartType = heartData.heartType;
		_heartValue = heartData.value;
		_goodsId = info.id;
	}

	public void OnPlayButtonSound()
	{
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
	}
	
	public void OnPurchaseButtonClicked()
	{
		// A click is ignored while another request is still waiting for its response.
		if(NetworkController.isWaitingForResponse == true)
			return;
		
		if(_heartType == 2)
		{
			string str = string.Format(Localization.Get("lb_heart_timebase_purchase"), _heartValue);
			LPCommonDialog.ShowYesNo(str, delegate() {
				
				REQ_V130_BuyHeartGoods req = new REQ_V130_BuyHeartGoods();
				req.userNo = LPCommon.instance.user._number;
				req.nHeartGoodsId = _goodsId;
				req.heartSaleEventId = heartSaleEventId;
				req.timebaseHeartEventId = timebaseHeartEventId;
				NetworkController.instance.HttpAsyncCall(req, true, false, -1, "rest/");
				
			}, null, "msg_btn_yes", "msg_btn_no", 0);
		}
		else
		{
			LPCommonDialog.ShowYesNo(Localization.Get("lobby_buy_heart"), delegate() {
				
				REQ_V130_BuyHeartGoods req = new REQ_V130_BuyHeartGoods();
				req.userNo = LPCommon.instance.user._number;
				req.nHeartGoodsId = _goodsId;
				req.heartSaleEventId = heartSaleEventId;
				req.timebaseHeartEventId = timebaseHeartEventId;
				NetworkController.instance.HttpAsyncCall(req, true, false, -1, "rest/");
				
			}, null, "msg_btn_yes", "msg_btn_no", 0);
		}
	}
}
