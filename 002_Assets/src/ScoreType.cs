/// <summary>
///     Points recorded on the Scoreboard for a board event (the value is the points).
/// </summary>
public enum ScoreType
{
    // a jewel changed and broken by a move left over at party time
    PartyChanged = 500,
}
