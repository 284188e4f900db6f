/*
 * Runs the purchase dialog for one shop item. InitPopup picks the lobby or the in-stage layout,
 * fills in the item's details and decides whether the sale price applies, using the local time and
 * the remaining purchase limit. The plus and minus buttons move curSetCount within its bounds, and
 * UpdateCountInfo redraws the totals. OnBuyButtonClicked checks the balance and sends the request.
 * OnReceiveBuyItemResult applies the reply to the cached lists and inventory, then either redraws
 * the dialog or closes it. FuckInit must run before InitPopup, because InitPopup reads curSetCount
 * for its labels and price total.
 */
using UnityEngine;
using RENVIVIA;

public class ShopItemBuyPopup : LPCommonPopup {
	
	/// <summary>
	/// Every UI array in this class is read through curLayer, so each array needs index 0 for the
	/// lobby layout and index 1 for the in-stage layout.
	/// </summary>
	public UILabel[]	_itemName;
	[SerializeField]
	private UILabel[]	_itemDesc;
	public UISprite[]	_itemSpr;
	public UILabel[]	_itemPackCount;
	
	public UILabel[]	_limitText;
	public UILabel[]	_canBuyText;
	public UIButton[] 	_plusBtn;
	public UIButton[] 	_minusBtn;
	public UIButton[] 	_plusBtnGrey;
	public UIButton[]	_minusBtnGrey;

	public UILabel[]	_oldTipText;
	public UILabel[] 	_oldPriceText;
	public UISprite[]	_eraseLine;
	public UISprite[]	_beforRubyTag;
	public UISprite[]	_beforcurGoldTag;
	public UISprite[]	_curRubyTag;
	public UISprite[] 	_curGoldTag;
	public UILabel[] 	_curPrice;

	[SerializeField]
	private GameObject	_bgBlack;
	[SerializeField]
	private GameObject	_bgBlue;
	[SerializeField]
	private GameObject	_blueCloseBtn;

	/// <summary>
	/// Only recomputed in InitPopup and OnReceiveBuyItemResult while a finite limit applies;
	/// otherwise it keeps its last value, which FuckInit sets to 0.
	/// </summary>
	private int 			limitLeftCount; // 剩餘可購買數量
	private int 			curSetCount; // 玩家設定數量
	private int 			curPrice; // 物品售價
	private bool			isSaleEnable; // 時間是否開賣
	private ShopItemData 	curShopItem; // 物品Data

	/// <summary>
	/// 0 selects the black-background lobby layout and 1 the blue in-stage layout; InitPopup sets
	/// it and every other method reuses it.
	/// </summary>
	private int				curLayer;

	/// <summary>
	/// Set to the total price of the last request sent by OnBuyButtonClicked and cleared by
	/// FuckInit.
	/// </summary>
	private int 			growthyTargetPrice;	// 成長型任務檢查用
	
	/// <summary>
	/// Puts the selection back to one unit with no price, no sale and no item; list rows call it
	/// before InitPopup, and closing registers it as the close delegate.
	/// </summary>
	public void FuckInit() {
		growthyTargetPrice = 0;
		limitLeftCount = 0;
		curSetCount = 1;
		curPrice = 0;
		isSaleEnable = false;
		curShopItem = null;
	}
	
	public override void OnDestroy() {
		base.OnDestroy();
		for (int i = 0; i < _itemName.Length; i++) {
			_itemName[i] = null;
		}
		_itemName = null;
		for (int i = 0; i < _itemDesc.Length; i++) {
			_itemDesc[i] = null;
		}
		_itemDesc = null;
		for (int i = 0; i < _itemSpr.Length; i++) {
			_itemSpr[i] = null;
		}
		_itemSpr = null;
		for (int i = 0; i < _itemPackCount.Length; i++) {
			_itemPackCount[i] = null;
		}
		_itemPackCount = null;

		for (int i = 0; i < _limitText.Length; i++) {
			_limitText[i] = null;
		}
		_limitText = null;
		for (int i = 0; i < _canBuyText.Length; i++) {
			_canBuyText[i] = null;
		}
		_canBuyText = null;
		for (int i = 0; i < _plusBtn.Length; i++) {
			_plusBtn[i] = null;
		}
		_plusBtn = null;
		for (int i = 0; i < _minusBtn.Length; i++) {
			_minusBtn[i] = null;
		}
		_minusBtn = null;
		for (int i = 0; i < _plusBtnGrey.Length; i++) {
			_plusBtnGrey[i] = null;
		}
		_plusBtnGrey = null;
		for (int i = 0; i < _minusBtnGrey.Length; i++) {
			_minusBtnGrey[i] = null;
		}
		_minusBtnGrey = null;

		for (int i = 0; i < _oldPriceText.Length; i++) {
			_oldPriceText[i] = null;
		}
		_oldPriceText = null;

		for (int i = 0; i < _curRubyTag.Length; i++) {
			_curRubyTag[i] = null;
		}
		_curRubyTag = null;
		for (int i = 0; i < _curGoldTag.Length; i++) {
			_curGoldTag[i] = null;
		}
		_curGoldTag = null;
		for (int i = 0; i < _curPrice.Length; i++) {
			_curPrice[i] = null;
		}
		_curPrice = null;

		_beforRubyTag = null;
		_beforcurGoldTag = null;
	}

	/// <summary>
	/// The dialog counts as modal only while a stage instance exists.
	/// </summary>
	public override bool GetIsModal() {
		if(StageControl.instance) {
			return true;
		}
		return false;
	}
	
	public void BlueCloseButtonChangeAnchor() {
		if(StageControl.instance) {
			_blueCloseBtn.GetComponent<UIAnchor>().enabled = true;
		}
	}

	/// <summary>
	/// The layout choice must come first, because every later write goes to the widgets at
	/// curLayer.
	/// </summary>
	public void InitPopup(ShopItemData data) {
		curLayer = 0;
		// 換背景
		if(StageControl.instance) {
			_bgBlack.SetActive(false);
			_bgBlue.SetActive(true);
			curLayer = 1;
			_blueCloseBtn.GetComponent<UIAnchor>().enabled = true;
		}
		else {
			_bgBlack.SetActive(true);
			_bgBlue.SetActive(false);
		}

		curShopItem = data;
		_itemName[curLayer].text = ItemUtils.GetItemName(data.rewardTypeId);
		ItemUtils.SetRewardTypeSprite(data.rewardTypeId, _itemSpr[curLayer], new Vector2(120f, 120f));
		_itemPackCount[curLayer].text = "x" + data.amount;
		_itemDesc[curLayer].text = ItemUtils.GetItemDesc(data.rewardTypeId);
		_canBuyText[curLayer].text = string.Empty + curSetCount;
		
		// check time
		long localTime = TimeManager.instance.getLocalTime() / 1000;
		int localTimeMSeconds = (int)localTime;
		isSaleEnable = false;
		if(localTimeMSeconds > data.startTime && localTimeMSeconds < data.endTime) {
			isSaleEnable = true;
		}

		// 判斷是否可顯示限量可購買數量
		if(isSaleEnable) {
			// A limit of 0 or -1 means no limit, so no remaining-count label is shown.
			if(data.buyLimitCount == 0 || data.buyLimitCount == -1) {
				_limitText[curLayer].gameObject.SetActive(false);
			}
			else {
				// Example: limit 3 with 1 bought leaves 2; with 3 bought it leaves 0, which turns
				// the sale off and falls back to the full price below.
				limitLeftCount = data.buyLimitCount - data.hasBuyCount;
				
				if(limitLeftCount < 0) { // 避免不明問題導致剩餘可購買數量為-1
					limitLeftCount = 0;
				}
				
				_limitText[curLayer].gameObject.SetActive(true);
				if(limitLeftCount == 0) {
					isSaleEnable = false;
				}
			}
		}
		
		// 指定顯示價格
		if(isSaleEnable) {
			if(data.buyLimitCount != 0 && data.buyLimitCount != -1) {
				// The label shows what would remain after buying the current selection: with 2
				// left and 1 selected it shows 1, and with 1 left it is hidden.
				if((limitLeftCount - curSetCount) == 0) {
					_limitText[curLayer].gameObject.SetActive(false);
				} else {
					_limitText[curLayer].gameObject.SetActive(true);
					string txt = Localization.Get("lb_limit_tips");
					txt = string.Format(txt, limitLeftCount - curSetCount);
					_limitText[curLayer].text = txt;
				}
				if(limitLeftCount != 0) {
					curPrice = data.salePrice;
				}
				else {
					curPrice = data.price;
				}
			}
			else {
				curPrice = data.salePrice;
			}
			
			// 顯示原價
			_oldTipText[curLayer].gameObject.SetActive(true);
			_eraseLine[curLayer].gameObject.SetActive(true);
			// costType 1 shows the ruby tag and 2 the gold tag; any other value shows neither.
			_beforRubyTag[curLayer].gameObject.SetActive(data.costType == 1);
			_beforcurGoldTag[curLayer].gameObject.SetActive(data.costType == 2);
			_oldPriceText[curLayer].gameObject.SetActive(true);
			_oldPriceText[curLayer].text = string.Empty + data.price;
		}
		// 不位於販賣時間內, 設定原價
		else {
			_oldTipText[curLayer].gameObject.SetActive(false);
			_beforRubyTag[curLayer].gameObject.SetActive(false);
			_beforcurGoldTag[curLayer].gameObject.SetActive(false);
			_limitText[curLayer].gameObject.SetActive(false);
			_eraseLine[curLayer].gameObject.SetActive(false);
			_oldPriceText[curLayer].gameObject.SetActive(false);
			
			curPrice = data.price;
		}
		_curRubyTag[curLayer].gameObject.SetActive(data.costType == 1);
		_curGoldTag[curLayer].gameObject.SetActive(data.costType == 2);
		// Shows the total charge, for example 3 units at 50 each shows 150.
		_curPrice[curLayer].text = string.Empty + (curSetCount * curPrice);
		
		// 數量增加按鈕
		if(isSaleEnable) {
			if(data.buyLimitCount == 0 || data.buyLimitCount == -1) {
				_plusBtn[curLayer].gameObject.SetActive(true);
				_plusBtnGrey[curLayer].gameObject.SetActive(false);
			}
			else {
				// With a limit, plus is usable only when more than one unit remains, since the
				// selection already starts at one.
				_plusBtn[curLayer].gameObject.SetActive(limitLeftCount > 1);
				_plusBtnGrey[curLayer].gameObject.SetActive(limitLeftCount <= 1);
			}
		}
		else {
			_plusBtn[curLayer].gameObject.SetActive(true);
			_plusBtnGrey[curLayer].gameObject.SetActive(false);
		}

		// 數量減少按鈕
		_minusBtnGrey[curLayer].gameObject.SetActive(true);
		_minusBtn[curLayer].gameObject.SetActive(false);
	}

	public void DestroyItem() {	
	}

	/// <summary>
	/// The branch is chosen by LPCommon.instance.itemCategory: 9 or 10 is the normal shop, 3 is
	/// level-start items, and 4 or 2 is in-game items. Each branch adds result.buyCount to the
	/// cached item whose itemTableId equals goodsNo; if none matches, curShopItem stays the
	/// previously shown item.
	/// </summary>
	public void OnReceiveBuyItemResult(RES_ShopItemsBuy result) {

		// 普通商店物品分第9, 10類
		if(LPCommon.instance.itemCategory == 9 || LPCommon.instance.itemCategory == 10) {
			// 儲存記憶體中的商店物品此物件更新已購買數量
			for(int i = 0 ; i < LPCommon.instance._shopListItems.Count ; i++) {
				ShopItemData data = LPCommon.instance._shopListItems[i];
				if(data.itemTableId == result.goodsNo) {
					data.hasBuyCount = data.hasBuyCount + result.buyCount;
					curShopItem = data;
					break;
				}
			}

			// 判斷是否正限時販賣三折中, 購買數量超過上限(重新拿取折扣)
			long localTime = TimeManager.instance.getLocalTime() / 1000;
			int localTimeMSeconds = (int)localTime;
			bool isSaleTimeEnable = false;
			if(localTimeMSeconds > curShopItem.startTime && localTimeMSeconds < curShopItem.endTime) {
				isSaleTimeEnable = true;
			}
			if(isSaleTimeEnable && curShopItem.buyLimitCount != 0 && curShopItem.buyLimitCount != -1) {
				limitLeftCount = curShopItem.buyLimitCount - curShopItem.hasBuyCount;
				
				// 重新拿取折扣, 如購買數量”大於或等於”餘額
				// 注意: 只有小於時不需要更新, 等於時如果沒有更新(重新拿取折扣)則二次購買會出現以五折購入.
				if(limitLeftCount <= 0) {
					// 拿商店物件取各物件數據
					ShopPopup popup = PopupManager.instance.GetPopup<ShopPopup>();
					// The shop list is rebuilt only when its item container is visible.
					if(popup.GetShopItemContainer.gameObject.activeSelf) {
						popup._itemDragPanel.RemoveAll();
						popup._isInitDragPanel = true;
						popup.ShowItemListView(); // 顯示物品
					}
				}
			}
			
			// The dialog stays open and is redrawn from one unit with the updated bought count.
			curSetCount = 1;
			InitPopup(curShopItem);
		}
		// 關卡開始物品
		else if (LPCommon.instance.itemCategory == 3) {

			// 儲存記憶體中的商店物品此物件更新已購買數量
			for(int i = 0 ; i < LPCommon.instance._levelStartItems.Count ; i++) {
				ShopItemData data = LPCommon.instance._levelStartItems[i];
				if(data.itemTableId == result.goodsNo) {
					data.hasBuyCount = data.hasBuyCount + result.buyCount;
					curShopItem = data;
					break;
				}
			}

			CommonRewardType type = curShopItem.rewardTypeId;

			// 增加到memory
			if(LPCommon.instance._dicInventory.ContainsKey(type)) {
				LPCommon.instance._dicInventory[type].nRemainCount += (uint)result.buyCount;
			}
			else {
				USER_ITEM item = new USER_ITEM();
				item.nItemType = type;
				item.nRemainCount = (uint)result.buyCount;
				LPCommon.instance._dicInventory.Add(type, item);
			}
			
			// 關閉popup
			OnClosePopupButtonClicked();

			// After closing, the lobby inventory display is refreshed only when a lobby UI
			// instance exists.
			if(LobbyUIControl.instance) {
				LobbyUIControl.instance.UpdateLevelMainInventory();
			}
		}
		// 任意進去物品
		else if(LPCommon.instance.itemCategory == 4 || LPCommon.instance.itemCategory == 2) {
			// 儲存記憶體中的商店物品此物件更新已購買數量
			for(int i = 0 ; i < LPCommon.instance._ingameListItems.Count ; i++) {
				ShopItemData data = LPCommon.instance._ingameListItems[i];
				if(data.itemTableId == result.goodsNo) {
					data.hasBuyCount = data.hasBuyCount + result.buyCount;
					curShopItem = data;
					break;
				}
			}
			
			CommonRewardType type = curShopItem.rewardTypeId;
			
			// 增加到memory
			if(LPCommon.instance._dicInventory.ContainsKey(type)) {
				LPCommon.instance._dicInventory[type].nRemainCount += (uint)result.buyCount;
			}
			else {
				USER_ITEM item = new USER_ITEM();
				item.nItemType = type;
				item.nRemainCount = (uint)result.buyCount;
				LPCommon.instance._dicInventory.Add(type, item);
			}
			
			// 關閉popup
			OnClosePopupButtonClicked();
			
			// 在關卡中則刷新道具數目
			if(StageControl.instance) {
				// In a running stage, the stage's item counts are redrawn to match the updated
				// inventory.
				StageControl.instance._stage.UpdateItemCount();
			}
		}
	}

	/// <summary>
	/// The charge is curSetCount times curPrice, for example 2 × 30 = 60. costType 1 is checked
	/// against ruby and 2 against friendCoin; any other costType skips the balance check. Nothing
	/// here changes balances or counts locally.
	/// </summary>
	public void OnBuyButtonClicked() {
		NewbieDotController.Send("popup", "touch", GetName(), "buy");
		int needUseGem = curSetCount * curPrice;
		
		if(curShopItem.costType == 1) { // 鵝卵石
			if(LPCommon.instance.ruby < needUseGem) {
				PopupManager.instance.ShowPopup<LackRubyPopup>();
				return;
			}
		}
		else if (curShopItem.costType == 2) { // 好友幣 (生命沒有購買商店)
			if(LPCommon.instance.friendCoin < needUseGem) {
				// 顯示好友幣不足
				LPCommonShowItems.instance.SetInfo(Localization.Get("lb_lack_coin"));
				return;
			}
		}
		
		REQ_ShopItemsBuy req = new REQ_ShopItemsBuy();
		req.userNo = LPCommon.instance.user._number;
		req.nGoodsNo = curShopItem.itemTableId;
		// The selection fits in a short because it is capped at 99 or the remaining limit.
		req.buyCount = (short)curSetCount;
		req.price = curSetCount * curPrice;
		growthyTargetPrice = req.price;
		NetworkController.instance.HttpAsyncCall((RENVIVIA.IMessage)req);
	}

	public override void OnClosePopupButtonClicked() {
		// 按連點防護
		if(close) {
			return;
		}

		// The top UI highlight is switched off only when the shop list popup is not open
		// underneath.
		if(!PopupManager.instance.IsPopupShown<ShopPopup>()) {
			LobbyUIControl.instance._topUI.SetHighLight(false, false);
		}
		
		SetDelegate(() => {
			FuckInit();
		}, false);
		base.OnClosePopupButtonClicked();
	}

	/// <summary>
	/// The remaining count is limit minus bought minus selection; for example 5 − 2 − 3 = 0, which
	/// hides the label. The old price is always rewritten as count times full price, even while its
	/// label is hidden.
	/// </summary>
	private void UpdateCountInfo() {
		// 限量物品的剩餘數量
		if(isSaleEnable && curShopItem.buyLimitCount != 0 && curShopItem.buyLimitCount != -1) {
			int res = curShopItem.buyLimitCount - curShopItem.hasBuyCount - curSetCount;
			// 剩餘可購買數為0不顯示.
			if(res == 0) {
				_limitText[curLayer].gameObject.SetActive(false);
			} else {
				_limitText[curLayer].gameObject.SetActive(true);
				string txt = Localization.Get("lb_limit_tips");
				
				txt = string.Format(txt, res);
				_limitText[curLayer].text = txt;
			}
		}

		// 價格與購買數量
		_oldPriceText[curLayer].text = string.Empty + (curSetCount * curShopItem.price);
		_curPrice[curLayer].text = string.Empty + (curSetCount * curPrice);
		_canBuyText[curLayer].text = string.Empty + curSetCount;
	}

	/// <summary>
	/// With no limit, or outside the sale window, the selection is capped at 99; with a limit it is
	/// capped at limitLeftCount. For example, with 3 left, going from 2 to 3 reaches the cap and
	/// greys plus. Minus is enabled afterwards in every case.
	/// </summary>
	public void OnClickButtonPlus() {
		// 時間內
		if(isSaleEnable) {
			// 限量為0或-1表示無限, 最高99個
			if(curShopItem.buyLimitCount == -1 || curShopItem.buyLimitCount == 0) {
				curSetCount++;
				curPrice = curShopItem.salePrice;
				if(curSetCount >= 99) {
					curSetCount = 99;
					_plusBtn[curLayer].gameObject.SetActive(false);
					_plusBtnGrey[curLayer].gameObject.SetActive(true);
				}
			}
			// 非無限數, 最高如物品限定
			else {
				if(limitLeftCount > 1) {
					curSetCount++;
					curPrice = curShopItem.salePrice;
					if(curSetCount >= limitLeftCount) {
						curSetCount = limitLeftCount;
						_plusBtn[curLayer].gameObject.SetActive(false);
						_plusBtnGrey[curLayer].gameObject.SetActive(true);
					}
				}
			}
		}
		// 時間外, 最高99個
		else {
			curPrice = curShopItem.price;
			curSetCount++;
			if(curSetCount >= 99) {
				curSetCount = 99;
				_plusBtn[curLayer].gameObject.SetActive(false);
				_plusBtnGrey[curLayer].gameObject.SetActive(true);
			}
		}

		_minusBtnGrey[curLayer].gameObject.SetActive(false);
		_minusBtn[curLayer].gameObject.SetActive(true);

		UpdateCountInfo();
	}
	
	/// <summary>
	/// Mirrors the plus button: the selection never drops below one, and plus is re-enabled
	/// afterwards.
	/// </summary>
	public void OnClickButtonMinus() {
		// 時間內
		if(isSaleEnable) {
			// 限量為0或-1表示無限, 最小為1個
			if(curShopItem.buyLimitCount == -1 || curShopItem.buyLimitCount == 0) {
				curSetCount--;
				curPrice = curShopItem.salePrice;
				if(curSetCount <= 1) {
					curSetCount = 1;
					_minusBtnGrey[curLayer].gameObject.SetActive(true);
					_minusBtn[curLayer].gameObject.SetActive(false);
				}
			}
			// 非無限數, 最小為1個
			else {
				if(limitLeftCount > 1) {
					curSetCount--;
					curPrice = curShopItem.salePrice;
					if(curSetCount <= 1) {
						curSetCount = 1;
						_minusBtnGrey[curLayer].gameObject.SetActive(true);
						_minusBtn[curLayer].gameObject.SetActive(false);
					}
				}			
			}
		}
		// 時間外, 最小為1個
		else {
			curPrice = curShopItem.price;
			curSetCount--;
			if(curSetCount <= 1) {
				curSetCount = 1;
				_minusBtnGrey[curLayer].gameObject.SetActive(true);
				_minusBtn[curLayer].gameObject.SetActive(false);
			}
		}
		
		_plusBtn[curLayer].gameObject.SetActive(true);
		_plusBtnGrey[curLayer].gameObject.SetActive(false);

		UpdateCountInfo();
	}
}
