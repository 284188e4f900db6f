/// <summary>
///     The state of the background avatar; Start/Clear/Fail are the avatar animations 0/1/2.
/// </summary>
public enum AvatorState
{
    Start = 0,
    Clear,
    Fail,
    /// <summary>
    /// Idle plays no animation. It only resets the avatar timer.
    /// </summary>
    Idle,
}
