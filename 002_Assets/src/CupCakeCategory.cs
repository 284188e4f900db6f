/// <summary>
///     How cupcakes come: by chance (cupCakeRatio) or every so many turns (cupCakeTurn).
/// </summary>
public enum CupCakeCategory
{
    /// <summary>
    /// None is -1, so Ratio and Turn are 0 and 1.
    /// </summary>
    None = -1,
    Ratio,
    Turn,
}
