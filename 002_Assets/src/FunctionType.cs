/// <summary>
/// 按关卡开启的功能（FunctionBean.id）
/// </summary>
public enum FunctionType
{
    /// <summary>
    /// Each value is the FunctionBean.id that FuncOpenHelper.GetFunc looks up for that type.
    /// </summary>
    SHARE = 1,
    EVERYDAY = 2,
    BEAR_PARK = 3,
    WELCOME_STAMP = 4,
    SPRIT_REWARD = 5,
    MONTH_CARD = 6,
    ONEYUANGIFT = 7,
    FIRST_CHARGE_REWARD = 8,
}
