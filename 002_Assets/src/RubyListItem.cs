/*
 * One row of the ruby shop scroll list, in one of two layouts. SetInfo shows a normal ruby pack
 * with its amount before and after the bonus, a discount tag, and a price formatted by language.
 * SetRechargeInfo switches to the first-recharge or monthly-card layout and passes the state to
 * changeFirstState or changgePayState; RubyShopPopup also calls these two directly to refresh
 * buttons. OpenPanel acts on the recharge types, while RubyItemButtonClickedSound starts a diamond
 * purchase using goodsAmount and baseNum from SetInfo.
 */
using UnityEngine;

public class RubyListItem : UIDragScrollView
{
    public UISprite _rubyIcon;
    public UILabel _bonus;
    public UILabel _preCount;
    public UILabel _curCount;
    public UILabel _price;
    public GameObject nomalObj;
    public GameObject rechargeObj;
    public UISprite _rechargeIcon;
    public UISprite _rechargeInfo;
    public UILabel _rechargePrice;
    public GameObject zheObj;
    string _strPrice;
    public UISprite _yuanSprite;
    public UISprite _ChaKanSprite;
    public UISprite _LingquSprite;
    public GameObject priceObj;
    string productID;
    string priceJP;
    string priceUSD;
    uint goodsNo;
    uint goodsAmount;
    byte goodsType;
    uint baseNum;
    /// <summary>
    /// Decides what OpenPanel does; a nomal row triggers nothing there beyond the sound and offline
    /// check.
    /// </summary>
    ItemType _itemType;
   
    public enum ItemType
    {
        nomal,
        firstRecharge,
        mouthCard,
    }

    void OnDestroy()
    {
        _rubyIcon = null;
        _bonus = null;
        _preCount = null;
        _curCount = null;
        _price = null;
    }

    public void SetInfo(RUBYGOODS info, int index, byte rubyType = 0)
    {
        // The normal layout is switched on each call because a reused row may still show the
        // recharge layout.
        rechargeObj.SetActive(false);
        nomalObj.SetActive(true);
        _itemType = ItemType.nomal;

        string log = string.Format("info.productId = {0}, info.nGoodsNo = {1} , nGoodsPriceUSD = {2}, nGoodsPriceJPY = {3}, nGoodsDiscountRatio = {4}, isGoodsDiscount = {5}",
            info.productId, info.nGoodsNo, info.nGoodsPriceUSD, info.nGoodsPriceJPY, info.nGoodsDiscountRatio, info.isGoodsDiscount);
        Logger.Log(log);

        productID = info.productId;
        goodsNo = info.nGoodsNo;
        goodsAmount = info.nGoodsAmount;
        goodsType = rubyType;

        // Clamping keeps sprite names between ruby_shop_001 and ruby_shop_005; for example, index
        // 7 uses ruby_shop_005.
        index = Mathf.Clamp(index, 0, 4);
        _rubyIcon.spriteName = "ruby_shop_00" + (index + 1).ToString();
        _rubyIcon.MakePixelPerfect();

        _preCount.gameObject.SetActive(true);
        // baseNum is the amount without the bonus; for example, 120 total with a bonus of 20 shows
        // 100 before and 120 after.
        baseNum = info.nGoodsAmount - info.nBonusItemCount;
        _preCount.text = baseNum.ToString();
        _curCount.transform.localPosition = new Vector3(-30f, -4f, 0f);
        _curCount.text = info.nGoodsAmount.ToString();

        // A ratio of zero means no discount, so the bonus and the discount tag are hidden.
        if (info.nGoodsDiscountRatio == 0f)
        {
            _bonus.gameObject.SetActive(false);
            zheObj.SetActive(false);
        }
        else
        {
            zheObj.SetActive(true);
            zheObj.transform.Find("Label").GetComponent<UILabel>().text = info.nGoodsDiscountRatio.ToString() + Localization.Get("lb_zhe");
            _bonus.gameObject.SetActive(true);
            _bonus.text = info.nBonusItemCount.ToString();
        }

        bool isJapanese = LPLocalization.LPLanguage == SystemLanguage.Japanese;
        // Japanese shows the yen price with thousands separators and no decimals. Other languages
        // use the USD price with two decimals (1234.5 gives "1,234.50"), although the visible
        // label uses "#,###" without decimals. _strPrice is then prefixed with the localized
        // currency mark.
        _strPrice = isJapanese ? info.nGoodsPriceJPY.ToString("N0") : info.nGoodsPriceUSD.ToString("#,###.00");
        _price.text = isJapanese ? "&" + info.nGoodsPriceJPY.ToString("N0") : info.nGoodsPriceUSD.ToString("#,###");
        _strPrice = Localization.Get("lb_purchase_language_mark") + _strPrice;
        priceJP = info.nGoodsPriceJPY.ToString();
        priceUSD = info.nGoodsPriceUSD.ToString();
    }

    public void SetRechargeInfo(ItemType type, bool isPayment, bool isGetToday, bool isReceive, bool canReceive)
    {
        nomalObj.SetActive(false);
        rechargeObj.SetActive(true);
        _itemType = type;

        // Any type other than firstRecharge, such as mouthCard, uses the vip sprites and the
        // pay-state logic.
        bool isFirstRecharge = _itemType == ItemType.firstRecharge;
        _rechargeIcon.spriteName = isFirstRecharge ? "icon_recharge" : "icon_vip";
        _rechargeIcon.MakePixelPerfect();
        _rechargeInfo.spriteName = isFirstRecharge ? "icon_text_firstRecharge_info" : "icon_text_vip_info";
        _rechargeInfo.MakePixelPerfect();

        if (isFirstRecharge)
            changeFirstState(isReceive, canReceive);
        else
            changgePayState(isPayment, isGetToday);
    }

    /// <summary>
    /// Three states: already received shows the view button; not yet eligible shows the price "6";
    /// eligible shows the claim button.
    /// </summary>
    public void changeFirstState(bool isReceive, bool canReceive)
    {
        if (isReceive)
        {
            _rechargePrice.text = string.Empty;
            _LingquSprite.gameObject.SetActive(false);
            _ChaKanSprite.gameObject.SetActive(true);
            priceObj.SetActive(false);
        }
        else if (!canReceive)
        {
            _LingquSprite.gameObject.SetActive(false);
            _ChaKanSprite.gameObject.SetActive(false);
            priceObj.SetActive(true);
            _rechargePrice.text = "6";
        }
        else
        {
            _LingquSprite.gameObject.SetActive(true);
            _ChaKanSprite.gameObject.SetActive(false);
            priceObj.SetActive(false);
        }
    }

    /// <summary>
    /// When paid, the claim button stays until today's reward is claimed, then the view button
    /// replaces it; when unpaid, the price "28" is shown.
    /// </summary>
    public void changgePayState(bool isPayment, bool isGetToday)
    {
        if (isPayment)
        {
            _LingquSprite.gameObject.SetActive(!isGetToday);
            _ChaKanSprite.gameObject.SetActive(isGetToday);
            priceObj.SetActive(false);
        }
        else
        {
            _LingquSprite.gameObject.SetActive(false);
            _ChaKanSprite.gameObject.SetActive(false);
            priceObj.SetActive(true);
            _rechargePrice.text = "28";
        }
    }

    public void OpenPanel()
    {
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        // The click sound has already played when the offline hint stops the action.
        if (NetworkProxy.CheckOfflineAndShowHint("offline_need_network"))
            return;

        if (_itemType == ItemType.firstRecharge)
        {
            // The flag is set before the request so the first-charge reward view is chosen when
            // the reply arrives.
            LPCommon.instance.firstChargeRewardView = true;
            LPPopupController.instance.RequestFirstChangeInfo();
        }
        else if (_itemType == ItemType.mouthCard)
        {
            REQ_VipGiftInfo req = new REQ_VipGiftInfo();
            req.userNo = LPCommon.instance.user._number;
            NetworkController.instance.HttpAsyncCall(req, true, false, -1L, "rest/");
        }
    }

    void RubyItemButtonClickedSound()
    {
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        // Blocks the purchase if the total would pass 99999 rubies; for example, 99900 held plus a
        // 120 pack shows the exceed dialog.
        if (LPCommon.instance.ruby + goodsAmount > 99999)
        {
            LPCommonDialog.ShowOkay(Localization.Get("lb_rubyshop_exceed"), null);
            return;
        }
        PurchaseInfo purchaseInfo = PurchaseInfo.Reset(PurchaseType.Diamond, PayType.Diamond, (int)goodsAmount, null, null, baseNum);
        Singleton<PurchaseManager>.Instance.Purchase(purchaseInfo);
    }
}
