/*
 * Draws one shop cell from a ShopItemData. The cell shows the sale price next to the crossed-out
 * old price when the sale window is open and the limit is not used up; otherwise it shows only the
 * full price, shifted left. Awake stores the price label's starting position so that each SetInfo
 * call positions it from that base.
 */
using UnityEngine;

public class ShopItemListItem : MonoBehaviour {
	public UISprite _itemSpr;
	public UISprite _saleTag; // 大特賣
	public UISprite _limitSaleTag; // 限時特賣
	public UISprite _hotSaleTag;
	public UISprite _rubyIcon;
	public UISprite _goldIcon;
	public UISprite _eraseLine;
	public UILabel 	_priceOld;
	public UILabel 	_priceSale;
	public UILabel 	_contentCount;
	
	[HideInInspector]
	public int 				itemTableId;
	[HideInInspector]
	public CommonRewardType	itemRewardType;

	private Vector3 		curPricePos;

	private int				itemPriceOld;
	private int 			itemPriceSale;
	private ShopItemData 	curData;

	void Awake() {
		curPricePos = _priceSale.transform.localPosition;
	}
	
	void OnDestroy() {
		_itemSpr = null;
		_saleTag = null;
		_rubyIcon = null;
		_goldIcon = null;
		_priceOld = null;
		_priceSale = null;
		_hotSaleTag = null;
		_contentCount = null;
		_eraseLine = null;
		itemTableId = -1;
		itemRewardType = CommonRewardType.NONE;
	}

	public ShopItemData GetInfo() {
		return curData;
	}

	/// <summary>
	/// The sale tag marks an unlimited sale and the limited-sale tag a sale with a finite limit;
	/// both stay hidden outside the window or once the limit is used up.
	/// </summary>
	public void SetInfo(ShopItemData data) {
		curData = data;

		// check time
		long localTimeSeconds = TimeManager.instance.getLocalTime() / 1000;
		int localTimeMSeconds = (int)localTimeSeconds;
		bool isSaleEnable = false;
		if(localTimeMSeconds > data.startTime && localTimeMSeconds < data.endTime) {
			isSaleEnable = true;
		}
		_saleTag.gameObject.SetActive(false);
		_limitSaleTag.gameObject.SetActive(false);
		if(isSaleEnable) {
			if(data.buyLimitCount == 0 || data.buyLimitCount == -1) {
				_limitSaleTag.gameObject.SetActive(false);
				_saleTag.gameObject.SetActive(true);
			}
			else {
				int limitLeftCount = data.buyLimitCount - data.hasBuyCount;
				if(limitLeftCount <= 0) {
					isSaleEnable = false;
				}
				_saleTag.gameObject.SetActive(false);
				_limitSaleTag.gameObject.SetActive(true);
				if (!isSaleEnable){
					_limitSaleTag.gameObject.SetActive(false);
				}
			}
		}

		_hotSaleTag.gameObject.SetActive(false);

		ItemUtils.SetRewardTypeSprite(data.rewardTypeId, _itemSpr, new Vector2(90f, 90f));
		_rubyIcon.gameObject.SetActive(data.costType == 1);
		_goldIcon.gameObject.SetActive(data.costType == 2);
		_contentCount.text = "x" + data.amount;
		_priceOld.text = string.Empty + data.price;
		_priceSale.text = string.Empty + data.salePrice;

		if(!isSaleEnable) {
			// The shift is always computed from the stored position, so reused cells do not drift
			// with repeated calls.
			_priceSale.transform.localPosition = new Vector3(curPricePos.x - 33f , curPricePos.y, curPricePos.z); 
			_priceSale.text = string.Empty + data.price;
			_priceOld.gameObject.SetActive(false);
			_eraseLine.gameObject.SetActive(false);
		}
		else {
			_priceSale.transform.localPosition = curPricePos;
			_priceOld.gameObject.SetActive(true);
			_eraseLine.gameObject.SetActive(true);
		}

		itemTableId = data.itemTableId;
		itemRewardType = data.rewardTypeId;

		itemPriceOld = data.price;
		itemPriceSale = data.salePrice;
	}
}
