using System;

/// <summary>
/// Makes the purchase of a PurchaseInfo. Rubies and friend coins are spent through the
/// game's own requests (those of the popup that asked); real money (rubies, packages, or when
/// PayType says so) goes to the billing, SMSBillingUtil, which needs the network and is only
/// credited after the server has checked the order.
/// </summary>
public class PurchaseManager : Singleton<PurchaseManager>
{
    /// <summary>
    /// A real-money purchase may start when no request is waiting for its answer.
    /// </summary>
    public bool CheckCanProcessIapFlow()
    {
        // While any request is waiting for its answer, a real-money purchase is refused.
        return !NetworkController.isWaitingForResponse;
    }

    public void Purchase(PurchaseInfo info)
    {
        // A null info or a None type does nothing and shows nothing.
        if (info == null || info.type == PurchaseType.None)
        {
            return;
        }

        Logger.Log("Purchase type = " + info.type + " payType = " + info.payType + " diamond = " + info.DiamondCost + " coin = " + info.CoinCost);

        // Real money skips the confirmation and the balance check. No field of info is passed to
        // the billing here.
        if (IsRealMoney(info))
        {
            SMSBillingUtil.ClientToServerGetOrderID();
            return;
        }

        if (!info.confirmed)
        {
            // Answering yes marks the info confirmed and runs Purchase again, which then reaches
            // the balance check. Answering no leaves nothing done.
            LPCommonDialog.ShowYesNo(ConfirmText(info), () =>
            {
                info.confirmed = true;
                Purchase(info);
            });
            return;
        }

        // Coin compares CoinCost with friendCoin; any other payType compares DiamondCost with
        // ruby. An equal amount is enough: 30 rubies pay a cost of 30.
        int cost = info.payType == PayType.Coin ? info.CoinCost : info.DiamondCost;
        int have = info.payType == PayType.Coin ? LPCommon.instance.friendCoin : LPCommon.instance.ruby;
        if (have < cost)
        {
            OnShortage(info);
            return;
        }

        PayInGame(info);
    }

    private bool IsRealMoney(PurchaseInfo info)
    {
        // Diamond and Package always count as real money, whatever payType says. Other types count
        // only with payType None or RMB.
        if (info.type == PurchaseType.Diamond || info.type == PurchaseType.Package)
        {
            return true;
        }

        return info.payType == PayType.None || info.payType == PayType.RMB;
    }

    /// <summary>
    /// The chapter-unlock texts are used for every type that asks for confirmation.
    /// </summary>
    private string ConfirmText(PurchaseInfo info)
    {
        if (info.payType == PayType.Coin)
        {
            return string.Format(Localization.Get("lb_use_coin_to_open_chapter"), info.CoinCost);
        }

        return string.Format(Localization.Get("lb_use_rubi_to_open_chapter"), info.DiamondCost);
    }

    /// <summary>
    /// The request that spends the rubies or coins, by what is bought.
    /// </summary>
    private void PayInGame(PurchaseInfo info)
    {
        // The Params_ indices must match what the asking popup passed. Too few entries throw
        // IndexOutOfRangeException, and a wrong object type throws InvalidCastException. Types not
        // listed here send nothing.
        switch (info.type)
        {
            case PurchaseType.Heart:
                {
                    // Params_ : heart count, goods id, sale event id, time-base heart event id
                    REQ_V130_BuyHeartGoods req = new REQ_V130_BuyHeartGoods();
                    req.userNo = LPCommon.instance.user._number;
                    req.nHeartGoodsId = Convert.ToInt32(info.Params_[1]);
                    // Entry 0, the heart count, is not read here. Entries 2 and 3 may be null
                    // strings.
                    req.heartSaleEventId = (string)info.Params_[2];
                    req.timebaseHeartEventId = (string)info.Params_[3];
                    NetworkController.instance.HttpAsyncCall(req, true, false, -1, "rest/");
                }
                break;
            case PurchaseType.Item:
                // Params_ : type, count, name, goods no, popup, single count, item type, 1 or 5
                ((PurchaseItemPopup)info.Params_[4]).RequestBuyGameGoodsInGame(Convert.ToUInt32(info.Params_[3]));
                break;
            case PurchaseType.ClearanceFailure:
                // Params_ : item name, popup
                ((ContinuePopup)info.Params_[1]).OnBuy();
                break;
            case PurchaseType.Chapter:
                ((ChapterPopup)info.Params_[0]).RequestUnlockChapterByRuby();
                break;
            case PurchaseType.Coin:
                ((ChapterPopup)info.Params_[0]).RequestUnlockChapterByCoin();
                break;
            case PurchaseType.EveryDayTimes:
                ((LevelStartPopup)info.Params_[0]).SendEveryDayPlayMsg();
                break;
        }
    }

    private void OnShortage(PurchaseInfo info)
    {
        // A coin shortage first offers paying by rubies, but only when onPayByDiamond is set and
        // the rubies cover DiamondCost. This offer comes before any caller message.
        if (info.payType == PayType.Coin && info.onPayByDiamond != null && LPCommon.instance.ruby >= info.DiamondCost)
        {
            LPCommonDialog.ShowYesNo(string.Format(Localization.Get("lb_use_rubi_to_open_chapter"), info.DiamondCost), info.onPayByDiamond);
            return;
        }

        // A caller's message replaces the default texts. With onShortage it asks yes/no; without
        // it, it is only shown.
        if (!string.IsNullOrEmpty(info.message))
        {
            if (info.onShortage != null)
            {
                LPCommonDialog.ShowYesNo(info.message, info.onShortage);
            }
            else
            {
                LPCommonShowItems.instance.SetInfo(info.message);
            }
            return;
        }

        // By default a coin shortage only informs, while a ruby shortage offers to open the ruby
        // shop.
        if (info.payType == PayType.Coin)
        {
            LPCommonShowItems.instance.SetInfo(Localization.Get("lobby_shortage_of_coin"));
        }
        else
        {
            LPCommonDialog.ShowYesNo(Localization.Get("lobby_shortage_of_ruby"), () =>
            {
                LobbyUIControl.instance.OnRubyShopButtonClicked();
            });
        }
    }
}
