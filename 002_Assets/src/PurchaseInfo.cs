using System;

/// <summary>
/// The purchase being made, one at a time: Reset fills Current with what is bought (type),
/// how it is paid (payType), its price and the data of the popup that asks for it (Params_).
/// </summary>
public class PurchaseInfo
{
    /// <summary>
    /// Reset always writes into this one shared instance. A PurchaseInfo kept from an earlier Reset
    /// sees the values of the newest purchase.
    /// </summary>
    public static PurchaseInfo Current { get; private set; }

    public PurchaseType type = PurchaseType.None;
    public PayType payType = PayType.None;

    // rubies to pay; for PurchaseType.Diamond the rubies bought
    public int DiamondCost;
    // friend coins to pay
    public int CoinCost;

    // false: the player has not yet agreed to the price, PurchaseManager asks first
    public bool confirmed = true;

    // told when the rubies or coins are short; onShortage runs when the player answers yes
    public string message;
    public Action onShortage;

    // coins short: pay DiamondCost rubies through this instead
    public Action onPayByDiamond;

    public object[] Params_ = new object[0];

    public static PurchaseInfo Reset(PurchaseType type, PayType payType, int cost, string message, Action onShortage, params object[] params_)
    {
        // With Coin the single cost goes to CoinCost, otherwise to DiamondCost. Either way the
        // purchase is confirmed and has no onPayByDiamond.
        if (payType == PayType.Coin)
        {
            return Reset(type, payType, 0, cost, true, message, onShortage, null, params_);
        }

        return Reset(type, payType, cost, 0, true, message, onShortage, null, params_);
    }

    public static PurchaseInfo Reset(PurchaseType type, PayType payType, int diamondCost, int coinCost, bool confirmed, string message, Action onShortage, Action onPayByDiamond, params object[] params_)
    {
        // Created on the first Reset only and reused after that.
        if (Current == null)
        {
            Current = new PurchaseInfo();
        }

        Current.type = type;
        Current.payType = payType;
        Current.DiamondCost = diamondCost;
        Current.CoinCost = coinCost;
        Current.confirmed = confirmed;
        Current.message = message;
        Current.onShortage = onShortage;
        Current.onPayByDiamond = onPayByDiamond;
        // A null params_ becomes an empty array, so Params_ is never null after Reset.
        Current.Params_ = params_ ?? new object[0];

        return Current;
    }
}
