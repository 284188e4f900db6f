/*
 * One popup class serves two gifts, chosen by PopupType: GIFT shows the first-recharge container,
 * NEW shows the newbie container, and GetName reports a different name for each. The matching
 * SetInfo overload fills the visible container, and OnAcceptClick then acts for that type. For the
 * first-recharge gift, SetInfo records btnState (0 not yet payable, 1 claimable, 2 already
 * claimed), which decides whether accept opens the shop, shows a notice or sends the claim
 * request. Closing a NEW popup waits 0.5 s, then either shows the function-open popup or has every
 * stage in the horizontal list check its level move.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GiftPopup : LPCommonPopup {

	[SerializeField]
	private GameObject _firstRechargeContainer;
	[SerializeField]
	private UILabel btnLabel;
	[SerializeField]
	private GameObject receiveBtn;
	[SerializeField]
	private UILabel shouchongDesc;
	
	
	[SerializeField]
	private GameObject _greenHandContainer;
	[SerializeField]
	private UIDraggablePanel2 _greenDragPanel;
	[SerializeField]
	private UILabel _greenBtnLabel;
	[SerializeField]
	private Animator _ani;
	
	public List<RewardItem> _rewardList = new List<RewardItem>();
	public RES_NoviceRewardInfo noviceVaule = new RES_NoviceRewardInfo();
	
	private bool _isInit = false;
	/// <summary>
	/// Stays -1 until the first-recharge SetInfo sets it to 0, 1 or 2.
	/// </summary>
	private int btnState = -1;
	
	public bool isEveryRewaed;
	private popuptype _pouptype;
	
	public override void OnDestroy()
	{
		base.OnDestroy();
		
		receiveBtn = null;
		btnLabel = null;

		btnState = -1;
		
		StopCoroutine("AniDelay");
		_isInit = false;
	}
	
	public override string GetName()
	{
		if(this.PopupType == popuptype.GIFT)
		{
			return "FirstRechargeGiftPopup";
		}
		else if(this.PopupType == popuptype.NEW)
		{
			return "GreenHandGiftPopup";
		}
		return base.GetName();
	}
	
	public void InitPopup()
	{
		Logger.Log("GiftPopup InitPopup");
	}

	public void SetInfo(RES_EveryReward value)
	{
	}

	public void SetInfo(RES_NoviceRewardInfo value)
	{
		// The newbie gift ignores escape; the first-recharge gift does not.
		ignoreEscape = true;
		
		_firstRechargeContainer.SetActive(false);
		_greenHandContainer.SetActive(true);
		
		noviceVaule = value;
		
		isEveryRewaed = false;
		
		// Old entries are removed before Init builds one RewardItem per reward, so repeated calls
		// don't stack entries.
		_greenDragPanel.RemoveAll();
		
		_greenDragPanel.Init(value.rewardInfo.Count,
		                     (item, index) =>
		                     {
			((item as RewardItem)).SetInfo(value.rewardInfo[index], false, false, 1f);
			((item as RewardItem)).SetSpecial(new object[0]);
		}, null, true, 0f, 0f, null, null, null);
		
		_greenDragPanel.ResetPosition();
		
		_greenBtnLabel.text = Localization.Get("lb_msg_accept");

		// The animator object appears 1 s after the rewards are filled.
		StartCoroutine(AniDelay());
	}

	IEnumerator AniDelay()
	{
		yield return new WaitForSeconds(1f);
		_ani.gameObject.SetActive(true);
	}

	public void SetInfo(RES_FirstPaymentRewardInfo value)
	{
		ignoreEscape = false;
		
		_firstRechargeContainer.SetActive(true);
		_greenHandContainer.SetActive(false);
		
		// Already claimed: the button component is disabled, the background sprite is swapped and
		// the state becomes 2.
		if(LPCommon.instance.firstChargeRewardReceived)
		{
			btnLabel.text = Localization.Get("lb_yi_ling_qu");
			receiveBtn.GetComponent<UIButton>().enabled = false;
			btnState = 2;

			UISprite sprite = receiveBtn.transform.Find("Background").GetComponent<UISprite>();
			sprite.spriteName = "anniuhuiseda";
		} 
		else 
		{
			receiveBtn.GetComponent<UIButton>().enabled = true;
			
			UISprite sprite = receiveBtn.transform.Find("Background").GetComponent<UISprite>();
			sprite.spriteName = "anniuhuangseda";
			
			// When canGet is false the button stays enabled but the state becomes 0, so accept
			// opens the shop instead of claiming.
			if(value.canGet)
			{
				btnLabel.text = Localization.Get("lb_msg_accept");
				btnState = 1;
			}
			else
			{
				btnState = 0;
			}
		}
		
		// An open RubyShopPopup is updated with the same claim flags.
		if(PopupManager.instance.IsPopupShown<RubyShopPopup>())
		{
			PopupManager.instance.GetPopup<RubyShopPopup>().changeFirstState(LPCommon.instance. firstChargeRewardReceived, value.canGet);
		}
		
		// A list longer than five loses its first entry on each call, and since the list is
		// changed in place, the caller's object changes too.
		if (value.rewardInfo.Count > 5)
		{
			value.rewardInfo.RemoveAt(0);
		}
		
		// The fixed RewardItem slots are filled only on the first call, and value.rewardInfo must
		// hold at least as many entries as _rewardList.
		if(!_isInit)
		{
			for(int i = 0, max = _rewardList.Count; i < max; i++)
			{
				_rewardList[i].SetInfo(value.rewardInfo[i], false, true, 1.0f);
			}
			_isInit = true;
		}
		
		shouchongDesc.text = Localization.Get("lb_rechage_reward_des_new");
	}
	
	public void OnCloseButtonClicked()
	{
		// For the newbie gift, closing sets the next start-up popup check as the close delegate.
		if(this.PopupType == popuptype.NEW )
		{
			SetDelegate(delegate() {
				LPCommon.instance.CheckNextPopupOnStart();
			}, false);
			OnClosePopupButtonClicked();
		}
		else
		{
			OnClosePopupButtonClicked();
		}
	}

	public popuptype PopupType
	{
		get
		{
			return _pouptype;
		}
		set
		{
			_pouptype = value;
		}
	}
	
	public void OnAcceptClick()
	{
		Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
		if(this.PopupType == popuptype.NEW)
		{
			NewbieDotController.Send("popup", "touch", GetName(), "getnewbiegift");
			
			REQ_GetNoviceReward req = new REQ_GetNoviceReward();
			req.userNo = LPCommon.instance.user._number;
			NetworkController.instance.HttpAsyncCall(req, true, false, -1, "rest/");
			OnClosePopupButtonClicked();
		}
		else if(this.PopupType == popuptype.GIFT)
		{
			// State 0 replaces the close delegate with opening the shop, and state 2 shows an
			// already-claimed notice. State 1 falls through to the claim request and leaves the
			// popup open.
			if(btnState == 0)
			{
				ClearDelegate();
				SetDelegate(showRubyShopPop, false);
				OnCloseButtonClicked();
				return;
			}
			else if(btnState == 2)
			{
				LPCommonShowItems.instance.SetInfo(Localization.Get("lb_already_rewarded"));
				OnCloseButtonClicked();
				return;
			}
			
			NewbieDotController.Send("popup", "touch", GetName(), "getfirstchargegift");
			
			REQ_GetFirstPaymentReward req = new REQ_GetFirstPaymentReward();
			req.userNo = LPCommon.instance.user._number;
			NetworkController.instance.HttpAsyncCall(req, true, false, -1, "rest/");
		}
		else
		{
			OnClosePopupButtonClicked();
		}
	}

	private void showRubyShopPop()
	{
		ShopPopup popup = ShopPopup.Show(3, false);
		popup.SetDelegate(FuncOpenHelper.instance.OnFirstChargeRewardPopupClosed, false);
	}

	public void OnDisable()
	{
	}


	public override void OnClosePopupButtonClicked()
	{
		// The close flag prevents a second close, and GotGreenHandGift runs only for NEW.
		if(!close)
		{
			base.OnClosePopupButtonClicked();
			if(this.PopupType == popuptype.NEW)
				GotGreenHandGift();
		}
	}
	
	void GotGreenHandGift()
	{
		// Invoke calls the method by name after 0.5 s, so the string must match the method below.
		Invoke("OnGotGreenHandGiftPopupClosed", 0.5f);
	}
	
	void OnGotGreenHandGiftPopupClosed()
	{
		if(FuncOpenHelper.instance.HasNewFunc())
		{
			FuncOpenHelper.instance.ShowFuncOpenPopup();
		}
		else
		{
			List<LPUIListItem> items = HorizontalStageController.instance._scroll.mList;
			for (int i = 0, iMax = items.Count; i < iMax; i++)
			{
				(items[i] as HorizontalStage).CheckMoveLevel();
			}
		}
	}
}
