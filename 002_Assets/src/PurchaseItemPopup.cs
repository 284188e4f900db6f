/*
 * A popup for buying one in-game item with rubies, offered both as a single unit and as a bundle.
 * SetInfo receives the goods list for an item type and sets the item's art and text. For each
 * goods entry it calls the count and price setters, which choose between a plain display and a
 * previous/new pair and remember the effective values. Those remembered values and goods numbers
 * are what the two purchase buttons hand to PurchaseManager. SetFriendCoinOven switches to a
 * friend-coin layout, and closing the popup counts closes to trigger a periodic promotion request.
 */
using System;
using UnityEngine;

public class PurchaseItemPopup : LPCommonPopup
{
	public UIButton _buttonSingle;
	public UIButton _buttonBundle;
	public GameObject _rubyItem;
	public GameObject _friendCoinItem;
	
	public GameObject _prevSinglePriceAnchor;
	public GameObject _newSinglePriceAnchor;
	
	public GameObject _prevBundlePriceAnchor;
	public GameObject _newBundlePriceAnchor;
	
	public GameObject _prevSingleCountAnchor;
	public GameObject _newSingleCountAnchor;
	
	public GameObject _prevBundleCountAnchor;
	public GameObject _newBundleCountAnchor;

    public UILabel _itmeName;
	public UILabel _itmeDesc;
	public UILabel _rubyCnt;

    public UISprite _itemSingleIcon;
    public UILabel _itemSingleCount;
	public UILabel _itemPrevSingleCount;
	public UILabel _itemNewSingleCount;
    public UILabel _itemSinglePrice;
	public UILabel _itemPrevSinglePrice;
	public UILabel _itemNewSinglePrice;

	public UISprite _itemBundleIcon;
	public UILabel _itemBundleCount;
	public UILabel _itemPrevBundleCount;
	public UILabel _itemNewBundleCount;
	public UILabel _itemBundlePrice;
	public UILabel _itemPrevBundlePrice;
	public UILabel _itemNewBundlePrice;

	public GameObject _itemBundleSale;
	public UILabel _itemBundleDiscountRatio;

    /// <summary>
    /// Goods numbers of the last single and bundle entries seen in SetInfo; they are passed along
    /// with the purchases.
    /// </summary>
    private uint _itemSingleGoodsNo;
    private uint _itemBundleGoodsNo;
	// 낱개와 세트에 새로 가격을 설정해줄것에 대한 변수
	private uint _singlePrice;
	private uint _bundlePrice;
	private uint _singleCount;
	private uint _bundleCount;

	/// <summary>
	/// Event ids taken from the goods response and sent with RequestBuyGameGoodsInGame.
	/// </summary>
	private string _discountEventId = string.Empty;
	private string _bonusEventId    = string.Empty;

	private ushort _type;
	private CommonRewardType _itemType;

	/// <summary>
	/// After the base teardown, drops every UI reference. SetButtonEnable checks for null buttons,
	/// so calls made after this return quietly.
	/// </summary>
	public override void OnDestroy()
	{
		base.OnDestroy();
		this._buttonSingle = null;
		this._buttonBundle = null;
		this._rubyItem = null;
		this._friendCoinItem = null;
		this._itmeName = null;
		this._itmeDesc = null;
		this._rubyCnt = null;

		this._prevSinglePriceAnchor = null;
		this._newSinglePriceAnchor = null;

		this._prevBundlePriceAnchor = null;
		this._newBundlePriceAnchor = null;

		this._prevSingleCountAnchor = null;
		this._newSingleCountAnchor = null;

		this._prevBundleCountAnchor = null;
		this._newBundleCountAnchor = null;

        this._itemSingleIcon = null;
		this._itemSingleCount = null;
		this._itemPrevSingleCount = null;
		this._itemNewSingleCount = null;
        this._itemSinglePrice = null;
		this._itemPrevSinglePrice = null;
		this._itemNewSinglePrice = null;

        this._itemBundleIcon = null;
		this._itemBundleCount = null;
		this._itemPrevBundleCount = null;
		this._itemNewBundleCount = null;
		this._itemBundlePrice = null;
		this._itemPrevBundlePrice = null;
		this._itemNewBundlePrice = null;
		this._itemBundleSale = null;
		this._itemBundleDiscountRatio = null;
	}

	/// <summary>
	/// A discount is shown only when newPrice is above 0 and below prevPrice; then both prices
	/// appear and newPrice becomes the effective price. Otherwise only prevPrice shows, which
	/// covers newPrice 0 or a newPrice that is not lower. For 100 and 80 the result is 80; for 100
	/// and 0 it is 100.
	/// </summary>
	public uint SetSinglePrice(uint prevPrice, uint newPrice)
	{
		Logger.Log("Single prevPrice = " + prevPrice + " newPrice = " + newPrice);
		if (newPrice > 0 && prevPrice > newPrice)
		{
			this._prevSinglePriceAnchor.SetActive(false);
			this._newSinglePriceAnchor.SetActive(true);
			
			this._itemPrevSinglePrice.text = "" + prevPrice;
			this._itemNewSinglePrice.text = "" + newPrice;
			this._singlePrice = newPrice;
			
			return newPrice;
		}
		else
		{
			this._prevSinglePriceAnchor.SetActive(true);
			this._newSinglePriceAnchor.SetActive(false);

			this._itemSinglePrice.text = "" + prevPrice;
			this._singlePrice = prevPrice;

			return prevPrice;
		}
	}

	/// <summary>
	/// A zero bonus shows the plain count. Any bonus shows the original count next to count + bonus
	/// and returns the sum; for example, 5 with bonus 1 gives 6.
	/// </summary>
	public uint SetSingleCount(uint count, uint bonus)
	{
		Logger.Log("Single count = " + count + " bonus = " + bonus);
		if (bonus == 0)
		{
			this._prevSingleCountAnchor.SetActive(true);
			this._newSingleCountAnchor.SetActive(false);

			this._itemSingleCount.text = "" + count;
			this._singleCount = count;
			
			return count;
		}
		else
		{
			var newCount = count + bonus;

			this._prevSingleCountAnchor.SetActive(false);
			this._newSingleCountAnchor.SetActive(true);
			
			this._itemPrevSingleCount.text = "" + count;
			this._itemNewSingleCount.text = "" + newCount;
			this._singleCount = newCount;
			
			return newCount;
		}
	}

	/// <summary>
	/// Bundle version of SetSinglePrice with the same rule: a lower, non-zero newPrice wins,
	/// otherwise prevPrice.
	/// </summary>
	public uint SetBundlePrice(uint prevPrice, uint newPrice)
	{
		Logger.Log("Bundle prevPrice = " + prevPrice + " newPrice = " + newPrice);
		if (newPrice > 0 && prevPrice > newPrice)
		{
			this._prevBundlePriceAnchor.SetActive(false);
			this._newBundlePriceAnchor.SetActive(true);

			this._itemPrevBundlePrice.text = "" + prevPrice;
			this._itemNewBundlePrice.text = "" + newPrice;
			this._bundlePrice = newPrice;
			
			return newPrice;
		}
		else
		{
			this._prevBundlePriceAnchor.SetActive(true);
			this._newBundlePriceAnchor.SetActive(false);
			
			this._itemBundlePrice.text = "" + prevPrice;
			this._bundlePrice = prevPrice;
			
			return prevPrice;
		}
	}

	/// <summary>
	/// Bundle version of SetSingleCount: returns count + bonus, or just count when bonus is 0.
	/// </summary>
	public uint SetBundleCount(uint count, uint bonus)
	{
		Logger.Log("Bundle  count = " + count + " bonus = " + bonus);
		if (bonus == 0)
		{
			this._prevBundleCountAnchor.SetActive(true);
			this._newBundleCountAnchor.SetActive(false);

			this._itemBundleCount.text = "" + count;
			this._bundleCount = count;
			
			return count;
		}
		else
		{
			var newCount = count + bonus;
			
			this._prevBundleCountAnchor.SetActive(false);
			this._newBundleCountAnchor.SetActive(true);
			
			this._itemPrevBundleCount.text = "" + count;
			this._itemNewBundleCount.text = "" + newCount;
			this._bundleCount = newCount;
			
			return newCount;
		}
	}

	/// <summary>
	/// Acts only when both buttons are still assigned. SetInfo enables them; the buy request and
	/// closing disable them.
	/// </summary>
	public void SetButtonEnable(bool enable)
	{
		if(this._buttonSingle == null || this._buttonBundle == null)
		{
			return;
		}

		this._buttonSingle.isEnabled = enable;
		this._buttonBundle.isEnabled = enable;
	}

	/// <summary>
	/// Maps the item type to its icon sprite (the same for single and bundle) and to its localized
	/// name and description. A type not listed leaves the previous art and text in place.
	/// </summary>
	private void SetItemInfo(CommonRewardType type)
	{
		Logger.Log("type = " + type);

		switch(type)
		{
		case CommonRewardType.CRT_RAINBOW_BALL:
			_itemSingleIcon.spriteName  = "ingame item_rainbow_popup_001";
			_itemBundleIcon.spriteName  = "ingame item_rainbow_popup_001";
			_itmeName.text = Localization.Get("lobby_item_rainbow_ball");
			_itmeDesc.text = Localization.Get("lobby_desc_rainbow_ball");
			break;
		case CommonRewardType.CRT_MIX_BALL:
			_itemSingleIcon.spriteName  = "ingame item_mixball_popup_001";      
			_itemBundleIcon.spriteName  = "ingame item_mixball_popup_001";      
			_itmeName.text = Localization.Get("lobby_item_mix_ball");
			_itmeDesc.text = Localization.Get("lobby_desc_mix_ball");
			break;
		case CommonRewardType.CRT_HAMMER:
			_itemSingleIcon.spriteName  = "ingame_item_hammer_game";  		
			_itemBundleIcon.spriteName  = "ingame_item_hammer_game";  		
			_itmeName.text = Localization.Get("lobby_item_hammer_string");
			_itmeDesc.text = Localization.Get("lobby_item_hammer_desc");
			break;
		case CommonRewardType.CRT_ADDMOVE_FIVE:
			_itemSingleIcon.spriteName  = "ingame_item_move5_game"; 		
			_itemBundleIcon.spriteName  = "ingame_item_move5_game"; 		
			_itmeName.text = Localization.Get("lobby_item_add5_string");
			_itmeDesc.text = Localization.Get("lobby_item_add5_desc");
			break;
		case CommonRewardType.CRT_MAGICSTICK:
			_itemSingleIcon.spriteName  = "ingame_item_magic_stick_game";	
			_itemBundleIcon.spriteName  = "ingame_item_magic_stick_game";	
			_itmeName.text = Localization.Get("lobby_item_magicwand_string");
			_itmeDesc.text = Localization.Get("lobby_item_magicwand_desc");
			break;
		case CommonRewardType.CRT_REFRESH:
			_itemSingleIcon.spriteName  = "ingame_item_refresh_game";		
			_itemBundleIcon.spriteName  = "ingame_item_refresh_game";		
			_itmeName.text = Localization.Get("lobby_item_refresh_string");
			_itmeDesc.text = Localization.Get("lobby_item_refresh_desc");
			break;
		case CommonRewardType.CRT_MAGIC_HAND:
			_itemSingleIcon.spriteName  = "ingame-item_magicglove_game";		
			_itemBundleIcon.spriteName  = "ingame-item_magicglove_game";		
			_itmeName.text = Localization.Get("lobby_item_magicglove_string");
			_itmeDesc.text = Localization.Get("lobby_item_magicglove_desc");
			break;
		case CommonRewardType.CRT_BOMB_TRIGGER:
			_itemSingleIcon.spriteName  = "ingame-item_bombswitch_game";		
			_itemBundleIcon.spriteName  = "ingame-item_bombswitch_game";		
			_itmeName.text = Localization.Get("lobby_item_bombtrigger_string");
			_itmeDesc.text = Localization.Get("lobby_item_bombtrigger_desc");
			break;
		}
	}

	/// <summary>
	/// Each goods entry with count above 1 is treated as the bundle and every other entry as the
	/// single unit. A later entry of the same kind overwrites the earlier one's goods number,
	/// display and ratio.
	/// </summary>
	public void SetInfo(RES_V130_GetGameGoodsListByItemType msg)
	{
		_rubyCnt.text = LPCommon.instance.ruby.ToString();

		_rubyItem.SetActive(true);
		_friendCoinItem.SetActive(false);
		// Description position for the ruby layout; SetFriendCoinOven moves it to y 50.
		_itmeDesc.transform.localPosition = new Vector3(0, 8, 0);
		
		SetButtonEnable(true);
		
		_itemType = msg.itemType;
		
		SetItemInfo(this._itemType);

		this._discountEventId = msg.discountEventId;
		this._bonusEventId    = msg.bonusEventId;
		
		var salePercent = 0.0f;
		
		var bundleRatio = 0.0f;
		var singleRatio = 0.0f;

		// 번들에 수량보너스가 있거나 가격할인 이벤트가 존재할 때(단품에 존재해도)
		var isVisibleBundlePercent = false;
		
		// Any entry with a bonus or a real discount sets isVisibleBundlePercent, which later hides
		// the computed bundle sale badge.
		foreach(var item in msg.goods)
		{
			if((item.bonus > 0) || (item.discountedPrice > 0 && item.price > item.discountedPrice))
			{
				isVisibleBundlePercent = true;
			}
			
			if(item.count > 1)
			{
				// 기븐이다
                _itemBundleGoodsNo = item.no;
				var newBundleCount = SetBundleCount(item.count, item.bonus);
				var newBundlePrice = SetBundlePrice(item.price, item.discountedPrice);
				
				// Items per unit of price, after bonus and discount are applied.
				bundleRatio = (float)newBundleCount / (float)newBundlePrice;
				
				Logger.Log("_itemBundleGoodsNo = " + _itemBundleGoodsNo);
			}
			else
			{
				//낱개이다
                _itemSingleGoodsNo = item.no;
				var newSingleCount = SetSingleCount(item.count, item.bonus);
				var newSinglePrice = SetSinglePrice(item.price, item.discountedPrice);
				
				singleRatio = (float)newSingleCount / (float)newSinglePrice;
				
				Logger.Log("_itemSingleGoodsNo = " + _itemSingleGoodsNo);
			}
		}
		
		// Percent by which the single offer gives fewer items per price than the bundle. Single 1
		// for 10 gives 0.1 and bundle 5 for 40 gives 0.125; 1 - 0.1 / 0.125 = 0.2, so 20. With no
		// bundle entry, bundleRatio stays 0, the float division yields negative infinity or NaN,
		// and the badge stays hidden.
		salePercent = (1 - singleRatio / bundleRatio) * 100;
		
		if (salePercent > 0 && !isVisibleBundlePercent)
		{
			this._itemBundleSale.SetActive(true);
			// Rounded to the nearest whole percent, so 19.6 becomes 20.
			this._itemBundleDiscountRatio.text = "" + (int)(salePercent + 0.5f);
		}
		else
		{
			this._itemBundleSale.SetActive(false);
		}
	}
	
	/// <summary>
	/// Shows the friend-coin section instead of the ruby one, with the add-move name and
	/// description raised to y 50. Prices and goods are left as they were.
	/// </summary>
	public void SetFriendCoinOven()
	{
		_rubyItem.SetActive(false);
		_friendCoinItem.SetActive(true);
		
		_itmeName.text = Localization.Get("lobby_item_add_move");
		_itmeDesc.text = Localization.Get("lobby_desc_add_move");
		_itmeDesc.transform.localPosition = new Vector3(0, 50, 0);
	}
	
	/// <summary>
	/// Buys the single offer with rubies at the effective single price and count remembered by
	/// SetInfo; the final argument is 1.
	/// </summary>
	public void OnPurchaseItemClicked()
	{
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);

        Singleton<PurchaseManager>.Instance.Purchase(PurchaseInfo.Reset( PurchaseType.Item, PayType.Diamond, (int)_singlePrice, string.Empty, null, _type, _singleCount, _itmeName.text, _itemSingleGoodsNo, this, _singleCount, _itemType, 1 ) );
	}

	/// <summary>
	/// Buys the bundle with the effective bundle price, bundle count and bundle goods number. The
	/// final argument is 5, and _singleCount sits in the same position as in the single purchase.
	/// </summary>
	public void OnPurchaseItemBundleClicked()
	{
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);

        Singleton<PurchaseManager>.Instance.Purchase(PurchaseInfo.Reset(PurchaseType.Item, PayType.Diamond, (int)_bundlePrice, string.Empty, null, _type, _bundleCount, _itmeName.text, _itemBundleGoodsNo, this, _singleCount, _itemType, 5));
    }

    /// <summary>
    /// Opens the friend-point view only while a tutorial is running; otherwise the click does
    /// nothing.
    /// </summary>
    public void OnOpenFriendPointPopupClicked()
    {
        if (TutorialManager.instance.isOnGoing)
        {
            LobbyUIControl.instance.OnFriendPointButtonClicked();
        }
    }



    /// <summary>
    /// 게임 내부에서 해당 상품을 구매한다
    /// </summary>
    public void RequestBuyGameGoodsInGame(uint goodsNo)
	{
		// The buttons are disabled before the request is sent. The discount and bonus event ids
		// captured by SetInfo go with it.
		Logger.Log ("**********goodsNo = " + goodsNo);
		SetButtonEnable (false);
		var req = new REQ_V130_BuyGameItemGoods ();
		req.userNo = LPCommon.instance.user._number;
		req.goodsNo = goodsNo;
		req.discountEventId = this._discountEventId;
		req.bonusEventId = this._bonusEventId;
		
		NetworkController.instance.HttpAsyncCall(req, true, false, -1, "rest/");
	}

    public void OnRubyShopButtonClicked()
    {
        LobbyUIControl.instance.OnRubyShopButtonClicked();
    }

    public override void OnClosePopupButtonClicked()
    {
        // Runs only when the popup is not already closing.
        if(!close)
        {
            base.OnClosePopupButtonClicked();
            SetButtonEnable(false);

            // Closes are counted in PlayerPrefs under itemShopClose. Every 70th close sends a
            // ruby-shop promotion request and resets the stored count; for example, a stored 69
            // becomes 70, triggers the request and is saved as 0.
            int count = PlayerPrefs.GetInt("itemShopClose", 0);
            count++;
            if (count % 70 == 0)
            {
                REQ_RubyPromotionPopup req_RubyPopup = new REQ_RubyPromotionPopup();
                req_RubyPopup.userNo   = LPCommon.instance.user._number;
                req_RubyPopup.promotionPopupType = (int)PromotionPopupType.PPT_RUBY_SHOP; 
                req_RubyPopup.messageSequence    = 0;

                NetworkController.instance.HttpAsyncCall(req_RubyPopup, true, false, -1, "rest/");
                count = 0;
            }
            PlayerPrefs.SetInt("itemShopClose", count);
            
            // During a tutorial, closing this popup advances it to the Outside_6 step.
            if (TutorialManager.instance.isOnGoing)
            {
                TutorialManager.instance.NextStep(TutorialManager.TutorialStep.Outside_6, false);
            }
        }
    }
}
