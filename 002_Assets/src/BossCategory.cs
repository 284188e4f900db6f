/// <summary>
///     The target of the boss mission: kept in the level JSON by name; the mission category is the value (Star = 6).
/// </summary>
public enum BossCategory
{
    /// <summary>
    /// Values come from declaration order, so Star stays 6 only while this order holds.
    /// </summary>
    Oni = 0,
    Sally,
    Brown,
    Edward,
    Moon,
    Cony,
    Star,
    Ninja,
    Roboot,
}
