/// <summary>
///     How coin jewels come: by chance or every so many turns.
/// </summary>
public enum CoinJewelCategory
{
    /// <summary>
    /// Ratio is 0, so a default value means coins come by chance.
    /// </summary>
    Ratio = 0,
    Turn,
}
