/*
 * Runs a shop popup with four tabs: gift packages, hearts, rubies and an item grid. Show or the
 * tab handlers set _viewState, then ResetButtonState highlights the chosen tab and calls
 * ResetView, which shows that tab's container and sends the network request for its data. Network
 * responses come back through SetGiftView, SetHeartView, SetRubyInfo and ShowItemListView, which
 * fill the labels. The purchase handlers read the prices and ids those calls stored. Closing
 * resets _viewState to 0, so the next Show redraws its tab even when it is the same one.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public partial class ShopPopup : LPCommonPopup
{
	/// <summary>
	/// Spine skeleton for the header animation: an intro clip played once, then a looping clip.
	/// </summary>
	[SerializeField]
	private Spine.Unity.SkeletonAnimation _topAni;

	[SerializeField]
	[Spine.Unity.SpineAnimation("", "")]
	private string _topAniName;

	[SerializeField]
	[Spine.Unity.SpineAnimation("", "")]
	private string _topLoopAniName;

	[SerializeField]
	private GameObject _giftContainer;

	[SerializeField]
	private GameObject _heartContainer;

	[SerializeField]
	private GameObject _rubyContainer;

	[SerializeField]
	private GameObject _itemContainer;

	/// <summary>
	/// Scroll list for the item tab; rows are built from LPCommon.instance._shopListItems.
	/// </summary>
	public UIDraggablePanel2 _itemDragPanel;

	[SerializeField]
	private GameObject _giftButton;

	[SerializeField]
	private GameObject _giftButtonH;

	[SerializeField]
	private GameObject _heartButton;

	[SerializeField]
	private GameObject _heartButtonH;

	[SerializeField]
	private GameObject _rubyButton;

	[SerializeField]
	private GameObject _rubyButtonH;

	[SerializeField]
	private GameObject _itemButton;

	[SerializeField]
	private GameObject _itemButtonH;

	[SerializeField]
	private GameObject[] _heartBuyObjs;

	[SerializeField]
	private UILabel[] _saleHeartPriceOld;

	[SerializeField]
	private UILabel[] _saleHeartPriceNow;

	[SerializeField]
	private UILabel[] _nosaleHeartPrice;

	[SerializeField]
	private GameObject[] _normalHeartNoSale;

	[SerializeField]
	private GameObject[] _normalHeartSale;

	[SerializeField]
	private GameObject[] leftBuyInfoObjs;

	[SerializeField]
	private GameObject[] _rubyItemContainers;

	[SerializeField]
	private UILabel[] _rubyItemRubyCount;

	[SerializeField]
	private UILabel[] _rubyItemRubyPrice;

	[SerializeField]
	private GameObject _rubyLoadingLabel;

	[SerializeField]
	private UIButton _firstRechargeButton;

	[SerializeField]
	private UILabel _firstRechargeLabel;

	[SerializeField]
	private UIButton _bigGiftButton;

	[SerializeField]
	private UILabel _bigGiftLabel;

	[SerializeField]
	private GameObject _firstChaKanSprite;

	[SerializeField]
	private GameObject _firstLingquSprite;

	[SerializeField]
	private GameObject _bigChaKanSprite;

	[SerializeField]
	private GameObject _bigLingquSprite;

	[SerializeField]
	private UIPanel _blockPanel;

	[SerializeField]
	private GameObject _firstPaymentItem;

	[SerializeField]
	private GameObject _monthCardItem;

	/// <summary>
	/// Starting local position of _itemDragPanel, captured in Start so each rebuild can scroll back
	/// to the top.
	/// </summary>
	private Vector3 _dragPanelPos;

	/// <summary>
	/// When true, the next ShowItemListView rebuilds every row instead of only resetting the scroll
	/// position.
	/// </summary>
	public bool _isInitDragPanel;

	[SerializeField]
	private UILabel _oneYuanLabel;

	[SerializeField]
	private UISprite _oneYuanbtnBG;

	/// <summary>
	/// Current tab: 1 gift, 2 heart, 3 ruby, 4 item, and 0 after the popup is closed.
	/// </summary>
	private int _viewState;

	/// <summary>
	/// Heart goods of heartType 1, sorted by value so that index i matches UI slot i;
	/// OnBuyHeartButtonClicked reads ids from it.
	/// </summary>
	private List<HeartGoodsData> heartDataList = new List<HeartGoodsData>();

	/// <summary>
	/// Sale prices in the same slot order as heartDataList, passed to the heart purchase.
	/// </summary>
	private List<int> priceList = new List<int>();

	private List<RUBYGOODS> rubyGoodsList = new List<RUBYGOODS>();

	private string heartSaleEventId;

	private string timebaseHeartEventId;

	private bool canRefill;

	/// <summary>
	/// Channel ids read from the ChannelData XML; each id is stored as both key and value, so the
	/// dictionary acts as a set.
	/// </summary>
	private Dictionary<string, string> _channelIdDic = new Dictionary<string, string>();

	/// <summary>
	/// Set in ShowPopup when the tutorial is at Outside_11, and checked on close to trigger
	/// CheckMoveLevel.
	/// </summary>
	private bool checkMoveNextAfterClose;

	private bool _needHideBottom;

	private int preTopDepth;

	public int viewState
	{
		get
		{
			return _viewState;
		}
	}

	/// <summary>
	/// Resets the skeleton to its setup pose and clears the tracks so no earlier clip carries over.
	/// It then plays the intro clip once, and its Complete event switches to the loop clip.
	/// </summary>
	public void ShowSpineAni()
	{
		_topAni.skeleton.SetToSetupPose();
		Spine.AnimationState state = _topAni.state;
		state.ClearTracks();
		state.SetAnimation(0, _topAniName, false).Complete += delegate(Spine.AnimationState state1, int trackIndex1, int loopCount1)
		{
			ShowSpineLoopAni();
		};
	}

	private void ShowSpineLoopAni()
	{
		_topAni.skeleton.SetToSetupPose();
		Spine.AnimationState state = _topAni.state;
		state.ClearTracks();
		state.SetAnimation(0, _topLoopAniName, true);
	}

	/// <summary>
	/// If the popup is already shown, this only switches tabs when the requested one differs. It
	/// returns without sending a new request. Otherwise it requests the shop item list, marks the
	/// item grid for a rebuild and opens the popup on the requested tab.
	/// </summary>
	public static ShopPopup Show(int viewState, bool needHideBottom = false)
	{
		ShopPopup popup = PopupManager.instance.GetPopup<ShopPopup>();
		popup.needHideBottom = needHideBottom;
		if (PopupManager.instance.IsPopupShown(popup))
		{
			if (popup.viewState != viewState)
			{
				popup.ChangeViewState(viewState);
			}
			return popup;
		}
		REQ_ShopItemsList rEQ_ShopItemsList = new REQ_ShopItemsList();
		rEQ_ShopItemsList.userNo = LPCommon.instance.user._number;
		rEQ_ShopItemsList.stype = 1;
		rEQ_ShopItemsList.showType = 10;
		NetworkController.instance.HttpAsyncCall(rEQ_ShopItemsList);
		popup._isInitDragPanel = true;
		popup._popup.transform.localPosition = new Vector3(popup._popup.transform.localPosition.x, 15f, popup._popup.transform.localPosition.z);
		// The tab is selected before ShowPopup so the content is set up when the popup appears;
		// the heart tab also advances the tutorial once showing completes.
		if (viewState == 1)
		{
			popup.showGift();
			PopupManager.instance.ShowPopup(popup);
		}
		else if (viewState == 2)
		{
			popup.showHeart();
			Action completed = delegate
			{
				TutorialManager.instance.NextStep(TutorialManager.TutorialStep.Outside_11);
			};
			PopupManager.instance.ShowPopup(popup, completed);
		}
		else if (viewState == 3)
		{
			popup.showRuby();
			PopupManager.instance.ShowPopup(popup);
		}
		popup.ShowSpineAni();
		popup.ShowTopPanel();
		return popup;
	}

	/// <summary>
	/// Captures the drag panel's position before any rebuild moves it, then loads the channel list
	/// used by IsCurrentChannelLimit.
	/// </summary>
	private void Start()
	{
		_dragPanelPos = _itemDragPanel.transform.localPosition;
		LoadChannelData();
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		_giftContainer = null;
		_heartContainer = null;
		_rubyContainer = null;
		_giftButton = null;
		_giftButtonH = null;
		_heartButton = null;
		_heartButtonH = null;
		_rubyButton = null;
		_rubyButtonH = null;
		_itemContainer = null;
		_itemDragPanel = null;
		_itemButton = null;
		_itemButtonH = null;
		_heartBuyObjs = null;
		_saleHeartPriceOld = null;
		_saleHeartPriceNow = null;
		_nosaleHeartPrice = null;
		_normalHeartNoSale = null;
		_normalHeartSale = null;
		_rubyItemContainers = null;
		_rubyItemRubyCount = null;
		_rubyItemRubyPrice = null;
		heartDataList = null;
		priceList = null;
		rubyGoodsList = null;
		_blockPanel = null;
	}

	public bool needHideBottom
	{
		get
		{
			return _needHideBottom;
		}
		set
		{
			_needHideBottom = value;
		}
	}

	/// <summary>
	/// Each tab has a normal button and an "H" variant: the selected tab shows its H variant and
	/// every other tab shows its normal button. With needHideBottom set, all eight are hidden.
	/// ResetView then switches the content.
	/// </summary>
	private void ResetButtonState()
	{
		if (needHideBottom)
		{
			_giftButton.SetActive(false);
			_giftButtonH.SetActive(false);
			_heartButton.SetActive(false);
			_heartButtonH.SetActive(false);
			_rubyButton.SetActive(false);
			_rubyButtonH.SetActive(false);
			_itemButton.SetActive(false);
			_itemButtonH.SetActive(false);
		}
		else if (_viewState == 1)
		{
			_giftButton.SetActive(false);
			_giftButtonH.SetActive(true);
			_heartButton.SetActive(true);
			_heartButtonH.SetActive(false);
			_rubyButton.SetActive(true);
			_rubyButtonH.SetActive(false);
			_itemButton.SetActive(true);
			_itemButtonH.SetActive(false);
		}
		else if (_viewState == 2)
		{
			_giftButton.SetActive(true);
			_giftButtonH.SetActive(false);
			_heartButton.SetActive(false);
			_heartButtonH.SetActive(true);
			_rubyButton.SetActive(true);
			_rubyButtonH.SetActive(false);
			_itemButton.SetActive(true);
			_itemButtonH.SetActive(false);
		}
		else if (_viewState == 3)
		{
			_giftButton.SetActive(true);
			_giftButtonH.SetActive(false);
			_heartButton.SetActive(true);
			_heartButtonH.SetActive(false);
			_rubyButton.SetActive(false);
			_rubyButtonH.SetActive(true);
			_itemButton.SetActive(true);
			_itemButtonH.SetActive(false);
		}
		else if (_viewState == 4)
		{
			_giftButton.SetActive(true);
			_giftButtonH.SetActive(false);
			_heartButton.SetActive(true);
			_heartButtonH.SetActive(false);
			_rubyButton.SetActive(true);
			_rubyButtonH.SetActive(false);
			_itemButton.SetActive(false);
			_itemButtonH.SetActive(true);
		}
		ResetView();
	}

	public GameObject GetShopItemContainer
	{
		get
		{
			return _itemContainer;
		}
	}

	/// <summary>
	/// Activates only the current tab's container. Gift and heart data are requested every time the
	/// tab is shown. Ruby data is requested only while rubyGoodsList is empty, and the loading
	/// label stays up until SetRubyInfo hides it.
	/// </summary>
	private void ResetView()
	{
		DateTime localDateTime = TimeManager.instance.GetLocalDateTime();
		if (_viewState == 1)
		{
			_giftContainer.SetActive(true);
			_heartContainer.SetActive(false);
			_rubyContainer.SetActive(false);
			_itemContainer.SetActive(false);
			REQ_ShopPackages rEQ_ShopPackages = new REQ_ShopPackages();
			rEQ_ShopPackages.userNo = LPCommon.instance.user._number;
			NetworkController.instance.HttpAsyncCall(rEQ_ShopPackages);
		}
		else if (_viewState == 2)
		{
			_giftContainer.SetActive(false);
			_heartContainer.SetActive(true);
			_rubyContainer.SetActive(false);
			_itemContainer.SetActive(false);
			REQ_V190_HeartGoodsList rEQ_V190_HeartGoodsList = new REQ_V190_HeartGoodsList();
			rEQ_V190_HeartGoodsList.userNo = LPCommon.instance.user._number;
			NetworkController.instance.HttpAsyncCall(rEQ_V190_HeartGoodsList);
		}
		else if (_viewState == 3)
		{
			_giftContainer.SetActive(false);
			_heartContainer.SetActive(false);
			_rubyContainer.SetActive(true);
			_itemContainer.SetActive(false);
			if (rubyGoodsList.Count <= 0)
			{
				REQ_GetRubyGoodsList rEQ_GetRubyGoodsList = new REQ_GetRubyGoodsList();
				rEQ_GetRubyGoodsList.userNo = LPCommon.instance.user._number;
				NetworkController.instance.HttpAsyncCall(rEQ_GetRubyGoodsList);
				_rubyLoadingLabel.SetActive(true);
			}
		}
		else if (_viewState == 4)
		{
			_giftContainer.SetActive(false);
			_heartContainer.SetActive(false);
			_rubyContainer.SetActive(false);
			_itemContainer.SetActive(true);
			// An empty global item list means nothing has been loaded yet: the grid is cleared and
			// a request is sent with the rebuild flag set. The response path is then expected to
			// call ShowItemListView.
			if (LPCommon.instance._shopListItems.Count == 0)
			{
				_itemDragPanel.RemoveAll();
				REQ_ShopItemsList rEQ_ShopItemsList = new REQ_ShopItemsList();
				rEQ_ShopItemsList.userNo = LPCommon.instance.user._number;
				rEQ_ShopItemsList.stype = 1;
				rEQ_ShopItemsList.showType = 9;
				NetworkController.instance.HttpAsyncCall(rEQ_ShopItemsList);
				_isInitDragPanel = true;
			}
			else
			{
				ShowItemListView();
			}
		}
	}

	/// <summary>
	/// Rebuilds the grid when _isInitDragPanel is set; otherwise it only makes sure the panel is
	/// active and resets its scroll.
	/// </summary>
	public void ShowItemListView()
	{
		if (_isInitDragPanel)
		{
			int count = LPCommon.instance._shopListItems.Count;
			_itemDragPanel.RemoveAll();
			_itemDragPanel.panel.clipOffset = new Vector2(0f, 0f);
			_itemDragPanel.transform.localPosition = _dragPanelPos;
			// The list panel is drawn just above the popup's panel and the block panel one level
			// above that, so the scrolling rows stay under the blocker.
			_itemDragPanel.panel.depth = base.panel.depth + 1;
			_blockPanel.depth = base.panel.depth + 2;
			// Rows hold three items, so the row count rounds up: 7 items give 7 / 3 = 2 with
			// remainder 1, so 3 rows.
			int num = count / 3;
			int num2 = count % 3;
			if (num2 != 0)
			{
				num++;
			}
			// The row callback ignores indices outside 0..num-1 and otherwise lets ShopItemListRow
			// fill row index.
			_itemDragPanel.Init(num, delegate(LPUIListItem item, int index)
			{
				if (index >= 0 && num > index)
				{
					((ShopItemListRow)item).SetRow(index);
				}
			}, null, true, 0f, 0f, null, null);
			_itemDragPanel.ResetPosition();
			_isInitDragPanel = false;
		}
		else
		{
			if (!_itemDragPanel.gameObject.activeSelf)
			{
				_itemDragPanel.gameObject.SetActive(true);
			}
			_itemDragPanel.ResetPosition();
		}
	}

	private void OnDragItemPanelPosUpdate()
	{
	}

	/// <summary>
	/// Sets the tab without the offline check or the same-tab check that showGift and the others
	/// apply, and always redraws.
	/// </summary>
	public void ChangeViewState(int state)
	{
		_viewState = state;
		ResetButtonState();
	}

	/// <summary>
	/// Saves both event ids for the purchase call. When canRefill is set, both heart layouts are
	/// hidden and no prices are filled.
	/// </summary>
	public void SetHeartView(RES_V190_HeartGoodsList info)
	{
		heartDataList.Clear();
		priceList.Clear();
		timebaseHeartEventId = info.timebaseHeartEventId;
		heartSaleEventId = info.heartSaleEventId;
		if (canRefill)
		{
			SetObjActive(_normalHeartNoSale, false);
			SetObjActive(_normalHeartSale, false);
			return;
		}
		foreach (int key in LPCommon.instance._dictHeartData.Keys)
		{
			HeartGoodsData heartGoodsData = LPCommon.instance._dictHeartData[key];
			if (heartGoodsData.heartType == 1)
			{
				heartDataList.Add(heartGoodsData);
			}
		}
		heartDataList.Sort((HeartGoodsData d1, HeartGoodsData d2) => (d1.value < d2.value) ? (-1) : ((d1.value > d2.value) ? 1 : 0));
		// A non-empty heartSaleEventId selects the sale layout (old and new price); otherwise the
		// no-sale layout shows a single price.
		bool flag = !string.IsNullOrEmpty(info.heartSaleEventId);
		if (flag)
		{
			SetObjActive(_normalHeartNoSale, false);
			SetObjActive(_normalHeartSale);
		}
		else
		{
			SetObjActive(_normalHeartNoSale);
			SetObjActive(_normalHeartSale, false);
		}
		// For slot i the server entry whose id matches heartDataList[i] is used; if none matches,
		// the loop keeps the i-th server entry.
		for (int i = 0; i < info.heartGoodsList.Count; i++)
		{
			HeartGoods_V130 heartGoods_V = info.heartGoodsList[i];
			foreach (HeartGoods_V130 item in info.heartGoodsList)
			{
				if (item.id == heartDataList[i].id)
				{
					heartGoods_V = item;
					break;
				}
			}
			if (heartGoods_V == null)
			{
				Logger.Log("SetNormalGoods : Can't find goods.");
				break;
			}
			if (flag)
			{
				// In the sale layout the old price comes from local data and the new price from
				// the server's salePrice.
				_saleHeartPriceOld[i].text = heartDataList[i].price.ToString();
				_saleHeartPriceNow[i].text = heartGoods_V.salePrice.ToString();
			}
			else
			{
				_nosaleHeartPrice[i].text = heartGoods_V.salePrice.ToString();
			}
			// priceList is built in slot order here; OnBuyHeartButtonClicked reads indices 0 and 1
			// from it.
			priceList.Add(heartGoods_V.salePrice);
			SetLeftInfoObjState(i, heartGoods_V.leftUseNum);
		}
	}

	private void SetObjActive(GameObject[] objs, bool active = true)
	{
		for (int i = 0; i < objs.Length; i++)
		{
			objs[i].SetActive(active);
		}
	}

	/// <summary>
	/// A negative leftNum hides the purchase-limit info. Zero or more shows the count, so -1 hides
	/// it while 0 shows "0", which OnBuyHeartButtonClicked checks for slot 0.
	/// </summary>
	private void SetLeftInfoObjState(int index, int leftNum)
	{
		bool flag = leftNum >= 0;
		leftBuyInfoObjs[index].SetActive(flag);
		if (flag)
		{
			leftBuyInfoObjs[index].transform.Find("leftLabelNum").GetComponent<UILabel>().text = leftNum.ToString();
		}
	}

	/// <summary>
	/// Enables or disables the Buy_button child of heart slot index in either the sale or the
	/// no-sale layout.
	/// </summary>
	private void SetBuyButtonState(bool isEvent, int index, bool canBuy)
	{
		if (isEvent)
		{
			_normalHeartSale[index].transform.Find("Buy_button").GetComponent<UIButton>().isEnabled = canBuy;
		}
		else
		{
			_normalHeartNoSale[index].transform.Find("Buy_button").GetComponent<UIButton>().isEnabled = canBuy;
		}
	}

	/// <summary>
	/// True once a ruby goods list has been received and stored.
	/// </summary>
	public bool isExitRubyGoodsList()
	{
		return rubyGoodsList.Count > 0;
	}

	/// <summary>
	/// Replaces the stored list and fills up to five fixed slots, hiding slots beyond the list
	/// length. The count shows base plus bonus. For example, nGoodsAmount 120 with bonus 20 shows
	/// "100+20", and with bonus 0 shows "120".
	/// </summary>
	public void SetRubyInfo(RES_GetRubyGoodsList info)
	{
		_rubyLoadingLabel.SetActive(false);
		rubyGoodsList = info.lstGoods;
		for (int i = 0; i < 5; i++)
		{
			if (i < rubyGoodsList.Count)
			{
				_rubyItemContainers[i].SetActive(true);
				if (rubyGoodsList[i].nBonusItemCount > 0)
				{
					_rubyItemRubyCount[i].text = string.Format("{0}+{1}", rubyGoodsList[i].nGoodsAmount - rubyGoodsList[i].nBonusItemCount, rubyGoodsList[i].nBonusItemCount);
				}
				else
				{
					_rubyItemRubyCount[i].text = string.Format("{0}", rubyGoodsList[i].nGoodsAmount - rubyGoodsList[i].nBonusItemCount);
				}
				_rubyItemRubyPrice[i].text = string.Format("￥{0}", rubyGoodsList[i].nGoodsPriceUSD);
			}
			else
			{
				_rubyItemContainers[i].SetActive(false);
			}
		}
	}

	/// <summary>
	/// Applies the gift-package response to the first-recharge item, the monthly-card item and the
	/// one-yuan gift button, in that order.
	/// </summary>
	public void SetGiftView(RES_ShopPackages msg)
	{
		changeFirstState(msg.isReceive, msg.canReceive);
		changgePayState(msg.isPayment, msg.isGetToday);
		ChangeOneYuanGift();
	}

	/// <summary>
	/// Already received shows the view sprite and hides the recharge label. Not receivable shows
	/// the view sprite. Receivable shows the claim sprite.
	/// </summary>
	private void changeFirstState(bool isReceive, bool canReceive)
	{
		if (isReceive)
		{
			_firstPaymentItem.SetActive(true);
			_firstLingquSprite.SetActive(false);
			_firstChaKanSprite.SetActive(true);
			_firstRechargeLabel.gameObject.SetActive(false);
		}
		else if (!canReceive)
		{
			_firstLingquSprite.SetActive(false);
			_firstChaKanSprite.SetActive(true);
		}
		else
		{
			_firstPaymentItem.SetActive(true);
			_firstLingquSprite.SetActive(true);
			_firstChaKanSprite.SetActive(false);
		}
	}

	/// <summary>
	/// With a payment, the card item shows the view sprite if today's reward was taken and the
	/// claim sprite if not. Without one, only the label is shown.
	/// </summary>
	public void changgePayState(bool isPayment, bool isGetToday)
	{
		if (isPayment)
		{
			_monthCardItem.SetActive(true);
			if (isGetToday)
			{
				_bigLingquSprite.SetActive(false);
				_bigChaKanSprite.SetActive(true);
				_bigGiftLabel.gameObject.SetActive(false);
			}
			else
			{
				_bigLingquSprite.SetActive(true);
				_bigChaKanSprite.SetActive(false);
				_bigGiftLabel.gameObject.SetActive(false);
			}
		}
		else
		{
			_bigLingquSprite.SetActive(false);
			_bigChaKanSprite.SetActive(false);
			_bigGiftLabel.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Three states: the feature not yet shown, already received, or available with its price from
	/// SMSBillingUtil formatted into the localized text. The first two share one background sprite
	/// and the available state uses the other.
	/// </summary>
	public void ChangeOneYuanGift()
	{
		if (!FuncOpenHelper.instance.IsFuncShown(FunctionType.ONEYUANGIFT))
		{
			_oneYuanLabel.text = Localization.Get("coming_soon");
			_oneYuanbtnBG.spriteName = "anniuhuise";
		}
		else if (LPCommon.instance.OneYuanReceive)
		{
			_oneYuanLabel.text = Localization.Get("lb_onebuy_btn_have");
			_oneYuanbtnBG.spriteName = "anniuhuise";
		}
		else
		{
			_oneYuanLabel.text = string.Format(Localization.Get("lb_yuan"), SMSBillingUtil.GetMoney(SMSBillingUtil.Enum_SMS_B_Item.YiYuanLiBao));
			_oneYuanbtnBG.spriteName = "anniuhuangse";
		}
	}

	public void OnClickGiftButton()
	{
		showGift();
		playSound();
	}

	/// <summary>
	/// The tab changes only when online and different from the current tab; offline, the hint is
	/// shown and the tab is kept.
	/// </summary>
	public void showGift()
	{
		if (!NetworkProxy.CheckOfflineAndShowHint("offline_need_network"))
		{
			if (_viewState != 1)
			{
				_viewState = 1;
				ResetButtonState();
			}
		}
	}

	private void playSound()
	{
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
	}

	public void OnClickHeartButton()
	{
		showHeart();
		playSound();
	}

	public void showHeart()
	{
		if (!NetworkProxy.CheckOfflineAndShowHint("offline_need_network"))
		{
			if (_viewState != 2)
			{
				_viewState = 2;
				ResetButtonState();
			}
		}
	}

	/// <summary>
	/// Unlike the item button, this advances the tutorial step whether or not a tutorial is
	/// running.
	/// </summary>
	public void OnClickRubyButton()
	{
		showRuby();
		playSound();
		TutorialManager.instance.NextStep(TutorialManager.TutorialStep.Outside_11);
	}

	public void OnClickItemButton()
	{
		if (TutorialManager.instance.isOnGoing)
		{
			TutorialManager.instance.NextStep(TutorialManager.TutorialStep.Outside_11);
		}
		showItem();
		playSound();
	}

	public void showItem()
	{
		if (!NetworkProxy.CheckOfflineAndShowHint("offline_need_network"))
		{
			if (_viewState != 4)
			{
				_viewState = 4;
				ResetButtonState();
			}
		}
	}

	public void showRuby()
	{
		if (!NetworkProxy.CheckOfflineAndShowHint("offline_need_network"))
		{
			if (_viewState != 3)
			{
				_viewState = 3;
				ResetButtonState();
			}
		}
	}

	/// <summary>
	/// The slot is found from the clicked control's grandparent. Only _heartBuyObjs[0] counts as
	/// slot 0, and anything else is bought as slot 1. This depends on SetHeartView having filled
	/// priceList, heartDataList and the event ids.
	/// </summary>
	public void OnBuyHeartButtonClicked()
	{
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
		if (UIEventTrigger.current.transform.parent.parent.gameObject == _heartBuyObjs[0])
		{
			NewbieDotController.Send("popup", "touch", GetName(), "buyheart1");
			// Slot 0 is refused when its remaining-count label reads "0", as set by
			// SetLeftInfoObjState.
			if (leftBuyInfoObjs[0].transform.Find("leftLabelNum").GetComponent<UILabel>().text == "0")
			{
				LPCommonShowItems.instance.SetInfo(Localization.Get("lb_err_buy_heart"));
			}
			else
			{
				Singleton<PurchaseManager>.Instance.Purchase(PurchaseInfo.Reset(PurchaseType.Heart, PayType.Diamond, priceList[0], string.Empty, null, 1, heartDataList[0].id, heartSaleEventId, timebaseHeartEventId));
			}
		}
		else
		{
			NewbieDotController.Send("popup", "touch", GetName(), "buyheart2");
			Singleton<PurchaseManager>.Instance.Purchase(PurchaseInfo.Reset(PurchaseType.Heart, PayType.Diamond, priceList[1], string.Empty, null, 5, heartDataList[1].id, heartSaleEventId, timebaseHeartEventId));
		}
	}

	/// <summary>
	/// Offline, only the hint is shown; online, the reward-view flag is set before the
	/// first-recharge info is requested.
	/// </summary>
	public void OnClickFirstRecharge()
	{
		NewbieDotController.Send("popup", "touch", GetName(), "firstcharge");
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
		if (!NetworkProxy.CheckOfflineAndShowHint("offline_need_network"))
		{
			LPCommon.instance.firstChargeRewardView = true;
			LPPopupController.instance.RequestFirstChangeInfo();
		}
	}

	public void OnClickVipGift()
	{
		NewbieDotController.Send("popup", "touch", GetName(), "monthcard");
		NewLobbyControl.instance.OnVipGiftBtnClick();
	}

	/// <summary>
	/// When the feature is not yet shown, this refreshes the button to its coming-soon look instead
	/// of sending a request.
	/// </summary>
	public void OnClickOneYuanBuy()
	{
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
		if (NetworkProxy.CheckOfflineAndShowHint("offline_need_network"))
		{
			return;
		}
		if (!FuncOpenHelper.instance.IsFuncShown(FunctionType.ONEYUANGIFT))
		{
			_oneYuanLabel.text = Localization.Get("coming_soon");
			_oneYuanbtnBG.spriteName = "anniuhuise";
		}
		else
		{
			REQ_OneYuanBuyInfo rEQ_OneYuanBuyInfo = new REQ_OneYuanBuyInfo();
			rEQ_OneYuanBuyInfo.userNo = LPCommon.instance.user._number;
			NetworkController.instance.HttpAsyncCall(rEQ_OneYuanBuyInfo);
		}
	}

	/// <summary>
	/// Buys ruby slot 0. When no list is loaded, num stays -1, which makes
	/// RubyItemButtonClickedSound skip the purchase. baseNum is the amount minus its bonus.
	/// </summary>
	public void OnClickRubyBuyButton1()
	{
		NewbieDotController.Send("popup", "touch", GetName(), "buyruby1");
		if (Singleton<PurchaseManager>.Instance.CheckCanProcessIapFlow())
		{
			int num = -1;
			uint baseNum = 0u;
			if (rubyGoodsList.Count > 0)
			{
				num = (int)rubyGoodsList[0].nGoodsAmount;
				baseNum = rubyGoodsList[0].nGoodsAmount - rubyGoodsList[0].nBonusItemCount;
			}
			RubyItemButtonClickedSound(num, baseNum);
		}
	}

	/// <summary>
	/// Same as OnClickRubyBuyButton1 for slot 1.
	/// </summary>
	public void OnClickRubyBuyButton2()
	{
		NewbieDotController.Send("popup", "touch", GetName(), "buyruby2");
		if (Singleton<PurchaseManager>.Instance.CheckCanProcessIapFlow())
		{
			int num = -1;
			uint baseNum = 0u;
			if (rubyGoodsList.Count > 0)
			{
				num = (int)rubyGoodsList[1].nGoodsAmount;
				baseNum = rubyGoodsList[1].nGoodsAmount - rubyGoodsList[1].nBonusItemCount;
			}
			RubyItemButtonClickedSound(num, baseNum);
		}
	}

	/// <summary>
	/// Same as OnClickRubyBuyButton1 for slot 2.
	/// </summary>
	public void OnClickRubyBuyButton3()
	{
		NewbieDotController.Send("popup", "touch", GetName(), "buyruby3");
		if (Singleton<PurchaseManager>.Instance.CheckCanProcessIapFlow())
		{
			int num = -1;
			uint baseNum = 0u;
			if (rubyGoodsList.Count > 0)
			{
				num = (int)rubyGoodsList[2].nGoodsAmount;
				baseNum = rubyGoodsList[2].nGoodsAmount - rubyGoodsList[2].nBonusItemCount;
			}
			RubyItemButtonClickedSound(num, baseNum);
		}
	}

	/// <summary>
	/// Same as OnClickRubyBuyButton1 for slot 3.
	/// </summary>
	public void OnClickRubyBuyButton4()
	{
		NewbieDotController.Send("popup", "touch", GetName(), "buyruby4");
		if (Singleton<PurchaseManager>.Instance.CheckCanProcessIapFlow())
		{
			int num = -1;
			uint baseNum = 0u;
			if (rubyGoodsList.Count > 0)
			{
				num = (int)rubyGoodsList[3].nGoodsAmount;
				baseNum = rubyGoodsList[3].nGoodsAmount - rubyGoodsList[3].nBonusItemCount;
			}
			RubyItemButtonClickedSound(num, baseNum);
		}
	}

	/// <summary>
	/// Same as OnClickRubyBuyButton1 for slot 4.
	/// </summary>
	public void OnClickRubyBuyButton5()
	{
		NewbieDotController.Send("popup", "touch", GetName(), "buyruby5");
		if (Singleton<PurchaseManager>.Instance.CheckCanProcessIapFlow())
		{
			int num = -1;
			uint baseNum = 0u;
			if (rubyGoodsList.Count > 0)
			{
				num = (int)rubyGoodsList[4].nGoodsAmount;
				baseNum = rubyGoodsList[4].nGoodsAmount - rubyGoodsList[4].nBonusItemCount;
			}
			RubyItemButtonClickedSound(num, baseNum);
		}
	}

	/// <summary>
	/// Besides the sound, this starts the ruby purchase unless offline or goodsAmount is -1. It
	/// refuses when the balance would pass 99999: for example, 99950 held plus 100 gives 100050, so
	/// the exceed dialog is shown instead.
	/// </summary>
	private void RubyItemButtonClickedSound(int goodsAmount, uint baseNum)
	{
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
		if (!NetworkProxy.CheckOfflineAndShowHint("offline_need_network") && goodsAmount != -1)
		{
			if (LPCommon.instance.ruby + goodsAmount > 99999)
			{
				LPCommonDialog.ShowOkay(Localization.Get("lb_rubyshop_exceed"), null);
				return;
			}
			PurchaseInfo purchaseInfo = PurchaseInfo.Reset(PurchaseType.Diamond, PayType.Diamond, goodsAmount, null, null, baseNum);
			Singleton<PurchaseManager>.Instance.Purchase(purchaseInfo);
		}
	}

	/// <summary>
	/// The close guard keeps a second click from running this twice. Resetting _viewState to 0
	/// makes the next Show treat any tab as a change. The delegate runs after closing to refresh
	/// the monthly-card button and drop the top bar highlight.
	/// </summary>
	public override void OnClosePopupButtonClicked()
	{
		if (!close)
		{
			_viewState = 0;
			SetDelegate(delegate
			{
				if (NewLobbyControl.instance != null)
				{
					NewLobbyControl.instance.updateMonthCardBtn();
				}
				HideTopPanel();
			});
			base.OnClosePopupButtonClicked();
			if (checkMoveNextAfterClose)
			{
				CheckMoveLevel();
			}
		}
	}

	public void ShowTopPanel()
	{
		LobbyUIControl.instance._topUI.SetHighLight(true);
	}

	/// <summary>
	/// The top bar highlight is kept while a ShopItemBuyPopup is still shown.
	/// </summary>
	private void HideTopPanel()
	{
		if (!PopupManager.instance.IsPopupShown<ShopItemBuyPopup>())
		{
			LobbyUIControl.instance._topUI.SetHighLight(false);
		}
	}

	/// <summary>
	/// The tutorial step is recorded at show time, because the close handler needs to know whether
	/// the shop was opened during Outside_11.
	/// </summary>
	public override void ShowPopup(Action completed = null, float completedDelay = 0f, bool needDayRefresh = false, bool ignoreAnim = false)
	{
		base.ShowPopup(completed, completedDelay, needDayRefresh, ignoreAnim);
		checkMoveNextAfterClose = (TutorialManager.instance.currStep == TutorialManager.TutorialStep.Outside_11);
	}

	/// <summary>
	/// Asks each stage in the horizontal stage list to re-check its level move; every list entry is
	/// cast to HorizontalStage.
	/// </summary>
	private void CheckMoveLevel()
	{
		List<LPUIListItem> mList = HorizontalStageController.instance._scroll.mList;
		int count = mList.Count;
		for (int i = 0; i < count; i++)
		{
			HorizontalStage horizontalStage = (HorizontalStage)mList[i];
			horizontalStage.CheckMoveLevel();
		}
	}

	/// <summary>
	/// Loads the ChannelData XML and rebuilds _channelIdDic from the id attribute of each
	/// /ChannelData/channelId/channel node. The XmlResolver is set to null so the parser does not
	/// fetch external resources.
	/// </summary>
	public void LoadChannelData()
	{
		TextAsset textAsset = LPDownload.instance.Load(LPDownload.eResourceType.XML, "ChannelData") as TextAsset;
		XmlDocument xmlDocument = new XmlDocument();
		xmlDocument.XmlResolver = null;
		xmlDocument.LoadXml(textAsset.text);
		_channelIdDic.Clear();
		XmlNodeList xmlNodeList = xmlDocument.SelectNodes("/ChannelData/channelId/channel");
		if (xmlNodeList != null)
		{
			int count = xmlNodeList.Count;
			for (int i = 0; i < count; i++)
			{
				XmlNode xmlNode = xmlNodeList[i];
				SaveChannel(xmlNode.Attributes["id"].Value);
			}
		}
	}

	/// <summary>
	/// Empty ids are skipped, and a repeated id just overwrites its entry, so duplicates in the XML
	/// are harmless.
	/// </summary>
	private void SaveChannel(string id)
	{
		if (!string.IsNullOrEmpty(id))
		{
			if (_channelIdDic.ContainsKey(id))
			{
				_channelIdDic[id] = id;
			}
			else
			{
				_channelIdDic.Add(id, id);
			}
		}
	}

	/// <summary>
	/// True only when the current third-party login channel id is non-empty and listed in the
	/// loaded channel data.
	/// </summary>
	public bool IsCurrentChannelLimit()
	{
		if (_channelIdDic != null && !string.IsNullOrEmpty(LPCommon.ThirdLoginCurrentChannelId) && _channelIdDic.ContainsKey(LPCommon.ThirdLoginCurrentChannelId))
		{
			return true;
		}
		return false;
	}
}
