/// <summary>
/// REQ_GetRankList.rankType (1 level, 2 gold medal, 3 master, 4 coin: LPPopupController.OnReceiveGetRankList)
/// and the rank value of the filler row the server puts before the user's own row on the last page.
/// </summary>
public enum RankType
{
    /// <summary>
    /// Members travel as numbers, so their explicit values must stay fixed.
    /// </summary>
    RT_COINRANK = 4,
    RT_RANDOM_RANK = 98,
}
