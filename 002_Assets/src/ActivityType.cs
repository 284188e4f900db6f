/// <summary>
/// ActivityInfo.getType() values (a byte).
/// </summary>
public static class ActivityType
{
    // 签到: no reward button (ActivityPopup's isZeroType)
    public const byte SIGN_IN = 0;
}
