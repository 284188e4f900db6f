/*
 * Runs the continue offer shown when a level fails. InitPopup takes the first goods entry from the
 * server reply. Assigning itemType picks the item art, title and layout, and SetItemPrice records
 * the price to charge. Buying goes either through PurchaseManager with a diamond payment or, after
 * a yes/no dialog, through a direct HTTP purchase request. Both paths use the shared _demandPrice,
 * _goodsNo and event IDs. OnContinue and OnButtonClickedStop end the popup, either counting a
 * continue or registering the stage's MissionFail as the delegate.
 */
using System.Collections.Generic;
using UnityEngine;
using RENVIVIA;

public class ContinuePopup : LPCommonPopup
{
	[SerializeField] GameObject _sale;
	[SerializeField] GameObject _normal;
	
	[SerializeField] Transform _transformItems;
	[SerializeField] Transform _transformPrice;
	
	[SerializeField] UIButton _buttonContinue;
	[SerializeField] UIButton _buttonStop;
	
	[SerializeField] UISprite _spriteContinue;
	
	[SerializeField] UILabel _labelMessage;
	[SerializeField] UILabel _rubyCnt;
	[SerializeField] UILabel _itemPrice;
	[SerializeField] UILabel _prevItemPrice;
	[SerializeField] UILabel _newItemPrice;
	
	/// <summary>
	/// Write-only: it sets the ruby label without storing the value.
	/// </summary>
	public string rubyCnt
	{
		set
		{
			_rubyCnt.text = value;
		}
	}
	/// <summary>
	/// Holds the amount actually charged, which is the discounted price when one exists. OnBuy's
	/// dialog and the purchase request both use it.
	/// </summary>
	private int _demandPrice = 0;
	/// <summary>
	/// Counts continues within a run: OnContinue adds one and OnButtonClickedStop resets it to 0.
	/// </summary>
	public int _continueCnt = 0;

	List<MissionItem> _lstMission = new List<MissionItem>();

	/// <summary>
	/// A discountedPrice of 0 means no discount. In that case the normal layout shows price alone
	/// and price becomes the charge. Otherwise the sale layout shows both prices.
	/// </summary>
	public void SetItemPrice(uint price, uint discountedPrice = 0)
	{
		if(discountedPrice != 0)
		{
			_sale.SetActive(true);
			_normal.SetActive(false);
			_newItemPrice.text = discountedPrice.ToString();
			_prevItemPrice.text = price.ToString();
			_demandPrice = (int)discountedPrice;
		}
		else
		{
			_sale.SetActive(false);
			_normal.SetActive(true);
			_itemPrice.text = price.ToString();
			_demandPrice = (int)price;
		}
	}
	
	[SerializeField] UISprite _itemImage;
	[SerializeField] GameObject[] _items;
	[SerializeField] GameObject _plus;

	[SerializeField] GameObject _bubbleContainer;
	[SerializeField] GameObject _rainbowSingle;
	[SerializeField] GameObject _rainbowDouble;

	[SerializeField] UILabel _title;

	CommonRewardType _itemType = CommonRewardType.IT_FAILMOVE;

	public CommonRewardType itemType
	{
		get
		{
			return _itemType;
		}
		set
		{
			Logger.Log("ItemType = " + value);
			_itemType = value;
			// Three groups share one art each: move, bomb, and move plus bomb. The base type and
			// its three package variants fall into the same group. The bomb and move-plus-bomb
			// groups use the same title key.
			switch(_itemType)
			{
			case CommonRewardType.IT_FAILMOVE:
			case CommonRewardType.IT_FAILMOVE_PKG_01:
			case CommonRewardType.IT_FAILMOVE_PKG_04:
			case CommonRewardType.IT_FAILMOVE_PKG_07:
				_itemImage.spriteName = "move5";
				_title.text = Localization.Get("game_continue_move_title_2");
				_rubyCnt.text = LPCommon.instance.ruby.ToString();
				break;
			case CommonRewardType.IT_FAILBOMB:
			case CommonRewardType.IT_FAILMOVE_PKG_02:
			case CommonRewardType.IT_FAILMOVE_PKG_05:
			case CommonRewardType.IT_FAILMOVE_PKG_08:
				_itemImage.spriteName = "bomb5";
				_title.text = Localization.Get("game_continue_bomb_title_2");
				_rubyCnt.text = LPCommon.instance.ruby.ToString();
				break;
			case CommonRewardType.IT_FAILMOVE_BOMB:
			case CommonRewardType.IT_FAILMOVE_PKG_03:
			case CommonRewardType.IT_FAILMOVE_PKG_06:
			case CommonRewardType.IT_FAILMOVE_PKG_09:
				_itemImage.spriteName = "movebomb5";
				_title.text = Localization.Get("game_continue_bomb_title_2");
				_rubyCnt.text = LPCommon.instance.ruby.ToString();
				break;
			}

			// These branches compare enum values, so they depend on CommonRewardType's numeric
			// order. Values above PKG_03 get the three-item combo layout. PKG_01 to PKG_03 get two
			// items. Anything lower gets a single centred item. For example, PKG_05 gets bomb art,
			// three items and a single rainbow.
			if(_itemType > CommonRewardType.IT_FAILMOVE_PKG_03) //콤보
			{
				_plus.SetActive(true);
				_bubbleContainer.SetActive(true);
				
				_items[0].SetActive(true);
				_items[1].SetActive(true);
				_items[2].SetActive(true);

				_items[1].transform.localScale = new Vector3(0.4f, 0.4f, 1.0f);
				_items[2].transform.localScale = new Vector3(0.4f, 0.4f, 1.0f);
				_items[0].transform.localPosition = new Vector3(-55, -6, 0);
				_items[1].transform.localPosition = new Vector3(21, 3, 0);
				_items[2].transform.localPosition = new Vector3(-24, 3, 0);
				// PKG_07 to PKG_09 show the double rainbow. PKG_04 to PKG_06 show the single one.
				if(_itemType > CommonRewardType.IT_FAILMOVE_PKG_06)
				{
					_rainbowSingle.SetActive(false);
					_rainbowDouble.SetActive(true);
				}
				else
				{
					_rainbowSingle.SetActive(true);
					_rainbowDouble.SetActive(false);
				}
			}
			else if(_itemType >= CommonRewardType.IT_FAILMOVE_PKG_01) //패키지
			{
				_plus.SetActive(true);
				_bubbleContainer.SetActive(true);
				
				_items[0].SetActive(true);
				_items[1].SetActive(true);
				_items[2].SetActive(false);
				
				_items[0].transform.localPosition = new Vector3(-55, -6, 0);

				_items[1].transform.localScale = new Vector3(0.6f, 0.6f, 1.0f);
				_items[1].transform.localPosition = new Vector3(0, 0, 0);
			}
			else
			{
				_plus.SetActive(false);
				_bubbleContainer.SetActive(false);
				
				_items[0].SetActive(true);
				_items[1].SetActive(false);
				_items[2].SetActive(false);

				_items[0].transform.localPosition = new Vector3(15, -5, 0);
			}
		}
	}

	enum ItemType
	{
		IT_LEVEL_SKIP = 11,

		IT_FAILMOVE_PKG_01 = 20,
		IT_FAILMOVE_PKG_02 = 21,
		IT_FAILMOVE_PKG_03 = 22,
		IT_FAILMOVE_PKG_04 = 23,
		IT_FAILMOVE_PKG_05 = 24,
		IT_FAILMOVE_PKG_06 = 25,
		IT_FAILMOVE_PKG_07 = 26,
		IT_FAILMOVE_PKG_08 = 27,
		IT_FAILMOVE_PKG_09 = 28,
	}

	public int _goodsNo = 0;
	string _discountEventId = string.Empty;
	string _bonusEventId = string.Empty;

	public void InitPopup(RES_V130_GetGameGoodsListByItemType msg)
	{
		// With an empty goods list the method returns before any field or price is set.
		if(msg.goods.Count == 0)
		{
			Logger.LogError("ContinuePopup.InitPopup : goods.count is 0!!!");
			return;
		}

		LobbyUIControl.instance._topUI.SetHighLight(true, false);

		// Only the first goods entry is used, even when the reply holds several.
		GAMEGOODS_V120 info = msg.goods[0];
		itemType = msg.itemType;
		SMSBillingUtil.zhiLiaoBao_Itemtype = itemType;
		_goodsNo = (int)info.no;
		_discountEventId = msg.discountEventId;
		_bonusEventId = msg.bonusEventId;

		SetItemPrice(info.price, info.discountedPrice);

		SetButtonEnable(true);
		// Clears any delegate left by an earlier OnButtonClickedStop, so a fresh showing starts
		// without MissionFail.
		SetDelegate(null);
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		// Runs before _lstMission is set to null, because RemoveMissionItem returns at once on a
		// null list.
		RemoveMissionItem();

		if(_items != null)
		{
			for(int i = 0; i < _items.Length; ++i)
				_items[i] = null;
			_items = null;
		}
		_itemImage = null;
		_rainbowSingle = null;
		_rainbowDouble = null;
		_transformItems = null;
		_transformPrice = null;
		_sale = null;
		_normal = null;
		_rubyCnt = null;
		_itemPrice = null;
		_buttonContinue = null;
		_buttonStop = null;
		_spriteContinue = null;
		_labelMessage = null;
		_prevItemPrice = null;
		_newItemPrice = null;
		_lstMission.Clear();
		_lstMission = null;
	}
	
	public void RemoveMissionItem()
	{
		if(_lstMission == null)
			return;
		
		foreach(var item in _lstMission)
		{
			if(item != null)
			{
				Destroy(item.gameObject);
			}
		}
		_lstMission.Clear();
	}
	
	public void SetMissionItem(MissionType type, List<Mission.Objective> list)
	{
	}
	
	public void OnButtonClickedPurchaseMove()
	{
		NewbieDotController.Send("popup", "touch", GetName(), "buy");
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);

		// ItemName and this popup travel as extra arguments with a diamond payment of
		// _demandPrice.
		PurchaseInfo.Reset(PurchaseType.ClearanceFailure, PayType.Diamond, _demandPrice, string.Empty, null, new object[]{ItemName, this});
		Singleton<PurchaseManager>.Instance.Purchase(PurchaseInfo.Current);
	}

	string ItemName
	{
		get
		{
			// Uses the same three groups as the itemType setter. Any other type gives an empty
			// name.
			switch(_itemType)
			{
				case CommonRewardType.IT_FAILMOVE:
				case CommonRewardType.IT_FAILMOVE_PKG_01:
				case CommonRewardType.IT_FAILMOVE_PKG_04:
				case CommonRewardType.IT_FAILMOVE_PKG_07:
				return Localization.Get("lb_shibaijiawu");
				case CommonRewardType.IT_FAILBOMB:
				case CommonRewardType.IT_FAILMOVE_PKG_02:
				case CommonRewardType.IT_FAILMOVE_PKG_05:
				case CommonRewardType.IT_FAILMOVE_PKG_08:
				return Localization.Get("lb_shibaizhadan");
				case CommonRewardType.IT_FAILMOVE_BOMB:
				case CommonRewardType.IT_FAILMOVE_PKG_03:
				case CommonRewardType.IT_FAILMOVE_PKG_06:
				case CommonRewardType.IT_FAILMOVE_PKG_09:
				return Localization.Get("lb_shibaizhadanjiawu");
				default:
				return string.Empty;
			}
		}
	}

	public void OnBuy()
	{
		// Confirming the dialog runs RequestBuyGameGoodsInGame. Declining does nothing here.
		LPCommonDialog.ShowYesNo(string.Format(Localization.Get("game_result_addmove"), _demandPrice.ToString()), RequestBuyGameGoodsInGame);
	}

	public void SetButtonEnable(bool enable)
	{
		// Guards against the references that OnDestroy sets to null, for example when the delayed
		// coroutine fires late.
		if(_buttonContinue == null || _buttonStop == null)
			return;
		
		_buttonContinue.isEnabled = enable;
		_buttonStop.isEnabled = enable;
	}

	System.Collections.IEnumerator _setButtonEnable(bool enable, float delay)
	{
		yield return new WaitForSeconds(delay);
		SetButtonEnable(enable);
	}
	
	
	public void OnButtonClickedStop()
	{
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_CLOSE);

		_continueCnt = 0;
		// MissionFail is registered as the delegate before closing, and the continue count is
		// reset.
		SetDelegate(StageControl.instance._stage.MissionFail);
		OnClosePopupButtonClicked();
	}

	public void OnContinue()
	{
		_continueCnt++;
		OnClosePopupButtonClicked();
	}

	public override void OnClosePopupButtonClicked()
	{
		// Does nothing when close is already true. Otherwise it also removes the top-UI highlight
		// set in InitPopup and locks the buttons.
		if(close == false)
		{
			base.OnClosePopupButtonClicked();
			LobbyUIControl.instance._topUI.SetHighLight(false, false);
			SetButtonEnable(false);
		}
	}

	void RequestBuyGameGoodsInGame()
	{
		// The buttons stay disabled after the request is sent. Nothing in this class enables them
		// again.
		SetButtonEnable(false);
		REQ_V130_BuyGameItemGoods req = new REQ_V130_BuyGameItemGoods();

		req.userNo = LPCommon.instance.user._number;
		req.goodsNo = (uint)_goodsNo;
		req.discountEventId = _discountEventId;
		req.bonusEventId = _bonusEventId;
		NetworkController.instance.HttpAsyncCall(req, true, false);
		
		USER_ITEM item;
		// One more of this item type is recorded locally, keyed by its ushort value. A missing
		// entry starts at 1, and in both cases the entry is stored back under the same key.
		if(LPCommon.instance.dicInstantItems.TryGetValue((ushort)itemType, out item))
		{
			item.nRemainCount++;
		}
		else
		{
			item = new USER_ITEM();
			item.nItemType = itemType;
			item.nRemainCount = 1;
		}
		LPCommon.instance.dicInstantItems[(ushort)itemType] = item;
	}

	public void OnRubyShopButtonClicked()
	{
		// The buttons are locked for 2 seconds while the ruby shop opens, then the coroutine
		// enables them again.
		SetButtonEnable(false);
		StartCoroutine(_setButtonEnable(true, 2.0f));
		LobbyUIControl.instance.OnRubyShopButtonClicked();
	}

}
